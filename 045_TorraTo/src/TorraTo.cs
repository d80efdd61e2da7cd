/*
 * Data types and a helper for the firmware check. PrinterFWInfos describes one printer's installed
 * firmware and compares it with the newest web release held in a VersionInfo.
 * DownloadFolderManager owns a single static download folder under the common application data
 * directory: Initalize computes and creates it and ClearDownloadFolder deletes it, so the path is
 * only known after Initalize has run in the same process.
 */
using System;
using System.IO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using Inkjet.Configuration;

namespace TorraTo
{
    public class PrinterFWInfos
    {
        public string PrinterName
        {
            get;
            set;
        }

        public string ModelName
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public bool IsUSB
        {
            get;
            set;
        }
        
        public uint MinorVersion
        {
            get;
            set;
        }

        public uint MajorVersion
        {
            get;
            set;
        }

        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// Installed version as a number, compared directly with LatestWebVersion by HasUpdate.
        /// </summary>
        public double PaddedVersion
        {
            get;
            set;
        }

        public bool GetFWSucc
        {
            get;
            set;
        }
        
        public bool HasRBN
        {
            get;
            set;
        }

        public uint RBN
        {
            get;
            set;
        }

        public bool SupportDirectFWUpdate
        {
            get;
            set;
        }

        public VersionInfo LatestWebVersionInfo 
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed with the invariant culture, so a dot is always the decimal separator: FW_VERSION
        /// "2.14" gives 2.14 even on a comma-decimal system. A non-numeric string throws
        /// FormatException, and with no VersionInfo the value is 0.
        /// </summary>
        public double LatestWebVersion
        {
            get
            {
                if (LatestWebVersionInfo != null) 
                {
                    return Convert.ToDouble(LatestWebVersionInfo.FW_VERSION, System.Globalization.CultureInfo.InvariantCulture) ;
                }
                return 0;
            }
        }

        /// <summary>
        /// Plain numeric comparison: PaddedVersion 2.1 against web "2.14" gives true; with no web
        /// info the latest version is 0, so any non-negative installed version reports no update.
        /// </summary>
        public bool HasUpdate
        {
            get
            {
                return PaddedVersion < LatestWebVersion;
            }
        }

        public bool HasReleaseNotes
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Raw string fields for one web release entry; only FW_VERSION is read in this file.
    /// </summary>
    public class VersionInfo
    {
        public string PRINTER_MODEL;
        public string RBN_VERSION;
        public string FW_VERSION;
        public string BINARY_PATH;
        public string XML_PATH;
        public string TOOL_MIN_VERSION;
        public string NOTES;
    }

    public class DownloadFolderManager
    {
        #region Member Vars.
        /// <summary>
        /// Shared by both static methods: Initalize sets it and ClearDownloadFolder deletes
        /// whatever it points at.
        /// </summary>
        private static string _downloadFolder = string.Empty;
        #endregion
        #region Member functions
        /// <summary>
        /// Builds an Updates folder under the SoftwareCommonAppData path inside
        /// CommonApplicationData, creating it and granting users full control only when it does not
        /// exist yet; creation failures are logged and the path is still returned.
        /// </summary>
        public static string Initalize()
        {
            string relativePath = Path.Combine(ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty), @"Updates");
            _downloadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), relativePath);
            try
            {
                if (!Directory.Exists(_downloadFolder))
                {
                    Directory.CreateDirectory(_downloadFolder);
                    Inkjet.Diagnostics.FileSecurityUtil.GrantUsersFullControl(_downloadFolder);
                }
            }
            catch (Exception ex) 
            {
                LoggerManager.Write(ex, "Try to create download folder failed.", LogLevel.DEBUG, "IJAiOUpdater.DownloadFolderManager.Initialize()");
            }
            return _downloadFolder;
        }

        public static void ClearDownloadFolder()
        {
            try
            {
                if (Directory.Exists(_downloadFolder))
                {
                    // The recursive delete removes the folder itself together with every
                    // downloaded file; a later Initalize call creates it again.
                    Directory.Delete(_downloadFolder, true);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Try to clear download folder failed.", LogLevel.DEBUG, "IJAiOUpdater.DownloadFolderManager.ClearDownloadFolder()");
            }
        }
        #endregion
    }
}
