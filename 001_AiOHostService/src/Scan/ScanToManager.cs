using Inkjet.Automation;
using Inkjet.Scanning;

namespace AiOHostService.Scan
{
    /// <summary>
    /// Entry for scan-button requests: runs them through WIA or TWAIN, whichever this machine
    /// scans with.
    /// </summary>
    class ScanToManager
    {
        private BaseScanToManager m_Manager;

        private BaseScanToManager Manager
        {
            get
            {
                // Chosen once on first use; a later change of UsingWIA does not switch managers
                // for this instance.
                if (m_Manager == null)
                {
                    m_Manager = ScanJobManager.UsingWIA ? (BaseScanToManager)new WIAScanToManager() : new TwainScanToManager();
                }
                return m_Manager;
            }
        }

        /// <summary>
        /// Both overloads pass the manager's result code through unchanged.
        /// </summary>
        public int Scan(string deviceID, Inkjet.Automation.ScanTo scanTo, Inkjet.Automation.ScanType scanType, Inkjet.Automation.ScanMode scanMode, uint appIndex)
        {
            return Manager.Scan(deviceID, scanTo, scanType, scanMode, appIndex);
        }

        public int Scan(string deviceID, Inkjet.Automation.ScanTo scanTo, Inkjet.Automation.ScanType scanType, Inkjet.Automation.ScanMode scanMode, Inkjet.Automation.ScanSource scanSource, uint appIndex)
        {
            return Manager.Scan(deviceID, scanTo, scanType, scanMode, scanSource, appIndex);
        }
    }
}
