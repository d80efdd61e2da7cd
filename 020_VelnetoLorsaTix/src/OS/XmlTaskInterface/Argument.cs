using System.Collections;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// An argument consists of the following:
	/// 
	/// name: The name of the argument
	/// value: The value of the argument
	/// subcommand: A flag indicating whether the argument is a subcommand or not
	/// subcommand arguments: The arguments of the subcommand if the subcommand flag is true.
	/// </summary>
	public class Argument
	{
        #region Private Data Members
        string m_strName;
        string m_strValue;
        bool m_blSubcommand;
        /// <summary>
        /// Only meaningful when m_blSubcommand is true. It stays null until assigned, since nothing
        /// here creates it.
        /// </summary>
        ArrayList m_arraylistSubcommand;
        #endregion Private Data Members

        #region ToString()
        /// <summary>
        /// Returns a string representing an argument.
        /// </summary>
        /// <returns>
        /// a string representing an argument.
        /// </returns>
        public override string ToString()
        {
            // Only name and value are shown, e.g. {logtype,system}. The subcommand flag and its
            // arguments are left out.
            return ("{" + Name + "," + Value + "}");
        }
        #endregion ToString()
        #region Public Properties

        /// <summary>
        /// The name of the argument.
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
        /// The value of the argument.
        /// </summary>
        public string Value
        {
            get
            {
                return m_strValue;
            }
            set
            {
                m_strValue = value;
            }
        }

        /// <summary>
        /// A flag representing whether the argument is a subcommand or not.
        /// </summary>
        public bool Subcommand
        {
            get
            {
                return m_blSubcommand;
            }
            set
            {
                // Setting the flag does not create SubcommandArguments; callers assign both.
                m_blSubcommand = value;
            }
        }

        /// <summary>
        /// The arguments of the argument if argument's subcommand flag is true.
        /// If the subcommand flag is true, all of thes subcommand's arguments are
        /// placed into this ArrayList.
        /// </summary>
        public ArrayList SubcommandArguments
        {
            get
            {
                return m_arraylistSubcommand;
            }
            set
            {
                m_arraylistSubcommand = value;
            }
        }
        #endregion Public Properties
    }
}
