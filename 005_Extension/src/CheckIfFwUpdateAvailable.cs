/*
 * Compares the device firmware version with the web firmware version, both read from the shared
 * property dictionary and parsed as numbers. It writes the result back into that dictionary under
 * FwUpdateAvailable as the string "True" only when the web version is strictly greater, and
 * "False" otherwise.
 */
using System;
using Evdelix.Utilities;
using System.Collections.Generic;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    class CheckIfFwUpdateAvailable
    {
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            try
            {
                // A missing key or a value that does not parse throws here, so the catch below
                // logs it and FwUpdateAvailable is left unset.
                double currentVersion = Double.Parse(this.Properties["DeviceFwVersion"].ToString());
                double webVersion = Double.Parse(this.Properties["WebFwVersion"].ToString());
                string message =
                    webVersion > currentVersion ? "Fw update available!" : "No fw update!";
                this.Properties["FwUpdateAvailable"] =
                    webVersion > currentVersion ? "True" : "False";

                Logger.WriteInfo(this, message);
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));

            }
        }

        public override string ToString()
        {
            return "CheckIfFwUpdateAvailable";
        }
    }
}
