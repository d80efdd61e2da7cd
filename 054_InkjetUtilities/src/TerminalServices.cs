using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Remote Desktop Services (terminal services) session functions.
    /// </summary>
    public static class TerminalServices
    {
        /// <summary>
        /// One entry of the array WTSEnumerateSessions returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WTS_SESSION_INFO
        {
            public uint SessionId;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pWinStationName;
            /// <summary>
            /// WTS_CONNECTSTATE_CLASS; 0 is WTSActive.
            /// </summary>
            public int State;
        }

        /// <summary>
        /// The session attached to the physical console; 0xFFFFFFFF when none is.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int WTSGetActiveConsoleSessionId();

        /// <summary>
        /// The primary token of the user signed in to the session (needs the service's
        /// SE_TCB_NAME privilege).
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WTSQueryUserToken(int sessionId, out IntPtr phToken);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WTSEnumerateSessions(IntPtr hServer, int reserved, int version,
            ref IntPtr ppSessionInfo, ref int pCount);

        [DllImport("wtsapi32.dll")]
        public static extern void WTSFreeMemory(IntPtr pMemory);

        /// <summary>
        /// True when the process runs at the console, false in a remote desktop session.
        /// </summary>
        public static bool IsRunningLocally()
        {
            return !SystemInformation.TerminalServerSession;
        }
    }
}
