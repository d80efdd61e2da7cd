/*
 * Runs the startup and shutdown of the HomeCenter application on top of ApplicationEngine. OnRun
 * either runs a one-shot command (order supplies, print tools, jump list) and returns false, or
 * enforces a single running instance. A second launch passes its workflow or image paths over IPC
 * remoting to the running instance and then quits. The first instance takes a mutex, shows a
 * splash, exposes a VelnetoAiO singleton on a per-user IPC channel, starts stopped Windows
 * services, builds the shell, waits briefly for printers, loads packages in the background and
 * then runs the message loop. When the loop ends, ShutDown releases the mutex and the channel and
 * runs the registered shutdown tasks; ApplicationEnviornment carries the startup type and paths
 * that these steps read.
 */
namespace Inkjet.HomeCenter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Runtime.Serialization.Formatters;
    using System.Security.Principal;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceProcess;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Inkjet.Automation;
    using Inkjet.Automation.RemindRegistration;
    using Inkjet.Configuration;
    using Inkjet.Core;
    using Inkjet.Core.Media._3DPrinting;
    using Inkjet.Core.Media.VideoOperation;
    using Inkjet.Core.Packages;
    using Inkjet.Core.Workflow;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.EasyShare;
    using Inkjet.HomeCenter.Properties;
    using Inkjet.HomeCenter.Winform;
    using Inkjet.HomeCenter.Workflow;
    using Inkjet.Localization;
    using Inkjet.Tools;
    using Inkjet.Utilities;
    using Inkjet.Utilities.WIA;
    using CommonControls.Forms;

    public class AppEngine : ApplicationEngine, IApplication
    {
        /// <summary>
        /// Channel name of the automation service that RemindRegistration tries first; it is read
        /// once from product configuration when the type is initialized.
        /// </summary>
        private static readonly string ServiceIpcChannelName =
            ProductConfigService.Instance.GetStringValue("AutomationServiceChannelName", string.Empty);
        private static readonly string DallaTroServiceName = ProductConfigService.Instance.GetStringValue("HostServiceName", string.Empty);
        /// <summary>
        /// HKLM subkey read by RunStartupTasks; if it cannot be opened, every startup task for that
        /// launch is skipped.
        /// </summary>
        private static readonly string Check4UpdateKey = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
        private static readonly string CheckFirmwareUpdateKey = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
        private const string WiaServiceName = "Stisvc";
        private const string CheckEVRERAValueName = "RegistryLaunchSWUpdator";
        private const string CheckFirmwareValueName = "RegistryLaunchFWUpdator";

        /// <summary>
        /// Services that StartDependentServices checks and starts when they are not running; the
        /// constructor fills it with the WIA service first, then the configured host service.
        /// </summary>
        private readonly List<string> DependentServices = new List<string>();
        /// <summary>
        /// Tick counters shared by every timed section for the Verbose performance log lines; each
        /// section overwrites them, so they only hold the most recent interval.
        /// </summary>
        private int m_iStart;
        private int m_iEnd;
        private string m_strMessage;
        /// <summary>
        /// Tasks queued by RunStartupTasks for its background worker, in the order they run:
        /// software update check first, then firmware update check.
        /// </summary>
        private List<ITask> m_UserApplicationStartupTasks = new List<ITask>();

        /// <summary>
        /// Server channel created by StartAutomation; ShutDown unregisters it and clears the field.
        /// </summary>
        private IpcChannel m_IpcChannel;
        /// <summary>
        /// Held from SetIsFirstInstance until ShutDown; while it is null, ShutDown does nothing, so
        /// only the instance that acquired it cleans up.
        /// </summary>
        private Mutex m_UserApplicationMutex;

        /// <summary>
        /// SplashForm instance
        /// </summary>
        private SplashForm m_SplashForm;

        /// <summary>
        /// Host shell Form
        /// </summary>
        private Form m_Shell;

        /// <summary>
        /// Created lazily by the ApplicationShutdownTasks getter.
        /// </summary>
        private List<ITask> m_ApplicationShutdownTasks;

        public AppEngine() {
            DependentServices.Add(WiaServiceName);
            DependentServices.Add(DallaTroServiceName);
        }

        /// <summary>
        /// Each call makes a new local object; it is separate from the remoted singleton that
        /// StartAutomation registers.
        /// </summary>
        private IVelnetoAiO CreateVelnetoAiO()
        {
            return new VelnetoAiO();
        }

        protected override bool OnRun()
        {
            HomeCenterStartupType startupType = ApplicationEnviornment.StartupType;
            string[] paths = ApplicationEnviornment.Paths;

            // The command-style startup types act once and return false without reaching
            // base.OnRun, so no mutex, IPC channel or shell is set up for them; every other type
            // goes through the single-instance path in the default branch.
            switch (startupType)
            {
                case HomeCenterStartupType.OrderSupplies:
                    CreateVelnetoAiO().OpenOrderSupplies();
                    return false;
                case HomeCenterStartupType.PrintTools:
                    CreateVelnetoAiO().OpenPrintTools(false);
                    return false;
                case HomeCenterStartupType.CreateJumpList:
                    CreateJumpList();
                    return false;
                case HomeCenterStartupType.ClearJumpList:
                    ClearJumpList();
                    return false;
                case HomeCenterStartupType.CloudPrintingSetup:
                    CreateVelnetoAiO().OpenPrintTools(true);
                    return false;
                default:
                    {
                        // A second launch passes on its request and exits before the guest check,
                        // before taking the mutex and before any initialization.
                        if (IsFirstInstance() == false)
                        {
                            ActivateFirstInstance();
                            return false;
                        }

                        // Reject launching under the 'guest' login
                        if (WindowsSecurity.IsGuest == true)
                        {
                            CommonControls.Forms.MessageForm.Show(
                                        Resources.ErrorMsgLaunchUsingGuest,
                                        "<<ProductName>>", 
                                        MessageBoxButtons.OK,
                                        MessageFormDefaultButton.Button1,
                                        true);
                            return false;
                        }

                        // The mutex is taken after the guest check, so a rejected guest launch
                        // never holds it.
                        if (SetIsFirstInstance() == false)
                        {
                            LoggerManager.Write("Can not set first instance", LogLevel.Warning, LogCategory.Exception, this);
                            return false;
                        }

                        return base.OnRun();
                    }
            }
        }

        /// <summary>
        /// The splash is shown first so it stays visible during base.Init and DoInit. Each step's
        /// duration is logged in ms; for example, TickCount 1000 before and 1250 after logs 250ms.
        /// </summary>
        protected override void Init()
        {
            m_iStart = Environment.TickCount;
            CreateSplashForm();
            m_iEnd = Environment.TickCount;
            m_strMessage = string.Format("CreateSplashForm in AppEngine costs {0}ms", m_iEnd - m_iStart);
            LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);

            m_iStart = Environment.TickCount;
            base.Init();
            m_iEnd = Environment.TickCount;
            m_strMessage = string.Format("base.Init in AppEngine costs {0}ms", m_iEnd - m_iStart);
            LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);

            m_iStart = Environment.TickCount;
            DoInit();
            m_iEnd = Environment.TickCount;
            m_strMessage = string.Format("DoInit in AppEngine costs {0}ms", m_iEnd - m_iStart);
            LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);
        }

        private void DoInit()
        {
            LoggerManager.Write("------------------Start Initialization------------------", LogLevel.Verbose, LogCategory.Performance, this);
            // Any exception ends the sequence and is swallowed. If StartAutomation throws, the
            // dependent services, DLL directory, certificate policy and update prompt flags are
            // all left unset, but startup still goes on.
            try
            {
                StartAutomation();
                StartDependentServices();
                SetDllLoadingDirectory();
                SetSslCertPolicy();
                AutomaticUpdateHost.Instance.NeedToPrompt = true;
                AutomaticUpdateHost.Instance.HoldPromption = false;
            }
            catch
            {
            }
        }

        protected override void InitContainer()
        {
            // The base registrations come first; then the container itself, this engine and a new
            // VelnetoAiO are registered so later code can resolve them.
            base.InitContainer();
            Container.Register<IAiOContainer>(Container);
            Container.Register<IApplication>(this);
            Container.Register<IVelnetoAiO>(CreateVelnetoAiO());
        }

        protected override object CreateShell()
        {
            // The shell is registered under the key MainForm and as IScrollManager before the
            // package manager starts, so package code that resolves either one gets this form.
            ContainerForm shell = new ContainerForm();
            Container.Register<Control>("MainForm", shell);
            Container.Register<IScrollManager>(shell);

            // This function must be invoked before package resolving
            JumpManager jumpManager = new JumpManager();
            Container.Register<JumpManager>(jumpManager);

            // StartUp only begins the package manager here; OnShellCreated runs the packages and
            // then resolves them by category on a background thread.
            IPackageManager packageManager = Container.Resolve<IPackageManager>();
            packageManager.StartUp();

            return shell;
        }

        protected override void OnShellCreated(object shell)
        {
            // Printers are initialized with status updates turned off, before base.OnShellCreated
            // runs; a missing hardware manager skips this step.
            IHardwareManager hardwareManager = Container.Resolve<IHardwareManager>();
            if (null != hardwareManager)
            {
                hardwareManager.AiOPrinters.UpdatePrinterStatus = false;
                hardwareManager.AiOPrinters.Initialize(String.Empty);
            }

            // This timing covers base.OnShellCreated, the package run, the hardware wait and
            // starting the plugin loader, but not the background resolution itself.
            m_iStart = Environment.TickCount;
            base.OnShellCreated(shell);

            IPackageManager packageManager = ServiceLocator.Current.GetService<IPackageManager>();
            packageManager.Run();

            try
            {
                IHardwareManager im = ServiceLocator.Current.GetService<IHardwareManager>();
                // Blocks the UI thread for up to 5000 ms until RefreshCompleted fires. If the
                // refresh finished before the handler was attached, the full 5 seconds pass. The
                // handler is detached afterwards either way.
                ManualResetEvent hardwareWaitEvent = new ManualResetEvent(false);
                EventHandler handler = (e, ar) => hardwareWaitEvent.Set();
                im.AiOPrinters.RefreshCompleted += handler;
                hardwareWaitEvent.WaitOne(5000, false);
                im.AiOPrinters.RefreshCompleted -= handler;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Wait for hardware refresh failed.", LogLevel.Error, this);
            }

            // The returned MediaCenter is not kept; only the lookup itself is wanted here.
            ServiceLocator.Current.GetService<MediaCenter>();

            Inkjet.Utilities.BackgroundWorker pluginLoader = new Inkjet.Utilities.BackgroundWorker();
            // The worker thread does not take the UI thread's culture, so it is set before
            // resolving; the lambda captures the packageManager local resolved above.
            pluginLoader.DoWork += (e, ar) =>
            {
                // Set package background thread culture for invoking WIA 
                System.Threading.Thread.CurrentThread.CurrentUICulture = Inkjet.Localization.Localization.GetUICulture();
                packageManager.ResolvePackageByCategory(Categories.All);
            };
            pluginLoader.RunWorkerAsync();
            m_iEnd = Environment.TickCount;
            m_strMessage = string.Format("OnShellCreated in AppEngine costs {0}ms", m_iEnd - m_iStart);
            LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);
        }

        protected override void RunWithShell(object shell)
        {
            m_iStart = Environment.TickCount;

            HomeCenterStartupType startupType = ApplicationEnviornment.StartupType;
            string[] paths = ApplicationEnviornment.Paths;
            IVelnetoAiO c4UserApp = ServiceLocator.Current.GetService<IVelnetoAiO>();

            // Startup tasks run only when no paths were given; with paths, the images are opened
            // and the startup type is ignored.
            if (null != c4UserApp)
            {
                if (null == paths)
                {
                    RunStartupTasks();
                    // Only these five types map to workflows. Their ToString names must equal the
                    // names given in RegisterWorkflows; for example, ThreeDPrinting starts the
                    // workflow registered as "ThreeDPrinting". Normal and any other type only show
                    // the shell.
                    switch (startupType)
                    {
                        case HomeCenterStartupType.Edit:
                        case HomeCenterStartupType.Scan:
                        case HomeCenterStartupType.Tools:
                        case HomeCenterStartupType.VideoPrinting:
                        case HomeCenterStartupType.ThreeDPrinting:
                            c4UserApp.StartWorkflow(startupType.ToString());
                            break;
                    }
                }
                else
                {
                    c4UserApp.OpenPrintImages(paths);
                }
            }

            // The splash is closed before the shell is shown, so the two windows never appear
            // together.
            DestroySplashForm();

            m_Shell = shell as Form;
            UILocalizationService.Instance.Monitor(m_Shell);
            m_Shell.Show();
            m_Shell.Refresh();

            // Focus goes to the header bar only when a control is registered under HeaderBarView.
            Control header = ServiceLocator.Current.GetService<Control>("HeaderBarView");

            if (header != null)
            {
                header.Focus();
            }

            // The standard sync event is fired only after the shell is visible.
            IpcUtilities.FireWindowsEvent(IpcUtilities.SyncEvent_Standard);

            m_iEnd = Environment.TickCount;
            m_strMessage = string.Format("Before RunApplication in RunWithShell of AppEngine costs {0}ms", m_iEnd - m_iStart);
            LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);

            // The 3D printing navigation is shown just before the message loop starts, when that
            // service is available.
            I3DPrintingService printingService = ServiceLocator.Current.GetService<I3DPrintingService>();
            if (printingService != null)
            {
                printingService.ShowNavigationAfterInstall();
            }

            RunApplication();
        }

        /// <summary>
        /// The registration names are the keys that StartWorkflow looks up; if no workbench
        /// resolves, no workflows are registered.
        /// </summary>
        protected override void RegisterWorkflows()
        {
            IWorkBench wb = Container.Resolve<IWorkBench>();
            if (wb == null)
                return;
            wb.Register("Edit", new EditWorkflow());
            wb.Register("VideoPrinting", new VideoPrintingWorkflow());
            wb.Register("ThreeDPrinting", new ThreeDPrintingWorkflow());
            wb.Register("Scan", new ScanWorkflow());
            wb.Register("Tools", new ToolsDocumentWorkflow());
            wb.Register("HomeCenterSettingsWorkflow", new HomeCenterSettingsWorkflow());
        }

        public void RunApplication()
        {
            // Application.Run blocks until the shell closes; ShutDown then runs on this same
            // thread.
            Application.Run(m_Shell);
            ShutDown();
        }

        public void ShutDown()
        {
            try
            {
                // Only the process that acquired the mutex goes on; any other returns before
                // anything is saved.
                if (m_UserApplicationMutex == null)
                {
                    return;
                }

                // This Save also persists the IsFirstLaunch flag that RunStartupTasks cleared.
                Settings.Default.HomeCenterExitNormally = true;
                Settings.Default.Save();

                // Each cleanup step has its own try, so a failure in one does not skip the ones
                // after it.
                try
                {
                    if (m_UserApplicationMutex != null)
                    {
                        m_UserApplicationMutex.Close();
                        m_UserApplicationMutex = null;
                    }
                }
                catch
                {
                }

                try
                {
                    if (m_IpcChannel != null)
                    {
                        ChannelServices.UnregisterChannel(m_IpcChannel);
                        m_IpcChannel = null;
                    }
                }
                catch
                {
                }

                try
                {
                    if (EasySharePlatform.Instance != null && EasySharePlatform.Instance.Initialized)
                    {
                        // Disposal runs on a worker and is not awaited, so ShutDown can return
                        // before EasyShare has been disposed.
                        Inkjet.Utilities.BackgroundWorker disposereWorker = new Inkjet.Utilities.BackgroundWorker();
                        disposereWorker.DoWork += (e, ar) =>
                        {
                            if (EasySharePlatform.Instance != null)
                            {
                                EasySharePlatform.Instance.Dispose();
                            }
                        };
                        disposereWorker.RunWorkerAsync();
                    }
                }
                catch
                {
                }

                VideoThumbnailStore.Close();

                // Each task's exception is swallowed so the later tasks still run; if no tasks
                // were added, the getter returns an empty list.
                foreach (ITask task in ApplicationShutdownTasks)
                {
                    try
                    {
                        task.Execute();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything that escapes the inner guards, such as a failed settings save, is
                // logged and then rethrown to the caller.
                LoggerManager.Default.WriteLog(ex.ToString(), LogLevel.Error, LogCategory.All, this);
                throw;
            }
        }

        /// <summary>
        /// Create SplashForm
        /// </summary>
        protected void CreateSplashForm()
        {
            m_SplashForm = new SplashForm();
            m_SplashForm.Cursor = Cursors.WaitCursor;
            m_SplashForm.Show();
        }

        /// <summary>
        /// Close splash form, free resource
        /// </summary>
        protected void DestroySplashForm()
        {
            if (m_SplashForm != null)
            {
                m_SplashForm.Cursor = Cursors.Default;
                SplashForm splash = m_SplashForm;
                splash.Close();
            }
        }

        private void CreateJumpList()
        {
            try
            {
                // Failures are only logged; OnRun returns false whether or not this step succeeds.
                JumpListCreator.Instance.AddTasks();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        private void ClearJumpList()
        {
            try
            {
                JumpListCreator.Instance.RemoveTasks();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        public bool IsFirstInstance()
        {
            try
            {
                // An exception is reported as "not first", which sends the launch to
                // ActivateFirstInstance.
                return (IpcUtilities.IsHomeCenterRunning() == false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when no instance is running. The URL follows StartAutomation's naming: the
        /// channel name with the user name appended as the port, then a slash and the automation
        /// object name.
        /// </summary>
        private IVelnetoAiO GetUserApplicationInterface()
        {
            if (IpcUtilities.IsHomeCenterRunning() == false)
            {
                return null;
            }

            string url = @"ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                        IpcUtilities.GetUserName() + "/" +
                        IpcUtilities.UserApplicationAutomationObjectName;

            try
            {
                // Activator.GetObject only builds a proxy, so a connection failure shows up at the
                // first remote call rather than here.
                IVelnetoAiO app = (IVelnetoAiO)Activator.GetObject(
                    typeof(IVelnetoAiO),
                    url);

                return app;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);

                // The fallback builds the same URL and tries once more; if that fails too, it is
                // logged and null is returned.
                try
                {
                    string reUrl = @"ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                        IpcUtilities.GetUserName() + "/" +
                        IpcUtilities.UserApplicationAutomationObjectName;

                    IVelnetoAiO app = (IVelnetoAiO)Activator.GetObject(
                        typeof(IVelnetoAiO),
                        reUrl);

                    return app;
                }
                catch (Exception ex1)
                {
                    LoggerManager.Write(ex1, LogLevel.Error, this);
                }
            }

            return null;
        }

        private void ActivateFirstInstance()
        {
            HomeCenterStartupType startupType = ApplicationEnviornment.StartupType;
            string[] paths = ApplicationEnviornment.Paths;

            // Brings to the front the first process with the same name (compared
            // case-insensitively) that has a main window; the loop stops at the first match.
            Process[] ProcessList = Process.GetProcesses();
            Process This = Process.GetCurrentProcess();
            foreach (Process process in ProcessList)
            {
                // A process that ends during the walk throws here; it is not the one to activate,
                // and the request must still be handed over below.
                try
                {
                if ((process.ProcessName.ToLower().Equals(This.ProcessName.ToLower())) &&
                    process.MainWindowHandle != IntPtr.Zero)
                {
                    Window.SetActive(process.MainWindowHandle);
                    break;
                }
                }
                catch (InvalidOperationException)
                {
                }
            }

            LoggerManager.Default.WriteLog("A UserApplication has been started.", LogLevel.Error, LogCategory.Configuration, this);

            // The forwarding mirrors RunWithShell: paths open images, the five workflow types
            // start their workflow, and any other type passes nothing. If no proxy is available,
            // nothing is passed, but the window was already activated.
            IVelnetoAiO c4UserApp = GetUserApplicationInterface();
            if (c4UserApp != null)
            {
                if (null == paths)
                {
                    switch (startupType)
                    {
                        case HomeCenterStartupType.Edit:
                        case HomeCenterStartupType.Scan:
                        case HomeCenterStartupType.Tools:
                        case HomeCenterStartupType.VideoPrinting:
                        case HomeCenterStartupType.ThreeDPrinting:
                            c4UserApp.StartWorkflow(startupType.ToString());
                            break;
                        default:
                            return;
                    }
                }
                else
                {
                    c4UserApp.OpenPrintImages(paths);
                }
            }
        }

        public bool SetIsFirstInstance()
        {
            // The mutex stays open for the life of the process; a null result means it could not
            // be taken, and OnRun then exits.
            m_UserApplicationMutex = IpcUtilities.SetHomeCenterRunning();
            return m_UserApplicationMutex != null;
        }

        #region StartupTasks
        private void RunStartupTasks()
        {
            LoggerManager.Default.WriteLog("RunStartupTasks", LogLevel.Error, LogCategory.Configuration, this);
            // Only Normal launches run startup tasks; workflow launches skip all of them.
            if (ApplicationEnviornment.StartupType == HomeCenterStartupType.Normal)
            {
                try
                {
                    bool isLaunchEVRERA = false;

                    // A missing key returns from the whole method. This skips scan recovery, the
                    // background tasks and the closing log line.
                    using (RegistryKey checkEVRERAKey = Registry.LocalMachine.OpenSubKey(Check4UpdateKey))
                    {
                        if (checkEVRERAKey == null)
                        {
                            LoggerManager.Write(String.Format("Can not open registry key: \"{0}\"", Check4UpdateKey), LogLevel.Warning, LogCategory.Exception, this);
                            return;
                        }

                        // A missing value reads as 0. A value that is not an int throws on the
                        // cast and is caught below, which also skips the remaining tasks.
                        int evreRaSetting = (int)checkEVRERAKey.GetValue(CheckEVRERAValueName, 0);
                        isLaunchEVRERA = (evreRaSetting == 1);
                    }

                    // Update checks need the value 1 and a launch that is not the first. For
                    // example, value 1 on the first launch queues nothing but clears the flag, so
                    // the next launch queues both checks.
                    bool checkEVRERA = isLaunchEVRERA && !Settings.Default.IsFirstLaunch;
                    if (checkEVRERA)
                    {
                        Check4UpdateStartupTask check4UpdateStartupTask = new Check4UpdateStartupTask();
                        m_UserApplicationStartupTasks.Add(check4UpdateStartupTask);

                        CheckFirmwareUpdate checkFirmwareUpdate = new CheckFirmwareUpdate();
                        m_UserApplicationStartupTasks.Add(checkFirmwareUpdate);
                    }

                    Settings.Default.IsFirstLaunch = false;

                    // Scan crash recovery runs synchronously on the UI thread, before the worker
                    // starts.
                    ScanCrashRecoverStartupTask scanRecover = new ScanCrashRecoverStartupTask();
                    scanRecover.Executed += OnScanRecoverExcuted;
                    scanRecover.Execute();


                    Inkjet.Utilities.BackgroundWorker startupTasksWorker = new Inkjet.Utilities.BackgroundWorker();
                    // The queued update tasks run in order on a worker, followed by the
                    // registration reminder; nothing waits for them to finish.
                    startupTasksWorker.DoWork += (e, ar) =>
                        {
                            foreach (ITask task in m_UserApplicationStartupTasks)
                            {
                                task.Execute();
                            }
                            RemindRegistration();
                        };
                    startupTasksWorker.RunWorkerAsync();
                    // m_iStart is not reset in this method, so the logged time runs from the start
                    // of RunWithShell and ends once the worker is launched, not when the reminder
                    // finishes.
                    m_iEnd = Environment.TickCount;
                    m_strMessage = string.Format("RemindRegistration in AppEngine costs {0}ms", m_iEnd - m_iStart);
                    LoggerManager.Write(m_strMessage, LogLevel.Verbose, LogCategory.Performance, this);
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, -1, this);
                }
            }

            LoggerManager.Default.WriteLog("RunStartupTasks end", LogLevel.Error, LogCategory.Configuration, this);
        }

        private void OnScanRecoverExcuted()
        {
        }

        private void RemindRegistration()
        {
            Type serviceType = typeof(RpcRemotingObject);
            string serviceUrl = string.Format("ipc://{0}/{1}", ServiceIpcChannelName, serviceType.Name);

            // The service is tried first by handing it a delegate to invoke. If connecting or
            // invoking throws, DoRemindRegistration is called directly in this process.
            try
            {
                RpcRemotingObject service = Activator.GetObject(serviceType, serviceUrl) as RpcRemotingObject;
                if (service != null)
                {
                    MethodInvoker invoker = new MethodInvoker(() => DoRemindRegistration(true));
                    service.Invoke(invoker);
                }
            }
            catch (Exception)
            {
                LoggerManager.Write("Try to launch registration app directly by hc", LogLevel.Error, LogCategory.Configuration, this);
                try
                {
                    DoRemindRegistration(false);
                }
                catch (Exception ex1)
                {
                    LoggerManager.Write(ex1, LogLevel.Error, this);
                }
            }
        }

        private static void DoRemindRegistration(bool bInServiceContext)
        {
            try
            {
                // A reminder is shown only when the machine is online and NeedRemind agrees; any
                // failure is logged under Application.
                bool isConnectedToInternet = InternetStatus.IsConnectedToInternet();

                if (isConnectedToInternet && RegisterRemind.NeedRemind(false))
                {
                    RegisterRemind.Remind(false);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, "Application");
            }
        }
        #endregion StartupTasks

        #region Automation
        public void StartAutomation()
        {
            try
            {
                // The port name gets the user name appended, so each Windows user has their own
                // endpoint. Setting authorizedGroup to the current account name limits connections
                // to that account.
                IDictionary props = new Hashtable();
                props["portName"] = IpcUtilities.UserApplicationIpcChannelName + IpcUtilities.GetUserName();
                props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                props["exclusiveAddressUse"] = false;
                BinaryClientFormatterSinkProvider clientFormatter = new BinaryClientFormatterSinkProvider();
                BinaryServerFormatterSinkProvider serverFormatter = new BinaryServerFormatterSinkProvider();
                // Low keeps the server formatter to the basic set of types it will deserialize.
                serverFormatter.TypeFilterLevel = TypeFilterLevel.Low;
                m_IpcChannel = new IpcChannel(props, clientFormatter, serverFormatter);
                ChannelServices.RegisterChannel(m_IpcChannel, false);
                // Singleton mode makes one VelnetoAiO object serve every remote call;
                // GetUserApplicationInterface reaches it with the same port and object name.
                RemotingConfiguration.RegisterWellKnownServiceType(
                    typeof(VelnetoAiO),
                    IpcUtilities.UserApplicationAutomationObjectName,
                    WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, -1, this);
                // Rethrown so that DoInit stops before the steps that follow.
                throw;
            }
        }
        #endregion Automation

        private void StartDependentServices()
        {
            // A service whose status cannot be read is logged and left out of the list, so it is
            // never started.
            List<string> stoppedServices = new List<string>();

            foreach (string serviceName in DependentServices)
            {
                try
                {
                    ServiceControllerStatus serviceStatus = ServiceUtility.GetServiceStatus(serviceName);
                    if (serviceStatus != ServiceControllerStatus.Running)
                    {
                        stoppedServices.Add(serviceName);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }

            if (stoppedServices.Count == 0)
            {
                return;
            }

            if (WindowsSecurity.IsAdmin)
            {
                // 10000 ms, so each StartService call waits up to 10 seconds.
                TimeSpan timeout = new TimeSpan(0, 0, 0, 0, 10000);
                foreach (string serviceName in stoppedServices)
                {
                    try
                    {
                        ServiceUtility.StartService(serviceName, timeout);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LogLevel.Error, this);
                    }
                }
            }
            else
            {
                // Without admin rights, the names go as arguments to a helper next to the
                // assembly. For example, if only WIA is stopped, the arguments are: service start
                // "Stisvc". The UI thread waits for the helper to exit.
                StringBuilder sb = new StringBuilder();
                sb.Append("service start");
                foreach (string serviceName in stoppedServices)
                {
                    sb.AppendFormat(" \"{0}\"", serviceName);
                }

                try
                {
                    string assemblyFileName = typeof(AppEngine).Assembly.Location;
                    // Falls back to the startup folder when the assembly has no location.
                    string asmFolder = assemblyFileName != null ? Path.GetDirectoryName(assemblyFileName) : Application.StartupPath;
                    string adminToolsPath = Path.Combine(asmFolder, "Inkjet.AdminUtility.exe");

                    ProcessStartInfo psi = new ProcessStartInfo(adminToolsPath, sb.ToString());
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    Process process = Process.Start(psi);
                    process.WaitForExit();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }
        }

        private void SetSslCertPolicy()
        {
            // This replaces the process-wide callback, so every HTTPS request made through
            // ServicePointManager goes through this check.
            ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }

        bool ValidateServerCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslpolicyerrors)
        {
            // Details are logged only when there are errors; the certificate is accepted exactly
            // when there are no policy errors.
            if (sslpolicyerrors != SslPolicyErrors.None)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("Certificate Error: {0}", sslpolicyerrors));
                sb.AppendLine(string.Format("Certificate Issuer: {0}", certificate.Issuer ?? "Empty"));
                sb.AppendLine(string.Format("Certificate Subject: {0}", certificate.Subject == null ? "Empty" : certificate.Subject));
                sb.AppendLine(string.Format("Certificate Effective Date: {0}", certificate.GetEffectiveDateString()));
                sb.AppendLine(string.Format("Certificate Expiration Date: {0}", certificate.GetExpirationDateString()));

                LoggerManager.Write(sb.ToString(), LogLevel.Warning, LogCategory.Performance, this);
            }

            return sslpolicyerrors == SslPolicyErrors.None;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32.dll", EntryPoint = "ExpandEnvironmentStringsW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        static extern uint ExpandEnvironmentStrings(string lpSrc, StringBuilder lpDst, int nSize);

        private static void SetDllLoadingDirectory()
        {
            // %SystemRoot% is expanded into a 512-character buffer and passed to SetDllDirectory;
            // a failure is only logged.
            StringBuilder builder = new StringBuilder(512);
            ExpandEnvironmentStrings("%SystemRoot%", builder, builder.Capacity);
            bool isSucceeded = SetDllDirectory(builder.ToString());
            if (!isSucceeded)
            {
                string description = "SetDllDirectory(\"" + builder.ToString() + "\") failed.";
                LoggerManager.Write(description, LogLevel.Warning, LogCategory.Exception);
            }
        }

        /// <summary>
        /// Gets or sets ApplicationShutdownTasks
        /// </summary>
        public List<ITask> ApplicationShutdownTasks
        {
            get
            {
                // Assigning null through the setter gives an empty list on the next read.
                if (m_ApplicationShutdownTasks == null)
                {
                    m_ApplicationShutdownTasks = new List<ITask>();
                }

                return this.m_ApplicationShutdownTasks;
            }

            set { m_ApplicationShutdownTasks = value; }
        }
    }

    /// <summary>
    /// Process-wide startup values read by OnRun, RunWithShell, ActivateFirstInstance and
    /// RunStartupTasks; a non-null Paths means those images are opened instead of starting a
    /// workflow.
    /// </summary>
    public static class ApplicationEnviornment
    {
            /// <summary>
        /// Gets or sets StartupType
        /// </summary>
        public static HomeCenterStartupType StartupType
        {
            get;
            set;
        }
            /// <summary>
            /// Gets or sets Paths
            /// </summary>
            public static string[] Paths
            {
                get;
                set;
            }
    }
}
