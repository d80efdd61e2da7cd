/*
 * Stops the service named "Bonjour Service" if it is running or paused, waits up to two seconds
 * for it to report Stopped, and logs the outcome. The start mode is not changed, so a service set
 * to start automatically can come back at the next boot. Failures inside the try block are logged
 * by type and not rethrown.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using System.ServiceProcess;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Stops bonjour service
    /// </summary>
    public class BonjourServiceStop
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
            try
            {
                using (ServiceController controller = new ServiceController("Bonjour Service"))
                {
                    // Pending states such as StartPending or StopPending match no case, so nothing
                    // is done and nothing is logged.
                    switch (controller.Status)
                    {
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Running:
                            controller.Stop();
                            // The stop request has already been sent when this times out, so the
                            // service may still stop after the timeout error has been logged.
                            controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(2));
                            Logger.WriteInfo(this, "Bonjour service is successfully stopped.");
                            break;
                        case ServiceControllerStatus.Stopped:
                            Logger.WriteInfo(this, "Bonjour service is not running.");
                            break;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // ServiceController raises InvalidOperationException when no such service exists
                // or the stop request fails, so a machine without the service ends up here.
                Logger.WriteError(this, "Cannot stop Bonjour service!");
            }
            catch (global::System.ServiceProcess.TimeoutException)
            {
                // Fully qualified so that it is not confused with System.TimeoutException, which
                // using System also brings into scope.
                Logger.WriteError(this, "Bonjour service failed to stop in 2 seconds. Timeout!");
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }
        #endregion

        /// <summary>
        /// Returns the extension name.
        /// </summary>
        /// <returns>Extension name.</returns>
        public override string ToString()
        {
            return "BonjourServiceStop";
        }
    }
}
