using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments for saving or renaming a custom ECDO.
    /// </summary>
    public class EcdoCustomSaveRenameArgs
    {
        private string  m_strEcdo;
        private string  m_strText;

        public EcdoCustomSaveRenameArgs() {}

        /// <summary>
        /// ToArgs Method.  Converts the hardcoded stuff in this object to
        /// a generic ArrayList of arguments(name/value pairs)
        /// </summary>
        /// <returns>ArrayList where each item is an
        /// Argument object that has a name and
        /// a value(an Option array) property</returns>
        public ArrayList ToArgs()
        {
			ArrayList arraylistArgs = new ArrayList();

            // Each argument is sent only when its value is non-null, so a rename with only Text
            // set sends just "text".
            if (Ecdo != null)
            {
                Argument argEcdo = new Argument();
                argEcdo.Name = "ecdo";
                argEcdo.Value = Ecdo;
                arraylistArgs.Add(argEcdo);
            }

            // The order is always "ecdo" first, then "text", when both are present.
            if (Text != null)
            {
                Argument argText = new Argument();
                argText.Name = "text";
                argText.Value = Text;
                arraylistArgs.Add(argText);
            }

			return arraylistArgs;
		}	// end ToArgs() method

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
	}	// end EcdoCustomSaveRenameArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
