/*
 * Starts the firmware updater UI as a single instance. If another process with the same name is
 * found, it only logs and exits. Otherwise Main initializes configuration, logging and services,
 * then stops early if the Arial font cannot be created, and sets the UI culture. For
 * administrators it deletes TorraTo.html from the startup folder, then runs TorraToForm. With "-h"
 * the form runs in semi-silent mode, taking an optional printer name from the second argument and
 * auto-update from "-a". The finally block always logs shutdown and exits the logging stage.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;
using Inkjet.Diagnostics.Logging;
using System.Reflection;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Utilities;
using TorraTo;
using System.Resources;
using System.Threading;
using Inkjet.Localization;
using Inkjet.Windows;
using CommonControls.Forms;
using System.Drawing;
using Inkjet.Diagnostics;
using Inkjet.Statistics;
using Inkjet.Core;
using Inkjet.Core.Packages;

namespace TorraTo
{
    static class Program
    {
        #region Member Fields
        #endregion
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            LoggerManager.Default.WriteLog("FW update test--->>>0.", LogLevel.Error, LogCategory.Application);
            try
            {
                // Returns another running process with this process's name when the path check
                // inside RunningInstance matches; null lets startup proceed.
                Process instance = RunningInstance();
                if (instance == null)
                {
                    LoggerManager.Default.WriteLog("FW update test--->>>1.", LogLevel.Error, LogCategory.Application);
                    Initialize();

                    // Returning here still passes through finally, so the logging stage opened by
                    // Initialize is closed.
                    if (IsArialFontError())
                    {
                        LoggerManager.Default.WriteLog("ArialFontError!!!.", LogLevel.Error, LogCategory.Application);
                        return;
                    }    
                  
                    // Both cultures come from Localization.GetUICulture, so formatting and
                    // resource lookup use the same culture.
                    Thread.CurrentThread.CurrentCulture = Localization.GetUICulture();
                    Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();
                    Thread.CurrentThread.Name = "TorraToUI";
                    LoggerManager.Default.WriteLog("FW update test--->>>2.", LogLevel.Error, LogCategory.Application);

                    string filePath = string.Format(@"{0}\TorraTo.html", Application.StartupPath);

                    AppDomain domain = System.Threading.Thread.GetDomain();
                    LoggerManager.Default.WriteLog("FW update test--->>>3.", LogLevel.Error, LogCategory.Application);
                    // The policy must be set before CurrentPrincipal is read; with
                    // WindowsPrincipal policy the cast on the next line succeeds.
                    domain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
                    WindowsPrincipal principal = (WindowsPrincipal)System.Threading.Thread.CurrentPrincipal;
                    LoggerManager.Default.WriteLog("FW update test--->>>4.", LogLevel.Error, LogCategory.Application);

                    if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        LoggerManager.Default.WriteLog("FW update test--->>>5.", LogLevel.Error, LogCategory.Application);
                        // Only an administrator run removes the existing TorraTo.html in the
                        // startup folder.
                        if (File.Exists(filePath))
                        {
                            LoggerManager.Default.WriteLog("FW update test--->>>6.", LogLevel.Error, LogCategory.Application);
                            File.Delete(filePath);
                        }
                        LoggerManager.Default.WriteLog("Firmware Updater Startup", LogLevel.Error, LogCategory.File);
                    }                      

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Unhandled UI-thread exceptions are logged and end the application through
                    // OnApplicationThreadException.
                    Application.ThreadException += new ThreadExceptionEventHandler(OnApplicationThreadException);
                    LoggerManager.Default.WriteLog("FW update test--->>>7.", LogLevel.Error, LogCategory.Application);

                    if (args.Length > 0 && args[0] == "-h")
                    {
                        LoggerManager.Default.WriteLog("FW update test--->>>8.", LogLevel.Error, LogCategory.Application);
                        TorraToForm form = new TorraToForm();
                        // Any non-empty second argument becomes CurrentPrint. So "-h -a" sets
                        // CurrentPrint to "-a" as well as turning on IsAutoUpdate below.
                        if (args.Length > 1 && args[1].Length > 0)
                        {
                            form.CurrentPrint = args[1].ToString();
                        }
                        form.SetSemiSilentMode(true);
                        LoggerManager.Default.WriteLog("FW update test--->>>9.", LogLevel.Error, LogCategory.Application);

                        if (args.Length > 1 && args[1] == "-a")
                        {
                            LoggerManager.Write("Launch firmware updater with arg [-a].", LogLevel.Error, LogCategory.File);
                            form.IsAutoUpdate = true;
                        }

                        // The form is registered for localization before Application.Run shows it.
                        UILocalizationService.Instance.Monitor(form);
                        LoggerManager.Default.WriteLog("FW update test--->>>10.", LogLevel.Error, LogCategory.Application);
                        Application.Run(form);
                        LoggerManager.Default.WriteLog("FW update test--->>>11.", LogLevel.Error, LogCategory.Application);
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("FW update test--->>>12.", LogLevel.Error, LogCategory.Application);
                        // Without "-h", the form runs in its default mode with no printer name or
                        // auto-update flag.
                        TorraToForm form = new TorraToForm();
                        UILocalizationService.Instance.Monitor(form);
                        LoggerManager.Default.WriteLog("FW update test--->>>13.", LogLevel.Error, LogCategory.Application);
                        Application.Run(form);
                        LoggerManager.Default.WriteLog("FW update test--->>>14.", LogLevel.Error, LogCategory.Application);
                    }
                }
                else
                {
                    LoggerManager.Default.WriteLog("RunningInstance() is not null." , LogLevel.Error, LogCategory.Application);
                }              
            }
            catch (Exception e)
            {
                // Any startup or run failure is logged with its full text to every log category.
                LoggerManager.Default.WriteLog(e.ToString(), LogLevel.Error, LogCategory.All);
            }
            finally
            {
                LoggerManager.Default.WriteLog("Shutdown", LogLevel.Error, LogCategory.File);
                Uninitialize();
            }
        }

        /// <summary>
        /// Scans the processes sharing this process's name and skips the current one. For the first
        /// other process, it compares the executing assembly's location (forward slashes turned
        /// into backslashes) with the current process's main module file name and returns that
        /// process on a match.
        /// </summary>
        private static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    if (Assembly.GetExecutingAssembly().
                       Location.Replace("/", "\\") == current.MainModule.FileName)
                    {
                        return process;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Logs the exception, then ends the UI thread's message loop and the application.
        /// </summary>
        private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LoggerManager.Default.WriteException(e.Exception, LogLevel.Information, sender);
            Application.ExitThread();
            Application.Exit();
        }

        /// <summary>
        /// Same setup as in DownloadFwVersions: the config file beside the executable, then
        /// logging, error codes, the service container and package resources. The config must be
        /// loaded first because later code, such as DataCollector's static constructor, reads
        /// values from ProductConfigService.
        /// </summary>
        private static void Initialize()
        {
            // Load product config file    

            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string assemblyPath = Path.GetDirectoryName(currentAssembly.Location);            
            string productConfigFilePath = Path.Combine(assemblyPath, "ProductConfig.xml");

            ProductConfigService.Instance.Initialize(productConfigFilePath, currentAssembly, "TorraTo.ProductConfig.xml");
            LoggerManager.Default.EnterLoggingStage(Properties.Settings.Default.LogFileName, LogFileType.LogFileName, Properties.Settings.Default.LogRegistryKeyName);
            Inkjet.Diagnostics.ErrorManager.Default.Initialize(Properties.Settings.Default.ComponnetID);

            AiOContainer container = new AiOContainer();
            
            ServiceLocator serviceLocaotr = new ServiceLocator(container);            
            container.Register<IServiceLocator>(serviceLocaotr);
            ServiceLocator.SetLocatorProvider(delegate() { return container.Resolve<IServiceLocator>(); });

            PackageUtility.LoadPackageResourceAndConfig(container);            
        }

        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }        

        /// <summary>
        /// Returns false when an Arial font of 16 pixels can be created. Otherwise it shows an
        /// error dialog with the mapped error code string and help URL, logs the failure and
        /// returns true.
        /// </summary>
        private static bool IsArialFontError()
        {
            try
            {
                // Creating the FontFamily throws when Arial is not installed, which sends control
                // to the catch block.
                FontFamily font = new FontFamily("Arial");
                System.Drawing.Font tempFont = new System.Drawing.Font(font, 16, FontStyle.Regular, GraphicsUnit.Pixel);
                return false;
            }
            catch (Exception)
            { 
                ErrorCode code = ErrorCode.CommonControl_FontArial;       
                string codeStr = ErrorManager.Default.GetErrorCodeStr((int)code);
                string codeTopic = ErrorManager.Default.GetErrorURL((int)code);
                SysDefaultFontErrorMessageForm.ShowErrorMessage(Properties.Resources.ArialFontErrorMessage, "<<ProductName>>", codeStr, codeTopic, Properties.Resources.AiO);
                LoggerManager.Write("Arial Font is missing or broken.", LogLevel.Error, LogCategory.File, typeof(Program));
            }
            return true;
        }
    }
}
