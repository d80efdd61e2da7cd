/*
 * Static helpers for a printer network troubleshooting flow. They look up the SDK object for a
 * printer by name, read the printer's SSID, IP settings, mDNS host list and ping results, and
 * compare them with the PC's adapter addresses and connected Wi-Fi SSIDs. From that they decide
 * whether the printer and PC share a network, whether the printer sees the PC, and how the PC
 * itself is connected. Most printer checks follow the same order: SelectUsingPrinterName, return
 * false when it yields null, SelectPrinter, then the SDK queries. Other members restart services,
 * add a firewall rule (through an elevated helper executable when not admin), list newly installed
 * printers and open configured links.
 */
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery.PNFActions
{
    public class PNFUtility
    {
        #region Private Constants
        /// <summary>
        /// Read from configuration once, when the type is first used; an empty string when the key
        /// is absent. RestartRelatedServices uses it as the second service to restart.
        /// </summary>
        private static readonly string DiscoveryServiceName = ProductConfigService.Instance.GetStringValue("HostServiceName", string.Empty);
        /// <summary>
        /// Help link loaded once from the product resources; OpenPNFHelpLink passes it to
        /// WebUtility.OpenURL.
        /// </summary>
        private static readonly string PNFHelpURL = ProductResourceService.Instance.GetString("PNFHelpURL");
        /// <summary>
        /// Purchase link read once from configuration, empty when the key is absent; used by
        /// OpenPurchaseUSBCableLink.
        /// </summary>
        private static readonly string USBCablePurchaseURL = ProductConfigService.Instance.GetStringValue("USBCablePurchaseURL", string.Empty);
        private const string IPFormat = "{0}.{1}.{2}.{3}";
        /// <summary>
        /// Windows service name of Windows Management Instrumentation, restarted first by
        /// RestartRelatedServices.
        /// </summary>
        private const string WMIServiceName = "Winmgmt";
        #endregion

        /// <summary>
        /// Returns true on the first of two matches: the printer's SSID equals the SSID of any
        /// connected Wi-Fi adapter on the PC, or the printer's address falls inside its own subnet
        /// as seen from a PC adapter that is not among the Wi-Fi adapters. Throws for a null or
        /// empty name; returns false when no SDK serves the printer or neither test matches.
        /// </summary>
        public static bool IsPrinterHostConnectSameNetwork(string printerName)
        {
            //if printer is on WiFi, check if printer is connected to local PC's own WiFi.
            if (string.IsNullOrEmpty(printerName))
            {
                throw new System.ArgumentNullException("printerName", "can not be null or empty.");
            }
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return false;
            }

            sdk.SelectPrinter(printerName);
            // Keys are interface descriptions and values SSIDs; the values drive the SSID
            // comparison and the keys are used below to leave Wi-Fi adapters out of the subnet
            // test.
            IDictionary<string, string> wiFiAdapterSSIDs = GetWiFiAdapterSsids();
            string printerSsid = GetPrinterSSID(printerName);
            // GetPrinterSSID returns an empty string when no SDK is found and null when the SDK
            // call throws; both skip straight to the subnet test.
            if (!string.IsNullOrEmpty(printerSsid))
            {
                foreach (string waSSID in wiFiAdapterSSIDs.Values)
                {
                    if (waSSID == printerSsid)
                    {
                        return true;
                    }
                }
            }

            BRADERIA5000IPAddrType printerIPAddress;
            BRADERIA5000IPAddrType printerSubnetMask;

            // If the SDK calls fail, both values stay as their defaults, and the subnet test is
            // skipped.
            GetPrinterIPAdd(sdk, out printerIPAddress, out printerSubnetMask);
            // Only the mask is checked; a non-zero mask with an all-zero address still goes on to
            // the subnet comparison.
            if (printerSubnetMask.n1 == 0 && printerSubnetMask.n2 == 0 && printerSubnetMask.n3 == 0 && printerSubnetMask.n4 == 0)
            {
                return false;
            }

            IPAddress hostIPAddr = new IPAddress(new byte[] { printerIPAddress.n1, printerIPAddress.n2, printerIPAddress.n3, printerIPAddress.n4 });
            IPAddress hostMask = new IPAddress(new byte[] { printerSubnetMask.n1, printerSubnetMask.n2, printerSubnetMask.n3, printerSubnetMask.n4 });

            IDictionary<string, IPAddress> localPCIPAddresses = Win32.GetAdapterIPAddresses();
            foreach (KeyValuePair<string, IPAddress> kvp in localPCIPAddresses)
            {
                // Adapters whose key is among the Wi-Fi adapter keys are skipped; those networks
                // were already compared by SSID above.
                if (!wiFiAdapterSSIDs.ContainsKey(kvp.Key))
                {
                    bool isSameNetwork = InternetStatus.IsConnectedToSameNetwork(kvp.Value, hostIPAddr, hostMask);
                    if (isSameNetwork)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only when the SDK reports WSTConnected. A missing SDK or an exception from
        /// GetWirelessState gives false; an exception from SelectPrinter is not caught here and
        /// reaches the caller.
        /// </summary>
        public static bool IsPrinterConnectedToWiFi(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new System.ArgumentNullException("printerName", "can not be null or empty.");
            }

            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return false;
            }
            sdk.SelectPrinter(printerName);
            // Seeded with a value other than WSTConnected, so if the call leaves it unchanged the
            // method returns false.
            SPPrinterSDKLib.WirelessStateTypeEnum result = SPPrinterSDKLib.WirelessStateTypeEnum.WSTSleeping;
            try
            {
                sdk.GetWirelessState(ref result);
                LoggerManager.Write("Printer wireless state is: " + result, LogLevel.Information,
                    LogCategory.Application, "PrinterTroubleshooting.Utility.IsPrinterConnectedToWiFi");
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Information, "PrinterTroubleshooting.Utility.IsPrinterConnectedToWiFi");
                return false;
            }

            return result == SPPrinterSDKLib.WirelessStateTypeEnum.WSTConnected;
        }

        /// <summary>
        /// Collects installed network printers whose model configuration marks them as Wi-Fi
        /// capable, then drops any whose serial number also belongs to an installed USB printer.
        /// Throws when the hardware manager service is unavailable. USB printers themselves are
        /// never added.
        /// </summary>
        public static IList<AiOPrinter> GetInstalledPrintersWithWiFi()
        {
            //Get installed printers, and filter out the ones without wireless capability except for USB
            IHardwareManager manager = ApplicationManager.ServiceProvider.GetService(typeof(IHardwareManager)) as IHardwareManager;
            if (manager == null)
            {
                throw new Exception("Hardware manager can not be null.");
            }

            IList<AiOPrinter> printerWithWiFi = new List<AiOPrinter>();
            IList<AiOPrinter> installedPrinters = manager.AiOPrinters.InstalledPrinters;
            foreach (AiOPrinter printer in installedPrinters)
            {
                if (printer.ConnectionType == ConnectionType.Network)
                {
                    if (ModelConfigurationHelper.GetModelConfigurationByDriverName(printer.DriverName).Wifi)
                    {
                        printerWithWiFi.Add(printer);
                    }
                }
            }

            //If printer with the same serial number is connected by USB and network in mixed configuration scenario, return the USB configured printer only
            foreach (AiOPrinter printer in installedPrinters)
            {
                if (printer.ConnectionType == ConnectionType.USB)
                {
                    // The break ends the search at the first match, so each USB printer removes at
                    // most one network entry. Example: network A (SN1), network B (SN2) and USB C
                    // (SN1) leave only B.
                    for (int i = 0; i < printerWithWiFi.Count; i++)
                    {
                        if (printer.SerialNumber == printerWithWiFi[i].SerialNumber)
                        {
                            printerWithWiFi.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
            }

            return printerWithWiFi;
        }

        /// <summary>
        /// True when this PC's host name appears in the printer's mDNS host list, compared after
        /// trimming and lowercasing. False when no SDK is found or SelectPrinter throws (logged as
        /// a warning); an exception from GetMDNSHostList is not caught and reaches the caller.
        /// </summary>
        public static bool PrinterSeeHost(string printerName)
        {
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return false;
            }
            try
            {
                sdk.SelectPrinter(printerName);
            }
            catch(Exception ex)
            {
                LoggerManager.Default.WriteLog(ex.ToString(), LogLevel.Warning, LogCategory.Framework, typeof(PNFUtility));
                return false;
            }

            //if see tell the customer to check his network and then recheck printer status.
            BRADERIA5000HostNameStr[] hosts;
            sdk.GetMDNSHostList(out hosts);

            string hostName = System.Net.Dns.GetHostName();
            foreach (BRADERIA5000HostNameStr oneHost in hosts)
            {
                string oneHostName = oneHost.HostName;
                if (!string.IsNullOrEmpty(oneHostName))
                {
                    oneHostName = oneHostName.Trim();
                    // Example: an entry " OFFICE-PC " is trimmed to "OFFICE-PC" and matches a
                    // local host name of "office-pc".
                    if (oneHostName.ToLower() == hostName.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Restarts the WMI service and then the discovery host service. As admin it restarts them
        /// directly, each in its own try so a failure on the first still lets the second run.
        /// Otherwise it starts the admin helper with both names and waits for it. Every failure is
        /// logged, never thrown.
        /// </summary>
        public static void RestartRelatedServices()
        {
            if (WindowsSecurity.IsAdmin)
            {
                // 10000 milliseconds, i.e. a 10-second timeout passed to each RestartService call.
                TimeSpan span = new TimeSpan(0, 0, 0, 0, 10000);
                try
                {
                    ServiceUtility.RestartService(WMIServiceName, span);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.Warning, typeof(PNFUtility));
                }
                //Restart printer host service to make the printer to be stable
                try
                {
                    ServiceUtility.RestartService(DiscoveryServiceName, span);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.Warning, typeof(PNFUtility));
                }
            }
            else
            {
                // The helper arguments come out as: service Restart "Winmgmt" "X", where X is
                // DiscoveryServiceName; the quotes keep names with spaces as single arguments.
                StringBuilder param = new StringBuilder();
                param.Append("service Restart");
                param.AppendFormat(" \"{0}\"", WMIServiceName);
                param.AppendFormat(" \"{0}\"", DiscoveryServiceName);
                try
                {                    
                    // The helper executable is looked up beside the assembly that defines
                    // InstallWorkflowLauncher, falling back to the application's startup folder
                    // when Location is null.
                    string path = typeof(InstallWorkflowLauncher).Assembly.Location;
                    string basePath = (path != null) ? Path.GetDirectoryName(path) : Application.StartupPath;
                    string adminUtilityPath = Path.Combine(basePath, "Inkjet.AdminUtility.exe");
                    ProcessStartInfo startInfo = new ProcessStartInfo(adminUtilityPath, param.ToString());
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    Process p = Process.Start(startInfo);
                    // Blocks the calling thread until the helper exits, so both restarts have been
                    // attempted before the method returns.
                    p.WaitForExit();
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.Error, typeof(PNFUtility));
                }
            }
        }

        /// <summary>
        /// Asks the printer to ping each of the PC's addresses and returns true as soon as one ping
        /// succeeds. Throws for a null or empty name and returns false when no SDK serves the
        /// printer.
        /// </summary>
        public static bool PingPrinterHost(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new System.ArgumentNullException("printerName", "can not be null or empty.");
            }
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return false;
            }
            sdk.SelectPrinter(printerName);
            return PingHostFromPrinter(sdk);
        }

        /// <summary>
        /// Classifies the PC as Ethernet, Wi-Fi, both or none. It treats one returned address as
        /// loopback and every other address as a connection, counts connected Wi-Fi SSIDs as Wi-Fi
        /// connections and the remainder as Ethernet. ssidList is always assigned, and stays empty
        /// on the early return. Example: 4 addresses give 3 connections; with 1 SSID that leaves 2
        /// Ethernet, so the result is EthernetWiFi.
        /// </summary>
        public static PcNetworkConnectionState GetPcNetworkConnetionState(out IList<string> ssidList)
        {
            PcNetworkConnectionState pncs = PcNetworkConnectionState.None;
            ssidList = new List<string>();

            IList<IPAddress> allIpAddresses = Win32.GetIPAddresses();
            int totalConnectionNum = allIpAddresses.Count - 1;//exclude local host
            // Only a list of exactly one address returns here; an empty list gives -1 and
            // continues to the classification below.
            if (totalConnectionNum == 0)
            {
                LoggerManager.Write("IP account == 0, set PcNetworkConnectionState = None.",
                    LogLevel.Warning, LogCategory.Framework, "PNFUtility.GetPcNetworkConnetionState");
                return pncs;
            }

            IDictionary<string, string> activeWiFiSSIDs = GetWiFiAdapterSsids();
            ssidList = new List<string>(activeWiFiSSIDs.Values);
            int wiFiConnectionNum = ssidList.Count;
            int ethernetConnectionNum = totalConnectionNum - wiFiConnectionNum;

            string strIpAddrDebugInfo = string.Format("TotalConnectionNum = [{0}], WiFiConnectionNum = [{1}], EthernetConnectionNum = [{2}]",
                totalConnectionNum, wiFiConnectionNum, ethernetConnectionNum);
            LoggerManager.Write(strIpAddrDebugInfo, LogLevel.Warning, LogCategory.Application, "PNFUtility.GetPcNetworkConnetionState");

            // Tested from most to least specific: both kinds first, then Ethernet alone, then
            // Wi-Fi alone, else None.
            if (ethernetConnectionNum > 0 && ssidList.Count > 0)
            {
                pncs = PcNetworkConnectionState.EthernetWiFi;
            }
            else if (ethernetConnectionNum > 0)
            {
                pncs = PcNetworkConnectionState.Ethernet;
            }
            else if (ssidList.Count > 0)
            {
                pncs = PcNetworkConnectionState.WiFi;
            }
            else
            {
                pncs = PcNetworkConnectionState.None;
            }
            return pncs;
        }

        /// <summary>
        /// Enumerates the WLAN interfaces and returns the SSID of every connected wifi adapter
        /// </summary>
        /// <returns>a dictionary contains a set of &lt;ADAPTER_NAME&gt;/&lt;SSID&gt;</returns>
        public static IDictionary<string, string> GetWiFiAdapterSsids()
        {
            // Returned empty when interface enumeration throws or reports no interfaces, so
            // callers never receive null.
            Dictionary<string, string> wiFiAdapterSSIDs = new Dictionary<string, string>();

            Win32.WLAN_INTERFACE_INFO_LIST wiiList;
            // The using block disposes the manager on every exit, including both early returns.
            using (HostWifiManager hwm = new HostWifiManager())
            {
                try
                {
                    wiiList = hwm.EnumInterfaces();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Warning, typeof(PNFUtility));
                    return wiFiAdapterSSIDs;
                }
                if (wiiList.dwNumberofItems == 0)
                {
                    return wiFiAdapterSSIDs;
                }

                // One attributes struct is reused for every interface and filled by reference; it
                // is read only after a successful query that also reports the connected state.
                Win32.WLAN_CONNECTION_ATTRIBUTES wca = new Win32.WLAN_CONNECTION_ATTRIBUTES();

                foreach (Win32.WLAN_INTERFACE_INFO wii in wiiList.InterfaceInfo)
                {
                    try
                    {
                        bool queryResult = hwm.GetConnectionAttributes(wii, ref wca);
                        if (queryResult && wca.isState == Win32.WLAN_INTERFACE_STATE.wlan_interface_state_connected)
                        {
                            char[] chAttr = wca.wlanAssociationAttributes.dot11Ssid.ucSSID;
                            // Only the first uSSIDLength characters of the fixed SSID buffer are
                            // used, e.g. a length of 7 takes characters 0 to 6 and ignores the
                            // rest.
                            int SsidLength = (int)wca.wlanAssociationAttributes.dot11Ssid.uSSIDLength;
                            string str = new string(chAttr, 0, SsidLength);
                            // The indexer overwrites rather than throws, so two interfaces with
                            // the same description keep the later SSID; a failure on one interface
                            // is logged and the loop continues with the next.
                            wiFiAdapterSSIDs[wii.strInterfaceDescription] = str;
                        }
                    }
                    catch(Exception ex)
                    {
                        LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.GetPcNetworkConnetionState()");
                    }

                }
            }

            return wiFiAdapterSSIDs;
        }

        /// <summary>
        /// Returns string.Empty when no SDK serves the printer and null when GetWirelessSSID
        /// throws, so callers must test for both; an exception from SelectPrinter is not caught.
        /// </summary>
        public static string GetPrinterSSID(string printerName)
        {
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return string.Empty;
            }
            sdk.SelectPrinter(printerName);
            string ssid;
            try
            {
                sdk.GetWirelessSSID(out ssid);
            }
            catch (Exception)
            {
                ssid = null;
            }

            return ssid;
        }

        /// <summary>
        /// Linear search of the list for the first printer whose serial number equals the given
        /// one. On a match it outputs that printer and returns true; otherwise it returns false and
        /// outputs a new empty NetworkPrinter rather than null.
        /// </summary>
        public static bool IsTroubleshootPrinterFound(List<NetworkPrinter> notConfiguredVelnetoNetworkPrinters, string serialNumber, out NetworkPrinter targetNetworkPrinter)
        {
            //find printer list which is not configured. This list could be Ethernet or Firmware (we broadcast FWID for them)
            bool customerPrinterIsDiscoveredAndNotConfigured = false;
            targetNetworkPrinter = new NetworkPrinter();
            foreach (NetworkPrinter printer in notConfiguredVelnetoNetworkPrinters)
            {
                if (printer.SerialNumber.Equals(serialNumber))
                {
                    targetNetworkPrinter = printer;
                    customerPrinterIsDiscoveredAndNotConfigured = true;
                    break;
                }
            }
            return customerPrinterIsDiscoveredAndNotConfigured;
        }

        /// <summary>
        /// Throws for a null or empty model name; an unknown model gives false instead of an
        /// exception.
        /// </summary>
        public static bool IsPrinterSupportWiFi(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
            {
                throw new ArgumentNullException("modelName");
            }

            Inkjet.Configuration.AiO.ModelMapElement modelElement = ModelConfigurationHelper.GetModelConfiguration(modelName);
            if(modelElement == null)
            {
                return false;
            }
            return modelElement.Wifi;
        }

        /// <summary>
        /// Probes by calling GetWirelessState and SetPing and treats any exception as not
        /// supported; the values they return are not inspected. Throws for a null or empty name and
        /// returns false when no SDK is found or SelectPrinter throws.
        /// </summary>
        public static bool IsPrinterSupportPNF(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new System.ArgumentNullException("printerName", "can not be null or empty.");
            }
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            if (sdk == null)
            {
                return false;
            }
            try
            {
                LoggerManager.Default.WriteLog("PrintName---->>>" + printerName, LogLevel.Warning, LogCategory.Application, typeof(PNFUtility));
                sdk.SelectPrinter(printerName);
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogLevel.Warning, typeof(DiscoveryUtility));
                return false;
            }

            //Wireless
            bool supportWireless = true;
            SPPrinterSDKLib.WirelessStateTypeEnum tempWirelessState;
            try{
                tempWirelessState = SPPrinterSDKLib.WirelessStateTypeEnum.WSTConfigFail;
                sdk.GetWirelessState(ref tempWirelessState);
            }
            catch (Exception)
            {
                LoggerManager.Write(string.Format("Printer [{0}] does not support GetWirelessState, sdk return false.", printerName), LogLevel.Information, LogCategory.Application, "PNFUtility.IsPrinterSupportPNF()");
                supportWireless = false;
            }
            if (!supportWireless)
            {
                return false;
            }

            //Ping
            bool supportPing = true;
            BRADERIA5000IPAddrType pingIP;
            try
            {
                pingIP = new BRADERIA5000IPAddrType();
                pingIP.n1 = 127; pingIP.n2 = 0; pingIP.n3 = 0; pingIP.n4 = 1;
                sdk.SetPing(pingIP, 1);
            }
            catch (Exception)
            {
                LoggerManager.Write(string.Format("Printer [{0}] does not support SetPing, sdk return false.", printerName), LogLevel.Information, LogCategory.Application, "PNFUtility.IsPrinterSupportPNF()");
                supportPing = false;
            }
            if (!supportPing)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the setup utility, found in the install directory under its configured file name,
        /// to the Windows Firewall exceptions. As admin it uses FwManager directly; otherwise it
        /// starts the admin helper with: firewall add "name" "path", without waiting for it. Every
        /// failure is logged as a warning.
        /// </summary>
        public static void AllowSetupUtilityThroughWinFirewall()
        {
            try
            {
                string setuputilityFilename = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                string strPath = Path.Combine(DiscoveryUtility.GetAiOInstallDirectory(), setuputilityFilename);
                string strProgramName = "Velneto.AiO.SetupUtility";
                if (WindowsSecurity.IsAdmin)
                {
                    Evdelix.Utilities.FwManager fm = new Evdelix.Utilities.FwManager();
                    fm.AddApplication(strProgramName, strPath);
                }
                else
                {
                    string path = typeof(PNFUtility).Assembly.Location;
                    // Unlike RestartRelatedServices, an empty Location also falls back to the
                    // startup folder.
                    string basePath = !string.IsNullOrEmpty(path) ? Path.GetDirectoryName(path) : Application.StartupPath;
                    string adminUtilityPath = Path.Combine(basePath, "Inkjet.AdminUtility.exe");
                    string fwParam = string.Format("firewall add \"{0}\" \"{1}\"", strProgramName, strPath);
                    Process.Start(new ProcessStartInfo(adminUtilityPath, fwParam) { WindowStyle = ProcessWindowStyle.Hidden });
                }
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.AllowSetupUtilityThroughWinFirewall");
            }
        }

        /// <summary>
        /// Returns the printers now installed on the system whose names are not in printList,
        /// compared with case-sensitive Equals. Example: printList [A, B] and installed [A, B, C]
        /// give [C]. A null printList gives an empty list.
        /// </summary>
        public static List<string> FindNewInstalledPrinters(List<string> printList)
        {
            List<string> newInstalledPrinters = new List<string>();

            if (printList != null)
            {
                foreach (string installedPrinter in PrinterSettings.InstalledPrinters)
                {
                    // Despite its name the flag is set when the printer is found in the earlier
                    // list, and only printers left with false are added.
                    bool isNewPrinter = false;
                    foreach (string preInstallPrinter in printList)
                    {
                        if (installedPrinter.Equals(preInstallPrinter))
                        {
                            isNewPrinter = true;
                            break;
                        }
                    }

                    if (!isNewPrinter)
                    {
                        newInstalledPrinters.Add(installedPrinter);
                    }
                }
            }
            return newInstalledPrinters;
        }

        /// <summary>
        /// Failures of opening the link are logged as warnings, never thrown.
        /// </summary>
        public static void OpenPNFHelpLink()
        {
            try
            {
                Inkjet.Utilities.WebUtility.OpenURL(PNFHelpURL);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.OpenPNFHelpLink");
            }
        }

        public static void OpenPurchaseUSBCableLink()
        {
            try
            {
                Inkjet.Utilities.WebUtility.OpenURL(USBCablePurchaseURL);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.OpenPurchaseUSBCableLink");
            }
        }

        #region Private methods

        /// <summary>
        /// Reads the printer's address and mask, then returns true if any of the PC's addresses,
        /// Wi-Fi adapters included, falls in the printer's subnet.
        /// </summary>
        private static bool IsSameSubNetMask(IAiOSDK sdk)
        {
            BRADERIA5000IPAddrType printerIPAddress;
            BRADERIA5000IPAddrType printerSubnetMask;

            GetPrinterIPAdd(sdk, out printerIPAddress, out printerSubnetMask);

            IPAddress printerIPAddr = new IPAddress(new byte[] { printerIPAddress.n1, printerIPAddress.n2, printerIPAddress.n3, printerIPAddress.n4 });
            IPAddress printerMask = new IPAddress(new byte[] { printerSubnetMask.n1, printerSubnetMask.n2, printerSubnetMask.n3, printerSubnetMask.n4 });

            IList<IPAddress> hostIpAddrs = Win32.GetIPAddresses();
            bool result = false;
            foreach (IPAddress hostIPAddr in hostIpAddrs)
            {
                if (InternetStatus.IsConnectedToSameNetwork(hostIPAddr, printerIPAddr, printerMask))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Both outputs start as zeroed structs, so every exit leaves them defined. The configured
        /// IP method (auto, DHCP or static) selects which address and mask pair is read. A failure
        /// reading the method, or an exception in either read, leaves both outputs all zero because
        /// they are assigned only after both calls finish.
        /// </summary>
        private static void GetPrinterIPAdd(IAiOSDK sdk, out BRADERIA5000IPAddrType printerIpAddress, out BRADERIA5000IPAddrType printerSubnetMask)
        {
            printerIpAddress = new BRADERIA5000IPAddrType();
            printerSubnetMask = new BRADERIA5000IPAddrType();

            SPPrinterSDKLib.IPMethodTypeEnum ipMethod;
            try
            {
                sdk.GetIPMethod(out ipMethod);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, "PrinterTroubleshooting.Utility.IsSameSubNetMask");
                return;
            }

            try
            {
                // The SDK returns the values as object; starting with boxed empty structs lets the
                // casts below succeed when the method matches no case.
                object tempPrinterIPAddress = new BRADERIA5000IPAddrType();
                object tempPrinterSubnetMask = new BRADERIA5000IPAddrType();
                switch (ipMethod)
                {
                    case SPPrinterSDKLib.IPMethodTypeEnum.IPMethodTypeEnumAuto:
                        sdk.GetAutoIPAddress(out tempPrinterIPAddress);
                        sdk.GetAutoIPSubnetMask(out tempPrinterSubnetMask); break;
                    case SPPrinterSDKLib.IPMethodTypeEnum.IPMethodTypeEnumDHCP:
                        sdk.GetDHCPIPAddress(out tempPrinterIPAddress);
                        sdk.GetDHCPSubnetMask(out tempPrinterSubnetMask); break;
                    case SPPrinterSDKLib.IPMethodTypeEnum.IPMethodTypeEnumStatic:
                        sdk.GetStaticIPAddress(out tempPrinterIPAddress);
                        sdk.GetStaticSubnetMask(out tempPrinterSubnetMask); break;
                }
                printerIpAddress = (BRADERIA5000IPAddrType)tempPrinterIPAddress;
                printerSubnetMask = (BRADERIA5000IPAddrType)tempPrinterSubnetMask;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, "PrinterTroubleshooting.Utility.IsSameSubNetMask");
            }
        }

        /// <summary>
        /// Pings the printer from the PC once, with a 5000 ms timeout, TTL 64, the don't-fragment
        /// flag and the 8-byte ASCII payload "testdata"; true only on IPStatus.Success.
        /// </summary>
        private static bool PingPrinterFromHost(IAiOSDK sdk)
        {
            BRADERIA5000IPAddrType printerIPAddress;
            BRADERIA5000IPAddrType printerSubnetMask;

            GetPrinterIPAdd(sdk, out printerIPAddress, out printerSubnetMask);

            Ping sender = new Ping();
            string printIP = string.Format(IPFormat, printerIPAddress.n1, printerIPAddress.n2, printerIPAddress.n3, printerIPAddress.n4);
            byte[] buffer = Encoding.ASCII.GetBytes("testdata");
            int timeout = 5000;
            PingOptions options = new PingOptions(64, true);
            PingReply reply = sender.Send(printIP, timeout, buffer, options);

            if ((reply != null) && (reply.Status == System.Net.NetworkInformation.IPStatus.Success))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each PC address in turn, asks the printer to ping it twice and reads back its
        /// counters, stopping at the first address with at least one success. Each SDK call is
        /// guarded separately, so one failing call is logged and the loop goes on.
        /// </summary>
        private static bool PingHostFromPrinter(IAiOSDK sdk)
        {
            bool result = false;
            uint pingTimes = 2;
            uint numPingExecuted = 0;
            uint numPingSuccess = 0;

            IList<IPAddress> allIpAddresses = Win32.GetIPAddresses();

            foreach (IPAddress ipAddr in allIpAddresses)
            {
                BRADERIA5000IPAddrType ipType = GetIPAddrType(ipAddr);
                try
                {
                    sdk.SetPing(ipType, pingTimes);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.PingHostFromPrinter");
                }
                try
                {
                    sdk.GetNumOfPingExecuted(out numPingExecuted);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.PingHostFromPrinter");
                }
                try
                {
                    sdk.GetNumOfPingSuccess(out numPingSuccess);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Warning, "PNFUtility.PingHostFromPrinter");
                }

                // A failed counter read keeps the previous value, which is zero, because a
                // positive value would already have ended the loop.
                if (numPingSuccess > 0)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        private static BRADERIA5000IPAddrType GetIPAddrType(IPAddress ipAddress)
        {
            byte[] addrBytes = ipAddress.GetAddressBytes();
            return new BRADERIA5000IPAddrType()
            {
                n1 = addrBytes[0],
                n2 = addrBytes[1],
                n3 = addrBytes[2],
                n4 = addrBytes[3]
            };
        }

        #endregion
    }
}
