/*
 * Starts the host process and runs the service until it ends. Main first calls Initiliaze, which
 * loads product configuration from ProductConfig.xml beside the executable, opens the logging
 * stage, sets the error manager's component ID, and builds the service container behind the static
 * service locator before package resources are loaded. If no Arial font can be created, Main stops
 * there. Otherwise it applies visual styles and the UI culture and runs an AiOHostService, calling
 * ShutDown once Run returns. Exceptions from these steps go to Logger.Log rather than being
 * rethrown, and the outermost finally closes the logging stage last.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using AiOHostService.Properties;

using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Hardware;
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using System.Threading;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Configuration;

namespace AiOHostService
{
    class Program
    {
        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(Exception ex)
        {
            // All three overloads tag the entry with typeof(Program), so other code can write to
            // this log without naming a logger type. The int overload passes its second argument
            // through unchanged.
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(Program), ex);
        }
        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(string message)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(Program), message);
        }
        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(Program), message, succ);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread] 
        static void Main(string[] args)
        {
            try
            {
                // Runs before the first log entry because it opens the logging stage and
                // configuration that later steps use. If it throws, the catch below logs the
                // exception and Main exits.
                Initiliaze();

                Logger.Log(typeof(Program), "In");

                if (IsArialFontError())   // Inserted to avoid the system errors caused by broken Arial fonts.
                {
                    // Returning here still runs the outer finally, so "Out" is logged and the
                    // logging stage is closed.
                    return;
                }

                Application.EnableVisualStyles(); // Added to make controls consistent with current windows theme.

                // Set before the service is created, so resources looked up on this thread
                // afterwards use the localized culture.
                Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

                // WinForms requires this call before the first window is created in the
                // application and throws InvalidOperationException otherwise, so it must stay
                // ahead of the service construction.
                Application.SetCompatibleTextRenderingDefault(false);

                AiOHostService service = new AiOHostService();

                // ShutDown sits in a finally, so the service is shut down even when Run throws.
                // That exception then reaches the outer catch and is logged.
                try
                {
                    service.Run();
                }
                finally
                {
                    service.ShutDown();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(typeof(Program), ex);
            }
            finally
            {
                Logger.Log(typeof(Program), "Out");

                Uninitialize();
            }            
        }

        private static void Initiliaze()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            string assemblyPath = Path.GetDirectoryName(assembly.Location);
            // The assembly and a manifest resource name are passed along with the file path.
            // ProductConfigService must be ready here because later code, such as
            // HomeCenterTransferPath and PerformLastUpload, reads values from it.
            ProductConfigService.Instance.Initialize(Path.Combine(assemblyPath, @"ProductConfig.xml"),
                                                     assembly, @"AiOHostService.ProductConfig.xml");
            
            //Setup logging environment
            LoggerManager.Default.EnterLoggingStage(Settings.Default.LogFileName, LogFileType.Log4Net, Settings.Default.LogRegistryKeyName);

            //Setup error manager environment
            ErrorManager.Default.Initialize(Settings.Default.ComponentID);

            //Init service container           
            AiOContainer container = new AiOContainer();
            // The locator is registered in the same container it wraps. The static provider
            // resolves IServiceLocator from that container whenever it is asked.
            ServiceLocator locator = new ServiceLocator(container);
            container.Register<IServiceLocator>(locator);
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());

            // Runs last, so it receives the container with the locator already registered.
            PackageUtility.LoadPackageResourceAndConfig(container);
        }

        private static void Uninitialize()
        {
            // Pairs with EnterLoggingStage in Initiliaze.
            LoggerManager.Default.ExitLoggingStage();
        }        

        private static bool IsArialFontError()
        {
            try
            {
                // Probes the font by building an Arial family and a 16-pixel regular font, which
                // serve only as a test. Any exception during construction is treated as a font
                // error and logged as an emergency, not only a missing font.
                System.Drawing.FontFamily fontfamily = new System.Drawing.FontFamily("Arial");
                System.Drawing.Font arialfont = new System.Drawing.Font(fontfamily, 16f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                LoggerManager.Write("Arial Font is missing or broken.", LogEventType.Emergency, LogCategory.System, typeof(Program));
                return true;
            }
            return false;
        }
    }
}
