using System;
using System.Runtime.InteropServices;
using Inkjet.Hardware;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// This computer's wireless LAN interfaces and their connections, through the WLAN API.
    /// </summary>
    public class HostWifiManager : IDisposable
    {
        private const uint WLAN_CLIENT_VERSION_VISTA = 2;
        private const int wlan_intf_opcode_current_connection = 7;

        [DllImport("wlanapi.dll")]
        private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, int OpCode, IntPtr pReserved, out uint pdwDataSize, out IntPtr ppData, IntPtr pWlanOpcodeValueType);

        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanGetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved, out IntPtr pstrProfileXml, ref uint pdwFlags, out uint pdwGrantedAccess);

        private const uint WLAN_PROFILE_GET_PLAINTEXT_KEY = 4;

        private IntPtr m_Handle;

        public HostWifiManager()
        {
            uint version;
            uint result = WlanOpenHandle(WLAN_CLIENT_VERSION_VISTA, IntPtr.Zero, out version, out m_Handle);
            if (result != 0)
            {
                throw new System.ComponentModel.Win32Exception((int)result);
            }
        }

        /// <summary>
        /// True when this computer has the WLAN service to ask.
        /// </summary>
        public static bool FunctionAvailable
        {
            get
            {
                try
                {
                    using (new HostWifiManager())
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public Win32.WLAN_INTERFACE_INFO_LIST EnumInterfaces()
        {
            IntPtr list;
            uint result = WlanEnumInterfaces(m_Handle, IntPtr.Zero, out list);
            if (result != 0)
            {
                throw new System.ComponentModel.Win32Exception((int)result);
            }
            try
            {
                return new Win32.WLAN_INTERFACE_INFO_LIST(list);
            }
            finally
            {
                WlanFreeMemory(list);
            }
        }

        /// <summary>
        /// The current connection of the interface; false when it has none.
        /// </summary>
        public bool GetConnectionAttributes(Win32.WLAN_INTERFACE_INFO interfaceInfo, ref Win32.WLAN_CONNECTION_ATTRIBUTES attributes)
        {
            Guid interfaceGuid = interfaceInfo.InterfaceGuid;
            uint size;
            IntPtr data;
            if (WlanQueryInterface(m_Handle, ref interfaceGuid, wlan_intf_opcode_current_connection, IntPtr.Zero, out size, out data, IntPtr.Zero) != 0)
            {
                return false;
            }
            try
            {
                attributes = (Win32.WLAN_CONNECTION_ATTRIBUTES)Marshal.PtrToStructure(data, typeof(Win32.WLAN_CONNECTION_ATTRIBUTES));
                return true;
            }
            finally
            {
                WlanFreeMemory(data);
            }
        }

        /// <summary>
        /// The stored profile of the interface's network, its key in plain text.
        /// </summary>
        public string GetProfileXml(Win32.WLAN_INTERFACE_INFO interfaceInfo, string profileName)
        {
            Guid interfaceGuid = interfaceInfo.InterfaceGuid;
            uint flags = WLAN_PROFILE_GET_PLAINTEXT_KEY;
            uint access;
            IntPtr xml;
            uint result = WlanGetProfile(m_Handle, ref interfaceGuid, profileName, IntPtr.Zero, out xml, ref flags, out access);
            if (result != 0)
            {
                throw new System.ComponentModel.Win32Exception((int)result);
            }
            try
            {
                return Marshal.PtrToStringUni(xml);
            }
            finally
            {
                WlanFreeMemory(xml);
            }
        }

        public void Dispose()
        {
            if (m_Handle != IntPtr.Zero)
            {
                WlanCloseHandle(m_Handle, IntPtr.Zero);
                m_Handle = IntPtr.Zero;
            }
        }
    }
}
