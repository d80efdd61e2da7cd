using System.Collections;


namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments for creating a new custom ECDO of a given type.
    /// </summary>
    public class EcdoCustomNewArgs
    {
        private string  m_strEcdoCustomType;

        public string EcdoCustomType
        {
            get {return m_strEcdoCustomType; }
            set {m_strEcdoCustomType = value; }
        }

        public EcdoCustomNewArgs() {}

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

            // With no type set the request carries no arguments at all; the argument is named
            // "ecdocustomcolortype", not "ecdocustomtype".
            if (EcdoCustomType != null)
            {
                Argument argEcdoCustomType = new Argument();
                argEcdoCustomType.Name = "ecdocustomcolortype";
                argEcdoCustomType.Value = EcdoCustomType;
                arraylistArgs.Add(argEcdoCustomType);
            }

			return arraylistArgs;
		}	// end ToArgs() method
	}	// end ECDOCustomNewArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
