using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
    /// <summary>
    /// OperatingSystemUtility.
    /// </summary>
    public static class OperatingSystemUtility
    {
        /// <summary>
        /// Win32 KERNEL32 API
        /// </summary>
        /// <param name="osvi"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);

        /// <summary>
        /// OSVERSIONINFOEX
        /// </summary>
        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// dwOSVersionInfoSize
            /// </summary>
            public Int32 dwOSVersionInfoSize;

            /// <summary>
            /// dwMajorVersion
            /// </summary>
            public readonly Int32 dwMajorVersion;

            /// <summary>
            /// dwMinorVersion
            /// </summary>
            public readonly Int32 dwMinorVersion;

            /// <summary>
            /// dwBuildNumber
            /// </summary>
            public readonly Int32 dwBuildNumber;

            /// <summary>
            /// dwPlatformId
            /// </summary>
            public readonly Int32 dwPlatformId;

            /// <summary>
            /// szCSDVersion
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public readonly string szCSDVersion;

            /// <summary>
            /// wServicePackMajor
            /// </summary>
            public readonly UInt16 wServicePackMajor;

            /// <summary>
            /// wServicePackMinor
            /// </summary>
            public readonly UInt16 wServicePackMinor;

            /// <summary>
            /// wSuiteMask
            /// </summary>
            public readonly UInt16 wSuiteMask;

            /// <summary>
            /// wProductType
            /// </summary>
            public readonly byte wProductType;

            /// <summary>
            /// wReserved
            /// </summary>
            public readonly byte wReserved;
        }

        /// <summary>
        /// Check whether current system is Xp System
        /// </summary>
        /// <value><c>true</c> if this instance is xp; otherwise, <c>false</c>.</value>
        public static bool IsXp
        {
            get
            {
                Version osVersion = Environment.OSVersion.Version;

                // Version 5.1 is matched exactly, so 5.2 is not counted.
                return (osVersion.Major == 5 && osVersion.Minor == 1);
            } 
        }


        /// <summary>
        /// Check whether current system is Vista or Later.
        /// </summary>
        /// <value><c>true</c> if this instance is Vista; otherwise, <c>false</c>.</value>
        public static bool IsVistaOrLater
        {
            get
            {
                // Every major version 6 or higher counts.
                return Environment.OSVersion.Version.Major >= 6;
            }
        }

        /// <summary>
        /// Get service pack version.
        /// </summary>
        /// <value>The service pack version.</value>
        public static Version ServicePackVersion
        {
            get
            {
                OSVERSIONINFOEX osInfo;
                osInfo = new OSVERSIONINFOEX();
                // GetVersionEx reads this size field to tell which structure layout it was given,
                // so it must be set before the call.
                osInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                // The return value is not checked; on failure the zero-initialised fields give
                // version 0.0.
                GetVersionEx(ref osInfo);

                return new Version(osInfo.wServicePackMajor, osInfo.wServicePackMinor);
            }
        }

        /// <summary>
        /// Check whether the current system is Vista/win7 x64 OS
        /// </summary>
        public static bool Is64Bit
        {
            get
            {
                bool is64 = false;

                // The PROCESSOR_ARCHITECTURE environment variable is used to check for x64 OS.
                string processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

                Trace.WriteLine("[PROCESSOR_ARCHITECTURE] is " + processorArchitecture);
                
                // A 32 bit process on a 64 bit OS sees x86 here, and the real architecture is in
                // PROCESSOR_ARCHITEW6432.
                if ("x86".Equals(processorArchitecture))
                {
                    processorArchitecture = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

                    Trace.WriteLine("[PROCESSOR_ARCHITEW6432] is " + processorArchitecture);

                    // Only AMD64 counts as 64 bit; other architectures, such as IA64, give false.
                    if ("AMD64".Equals(processorArchitecture))
                    {
                        is64 = true;
                    }
                }
                else if ("AMD64".Equals(processorArchitecture))
                {
                    is64 = true;
                }

                return is64;
            }
        }

        /// <summary>
        /// Is hot fix installed.
        /// </summary>
        /// <param name="hotfixId">The hotfix id.</param>
        /// <returns>true: if hotFix Id is installed. false: not installed</returns>
        public static bool IsHotFixInstalled(string hotfixId)
        {
            if (string.IsNullOrEmpty(hotfixId))
            {
                throw new ArgumentException("hotfixId can not be null or empty.", "hotfixId");
            }

            try
            {
                // Backslashes and quotes are escaped because the id is placed inside a
                // double-quoted WQL string literal.
                string escapedId = hotfixId.ToUpper().Replace("\\", "\\\\").Replace("\"", "\\\"");
                string sql = string.Format("SELECT * FROM Win32_QuickFixEngineering WHERE HotFixID=\"{0}\"", escapedId);
                ObjectQuery query = new ObjectQuery(sql);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection objects = searcher.Get();
                // Any WMI failure is logged and treated as not installed.
                return objects.Count != 0;
            }
            catch(Exception e)
            {
                LoggerManager.Write(e, 3, typeof(OperationTimeUtility));
            }

            return false;
        }
    }
}
