/*
 * Holds one printer's firmware state as read from the device, together with the matching entry
 * from the downloaded version list. The two derived properties compare these numerically to decide
 * whether newer firmware exists.
 */
using System;
using System.Globalization;

namespace AiOPrinterTools
{
    public class PrinterFWInfos
    {
        public string PrinterName { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public bool IsUSB { get; set; }
        public uint MinorVersion { get; set; }
        public uint MajorVersion { get; set; }
        public string Version { get; set; }
        public double PaddedVersion { get; set; }
        public bool GetFWSucc { get; set; }
        public bool HasRBN { get; set; }
        public uint RBN { get; set; }
        public bool SupportDirectFWUpdate { get; set; }
        public VersionInfo LatestWebVersionInfo { get; set; }
        /// <summary>
        /// Parses FW_VERSION with the invariant culture, so "1.5" is 1.5 on any locale. With no
        /// matching entry it returns 0, which makes HasUpdate false.
        /// </summary>
        public double LatestWebVersion
        {
            get
            {
                if (LatestWebVersionInfo != null) 
                    return Convert.ToDouble(LatestWebVersionInfo.FW_VERSION, CultureInfo.InvariantCulture);
                else
                    return 0;
            }            
        }
        /// <summary>
        /// Example: a padded version of 21.0012 against a web version of 21.0015 gives true.
        /// </summary>
        public bool HasUpdate
        {
            get
            {
                return PaddedVersion < LatestWebVersion;
            }            
        }
    }
    /// <summary>
    /// One row of the version XML, with every column kept as its raw string.
    /// </summary>
    public class VersionInfo
    {
        public String PRINTER_MODEL;
        public String RBN_VERSION;
        public String FW_VERSION;
        public String BINARY_PATH;
        public String XML_PATH;
        public String TOOL_MIN_VERSION; 
    }
}
