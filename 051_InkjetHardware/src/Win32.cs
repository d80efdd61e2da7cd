namespace Inkjet.Hardware
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using Inkjet.Configuration.AiO;

    /// <summary>
    /// Spooler, port and network calls of the operating system, with the helpers the hardware
    /// layer builds on them.
    /// </summary>
    public static class Win32
    {
        #region Spooler types

        [Flags]
        public enum PrinterEnumFlags : uint
        {
            PRINTER_ENUM_DEFAULT = 0x00000001,
            PRINTER_ENUM_LOCAL = 0x00000002,
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
            PRINTER_ENUM_NAME = 0x00000008,
            PRINTER_ENUM_REMOTE = 0x00000010,
            PRINTER_ENUM_SHARED = 0x00000020,
            PRINTER_ENUM_NETWORK = 0x00000040
        }

        [Flags]
        public enum PortType : uint
        {
            Write = 0x1,
            Read = 0x2,
            Redirected = 0x4,
            NetAttached = 0x8
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PRINTER_INFO_2
        {
            public string pServerName;
            public string pPrinterName;
            public string pShareName;
            public string pPortName;
            public string pDriverName;
            public string pComment;
            public string pLocation;
            public IntPtr pDevMode;
            public string pSepFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PORT_INFO_2
        {
            public string pPortName;
            public string pMonitorName;
            public string pDescription;
            public PortType fPortType;
            public uint Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PRINTER_DEFAULTS
        {
            public int pDatatype;
            public int pDevMode;
            public int DesiredAccess;
        }

        /// <summary>
        /// The configuration of a standard TCP/IP port as the port monitor gives it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PORT_DATA_1
        {
            /// <summary>
            /// The by-value string sizes are counts of UTF-16 characters because of
            /// CharSet.Unicode. Reserved2 keeps the fields after it at their native offsets;
            /// Marshal.SizeOf of this layout is the buffer size passed to XcvData.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string PortName;
            public uint Version;
            public uint Protocol;
            public uint Size;
            public uint Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string HostAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string SNMPCommunity;
            public uint DoubleSpool;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string Queue;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IPAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 540)]
            public byte[] Reserved2;
            public uint PortNumber;
            public uint SNMPEnabled;
            public uint SNMPDevIndex;
        }

        private const int PRINTER_ACCESS_USE = 0x00000008;
        private const int PRINTER_ALL_ACCESS = 0x000F000C;
        private const int SERVER_ACCESS_ADMINISTER = 0x00000001;

        #endregion

        #region Native calls

        [DllImport("winspool.drv", EntryPoint = "EnumPrintersW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool EnumPrintersNative(PrinterEnumFlags flags, string name, uint level, IntPtr pPrinterEnum, uint cbBuf, out uint pcbNeeded, out uint pcReturned);

        [DllImport("winspool.drv", EntryPoint = "EnumPortsW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool EnumPorts(string pName, uint level, IntPtr pPorts, uint cbBuf, out uint pcbNeeded, out uint pcReturned);

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool OpenPrinter(string pPrinterName, ref IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "GetPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetPrinter(IntPtr hPrinter, uint level, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        [DllImport("winspool.drv", EntryPoint = "GetPrinterDataW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetPrinterData(IntPtr hPrinter, string pValueName, out uint pType, byte[] pData, uint nSize, out uint pcbNeeded);

        [DllImport("winspool.drv", EntryPoint = "GetDefaultPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref uint pcchBuffer);

        [DllImport("winspool.drv", EntryPoint = "DeletePrinter", SetLastError = true)]
        private static extern bool DeletePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "XcvDataW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool XcvData(IntPtr hXcv, string pszDataName, IntPtr pInputData, uint cbInputData, IntPtr pOutputData, uint cbOutputData, out uint pcbOutputNeeded, out uint pdwStatus);

        [DllImport("newdev.dll", EntryPoint = "UpdateDriverForPlugAndPlayDevicesW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool UpdateDriverForPlugAndPlayDevices(IntPtr hwndParent, string hardwareId, string fullInfPath, uint installFlags, out bool bRebootRequired);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeLibrary(int hModule);

        public static int GetLastError()
        {
            // This reads the error saved by imports declared with SetLastError = true and means
            // something only right after such a call.
            return Marshal.GetLastWin32Error();
        }

        #endregion

        #region Printers

        /// <summary>
        /// Lists the printers; with onlyVelnetoPrinters set, only those whose driver is in the
        /// model configuration.
        /// </summary>
        public static List<PRINTER_INFO_2> EnumPrinters(PrinterEnumFlags flags, bool onlyVelnetoPrinters)
        {
            List<PRINTER_INFO_2> printers = new List<PRINTER_INFO_2>();
            uint needed, returned;
            // This sizing call has no buffer, so it fails by design; only the byte count it
            // returns is used. A count of 0 means there are no printers.
            EnumPrintersNative(flags, null, 2, IntPtr.Zero, 0, out needed, out returned);
            if (needed == 0)
            {
                return printers;
            }

            IntPtr buffer = Marshal.AllocHGlobal((int)needed);
            try
            {
                if (!EnumPrintersNative(flags, null, 2, buffer, needed, out needed, out returned))
                {
                    // The printer list can grow between the sizing call and this one; a buffer
                    // that is then too small ends up here as a Win32Exception.
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                int size = Marshal.SizeOf(typeof(PRINTER_INFO_2));
                for (int i = 0; i < returned; i++)
                {
                    // The structs lie back to back at the start of the buffer. Their strings point
                    // into the same buffer, so every struct is read before the buffer is freed.
                    PRINTER_INFO_2 info = (PRINTER_INFO_2)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(PRINTER_INFO_2));
                    // With the filter off every printer is kept. With it on, a printer is kept
                    // only when its driver name maps to a model configuration.
                    if (!onlyVelnetoPrinters || ModelConfigurationHelper.GetModelConfigurationByDriverName(info.pDriverName) != null)
                    {
                        printers.Add(info);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return printers;
        }

        /// <summary>
        /// Throws when no default printer is set.
        /// </summary>
        public static string GetDefaultPrinter()
        {
            uint size = 0;
            // Asked with no buffer, the call reports the needed length in characters. A size of 0
            // short-circuits the check below, so the second call is never made.
            GetDefaultPrinter(null, ref size);
            StringBuilder name = new StringBuilder((int)size + 1);
            if (size == 0 || !GetDefaultPrinter(name, ref size))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(), "No default printer");
            }
            return name.ToString();
        }

        public static PRINTER_INFO_2 GetPrinterInfo(string printerName)
        {
            IntPtr hPrinter = IntPtr.Zero;
            PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
            // Use access is enough to read level 2 information and does not need administrator
            // rights.
            defaults.DesiredAccess = PRINTER_ACCESS_USE;
            if (!OpenPrinter(printerName, ref hPrinter, ref defaults))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(), "OpenPrinter " + printerName);
            }

            try
            {
                uint needed;
                GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needed);
                IntPtr buffer = Marshal.AllocHGlobal((int)needed);
                try
                {
                    if (!GetPrinter(hPrinter, 2, buffer, needed, out needed))
                    {
                        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(), "GetPrinter " + printerName);
                    }
                    return (PRINTER_INFO_2)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_2));
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            finally
            {
                // Closed in finally, so the handle is released even when GetPrinter throws.
                ClosePrinter(hPrinter);
            }
        }

        public static bool DeletePrinter(string printerName)
        {
            IntPtr hPrinter = IntPtr.Zero;
            PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
            // Deleting needs full access. When the open fails, for example without rights, the
            // method returns false instead of throwing.
            defaults.DesiredAccess = PRINTER_ALL_ACCESS;
            if (!OpenPrinter(printerName, ref hPrinter, ref defaults))
            {
                return false;
            }

            try
            {
                return DeletePrinter(hPrinter);
            }
            finally
            {
                ClosePrinter(hPrinter);
            }
        }

        /// <summary>
        /// The printer's status as its SDK reports it, or null when no SDK controls the printer
        /// or the printer does not answer.
        /// </summary>
        public static IPrinterStatus GetPrinterStatus(string printerName)
        {
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            // A null result covers both cases: no SDK claims the printer, or the SDK cannot select
            // it.
            if (sdk == null || !sdk.SelectPrinter(printerName))
            {
                return null;
            }

            IPrinterStatus status;
            if (!sdk.GetStatus(out status, ComSDK.TimeOut))
            {
                return null;
            }
            return status;
        }

        public static ConnectionStatus GetConnectionStatus(IPrinterStatus printerStatus)
        {
            if (printerStatus == null)
            {
                return ConnectionStatus.NotAvailable;
            }

            // Unknown and not-responding states count as Offline, and only Idle counts as stable.
            // Every other state is reported as Online.
            switch ((BRADERIA5000StatesEnum)printerStatus.State)
            {
                case BRADERIA5000StatesEnum.kBRADERIA5000_StateUnknown:
                case BRADERIA5000StatesEnum.kBRADERIA5000_StateNotResponding:
                    return ConnectionStatus.Offline;
                case BRADERIA5000StatesEnum.kBRADERIA5000_StateIdle:
                    return ConnectionStatus.OnlineStable;
                default:
                    return ConnectionStatus.Online;
            }
        }

        public static ConnectionType GetPrinterConnectionType(string printerName)
        {
            PRINTER_INFO_2 info = GetPrinterInfo(printerName);
            PORT_INFO_2 port;
            // A port missing from the table, or one without the NetAttached flag, is reported as
            // USB, so every non-network port counts as USB.
            if (GetPortsDictionary().TryGetValue(info.pPortName, out port) && (port.fPortType & PortType.NetAttached) != 0)
            {
                return ConnectionType.Network;
            }
            return ConnectionType.USB;
        }

        #endregion

        #region Ports

        public static Dictionary<string, PORT_INFO_2> GetPortsDictionary()
        {
            // Keys ignore case so a queue's port name finds its port whatever its case. When a
            // name repeats, the later entry replaces the earlier one.
            Dictionary<string, PORT_INFO_2> ports = new Dictionary<string, PORT_INFO_2>(StringComparer.OrdinalIgnoreCase);
            uint needed, returned;
            EnumPorts(null, 2, IntPtr.Zero, 0, out needed, out returned);
            if (needed == 0)
            {
                return ports;
            }

            IntPtr buffer = Marshal.AllocHGlobal((int)needed);
            try
            {
                // Unlike EnumPrinters, a failing second call gives an empty table instead of
                // throwing.
                if (EnumPorts(null, 2, buffer, needed, out needed, out returned))
                {
                    int size = Marshal.SizeOf(typeof(PORT_INFO_2));
                    for (int i = 0; i < returned; i++)
                    {
                        PORT_INFO_2 port = (PORT_INFO_2)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(PORT_INFO_2));
                        ports[port.pPortName] = port;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return ports;
        }

        /// <summary>
        /// The TCP/IP configuration of the printer's port, asked of the port monitor.
        /// </summary>
        public static PORT_DATA_1 GetPortData(PRINTER_INFO_2 printerInfo)
        {
            IntPtr hXcv = IntPtr.Zero;
            PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
            defaults.DesiredAccess = SERVER_ACCESS_ADMINISTER;
            // ",XcvPort " followed by a port name opens the port monitor's data channel for that
            // port rather than a printer queue. XcvData needs this handle, and it needs administer
            // access.
            if (!OpenPrinter(",XcvPort " + printerInfo.pPortName, ref hXcv, ref defaults))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(), "XcvPort " + printerInfo.pPortName);
            }

            int size = Marshal.SizeOf(typeof(PORT_DATA_1));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                uint needed, status;
                // Only ports whose monitor answers GetConfigInfo with a PORT_DATA_1 get past here.
                // Ports of other monitors throw, and the catch in IsPrinterInstalled depends on
                // that to skip them.
                if (!XcvData(hXcv, "GetConfigInfo", IntPtr.Zero, 0, buffer, (uint)size, out needed, out status) || status != 0)
                {
                    throw new System.ComponentModel.Win32Exception((int)status, "GetConfigInfo " + printerInfo.pPortName);
                }
                return (PORT_DATA_1)Marshal.PtrToStructure(buffer, typeof(PORT_DATA_1));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                // The Xcv handle is released in the same finally as the buffer, so both are freed
                // on success and on throw.
                ClosePrinter(hXcv);
            }
        }

        /// <summary>
        /// True when a printer queue prints to a TCP/IP port with this host name or IP address.
        /// </summary>
        public static bool IsPrinterInstalled(string hostName, string ipAddress)
        {
            foreach (PRINTER_INFO_2 info in EnumPrinters(PrinterEnumFlags.PRINTER_ENUM_LOCAL, true))
            {
                try
                {
                    PORT_DATA_1 port = GetPortData(info);
                    // Host names match without regard to case; IP addresses match as exact text.
                    // An IP is also tried against HostAddress because a port's host can be given
                    // as an address. An empty argument never matches.
                    if ((!string.IsNullOrEmpty(hostName) && string.Equals(port.HostAddress, hostName, StringComparison.OrdinalIgnoreCase)) ||
                        (!string.IsNullOrEmpty(ipAddress) && (port.IPAddress == ipAddress || port.HostAddress == ipAddress)))
                    {
                        return true;
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // not a TCP/IP port
                }
            }
            return false;
        }

        /// <summary>
        /// With byPortName set, the name is the port the queue was created on (as AddNetPort
        /// named it) rather than the port's host.
        /// </summary>
        public static bool IsPrinterInstalled(string name, string ipAddress, bool byPortName)
        {
            if (!byPortName)
            {
                return IsPrinterInstalled(name, ipAddress);
            }

            foreach (PRINTER_INFO_2 info in EnumPrinters(PrinterEnumFlags.PRINTER_ENUM_LOCAL, true))
            {
                // When no queue's port name matches, the search falls back to matching by host and
                // IP.
                if (string.Equals(info.pPortName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return IsPrinterInstalled(name, ipAddress);
        }

        public static bool IsPrinterInstalled(NetworkPrinter networkPrinter)
        {
            // InetName is tried only when it is set, and only after the host name finds nothing.
            return IsPrinterInstalled(networkPrinter.HostName, networkPrinter.IPAddress) ||
                (!string.IsNullOrEmpty(networkPrinter.InetName) && IsPrinterInstalled(networkPrinter.InetName, networkPrinter.IPAddress));
        }

        /// <summary>
        /// Installs the WIA (scanner) driver for a network device's hardware ID from the INF.
        /// </summary>
        public static bool InstallWiaNetworkDriver(string hardwareId, string infFile, out bool rebootRequired)
        {
            // The force flag installs the driver from the INF even when the device's current
            // driver matches at least as well.
            const uint INSTALLFLAG_FORCE = 0x00000001;
            return UpdateDriverForPlugAndPlayDevices(IntPtr.Zero, hardwareId, infFile, INSTALLFLAG_FORCE, out rebootRequired);
        }

        #endregion

        #region Network

        public static bool HasTcpConnections()
        {
            // The list always holds the loopback entry, so a count above 1 means at least one
            // adapter that is up has an IPv4 address.
            return GetIPAddresses().Count > 1;
        }

        /// <summary>
        /// The IPv4 address table: loopback, then the address of each adapter that is up (callers
        /// count one address as the local host).
        /// </summary>
        public static IList<IPAddress> GetIPAddresses()
        {
            List<IPAddress> addresses = new List<IPAddress>();
            addresses.Add(IPAddress.Loopback);
            addresses.AddRange(GetAdapterIPAddresses().Values);
            return addresses;
        }

        /// <summary>
        /// Adapter description to its first IPv4 address, for the adapters that are up.
        /// </summary>
        public static IDictionary<string, IPAddress> GetAdapterIPAddresses()
        {
            Dictionary<string, IPAddress> addresses = new Dictionary<string, IPAddress>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Loopback adapters are skipped because GetIPAddresses adds the loopback address
                // itself.
                if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                {
                    // Only the first IPv4 address of each adapter is kept. Of two adapters with
                    // the same description, only the first is kept.
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork && !addresses.ContainsKey(adapter.Description))
                    {
                        addresses.Add(adapter.Description, address.Address);
                    }
                }
            }
            return addresses;
        }

        /// <summary>
        /// The printer's IP address for the IP method it is set to.
        /// </summary>
        public static void GetPrinterIPAdd(IAiOSDK sdk, out BRADERIA5000IPAddrType printerIPAdd)
        {
            SPPrinterSDKLib.IPMethodTypeEnum method;
            object address;
            sdk.GetIPMethod(out method);
            switch (method)
            {
                case SPPrinterSDKLib.IPMethodTypeEnum.ekIM_AutoIP:
                    sdk.GetAutoIPAddress(out address);
                    break;
                case SPPrinterSDKLib.IPMethodTypeEnum.ekIM_DHCP:
                    sdk.GetDHCPIPAddress(out address);
                    break;
                // Any method other than AutoIP or DHCP reads the static address.
                default:
                    sdk.GetStaticIPAddress(out address);
                    break;
            }
            // The SDK hands the address back as an object; this cast throws InvalidCastException
            // when the object is of another type.
            printerIPAdd = (BRADERIA5000IPAddrType)address;
        }

        #endregion

        #region Wireless LAN

        public enum WLAN_INTERFACE_STATE
        {
            wlan_interface_state_not_ready = 0,
            wlan_interface_state_connected = 1,
            wlan_interface_state_ad_hoc_network_formed = 2,
            wlan_interface_state_disconnecting = 3,
            wlan_interface_state_disconnected = 4,
            wlan_interface_state_associating = 5,
            wlan_interface_state_discovering = 6,
            wlan_interface_state_authenticating = 7
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strInterfaceDescription;
            public WLAN_INTERFACE_STATE isState;
        }

        /// <summary>
        /// The interface list wlanapi hands out: a count, the current index, then the entries.
        /// </summary>
        public struct WLAN_INTERFACE_INFO_LIST
        {
            public int dwNumberofItems;
            public int dwIndex;
            public WLAN_INTERFACE_INFO[] InterfaceInfo;

            public WLAN_INTERFACE_INFO_LIST(IntPtr list)
            {
                // The native list is two 4-byte ints followed by the entries at offset 8. Each
                // entry is 532 bytes (16 for the Guid, 256 UTF-16 characters = 512, and 4 for the
                // state), so entry 1 starts at offset 540.
                dwNumberofItems = Marshal.ReadInt32(list, 0);
                dwIndex = Marshal.ReadInt32(list, 4);
                InterfaceInfo = new WLAN_INTERFACE_INFO[dwNumberofItems];
                int size = Marshal.SizeOf(typeof(WLAN_INTERFACE_INFO));
                for (int i = 0; i < dwNumberofItems; i++)
                {
                    InterfaceInfo[i] = (WLAN_INTERFACE_INFO)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8 + i * size), typeof(WLAN_INTERFACE_INFO));
                }
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DOT11_SSID
        {
            /// <summary>
            /// Only the first uSSIDLength characters of ucSSID are used; the array carries no
            /// terminator.
            /// </summary>
            public uint uSSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] ucSSID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_ASSOCIATION_ATTRIBUTES
        {
            public DOT11_SSID dot11Ssid;
            public int dot11BssType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dot11Bssid;
            public int dot11PhyType;
            public uint uDot11PhyIndex;
            public uint wlanSignalQuality;
            public uint ulRxRate;
            public uint ulTxRate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_SECURITY_ATTRIBUTES
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool bSecurityEnabled;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bOneXEnabled;
            public int dot11AuthAlgorithm;
            public int dot11CipherAlgorithm;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_CONNECTION_ATTRIBUTES
        {
            public WLAN_INTERFACE_STATE isState;
            public int wlanConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strProfileName;
            public WLAN_ASSOCIATION_ATTRIBUTES wlanAssociationAttributes;
            public WLAN_SECURITY_ATTRIBUTES wlanSecurityAttributes;
        }

        #endregion

        /// <summary>
        /// Starts a program in the signed-in user's session.
        /// </summary>
        public static class Win32API
        {
            public static bool CreateProcessAsUser(string applicationPath, string workingDirectory, string arguments, out StringBuilder errorMessage)
            {
                errorMessage = new StringBuilder();
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(applicationPath, arguments);
                    startInfo.WorkingDirectory = workingDirectory;
                    // With UseShellExecute off, applicationPath is started as an executable
                    // directly, and WorkingDirectory becomes the child's current directory. Any
                    // failure to start is returned as false with the exception message.
                    startInfo.UseShellExecute = false;
                    Process.Start(startInfo);
                    return true;
                }
                catch (Exception ex)
                {
                    errorMessage.Append(ex.Message);
                    return false;
                }
            }
        }
    }
}
