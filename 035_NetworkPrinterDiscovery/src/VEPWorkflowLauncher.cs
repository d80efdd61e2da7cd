/*
 * Decides whether the VEP workflow UI is needed for one driver instance and, if so, starts it in a
 * freshly built service environment. BuildEnv first replaces ApplicationManager.ServiceProvider
 * through CreatePlatformUtilities. GetMainForm and the workbench lookup depend on that. It then
 * runs the VEP check, and only for a reportable error passes the error code, port and printer name
 * to VEPWorkflow via the static workbench. It returns true only when the workflow was started;
 * no-error results, a failed check and any exception all give false.
 */
using System;
using System.Windows.Forms;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Utilities;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using Window = Inkjet.Windows.Window;

namespace NetworkPrinterDiscovery
{
    class VEPWorkflowLauncher
    {
        /// <summary>
        /// Set in BuildEnv from the service provider and used by CreateWorkflowForms, so BuildEnv
        /// must assign it before any workflow starts.
        /// </summary>
        static IWorkBench workbench;
        public static bool BuildEnv(Form containerForm, IDictionary<string, object> properties)
        {
            VEPParameter setupComParam = new VEPParameter();

            try
            {

                CreatePlatformUtilities(containerForm);

                Form mainForm = GetMainForm();
                // The main form stays fully transparent during the VEP check, so nothing is
                // visible if the method returns early.
                mainForm.Opacity = 0.0;

                UILocalizationService.Instance.Monitor(mainForm);
                workbench = ApplicationManager.ServiceProvider.GetService(typeof(IWorkBench)) as IWorkBench;
                var wfRuntimeParam = new WorkflowRuntimeParameter();
                
                
                // Any exception here, including a failed lookup of DriverInstance, falls to the
                // catch below: it is logged and BuildEnv returns false.
                string driverInstance = properties["DriverInstance"].ToString();
                VEPInfo info = new VEPInfo();
                
                bool result = VEPUtility.DoVEP(driverInstance, ref info);

                if (result)
                {
                    // These three codes are treated as needing no VEP form, so the workflow is not
                    // started.
                    if (info.ErrorCode == VEPError.e4101 ||
                        info.ErrorCode == VEPError.e3400 ||
                        info.ErrorCode == VEPError.NoErr)
                    {
                        LoggerManager.Write("VEP command returns 4101. VEP form don't need to display.", Inkjet.Diagnostics.Logging.LogLevel.Info, Inkjet.Diagnostics.Logging.LogCategory.Debug, typeof(VEPWorkflowLauncher));
                        return false;
                    }
                    else
                    {
                        setupComParam.VEPError = info.ErrorCode;
                        setupComParam.ErrorPort = info.ErrorPort;
                        setupComParam.PrinterName = driverInstance;
                        wfRuntimeParam.Parameters.Add(setupComParam);
                        CreateWorkflowForms(containerForm, wfRuntimeParam);
                        // Opacity is restored before the main form is hidden, so the form is not
                        // left transparent once the workflow shows it.
                        mainForm.Opacity = 1.0;
                        mainForm.Hide();
                    }
                }
                else
                {

                    LoggerManager.Write("VEP Fail", Inkjet.Diagnostics.Logging.LogLevel.Info, Inkjet.Diagnostics.Logging.LogCategory.Debug, typeof(VEPWorkflowLauncher));
                    return false;
                }

            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Trace, Inkjet.Diagnostics.Logging.LogCategory.UI, typeof(VEPWorkflowLauncher));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Installs a new ServiceProvider as ApplicationManager.ServiceProvider on every call, so
        /// services registered on the previous provider are no longer reachable through it. The
        /// three form types get the same registrations: the form as IWindowManager, plus heading
        /// and navigation strip managers. Any other form type gets only the workbench.
        /// </summary>
        private static void CreatePlatformUtilities(Form mainForm)
        {

            var serviceProvider = new ServiceProvider();
            ApplicationManager.ServiceProvider = serviceProvider;

            if (mainForm is TORTAZASetupUtilityForm)
            {

                var utilityForm = mainForm as TORTAZASetupUtilityForm;
                serviceProvider.RegisterService(typeof(IWindowManager), utilityForm);

                var headingStripMgr = new Window.HeadingStripManager(utilityForm.HeadingStrip);
                var navigationStripMgr = new Window.NavigationStripManager(utilityForm.NavigationStrip);
                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripMgr);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripMgr);
            }
            else if (mainForm is ContainerForm)
            {
                var utilityForm = mainForm as ContainerForm;
                serviceProvider.RegisterService(typeof(IWindowManager), utilityForm);

                var headingStripMgr = new Window.HeadingStripManager(utilityForm.HeadingStrip);
                var navigationStripMgr = new Window.NavigationStripManager(utilityForm.NavigationStrip);
                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripMgr);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripMgr);
            }
            else if (mainForm is EVRERASetupUtilityForm)
            {
                var utilityForm = mainForm as EVRERASetupUtilityForm;
                serviceProvider.RegisterService(typeof(IWindowManager), utilityForm);

                var headingStripMgr = new Window.HeadingStripManager(utilityForm.HeadingStrip);
                var navigationStripMgr = new Window.NavigationStripManager(utilityForm.NavigationStrip);
                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripMgr);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripMgr);
            }

            IWorkBench workbench = new WorkBench();
            serviceProvider.RegisterService(typeof(IWorkBench), workbench);
        }

        private static Form GetMainForm()
        {
            // Relies on CreatePlatformUtilities having installed a ServiceProvider with an
            // IWindowManager registered.
            ServiceProvider serviceProvider = ApplicationManager.ServiceProvider as ServiceProvider;
            IWindowManager windowManager = serviceProvider.GetService<IWindowManager>();
            Form mainForm = windowManager.MainForm;

            return mainForm;
        }

        /// <summary>
        /// Starts VEPWorkflow on the workbench stored by BuildEnv, with the runtime parameters that
        /// carry the VEPParameter.
        /// </summary>
        private static void CreateWorkflowForms(Form mainForm, WorkflowRuntimeParameter wfRuntimeParam)
        {

            workbench.StartWorkflow(typeof(VEPWorkflow), wfRuntimeParam);
        }

    }
}
