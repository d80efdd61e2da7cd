/*
 * Makes the Windows print spooler service start automatically, and starts it if it is stopped or
 * paused. The start mode is changed first through WMI, so that change is made even when the start
 * itself fails. The service is then checked and, if needed, started with a two-second wait for it
 * to report running. Failures are sorted by exception type into separate log messages.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceProcess;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    class SpoolerServiceStart
    {
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            String serviceName = "Spooler";
            try
            {
                // Set the startup type to auto
                ManagementPath path = new ManagementPath();
                path.Server = Environment.MachineName;
                path.NamespacePath = @"root\CIMV2";
                path.RelativePath = "Win32_Service.Name='" + serviceName + "'";
                using (ManagementObject service = new ManagementObject(path))
                {
                    // ChangeStartMode is invoked with the input parameters fetched from the
                    // service object and filled with "Automatic"; its return value is not
                    // examined.
                    ManagementBaseObject managementInput = service.GetMethodParameters("ChangeStartMode");
                    managementInput["startmode"] = "Automatic";
                    service.InvokeMethod("ChangeStartMode", managementInput, null);
                }

                using (ServiceController sc = new ServiceController(serviceName))
                {
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        Logger.WriteInfo(this, "Spooler service is already running.");
                    }
                    // States other than running, stopped and paused, such as the pending ones,
                    // match neither check and leave the service as it is.
                    if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.Paused)
                    {
                        sc.Start();
                        // WaitForStatus throws the timeout exception caught below if the service
                        // does not report running within two seconds, so the success message is
                        // written only after it does.
                        sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 2));
                        Logger.WriteInfo(this, "Spooler service is successfully started.");
                    }
                }
            }
            catch (InvalidOperationException)
            {
                Logger.WriteError(this, "Cannot start Spooler service!");
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                Logger.WriteError(this, "Spooler service failed to start in 2 seconds. Timeout!");
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        public override string ToString()
        {
            return "SpoolerServiceStart";
        }
    }
}
