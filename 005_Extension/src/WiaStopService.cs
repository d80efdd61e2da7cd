/*
 * Stops the Windows Image Acquisition service, StiSvc, when it is running or paused, waits up to
 * two seconds for it to report Stopped, and logs the result. The start mode is not changed, so a
 * service set to start automatically can run again after a reboot. Failures inside the try block
 * are logged by type and not rethrown.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using System.ServiceProcess;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Stops wia service (stisvc)
    /// </summary>
    public class WiaStopService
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
                // The name is matched against the service name or the display name. A missing
                // service makes the Status read throw InvalidOperationException.
                using (ServiceController controller = new ServiceController("StiSvc"))
                {
                    // Pending states such as StopPending match no case, so nothing is done and
                    // nothing is logged.
                    switch (controller.Status)
                    {
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Running:
                            controller.Stop();
                            // The stop request has already been sent if this times out after 2
                            // seconds, so the service may still stop afterwards.
                            controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(2));
                            Logger.WriteInfo(this, "WIA service is successfully stopped.");
                            break;
                        case ServiceControllerStatus.Stopped:
                            Logger.WriteInfo(this, "WIA service is not running.");
                            break;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // Raised when the service does not exist or the stop request is refused.
                Logger.WriteError(this, "Cannot stop WIA service!");
            }
            catch (global::System.ServiceProcess.TimeoutException)
            {
                // Reached from WaitForStatus. The catch is fully qualified to avoid ambiguity with
                // System.TimeoutException.
                Logger.WriteError(this, "WIA service failed to stop in 2 seconds. Timeout!");
            }
            catch (Exception ex)
            {
                // Any other exception is formatted by ExceptionFormatter and logged, so it does
                // not escape Execute.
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
            return "WiaStopService";
        }
    }
}
