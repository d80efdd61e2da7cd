/*
 * Static helpers for the printer setup and discovery screens, built on the product's model
 * configuration, localized resources, the Windows print spooler and the registry. GetModelInfos
 * reads every configured model, looks up its localized series name and keeps the list sorted.
 * GetModelGroupConfig turns that list into a one-table DataSet with one row per series, whose row
 * index GetConnectionType later turns into a ModelType; GetPrinterModel maps a series name back to
 * its model name. GetImages serves model and connection pictures, and GetNetworkPrinter matches an
 * installed printer's port against discovered network printers. Other helpers start services, show
 * localized help, launch the firmware updater and probe for legacy drivers; the only shared state
 * is a flag that stops time synchronization after its first success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Net;

using Microsoft.Win32;

using System.ServiceProcess;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics.ExceptionHandling;
using Inkjet.Hardware;
using Inkjet.Utilities;
using NetworkPrinterDiscovery;
using Inkjet.Configuration;
using System.Threading;
using System.Globalization;
using Inkjet.Configuration.AiO;
using Inkjet.Localization;
using System.Windows.Forms;
using NetworkPrinterDiscovery.Utility;

namespace NetworkPrinterDiscovery.Utility
{
    public class DiscoveryUtility
    {
        /// <summary>
        /// The help file is looked up in the Help folder under the install directory, named from
        /// these parts plus a culture name, for example NetworkSetupUtility_fr-FR.chm.
        /// </summary>
        private const string m_HelpFileFolder = "Help";
        private const string m_HelpFileName = "NetworkSetupUtility_";
        private const string m_HelpFileExt = ".chm";
        private const string CANNOTGETCONFIGURATIONS = "Can not get the configurations of printer";
        public const string SELECTEDPRINTERMODELNAME = "SelectedPrinterModelName";
        public const string CANNOTGETMODELNAME = "Can not get the model name.";
        public const string ISLEGACYDRVIVERINSTALLED = "IsLegacyDrvInstalled";
        /// <summary>
        /// Set once AiOSettings.SynchronizePrinterTime reports success, and never reset, so the
        /// sync runs at most once successfully per process.
        /// </summary>
        private static bool m_HasSyncTime = false;

        /// <summary>
        /// Builds the list behind the printer model chooser: row 0 is the localized "Choose
        /// Printer" placeholder with ModelName "0" and no group, and the rows after it follow the
        /// sorted order of GetModelInfos. GetConnectionType(int) rebuilds this same table and
        /// indexes into it, so row positions must stay consistent between the two.
        /// </summary>
        public static DataSet GetModelGroupConfig()
        {
            DataSet dataset = new DataSet("Models");
            DataTable table = new DataTable("Model");
            DataColumn colShortName = new DataColumn("Name", typeof(string));
            DataColumn colModelName = new DataColumn("ModelName", typeof(string));
            DataColumn colGroup = new DataColumn("Group", typeof(string));

            table.Columns.AddRange(new DataColumn[] { colShortName, colModelName, colGroup });

            /* Add the first item without index, that is "Choose Printer" */
            DataRow row = table.NewRow();
            row[0] = global::NetworkPrinterDiscovery.Properties.Resources.ChoosePrinter;
            row[1] = "0";
            table.Rows.Add(row);

            // Comes back sorted by ModelInfo.CompareTo, and every entry has a non-empty SeriesName
            // because GetModelInfos skips the others.
            List<ModelInfo> modelInfoList = DiscoveryUtility.GetModelInfos();

            //get rid of the same series prindter
            for (int i = modelInfoList.Count - 1; i > 0; i--)
            {
                // Walking from the end, each series keeps only its last entry in sorted order.
                // Example: [A(s1), B(s2), C(s1)]: at i=2, C matches A at j=0, A is removed, and
                // the list becomes [B, C] with i=1.
                if (modelInfoList[i].SeriesName != null && modelInfoList[i].SeriesName != string.Empty)
                {
                    // Removing index j shifts the items after j down by one, so i is decremented
                    // to keep pointing at the same item.
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (modelInfoList[i].SeriesName.Equals(modelInfoList[j].SeriesName))
                        {
                            // Removes the item at position j.
                            modelInfoList.RemoveAt(j);
                            i--;
                        }

                    }
                }
            }

            // Columns are filled as Name = series name, ModelName = configuration name, and Group
            // = "1" to "4" from GetGroup.
            foreach (ModelInfo modelInfo in modelInfoList)
            {
                row = table.NewRow();
                row[0] = modelInfo.SeriesName;
                row[1] = modelInfo.ModelName;
                row[2] = modelInfo.Group;
                table.Rows.Add(row);
            }

            dataset.Tables.Add(table);

            return dataset;
        }

        /// <summary>
        /// Does nothing if the service already reports Running. Every failure, including a start
        /// that times out, is only logged at Trace level and never rethrown, so callers cannot tell
        /// whether the service started.
        /// </summary>
        public static void StartService(string serviceName, int timeoutMilliseconds)
        {
            // Through ServiceUtility, the service control manager calls the rest of the setup
            // utility uses (ServiceController has no implementation under Mono).
            try
            {
                if (ServiceUtility.GetServiceStatus(serviceName) != ServiceControllerStatus.Running)
                {
                    LoggerManager.Default.WriteLog($"{serviceName} is not running, try to start it.", LogLevel.Trace, LogCategory.Exception, typeof(DiscoveryUtility));
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                    // Throws when the timeout expires; the catch below handles it.
                    ServiceUtility.StartService(serviceName, timeout);
                }
            }
            catch (Exception ex)
            {
                ExceptionEntry oEE = new ExceptionEntry(ex, string.Empty);
                string message = ExceptionFormatter.FormatMessage(oEE);
                LoggerManager.Default.WriteLog(message, LogLevel.Trace, LogCategory.Exception, typeof(DiscoveryUtility));
            }
        }

        /// <summary>
        /// The index is a row position in the table from GetModelGroupConfig. Index 0 is the
        /// placeholder row and is rejected, and an index past the last row fails in the row lookup.
        /// </summary>
        public static ModelType GetConnectionType(int index)
        {
            if (index > 0)
            {
                DataSet modelGroupConfig = GetModelGroupConfig();
                string group = modelGroupConfig.Tables["Model"].Rows[index]["Group"].ToString();
                // Groups come from GetGroup: "1" none, "2" Wi-Fi, "3" Wi-Fi and Ethernet, "4"
                // Ethernet. Any other value falls back to USB_Only.
                switch (group)
                {
                    case "1":
                        return ModelType.USB_Only;
                    case "2":
                        return ModelType.USB_WiFi;
                    case "3":
                        return ModelType.USB_WiFi_Ethernet;
                    case "4":
                        return ModelType.USB_Ethernet;
                } 
                return ModelType.USB_Only;
            }
            else
            {
                throw new ArgumentException(string.Format("Not regnized printer model with index of {0}", index));
            }
        }    
    

        /// <summary>
        /// Returns the folder that holds this assembly. The help and firmware paths are resolved
        /// relative to it.
        /// </summary>
        public static string GetAiOInstallDirectory()
        {
            Assembly assembly = typeof(DiscoveryUtility).Assembly;
            string assemblyFilePath = assembly.Location;
            string installAndNetworkPrinterDiscoveryPath = Path.GetDirectoryName(assemblyFilePath);
            return installAndNetworkPrinterDiscoveryPath;
        }

        public static void ShowHelp(string helpTopicId)
        {
            try
            {

                string helpFilePath = GetLocalizedHelpPath();

                if (File.Exists(helpFilePath))
                {
                    // A throwaway form with a created handle gives Help.ShowHelp a parent control.
                    // When the help file is missing, nothing is shown and nothing is logged.
                    Form form = new Form();
                    form.CreateControl();

                    Help.ShowHelp(form, helpFilePath, HelpNavigator.TopicId, helpTopicId);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Trace, typeof(DiscoveryUtility));
            }

        }

        /// <summary>
        /// The updater is expected in a Firmware folder beside the install folder
        /// (install\..\Firmware\name), with its file name read from the product configuration. It
        /// is started with the -h argument. With waitForExit the call blocks until the updater
        /// process ends.
        /// </summary>
        public static void UpdateFirmware(bool waitForExit)
        {
            string assemblyPath = GetAiOInstallDirectory();

            var updaterFileName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
            string printerFirmwareFilePath = Path.Combine(assemblyPath, "..\\Firmware\\" + updaterFileName);

            if (File.Exists(printerFirmwareFilePath))
            {
                ProcessStartInfo processInfo = new ProcessStartInfo(printerFirmwareFilePath);
                processInfo.Arguments = "-h";
                Process process = new Process();

                process = Process.Start(processInfo);

                if (waitForExit)
                {
                    process.WaitForExit();
                }
            }
            else
            {
                LoggerManager.Default.WriteLog("VelnetoAiOUpdate.exe not found at " + printerFirmwareFilePath + ".", LogLevel.Info, LogCategory.Hardware, typeof(DiscoveryUtility));
            }
        }

        /// <summary>
        /// A false return or an exception leaves the flag unset, so later calls try again. After
        /// one success, every later call returns at once, whatever printer name it gets.
        /// </summary>
        public static void SyncTimeWithPrinter(string printerName)
        {
            if (m_HasSyncTime)
            {
                return;
            }
            try
            {
                m_HasSyncTime = AiOSettings.SynchronizePrinterTime(printerName);
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, LogLevel.Trace, typeof(DiscoveryUtility));
            }
        }

        /// <summary>
        /// Returns false when the hardware manager service is not registered with the current
        /// ApplicationManager.ServiceProvider, when it has no printer collection, or when that
        /// collection is empty.
        /// </summary>
        public static bool HasInstalledVelnetoPrinter()
        {
            IHardwareManager hardwareManager = ApplicationManager.ServiceProvider.GetService(typeof(IHardwareManager)) as IHardwareManager;
            if (hardwareManager == null || hardwareManager.AiOPrinters == null)
            {
                return false;
            }

            if (hardwareManager.AiOPrinters.InstalledPrinters.Count == 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the all installed velneto printers.
        /// </summary>
        /// <returns></returns>
        public static List<AiOPrinter> GetAllInstalledVelnetoPrinters()
        {
            IHardwareManager hardwareManager = ApplicationManager.ServiceProvider.GetService(typeof(IHardwareManager)) as IHardwareManager;
            if (hardwareManager == null || hardwareManager.AiOPrinters == null)
            {
                return new List<AiOPrinter>(0);
            }

            // Copies the installed printers into a new list, so callers can change the result
            // without touching the manager's collection.
            return new List<AiOPrinter>(hardwareManager.AiOPrinters.InstalledPrinters);
        }

        /// <summary>
        /// Determines whether [is supported printer] [the specified printer name].
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>
        ///   <c>true</c> if [is supported printer] [the specified printer name]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsSupportedPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return false;
            }

            // A printer counts as supported only if an SDK instance is found for its name and that
            // instance also recognizes it.
            IAiOSDK instance = SDKService.SelectUsingPrinterName(printerName);
            return instance != null && instance.IsVelnetoPrinter(printerName);
        }
        private static ConnectionType GetConnectionType(IPrinterStatus printerStatus)
        {
            // A UsbFlag of 0 means a network connection; any other value is treated as USB.
            if (printerStatus.UsbFlag == 0)
            {
                return ConnectionType.Network;
            }

            return ConnectionType.Usb;
        }

        /// <summary>
        /// Searches the sorted model list for an exact, case-sensitive series name and returns the
        /// first match's model name, or null. SeriesName is never null here, because GetModelInfos
        /// skips entries without one.
        /// </summary>
        public static string GetPrinterModel(string printerListName) {
        
            List<ModelInfo> modelInfos = GetModelInfos();
            foreach (ModelInfo modelInfo in modelInfos)
            {
                if (modelInfo.SeriesName.Equals(printerListName))
                {
                    return modelInfo.ModelName;
                }
            }
            return null;
        }

        public static Bitmap GetUSBDisplayImageByModelName(string printerModel)
        {
            Bitmap ethernetSideImage = GetUSBConnectionTypeImage(printerModel);
           
            return ethernetSideImage;
        }

        /// <summary>
        /// A null or empty model name returns null without any lookup; otherwise the image comes
        /// from the model's EthernetConnectionTypeImage entry.
        /// </summary>
        public static Bitmap GetEthernetDisplayImageByModelName(string modelName)
        {
            if (!string.IsNullOrEmpty(modelName))
            {
                string ethernetType = modelName;
                Bitmap ethernetSideImage = GetEthernetConnectionTypeImage(ethernetType);
                return ethernetSideImage;
            }
            return null;
        }
        /// <summary>
        /// Finds the discovered printer that the installed printer's spooler port points at. The
        /// port's host address is compared with the printer's InetName, IPAddress and HostName, and
        /// the port's IP address with its IPAddress and HostName. The first printer in list order
        /// with any match wins, and null means no match.
        /// </summary>
        public static NetworkPrinter GetNetworkPrinter(string printerName, List<NetworkPrinter> networkPrinters)
        {
            if (networkPrinters.Count == 0)
            {
                return null;
            }
            // If reading the port fails, the default struct stays in place. Its null fields never
            // count as a match.
            Win32.PORT_DATA_1 printerPort = new Win32.PORT_DATA_1();
            try
            {
                LoggerManager.Default.WriteLog("-------printerName->>" + printerName, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));

                Win32.PRINTER_INFO_2 printerInfo2 = Win32.GetPrinterInfo(printerName);
                printerPort = Win32.GetPortData(printerInfo2);
                LoggerManager.Default.WriteLog("------printerPort1.HostAddress->>" + printerPort.HostAddress, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));

                LoggerManager.Default.WriteLog("------printerPort1.IPAddress->>" + printerPort.IPAddress, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            // Used only to number the trace log entries, starting at 1.
            int printerIndex = 1;
            //search the selected item
            foreach (NetworkPrinter networkPrinter in networkPrinters)
            {

                LoggerManager.Default.WriteLog("------Network Printer NO " + printerIndex, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));
                LoggerManager.Default.WriteLog("------networkPrinter.HostName->>" + networkPrinter.HostName, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));
                LoggerManager.Default.WriteLog("------networkPrinter.IPAddress->>" + networkPrinter.IPAddress, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));
                LoggerManager.Default.WriteLog("------networkPrinter.InetName->>" + networkPrinter.InetName, LogLevel.Trace, LogCategory.UI, typeof(DiscoveryUtility));
                printerIndex++;
                // An exception while comparing one printer is swallowed and the search moves on to
                // the next printer.
                try
                {
                    if (SameAddress(printerPort.HostAddress, networkPrinter.InetName) || SameAddress(printerPort.IPAddress, networkPrinter.IPAddress) || SameAddress(printerPort.HostAddress, networkPrinter.IPAddress) || SameAddress(printerPort.IPAddress, networkPrinter.HostName) || SameAddress(printerPort.HostAddress, networkPrinter.HostName))
                    {
                        return networkPrinter;
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// A null port value never matches, even against a null printer value. Otherwise this is
        /// exact ordinal string equality, so "HOST1" and "host1" do not match.
        /// </summary>
        private static bool SameAddress(string portValue, string printerValue)
        {
            return portValue != null && portValue == printerValue;
        }

        /// <summary>
        /// Returns the IsLegacy flag of the model's family configuration, or false when no family
        /// is configured for the name. The lookup result is logged either way.
        /// </summary>
        public static bool IsLegacyPrinter(string modelName)
        {
            bool isLegacypt = false;

            FamilyMapElement fme = ModelConfigurationHelper.GetFamilyConfigurationByModelName(modelName);
            LoggerManager.Write(string.Format("---->>Model:{0}  --->>Family:{1}-{2}", modelName, fme == null ? null : fme.Name, fme == null ? null : fme.ProductName), LogLevel.Trace, LogCategory.Debug, typeof(DiscoveryUtility));
            if (fme != null)
            {
                isLegacypt = fme.IsLegacy;
                
            }
            else
            {
                LoggerManager.Write("Could not get the family configuration using method IsLegacyPrinter.", LogLevel.Trace, LogCategory.Debug, typeof(DiscoveryUtility));
            }
            return isLegacypt;
        }

        /// <summary>
        /// Unlike GetConnectionType(int), this reads the Wi-Fi and Ethernet flags straight from the
        /// model configuration. It gives USB_Only when the name is null or empty or the model is
        /// unknown, and logs both cases.
        /// </summary>
        public static ModelType GetConnectionTypeByModelName(string modelName)
        {
            ModelType modelType = ModelType.USB_Only;

            if (!string.IsNullOrEmpty(modelName))
            {
                ModelMapElement modelMap = ModelConfigurationHelper.GetModelConfiguration(modelName);

                if (modelMap != null)
                {
                    bool wifi = modelMap.Wifi;
                    bool ethernet = modelMap.Network;
                    string group = DiscoveryUtility.GetGroup(wifi, ethernet);
                    // GetGroup only returns "1" to "4"; the default branch just keeps the result
                    // defined.
                    switch (group)
                    {
                        case "1":
                            modelType = ModelType.USB_Only;
                            break;
                        case "2":
                            modelType = ModelType.USB_WiFi;
                            break;
                        case "3":
                            modelType = ModelType.USB_WiFi_Ethernet;
                            break;
                        case "4":
                            modelType = ModelType.USB_Ethernet;
                            break;
                        default:
                            modelType = ModelType.USB_Only;
                            break;
                    }
                }
                else
                {
                    LoggerManager.Default.WriteLog(CANNOTGETCONFIGURATIONS, LogLevel.Info, LogCategory.Debug, null);
                }
            }
            else {
                LoggerManager.Default.WriteLog(CANNOTGETCONFIGURATIONS, LogLevel.Info, LogCategory.Debug, null);
            }


            return modelType;
        }
        /// <summary>
        /// Looks for a Kengine.dll next to the installer recorded in HKLM under the configured key,
        /// and calls its legacy-driver check by reflection. It returns false when any link in that
        /// chain is missing. Exceptions from loading the assembly, creating the type or invoking
        /// the method are not caught.
        /// </summary>
        public static bool  HasLegacyPrinterDriver(string modelName)
        {
            string productRootRegistryPath = "HKEY_LOCAL_MACHINE\\" + ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
            // Registry.GetValue returns null when the key is missing, and the given empty default
            // when the value is missing; both lead to false below.
            Object setupPath = Microsoft.Win32.Registry.GetValue(productRootRegistryPath, "InstallerPath", string.Empty);
            string setupStr = setupPath == null ? "" : setupPath.ToString();

            if (setupStr == string.Empty)
            {
                return false;
            }
            // Keeps the text before "Setup.exe" to get the installer folder, for example
            // C:\App\Setup.exe becomes C:\App\Kengine.dll. The search is case-sensitive, and the
            // stored path must contain "Setup.exe".
            setupStr = setupStr.Substring(0, setupStr.IndexOf("Setup.exe"));
            setupStr += "Kengine.dll";

            if (!File.Exists(setupStr))
            {
                LoggerManager.Default.WriteLog("Can't find the DLL file ---Kengine.dll.", Inkjet.Diagnostics.Logging.LogLevel.Trace, LogCategory.Debug, null);
                return false;
            }

            Assembly fileAssembly = Assembly.LoadFrom(setupStr);

            if (fileAssembly == null)
            {
                LoggerManager.Default.WriteLog("Can't find the assembly.", Inkjet.Diagnostics.Logging.LogLevel.Trace, LogCategory.Debug, null);
                return false;
            }

            Type driverDetector = fileAssembly.GetType("Evdelix.Runtime.Actions.DetectLegacyDriver");
            if (driverDetector == null)
            {
                LoggerManager.Default.WriteLog("Can't find the type ---Evdelix.Runtime.Actions.DetectLegacyDriver.", Inkjet.Diagnostics.Logging.LogLevel.Trace, LogCategory.Debug, null);
                return false;
            }

            // The type must have a public parameterless constructor. The method must take one
            // string and return a bool, or the cast below throws.
            object actionInstance = Activator.CreateInstance(driverDetector);

            MethodInfo method = driverDetector.GetMethod("CheckIfLegacyDriverInDrvStore", new Type[] { typeof(string) });
            if (method != null)
            {
                Object[] passInPara = new object[1];
                passInPara[0] = modelName;
                object result = method.Invoke(actionInstance, passInPara);

               return (bool)result;
                
            }
            else {
                LoggerManager.Default.WriteLog("Can't find the method named CheckIfLegacyDriverInDrvStore.", Inkjet.Diagnostics.Logging.LogLevel.Trace, LogCategory.Debug, null);

            }

            return false;
        }

        public static Bitmap GetModelImage(string modelName)
        {
            return GetImages(modelName, ImageType.Model);
        }

        private static Bitmap GetUSBConnectionTypeImage(string modelName)
        {
            return GetImages(modelName, ImageType.USBConnectionType);
        }

        private static Bitmap GetEthernetConnectionTypeImage(string modelName)
        {
            return GetImages(modelName, ImageType.EthernetConnectionType);
        }

        /// <summary>
        /// Chooses the image path for the requested kind from the model's configuration entry and
        /// loads it from the product resources. It returns null when the model is unknown, the path
        /// is empty or the resource cannot be loaded. Logs are attributed to
        /// ModelConfigurationHelper.
        /// </summary>
        private static Bitmap GetImages(string modelName, ImageType imageType)
        {
            string imagePath = string.Empty;
            Bitmap image = null;
            ModelMapElement modelElement = Inkjet.Hardware.ModelConfigurationService.Instance.GetModelElement(modelName);
            if (modelElement != null)
            {
                switch (imageType)
                {
                    case ImageType.Model:
                        imagePath = modelElement.ModelImage;
                        break;
                    case ImageType.USBConnectionType:
                        imagePath = modelElement.USBConnectionTypeImage;
                        break;
                    case ImageType.EthernetConnectionType:
                        imagePath = modelElement.EthernetConnectionTypeImage;
                        break;
                    case ImageType.PaperLoading:
                        imagePath = modelElement.PaperLoadingImage;
                        break;
                    default:
                        imagePath = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(imagePath))
                {
                    image = ProductResourceService.Instance.GetBitmap(imagePath);
                    if (image == null)
                    {
                        string warnMsg = string.Format("Can not get the image '{0}' form package.", imagePath);
                        LoggerManager.Write(warnMsg, LogLevel.Trace, LogCategory.Debug, typeof(ModelConfigurationHelper));
                    }
                }
            }
            else
            {
                string warnMsg = string.Format("Could not get the ModelElement when try getting the Model Image of {0}", modelName);
                LoggerManager.Write(warnMsg, LogLevel.Trace, LogCategory.Debug, typeof(ModelConfigurationHelper));
            }

            return image;
        }

        /// <summary>
        /// Tries the full UI culture name first, then its two-letter language, then its parent
        /// culture, and finally English. Example for fr-CA: NetworkSetupUtility_fr-CA.chm, then
        /// _fr.chm, then the parent fr, then _en.chm. The returned path is not checked after the
        /// English fallback, so it may not exist; ShowHelp checks it.
        /// </summary>
        static string GetLocalizedHelpPath()
        {
            string helpFileFolderPath = Path.Combine(GetAiOInstallDirectory(), m_HelpFileFolder);
            string helpFileName = m_HelpFileName + System.Threading.Thread.CurrentThread.CurrentUICulture.Name + m_HelpFileExt;

            string helpFilePath = Path.Combine(helpFileFolderPath, helpFileName);
            if (!File.Exists(helpFilePath))
            {

                helpFileName = m_HelpFileName + System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + m_HelpFileExt;

                helpFilePath = Path.Combine(helpFileFolderPath, helpFileName);

                if (!File.Exists(helpFilePath))
                {
                    if (System.Threading.Thread.CurrentThread.CurrentUICulture.Parent != CultureInfo.InvariantCulture)
                    {
                        helpFileName = m_HelpFileName + System.Threading.Thread.CurrentThread.CurrentUICulture.Parent.Name + m_HelpFileExt;

                        helpFilePath = Path.Combine(helpFileFolderPath, helpFileName);
                    }
                }

                if (!File.Exists(helpFilePath))
                {
                    /* we fell back to "en" by default */
                    helpFileName = "NetworkSetupUtility_en.chm";

                    helpFilePath = Path.Combine(helpFileFolderPath, helpFileName);

                }
            }
            return helpFilePath;
        }

        /// <summary>
        /// Reads the command registered for opening HTTP links, lowercased and with quotes removed.
        /// When the text ends with arguments, it is cut right after the last ".exe". Example:
        /// "c:\apps\web\web.exe -url %1" becomes "c:\apps\web\web.exe". The key is closed whether
        /// or not parsing succeeds.
        /// </summary>
        static string getDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                browser = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                if (!browser.EndsWith("exe"))
                {
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                if (key != null) key.Close();
            }

            return browser;
        }

        static string GetShortName(string modelName)
        {
            return Inkjet.Localization.ProductResourceService.Instance.GetString(modelName);
        }

        /// <summary>
        /// The configuration name is used as the resource key. An empty result makes GetModelInfos
        /// skip that model.
        /// </summary>
        static string GetSeriesName(string seriesName)
        {
            return Inkjet.Localization.ProductResourceService.Instance.GetString(seriesName);
        }

        /// <summary>
        /// Encodes the two capability flags as the group strings that the ModelType switches read:
        /// neither "1", Wi-Fi only "2", both "3", Ethernet only "4".
        /// </summary>
        private static string GetGroup(bool wifi, bool network)
        {
            if (wifi)
            {
                if (network)
                {
                    return "3";
                }
                else
                {
                    return "2";
                }
            }
            else
            {
                if (network)
                {
                    return "4";
                }
                else
                {
                    return "1";
                }
            }
        }

        /// <summary>
        /// Builds the model list with insertion sort: each new entry goes before the first existing
        /// entry it compares less than, or at the end. Equal entries keep configuration order.
        /// Example: inserting B into [A, C] where A &lt; B &lt; C gives [A, B, C].
        /// </summary>
        static List<ModelInfo> GetModelInfos()
        {
            List<ModelInfo> modelInfos = new List<ModelInfo>(15);
            IList<ModelMapElement> modelConfigs = ModelConfigurationHelper.GetModelConfigurations();
            foreach (ModelMapElement config in modelConfigs)
            {
                string seriesName = GetSeriesName(config.Name);
                if (string.IsNullOrEmpty(seriesName))
                {
                    LoggerManager.Default.WriteLog("Failed to get short name for " + config.Name, LogLevel.Info, LogCategory.Debug, typeof(DiscoveryUtility));
                    continue;
                }
                string group = DiscoveryUtility.GetGroup(config.Wifi, config.Network);

                ModelInfo modelInfo = new ModelInfo(config.Order, config.Name, seriesName, group);
                if (modelInfos.Count == 0)
                {
                    modelInfos.Add(modelInfo);
                }
                else
                {
                    for (int index = 0; index < modelInfos.Count; index++)
                    {
                        if (modelInfo.CompareTo(modelInfos[index]) < 0)
                        {
                            modelInfos.Insert(index, modelInfo);
                            break;
                        }
                        if (index == modelInfos.Count - 1)
                        {
                            modelInfos.Add(modelInfo);
                            break;
                        }
                    }
                }
            }
            return modelInfos;
        }

       

        /// <summary>
        /// True only when both the Tron and Phoenix driver files exist on disk.
        /// </summary>
        private static bool IsDriverFilesReady()
        {
            TronPrinterDriver tronDriver = new TronPrinterDriver();
            PhoenixPrinterDriver phoenixDriver = new PhoenixPrinterDriver();
            return File.Exists(tronDriver.DriverFile) && File.Exists(phoenixDriver.DriverFile);
        }
       
    }
}
