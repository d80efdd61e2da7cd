/*
 * Properties must be assigned before Execute, whose first statement writes into it. NeedRestart is
 * cleared before the registry call and nothing catches, so the flag stays false even if
 * SetInstallDrvRegistry throws.
 */
using System.Collections.Generic;
using Evdelix.Utilities;
using Evdelix.Runtime;
using Evdelix.Runtime.Registration.Registry;

namespace Extension
{
    /// <summary>
    /// Description of InstallDrvFinalize : clears the restart flag
    /// and writes the driver install registry.
    /// </summary>
    public class InstallDrvFinalize
    {
        private IDictionary<string, object> properties;

        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        #endregion


        public void Execute()
        {
            this.Properties["NeedRestart"] = false;
            ProductRegister.SetInstallDrvRegistry();
        }

        public override string ToString()
        {
            return "InstallDrvFinalize";
        }
    }
}
