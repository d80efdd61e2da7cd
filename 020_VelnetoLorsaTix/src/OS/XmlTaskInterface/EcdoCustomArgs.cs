using System.Collections;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// The arguments of the ecdo custom command.
    /// 
    /// ecdo = The ecdo custom file entries.
	/// </summary>
    public class EcdoCustomArgs
    {
        #region Private Data Members

        string m_strEcdo;

        #endregion Private Data Members

        #region Public methods
        /// <summary>
        /// public constructor
        /// </summary>
        public EcdoCustomArgs()
        {
        }

        /// <summary>
        /// Returns all the arguments of the ecdo command.
        /// </summary>
        /// <returns></returns>
        public ArrayList ToArgs()
        {
            ArrayList arrayArgs = new ArrayList();

            // A null Ecdo gives an empty list. Any other value, even an empty one, becomes a
            // single argument named ecdo that carries the whole custom contents.
            if (Ecdo != null)
            {
                Argument arg = new Argument();
                arg.Name = "ecdo";
                arg.Value = Ecdo;
                arrayArgs.Add(arg);
            }

            return arrayArgs;
        }
        #endregion public methods

        #region Public Properties

        /// <summary>
        /// The Ecdo Custom contents.
        /// </summary>
        public string Ecdo
        {
            get
            {
                return m_strEcdo;
            }
            set
            {
                m_strEcdo = value;
            }
        }
        #endregion Public Properties
    }
}
