using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments carrying the settings of a multiple custom ECDO.
    /// </summary>
    public class EcdoCustomSettingsMultipleArgs
    {
        private EcdoCustomMultiple  m_ecdocustommultiple;
        
        /// <summary>
        /// Constructors
        /// </summary>
        public EcdoCustomSettingsMultipleArgs() {}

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

            // With no multiple set the list is empty; otherwise "ecdo" comes first, even when its
            // value is null.
            if (EcdoCustomMultiple != null)
            {
                Argument argEcdo = new Argument();
                argEcdo.Name = "ecdo";
                argEcdo.Value = EcdoCustomMultiple.Ecdo;
                arraylistArgs.Add(argEcdo);

                // Each element of EcdoSingleArray must be a string or the cast throws
                // InvalidCastException; an empty list sends only "ecdo".
                foreach (string filename in EcdoCustomMultiple.EcdoSingleArray)
                {
                    Argument arg = new Argument();
                    arg.Name = "ecdosingle";
                    // Names are sent in list order and duplicates are sent as they are.
                    arg.Value = filename;
                    arraylistArgs.Add(arg);
                }
            }

			return arraylistArgs;
		}	// end ToArgs() method

        public EcdoCustomMultiple EcdoCustomMultiple
        {
            get {return m_ecdocustommultiple;   }
            set {m_ecdocustommultiple = value;  }
        }
	}	// end EcdoCustomSettingsMultipleArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
