using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds a payload which is sent in a report/ecdocustommultiple.  It contains a 
	/// collection of single ECDO names.
	/// </summary>
	public class EcdoCustomMultiple
	{
		private string	m_strEcdo;
		private string	m_strText;
		private	ArrayList	m_arraylistEcdoSingle;

		/// <summary>
		/// Constructor.  
		/// </summary>
		public EcdoCustomMultiple()
		{
			// The list is created here so that Dispose and callers adding names never meet a null
			// list, unless the setter replaces it with null.
			m_arraylistEcdoSingle = new ArrayList();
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
			// The list can be null only if EcdoSingleArray was set to null; the check keeps
			// Dispose from throwing in that case.
			if (m_arraylistEcdoSingle != null)
			{
				// Only the name list is emptied; Ecdo and Text keep their values.
				m_arraylistEcdoSingle.Clear();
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

		public ArrayList EcdoSingleArray
		{
			get {return m_arraylistEcdoSingle; }
			set {m_arraylistEcdoSingle = value; }
		}
	}	// end EcdoCustomMultiple class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
