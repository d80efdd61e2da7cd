/*
 * Records what ended up installed after an install or maintenance run. It turns the main-component
 * and OCR selection strings into IsPrintManagerInstalled and IsOCRInstalled flags, writes a
 * ComponentInstalled DWORD for each of those components under the product's HKLM key, and rewrites
 * InstallationType to match the user's selection. Order matters, because the component list reads
 * the flags that were just set. Each step logs its errors instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using Microsoft.Win32;
using Evdelix.Runtime;

namespace Extension
{
    /// <summary>
    /// Description of ModifyFinalize.cs : to set installation result
    /// (maintenance install/uninstall, RM/OCR selected flag).
    /// This class is very special, custom action but nor Immediate nor Rollback!
    ///  Deferred = false, Rollback = false
    /// Every command is called twice, once at real time, second at rollback.
    /// We excute all the commands at real time.
    /// </summary>
    public class ModifyFinalize
    {
        #region Fields

        /// <summary>
        /// All of these fields are read from InstallData when the object is constructed. ToString
        /// on a null value would throw from the constructor, so these properties must exist by
        /// then.
        /// </summary>
        string FeatureName = InstallData.Default.Properties["MainFeatureName"].ToString();
        string HCComponentName = InstallData.Default.Properties["MainComponentName"].ToString();
        string OCRComponentName = InstallData.Default.Properties["OCRComponentName"].ToString();

        string IsHCSelected = InstallData.Default.Properties["IsHomeCenterSelected"].ToString();
        string IsOCRSelected = InstallData.Default.Properties["IsOCRSelected"].ToString();
        string IsLegacyDrvSelected = InstallData.Default.Properties["IsLegacyDriverSelected"].ToString();

        /// <summary>
        /// Used with ProductName to build the SOFTWARE\Company\Product registry path; "as string"
        /// yields null if the stored value is not a string.
        /// </summary>
        private string CompanyName = InstallData.Default.Properties["CompanyName"] as string;
        private string ProductName = InstallData.Default.Properties[InstallContext.ProductName] as string;

        private IDictionary<string, object> properties;

        #endregion
        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }
		
		#endregion
		
        public void Execute()
        {
            try
            {
                // Any non-empty selection string counts as installed. SetInstalledBoolProperty
                // only moves a flag from false to true, so a flag that is already true survives an
                // empty selection.
                SetInstalledBoolProperty("IsPrintManagerInstalled",  IsHCSelected != string.Empty);
                SetInstalledBoolProperty("IsOCRInstalled", IsOCRSelected != string.Empty);

                Evdelix.Runtime.Registration.Registry.ProductRegister.SetCustomComponentSelection();               

                // fianlly modify the states of each compenents
                List<string>[] componentInfos = new List<string>[]
                {
                    new List<string>(new string[]{ HCComponentName, this.Properties["IsPrintManagerInstalled"].ToString().ToLower() } ),
                    new List<string>(new string[]{ OCRComponentName, this.Properties["IsOCRInstalled"].ToString().ToLower() } ),
                };
                
                // Each entry pairs a component name with its lower-cased flag. A bool true becomes
                // "True" and then "true", which ModifyComponentStatus maps to 1.
                ModifyComponentStatus(componentInfos);
                
                ModifyInstallationType();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ex.ToString());
            }
        }

        #region Setting Functions

        /// <summary>
        /// Check installation type and set it properly
        /// from Full or Custome switch to a proper option to represent
        /// scenario either Full or Essential
        /// </summary>
        private void ModifyInstallationType()
        {
            try
            {
                // The key is opened writable for SetValue. If the key is missing, neither the
                // registry nor the InstallationType property changes.
                string subKeyName = string.Format(@"SOFTWARE\{0}\{1}\", CompanyName, ProductName);
                RegistryKey productKey = Registry.LocalMachine.OpenSubKey(subKeyName, true);

                string userSelection = this.Properties["HCUserSelection"].ToString();
                string installType = this.Properties["InstallationType"].ToString();

                if (productKey != null)
                {
                    // Full with an empty HCUserSelection becomes Essential, and Essential with
                    // "True" becomes Full. Any other pair, such as Full with "True", is written
                    // back unchanged.
                    if (installType == "Full" && userSelection == "")
                    {
                        installType = "Essential";
                    }
                    else if (installType == "Essential" && userSelection == "True")
                    {
                        installType = "Full";
                    }

                    this.Properties["InstallationType"] = installType;
                    productKey.SetValue("InstallationType", installType);
                    productKey.Close();

                    Logger.WriteInfo("ModifyInstallationType", string.Format("Changed InstallationType to {0}", installType));
                }
                else
                {
                    Logger.WriteInfo("ModifyInstallationType", "Cannot find the product registry key");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("ModifyInstallationType", ex.ToString());
            }
        }

        /// <summary>
        /// Each array element must hold at least two strings, name first and flag second. A missing
        /// key is logged and skipped, but an exception stops the remaining components because a
        /// single try wraps the whole loop.
        /// </summary>
        private void ModifyComponentStatus(params List<string>[] componentInfos)
        {
            if (componentInfos == null || componentInfos.Length == 0)
                return;

            try
            {
                for (int i = 0; i < componentInfos.Length; i++)
                {
                    string componentName = componentInfos[i][0];
                    string subKeyName = string.Format(@"SOFTWARE\{0}\{1}\{2}\{3}", CompanyName, ProductName, FeatureName, componentName);
                    RegistryKey productKey = Registry.LocalMachine.OpenSubKey(subKeyName, true);

                    int installState = 0;

                    if (productKey != null)
                    {
                        // Only the exact string "true" gives 1; "True" or anything else gives 0.
                        installState = componentInfos[i][1] == "true" ? 1 : 0;

                        productKey.SetValue(
                                    "ComponentInstalled",
                                    installState,
                                    RegistryValueKind.DWord
                                );

                        productKey.Close();
                        Logger.WriteInfo("ModifyComponentStatus", string.Format("Changed component {0} install status to {1}", componentName, installState));
                    }
                    else
                    {
                        Logger.WriteInfo("ModifyComponentStatus", "Cannot find the component registry key");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("ModifyInstallationType", ex.ToString());
            }
        }

        /// <summary>
        /// Convert.ToBoolean treats null as false and parses "True" and "False" strings. For
        /// example, a stored false with value true becomes true, while a stored true is kept
        /// whatever value is passed.
        /// </summary>
        private void SetInstalledBoolProperty(string propertyName, bool value)
        {
            if (!Convert.ToBoolean(this.Properties[propertyName]))
                this.Properties[propertyName] = value;
        }

        #endregion
    }
}
