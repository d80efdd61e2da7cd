using System.Collections;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// The arguments of the ecdo command.
    /// 
    /// language = The language id of the ecdo file.
    /// ecdotype = The type of the ecdo file.
    /// 
	/// </summary>
    public class EcdoArgs
    {
        #region Private Data Members

        string m_strLanguage;
        string m_strEcdoType;

        #endregion Private Data Members

        #region Public methods
        /// <summary>
        /// public constructor
        /// </summary>
        public EcdoArgs(  )
        {
        }

        /// <summary>
        /// Returns all the arguments of the ecdo command.
        /// </summary>
        /// <returns></returns>
        public ArrayList ToArgs()
        {
            // Each argument is added only when its property is not null, language before ecdotype.
            // With both null the list is empty.
            ArrayList arrayArgs = new ArrayList();

            if (Language != null)
            {
                Argument arg = new Argument();
                // The names language and ecdotype match the arguments listed for the ecdo command.
                arg.Name = "language";
                arg.Value = Language;
                arrayArgs.Add(arg);
            }

            if (EcdoType != null)
            {
                Argument arg = new Argument();
                arg.Name = "ecdotype";
                arg.Value = EcdoType;
                arrayArgs.Add(arg);
            }

            return arrayArgs;
        }
        #endregion public methods

        #region Public Properties

        /// <summary>
        /// The language argument
        /// </summary>
        public string Language
        {
            get
            {
                return m_strLanguage;
            }
            set
            {
                m_strLanguage = value;
            }
        }

        /// <summary>
        /// The ecdotype argument
        /// </summary>
        public string EcdoType
        {
            get
            {
                return m_strEcdoType;
            }
            set
            {
                m_strEcdoType = value;
            }
        }
        #endregion Public Properties
    }
}
