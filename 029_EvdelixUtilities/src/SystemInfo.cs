using System;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Information about the operating system.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Name of the system and its bitness, for example "Windows_7_X64"; a system the installer
        /// does not know gives "UNKNOWN_X32" or "UNKNOWN_X64".
        /// </summary>
        public string GetOperationSystemInName()
        {
            Version version = Environment.OSVersion.Version;
            string name = "UNKNOWN";
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (version.Major == 5 && version.Minor >= 1)
                {
                    name = "Windows_XP";
                }
                else if (version.Major == 6 && version.Minor == 0)
                {
                    name = "Windows_Vista";
                }
                else if (version.Major == 6 && version.Minor == 1)
                {
                    name = "Windows_7";
                }
            }
            return name + (Environment.Is64BitOperatingSystem ? "_X64" : "_X32");
        }
    }
}
