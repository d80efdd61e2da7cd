/*
 * Builds the service environment for an install workflow and starts it. A new ServiceProvider is
 * stored in ApplicationManager with the container form as window manager, heading and navigation
 * strip managers, and a workbench. The workflow type is then chosen by the container form's type.
 * CreatePlatformUtilities must run first, because GetMainForm and the workbench lookup both read
 * the provider it installs. The main form is kept fully transparent while workflow forms are
 * created, then restored and hidden.
 */
using System;
using System.Collections.Generic;
using Inkjet.Windows;
using Inkjet.Diagnostics.Logging;
using System.Windows.Forms;


namespace TorraTo.Workflow
{
    public class InstallWorkflowLauncher
    {
        /// <summary>
        /// Set in BuildEnv from the service provider and read by CreateWorkflowForms. Each BuildEnv
        /// call overwrites it.
        /// </summary>
        private static IWorkBench workbench = null;

        static InstallWorkflowLauncher()
        {

        }

        /// <summary>
        /// Call to start the workflow.
        /// </summary>
        /// <param name="containerForm"></param>
        public static void BuildEnv(Form containerForm)
        {
            // A null property bag is passed on to TORTAZAPropertyParameter.
            BuildEnv(containerForm, null);
        }

        public static void BuildEnv(Form containerForm, System.Collections.Generic.IDictionary<string, Object> properties)
        {
            // TickCount counts milliseconds, and the integer division by 1000 truncates. For
            // example, 1800 ms is logged as 1 second.
            int timeNow = Environment.TickCount;
            CreatePlatformUtilities(containerForm);
            LoggerManager.Write("It tooks " + (Environment.TickCount - timeNow) / 1000 + "(Seconds) to create platform utilities.", 3, LogCategory.Diagnostics, typeof(InstallWorkflowLauncher));
            
            Form mainForm = GetMainForm();
            // Opacity stays 0 while the workflow forms are created. It is set back to 1 just
            // before the form is hidden.
            mainForm.Opacity = 0;
            workbench = ApplicationManager.ServiceProvider.GetService(typeof(IWorkBench)) as IWorkBench;

            WorkflowRuntimeParameter wfRuntimeParam = new WorkflowRuntimeParameter();

            // properties is passed as given, which is null from the one-argument overload.
            wfRuntimeParam.Parameters.Add(new TORTAZAPropertyParameter(properties)); 
           
            timeNow = Environment.TickCount;
            CreateWorkflowForms(containerForm, wfRuntimeParam);

            LoggerManager.Write("It tooks " + (Environment.TickCount - timeNow) / 1000 + "(Seconds) to create workflow forms.", 3, LogCategory.Diagnostics, typeof(InstallWorkflowLauncher));


            mainForm.Opacity = 1;
            mainForm.Hide();
        }

        private static void CreateWorkflowForms(Form mainForm, WorkflowRuntimeParameter wfRuntimeParam)
        {
            
            // A form of any other type starts no workflow and raises no error.
            if (mainForm is TORTAZAContainerForm)
            {
                workbench.StartWorkflow(typeof(TORTAZAWorkflow), wfRuntimeParam);
            }

            else if (mainForm is EVRERAContainerForm)
            {
                workbench.StartWorkflow(typeof(EVRERAWorkflow), wfRuntimeParam);

            }
            
        }

        /// <summary>
        /// It will create the platform utilities.
        /// </summary>
        /// <param name="mainForm"></param>
        private static void CreatePlatformUtilities(Form mainForm)
        {

            ServiceProvider serviceProvider = new ServiceProvider();
            // Each call installs a fresh provider, so services registered by an earlier call are
            // not carried over.
            ApplicationManager.ServiceProvider = serviceProvider;

            // Both branches register the same three services, each built from its own form's
            // strips. Any other form type gets only the workbench.
            if (mainForm is TORTAZAContainerForm)
            {
                TORTAZAContainerForm tortazaContainerForm = mainForm as TORTAZAContainerForm;
                serviceProvider.RegisterService(typeof(IWindowManager), tortazaContainerForm);
                Inkjet.Windows.Window.HeadingStripManager headingStripManager = new Inkjet.Windows.Window.HeadingStripManager(tortazaContainerForm.HeadingStrip);
                Inkjet.Windows.Window.NavigationStripManager navigationStripManager = new Inkjet.Windows.Window.NavigationStripManager(tortazaContainerForm.NavigationStrip);
                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripManager);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripManager);
            }

            else if (mainForm is EVRERAContainerForm)
            {
                EVRERAContainerForm evreraContainerForm = mainForm as EVRERAContainerForm;
                serviceProvider.RegisterService(typeof(IWindowManager), evreraContainerForm);
                Inkjet.Windows.Window.HeadingStripManager headingStripManager = new Inkjet.Windows.Window.HeadingStripManager(evreraContainerForm.HeadingStrip);
                Inkjet.Windows.Window.NavigationStripManager navigationStripManager = new Inkjet.Windows.Window.NavigationStripManager(evreraContainerForm.NavigationStrip);
                serviceProvider.RegisterService(typeof(IHeadingStripManager), headingStripManager);
                serviceProvider.RegisterService(typeof(INavigationStripManager), navigationStripManager);
            }

            // This local workbench shadows the static field. BuildEnv later fills that field by
            // looking up this same registration.
            IWorkBench workbench = new WorkBench();
            serviceProvider.RegisterService(typeof(IWorkBench), workbench);

        }


        private static Form GetMainForm()
        {
            // The cast to the concrete ServiceProvider matches the instance
            // CreatePlatformUtilities stored.
            ServiceProvider sProvider = (ServiceProvider)ApplicationManager.ServiceProvider;


            IWindowManager windowManager = sProvider.GetService<IWindowManager>();
            Form mainForm = windowManager.MainForm;

            return mainForm;
        }

    }
}
