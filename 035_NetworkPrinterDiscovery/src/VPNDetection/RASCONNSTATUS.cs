/*
 * Mirrors the Win32 RASCONNSTATUS layout for P/Invoke, so the field order and the fixed 17- and
 * 129-character string buffers must match.
 */
using System;
using System.Runtime.InteropServices;

namespace NetworkPrinterDiscovery.VPNDetection
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct RASCONNSTATUS
    {
        /// <summary>
        /// Callers set this to the marshalled struct size before the native call.
        /// </summary>
        public int dwSize;
        public int rasconnstate;
        public int dwError;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string szDeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string szDeviceName;
    }
}
