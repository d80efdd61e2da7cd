using System;
using Microsoft.Win32;
using Inkjet.Automation.Scan;
using Inkjet.Configuration;

namespace Inkjet.Automation
{
    /// <summary>
    /// The printer as seen by the service timers: forwards the statistics reminder to the
    /// per-user host and tells whether the installer's debug switch (HKLM
    /// SoftwareInstallerRegKeyPath, value RegisterDebug) is on.
    /// </summary>
    public class Device
    {
        private const string RegisterDebug = "RegisterDebug";

        public int RemindStatisticsSettings()
        {
            return ((IScanTo)CallAiOHostService.Instance).RemindStatisticsSettings();
        }

        public static bool HasDebugFlag()
        {
            string regPath = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(regPath, false))
                {
                    object value = (regKey == null) ? null : regKey.GetValue(RegisterDebug);
                    return (value is int) && (int)value > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// COM result codes returned through IScanTo.
    /// </summary>
    public enum ReturnValue
    {
        S_OK = 0,
        S_FALSE = 1
    }
}
