using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Windows Firewall: its state and the applications allowed through it (HNetCfg.FwMgr, the
    /// current profile's authorized applications).
    /// </summary>
    public class FwManager
    {
        private readonly dynamic m_FwMgr;

        public FwManager()
        {
            m_FwMgr = Interaction.CreateObject("HNetCfg.FwMgr");
        }

        /// <summary>
        /// A firewall manager, or null when the firewall cannot be reached.
        /// </summary>
        public static FwManager Default
        {
            get
            {
                try
                {
                    return new FwManager();
                }
                catch (Exception ex)
                {
                    Logger.WriteError("FwManager", ex.Message);
                    return null;
                }
            }
        }

        private dynamic CurrentProfile
        {
            get { return m_FwMgr.LocalPolicy.CurrentProfile; }
        }

        /// <summary>
        /// True when the firewall of the current profile is on.
        /// </summary>
        public bool GetState()
        {
            return (bool)CurrentProfile.FirewallEnabled;
        }

        /// <summary>
        /// Allows the program at <paramref name="path"/> through the firewall under
        /// <paramref name="name"/>.
        /// </summary>
        public void AddApplication(string name, string path)
        {
            dynamic application = Interaction.CreateObject("HNetCfg.FwAuthorizedApplication");
            application.Name = name;
            application.ProcessImageFileName = path;
            application.Enabled = true;
            CurrentProfile.AuthorizedApplications.Add(application);
            Logger.WriteInfo("FwManager", string.Format("Added [{0}] : [{1}] to the firewall exceptions.", name, path));
        }

        /// <summary>
        /// Removes every application allowed under <paramref name="name"/>.
        /// </summary>
        public void RemoveApplication(string name)
        {
            dynamic applications = CurrentProfile.AuthorizedApplications;
            List<string> paths = new List<string>();
            foreach (dynamic application in applications)
            {
                if (string.Equals((string)application.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    paths.Add((string)application.ProcessImageFileName);
                }
            }
            foreach (string path in paths)
            {
                applications.Remove(path);
                Logger.WriteInfo("FwManager", string.Format("Removed [{0}] : [{1}] from the firewall exceptions.", name, path));
            }
        }
    }
}
