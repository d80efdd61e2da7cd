/*
 * Runs the statistics utility, found at the target directory plus a relative path from Properties,
 * with the StatisticsArgs property as its command line. It waits for the utility to finish and
 * logs its exit code. There is no try/catch, so a missing property or an exception from
 * Process.Start reaches the caller.
 */
using System.Collections.Generic;
using Evdelix.Utilities;
using System.IO;
using Extension.Properties;
using Evdelix.Runtime;
using System.Diagnostics;
using Microsoft.Win32;

namespace Extension
{
    /// <summary>
    /// Upload the statistics data before unregistration
    /// </summary>
    public class UploadStatisticsBeforeUninstall
    {
        #region IExtension Members

        private IDictionary<string, object> _Properties;

        private const string _statisticsArgsName = "StatisticsArgs";

        /// <summary>
        /// Get or set the building extension work properties.
        /// </summary>
        /// <value>Properties collection.</value>
        public IDictionary<string, object> Properties { get => _Properties; set => _Properties = value; }

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            // The keys are resource strings, so Properties must use those resource values as its
            // keys.
            var targetDir = this.Properties[Resources.TargetDir].ToString();
            var relativePath = this.Properties[Resources.StatisticsRelativePath].ToString();

            var filePath = Path.Combine(targetDir, relativePath);
            // Read before the file check, so a missing StatisticsArgs fails even when the utility
            // is absent.
            var args = this.Properties[_statisticsArgsName].ToString();
            if (!File.Exists(filePath))
            {
                Logger.WriteError(this, string.Format("StatisticsUtility does not exist in [{0}]", filePath));
                return;
            }

            // Process.Start can return null when no new process is started, and that case is
            // handled separately.
            var runner = Process.Start(filePath, args);
            if (runner == null)
            {
                Logger.WriteError(this, "StatisticsUtility starts failed.");
                return;
            }

            Logger.WriteInfo(this, "StatisticsUtility starts successfully.");
            // Waits with no timeout, so uninstall continues only after the utility exits.
            runner.WaitForExit();

            // Any non-zero exit code is logged as information only and does not stop the caller.
            if (runner.ExitCode == 0)
            {
                Logger.WriteInfo(this, "StatisticsUtility finishes successfully with Exit Code 0.");
            }
            else
            {
                Logger.WriteInfo(this, string.Format("StatisticsUtility finishes unsuccessfully. Exit Code : {0}", runner.ExitCode));
            }
        }

        #endregion

        /// <summary>
        /// Returns the extension name.
        /// </summary>
        /// <returns>Extension name.</returns>
        public override string ToString()
        {
            return "UploadStatisticsBeforeUninstall";
        }
    }
}
