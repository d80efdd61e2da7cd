/*
 * Starts the Windows Image Acquisition service, StiSvc, when it is stopped or paused, waits up to
 * two seconds for it to report Running, and logs the result. The start mode is not changed, so if
 * the service is disabled the start fails and is reported through the InvalidOperationException
 * branch. Failures inside the try block are logged by type and not rethrown.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using System.ServiceProcess;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Starts wia service (stisvc)
    /// </summary>
    public class WiaStartService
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
                // The name is matched against either the service name or the display name. Reading
                // Status for a service that does not exist throws InvalidOperationException.
                using (ServiceController controller = new ServiceController("StiSvc"))
                {
                    // Pending states such as StartPending match no case, so nothing is done and
                    // nothing is logged.
                    switch (controller.Status)
                    {
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Stopped:
                            controller.Start();
                            // Throws System.ServiceProcess.TimeoutException if the service is not
                            // Running after 2 seconds, so the success log is skipped in that case.
                            controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(2));
                            Logger.WriteInfo(this, "WIA service is successfully started.");
                            break;
                        case ServiceControllerStatus.Running:
                            Logger.WriteInfo(this, "WIA service is already running.");
                            break;
                    }

                }
            }
            catch (InvalidOperationException)
            {
                Logger.WriteError(this, "Cannot start WIA service!");
            }
            catch (global::System.ServiceProcess.TimeoutException)
            {
                // Fully qualified because System.TimeoutException is also in scope through using
                // System.
                Logger.WriteError(this, "WIA service failed to start in 2 seconds. Timeout!");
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
            return "WiaStartService";
        }
    }
}
