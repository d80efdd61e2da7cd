/*
 * Restarts the AiO network discovery Windows service after install or modify. It skips full
 * removal and skips when RegistrationLevel is 2. A running or paused service is stopped first,
 * with a 4-second wait. The service is then started, with another 4-second wait. Failures are
 * logged as warnings for expected service errors, or as errors otherwise, and never thrown.
 */
namespace Extension
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using Evdelix.Runtime;
    using Evdelix.Utilities;
    using Inkjet.Diagnostics.ExceptionHandling;

    public class RestartAiONetworkService
    {
        #region Fields

        private IDictionary<string, object> properties;

        #endregion

        #region Properties

        public IDictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        #endregion

        #region Methods

        public void Execute()
        {
            // REMOVE=ALL is the Windows Installer marker for a full uninstall. A non-string value
            // becomes null through "as" and does not match.
            if (Properties["REMOVE"] as string == "ALL")
            {
                Logger.WriteInfo(this, "No need to execute in Remove process");
                return;
            }

            //if the user click remind later
            int regLevel = Convert.ToInt32(Properties["RegistrationLevel"]);
            // Convert.ToInt32 accepts a number or a numeric string. A null value gives 0, which
            // does not skip.
            if (regLevel == 2)
            {
                Logger.WriteInfo(this, "No need to execute when users select Remind Me Later");
                return;
            }

            //restart AiO network service
            //get service info,and execute restart operation
            try
            {
                // The constructor does not contact the service. A missing service first fails when
                // Status is read, raising InvalidOperationException. Disposing releases the
                // service handle.
                using (ServiceController networkService = new ServiceController("Quavilor AiO Network Discovery Service"))
                {
                    if (networkService.Status == ServiceControllerStatus.Stopped)
                    {
                        Logger.WriteInfo(this, "AiO Network Service is stopped!Ready to run up!");
                    }
                    else if (networkService.Status == ServiceControllerStatus.Running ||
                        networkService.Status == ServiceControllerStatus.Paused)
                    {
                        Logger.WriteInfo(this, "AiO Network Service is running!Ready to stop it!");
                        networkService.Stop();
                        // If the service is not stopped within 4 seconds, TimeoutException is
                        // thrown and the Start below is never attempted.
                        networkService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 4));
                        Logger.WriteInfo(this, "AiO Network Service is stopped successfully!");
                    }

                    Logger.WriteInfo(this, "AiO Network Service is ready to run!");
                    // Reached from Stopped, after a successful stop, or directly from any pending
                    // state. Starting a service that is already running throws
                    // InvalidOperationException.
                    networkService.Start();
                    networkService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 4));
                    Logger.WriteInfo(this, "AiO Network Service is running successfully!");
                }
            }
            catch (InvalidOperationException ex)
            {
                // Covers a missing service or one that refuses the stop or start, which is logged
                // as a warning.
                Logger.WriteWarning(
                    this,
                    string.Format("AiO Network Service cannot be run/stopped, Info: {0}", ex.Message));
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                Logger.WriteWarning(
                    this,
                    string.Format("AiO Network Service failed to start/stop in 4 sec, Info: {0}", ex.Message));
            }
            catch (Exception ex)
            {
                // Any other failure, for example from the service control manager, is logged as an
                // error.
                Logger.WriteError(
                    this,
                    ExceptionFormatter.FormatMessage(ex));
            }
        }


        public override string ToString()
        {
            return "RestartAiONetworkService";
        }

        #endregion
    }
}
