namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// An AccessItem represents the set of attributes within an access:
	/// id: The unique id
	/// access: The type of access  
	/// </summary>
	public class AccessItem
    {
        #region Private Data Members
        /// <summary>
        /// Both stay null until set.
        /// </summary>
        string m_strID;
        string m_strAccess;
        #endregion Private Data Members

        #region ToString()
        /// <summary>
        /// Returns a string representing a particular item within an access.
        /// </summary>
        /// <returns>
        /// a string representing a particular item within an access.
        /// </returns>
        public override string ToString()
        {
            // Renders as {id,access}, e.g. ID 7 and Access read give {7,read}. A null value shows
            // as empty, because string concatenation treats null as empty.
            return "{" + ID + "," + Access + "}";
        }
        #endregion ToString()
        #region Public Properties

        /// <summary>
        /// The id of this item.
        /// </summary>
        public string ID
        {
            get
            {
                return m_strID;
            }
            set
            {
                m_strID = value;
            }
        }

        /// <summary>
        /// The access type of this item.
        /// </summary>
        public string Access
        {
            get
            {
                return m_strAccess;
            }
            set
            {
                m_strAccess = value;
            }
        }
        #endregion Public Properties
    }
}
