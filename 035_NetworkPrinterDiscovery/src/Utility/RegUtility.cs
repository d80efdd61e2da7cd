using Inkjet.Configuration;
using Microsoft.Win32;

namespace NetworkPrinterDiscovery.Utility
{
    /// <summary>
    /// Registry records of the setup utility.
    /// </summary>
    public static class RegUtility
    {
        /// <summary>
        /// Records the model and serial number of the printer just installed under
        /// HKLM\&lt;SoftwareRegKeyPath&gt;\Printers\&lt;model&gt;.
        /// </summary>
        public static void WritePrinterInfoToReg(string model, string serialNumber)
        {
            string keyPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty) + @"\Printers\" + model;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                key.SetValue("Model", model ?? string.Empty);
                key.SetValue("SerialNumber", serialNumber ?? string.Empty);
            }
        }
    }
}
