/*
 * Stops the Windows print spooler service if it is running or paused, waiting up to two seconds
 * for it to report stopped; a service that is already stopped is only logged. Each failure type,
 * whether an invalid operation, a timeout or anything else, gets its own log entry instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class SpoolerServiceStop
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
                using (ServiceController sc = new ServiceController("Spooler"))
                {
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        Logger.WriteInfo(this, "Spooler service is not running.");
                    }
                    // Pending states match neither check, and nothing is done for them.
                    if (sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.Paused)
                    {
                        sc.Stop();
                        // If the stopped status is not reached within two seconds, WaitForStatus
                        // throws the timeout caught below and the success line is skipped.
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 2));
                        Logger.WriteInfo(this, "Spooler service is successfully stopped.");
                    }
                }
            }
            catch (InvalidOperationException)
            {
                Logger.WriteError(this, "Cannot stop Spooler service!");
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                Logger.WriteError(this, "Spooler service failed to stop in 2 seconds. Timeout!");
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        public override string ToString()
        {
            return "SpoolerServiceStop";
        }
    }
}
