using System.Collections;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// A command consists of the following:
	/// 
	/// name: The name of the command
	/// arguments: The list of arguments for the command
    /// 
    /// See low-level XML Task Interface design specification 
    /// document for list of allowed commands and their arguments.
	/// </summary>
	public class Command
    {
        #region Public Default Constructor
        /// <summary>
        /// Public default Command constructor
        /// </summary>
        public Command()
        {
            // Arguments starts as an empty list so ToString and callers can enumerate it at once.
            // Assigning null through the setter makes ToString throw.
            Arguments = new ArrayList();
        }
        #endregion Public Default Constructor

        #region Private Data Members
        string m_strName;
        ArrayList m_arraylistArguments;
        #endregion Private Data Members

        #region ToString()
        /// <summary>
        /// Returns a string representing a command.
        /// </summary>
        /// <returns>
        /// a string representing a command.
        /// </returns>
        public override string ToString()
        {
            // With arguments {a,1} and {b,2}, each one is followed by a comma, and dropping the
            // last comma gives Name({a,1},{b,2}).
            string strCommand = Name + "(";
            // Every element must be an Argument, because the foreach cast throws otherwise.
            foreach (Argument arg in m_arraylistArguments)
            {
                strCommand += arg;
                strCommand += ",";
            }

            // Remove last comma and replace with paren
            strCommand = strCommand.Remove(strCommand.Length - 1);
            strCommand += ")";
            return (strCommand);
        }
        #endregion ToString()
        #region Public Properties

        /// <summary>
        /// The name of the command
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        /// <summary>
        /// The arguments of the command.
        /// </summary>
        public ArrayList Arguments
        {
            get
            {
                return m_arraylistArguments;
            }
            set
            {
                m_arraylistArguments = value;
            }
        }
        #endregion
    }
}
