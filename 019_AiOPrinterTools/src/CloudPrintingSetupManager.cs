/*
 * Runs a chain of checks before opening a printer's cloud printing page: internet access, firmware
 * currency, the printer's cloud query and a network connection, in that order, and any of them can
 * stop the run. The firmware check first resolves a download folder, fetches a firmware version
 * XML from a configured URL into it and rebuilds a per-printer firmware table, which the later
 * lookup reads by printer name. User prompts are shown through the main form taken from the
 * service locator with Invoke, so the checks can run off the UI thread and still read the dialog
 * result. When every check passes, the printer's IP address is found by discovery or through the
 * SDK and its /cloudprint page is opened in the browser. When the cloud query fails, the user can
 * instead be sent to start a proxy connector or to a proxy setup page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;
using System.Data;
using System.Globalization;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;

namespace AiOPrinterTools
{
    /// <summary>
    /// Each public Check method returns true to mean "stop setup", which RunCloudPrintingSetup uses
    /// to return early. The fields below are shared by every call on an instance.
    /// </summary>
    public sealed class CloudPrintingSetupManager : ICloudPrintingSetupManager
    {
        /// <summary>
        /// Set by InitializeDownloadFolder. GetWebVersions and ReadVersionDataFromXML build the XML
        /// path from it, so it has to be set before either of them runs.
        /// </summary>
        private string m_DownloadFolder = string.Empty;
        /// <summary>
        /// Keyed by printer name. RefreshPrinterInfos clears and refills it and IsFWUpdateAvailable
        /// reads it, so an entry reflects only the most recent refresh.
        /// </summary>
        private readonly Dictionary<string, PrinterFWInfos> m_PrinterFWInfos = new Dictionary<string, PrinterFWInfos>();
        private readonly List<string> m_TempFiles = new List<string>();
        /// <summary>
        /// Created once, when the type is first used, and handed out by Instance.
        /// </summary>
        private static readonly ICloudPrintingSetupManager m_Instance = new CloudPrintingSetupManager();
        #region Public Functions
        public static ICloudPrintingSetupManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Folder of this assembly; GetWebVersions looks here for a file that overrides the
        /// firmware list URL.
        /// </summary>
        private static string AssemblyPath
        {
            get
            {
                return Path.GetDirectoryName(typeof(CloudPrintingSetupManager).Assembly.Location);
            }
        }

        /// <summary>
        /// Inverts EnsureInternetStatus so that true means setup must stop.
        /// </summary>
        public bool CheckInternetStatus()
        {
            bool stopSetup = false;
            stopSetup = !EnsureInternetStatus();          
            return stopSetup;
        }

        /// <summary>
        /// Refreshes the firmware table before the lookup, so the lookup sees the printers as they
        /// are at this call. It returns true whenever an update is available, whatever the user
        /// picks; Retry additionally starts the external updater.
        /// </summary>
        public bool CheckFirmwareUpdate(String printerName)
        {
            bool stopSetup = false;
            InitializeDownloadFolder();
            RefreshPrinterInfos();
            stopSetup = IsFWUpdateAvailable(printerName);
            if (stopSetup)
            {
                Control mainfrom = ServiceLocator.Current.GetService<Control>("MainForm");
                if (mainfrom != null)
                {
                    DialogResult result = DialogResult.None;
                    // Invoke runs the dialog on the main form's thread and blocks until the dialog
                    // closes, so result is set before it is read below.
                    mainfrom.Invoke(new MethodInvoker(()
                      =>
                    { result = FWUpdateAvailableMessageForm.Show(null, Properties.Resources.CloudPrintingSetup, MessageBoxButtons.RetryCancel,MessageFormDefaultButton.Button2); }));
                    // Only Retry starts the updater; any other result leaves setup stopped without
                    // further action.
                    if (result == DialogResult.Retry)
                    {
                        LaunchFirmwareUpdater(printerName);
                    }
                }
            }
            return stopSetup;
        }

        /// <summary>
        /// Only a network connection type lets setup continue. For any other type the user is told
        /// to connect the printer to a network, and the method still returns true.
        /// </summary>
        public bool CheckPrinterNetworkStatus(ConnectionType connectionType)
        {
            bool stopSetup = false;
            stopSetup = !IsPrinterConnectedToNetwork(connectionType);            

            // The loop repeats the check after each prompt, but OK and Cancel both break out, so
            // it runs at most once while the main form exists. Without the main form, the
            // connection type never changes, so the loop stops at once.
            while (stopSetup)
            {
                Control mainfrom = ServiceLocator.Current.GetService<Control>("MainForm");
                if (mainfrom != null)
                {
                    DialogResult result = DialogResult.None;
                    mainfrom.Invoke(new MethodInvoker(()
                      =>
                    { result = ConnectPrinterToNetworkMessageForm.Show(null, Properties.Resources.CloudPrintingSetup, MessageBoxButtons.OKCancel, MessageFormDefaultButton.Button2); }));
                    if (result == DialogResult.Cancel || result == DialogResult.OK)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
                stopSetup = !IsPrinterConnectedToNetwork(connectionType);
            }
            return stopSetup;
        }

        /// <summary>
        /// Setup stops only when the printer's cloud query fails. A printer that answers but
        /// reports it is not configured passes, with isPrinterConnectedToCloud set to false.
        /// </summary>
        public bool CheckPrinterCloudEnabled(String printerName, out bool isPrinterConnectedToCloud)
        {
            bool stopSetup = false;
            stopSetup = !IsPrinterCloudEnabled(printerName, out isPrinterConnectedToCloud);
            if (stopSetup)
            {                
                Control mainfrom = ServiceLocator.Current.GetService<Control>("MainForm");
                if (mainfrom != null)
                {
                    DialogResult result = DialogResult.None;
                    bool doInstallCloudPrintingProxy = true;
                    // The form returns both the button and the user's choice about installing the
                    // proxy. The out value is written inside the delegate, and Invoke completes
                    // the delegate before the check below reads it.
                    mainfrom.Invoke(new MethodInvoker(()
                      =>
                    { result = PrinterNotCloudEnabledMessageForm.Show(null, Properties.Resources.CloudPrintingSetup, MessageBoxButtons.OKCancel, MessageFormDefaultButton.Button2, out doInstallCloudPrintingProxy); }));
                    if (result == DialogResult.OK)
                    {
                        // The proxy step runs only for OK with the install choice set; setup stops
                        // in every case.
                        if (doInstallCloudPrintingProxy)
                        {
                            TakeToProxySetup();
                        }
                    }
                }                
            }
            return stopSetup;
        }

        /// <summary>
        /// Runs the checks in this order and returns at the first one that asks to stop, logging
        /// which step ended the run. The cloud printing page is opened only when all four checks
        /// pass.
        /// </summary>
        public void RunCloudPrintingSetup(String printerName, ConnectionType connectionType)
        {
            if (CheckInternetStatus())
            {
                LoggerManager.Write("Returned after Check if user is connected to internet.", LogLevel.WARNING, LogCategory.Job, this);
                return;
            }

            // Besides answering, this call refreshes the shared firmware table and may start the
            // firmware updater.
            if (CheckFirmwareUpdate(printerName))
            {
                LoggerManager.Write("Returned after Check to see if the user needs to upgrade their FW.", LogLevel.WARNING, LogCategory.Job, this);
                return;
            }

            bool isPrinterConnectedToCloud;
            if (CheckPrinterCloudEnabled(printerName, out isPrinterConnectedToCloud))
            {
                LoggerManager.Write("Returned after Check to see if the printer speaks cloud.", LogLevel.WARNING, LogCategory.Job, this);
                return;
            }

            if (CheckPrinterNetworkStatus(connectionType))
            {
                LoggerManager.Write("Returned after Check to see if the printer speaks cloud.", LogLevel.WARNING, LogCategory.Job, this);
                return;
            }

            // Reached only when none of the four checks asked to stop.
            LaunchOPMT(printerName);
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Returns false only when the internet probe fails and the user closes the notice with OK
        /// or Cancel. A successful probe returns true without showing any dialog.
        /// </summary>
        private bool EnsureInternetStatus()
        {           
            if (!InternetStatus.IsConnectedToInternetRequest())
            {
                Control mainfrom = ServiceLocator.Current.GetService<Control>("MainForm");
                if (mainfrom != null)
                {
                    DialogResult result = DialogResult.None;
                    mainfrom.Invoke(new MethodInvoker(()
                      => { result = ConnectToInternetMessageForm.Show(null, Properties.Resources.CloudPrintingSetup, MessageBoxButtons.OK, MessageFormDefaultButton.Button2); }));
                    if (result == DialogResult.OK || result == DialogResult.Cancel)
                    {
                        return false; 
                    }
                }                
            }
            return true;
        }

        private void InitializeDownloadFolder()
        {
            string updateFolderName = Path.Combine(ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", String.Empty), "Updates");
            // Example: a setting of A\B gives CommonApplicationData\A\B\Updates. If the combined
            // folder name is rooted, Path.Combine returns it as is and CommonApplicationData is
            // dropped.
            m_DownloadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),updateFolderName);
            // A failure to create the folder is only logged. A later download into the folder then
            // fails inside GetWebVersions' own catch.
            try
            {
                if (!Directory.Exists(m_DownloadFolder))
                {
                    Directory.CreateDirectory(m_DownloadFolder);
                }
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, "Try to create download folder failed.", LogLevel.WARNING, "IJAiOUpdater.DownloadFolderManager.Initialize()");                
            }
        }

        /// <summary>
        /// Rebuilds the firmware table for installed printers whose connection status is OK. It
        /// downloads and reads the version XML, then queries each printer through its driver's SDK
        /// for firmware version, RBN and direct-update capability, and matches the printer to a web
        /// entry. An exception outside the per-printer catches is logged and keeps the entries
        /// added before it.
        /// </summary>
        private void RefreshPrinterInfos()
        {
            try
            {
                IHardwareManager hWManager = ServiceLocator.Current.GetService<IHardwareManager>();
                if (hWManager == null)
                {
                    return;
                }
                AiOPrinters printers = hWManager.AiOPrinters;
                // The table is cleared before the download, so a failed download or a missing XML
                // leaves it empty, and IsFWUpdateAvailable then returns false for every printer.
                m_PrinterFWInfos.Clear();
                int numberOfInstalledPrinters = 0;
                // This first pass only counts connected printers, so the version list is not
                // downloaded when none of them is connected.
                foreach (AiOPrinter printer in printers.InstalledPrinters)
                {
                    if (printer.ConnectionStatus == ConnectionStatus.StatusOK)
                    {
                        numberOfInstalledPrinters++;
                    }
                }
                if (numberOfInstalledPrinters > 0)
                {
                    if (!GetWebVersions())
                    {
                        return;
                    }
                    List<VersionInfo> versionList = ReadVersionDataFromXML();
                    if (versionList == null)
                    {
                        return;
                    }
                    numberOfInstalledPrinters = 0;
                    foreach (AiOPrinter printer in printers.InstalledPrinters)
                    {
                        if (printer.ConnectionStatus == ConnectionStatus.StatusOK)
                        {
                            numberOfInstalledPrinters++;
                            PrinterFWInfos fwInfos = new PrinterFWInfos();
                            // The SDK is chosen by the printer's driver, and the printer has to be
                            // selected on it before any query.
                            IAiOSDK aiOSDK = SDKService.Select(printer.DriverName);
                            try
                            {
                                aiOSDK.SelectPrinter(printer.PrinterName);
                                uint majorNumber;
                                uint minorNumber;
                                string firmwareVersion;
                                aiOSDK.GetFWVersion(out majorNumber, out minorNumber, out firmwareVersion);
                                fwInfos.PrinterName = printer.PrinterName;
                                fwInfos.ModelName = printer.ModelName;
                                fwInfos.SerialNumber = printer.SerialNumber;
                                fwInfos.MajorVersion = majorNumber;
                                fwInfos.MinorVersion = minorNumber;
                                fwInfos.Version = firmwareVersion;
                                fwInfos.GetFWSucc = true;
                                fwInfos.IsUSB = printer.ConnectionType == ConnectionType.USB;
                            }
                            catch(Exception ex)
                            {
                                // A printer whose firmware version cannot be read is skipped and
                                // gets no table entry.
                                LoggerManager.Write(ex, LogLevel.WARNING, this);
                                fwInfos.GetFWSucc = false;
                                continue;
                            }

                            // Needs the model name and version numbers set above;
                            // GetPaddedFWVersion shows the number formats per model.
                            fwInfos.PaddedVersion = GetPaddedFWVersion(fwInfos.ModelName, fwInfos.MajorVersion, fwInfos.MinorVersion);
                            // A failed capability refresh is only logged; the capability queries
                            // below still run and handle their own failures.
                            try
                            {
                                aiOSDK.RefreshFWCapabilities();
                            }
                            catch(Exception ex)
                            {
                                LoggerManager.Write(ex, LogLevel.WARNING, this);
                            }
                            try
                            {
                                uint rbnVersion;
                                // Without an RBN value, GetCurrentVersion matches the web entry by
                                // model alone.
                                aiOSDK.GetCapRBNVer(out rbnVersion);
                                fwInfos.RBN = rbnVersion;
                                fwInfos.HasRBN = true;
                            }
                            catch (Exception ex)
                            {
                                LoggerManager.Write(ex, LogLevel.WARNING, this);
                                fwInfos.HasRBN = false;
                            }
                            
                            bool directFWUpdate;
                            try
                            {
                                // A printer that cannot report this capability is treated as not
                                // supporting direct updates.
                                aiOSDK.GetCapFWUpgrade(out directFWUpdate);
                            }
                            catch (Exception ex)
                            {
                                LoggerManager.Write(ex, LogLevel.WARNING, this);
                                directFWUpdate = false;
                            }
                            fwInfos.SupportDirectFWUpdate = directFWUpdate;
                            // Null when no web entry matches; LatestWebVersion then reads 0, so
                            // HasUpdate is false.
                            fwInfos.LatestWebVersionInfo = GetCurrentVersion(versionList, fwInfos.ModelName, fwInfos.HasRBN, fwInfos.RBN); 
                            // A repeated printer name replaces the earlier entry, where Add would
                            // throw.
                            if (m_PrinterFWInfos.ContainsKey(fwInfos.PrinterName))
                            {
                                m_PrinterFWInfos[fwInfos.PrinterName] = fwInfos;
                            }
                            else
                            {

                                m_PrinterFWInfos.Add(fwInfos.PrinterName, fwInfos);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.WARNING, this);
            }
        }

        /// <summary>
        /// Downloads the firmware version XML into the download folder and returns true on success.
        /// An existing copy is moved aside first and deleted after a good download. If the download
        /// throws and leaves no file behind, the copy is moved back, so ReadVersionDataFromXML can
        /// still read the previous list.
        /// </summary>
        private bool GetWebVersions()
        {
            string xmlOriginal = Path.Combine(m_DownloadFolder, "fw_versions.xml");
            string xmlBackup = xmlOriginal + ".bak";
            // Picks an unused backup name: fw_versions.xml.bak first, then .bak0, .bak1 and so on,
            // because tag is appended only after the first name is taken.
            int tag = 0;
            while (File.Exists(xmlBackup))
            {
                xmlBackup = xmlOriginal + ".bak" + tag++;
            }
            bool backedUp = false;
            try
            {
                // Without a connection nothing is moved or downloaded and the method returns
                // false.
                if (InternetStatus.IsConnectedToInternet())
                {
                    System.Net.WebClient webClient = new System.Net.WebClient();
                    string txtFilePath = Path.Combine(AssemblyPath, "fwupdateurl.txt");
                    string path = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterUrl", String.Empty);
                    // The configured URL is parsed before the override file is checked. An
                    // unparsable setting therefore throws into the catch below even when
                    // fwupdateurl.txt exists.
                    Uri url = new Uri(path);
                    // A fwupdateurl.txt beside the assembly, read in the system default encoding,
                    // replaces the configured URL.
                    if (File.Exists(txtFilePath))
                    {
                        url = new Uri(File.ReadAllText(txtFilePath, System.Text.Encoding.Default));
                    }
                    if (File.Exists(xmlOriginal))
                    {
                        File.Move(xmlOriginal, xmlBackup);
                        backedUp = true;
                    }
                    webClient.DownloadFile(url, xmlOriginal);
                    if (backedUp)
                    {
                        File.Delete(xmlBackup);
                    }
                    m_TempFiles.Add(xmlOriginal);
                }
                else
                {
                    LoggerManager.Default.WriteLog("IsConnectedToInternet = false", LogLevel.WARNING, LogCategory.Hardware, this);
                    return false;
                }
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogLevel.WARNING, this);
                try
                {
                    // Restores the copy only when this call moved the original aside and the
                    // download left nothing at the original path.
                    if (backedUp && File.Exists(xmlBackup) && !File.Exists(xmlOriginal))
                    {
                        File.Move(xmlBackup, xmlOriginal);
                    }
                }
                catch (Exception restoreException)
                {
                    LoggerManager.Write(restoreException, LogLevel.WARNING, this);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns every row of the first table that DataSet infers from the XML as a VersionInfo,
        /// or null when the file is absent. RBN_VERSION is optional: a missing column is logged at
        /// debug level and leaves the field null. A missing column of any other kind throws out of
        /// this method into RefreshPrinterInfos' catch.
        /// </summary>
        private List<VersionInfo> ReadVersionDataFromXML()
        {
            DataSet versionDataSet = new DataSet();
            string xmlPath = Path.Combine(m_DownloadFolder, "fw_versions.xml");
            if (File.Exists(xmlPath))
            {
                versionDataSet.ReadXml(xmlPath);
                List<VersionInfo> versionList = new List<VersionInfo>();
                VersionInfo version;
                foreach (DataRow row in versionDataSet.Tables[0].Rows)
                {
                    version = new VersionInfo();
                    version.PRINTER_MODEL = row["PRINTER_MODEL"].ToString();
                    try
                    {
                        version.RBN_VERSION = row["RBN_VERSION"].ToString();
                    }
                    catch (Exception)
                    {
                        LoggerManager.Default.WriteLog("RBN_VERSION not configured for " + version.PRINTER_MODEL, LogLevel.DEBUG, LogCategory.Job, this);
                    }
                    version.FW_VERSION = row["FW_VERSION"].ToString();
                    version.BINARY_PATH = row["BINARY_PATH"].ToString();
                    version.XML_PATH = row["XML_PATH"].ToString();
                    version.TOOL_MIN_VERSION = row["TOOL_MIN_VERSION"].ToString();
                    versionList.Add(version);
                }
                return versionList;
            }
            LoggerManager.Default.WriteLog(String.Format("XML file not found, expected at " + xmlPath), LogLevel.WARNING, LogCategory.Hardware, this);
            
            return null;

        }

        /// <summary>
        /// Turns the two version numbers into one double for comparison with the web FW_VERSION.
        /// The first listed model ignores the major number and uses 21 with the minor number padded
        /// to four digits, so minor 12 gives 21.0012. The next six models pad the minor number to
        /// six digits, so major 1 and minor 5 give 1.000005. Any other model joins the two
        /// unpadded, so major 2 and minor 5 give 2.5. The invariant culture keeps the dot as the
        /// decimal separator on any system locale.
        /// </summary>
        private double GetPaddedFWVersion(String currentModel, uint majorNumber, uint minorNumber)
        {
            double paddedVersion;
            switch (currentModel)
            {
                case "VELNETO ESP-3 AiO":
                    paddedVersion = Convert.ToDouble("21." + minorNumber.ToString("0000"), CultureInfo.InvariantCulture);
                    break;
                case "VELNETO 5100 AiO":
                case "VELNETO 5300 AiO":
                case "VELNETO 5500 AiO":
                case "VELNETO ESP 5 AiO":
                case "VELNETO ESP 7 AiO":
                case "VELNETO ESP 9 AiO":
                    paddedVersion = Convert.ToDouble(majorNumber + "." + minorNumber.ToString("000000"), CultureInfo.InvariantCulture);
                    break;
                default:
                    paddedVersion = Convert.ToDouble(majorNumber + "." + minorNumber, CultureInfo.InvariantCulture);
                    break;
            }
            return paddedVersion;
        }

        /// <summary>
        /// Returns the first entry for the model, or null if there is none. When the printer
        /// reported an RBN, the number is turned into the single character with that code and
        /// compared with RBN_VERSION. So RBN 65 matches an entry whose RBN_VERSION is "A", and
        /// entries without an RBN_VERSION never match.
        /// </summary>
        private VersionInfo GetCurrentVersion(List<VersionInfo> versionList, String modelName, bool rbnConfigured, uint rbnVersion)
        {
            if (!rbnConfigured)
            {
                return versionList.Find((VersionInfo v) => v.PRINTER_MODEL == modelName);
            }
            else
            {
                return versionList.Find((VersionInfo v) => v.PRINTER_MODEL == modelName && Convert.ToChar(rbnVersion).ToString() == v.RBN_VERSION);
            }
        }

        /// <summary>
        /// True only when the refreshed table holds this printer, its firmware is older than the
        /// web entry, and this application's version is at least the entry's TOOL_MIN_VERSION. A
        /// printer missing from the table gives false. Any exception also gives false, including an
        /// unparsable version string or a missing web entry.
        /// </summary>
        private bool IsFWUpdateAvailable(String printerName)
        {
            try
            {
                IAiOSDK aiOSDK = SDKService.SelectUsingPrinterName(printerName);
                CheckSDKVersion(aiOSDK);            
                // This runs inside the try block, so an exception from SelectPrinter is logged
                // and gives false.
                aiOSDK.SelectPrinter(printerName);
                PrinterFWInfos fwInfos = null;
                if ((m_PrinterFWInfos != null))
                {
                    m_PrinterFWInfos.TryGetValue(printerName, out fwInfos);
                }
                if (fwInfos == null)
                {
                    return false;
                }

                Version currentAppVersion = new Version(Application.ProductVersion);
                Version requiredAppMinVersion = new Version(fwInfos.LatestWebVersionInfo.TOOL_MIN_VERSION);                

                if (fwInfos.HasUpdate && currentAppVersion >= requiredAppMinVersion)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogLevel.WARNING, this);
                return false;
            }            
        }

        /// <summary>
        /// Queries the SDK version and logs any exception, so a failing SDK is recorded without
        /// stopping the caller.
        /// </summary>
        private void CheckSDKVersion(IAiOSDK sdk)
        {
            try
            {
                uint sdkVer = sdk.GetSDKVersion();
            }
            catch (Exception exception)
            {              
                LoggerManager.Write(exception, LogLevel.WARNING, this);
            }
        }

        private void LaunchFirmwareUpdater(String printerName)
        {
            string ExePath = Path.GetDirectoryName(Application.ExecutablePath);
            string firmwareUpdateDirectory = Path.Combine(ExePath, @"..\Firmware\");
            string filename = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename",String.Empty);
            var filePath = Path.GetFullPath(Path.Combine(firmwareUpdateDirectory,filename));
            if (!File.Exists(filePath))
            {
                LoggerManager.Write("Firmware update file do not exsit.", LogLevel.WARNING, LogCategory.Exception, this);
                return;
            }
            // Quoted so that a printer name with spaces reaches the updater as a single argument.
            String args = "\"" + printerName + "\"";
            try
            {
                System.Diagnostics.Process.Start(filePath, args);
            }
            catch (Exception exception)
            {                
                LoggerManager.Write(exception, "Launch firmware updater failed.", LogLevel.WARNING, this);
            }                        
        }

        /// <summary>
        /// Only the Network connection type counts; USB and every other type make the network check
        /// stop setup.
        /// </summary>
        private bool IsPrinterConnectedToNetwork(ConnectionType connectionType)
        {     
            return connectionType == ConnectionType.Network;
        }

        private void GetPrinterIPAdd(IAiOSDK sdk, out BRADERIA5000IPAddrType printerIpAddress, out BRADERIA5000IPAddrType printerSubnetMask)
        {
            printerIpAddress = new BRADERIA5000IPAddrType();
            printerSubnetMask = new BRADERIA5000IPAddrType();
            try
            {
                SPPrinterSDKLib.IPMethodTypeEnum ipType;
                sdk.GetIPMethod(out ipType);
                try
                {
                    object ipAddress = new BRADERIA5000IPAddrType();
                    object subMask = new BRADERIA5000IPAddrType();
                    switch (ipType)
                    {
                        case SPPrinterSDKLib.IPMethodTypeEnum.eAutoIP:
                            sdk.GetAutoIPAddress(out ipAddress);
                            sdk.GetAutoIPSubnetMask(out subMask);
                            break;
                        case SPPrinterSDKLib.IPMethodTypeEnum.eDHCP:
                            sdk.GetDHCPIPAddress(out ipAddress);
                            sdk.GetDHCPSubnetMask(out subMask);
                            break;
                        case SPPrinterSDKLib.IPMethodTypeEnum.eStaticIP:
                            sdk.GetStaticIPAddress(out ipAddress);
                            sdk.GetStaticSubnetMask(out subMask);
                            break;
                    }
                    printerIpAddress = (BRADERIA5000IPAddrType)ipAddress;
                    printerSubnetMask = (BRADERIA5000IPAddrType)subMask;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.WARNING, this.GetType().ToString());            
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.WARNING, this.GetType().ToString());       
            }            
        }

        private void LaunchOPMT(String printerName)
        {
            try
            {
                IHardwareManager manager = ServiceLocator.Current.GetService<IHardwareManager>();                   
                if (manager == null)
                {
                    return;
                }
                AiOPrinters printers = manager.AiOPrinters;
                string serialNum = "";
                if (printers.CurrentPrinter.PrinterName == printerName)
                {
                    serialNum = printers.CurrentPrinter.SerialNumber;
                }else
                {
                    return;
                }

                //try to get the printer ip from discovery process
                NetworkPrinterDiscoveryManager printerDiscovery = new NetworkPrinterDiscoveryManager();
                List<NetworkPrinter> printerList = printerDiscovery.GetNetworkPrinters();
                string printerIp = string.Empty;
                foreach (NetworkPrinter oneNP in printerList)
                {
                    // Serial numbers are compared ignoring case, and the first match is used.
                    if (string.Compare(oneNP.SerialNumber, serialNum, true) ==  0)
                    {
                        printerIp = oneNP.IPAddress;
                        break;
                    }
                }

                //if discovery process cannot find, try use SDk get ip directly
                if (string.IsNullOrEmpty(printerIp))
                {
                    // The fallback queries the current printer's driver SDK, with that printer
                    // selected first.
                    IAiOSDK sdk = SDKService.Select(printers.CurrentPrinter.DriverName);
                    sdk.SelectPrinter(printers.CurrentPrinter.PrinterName);                        

                    BRADERIA5000IPAddrType printerIPAdd = new BRADERIA5000IPAddrType();
                    Inkjet.Hardware.Win32.GetPrinterIPAdd(sdk, out printerIPAdd);
                    if (!String.IsNullOrEmpty(printerIPAdd.ToString()) && !printerIPAdd.ToString().Equals("0.0.0.0"))
                    {
                        String cloudPrintingUrl = "http://" + printerIPAdd.ToString() + "/cloudprint";
                        WebUtility.OpenURL(cloudPrintingUrl);
                        return;
                    }
                    else
                    {
                        LoggerManager.Write("Fail to get ip address in EMS. Printer name is :" + printers.CurrentPrinter.PrinterName, LogLevel.WARNING, LogCategory.Exception, this);
                        return;
                    }
                }
                else//If find the ip by debiscovery, target printer ip is just the address.
                {
                    String cloudPrintingUrl = "http://" + printerIp + "/cloudprint";
                    WebUtility.OpenURL(cloudPrintingUrl);
                    return;
                }                
            }
            catch
            {
                // Exceptions from discovery, the SDK or opening the URL all end here and are
                // dropped, so nothing is opened and nothing is logged.
                ;//do nothing
            }
        }

        /// <summary>
        /// Returns whether the cloud configuration query ran, not what it answered. The answer goes
        /// out through isPrinterConnectedToCloud, which is false when the query throws. A failing
        /// SelectPrinter is only logged, and the query is still attempted.
        /// </summary>
        private Boolean IsPrinterCloudEnabled(String printerName, out bool isPrinterConnectedToCloud)
        {
            IAiOSDK aiOSDK = SDKService.SelectUsingPrinterName(printerName);
            try
            {
                aiOSDK.SelectPrinter(printerName);
            }
            catch(Exception exception)
            {
                LoggerManager.Write(exception, LogLevel.WARNING, this);
            }
            CheckSDKVersion(aiOSDK);
            bool succeeded = false;
            try
            {
                aiOSDK.GetGCPConfigured(out isPrinterConnectedToCloud);
                succeeded = true;
            }
            catch (Exception exception)
            {
                // Marshal.GetLastWin32Error returns the last error recorded on this thread by a
                // platform call marked to set it; the value is logged together with the exception.
                int err = Marshal.GetLastWin32Error();
                LoggerManager.Write("lastError: " + err.ToString(), LogLevel.WARNING, LogCategory.Job, this);
                LoggerManager.Write(exception, LogLevel.WARNING, this);
                // Both are set to false because the out parameter has to be assigned on every
                // path, and the query threw before assigning it.
                isPrinterConnectedToCloud = succeeded = false;
            }            
            return succeeded;
        }

        /// <summary>
        /// If the proxy service is registered on this machine, starts the connector executable from
        /// the proxy's install folder; otherwise opens the proxy setup page. A failure to start the
        /// connector is logged, including the exception GetInstallDirectory throws for a missing
        /// key.
        /// </summary>
        private void TakeToProxySetup()
        {
                      
            if (IsProxyInstalled())
            {
                try
                {
                    Process startConnector = new Process();
                    var connectorName = ProductConfigService.Instance.GetStringValue("VelnetoCloudSoftwareConnectorName", String.Empty);
                    String connectorPath = System.IO.Path.Combine(GetInstallDirectory(), connectorName);
                    ProcessStartInfo connectorStartInfo = new ProcessStartInfo(connectorPath);
                    startConnector.StartInfo = connectorStartInfo;
                    startConnector.Start();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.WARNING, this);
                }
            }
            else
            {
                TakeToProxySetupPage();
            }
        }
        /// <summary>
        /// Reads InstallDir from the local-machine registry subkey named in configuration and
        /// returns it with a trailing backslash, so C:\Proxy becomes C:\Proxy\. A missing key or
        /// value yields a lone backslash. Any exception is rethrown with the key path in its
        /// message.
        /// </summary>
        private String GetInstallDirectory()
        {            
            string key = ProductConfigService.Instance.GetStringValue("VelnetoCloudSoftwareConnectorRegKeyPath",String.Empty);
            try
            {
                using (var localKey = Registry.LocalMachine.OpenSubKey(key, false))
                {
                    string sDirectory = string.Empty;

                    if (localKey != null)
                    {
                        sDirectory = localKey.GetValue("InstallDir", "").ToString();
                    }

                    if (sDirectory.EndsWith("\\") == false)
                    {
                        sDirectory += "\\";
                    }

                    return sDirectory;
                }                
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not find InstallDir at: {0}", key), ex);
            }
        }

        /// <summary>
        /// Compares each installed service name case-sensitively with the configured proxy service
        /// name; the setting is read again for every service.
        /// </summary>
        private bool IsProxyInstalled()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (var service in services)
            {
                if (service.ServiceName == ProductConfigService.Instance.GetStringValue("VelnetoCloudPrintProxyServiceName",String.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the URL held in the CloudPrintingProxy setting in the browser.
        /// </summary>
        private void TakeToProxySetupPage()
        {
            WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("CloudPrintingProxy", String.Empty));
        }

        #endregion
    }
}
