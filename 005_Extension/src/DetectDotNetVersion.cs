/*
 * Sets the IsWPFSupported property to 1 or 0 depending on whether the v3.0 subkey exists under the
 * framework setup path in HKLM. Only the key's presence is tested, and no version value is read.
 * If an exception occurs, it is logged and the property is left unset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Evdelix.Runtime;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Description of DetectDotNet.
    /// </summary>
    public class DetectDotNetVersion
    {
        private string DotNetPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
        private string DotNet20 = @"v2.0.50727";
        private string DotNet30 = @"v3.0";
        private string DotNet35 = @"v3.5";

        /// <summary>
        /// Shared property bag supplied by the caller. Execute writes into it, so it must be
        /// assigned before Execute runs.
        /// </summary>
        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            RegistryKey netFrameworkSetupKey = null;
            RegistryKey dotNetKey = null;
            try
            {
                netFrameworkSetupKey = Registry.LocalMachine.OpenSubKey(DotNetPath);

                if (netFrameworkSetupKey == null)
                {
                    Logger.WriteInfo(this, "Cannot find .NET key in the registry, seems that .NET is not installed");
                    this.Properties["IsWPFSupported"] = 0;
                    return;
                }

                // The subkey is opened relative to the NDP key, so its full path ends in NDP\v3.0.
                dotNetKey = netFrameworkSetupKey.OpenSubKey(DotNet30);

                if (dotNetKey == null)
                {
                    Logger.WriteInfo(this, ".NET 3.0 is not installed!");
                    this.Properties["IsWPFSupported"] = 0;
                    netFrameworkSetupKey.Close();
                    return;
                }

                Logger.WriteInfo(this, ".NET 3.0 is installed!");
                this.Properties["IsWPFSupported"] = 1;

                dotNetKey.Close();
                netFrameworkSetupKey.Close();
                // Both keys are closed, inner before outer, before returning.
                return;
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }            
        }

        public override string ToString()
        {
            return "DetectDotNetVersion";
        }
    }
}
