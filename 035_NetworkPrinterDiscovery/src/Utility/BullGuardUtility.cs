using System.Diagnostics;

namespace NetworkPrinterDiscovery.Utility
{
    /// <summary>
    /// Finds the BullGuard security suite, whose firewall blocks the printer search, and opens it
    /// so the user can allow the utility.
    /// </summary>
    public static class BullGuardUtility
    {
        private const string BullGuardProcessName = "BullGuard";

        /// <summary>
        /// True while the suite's program runs.
        /// </summary>
        public static bool IsBullGuardDetected()
        {
            return Process.GetProcessesByName(BullGuardProcessName).Length > 0;
        }

        /// <summary>
        /// Starts the running suite's program again, which brings its window up.
        /// </summary>
        public static void OpenBullGuard()
        {
            foreach (Process process in Process.GetProcessesByName(BullGuardProcessName))
            {
                Process.Start(process.MainModule.FileName);
                return;
            }
        }
    }
}
