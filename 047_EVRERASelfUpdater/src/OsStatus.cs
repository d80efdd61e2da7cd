/*
 * Treats the system as 64-bit exactly when the ProgramFiles(x86) environment variable is set.
 */
namespace EVRERASelfUpdater
{
    using System;

    public class OsStatus
    {
        public static bool IsOs64Bit()
        {
            string val = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            return (val != null);
        }

    }
}
