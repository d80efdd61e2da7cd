/*
 * Reads the RegistryRemind value from the product's HKLM key and publishes it as RegistryRemindKey
 * when it is 1 or 2. The value is deleted unless the Update property reads "true". A missing key
 * or missing value ends the step with only a log entry, and any exception is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Evdelix.Utilities;
using Evdelix.Runtime;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class GetRegistryRemindValue
    {
        /// <summary>
        /// Captured at construction, so the product name must be in InstallData before this object
        /// is created.
        /// </summary>
        private string productName = InstallData.Default.Properties[InstallContext.ProductName].ToString();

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
            try
            {
                //get the RegistryRemind from the registry
                //open registry key
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Quavilor Inkjet", true);
                if (softwareKey == null)
                {
                    Logger.WriteInfo(this, "Could not find the HKLM_SOFTWARE_NORDANIX Quavilor Inkjet COMPANY key");
                    return;
                }

                RegistryKey productKey = softwareKey.OpenSubKey(productName, true);
                if (productKey == null)
                {
                    Logger.WriteInfo(this, "Could not find the Quavilor AiO Home Center key");
                    return;
                }

                object remindObj = productKey.GetValue("RegistryRemind");
                if (remindObj == null)
                {
                    this.Properties["IsRecoverRegistryRemindNeeded"] = false;

                    Logger.WriteInfo(this, "No RegistryRemind key");
                    return;
                }


                // Convert.ToInt32 accepts a DWORD or a numeric string; a non-numeric string throws
                // and lands in the catch.
                int remind = Convert.ToInt32(remindObj);
                // Values other than 1 or 2 leave RegistryRemindKey unset and leave the registry
                // value in place.
                if (remind != 1 && remind != 2)
                {
                    Logger.WriteInfo(this, "Invalid remind value!");
                    return;
                }

                this.Properties["RegistryRemindKey"] = remind;

                // The comparison ignores case, so "True" and "true" both keep the value. The false
                // argument to DeleteValue prevents an error if the value is already gone.
                if (this.Properties["Update"].ToString().ToLower() != "true")
                {
                    Logger.WriteInfo(this, "Not EVRERA mode, remove RegistryRemind key");

                    productKey.DeleteValue("RegistryRemind", false);
                }
                else
                {
                    Logger.WriteInfo(this, "EVRERA mode, keep RegistryRemind key");
                }

                productKey.Close();
                softwareKey.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
                return;
            }
        }

        public override string ToString()
        {
            return "GetRegistryRemindValue";
        }

    }
}
