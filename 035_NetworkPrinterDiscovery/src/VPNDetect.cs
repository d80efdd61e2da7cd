using System;
using System.Runtime.InteropServices;
using NetworkPrinterDiscovery.VPNDetection;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Tells whether the computer has a connected VPN (remote access) connection.
    /// </summary>
    public static class VPNDetect
    {
        private const string VpnDeviceType = "vpn";

        public static bool IsVPNConnected()
        {
            RASCONN connection = new RASCONN();
            connection.dwSize = Marshal.SizeOf(typeof(RASCONN));
            int size = connection.dwSize;
            int count = 0;
            // One connection is enough to tell; a larger count only makes the call report
            // ERROR_BUFFER_TOO_SMALL, and the first entry is still filled.
            RAS.RasEnumConnections(ref connection, ref size, ref count);
            if (count == 0)
            {
                return false;
            }

            RASCONNSTATUS status = new RASCONNSTATUS();
            status.dwSize = Marshal.SizeOf(typeof(RASCONNSTATUS));
            return RAS.RasGetConnectStatus(connection.hrasconn, ref status) == 0 &&
                string.Equals(status.szDeviceType, VpnDeviceType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
