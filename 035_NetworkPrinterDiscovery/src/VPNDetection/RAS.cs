/*
 * Declares P/Invoke entry points into rasapi32.dll to list active remote access connections and
 * read a connection's status.
 */
using System;
using System.Runtime.InteropServices;

namespace NetworkPrinterDiscovery.VPNDetection
{
    public class RAS
    {
 
        //-- The C# equivalent of the Win32 API ------------------------
        [DllImport("Rasapi32.dll", EntryPoint = "RasEnumConnectionsA", SetLastError = true)]
        internal static extern int RasEnumConnections(ref RASCONN lprasconn, ref int lpcb, ref int lpcConnections);
 
        /// <summary>
        /// Returns 0 on success after filling the caller's RASCONNSTATUS for the given connection
        /// handle.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasGetConnectStatus(IntPtr hrasconn, ref RASCONNSTATUS lprasconnstatus);

    }
}
