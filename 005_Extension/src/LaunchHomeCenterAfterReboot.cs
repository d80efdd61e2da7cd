/*
 * Registers the HomeCenter executable in the current user's RunOnce key so that Windows launches
 * it once at that user's next logon. The file path is built from the target directory and a
 * relative path read from Properties, under keys named by resource strings. If the file is
 * missing, an error is logged and nothing is written.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using System.IO;
using Microsoft.Win32;
using Extension.Properties;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Starts HomeCenter after reboot 
    /// </summary>
    public class LaunchHomeCenterAfterReboot
    {
        #region IExtension

        private IDictionary<string, object> _Properties;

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
            // The dictionary keys are themselves resource strings, and these lookups sit outside
            // the try block, so a missing entry is not caught here.
            var targetDir = this.Properties[Resources.TargetDir].ToString();
            var relativePath = this.Properties[Resources.HomeCenterRelativePath].ToString();
            var filePath = Path.Combine(targetDir, relativePath);
            if (!File.Exists(filePath))
            {
                Logger.WriteError(this, string.Format("HomeCenter does not exist in [{0}]", filePath));
                return;
            }

            RegistryKey runOnceKey = null;
            try
            {
                // Opens the RunOnce key or creates it if absent, with write access.
                runOnceKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
                if (runOnceKey == null)
                {
                    Logger.WriteError(this, "Cannot open RunOnce registry key!");
                    return;
                }

                // Quoting keeps a path with spaces as one command, for example "\"C:\Program
                // Files\X\hc.exe\"". Writing the same value name again replaces any earlier entry.
                runOnceKey.SetValue("QuavilorPrintManager", "\"" + filePath + "\"", RegistryValueKind.String);

                Logger.WriteInfo(this, "HomeCenter has been written into registry RunOnce...");
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
			finally
			{
				// Runs on every path, including the early return and after an exception.
				if(runOnceKey!=null) runOnceKey.Close();
			}
        }
        #endregion

        /// <summary>
        /// Returns the extension name.
        /// </summary>
        /// <returns>Extension name.</returns>
        public override string ToString()
        {
            return "LaunchHomeCenterAfterReboot";
        }
    }
}
