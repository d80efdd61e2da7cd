using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments carrying the settings of a single custom ECDO.
    /// </summary>
    public class EcdoCustomSettingsSingleArgs
    {
        private EcdoCustomSingle    m_ecdocustomsingle;
        
        /// <summary>
        /// Constructors
        /// </summary>
        public EcdoCustomSettingsSingleArgs() {}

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

            // With no single set the list is empty; otherwise "ecdo" and "containsbackground" are
            // always sent, before any outline.
            if (EcdoCustomSingle != null)
            {
                Argument argEcdo = new Argument();
                argEcdo.Name = "ecdo";
                argEcdo.Value = EcdoCustomSingle.Ecdo;
                arraylistArgs.Add(argEcdo);

                Argument argReadOnly = new Argument();
                argReadOnly.Name = "containsbackground";
                // The value is sent inverted: ContainsBackground true sends "false".
                // ReportEcdoCustomSingleArgs inverts it again on parsing, so both sides must
                // change together.
                if (EcdoCustomSingle.ContainsBackground)
                    argReadOnly.Value = "false";
                else
                    argReadOnly.Value = "true";
                arraylistArgs.Add(argReadOnly);

                // Each outline adds four arguments in the fixed order x, y, width, height; the
                // parser depends on getting all four per outline. Elements must be OutlineItem or
                // the cast throws.
                foreach (OutlineItem outlineitem in EcdoCustomSingle.OutlineItemArray)
                {
                    Argument argImageOffsetX = new Argument();
                    argImageOffsetX.Name = "imageoffsetx";
                    // Integers are written with the current culture's ToString, for example -5
                    // gives "-5".
                    argImageOffsetX.Value = outlineitem.ImageOffsetX.ToString();
                    arraylistArgs.Add(argImageOffsetX);

                    Argument argImageOffsetY = new Argument();
                    argImageOffsetY.Name = "imageoffsety";
                    argImageOffsetY.Value = outlineitem.ImageOffsetY.ToString();
                    arraylistArgs.Add(argImageOffsetY);

                    Argument argImageWidth = new Argument();
                    argImageWidth.Name = "imagewidth";
                    argImageWidth.Value = outlineitem.ImageWidth.ToString();
                    arraylistArgs.Add(argImageWidth);

                    Argument argImageHeight = new Argument();
                    argImageHeight.Name = "imageheight";
                    argImageHeight.Value = outlineitem.ImageHeight.ToString();
                    arraylistArgs.Add(argImageHeight);
                }
            }

			return arraylistArgs;
		}	// end ToArgs() method

        public EcdoCustomSingle EcdoCustomSingle
        {
            get {return m_ecdocustomsingle;   }
            set {m_ecdocustomsingle = value;  }
        }
	}	// end EcdoCustomSettingsSingleArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
