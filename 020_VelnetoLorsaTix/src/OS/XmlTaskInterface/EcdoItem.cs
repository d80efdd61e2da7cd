namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent within a EcdoList report&callback.
	/// It contains 3 items describing an ECDO: ID, Text, Algorithm
	/// </summary>
	public class EcdoItem
	{
        #region Public properties
        /// <summary>
        /// Property for ECDO
        /// </summary>
        public string Ecdo
        {
            // One entry of ReportEcdoArgs; ReportEcdoArgs fills all three properties with non-null
            // values before it adds an item.
            get { return m_strEcdo; }
            set { m_strEcdo = value; }
        }
        /// <summary>
        /// Property for text
        /// </summary>
        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
        /// <summary>
        /// Property for algorithm
        /// </summary>
        public string Algorithm
        {
            get { return m_strAlgorithm; }
            set { m_strAlgorithm = value; }
        }
        #endregion

        #region Private member variables
        private string m_strEcdo;
        private string m_strText;
        private string m_strAlgorithm;
        #endregion

    }	// end EcdoItem class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
