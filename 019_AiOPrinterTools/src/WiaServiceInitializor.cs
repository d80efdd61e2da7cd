/*
 * Makes sure the Windows Image Acquisition service is running when the application initializes. It
 * checks each listed service, and if any is not running it starts them directly when the process
 * is elevated. Otherwise it asks a helper executable beside the assembly to start them and waits
 * for the helper to exit. Every failure is logged, and Initialize still returns true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Text;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Application = System.Windows.Forms.Application;

namespace AiOPrinterTools
{
    class WiaServiceInitializor : IInitializor
    {
        private const string WiaServiceName = "Stisvc";
        /// <summary>
        /// Static, so every instance adds to the same list; the constructor puts the service name
        /// in it before Initialize reads it.
        /// </summary>
        private static readonly List<string> m_DependenceServices = new List<string>();
        public WiaServiceInitializor()
        {
            m_DependenceServices.Add(WiaServiceName);
        }

        private static void StartDependentServices()
        {
            List<string> stoppedServices = new List<string>();
            foreach (string name in m_DependenceServices)
            {
                try
                {
                    ServiceControllerStatus status = Inkjet.Utilities.ServiceUtility.GetServiceStatus(name);
                    // A service whose status cannot be read is logged and left out, so it is not
                    // started.
                    if (status != ServiceControllerStatus.Running)
                    {
                        stoppedServices.Add(name);
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogLevel.WARNING, typeof(UserApplication));
                }
            }
            if (stoppedServices.Count == 0)
            {
                return;
            }
            if (WindowsSecurity.IsAdmin)
            {
                // Ten-second timeout for each service, given in milliseconds.
                TimeSpan timeout = new TimeSpan(0, 0, 0, 0, 10000);
                foreach (string name in stoppedServices)
                {
                    try
                    {
                        ServiceUtility.StartService(name, timeout);
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, LogLevel.WARNING, typeof(UserApplication));
                    }
                }

            }
            else
            {
                // Builds arguments such as service start "Stisvc", with each stopped service name
                // quoted.
                StringBuilder sb = new StringBuilder();
                sb.Append("service start");
                foreach (string name in stoppedServices)
                {
                    sb.AppendFormat(" \"{0}\"", name);
                }
                try
                {
                    string assemblyPath = typeof(UserApplication).Assembly.Location;
                    // Uses the application startup folder when the assembly location is null.
                    string assemblyFolderPath = assemblyPath == null ? Application.StartupPath : Path.GetDirectoryName(assemblyPath);
                    string adminUtilityPath = Path.Combine(assemblyFolderPath, "Inkjet.AdminUtility.exe");
                    ProcessStartInfo startInfo = new ProcessStartInfo(adminUtilityPath, sb.ToString());
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    Process command = Process.Start(startInfo);
                    // Blocks initialization until the helper has exited.
                    command.WaitForExit();

                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogLevel.WARNING, typeof(UserApplication));

                }
            }
        }
        public bool Initialize()
        {
            StartDependentServices();
            return true;
        }
    }
}
