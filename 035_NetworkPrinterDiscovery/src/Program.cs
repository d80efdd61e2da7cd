/*
 * Starts the application: it loads product configuration, sets the UI culture, opens logging and
 * the error manager, and quits early if an Arial font cannot be created. It then reads the command
 * line. It either installs a WIA network driver and exits, or runs the discovery workflow UI as a
 * single instance. Exceptions escaping StartUp are logged, and a finally block around StartUp
 * closes the logging stage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using NetworkPrinterDiscovery.Properties;
using System.Drawing;
using Inkjet.Core;
using System.ServiceProcess;
using Inkjet.Configuration;

namespace NetworkPrinterDiscovery
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Initialize must run before the font check, because IsArialFontError asks
            // ErrorManager.Default for the error code text and URL, and that manager is set up in
            // Initialize.
            Initialize();
            if (IsArialFontError())
            {
                return;
            }
            try
            {
                // A failure here is logged and the process then ends normally. Examples are a flag
                // with no following value or a mutex that cannot be made.
                StartUp(args);
            }
            catch (Exception exc)
            {
                LoggerManager.Write(exc, LogPriority.HIGH, typeof(Program));
            }
            finally
            {
                Uninitialize();
            }
        }

        private static void Initialize()
        {
            Assembly exeAssembly = Assembly.GetExecutingAssembly();
            
            string curPath = Path.GetDirectoryName(exeAssembly.Location);
            // Both the path of ProductConfig.xml beside the executable and an embedded resource
            // name of this assembly are handed to the config service.
            ProductConfigService.Instance.Initialize(Path.Combine(curPath, "ProductConfig.xml"), exeAssembly, "NetworkPrinterDiscovery.ProductConfig.xml");
            Thread.CurrentThread.CurrentUICulture = Inkjet.Localization.Localization.GetUICulture();
            // Registered before any form runs so unhandled UI-thread exceptions reach
            // OnApplicationThreadException.
            Application.ThreadException += new ThreadExceptionEventHandler(OnApplicationThreadException);
            LoggerManager.Default.EnterLoggingStage(Settings.Default.LogFileName, LogFileType.Shared, Settings.Default.LogRegistryKeyName);
            Inkjet.Diagnostics.ErrorManager.Default.Initialize(Settings.Default.ComponentID);

            // A failure to read the version is only logged and does not stop startup.
            try
            {
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
                Trace.Write("Executable file version is " + ver);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogPriority.HIGH, LogCategory.Exception, typeof(Program));
            }
        }

        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }

        private static void StartUp(string[] args)
        {
            bool forceWia = false;
            string infFile = string.Empty;
            string hardwareId = string.Empty;
            List<string> selectedPrinterModelName = new List<string>();
            bool isLegacyDriverInstalled = false;
            if (args.Length > 0)
            {
                // Flags are matched case-sensitively, and "/wi", "/hid",
                // "/TORTAZASelectedPrinterModelName" and "/IsLegacyDrvInstalled" consume the next
                // argument via ++i. So "/wia /wi a.inf /hid X" sets forceWia, infFile "a.inf" and
                // hardwareId "X". The model-name flag may repeat, adding one name each time;
                // unknown arguments are skipped.
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "/wi":
                            infFile = args[++i];
                            break;
                        case "/hid":
                            hardwareId = args[++i];
                            break;
                        case "/wia":
                            forceWia = true;
                            break;
                        case "/TORTAZASelectedPrinterModelName":
                            selectedPrinterModelName.Add(args[++i]);
                            break;
                        case "/IsLegacyDrvInstalled":
                            // True when the value contains "true" in any case, e.g. "True"; an
                            // empty value gives false.
                            isLegacyDriverInstalled = string.IsNullOrEmpty(args[++i]) ? false : args[i].ToString().ToLower().Contains("true");
                            break;
                        default:
                            break;
                    }

                }
            }

            // "/wia" wins wherever it appears; the model names and legacy flag are then ignored.
            if (forceWia)
            {
                InstallWiaDriver(infFile, hardwareId);
                return;
            }
            NormalStartUp(selectedPrinterModelName, isLegacyDriverInstalled);

        }

        private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Logs the exception and shuts the application down instead of letting the UI
            // continue.
            LoggerManager.Write(e.Exception, LogPriority.HIGH, sender);

            Application.ExitThread();
            Application.Exit();
        }

        /// <summary>
        /// Returns true after showing the missing-font message when a 16-pixel Arial font cannot be
        /// built; Main then exits.
        /// </summary>
        private static bool IsArialFontError()
        {
            try
            {
                FontFamily fontFamily = new FontFamily("Arial");
                Font font = new Font(fontFamily, 16, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                Inkjet.Diagnostics.ErrorCode errorCode = Inkjet.Diagnostics.ErrorCode.ERROR_PRODUCT_SYSTEM_DEFAULT_FONT_NOT_INSTALLED;
                string errorCodeStr = Inkjet.Diagnostics.ErrorManager.Default.GetErrorCodeStr((int)errorCode);
                string url = Inkjet.Diagnostics.ErrorManager.Default.GetErrorURL((int)errorCode);
                CommonControls.Forms.SysDefaultFontErrorMessageForm.ShowErrorMessage(NetworkPrinterDiscovery.Properties.Resources.ArialFontErrorMessage, "<<ProductName>>", errorCodeStr, url, NetworkPrinterDiscovery.Properties.Resources.AiO);
                return true;
            }
            return false;
        }

        private static void NormalStartUp(List<string> selectedPrinterModelName, bool isLegacyDriverInstalled)
        {
            // Returns silently when another instance is already running.
            if (Utility.IpcUtilities.IsSetupUtilityRunning())
                return;

            // The mutex stays held for the whole Application.Run and is disposed when the UI
            // closes; a null result throws, which Main logs.
            using (Mutex mutex = Utility.IpcUtilities.SetSetupUtilityRunning())
            {
                if (mutex == null)
                    throw new Exception("Can't create user application mutex");

                AiOContainer uiDlg = new AiOContainer();
                // The service locator is registered in the container, and the static provider
                // resolves it back from that same container.
                ServiceLocator servicelocator = new ServiceLocator(uiDlg);
                uiDlg.Register<IServiceLocator>(servicelocator);
                ServiceLocator.SetLocatorProvider(() => { return uiDlg.Resolve<IServiceLocator>(); });
                Inkjet.Core.Packages.PackageUtility.LoadPackageResourceAndConfig(uiDlg);

                Form form;
                // Any model name on the command line selects the TORTAZA form.
                if (selectedPrinterModelName.Count > 0)
                {
                    form = new TORTAZASetupUtilityForm();
                }
                else
                {
                    form = new ContainerForm();
                }
                // Both command-line values reach the workflow under these keys; the list is passed
                // even when empty.
                IDictionary<string, object> workflowProperties = new Dictionary<string, object>();
                workflowProperties.Add("SelectedPrinterModelName", selectedPrinterModelName);
                workflowProperties.Add("IsLegacyDrvInstalled", isLegacyDriverInstalled);
                InstallWorkflowLauncher.BuildEnv(form, workflowProperties);
                Application.Run(form);
            }
        }

        private static void InstallWiaDriver(string infFile, string hardwareId)
        {
            try
            {
                bool reboot;
                // A failure or exception is only logged; no message is shown, and the process
                // exits once StartUp returns.
                bool success = Inkjet.Hardware.Win32.InstallWiaNetworkDriver(hardwareId, infFile, out reboot);

                if (!success)
                {
                    LoggerManager.Write("InstallWiaNetworkDriver failed.", LogPriority.HIGH, LogCategory.Failure, typeof(Program));
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Error occurs during the WIA driver installation.", LogPriority.HIGH, typeof(Program));
            }
        }
    }
}
