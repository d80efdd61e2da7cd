using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;
using Velneto.Statistics.Properties;

namespace Velneto.Statistics
{
    /// <summary>
    /// Statistics data uploader program.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Main entry point for the application.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // This handler must be attached before any window or message loop exists for Windows
            // Forms to route UI-thread exceptions here.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Initialize();
            try
            {
                var uploadWorker = new BackgroundWorker();
                uploadWorker.DoWork += new DoWorkEventHandler(uploadWorker_DoWork);
                uploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(uploadWorker_RunWorkerCompleted);
                // The worker is started before the message loop, so the Windows Forms
                // synchronization context is installed first; RunWorkerCompleted is then queued
                // back to this STA thread and handled once Application.Run() pumps messages.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                uploadWorker.RunWorkerAsync(args);
                // Application.Run() with no form keeps the message loop alive until
                // Application.Exit() is called, which happens when the worker completes or when an
                // unhandled UI-thread exception is logged.
                Application.Run();
            }
            finally
            {
                // This runs even if the loop ends by exception, so the logging stage is always
                // closed.
                Unintialize();
            }            
        }

        /// <summary>
        /// Handles the ThreadException event of the Application control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LoggerManager.Write(e.Exception, LogLevel.Error, "Velneto.Statistics.Program");
            Application.Exit();
        }

        /// <summary>
        /// Handles the DoWork event of the uploadWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private static void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // If the argument is not a string array, args is null and Run receives null.
                String[] args = e.Argument as String[];
                var uploader = new StatisticsDataUploader();
                uploader.Run(args);
            }
            catch (Exception ex)
            {
                // Errors are logged here rather than rethrown, so RunWorkerCompleted always fires
                // and the process still exits.
                LoggerManager.Write(ex, LogLevel.Error, typeof(Program));
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the uploadWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private static void uploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Initializes the application.
        /// </summary>
        private static void Initialize()
        {
            // Setup logging
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            //Initialize ProductConfig
            String ExePath = Path.GetDirectoryName(executingAssembly.Location);

            // Product configuration comes first, because the log file name and registry key below
            // are resolved through it.
            ProductConfigService.Instance.Initialize(
                productFilePath: Path.Combine(ExePath, "ProductConfig.xml"),
                assembly: executingAssembly,
                baseFileName: "Velneto.Statistics.ProductConfig.xml");

            // Start the logging stage
            String logFileName = ProductConfigService.Instance.ResolveString(Settings.Default.LogFileName);
            String registryKeyPath = ProductConfigService.Instance.ResolveString(Settings.Default.LogRegistryKeyName);
            LoggerManager.Default.EnterLoggingStage(logFileName, LogFileType.AppendFile, registryKeyPath);

            //Initialize AiOContainer
            var aioContainer = new AiOContainer();
            var serviceLocator = new ServiceLocator(aioContainer);

            aioContainer.Register<IServiceLocator>(serviceLocator);
            // The provider resolves the locator lazily from the container, so later callers get
            // the instance registered above.
            ServiceLocator.SetLocatorProvider(() => { return aioContainer.Resolve<IServiceLocator> (); });
            // Packages are loaded last, after the locator is available to them.
            PackageUtility.LoadPackageResourceAndConfig(aioContainer);
        }

        /// <summary>
        /// Uninitialize the logging.
        /// </summary>
        private static void Unintialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }
    }
}
