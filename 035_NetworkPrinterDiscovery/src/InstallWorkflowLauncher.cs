/*
 * Prepares the environment for a printer-install workflow and starts it inside a host form
 * supplied by the caller. BuildEnv first tries to make sure the print spooler, the configured host
 * service and WMI are running. It then builds a new application-wide service provider whose window
 * and strip managers come from the host form. Finally it asks the registered workbench to start
 * the workflow type that matches that form. The provider stored in ApplicationManager is shared
 * state: GetMainForm and the workbench lookup both read it, so they only work after
 * CreatePlatformUtilities has run.
 */
using System;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using CommonControls;

using Inkjet.Configuration;
using Inkjet.Localization;
using Inkjet.Windows;
using Inkjet.Utilities;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows.Workflow;

namespace NetworkPrinterDiscovery
{
    public class InstallWorkflowLauncher
    {
        private const string SpoolerServiceName = "Spooler";
        private const string WMIServiceName = "Winmgmt";
        /// <summary>
        /// Read once from product configuration under HostServiceName; when the key is absent it is
        /// an empty string and still takes a place in DependentServices.
        /// </summary>
        private static readonly string DiscoveryServiceName;
        private static readonly string ServiceChannelName;

        /// <summary>
        /// Set in BuildEnv from the service provider and read by CreateWorkflowForms; the local
        /// variable of the same name in CreatePlatformUtilities does not assign it.
        /// </summary>
        private static IWorkBench workbench;
        private static readonly List<string> DependentServices;

        static InstallWorkflowLauncher()
        {
            DiscoveryServiceName = ProductConfigService.Instance.GetStringValue("HostServiceName", string.Empty);
            ServiceChannelName = RpcUtility.DefaultChannelName;

            // Services are checked and started in this order: spooler, host service, WMI.
            DependentServices = new List<string>();
            DependentServices.Add(SpoolerServiceName);
            DependentServices.Add(DiscoveryServiceName);
            DependentServices.Add(WMIServiceName);
        }

        /// <summary>
        /// Same as the two-argument overload with no properties, so no InstalledPrinterParam is
        /// added to the workflow parameters.
        /// </summary>
        public static void BuildEnv(Form containerForm)
        {
            BuildEnv(containerForm, null);
        }

        public static void BuildEnv(Form containerForm, IDictionary<string, object> properties)
        {
            // Runs first, so that every needed service is running, or has had its start attempted,
            // before the device managers and the hardware manager are created below.
            StartDependentServices();

            // Replaces ApplicationManager.ServiceProvider; GetMainForm and the workbench lookup
            // below depend on this having happened.
            CreatePlatformUtilities(containerForm);

            Form mainForm = GetMainForm();

            // Opacity stays 0 while the workflow forms are created and is set back to 1 just
            // before the form is hidden at the end.
            mainForm.Opacity = 0;
            UILocalizationService.Instance.Monitor(mainForm);

            // Create the workflow forms...
            workbench = ApplicationManager.ServiceProvider.GetService(typeof(IWorkBench)) as IWorkBench;

            WorkflowRuntimeParameter wfRuntimeParam = new WorkflowRuntimeParameter();
            // Tells the workflow whether the host is a ContainerForm.
            wfRuntimeParam.Parameters.Add(new TorraTo.Workflow.LaunchFWUpdaterParameter(containerForm is ContainerForm));

            if (properties != null)
            {
                // Overwrites any DriverInstance entry in the caller's dictionary with an empty
                // string, and the caller sees this change.
                properties["DriverInstance"] = string.Empty;
                wfRuntimeParam.Parameters.Add(new Workflow.InstalledPrinterParam(properties));
            }

            CreateWorkflowForms(containerForm, wfRuntimeParam);

            mainForm.Opacity = 1;
            mainForm.Hide();
        }

        /// <summary>
        /// The type checks run in this order and the first match wins; a host of any other type
        /// starts no workflow.
        /// </summary>
        private static void CreateWorkflowForms(Form mainForm, WorkflowRuntimeParameter wfRuntimeParam)
        {
            if (mainForm is TORTAZASetupUtilityForm)
                workbench.StartWorkflow(typeof(TORTAZAInstallWorkflow), wfRuntimeParam);
            else if (mainForm is ContainerForm)
                workbench.StartWorkflow(typeof(InstallWorkflow), wfRuntimeParam);
            else if (mainForm is EVRERASetupUtilityForm)
                workbench.StartWorkflow(typeof(EVRERAInstallWorkflow), wfRuntimeParam);
        }
        
        private static void StartDependentServices()
        {
            List<string> stoppedServices = new List<string>();

            foreach (string service in DependentServices)
            {
                try
                {
                    // A failing status query is logged and the service is left out of
                    // stoppedServices, so no start is attempted for it.
                    ServiceControllerStatus status = ServiceUtility.GetServiceStatus(service);

                    if (status != ServiceControllerStatus.Running)
                        stoppedServices.Add(service);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, (int) LoggingLevel.info, typeof(InstallWorkflowLauncher));
                }
            }

            if (stoppedServices.Count == 0)
                return;

            // Starting with Windows Vista, a process must be running with elevated privileges 
            // to modify, start, or stop Windows services.
            if (WindowsSecurity.IsAdmin)
            {
                // 10000 ms gives a 10-second timeout for each service start.
                TimeSpan timeout = new TimeSpan(0, 0, 0, 0, 10000);

                foreach (string service in stoppedServices)
                {
                    try
                    {
                        // Each start is tried on its own; a failure is logged and the loop goes on
                        // with the next service.
                        ServiceUtility.StartService(service, timeout);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, (int) LoggingLevel.info, typeof(InstallWorkflowLauncher));
                    }
                }
            }
            else
            {
                // Without elevation, all starts go to a helper executable in one call; for stopped
                // Spooler and Winmgmt the arguments read: service start "Spooler" "Winmgmt".
                StringBuilder serviceArgs = new StringBuilder();
                serviceArgs.Append("service start");

                foreach (string service in stoppedServices)
                    serviceArgs.AppendFormat(" \"{0}\"", (service ?? string.Empty).Replace("\"", "\\\""));

                try
                {
                    // The helper is looked for next to this assembly, falling back to the
                    // application's startup folder when Location is null.
                    string binDir = (typeof(InstallWorkflowLauncher).Assembly.Location != null) ? Path.GetDirectoryName(typeof(InstallWorkflowLauncher).Assembly.Location) : Application.StartupPath;
                    string execFile = Path.Combine(binDir, @"Inkjet.AdminUtility.exe");

                    System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(execFile, serviceArgs.ToString());
                    psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(psi);
                    // Blocks until the helper exits, so its start attempts finish before BuildEnv
                    // continues; the exit code is not checked.
                    process.WaitForExit();
                }
                catch (Exception ex)
                {
                    // A missing helper or a refused launch is only logged, and BuildEnv goes on.
                    LoggerManager.Write(ex, (int) LoggingLevel.info, typeof(InstallWorkflowLauncher));
                }
            }
        }

        private static void CreatePlatformUtilities(Form mainForm)
        {
            // Each call builds a new provider and replaces the global one, so services registered
            // by an earlier call are no longer reachable through ApplicationManager.
            ServiceProvider serviceProvider = new ServiceProvider();
            ApplicationManager.ServiceProvider = serviceProvider;

            // Each of the three host branches registers the host itself as IWindowManager and
            // wraps its HeadingStrip and NavigationStrip in managers; any other form type gets
            // none of these.
            if (mainForm is TORTAZASetupUtilityForm)
            {
                TORTAZASetupUtilityForm setupForm = mainForm as TORTAZASetupUtilityForm;
                serviceProvider.RegisterService(typeof(IWindowManager), setupForm);

                Inkjet.Windows.Window.HeadingStripManager headingStripManager = new Inkjet.Windows.Window.HeadingStripManager(setupForm.HeadingStrip);
                Inkjet.Windows.Window.NavigationStripManager navigationStripManager = new Inkjet.Windows.Window.NavigationStripManager(setupForm.NavigationStrip);

                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripManager);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripManager);
            }
            else if (mainForm is ContainerForm)
            {
                ContainerForm setupForm = mainForm as ContainerForm;
                serviceProvider.RegisterService(typeof(IWindowManager), setupForm);

                Inkjet.Windows.Window.HeadingStripManager headingStripManager = new Inkjet.Windows.Window.HeadingStripManager(setupForm.HeadingStrip);
                Inkjet.Windows.Window.NavigationStripManager navigationStripManager = new Inkjet.Windows.Window.NavigationStripManager(setupForm.NavigationStrip);

                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripManager);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripManager);
            }
            else if(mainForm is EVRERASetupUtilityForm)
            {
                EVRERASetupUtilityForm setupForm = mainForm as EVRERASetupUtilityForm;
                serviceProvider.RegisterService(typeof(IWindowManager), setupForm);

                Inkjet.Windows.Window.HeadingStripManager headingStripManager = new Inkjet.Windows.Window.HeadingStripManager(setupForm.HeadingStrip);
                Inkjet.Windows.Window.NavigationStripManager navigationStripManager = new Inkjet.Windows.Window.NavigationStripManager(setupForm.NavigationStrip);

                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripManager);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripManager);
            }
            
            // This local variable shadows the static workbench field; BuildEnv fetches the
            // instance back from the provider.
            IWorkBench workbench = new Workflow.WorkBench();
            serviceProvider.RegisterService(typeof(IWorkBench), workbench);

            USBDiscoveryManager usbDiscoveryManager = new USBDiscoveryManager();
            serviceProvider.RegisterService(typeof(USBDiscoveryManager), usbDiscoveryManager);

            NetworkPrinterDiscoveryManager networkPrinterDiscoveryManager = new NetworkPrinterDiscoveryManager();
            serviceProvider.RegisterService(typeof(NetworkPrinterDiscoveryManager), networkPrinterDiscoveryManager);

            // USB discovery is the default IDeviceManager and is kept when the process is elevated
            // or when the remote lookup throws.
            IDeviceManager deviceManager = usbDiscoveryManager;
            
            if (!WindowsSecurity.IsAdmin)
            {
                Type remoteType = typeof(HardwareRemotingObject);
                string uri = string.Format("ipc://{0}/{1}", ServiceChannelName, remoteType.Name);

                try
                {
                    // Activator.GetObject builds a remoting proxy; any exception it throws makes
                    // the catch fall back to USB discovery.
                    HardwareRemotingObject discoveryManager = Activator.GetObject(remoteType, uri) as HardwareRemotingObject;
                    deviceManager = discoveryManager;
                } 
                catch
                {
                    deviceManager = usbDiscoveryManager;
                }
            }

            serviceProvider.RegisterService(typeof(IDeviceManager), deviceManager);

            HardwareManager hardWareManager = new HardwareManager();
            hardWareManager.AiOPrinters.Initialize(string.Empty);

            // Polls every 500 ms until the printers are initialized or time reaches 5000: at most
            // ten sleeps, about 5 seconds. The manager is registered afterwards whether or not it
            // finished.
            for (int time = 0; time < 5000 && !hardWareManager.AiOPrinters.IsInitialized; time += 500)
                System.Threading.Thread.Sleep(500);

            serviceProvider.RegisterService(typeof(IHardwareManager), hardWareManager);
        }

        private static Form GetMainForm()
        {
            // Casts to the concrete ServiceProvider to use its generic GetService; reads the
            // provider set by CreatePlatformUtilities, so it must run after that.
            ServiceProvider serviceProvider = (ServiceProvider)ApplicationManager.ServiceProvider;

            IWindowManager windowManager = serviceProvider.GetService<IWindowManager>();
            Form mainForm = windowManager.MainForm;
            return mainForm;
        }
    }
}
