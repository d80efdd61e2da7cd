/*
 * Registers or removes firewall entries for a fixed set of program files: four under the install
 * target directory and the setup executable under the setup path. Execute builds the name-to-path
 * list first. It then removes the entries when REMOVE is "ALL" and the product is installed, and
 * adds them in every other case. Any exception from either branch is caught and logged with its
 * formatted message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;
using Evdelix.Utilities  ;
using Evdelix.Runtime;
using Evdelix.Runtime.UI;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class PunchHolesInFirewall
    {
        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            try
            {
                // REMOVE and Installed are read with indexers, so a missing key or a non-boolean
                // Installed value throws and ends up in the catch below.
                String remove = Properties["REMOVE"].ToString();
                
                InitializeFileList();

                if (remove == "ALL" && (Boolean)Properties["Installed"])
                {
                    RemoveFromFw();
                }
                else
                {
                    AddToFw();
                }

            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        /// <summary>
        /// Maps each firewall entry name to a full executable path. It stays empty when
        /// InitializeFileList returns early, which makes both AddToFw and RemoveFromFw do nothing.
        /// </summary>
        private readonly Dictionary<string, string> _list = new Dictionary<string, string>();
        private void InitializeFileList()
        {
            // Each check for a missing or empty TARGETDIR or SetupPath logs and returns before any
            // entry is added, so the list is filled all at once or not at all.
            if (!Properties.ContainsKey(InstallContext.TARGETDIR))
            {
                Logger.WriteError(this, "TARGETDIR does not exist in Properties!");
                return;
            }

            if (!Properties.ContainsKey(InstallContext.SetupPath))
            {
                Logger.WriteError(this, "SetupPath does not exist in Properties!");
                return;
            }
            
            string target = Properties[InstallContext.TARGETDIR].ToString();
            if (String.IsNullOrEmpty(target))
            {
                Logger.WriteError(this, "TARGETDIR has not been set in Properties!");
                return;
            }
            string setup = Properties[InstallContext.SetupPath].ToString();
            if (String.IsNullOrEmpty(setup))
            {
                Logger.WriteError(this, "SetupPath has not been set in Properties!");
                return;
            }

            string printManagerRelativePath = "AiO\\Center\\AiOPrintManager.exe";
            string statisticsRelativePath = "AiO\\Center\\Quavilor.Statistics.exe";
            string networkDiscoveryRelativePath = "AiO\\Center\\NetworkPrinterDiscovery.exe";
            string firmwareUpdaterRelativePath = "AiO\\Firmware\\QuavilorAiOUpdater.exe";
            string setupExeRelativePath = "Setup.exe";
            // Example: with TARGETDIR "D:\Target", the print manager entry points to
            // "D:\Target\AiO\Center\AiOPrintManager.exe"; the installer entry is the only one
            // built from SetupPath.
            _list.Add("Quavilor.AiO.PrintManager", Path.Combine(target, printManagerRelativePath));
            _list.Add("Quavilor.AiO.Statistics", Path.Combine(target, statisticsRelativePath));
            _list.Add("Quavilor.AiO.SetupUtility", Path.Combine(target, networkDiscoveryRelativePath));
            _list.Add("Quavilor.AiO.FwUpdater", Path.Combine(target, firmwareUpdaterRelativePath));
            _list.Add("Quavilor.AiO.Installer", Path.Combine(setup, setupExeRelativePath));
        }

        private void AddToFw()
        {
            if (_list.Count == 0)
                return;

            var fwm = FwManager.Default;
            if (fwm == null)
            {
                Logger.WriteWarning(this, "Holes cannot be punched in Firewall!");
                return;
            }

            foreach (var pair in _list)
            {
                // Only files that exist are registered; missing ones are logged as warnings and
                // skipped without stopping the rest.
                if (!File.Exists(pair.Value))
                {
                    Logger.WriteWarning(this, "File does not exist : [" + pair.Value + "]");
                    continue;
                }
                fwm.AddApplication(pair.Key, pair.Value);
            }
        }

        private void RemoveFromFw()
        {
            if (_list.Count == 0)
                return;

            FwManager fwm = FwManager.Default;
            if (fwm == null)
            {
                Logger.WriteWarning(this, "Cannot remove apps from Firewall!");
                return;
            }

            foreach (var pair in _list)
            {
                // Removal goes by entry name alone, so it does not depend on the files still being
                // present.
                fwm.RemoveApplication(pair.Key);
            }
        }

        public override string ToString()
        {
            return "PunchHolesInFirewall";
        }
    }
}
