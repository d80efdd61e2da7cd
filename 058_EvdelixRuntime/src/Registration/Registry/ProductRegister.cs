namespace Evdelix.Runtime.Registration.Registry
{
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Keeps installer choices in the product's registry key, HKLM\SOFTWARE\[CompanyName]\[ProductName],
    /// so a later modify, repair or self-update run can read them back into the install properties.
    /// </summary>
    public static class ProductRegister
    {
        private const string InstallationType = "InstallationType";
        private const string HCUserSelection = "HCUserSelection";
        private static readonly string[] ModifyUpgradeInfo = { "IsHomeCenterSelected", "IsOCRSelected", "IsLegacyDriverSelected" };

        /// <summary>
        /// InstallationType (Full, Essential or Custom) of the installed product.
        /// </summary>
        public static void GetInstallationType()
        {
            ReadValues(ProductKeyName(), InstallationType);
        }

        public static void GetModifyUpgradeInfo()
        {
            ReadValues(ProductKeyName(), ModifyUpgradeInfo);
        }

        public static void SetModifyUpgradeInfo()
        {
            WriteValues(ProductKeyName(), ModifyUpgradeInfo);
        }

        public static void GetCustomComponentSelection()
        {
            ReadValues(ProductKeyName(), HCUserSelection);
        }

        public static void SetCustomComponentSelection()
        {
            WriteValues(ProductKeyName(), HCUserSelection);
        }

        /// <summary>
        /// Records how to run the installer again for the printer driver: InstallerPath
        /// ([SetupPath]\Setup.exe) and InstallDrvCmdLine, under the installer key
        /// HKLM\SOFTWARE\[CompanyNameAlias]\[ProductName].
        /// </summary>
        public static void SetInstallDrvRegistry()
        {
            PropertyCollection properties = InstallData.Default.Properties;
            string keyName = string.Format(@"SOFTWARE\{0}\{1}", properties["CompanyNameAlias"], properties[InstallContext.ProductName]);
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyName))
            {
                key.SetValue("InstallerPath", Path.Combine(properties[InstallContext.SetupPath] as string ?? string.Empty, "Setup.exe"));
                key.SetValue("InstallDrvCmdLine", properties["InstallDrvCmdLine"] as string ?? string.Empty);
            }
        }

        private static string ProductKeyName()
        {
            PropertyCollection properties = InstallData.Default.Properties;
            return string.Format(@"SOFTWARE\{0}\{1}", properties["CompanyName"], properties[InstallContext.ProductName]);
        }

        /// <summary>
        /// Copies each value present in the key to the property of the same name; a missing key or
        /// value leaves the property as it is.
        /// </summary>
        private static void ReadValues(string keyName, params string[] names)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName))
            {
                if (key == null)
                {
                    return;
                }

                foreach (string name in names)
                {
                    object value = key.GetValue(name);
                    if (value != null)
                    {
                        InstallData.Default.Properties[name] = value.ToString();
                    }
                }
            }
        }

        private static void WriteValues(string keyName, params string[] names)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyName))
            {
                foreach (string name in names)
                {
                    object value = InstallData.Default.Properties[name];
                    key.SetValue(name, value == null ? string.Empty : value.ToString());
                }
            }
        }
    }
}
