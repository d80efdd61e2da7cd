using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments reporting the version of the user interface.
    /// </summary>
    public class ReportVersionUserArgs
    {
        private	string	m_strVersionUi;

        public ReportVersionUserArgs() {}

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

            // A null version sends an empty list rather than an argument with no value.
            if (VersionUi != null)
            {
                Argument argVersionUi = new Argument();
                argVersionUi.Name = "versionui";
                argVersionUi.Value = VersionUi;
                arraylistArgs.Add(argVersionUi);
            }

			return arraylistArgs;
		}	// end ToArgs() method

        public string VersionUi
        {
            get {return m_strVersionUi; }
            set {m_strVersionUi = value; }
        }
    }	// end ReportVersionUserArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
