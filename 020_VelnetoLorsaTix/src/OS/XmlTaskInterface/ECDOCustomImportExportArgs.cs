using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments naming a file to import or export.
    /// </summary>
    public class EcdoCustomImportExportArgs
    {
        private string  m_strFilename;

        /// <summary>
        /// File name of file to import or export
        /// </summary>
        public string Filename
        {
            get {return m_strFilename; }
            set {m_strFilename = value; }
        }

        public EcdoCustomImportExportArgs() {}

        /// <summary>
        /// ToArgs Method.  Converts the hardcoded stuff in this object to
        /// a generic ArrayList of arguments(name/value pairs)
        /// </summary>
        /// <returns>ArrayList where each item is an
        /// Argument object that has a name and
        /// a value(an Option array) property</returns>
        public ArrayList ToArgs()
        {
			// Returns a new list on every call, so callers may add to or change it without
			// affecting later calls.
			ArrayList arraylistArgs = new ArrayList();

            // A null file name adds no argument, so the list is empty; an empty string is still
            // sent as an argument.
            if (Filename != null)
            {
                Argument arg = new Argument();
                arg.Name = "filename";
                arg.Value = Filename;
                arraylistArgs.Add(arg);
            }

			return arraylistArgs;
		}	// end ToArgs() method
	}	// end ECDOCustomImportExportArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
