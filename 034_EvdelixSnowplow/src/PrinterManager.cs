using System;
using System.Collections.Generic;
using System.Management;
using Evdelix.Utilities;

namespace Evdelix.Snowplow
{
    /// <summary>
    /// The machine's printer ports (WMI Win32_TCPIPPrinterPort), read once by Init.
    /// </summary>
    public sealed class PrinterManager
    {
        private static readonly PrinterManager _default = new PrinterManager();
        private readonly List<ManagementObject> _installedPrinterPort = new List<ManagementObject>();

        public static PrinterManager Default
        {
            get { return _default; }
        }

        public List<ManagementObject> InstalledPrinterPort
        {
            get { return _installedPrinterPort; }
        }

        public void Init()
        {
            _installedPrinterPort.Clear();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_TCPIPPrinterPort"))
                {
                    foreach (ManagementObject port in searcher.Get())
                    {
                        _installedPrinterPort.Add(port);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteWarning(this, "Cannot read the printer ports: " + ex.Message);
            }
        }
    }
}
