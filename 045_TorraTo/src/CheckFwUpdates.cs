/*
 * Checks whether a connected printer's firmware is older than the version listed in a downloaded
 * fw_versions.xml, and reports the outcome through the shared Properties dictionary. Execute reads
 * its inputs (DriverInstance, FWVersionsDownloaded) from Properties and selects the printer
 * through the SDK. If the printer is stably connected, it compares the device version, built by
 * GetDeviceVersion and GetPaddedFWVersion, with the matching XML row found by GetWebFWVersion and
 * GetCurrentVersion. ReadVersionDataFromXML fills m_versionList inside GetWebFWVersion, and
 * GetReleaseNoteUri later reads the same list, so that call order matters. An AssemblyResolve
 * handler is attached only while Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;

namespace TorraTo
{
    /// <summary>
    /// Properties must be assigned before Execute, because it serves both as input and as output
    /// for DeviceFwVersion, WebFwVersion, FwUpdateAvailable and FwReleaseNoteUri.
    /// </summary>
    public class CheckFwUpdates
    {
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties { get { return properties; } set { properties = value; } }
        /// <summary>
        /// Rows parsed from fw_versions.xml. The list is cleared and refilled on each read, so it
        /// holds only the most recent read's rows.
        /// </summary>
        List<VersionInfo> m_versionList = new List<VersionInfo>();
        /// <summary>
        /// m_ObjectLock guards m_AssemblyResolving, which marks that the resolve handler is already
        /// inside Assembly.Load. A nested resolve event raised by that load then skips straight to
        /// the file lookup.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private bool m_AssemblyResolving = false;
		
        /// <summary>
        /// The finally block runs on every early return as well, so the download folder cleanup and
        /// handler removal happen in all cases. Exceptions are logged and not rethrown, so callers
        /// learn the outcome only from Properties.
        /// </summary>
        public void Execute()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string appLocation = Path.GetDirectoryName(assembly.Location);

            ProductConfigService.Instance.Initialize(Path.Combine(appLocation, "ProductConfig.xml"), assembly, "TorraTo.ProductConfig.xml");

            // The locator is registered in the container, and the static provider resolves from
            // that same container, before package resources and config are loaded into it.
            AiOContainer container = new AiOContainer();
            ServiceLocator iLocator = new ServiceLocator(container);
            container.Register<IServiceLocator>(iLocator);
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            PackageUtility.LoadPackageResourceAndConfig(container);

            LoggerManager.Default.WriteLog("TORTAZA Action - CheckFwUpdates starting...", (int) LogLevel.Info, LogCategory.TORTAZA, this);

            Logger.Log("TORTAZA Action - CheckFwUpdates starting...");

            // Start tick for the total duration logged in finally. Integer division truncates, so
            // 119000 ms is reported as 1 minute.
            int tickCount = Environment.TickCount;

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler is attached before the try so the finally can always detach it. Removing
            // it with a new delegate instance works because delegates compare equal when their
            // target and method match.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);

            // This stays false unless an update is offered. While it is false, the finally empties
            // the download folder.
            bool bDownload = false;

            try
            {
                string printerName = GetDriverInstance();

                if (string.IsNullOrEmpty(printerName))
                {
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - failed to get driver instance!", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                    return;
                }

                if (!IsFWVersionsDownloaded())
                {
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - fw_versions.xml not downloaded", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                    return;
                }

                IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
                int selectPrinterBegin = Environment.TickCount;

                // If selection throws, the method returns, and the finally still clears the
                // download folder.
                try
                {
                    sdk.SelectPrinter(printerName);
                }
                catch
                {
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Exception happened when Select Printer.", (int) LogLevel.Info, LogCategory.TORTAZA, this);
                    return;
                }

                int selectPrinterEnd = Environment.TickCount;
                // Seconds are integer-truncated, so a 900 ms selection logs as 0.
                LoggerManager.Write("It takes " + (selectPrinterEnd - selectPrinterBegin) / 1000 + "(seconds) to select the priter [" + printerName + "]", (int) LogLevel.Debug, LogCategory.TORTAZA, this);

                int checkStableBegin = Environment.TickCount;
                IPrinterStatus prnStatus;
                // The result is true only for ConnectionStatus.OnlineStable. Any other status
                // skips the version comparison.
                bool result = IsConnectedStablePrinter(printerName, out prnStatus);
                int checkStableEnd = Environment.TickCount;
                LoggerManager.Write("It takes " + (checkStableEnd - checkStableBegin) / 1000 + "(seconds) to check whether the printer is stabled connected.", (int)LogLevel.Debug, LogCategory.TORTAZA, this);

                if (result)
                {            
                    // A negative value is the -1.0 sentinel that GetDeviceVersion returns after a
                    // failed SDK call.
                    double deviceFwVersion = GetDeviceVersion(sdk, prnStatus.ModelName);
                    if (deviceFwVersion < 0.0)
                    {
                        LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Failed to get device version", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                        return;
                    }

                    this.Properties["DeviceFwVersion"] = deviceFwVersion;
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - DeviceFwVersion is " + deviceFwVersion, (int)LogLevel.Info, LogCategory.TORTAZA, this);

                    // This call also reloads m_versionList from disk, which the release-note
                    // lookup below depends on.
                    double serverFwVersion = GetWebFWVersion(sdk, prnStatus.ModelName);
                    if (serverFwVersion < 0.0)
                    {
                        LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Failed to get web version", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                        return;
                    }

                    this.Properties["WebFwVersion"] = serverFwVersion;
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - WebFwVersion is " + serverFwVersion, (int)LogLevel.Info, LogCategory.TORTAZA, this);

                    // Both values are doubles, so padded versions compare numerically. For
                    // example, device 5.000123 against XML 5.000200 offers an update.
                    if (deviceFwVersion < serverFwVersion)
                    {
                        bool opl_supported;
                        try
                        {
                            sdk.RefreshFWCapabilities();
                            sdk.GetCapFWUpgrade(out opl_supported);
                        }
                        catch (Exception)
                        {
                            opl_supported = false;
                        }

                        // The update is withheld only when OPL is unsupported (a throwing
                        // capability query counts as unsupported) and UsbFlag is 0. Any non-zero
                        // UsbFlag keeps it available.
                        if (!opl_supported && prnStatus.UsbFlag == 0)
                        {
                            this.Properties["FwUpdateAvailable"] = false;
                            bDownload = false;
                            LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Fw updates not available, FwUpdateAvailable is set to false(not support opl flash)", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                        }
                        else
                        {
                            this.Properties["FwUpdateAvailable"] = true;
                            bDownload = true;
                            LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Fw updates available, FwUpdateAvailable is set to true", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                        }
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - No fw updates available!", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                    }
                }
                else
                {
                    LoggerManager.Default.WriteLog("CheckFwUpdates.Execute - Driver Instance not stable!", (int)LogLevel.Info, LogCategory.TORTAZA, this);
                }
                
                // get release note file path
                string notesFilePath = GetReleaseNoteUri(m_versionList, sdk, prnStatus.ModelName);
                this.Properties["FwReleaseNoteUri"] = notesFilePath;
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogLevel.Info, this);
            }
            finally
            {
                if (!bDownload)
                    DownloadFolderManager.ClearDownloadFolder();

                currentDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);

                LoggerManager.Write("It takes " + ((Environment.TickCount - tickCount) / (1000 * 60)) + "(minutes) to excute the CheckFWUpdates action.", (int) LogLevel.Debug, LogCategory.TORTAZA, this);
                LoggerManager.Default.WriteLog("TORTAZA Action - CheckFwUpdates ending...", (int) LogLevel.Info, LogCategory.TORTAZA, this);
            }
        }

        /// <summary>
        /// A null status is treated as Offline, so the method then returns false.
        /// </summary>
        private bool IsConnectedStablePrinter(string printerName, out IPrinterStatus status)
        {
            status = Win32.GetPrinterStatus(printerName);
            ConnectionStatus connectionStatus = status != null ? Win32.GetConnectionStatus(status) : ConnectionStatus.Offline;
            return connectionStatus == ConnectionStatus.OnlineStable;
        }

        /// <summary>
        /// Returns an empty string when the list is empty or no row matches, otherwise that row's
        /// NOTES value.
        /// </summary>
        private string GetReleaseNoteUri(List<VersionInfo> versionList, IAiOSDK sdk, string modelName)
        {
            if (versionList.Count == 0)
            {
                return string.Empty;
            }

            VersionInfo currentVersion = null;
            uint rbnVersion = 0;
            bool rbnConfigured = false;

            try
            {
                sdk.GetCapRBNVer(out rbnVersion);
            }
            catch
            {
                // The flag is set when the RBN query throws, and it is negated in the next call.
                // So matching uses the RBN value only when the query succeeded.
                rbnConfigured = true;
            }

            currentVersion = GetCurrentVersion(m_versionList, modelName, !rbnConfigured, rbnVersion);

            if (currentVersion != null)
            {
                string notesFilePath = currentVersion.NOTES;
                return notesFilePath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns -1.0 when no row matches the model. A FW_VERSION that is not an
        /// invariant-culture number throws FormatException, which Execute's outer catch logs.
        /// </summary>
        private double GetWebFWVersion(IAiOSDK sdk, string modelName)
        {
            double webVersion = -1.0;
            uint rbnVersion = 0;
            bool rbnConfigured = false;
            VersionInfo currentVersion = null;

            // load fw_versions.xml into the version list
            ReadVersionDataFromXML();

            try
            {
                sdk.GetCapRBNVer(out rbnVersion);
            }
            catch
            {
                rbnConfigured = true;
            }

            currentVersion = GetCurrentVersion(m_versionList, modelName, !rbnConfigured, rbnVersion);

            if (currentVersion != null)
            {
                webVersion = Convert.ToDouble(currentVersion.FW_VERSION, CultureInfo.InvariantCulture);
            }
            else
            {
                LoggerManager.Default.WriteLog("Failed to get configuration for " + modelName, (int)LogLevel.Info, LogCategory.TORTAZA, this);
            }

            return webVersion;
        }

        /// <summary>
        /// Returns the first matching row in file order, or null. With RBN matching, the numeric
        /// rbnVersion is turned into a one-character string, so 65 becomes "A" and is compared with
        /// RBN_VERSION.
        /// </summary>
        private VersionInfo GetCurrentVersion(List<VersionInfo> versionList, string modelName, bool rbnConfigured, uint rbnVersion)
        {
            if (!rbnConfigured)
            {
                return versionList.Find(
                    delegate(VersionInfo v)
                    {
                        return v.PRINTER_MODEL == modelName;
                    }
                );
            }
            else
            {
                return versionList.Find(
                    delegate(VersionInfo v)
                    {
                        return (
                            v.PRINTER_MODEL == modelName
                            && Convert.ToChar(rbnVersion).ToString() == v.RBN_VERSION
                        );
                    }
                );
            }
        }
        /// <summary>
        /// A missing file leaves the list empty because it is cleared first. DTDs are ignored and
        /// there is no resolver, so no external entities are fetched.
        /// </summary>
        private void ReadVersionDataFromXML()
        {
            m_versionList.Clear();
            DataSet ds = new DataSet();
            string downloadFolder = DownloadFolderManager.Initalize();
            string firmwareVersionFile = Path.Combine(downloadFolder, "fw_versions.xml");

            if (File.Exists(firmwareVersionFile))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(firmwareVersionFile, settings))
                {
                    ds.ReadXml(reader);
                }

                // Only the first table of the DataSet is used. The DataRow indexer throws
                // ArgumentException for a missing column.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    VersionInfo v = new VersionInfo();
                    v.PRINTER_MODEL = row["PRINTER_MODEL"].ToString();
                    // RBN_VERSION and RELEASE_NOTES are optional: a missing column is logged and
                    // the field keeps its default. The other columns are required, and a missing
                    // one aborts the read up to Execute's catch.
                    try
                    {
                        v.RBN_VERSION = row["RBN_VERSION"].ToString();
                    }
                    catch (Exception)
                    {
                        LoggerManager.Default.WriteLog("RBN_VERSION not configured for " + v.PRINTER_MODEL, (int)LogLevel.Info, LogCategory.TORTAZA, this);
                    }
                    v.FW_VERSION = row["FW_VERSION"].ToString();
                    v.BINARY_PATH = row["BINARY_PATH"].ToString();
                    v.XML_PATH = row["XML_PATH"].ToString();
                    v.TOOL_MIN_VERSION = row["TOOL_MIN_VERSION"].ToString();
                    try
                    {
                        v.NOTES = row["RELEASE_NOTES"].ToString();
                    }
                    catch (Exception)
                    {
                        LoggerManager.Default.WriteLog("RELEASE_NOTES not configured for " + v.PRINTER_MODEL, (int)LogLevel.Info, LogCategory.TORTAZA, this);
                    }
                    m_versionList.Add(v);
                }
            }
            else
            {
                LoggerManager.Default.WriteLog(string.Format("XML file not found, expected at " + firmwareVersionFile, new object[0]), (int)LogLevel.Debug, LogCategory.Hardware, this);
            }
        }
        /// <summary>
        /// Returns -1.0 if the SDK call or the conversion throws, and Execute treats that as a
        /// failure.
        /// </summary>
        private double GetDeviceVersion(IAiOSDK sdk, string modelName)
        {
            double devicefwVersion = -1.0;
            uint majorNumber = 0;
            uint minorNumber = 0;
            string moduleId = string.Empty;

            try
            {
                sdk.GetFWVersion(out majorNumber, out minorNumber, out moduleId);
                devicefwVersion = GetPaddedFWVersion(modelName, majorNumber, minorNumber);
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteLog(ex.Message, (int) LogLevel.Info, LogCategory.All, this);
            }

            return devicefwVersion;
        }

        /// <summary>
        /// Minor numbers are zero-padded so that comparing the doubles matches comparing minors.
        /// Unpadded, minor 9 (3.9) would exceed minor 10 (3.1). With six digits they become
        /// 3.000009 and 3.000010.
        /// </summary>
        private double GetPaddedFWVersion(string currentModel, uint majorNumber, uint minorNumber)
        {
            double value = 0.0;

            switch (currentModel)
            {
                case "VELNETO ESP-3 AiO":
                    // The major number is ignored here: minor 45 yields "21.0045", that is
                    // 21.0045.
                    value = Convert.ToDouble("21." + minorNumber.ToString("0000"), CultureInfo.InvariantCulture);
                    break;
                case "VELNETO 5100 AiO":
                case "VELNETO 5300 AiO":
                case "VELNETO 5500 AiO":
                case "VELNETO ESP 5 AiO":
                case "VELNETO ESP 7 AiO":
                case "VELNETO ESP 9 AiO":
                    value = Convert.ToDouble(majorNumber.ToString() + "." + minorNumber.ToString("000000"), CultureInfo.InvariantCulture);
                    break;
                default:
                    // Unlisted models use the unpadded minor, so major 3 and minor 10 give 3.10.
                    value = Convert.ToDouble(majorNumber.ToString() + "." + minorNumber.ToString(), CultureInfo.InvariantCulture);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Returns false when the key is absent or the value cannot be cast to bool; the cast
        /// failure is logged.
        /// </summary>
        private bool IsFWVersionsDownloaded()
        {
            if (!this.Properties.ContainsKey("FWVersionsDownloaded"))
                return false;

            bool downloaded = false;

            try
            {
                downloaded = (bool)this.Properties["FWVersionsDownloaded"];
            }
            catch (InvalidCastException ex)
            {
                LoggerManager.Default.WriteLog(ex.Message, (int)LogLevel.Info, LogCategory.TORTAZA, this);
            }

            return downloaded;
        }

        /// <summary>
        /// A missing key yields an empty string and a non-string value yields null. Execute's
        /// IsNullOrEmpty check handles both.
        /// </summary>
        private string GetDriverInstance()
        {
            if (!this.Properties.ContainsKey("DriverInstance"))
                return string.Empty;

            return this.Properties["DriverInstance"] as string;
        }

        /// <summary>
        /// First tries a normal load by full name. If that fails or a resolve is already in
        /// progress, it loads "&lt;simple name&gt;.dll" from the folder holding LaunchFWUpdater's
        /// assembly. Returns null when both fail, so the runtime reports the load failure.
        /// </summary>
        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string[] stringArray = args.Name.Split(new char[1] { ',' });

            bool resolving;
            lock (m_ObjectLock)
            {
                resolving = m_AssemblyResolving;
            }

            if (false == resolving)
            {
                lock (m_ObjectLock)
                { 
                    m_AssemblyResolving = true;
                }

                try
                {
                    // Loading the same name can raise AssemblyResolve again. The flag set above
                    // sends that nested call directly to the file fallback.
                    Assembly loadedAssembly = Assembly.Load(args.Name);

                    if (null != loadedAssembly)
                        return loadedAssembly;
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, (int)LogLevel.Info, this);
                }
                finally
                {
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = false;
                    }
                }
            }

            Assembly assembly = typeof(LaunchFWUpdater).Assembly;
            string location = assembly.Location;

            FileInfo fileInfo = new FileInfo(location);
            string directory = fileInfo.Directory.FullName;
            // For example, this gives "<dir>\MyLib.dll" next to the LaunchFWUpdater assembly.
            string path = string.Format("{0}\\{1}.dll", directory, stringArray[0]);

            Assembly result = null;

            try
            {
                // Load failures are swallowed here, so null is returned.
                result = Assembly.LoadFile(path);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
