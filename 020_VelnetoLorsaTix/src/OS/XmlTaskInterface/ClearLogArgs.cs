using System.Collections;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// The arguments of the clearlog command.
    /// 
    /// logtype = The log type to clear.
    /// 
	/// </summary>
    public class ClearLogArgs
    {
        #region Private Data Members

        string m_strLogType;

        #endregion Private Data Members
        #region Public Methods
        /// <summary>
        /// public constructor
        /// </summary>
        public ClearLogArgs( )
        {
        }

        /// <summary>
        /// Returns all the arguments of the clearlog command.
        /// </summary>
        /// <returns></returns>
        public ArrayList ToArgs()
        {
            ArrayList arrayArgs = new ArrayList();

            // A null LogType leaves the list empty, while an empty string is still sent. The name
            // logtype matches the argument listed for the clearlog command.
            if (LogType != null)
            {
                Argument arg = new Argument();
                arg.Name = "logtype";
                arg.Value = LogType;
                arrayArgs.Add(arg);
            }

            return arrayArgs;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// logtype argument.
        /// </summary>
        public string LogType
        {
            get
            {
                return m_strLogType;
            }
            set
            {
                m_strLogType = value;
            }
        }
        #endregion Public Properties
    }
}
