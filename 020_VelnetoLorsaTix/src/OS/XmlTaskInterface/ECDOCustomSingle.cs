using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent in a report/ecdocustomsingle.  It contains a 
	/// collection of outline items.
	/// </summary>
	public class EcdoCustomSingle
	{
		private string			m_strEcdo;
        private string          m_strText;
        private bool            m_blContainsBackground;
		private	ArrayList	    m_arraylistOutlineItem;

		/// <summary>
		/// Constructor.  
		/// </summary>
        public EcdoCustomSingle()
        {
            // Created here so OutlineItemArray is never null unless a caller sets it to null.
            m_arraylistOutlineItem = new ArrayList();
        }

		/// <summary>
		/// Clear the elements out of this class so that it can
		/// be reused to contain another EcdoComplex.
		/// Doesn't do much in this class but is here to make
		/// code look consistent to other 'complex' structures
		/// with elements inside.
		/// </summary>
        public void Dispose()
        {
            if (m_arraylistOutlineItem != null)
            {
                // Only outlines are removed; Ecdo, Text and ContainsBackground keep their values.
                m_arraylistOutlineItem.Clear();
            }
        }	// end Dispose() method

        public string Ecdo
        {
            get {return m_strEcdo; }
            set {m_strEcdo = value; }
        }

        public string Text
        {
            get {return m_strText; }
            set {m_strText = value; }
        }

		public bool ContainsBackground
		{
            get {return m_blContainsBackground; }
			set {m_blContainsBackground = value; }
		}

        public ArrayList OutlineItemArray
        {
            get {return m_arraylistOutlineItem; }
            set {m_arraylistOutlineItem = value; }
        }
	}	// end EcdoCustomSingle class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
