namespace Evdelix.Runtime.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// A component: its files, its install condition and the commands that install and remove it.
    /// </summary>
    public class Component
    {
        private readonly List<File> m_Files = new List<File>();
        private Command m_InstallCommand = new Command();
        private Command m_UninstallCommand = new Command();

        public string Name { get; set; }

        public string Version { get; set; }

        public string Condition { get; set; }

        public List<File> Files
        {
            get { return m_Files; }
        }

        public Command InstallCommand
        {
            get { return m_InstallCommand; }
            set { m_InstallCommand = value; }
        }

        public Command UninstallCommand
        {
            get { return m_UninstallCommand; }
            set { m_UninstallCommand = value; }
        }
    }
}
