/*
 * Starts the setup utility located at TargetDir joined with SetupUtilityRelativePath from the
 * property dictionary, and blocks until it exits. A missing file, or a start that yields no
 * process, is logged and ends Execute early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Extension.Properties;
using Evdelix.Utilities;


namespace Extension
{
    public class LaunchSetupUtilityExe
    {
        private IDictionary<String, Object> properties;
        public IDictionary<String, Object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            String target = Properties[Resources.TargetDir].ToString();
            String relative = Properties[Resources.SetupUtilityRelativePath].ToString();

            String setupUtility = Path.Combine(target, relative);
            if (!File.Exists(setupUtility))
            {
                Logger.WriteError(this, "SetupUtility does not exist in [" + setupUtility + "]");
                return;
            }

            // Process.Start returns null when no new process is started, which is the case checked
            // below.
            Process process = Process.Start(setupUtility);
            if (process == null)
            {
                Logger.WriteError(this, "SetupUtility starts failed.");
                return;
            }
            Logger.WriteInfo(this, "SetupUtility starts successfully.");
            // Waiting keeps this step from finishing while the utility is still open.
            process.WaitForExit();
        }

        public override string ToString()
        {
            return "LaunchSetupUtilityExe";
        }
    }
}
