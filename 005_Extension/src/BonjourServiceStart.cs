/*
 * Sets the Windows service named by bonjourServiceName to start automatically through WMI on the
 * local machine, then starts it with a ServiceController if it is stopped or paused and waits up
 * to two seconds for it to run. The start-mode change runs first, so on a machine without the
 * service the WMI NotFound error is what reports it, and that case is logged as information rather
 * than as an error. Failures inside the try block are logged by type and not rethrown. The
 * Properties dictionary is stored but not read here.
 */
using System;
using System.Collections.Generic;
using Evdelix.Utilities;
using System.Management;
using System.ServiceProcess;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Starts bonjour service
    /// </summary>
    public class BonjourServiceStart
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
            // The same name is used as the WMI key and for the ServiceController, so it must be
            // the service's key name for both steps to find one service.
            string bonjourServiceName = "Bonjour Service";
            try
            {
                // change bonjour service startmode to automatic
                ManagementPath path = new ManagementPath();
                path.Server = Environment.MachineName;
                path.NamespacePath = @"root\CIMV2";
                // Builds the WMI object path Win32_Service.Name='...', which selects the service
                // instance by its Name key.
                path.RelativePath = "Win32_Service.Name='" + bonjourServiceName + "'";

                using (ManagementObject service = new ManagementObject(path))
                {
                    ManagementBaseObject inParams = service.GetMethodParameters("ChangeStartMode");
                    inParams["startmode"] = "Automatic";
                    // Only a thrown ManagementException reports failure here, because the result
                    // object returned by InvokeMethod is not examined.
                    service.InvokeMethod("ChangeStartMode", inParams, null);
                }

                // change bonjour service status to running
                using (ServiceController controller = new ServiceController(bonjourServiceName))
                {
                    // Status is read once. StartPending, StopPending, ContinuePending and
                    // PausePending match no case, so the service is left alone and nothing is
                    // logged.
                    switch (controller.Status)
                    {
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Stopped:
                            controller.Start();
                            // Polls until the service reports Running, or throws
                            // System.ServiceProcess.TimeoutException after 2 seconds, so the
                            // success message is logged only once Running is reached.
                            controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(2));
                            Logger.WriteInfo(this, "Bonjour service is successfully started.");
                            break;
                        case ServiceControllerStatus.Running:
                            Logger.WriteInfo(this, "Bonjour service is already running.");
                            break;
                    }

                }
            }
            catch (InvalidOperationException)
            {
                // ServiceController raises InvalidOperationException when the service cannot be
                // found or the start request is refused.
                Logger.WriteError(this, "Cannot start Bonjour service!");
            }
            catch (global::System.ServiceProcess.TimeoutException)
            {
                // The catch is fully qualified because using System also brings
                // System.TimeoutException into scope, which would make the bare name ambiguous.
                Logger.WriteError(this, "Bonjour service failed to start in 2 seconds. Timeout!");
            }
            catch (ManagementException ex)
            {
                // NotFound means WMI has no Win32_Service instance with that name, which is
                // treated as a normal outcome.
                if (ex.ErrorCode == ManagementStatus.NotFound)
                {
                    Logger.WriteInfo(this, "Bonjour service is not found on this system");
                }
                else
                {
                    Logger.WriteError(this, ex.Message);
                }
                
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
            return "BonjourSerivceStart";
        }
    }
}
