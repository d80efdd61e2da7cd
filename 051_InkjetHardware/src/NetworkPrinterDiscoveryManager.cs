/*
 * Lists printers and scanners found by a background discovery service and installs a chosen
 * network printer with its print and WIA scan drivers. The service writes its findings to an XML
 * device list, and readers wait up to eight seconds for a named system-wide mutex before parsing
 * it. Installation goes through InstallPrinter, which runs InstallPrinterDriver and, only if that
 * succeeds, InstallWiaDriver. Both installers pick a shared IPrinterDriver object by the model's
 * configured SDK name. Each then branches on processor architecture, OS version or admin rights
 * between an SDK call, a helper executable, DPInst and rundll32.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;

using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;

namespace Inkjet.Hardware
{ 
    [Serializable()]
    public class NetworkPrinterDiscoveryManager
    {
        /// <summary>
        /// The absolute path of the device list is the common application data folder combined with
        /// the configured relative location. This is computed once for each new instance, and the
        /// DevicesXmlFile setter can override it.
        /// </summary>
        private string m_DevicesXmlFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductConfigService.Instance.GetStringValue("DeviceListLocation", string.Empty));

        /// <summary>
        /// Default port passed to AddNetPort when the network port for a printer is created; the
        /// PortNumber property can change it before InstallPrinter is called.
        /// </summary>
        private uint m_PortNumber = 9100;
        /// <summary>
        /// Always passed to AddNetPort as the requested port name; nothing in this class assigns it
        /// another value.
        /// </summary>
        private string m_PortName = String.Empty;
        /// <summary>
        /// Service name read from product configuration; every status query, start request and
        /// helper-process argument uses it.
        /// </summary>
        private string m_DiscoveryServiceName = ProductConfigService.Instance.GetStringValue("HostServiceName", string.Empty);
        /// <summary>
        /// The Global prefix places the mutex in the machine-wide namespace, so every session
        /// opening this name shares one lock with the discovery service.
        /// </summary>
        private const string MutexName = "Global\\DallaTro_MutexXMLAccess";
        /// <summary>
        /// Milliseconds WaitOne waits for the device list mutex before reading the file anyway.
        /// </summary>
        private const int MutexWait = 8000;

        // WIA Driver Registry relative path
        private const string WiaDriverRegKeyname = @".DEFAULT\Software\Quavilor Inkjet\Drivers\WIA Driver";

        /// <summary>
        /// Maps an SDK name from the model configuration to a driver object. Because the same
        /// objects are reused, InfFile, WiaInfFile and DPINSTFile values patched during one install
        /// stay in place for later installs on this instance.
        /// </summary>
        private readonly Dictionary<string, IPrinterDriver> m_DriverSdkDictionary;

        #region Constructor Function

        /// <summary>
        /// Registers the only two SDK names that SelectPrinterDriver can resolve; any other
        /// configured SDK name makes its dictionary lookup throw KeyNotFoundException.
        /// </summary>
        public NetworkPrinterDiscoveryManager()
        {
            m_DriverSdkDictionary = new Dictionary<string, IPrinterDriver>(); ;

            m_DriverSdkDictionary.Add("Tron", new TronPrinterDriver());
            m_DriverSdkDictionary.Add("Phoenix", new PhoenixPrinterDriver());
        }

        #endregion

        #region Public Property

        public string DevicesXmlFile
        {
            get
            {
                return this.m_DevicesXmlFile;
            }
            set
            {
                this.m_DevicesXmlFile = value;
            }
        }

        /// <summary>
        /// Read by InstallPrinterDriver when it calls AddNetPort, so set it before InstallPrinter.
        /// </summary>
        public uint PortNumber 
        {
            get
            {
                return this.m_PortNumber;
            }
            set
            {
                this.m_PortNumber = value;
            }
        }

        /// <summary>
        /// Asks the service control manager through ServiceUtility, as StartDiscoveryService
        /// does (ServiceController.GetServices has no implementation under Mono).
        /// </summary>
        public bool IsDiscoveryServiceInstalled
        {
            get
            {
                try
                {
                    // The returned status is discarded; only whether the call throws
                    // InvalidOperationException matters. Any other exception type is not caught
                    // and reaches the caller.
                    ServiceUtility.GetServiceStatus(this.m_DiscoveryServiceName);
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Queries the service status twice, once through IsDiscoveryServiceInstalled and once for
        /// the Running comparison; a service that is not installed yields false instead of an
        /// exception.
        /// </summary>
        public bool IsDiscoveryServiceRunning
        {
            get
            {
                return this.IsDiscoveryServiceInstalled
                    && ServiceUtility.GetServiceStatus(this.m_DiscoveryServiceName) == ServiceControllerStatus.Running;
            }
        }

        public string DiscoveryServiceName
        {
            get
            {
                return this.m_DiscoveryServiceName;
            }
            set
            {
                this.m_DiscoveryServiceName = value;
            }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Turns a failed driver install into an InstallationException. That covers a false result
        /// as well as an exception that was caught and logged below. A WIA failure only adds a log
        /// entry, and the bool result of InstallWiaDriver is ignored.
        /// </summary>
        public void InstallPrinter(NetworkPrinter networkPrinter)
        {
            LoggerManager.Write("Begin to install the network printer" + networkPrinter, LogPriority.Normal, LogCategory.General, this);

            LoggerManager.Write("Installing printer driver...", LogPriority.Normal, LogCategory.General, this);
            bool installed = false;
            try
            {
                installed = InstallPrinterDriver(networkPrinter);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, "Installing printer driver failed.", LogPriority.Normal, this);
            }

            // The WIA driver is attempted only after the print driver install reports success,
            // because the scan driver is configured for the same network printer.
            if (installed)
            {
                LoggerManager.Write("Installing WIA driver...", LogPriority.Normal, LogCategory.General, this);
                try
                {
                    InstallWiaDriver(networkPrinter);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, "Installing WIA driver failed.", LogPriority.Normal, this);
                }
            }

            if (!installed)
            {
                string msg = "Failed to install " + networkPrinter.HostName;
                throw new InstallationException(msg);
            }
        }

        /// <summary>
        /// Filters the discovered list down to printers with no local queue yet. A printer is kept
        /// when no queue matches its host name and IP. When it also has an InetName, no queue may
        /// match that name and IP either.
        /// </summary>
        public List<NetworkPrinter> GetNotConfiguredNetworkPrinters(bool onlyVelnetoPrinters)
        {
            LoggerManager.Default.WriteLog("--> GetNotConfiguredNetworkPrinters()", LogPriority.Normal, LogCategory.General, null);

            List<NetworkPrinter> networkPrinters = GetNetworkPrinters(onlyVelnetoPrinters);
            LoggerManager.Default.WriteLog("networkPrinters.Count = " + networkPrinters.Count, LogPriority.Normal, LogCategory.General, null);

            List<NetworkPrinter> printerList = new List<NetworkPrinter>();
            foreach (NetworkPrinter printer in networkPrinters)
            {
                // Example: host office.local is not installed, but InetName OFFICE is installed at
                // the same IP, so the printer is treated as configured and left out.
                if (!Win32.IsPrinterInstalled(printer.HostName, printer.IPAddress))
                {
                    if (!string.IsNullOrEmpty(printer.InetName))
                    {
                        if (!Win32.IsPrinterInstalled(printer.InetName, printer.IPAddress))
                        {
                            printerList.Add(printer);
                        }
                    }
                    else
                    {
                        printerList.Add(printer);
                    }
                }
            }

            return printerList;
        }

        /// <summary>
        /// Thin static wrapper so callers can check one printer without creating a manager
        /// instance.
        /// </summary>
        public static bool IsPrinterInstalled(NetworkPrinter networkPrinter)
        {
            return Win32.IsPrinterInstalled(networkPrinter);
        }

        /// <summary>
        /// Returns the full discovery list unless filtering is asked for. In that case a printer is
        /// kept only when both its PID and model name match one configuration entry, ignoring case.
        /// </summary>
        public List<NetworkPrinter> GetNetworkPrinters(bool onlyVelnetoPrinters)
        {
            List<NetworkPrinter> allNetWorkPrinters = this.GetNetworkPrinters();
            // The model configurations are loaded before the filter flag is checked, so they are
            // read even when the unfiltered list is returned.
            IList<ModelMapElement> modelList = ModelConfigurationHelper.GetModelConfigurations();

            if (!onlyVelnetoPrinters)
            {
                return allNetWorkPrinters;
            }

            List<NetworkPrinter> velnetoPrinters = new List<NetworkPrinter>();

            // returns only Velneto printers
            bool hasSamePid;
            bool hasSameModelName;

            foreach (NetworkPrinter printer in allNetWorkPrinters)
            {
                foreach (ModelMapElement velnetoPrinter in modelList)
                {
                    // A printer is appended once for each configuration entry that matches it,
                    // since the inner loop does not stop at the first match.
                    hasSamePid = (string.Compare(velnetoPrinter.Pid, printer.PID, true) == 0);
                    hasSameModelName = (string.Compare(velnetoPrinter.Name, printer.Model, true) == 0);

                    if (hasSamePid && hasSameModelName)
                    {
                        velnetoPrinters.Add(printer);
                    }
                }
            }

            return velnetoPrinters;
        }

        /// <summary>
        /// Parses the device list into NetworkPrinter objects. The discovery service must be
        /// installed, but unlike GetNetworkScanners this method does not start it. A missing file
        /// or a mutex that cannot be created gives an empty list.
        /// </summary>
        public List<NetworkPrinter> GetNetworkPrinters()
        {
            LoggerManager.Default.WriteLog("--> GetNetworkPrinters", LogPriority.Normal, LogCategory.General, null);

            // An uninstalled service is an error for the caller, while a missing device list only
            // means nothing has been discovered yet.
            if (!this.IsDiscoveryServiceInstalled)
            {
                throw new DiscoveryServiceException("DallaTro service is not installed.");
            }

            List<NetworkPrinter> networkPrinters = new List<NetworkPrinter>();

            if (!File.Exists(this.DevicesXmlFile))
            {
                return networkPrinters;
            }

            Mutex mutex;
            try
            {
                // Opens the named mutex, or creates it without taking ownership; if this fails,
                // for example because access is denied, an empty list is logged and returned.
                mutex = new Mutex(false, MutexName);
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, "Fail to create the mutex for DeviceList.xml.", LogPriority.Normal, this);
                return new List<NetworkPrinter>();
            }

            // Records whether WaitOne actually got the lock, because ReleaseMutex throws if the
            // calling thread does not own it.
            bool hasMutex = false;
            try
            {
                // After 8 seconds the file is read whether or not the discovery service still
                // holds the mutex.
                hasMutex = mutex.WaitOne(MutexWait, false);
                XPathDocument document;
                // The reader is closed as soon as the whole document is loaded into memory, so the
                // file is held only while it is parsed.
                using (StreamReader reader = new StreamReader(this.DevicesXmlFile, Encoding.Default))
                {
                    document = new XPathDocument(reader);
                }

                // Create the root navigator
                XPathNavigator nav = document.CreateNavigator();
                // Selects each service element whose class child is printer. The friendly name is
                // read from the enclosing device element.
                string linecmd = "devicelist/device/service[class='printer']";
                XPathNodeIterator iterator = nav.Select(linecmd);
                List<string> foundIpAddressEntry = new List<string>();

                while (iterator.MoveNext())
                {
                    // Each entry is parsed in its own try so that one bad entry does not stop the
                    // rest. A missing required child makes SelectSingleNode return null and
                    // InnerXml throw, and a non-numeric port makes uint.Parse throw. Either way
                    // the empty catch skips only that entry.
                    try
                    {
                        XPathNavigator curnav = iterator.Current;

                        string friendlyName = curnav.SelectSingleNode("..").SelectSingleNode("friendlyname").InnerXml;
                        string hostName = curnav.SelectSingleNode("hostname").InnerXml;
                        string ipv4Address = curnav.SelectSingleNode("ipv4address").InnerXml;
                        string pid = curnav.SelectSingleNode("pid").InnerXml;
                        string port = curnav.SelectSingleNode("port").InnerXml;
                        string product = curnav.SelectSingleNode("product").InnerXml;
                        string usbMDL = curnav.SelectSingleNode("usb_MDL").InnerXml;
                        string usbMFG = curnav.SelectSingleNode("usb_MFG").InnerXml;
                        string usbSN = curnav.SelectSingleNode("usb_SN").InnerXml;
                        string vid = curnav.SelectSingleNode("vid").InnerXml;
                        string serviceName = curnav.SelectSingleNode("service_name").InnerXml;
                        // inetname is the only optional child; when it is absent the printer gets
                        // an empty InetName.
                        XPathNavigator inetNameNode = curnav.SelectSingleNode("inetname");
                        string inetName = (inetNameNode != null) ? inetNameNode.InnerXml : string.Empty;

                        // Host names are stored with the .local suffix. For example, office
                        // becomes office.local, and office.local is left as is. InstallWiaDriver
                        // later strips the suffix again for the registry.
                        if (!hostName.EndsWith(".local"))
                        {
                            hostName += ".local";
                        }

                        NetworkPrinter networkPrinter = new NetworkPrinter(friendlyName, hostName, ipv4Address, pid, uint.Parse(port),
                                                                           product, usbMDL, usbMFG, usbSN, vid, serviceName, inetName);

                        LoggerManager.Default.WriteLog("Found network printer in DeviceList.xml: " + networkPrinter, LogPriority.Normal, LogCategory.Trace, null);

                        if (foundIpAddressEntry.Contains(ipv4Address))
                        {
                            List<NetworkPrinter> discardList = new List<NetworkPrinter>();
                            foreach (NetworkPrinter alreadyEnteredNp in networkPrinters)
                            {
                                if (alreadyEnteredNp.IPAddress == ipv4Address)
                                {
                                    discardList.Add(alreadyEnteredNp);
                                }
                            }

                            foreach (NetworkPrinter np in discardList)
                            {
                                networkPrinters.Remove(np);
                            }
                        }
                        else
                        {
                            // An IP is recorded only after its entry parsed fully, so a malformed
                            // first entry does not count as a previous sighting.
                            foundIpAddressEntry.Add(ipv4Address);
                        }

                        networkPrinters.Add(networkPrinter);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // ReleaseMutex is called only when the wait above acquired the mutex.
                if (hasMutex)
                {
                    mutex.ReleaseMutex();
                }
                // Close runs whether or not the lock was obtained and releases this process's
                // handle to the named mutex.
                mutex.Close();
            }

            return networkPrinters;
        }

        /// <summary>
        /// Same locking and parsing pattern as GetNetworkPrinters, but for scanner service entries,
        /// with no host-name suffix handling and no duplicate-IP removal.
        /// </summary>
        public List<NetworkScanner> GetNetworkScanners()
        {
            LoggerManager.Default.WriteLog("--> GetNetworkScanners", LogPriority.Normal, LogCategory.General, null);

            if (!this.IsDiscoveryServiceInstalled)
            {
                throw new DiscoveryServiceException("DallaTro service is not installed.");
            }

            // Unlike the printer listing, a stopped service is started here first.
            // StartDiscoveryService logs and swallows its own failures, so the method goes on
            // either way.
            if (!this.IsDiscoveryServiceRunning)
            {
                LoggerManager.Default.WriteLog("DallaTro service is not running.  Now staring it", LogPriority.Normal, LogCategory.General, null);
                StartDiscoveryService();
                LoggerManager.Default.WriteLog("DallaTro serive is now running.", LogPriority.Normal, LogCategory.General, null);
            }

            List<NetworkScanner> networkScanners = new List<NetworkScanner>();

            if (!File.Exists(this.DevicesXmlFile))
            {
                return networkScanners;
            }


            Mutex mutex;
            try
            {
                mutex = new Mutex(false, MutexName);
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, "Fail to create the mutex for DeviceList.xml.", LogPriority.Normal, this);
                return new List<NetworkScanner>();
            }

            bool hasMutex = false;
            try
            {
                hasMutex = mutex.WaitOne(MutexWait, false);
                XPathDocument document;
                using (StreamReader reader = new StreamReader(this.DevicesXmlFile, Encoding.Default))
                {
                    document = new XPathDocument(reader);
                }

                // Create the root navigator
                XPathNavigator nav = document.CreateNavigator();

                // The filter differs from the printer query only in the class value, so both read
                // the same device elements.
                string linecmd = "devicelist/device/service[class='scanner']";

                XPathNodeIterator iterator = nav.Select(linecmd);
                while (iterator.MoveNext())
                {
                    // Any missing required child throws and the entry is silently skipped;
                    // inetname is again optional.
                    try
                    {
                        XPathNavigator curnav = iterator.Current;

                        string ipv4Address = curnav.SelectSingleNode("ipv4address").InnerXml;
                        string pid = curnav.SelectSingleNode("pid").InnerXml;
                        string usbSN = curnav.SelectSingleNode("usb_SN").InnerXml;
                        string vid = curnav.SelectSingleNode("vid").InnerXml;
                        string serviceName = curnav.SelectSingleNode("service_name").InnerXml;
                        XPathNavigator inetNameNode = curnav.SelectSingleNode("inetname");
                        string inetName = (inetNameNode != null) ? inetNameNode.InnerXml : string.Empty;

                        NetworkScanner networkScanner = new NetworkScanner(usbSN, serviceName, vid, pid, inetName, ipv4Address);

                        LoggerManager.Default.WriteLog("Found network scanner: " + networkScanner,
                            LogPriority.Normal, LogCategory.General, null);
                        networkScanners.Add(networkScanner);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (hasMutex)
                {
                    mutex.ReleaseMutex();
                }
                mutex.Close();
            }

            return networkScanners;
        }

        /// <summary>
        /// Runs a full scanner discovery on every call and returns the first scanner whose serial
        /// number matches, ignoring case. A null or empty serial gives ArgumentNullException, and
        /// no match gives a plain Exception.
        /// </summary>
        public NetworkScanner GetNetworkScannerFromSerialNumber(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentNullException("serialNumber", "Invalid serial number. Serial Number is null.");
            }

            List<NetworkScanner> scanners = this.GetNetworkScanners();
            foreach (NetworkScanner scanner in scanners)
            {
                if (string.Compare(scanner.SerialNumber, serialNumber, true) == 0)
                {
                    return scanner;
                }
            }

            // Could not find scanner with given serial number
            throw new Exception("Could not find a network printer with serial number: " + serialNumber);
        }

        /// <summary>
        /// Makes sure the discovery service is running. An admin starts it directly. Otherwise a
        /// helper executable in the assembly's folder is launched with "service start
        /// &lt;name&gt;", and the call blocks until that helper exits. Every exception is logged at
        /// high priority and not rethrown.
        /// </summary>
        public void StartDiscoveryService()
        {
            try
            {
                ServiceControllerStatus status = ServiceUtility.GetServiceStatus(this.m_DiscoveryServiceName);

                // Returning early here avoids asking the service manager, or spawning the helper,
                // to start a service that is already running.
                if (status == ServiceControllerStatus.Running)
                {
                    return;
                }

                if (WindowsSecurity.IsAdmin)
                {
                    ServiceUtility.StartService(this.m_DiscoveryServiceName, ServiceUtility.DefaultTimeOut);
                    return;
                }

                // The helper is looked up next to this assembly, and Application.StartupPath is
                // used when Location is null.
                string assemblyPath = this.GetType().Assembly.Location;
                string directory = (assemblyPath != null) ? Path.GetDirectoryName(assemblyPath) : Application.StartupPath;
                string adminUtilityPath = Path.Combine(directory, "Inkjet.AdminUtility.exe");
                string arguments = "service start " + this.m_DiscoveryServiceName;
                ProcessStartInfo startInfo = new ProcessStartInfo(adminUtilityPath, arguments);
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                Process process = Process.Start(startInfo);
                process.WaitForExit();
            }
            catch (Exception exception)
            {
                LoggerManager.Default.WriteException(exception, LogPriority.High, this);
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Installs the print driver and queue, then polls until Windows reports a queue for the
        /// printer's port name and IP. It returns that poll result. Missing INF or DPInst files
        /// throw FileNotFoundException before any change is made. Any exception inside the main try
        /// is rethrown as an InstallationException carrying only the message.
        /// </summary>
        private bool InstallPrinterDriver(NetworkPrinter networkPrinter)
        {
            LoggerManager.Default.WriteLog("Install printer model:" + networkPrinter.Model, LogPriority.Normal, LogCategory.General, this);

            IPrinterDriver installPrinter = SelectPrinterDriver(networkPrinter.Model);

            // If the INF path from the driver object does not exist, the first matching oem*.inf
            // in the Windows inf folder is used. That path is written back into the shared driver
            // object.
            if (!File.Exists(installPrinter.InfFile))
            {
                string infFile = GetPrintInfPath(networkPrinter.Model);
                if (infFile != string.Empty)
                {
                    installPrinter.InfFile = infFile;
                }
                else
                {
                    Exception infEx = new FileNotFoundException("Could not find InfFile.", installPrinter.InfFile);
                    throw infEx;
                }
            }


            //Temp fix for DPInst_x64.exe path_error.
            if (!File.Exists(installPrinter.DPINSTFile))
            {
                // Rebuilds the DPInst path from the part before \DPINST. Example:
                // C:\Drv\DPINST\DPInst_x64.exe becomes C:\Drv2\DPInst.exe. A path without \DPINST
                // makes Substring throw ArgumentOutOfRangeException, which InstallPrinter logs as
                // a failed install.
                StringBuilder sb = new StringBuilder();
                sb.Append(installPrinter.DPINSTFile.Substring(0, installPrinter.DPINSTFile.IndexOf("\\DPINST")));
                sb.Append("2");
                sb.Append("\\DPInst.exe");

                installPrinter.DPINSTFile = sb.ToString();

                //DPINST does not exist neither. 
                if (!File.Exists(installPrinter.DPINSTFile))
                {
                    Exception dpinstEx = new FileNotFoundException("Could not find DPINST File.", installPrinter.DPINSTFile);
                    throw dpinstEx;
                }
            }


            // sdkAddPrinterSucceed decides how long to poll at the end. It is true after a direct
            // SDK or helper install, and false when the 32-bit path had to fall back to
            // AddPrinterQueue.
            bool printerInstalled = false;
            bool sdkAddPrinterSucceed = false;
            try
            {
                //Add network printer driver port if it is not done already
                String networkPortName = String.Empty;

                //Inet name is preferred name. If its is empty use host name to add network port
                string addNetworkPort = (!string.IsNullOrEmpty(networkPrinter.InetName)) ? networkPrinter.InetName : networkPrinter.HostName;
                // InetName is preferred over HostName, and the same name is used later to check
                // the installed queue; with neither set there is nothing to create a port for.
                if (string.IsNullOrEmpty(addNetworkPort))
                {
                    Exception addPortEx = new Exception("InetName and HostName are null or empty. InstallPrinterDriver stops.");
                    throw addPortEx;
                }

                // AddNetPort returns the actual port name in networkPortName, and every install
                // path below binds the queue to that name.
                IAiOSDK _sdk = SDKService.Select(networkPrinter.Model);
                _sdk.AddNetPort(addNetworkPort, m_PortNumber, m_PortName, out networkPortName);
                LoggerManager.Write("AddNetPort using host name: " + addNetworkPort, LogPriority.Normal, LogCategory.General, this);

                ModelMapElement modelMapElement = ModelConfigurationService.Instance.GetModelElement(networkPrinter.Model);

                if (modelMapElement == null)
                {
                    LoggerManager.Write("Can't find printer with model name:" + networkPrinter.Model, LogPriority.Normal, LogCategory.Error, this);
                }

                // The INF model name starts as the configured product name. Below, it may be
                // replaced first by the XPS driver name on the listed OS versions, then by the
                // configured DriverName.
                string infModelName = modelMapElement.ProductName;
                Version version = System.Environment.OSVersion.Version;
                // Matches OS version 6.1, 6.2 and any major version above 6; 6.0 and 6.3 keep the
                // product name.
                if (version.Major > 6 || (version.Major == 6 && version.Minor == 1) || (version.Major == 6 && version.Minor == 2))
                {
                    infModelName = ModifyInfoModeName(networkPrinter.Model);
                }

                // The configuration lookup here uses the current infModelName, which may already
                // be the product or XPS name rather than the printer's model.
                ResolvePrinterModelName(ref infModelName);

                // x64
                if (IsAMD64())
                {
                    try
                    {
                        string param = string.Empty;
                        string driversdll_relative_path_cmd = "not used";
                        // Quotes are stripped from the name, model and port so that they cannot
                        // close their quoted arguments early. The INF path is inserted as is, and
                        // the literal "not used" fills the /path argument.
                        param = string.Format("/printer /f \"{0}\" /i \"{1}\" /m \"{2}\" /p \"{3}\" /path \"{4}\"",
                                                       EscapeArgument(networkPrinter.FriendlyName),
                                                       installPrinter.InfFile,
                                                       EscapeArgument(infModelName),
                                                       EscapeArgument(networkPortName),
                                                       driversdll_relative_path_cmd);

                        Process installAppProcess = new Process();
                        // The 64-bit path hands the install to a setup utility from the install
                        // directory, whose file name comes from configuration.
                        string setupUtilityFileName = ProductConfigService.Instance.GetStringValue("SetupUtility64UtilFilename", string.Empty);
                        installAppProcess.StartInfo.FileName = System.IO.Path.Combine(Util.GetInstallDirectory(), setupUtilityFileName);
                        LoggerManager.Write(string.Format("Install on 64bit system, start process: {0} {1}", installAppProcess.StartInfo.FileName, param), LogPriority.Normal, LogCategory.General, this);

                        installAppProcess.StartInfo.Arguments = param;
                        installAppProcess.StartInfo.UseShellExecute = false;
                        installAppProcess.StartInfo.CreateNoWindow = true;
                        installAppProcess.Start();
                        installAppProcess.WaitForExit();
                        // Success is recorded as soon as the utility exits; its exit code is not
                        // checked, and the polling loop below is what confirms the result.
                        sdkAddPrinterSucceed = true;
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Default.WriteLog("Exception happened in NetworkPrinterDiscoveryManager:" + exception.Message,
                            LogPriority.High, LogCategory.General, this);
                        sdkAddPrinterSucceed = false;
                    }
                }
                else
                {
                    //On 32 bit system, use sdk to add printer driver instance.
                    LoggerManager.Write("Install on 32bit system, try to using sdk to add driver instanve.", LogPriority.Normal, LogCategory.General, this);
                    try
                    {
                        // On 32-bit systems the SDK installs the driver and queue in process. If
                        // it throws, DPInst and printui install the queue instead, and the flag
                        // stays false.
                        _sdk.AddDriverInstance(networkPrinter.FriendlyName, installPrinter.InfFile, infModelName, networkPortName, true);
                        sdkAddPrinterSucceed = true;
                    }
                    catch (Exception)
                    {
                        sdkAddPrinterSucceed = false;
                        LoggerManager.Default.WriteLog("AddDriverInstance failed, add printer queue directly!", LogPriority.High, LogCategory.General, this);
                        AddPrinterQueue(networkPrinter.FriendlyName, infModelName, networkPortName, installPrinter.InfFile, installPrinter.DPINSTFile);
                    }
                }


                Version os = Environment.OSVersion.Version;
                // For OS major versions below 6, DPInst is run twice, uninstall first and then
                // install, after whichever path ran above. This branch always sets the success
                // flag.
                if (os.Major < 6)
                {
                    string installCommand = string.Empty;
                    string unInstall = string.Empty;
                    unInstall = "/U \"" + installPrinter.InfFile + "\" /Q";
                    // The registry flag picks the DPInst switches: /Q for a signed driver, or /LM
                    // /C for an unsigned one.
                    if (IsPrinterDriverSigned())
                    {
                        installCommand = "/EL /SA /SW /A /F /Q";
                        LoggerManager.Write("PrinterDriver Signed, install command: " + installCommand, LogPriority.Normal, LogCategory.Trace, this);
                    }
                    else
                    {
                        installCommand = "/EL /SA /SW /A /F /LM /C";
                        LoggerManager.Write("PrinterDriver Unsigned, install command: " + installCommand, LogPriority.Normal, LogCategory.Trace, this);
                    }

                    LoggerManager.Write("OS major version less than 6, install with command: " + installCommand, LogPriority.Normal, LogCategory.Trace, this);
                    //uninstall at first
                    Process installAppProcess = new Process();
                    installAppProcess.StartInfo.FileName = installPrinter.DPINSTFile;
                    installAppProcess.StartInfo.Arguments = unInstall;
                    installAppProcess.StartInfo.CreateNoWindow = true;
                    installAppProcess.Start();
                    installAppProcess.WaitForExit();

                    //install
                    installAppProcess = new Process();
                    installAppProcess.StartInfo.FileName = installPrinter.DPINSTFile;
                    installAppProcess.StartInfo.Arguments = installCommand;
                    installAppProcess.StartInfo.CreateNoWindow = true;
                    installAppProcess.Start();
                    installAppProcess.WaitForExit();

                    sdkAddPrinterSucceed = true;
                }

                // verify printer installation
                LoggerManager.Write("Begin to check the printer is installed or not....", LogPriority.Normal, LogCategory.Trace, this);
                // A reported success gets up to 30 checks four seconds apart, about two minutes.
                // Otherwise there is one check, followed by a single four-second sleep when it
                // fails.
                int tryCount = sdkAddPrinterSucceed ? 30 : 1;
                while (tryCount != 0)
                {
                    // The queue is looked up by the same InetName-or-HostName used for the port,
                    // plus the IP address.
                    printerInstalled = Win32.IsPrinterInstalled(addNetworkPort, networkPrinter.IPAddress, true);
                    if (printerInstalled)
                        break;

                    tryCount--;
                    System.Threading.Thread.Sleep(4000);
                }

                LoggerManager.Write(string.Format("Win32.IsPrinterInstalled return:{0}", printerInstalled), LogPriority.Normal, LogCategory.Trace, this);
            }
            catch (System.Exception e)
            {
                // Only the message is kept, so callers lose the original exception type and stack
                // trace.
                throw new InstallationException(e.Message);
            }

            return printerInstalled;
        }

        /// <summary>
        /// Installs the network WIA scan driver for models configured for it. Unsupported models
        /// return true without doing anything. The printer's port type and name are written to a
        /// registry key before the driver is installed.
        /// </summary>
        private bool InstallWiaDriver(NetworkPrinter networkPrinter)
        {
            ModelMapElement modelMapElement = ModelConfigurationHelper.GetModelConfiguration(networkPrinter.Model);
            if (!modelMapElement.WiaNetworkScan)
            {
                LoggerManager.Write("The printer does not support WIA network scan. Skip the installation.", LogPriority.Normal, LogCategory.General, this);
                return true;
            }

            // Uses the same shared driver object as the print install; a missing WIA INF is looked
            // up among oem*.inf files and written back to it.
            IPrinterDriver installerPrinter = SelectPrinterDriver(networkPrinter.Model);

            if (!File.Exists(installerPrinter.WiaInfFile))
            {
                string infFileName = GetWIAInfPath(networkPrinter.Model);
                if (infFileName != string.Empty)
                {
                    installerPrinter.WiaInfFile = infFileName;
                }
                else
                {
                    FileNotFoundException infEx = new FileNotFoundException("Could not find WIA Inf file.", installerPrinter.WiaInfFile);
                    throw infEx;
                }
            }

            // Set the network printer port name in the registry
            using (RegistryKey sourceRegistryKey = Registry.Users.CreateSubKey(WiaDriverRegKeyname))
            {
                // A null key from CreateSubKey ends the WIA install with false before any driver
                // step runs.
                if (sourceRegistryKey == null)
                {
                    return false;
                }

                // The key is created under HKEY_USERS\.DEFAULT, so the values sit in the default
                // user profile, not in the calling user's hive.
                sourceRegistryKey.SetValue("PrinterPortType", 1, RegistryValueKind.DWord);

                // Remove the .local suffix and place the result in the registry
                string portName = networkPrinter.HostName;
                // Example: office.local is written as office; a name without the suffix is written
                // unchanged.
                if (portName.EndsWith(".local"))
                {
                    portName = portName.Substring(0, portName.Length - ".local".Length);
                }
                sourceRegistryKey.SetValue("PrinterPortName", portName);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Writing registry values for WIA driver installation");
                sb.AppendFormat("Key path: {0}", sourceRegistryKey.Name);
                sb.AppendLine();
                sb.AppendFormat("PrinterPortType = {0}", 1);
                sb.AppendLine();
                sb.AppendFormat("PrinterPortName = {0}", portName);
                sb.AppendLine();
                LoggerManager.Write(sb.ToString(), LogPriority.Normal, LogCategory.General, this);
            }

            // Only the 32-bit admin branch assigns ret, so the 64-bit and non-admin branches
            // return false even when their helper succeeds.
            bool ret = false;
            {
                string hid = modelMapElement.NetworkScannerHid;
                // On 64-bit systems the 64-bit setup utility is started elevated with the runas
                // verb, and the call blocks until it exits; exceptions, such as a declined
                // elevation, are logged and not rethrown.
                if (IsAMD64())
                {
                    try
                    {
                        string param = string.Format("/wia /wi \"{0}\" /hid \"{1}\"", installerPrinter.WiaInfFile, hid);
                        string setupUtilityFileName = ProductConfigService.Instance.GetStringValue("SetupUtility64UtilFilename", string.Empty);
                        string binaryFilename = Path.Combine(Util.GetInstallDirectory(), setupUtilityFileName);
                        LoggerManager.Write(string.Format("Install on 64bit system, start process: {0} {1}", binaryFilename, param), LogPriority.Normal, LogCategory.General, this);

                        Process installAppProcess = new Process();
                        installAppProcess.StartInfo.FileName = binaryFilename;
                        installAppProcess.StartInfo.Arguments = param;
                        installAppProcess.StartInfo.UseShellExecute = true;
                        installAppProcess.StartInfo.Verb = "runas";
                        installAppProcess.StartInfo.CreateNoWindow = true;
                        installAppProcess.Start();
                        installAppProcess.WaitForExit();
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, "Exception happened in NetworkPrinterDiscoveryManager.", LogPriority.Normal, this);
                    }
                }
                else if (WindowsSecurity.IsAdmin)
                {
                    //On 32 bit system with admin rights, install the wia driver directly.
                    try
                    {
                        bool fDrvImageSigned;
                        // With admin rights on 32-bit systems the driver is installed in process;
                        // the signed flag it returns is not used.
                        ret = Win32.InstallWiaNetworkDriver(hid, installerPrinter.WiaInfFile, out fDrvImageSigned);
                    }
                    catch (System.Exception e)
                    {
                        LoggerManager.Write(e, LogPriority.Normal, this);
                    }
                }
                else
                {
                    // Non-admin 32-bit sessions use the 32-bit setup utility with runas; this
                    // branch has no try, so a failed start propagates to InstallPrinter, which
                    // logs it.
                    string param = string.Format("/wia /wi \"{0}\" /hid \"{1}\"", installerPrinter.WiaInfFile, hid);
                    string setupUtilityFileName = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                    string binaryFilename = Path.Combine(Util.GetInstallDirectory(), setupUtilityFileName);
                    LoggerManager.Write(string.Format("Install under non-Admin session, start process: {0} {1}", binaryFilename, param), LogPriority.Normal, LogCategory.General, this);

                    Process installAppProcess = new Process();
                    installAppProcess.StartInfo.FileName = binaryFilename;
                    installAppProcess.StartInfo.Arguments = param;
                    installAppProcess.StartInfo.UseShellExecute = true;
                    installAppProcess.StartInfo.Verb = "runas";
                    installAppProcess.StartInfo.CreateNoWindow = true;
                    installAppProcess.Start();
                    installAppProcess.WaitForExit();
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves the driver object through the model's configured SDK name. It returns null when
        /// the model is not configured or has no SDK name, and throws when the name is not one of
        /// the two registered keys.
        /// </summary>
        private IPrinterDriver SelectPrinterDriver(string modelName)
        {
            ModelMapElement printerInfo = ModelConfigurationHelper.GetModelConfiguration(modelName);
            if (printerInfo == null)
            {
                return null;
            }

            string sdkName = printerInfo.SDKName;
            if (string.IsNullOrEmpty(sdkName))
            {
                return null;
            }

            IPrinterDriver printerDriver = this.m_DriverSdkDictionary[sdkName];
            return printerDriver;
        }
        /// <summary>
        /// Reports true when the OS is x64, including a 32-bit process under WOW64. There
        /// PROCESSOR_ARCHITECTURE is x86 and PROCESSOR_ARCHITEW6432 is AMD64. Any other
        /// architecture value, such as ARM64, gives false.
        /// </summary>
        private bool IsAMD64()
        {
            bool retVal = false;
            string ossoftwareenv = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            Trace.WriteLine("[PROCESSOR_ARCHITECTURE] is " + ossoftwareenv);
            if ("x86".Equals(ossoftwareenv))
            {
                ossoftwareenv = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
                Trace.WriteLine("[PROCESSOR_ARCHITEW6432] is " + ossoftwareenv);
                if ("AMD64".Equals(ossoftwareenv))
                {
                    retVal = true;
                }
            }
            else
            {
                if ("AMD64".Equals(ossoftwareenv))
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Fallback queue install: DPInst stages the driver package first, then rundll32 with
        /// printui.dll's PrintUIEntry creates the queue. The /if /f /m /r /b switches give the INF,
        /// model, port and queue name.
        /// </summary>
        private void AddPrinterQueue(string printerIconName, string printerModel, string portName, string infFile, string dpinstFile)
        {
            InstallDPINST(dpinstFile);
            string param = "printui.dll,PrintUIEntry /if /u /f \"{0}\" /m \"{1}\" /r \"{2}\" /b \"{3}\"";
            // The call blocks until rundll32 exits, so the polling check in InstallPrinterDriver
            // starts only after the queue step has finished.
            Process installPrinterQueueProcess = Process.Start("rundll32", string.Format(param, infFile, EscapeArgument(printerModel), EscapeArgument(portName), EscapeArgument(printerIconName)));
            installPrinterQueueProcess.WaitForExit();
        }

        /// <summary>
        /// Runs DPInst with the /el /sa /sw /f switches and waits for it. A failure to start is
        /// swallowed, so AddPrinterQueue goes on with the rundll32 step.
        /// </summary>
        private void InstallDPINST(string dpInstFile)
        {
            try
            {
                Process installAppProcess = Process.Start(dpInstFile, "/el /sa /sw /f");
                installAppProcess.WaitForExit();
            }
            catch { }
        }

        /// <summary>
        /// Replaces the name in place with the configured DriverName when one exists; lookup
        /// failures are logged and the name is kept.
        /// </summary>
        private void ResolvePrinterModelName(ref string modelName)
        {
            try
            {
                ModelMapElement printerInfo = ModelConfigurationHelper.GetModelConfiguration(modelName);

                if (printerInfo != null && !string.IsNullOrEmpty(printerInfo.DriverName))
                {
                    // Use the driver name from the configuration file.
                    modelName = printerInfo.DriverName;
                }
            }
            catch (Exception)
            {
                LoggerManager.Default.WriteLog("Failed to resolve printer model name for " + modelName, LogPriority.High, LogCategory.General, this);
            }
        }
        /// <summary>
        /// Defaults to signed. Only a DriverUnSigned value of "1" under the configured HKLM key
        /// gives false. A missing key, an empty value, "0", any other value or a registry exception
        /// all return true.
        /// </summary>
        private bool IsPrinterDriverSigned()
        {
            bool retVal = true;
            String regkeyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@regkeyPath, false))
                {
                    if (rk != null)
                    {
                        // The value is converted with ToString, so a DWORD 1 compares equal to "1"
                        // just as a string value does.
                        string isDriverUnsigned = rk.GetValue("DriverUnSigned", string.Empty).ToString();

                        // Driver will be Signed base on registry value.
                        // regkey is null or empty, or regkey value is 0, Driver should be installed as Signed
                        if (string.IsNullOrEmpty(isDriverUnsigned) || isDriverUnsigned == "0")
                        {
                            retVal = true;
                        }
                        else if (isDriverUnsigned == "1")
                        {
                            retVal = false;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogPriority.High, this);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the XPS driver name only when the model supports XPS and names one. Otherwise it
        /// returns the model name passed in, not the product name.
        /// </summary>
        private string ModifyInfoModeName(string modelName)
        {
            ModelMapElement printerInfo = ModelConfigurationHelper.GetModelConfiguration(modelName);
            if (printerInfo.IsSupportXPS && !string.IsNullOrEmpty(printerInfo.XPSDriverName))
            {
                return printerInfo.XPSDriverName;
            }

            return modelName;
        }

        /// <summary>
        /// Scans the Windows inf folder for the first oem*.inf file with a line that contains the
        /// model name and not the marker SDSDWIA. That leaves out scan-driver INFs. Returns an
        /// empty string when nothing matches or the scan throws.
        /// </summary>
        private string GetPrintInfPath(string ModelName)
        {
            string infPath = Environment.GetEnvironmentVariable("systemroot") + "\\inf";

            string infFileName = "";
            try
            {
                foreach (string fileName in System.IO.Directory.GetFiles(infPath))
                {
                    // The test is on the full path and is case-sensitive; the first match in
                    // GetFiles order is taken, and that order is not guaranteed.
                    if (fileName.Contains("oem") == true && fileName.EndsWith(".inf"))
                    {
                        using (StreamReader sr = new StreamReader(File.OpenRead(fileName)))
                        {
                            while (sr.Peek() >= 0)
                            {
                                string strRead;
                                strRead = sr.ReadLine();
                                if ((strRead.Contains(ModelName) == true) && (strRead.Contains("SDSDWIA") == false))
                                {
                                    return fileName;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogPriority.Normal, this);
            }
            return infFileName;

        }

        /// <summary>
        /// Mirror of GetPrintInfPath: it returns the first oem*.inf with a line containing both the
        /// model name and SDSDWIA, or an empty string.
        /// </summary>
        private string GetWIAInfPath(string ModelName)
        {
            string infPath = Environment.GetEnvironmentVariable("systemroot") + "\\inf";
            string WIAInfFileName = "";

            try
            {
                foreach (string fileName in System.IO.Directory.GetFiles(infPath))
                {
                    if (fileName.Contains("oem") == true && fileName.EndsWith(".inf"))
                    {
                        using (StreamReader sr = new StreamReader(File.OpenRead(fileName)))
                        {
                            while (sr.Peek() >= 0)
                            {
                                string strRead;
                                strRead = sr.ReadLine();
                                if ((strRead.Contains(ModelName) == true) && (strRead.Contains("SDSDWIA") == true))
                                {
                                    return fileName;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogPriority.Normal, this);
            }
            return WIAInfFileName;

        }

        /// <summary>
        /// Removes double quotes so a value cannot close the quoted argument it is inserted into.
        /// For example, My "Office" Printer becomes My Office Printer. A null input gives null,
        /// which string.Format renders as empty.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            return (value == null) ? null : value.Replace("\"", string.Empty);
        }

        #endregion
    }
}
