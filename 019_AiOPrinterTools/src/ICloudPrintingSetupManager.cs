using Inkjet.Hardware;

namespace AiOPrinterTools
{
    /// <summary>
    /// ICloudPrintingSetupManager
    /// </summary>
    public interface ICloudPrintingSetupManager
    {
        /// <summary>
        /// Check internet connection status
        /// </summary>
        /// <returns></returns>
        bool CheckInternetStatus();

        /// <summary>
        /// Check if there is new FW to update
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        bool CheckFirmwareUpdate(string printerName);

        /// <summary>
        /// Check network connection status.
        /// </summary>
        /// <param name="connectionType"></param>
        /// <returns></returns>
        bool CheckPrinterNetworkStatus(ConnectionType connectionType);

        /// <summary>
        /// CheckPrinterCloudEnabled
        /// </summary>
        /// <returns></returns>
        bool CheckPrinterCloudEnabled(string printerName, out bool isPrinterConnectedToCloud);

        /// <summary>
        /// RunCloudPrintingSetup
        /// </summary>
        void RunCloudPrintingSetup(string printerName, ConnectionType connectionType);
    }
}
