using System;
using System.Runtime.InteropServices;

namespace NetworkPrinterDiscovery.VPNDetection
{
    /// <summary>
    /// One active remote access connection as RasEnumConnectionsA returns it (ANSI layout).
    /// dwSize is set to the marshalled size before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct RASCONN
    {
        public int dwSize;
        public IntPtr hrasconn;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string szEntryName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string szDeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string szDeviceName;
    }
}
