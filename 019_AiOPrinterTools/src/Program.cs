/*
 * Starts the printer tools as a single instance: it loads the product configuration from the file
 * next to the executable together with an embedded resource, then either runs the application or,
 * when an instance is already running, activates that instance. The first instance sets the UI
 * culture, logs unhandled UI-thread exceptions and holds a named mutex for as long as the
 * application runs. A second instance forwards each "-cloudsetup" argument to the running one over
 * a .NET Remoting IPC channel. All exceptions are caught and logged, so Main itself never throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;

namespace AiOPrinterTools
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                var execAssembly = Assembly.GetExecutingAssembly();
                var filepath = Path.GetDirectoryName(execAssembly.Location);
                ProductConfigService.Instance.Initialize(Path.Combine(filepath, @"ProductConfig.xml"), execAssembly, "AiOPrinterTools.ProductConfig.xml");

                if (!IpcUtilities.IsPrinterToolRunning())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Formats the strings according to the selected language.
                    // MUST be set in the beginning of the program so that error messages can be formatted too.
                    Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

                    Application.ThreadException += OnApplicationThreadException;

                    // The mutex is held until RunApplication returns and is released when the
                    // using block ends; failing to create it throws into the outer catch, where it
                    // is only logged.
                    using (var mutex = IpcUtilities.SetPrinterToolRunning())
                    {
                        if (mutex == null)
                        {
                            throw new Exception("can't create user application mutex");
                        }

                        // If user initialization fails, the program exits quietly and the mutex is
                        // still released.
                        if (!UserApplication.Initialize())
                        {
                            return;
                        }

                        var appEngine = new AppEngine();
                        var appManager = new ApplicationManager(appEngine);

                        appManager.RunApplication(args);
                    }
                }
                else
                {
                    UserApplication.Active();

                    // Each matching argument triggers a separate remote call; any failure,
                    // including the cast leaving obj null, is logged and the loop goes on.
                    foreach (var para in args)
                    {
                        if (para == "-cloudsetup")
                        {
                            try
                            {
                                var remoteType = typeof(IPCAdapter);
                                string url = String.Format("ipc://{0}/{1}", "QuavilorService_5F360D7971EA", remoteType.Name);

                                var obj = Activator.GetObject(remoteType, url) as IPCAdapter;
                                obj.RunCloudPrintingSetup();
                            }
                            catch (Exception ex)
                            {
                                LoggerManager.Write(ex, LogLevel.Error, null);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, typeof(Program));
            }
        }

        /// <summary>
        /// With this handler attached, an unhandled exception on the UI thread is logged instead of
        /// showing the default Windows Forms error dialog.
        /// </summary>
        static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LoggerManager.Write(e.Exception, "AiOPrinter Tools ThreadException", LogLevel.Error, sender);
        }
    }
}
