/*
 * Decides whether the prerequisite package needs updating. It reads the installed version from
 * that package's Windows uninstall entry and compares it with the version of the "Prerequisite
 * Components" component in the main feature. It then either sets that component's condition to
 * "false" or flags PreReqNeedUpdate. Any exception from the lookup or the comparison is caught in
 * Execute and only logged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Evdelix.Utilities;
using Evdelix.Runtime.Data;
using Evdelix.Runtime;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class DetectPreReqVersion
    {     
        const string WinInstallerProductKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        string PreReqID = @"{DA5BDB2A-12F0-4343-8351-21AAEB293990}";
        /// <summary>
        /// Read once when the object is constructed, so MainFeatureName must already be in
        /// InstallData; a null value makes ToString throw from the constructor.
        /// </summary>
        string _mainFeatureName = InstallData.Default.Properties["MainFeatureName"].ToString();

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
                JudgePreReqCondition();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        private void JudgePreReqCondition()
        {
            //open registry key
            RegistryKey winUninstallProductKey = Registry.LocalMachine.OpenSubKey(WinInstallerProductKey);
            if (winUninstallProductKey == null)
            {
                //Windows installer key not found in registry, seems that something is wrong
                Logger.WriteInfo(this, "Cannot open Windows\\CurrentVersion\\Uninstall, something must be wrong with system");
                return;
            }

            RegistryKey preReqProductKey = winUninstallProductKey.OpenSubKey(this.PreReqID);
            if (preReqProductKey == null)
            {
                Logger.WriteInfo(this, "The PreReq is not installed on the PC!");
                winUninstallProductKey.Close();
                return;
            }

            string Version;
            string RegVersion;

            // Only the feature named by _mainFeatureName is searched, and the break below stops
            // after the first matching component.
            foreach (Feature feature in InstallData.Default.Product.Features)
            {
                if (feature.Name != _mainFeatureName)
                    continue;

                foreach (Component component in feature.Components)
                {
                    if (component.Name != "Prerequisite Components")
                        continue;

                    Version = component.Version;
                    RegVersion = preReqProductKey.GetValue("DisplayVersion").ToString();

                    // System.Version compares each part as a number. For example, registry 1.2.0
                    // against required 1.10.0 gives 2 < 10, so the update branch runs, which a
                    // string comparison would not do. Both strings need two to four numeric parts,
                    // or the constructor throws.
                    if (new System.Version(RegVersion) >= new System.Version(Version))
                    {
                        Logger.WriteInfo(this, "Detect Prerequisite Components version " + RegVersion.ToString());
                        Logger.WriteInfo(this, "Set Prerequisite Components condition false");
                        component.Condition = "false";

                    }
                    else
                    {

                        // PreReqNeedUpdate is only ever set to true here; when the installed
                        // version is new enough, the flag keeps whatever value it already had.
                        this.Properties["PreReqNeedUpdate"] = true;
                        Logger.WriteInfo(this, "Prerequisite Components shall be updated");

                    }

                    break;
                }

            }

            preReqProductKey.Close();
            winUninstallProductKey.Close();

        }

        public override string ToString()
        {
            return "DetectPreReqVersion";
        }           

    }
}
