/*
 * Hosts the printer tools workspace page: a WinForms panel of link labels whose visibility follows
 * the currently selected all-in-one printer, and whose click handlers launch tools for that
 * printer. At construction it takes the printer collection from the service locator and sets link
 * visibility through UpdateControlState. It repeats that update whenever the collection reports a
 * current-printer or status change, moving to the UI thread first. Most printer handlers share one
 * gate: if no current printer is online, they show a printer picker and check again. They then
 * route to an SDK call, a presenter resolved by key, a URL or a dialog. The last clicked link is
 * remembered so focus can return to it, and printer event subscriptions are removed on application
 * exit and on dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using CommonControls.Forms;

using Inkjet.Automation;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Windows;
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Core.Statistics;

using AiOPrinterTools.Utilities;

namespace AiOPrinterTools
{
    /// <summary>
    /// Workspace content form placed inside the workflow shell. Its state lives on the UI thread,
    /// and the public helpers near the end marshal themselves there when called from other threads.
    /// </summary>
    public class WorkspaceForm : WorkflowForm
    {

        #region Private Member

        /// <summary>
        /// Printer collection shared with the hardware manager. It is set once in
        /// InitializeConnectedPrinters and stays null if that service is missing, so methods that
        /// read it without a check then throw into their own catch blocks.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Filled lazily by the WindowManager property; stays null if the service lookup yields
        /// nothing usable.
        /// </summary>
        private IWindowManager m_WindowManager;
        /// <summary>
        /// Holds the presenter most recently opened by a settings link. Each such click resolves a
        /// new instance by key and replaces this one.
        /// </summary>
        private IWorkflowPageContent m_WorkflowPageContent;

        // current printer defines
        private readonly string m_NavigatePictureName = Properties.Resources.HomeVelnetoLogoImageName;
        /// <summary>
        /// The picture name above and this text are read once from resources and exposed unchanged
        /// through NavigatePictureName and NavigateText.
        /// </summary>
        private readonly string m_NavigateText = Properties.Resources.PrintTools;

        #endregion

        #region Constructor/Dispose

        /// <summary>
        /// The order matters. InitializeComponent must create the link labels before
        /// InitializeConnectedPrinters runs, because that call ends up in UpdateControlState, which
        /// sets their Visible flags.
        /// </summary>
        public WorkspaceForm(IPCAdapter adapter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Subscribes to printer events and sets the first link visibility. Without a hardware
            // manager the form still builds, with no printer events.
            InitializeConnectedPrinters();
            // Unsubscribing on application exit matters because the printer collection can outlive
            // this form and would keep calling a form that is gone.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            HelpId = "8";
            try
            {
                // Wrapped so that an adapter that fails on subscription, including a null adapter,
                // only logs. Construction still finishes and the cloud setup link keeps working.
                adapter.RunEvent += new EventHandler(adapter_RunEvent);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
            }
        }

        /// <summary>
        /// Lets another process or component trigger cloud printing setup through the adapter. The
        /// UI helpers in RunCloudPrintingSetup check InvokeRequired, so this works from whichever
        /// thread raises RunEvent.
        /// </summary>
        private void adapter_RunEvent(object sender, EventArgs e)
        {
            RunCloudPrintingSetup();
        }
        /// <summary>
        /// Lazy accessor. While the lookup keeps giving null, every read tries the lookup again
        /// instead of caching the failure.
        /// </summary>
        private IWindowManager WindowManager
        {
            get
            {
                if (m_WindowManager == null)
                {
                    InitializeWindowManager();
                }
                return m_WindowManager;
            }
        }

        /// <summary>
        /// Exposes the last opened presenter. The settings link handlers overwrite it on each
        /// successful click.
        /// </summary>
        public IWorkflowPageContent WorkflowPageContent
        {
            get { return m_WorkflowPageContent; }
            set { m_WorkflowPageContent = value; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns early, leaving m_AiOPrinters null, when no hardware manager is registered. All
        /// later uses then rely on their own null checks or catch blocks.
        /// </summary>
        private void InitializeConnectedPrinters()
        {
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
            if (hardwareManager == null)
            {
                return;
            }

            m_AiOPrinters = hardwareManager.AiOPrinters;

            // Runs before the subscriptions so the links match the current state even if no event
            // ever fires. CurrentPrinterChanged and PrinterStatusChanged share one handler,
            // because its EventArgs parameter accepts both event signatures.
            UpdateControlState();
            m_AiOPrinters.CurrentPrinterChanged += new EventHandler(m_AiOPrinters_PrinterStatusChanged);
            m_AiOPrinters.PrinterStatusChanged += new EventHandler<PrinterStatusChangedEventArgs>(m_AiOPrinters_PrinterStatusChanged);
        }

        /// <summary>
        /// Safe to call more than once. It is called from ApplicationExit and again from Dispose,
        /// and the null check covers the case where no hardware manager was found.
        /// </summary>
        private void UninitializeConnectedPrinters()
        {
            if (m_AiOPrinters == null)
            {
                return;
            }

            // Removal works with new delegate instances because delegate equality compares the
            // target object and method, not the instance.
            m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(m_AiOPrinters_PrinterStatusChanged);
            m_AiOPrinters.PrinterStatusChanged -= new EventHandler<PrinterStatusChangedEventArgs>(m_AiOPrinters_PrinterStatusChanged);
        }

        private void InitializeWindowManager()
        {
            // GetAllServices is cast with 'as'. m_WindowManager is therefore set only when the
            // value returned itself implements IWindowManager; otherwise it stays null.
            m_WindowManager = ServiceLocator.Current.GetAllServices<IWindowManager>() as IWindowManager;
        }

        /// <summary>
        /// Fires once when the application shuts down, before this form is necessarily disposed.
        /// </summary>
        void Application_ApplicationExit(object sender, EventArgs e)
        {
            UninitializeConnectedPrinters();
        }

        /// <summary>
        /// Check whether NetworkPrinterDiscovery is launched.
        /// </summary>
        /// <returns>True: network discovery is launched. </returns>
        private static bool NetworkPrinterDiscoveryIsAlive()
        {
            // Scans every running process. ProcessName holds the image name without its extension,
            // so both sides are lowercased and compared in full.
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.ProcessName.ToLower().Equals(PrinterToolsUtilities.NetworkPrinterDiscovery.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the discovery executable as an assembly from the startup folder and drives its
        /// setup type through reflection on the calling (UI) thread. Execute runs synchronously, so
        /// this method returns only when that setup does.
        /// </summary>
        private void LaunchNetworkPrinterDiscovery()
        {
            try
            {
                string networkPrinterDiscoveryAssemblyPath = Path.Combine(Application.StartupPath, PrinterToolsUtilities.NetworkPrinterDiscoveryEXE);
                // LoadFile throws when the file is missing or is not a managed assembly. That path
                // ends in the catch below, which logs and shows the failure message.
                Assembly networkPrinterDiscoveryAssembly = Assembly.LoadFile(networkPrinterDiscoveryAssemblyPath);
                if (networkPrinterDiscoveryAssembly == null)
                {
                    return;
                }

                // With throwOnError set to true, a missing type raises TypeLoadException, which
                // the catch handles in the same way as a load failure.
                Type networkLaunchSetupUtilityType = networkPrinterDiscoveryAssembly.GetType("NetworkPrinterDiscovery.HCLaunchSetupUtility", true);
                if (networkLaunchSetupUtilityType == null)
                {
                    return;
                }

                // Needs a public parameterless constructor; otherwise Activator throws into the
                // catch.
                object setupUtilityObject = Activator.CreateInstance(networkLaunchSetupUtilityType);

                // The Properties setter, when present, receives an empty dictionary before
                // Execute, so the setup starts with no options.
                PropertyInfo propertyInfo = networkLaunchSetupUtilityType.GetProperty("Properties", BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
                if (propertyInfo != null)
                {
                    var dictionary = new System.Collections.Generic.Dictionary<string, object>();
                    propertyInfo.SetValue(setupUtilityObject, dictionary, null);
                }

                MethodInfo setupCallMethodInfo = networkLaunchSetupUtilityType.GetMethod("Execute", BindingFlags.Instance | BindingFlags.Public);
                if (setupCallMethodInfo != null)
                {
                    // Exceptions thrown inside Execute arrive wrapped in TargetInvocationException
                    // and are caught below like any other failure.
                    setupCallMethodInfo.Invoke(setupUtilityObject, null);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                ShowFailToLaunchNetworkDiscoveryMessage();
            }
        }

        /// <summary>
        /// Starts the discovery executable by relative name without the shell and blocks until it
        /// exits. The signature matches BackgroundWorker.DoWork, and run there it executes off the
        /// UI thread.
        /// </summary>
        private void NeworkPrinterDiscoveryWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var _process = new Process();
                var _startInfo = new ProcessStartInfo(PrinterToolsUtilities.NetworkPrinterDiscoveryEXE);
                _startInfo.UseShellExecute = false;
                _process.StartInfo = _startInfo;
                _process.EnableRaisingEvents = true;

                // Only Win32Exception, such as a file not found, is caught here.
                // ShowFailToLaunchNetworkDiscoveryMessage marshals itself to the UI thread when
                // called from another thread.
                _process.Start();
                _process.WaitForExit();
            }
            catch (Win32Exception ex)
            {
                LoggerManager.Write(ex, "Start NetworkPrinterDiscovery.exe failed.", LogType.Unhandled, this);
                ShowFailToLaunchNetworkDiscoveryMessage();
            }
        }

        /// <summary>
        /// After discovery finishes, printer status is refreshed so newly found printers can update
        /// the links through the status event. The UI is re-enabled and this window is brought back
        /// to the front.
        /// </summary>
        private void NeworkPrinterDiscoveryWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_AiOPrinters.RefreshPrinterStatus();
            WindowManager.EnableUI();
            Inkjet.Utilities.Window.SetActive(this.Handle);
        }

        /// <summary>
        /// Show fail to launch network discovery message
        /// </summary>
        private void ShowFailToLaunchNetworkDiscoveryMessage()
        {
            // Marshals only when a handle exists. Before the handle is created, the message is
            // shown directly on the calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowFailToLaunchNetworkDiscoveryMessage));
            }
            else
            {
                MessageForm.Show(Properties.Resources.FailToLaunchNetworkDiscovery, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Opens the help file at the given topic.
        /// </summary>
        /// <param name="helpTopicId">The help topic.</param>
        private void ShowHelp(string helpTopicId)
        {
            // Looks up the help service through GetAllServices with an 'as' cast, and returns
            // silently when that gives null.
            IHelpFileManager helpFileManager = ServiceLocator.Current.GetAllServices<IHelpFileManager>() as IHelpFileManager;
            if (helpFileManager == null)
            {
                return;
            }

            try
            {
                helpFileManager.OpenHelp(helpTopicId);
            }
            catch (InvalidOperationException ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                // Prefers the shell's main form as the message owner and falls back to the form
                // hosting this page when no window manager is available.
                System.Windows.Forms.Form parentForm = WindowManager != null ? WindowManager.MainForm : ParentForm;
                MessageForm.Show(parentForm, Properties.Resources.FailToOpenHelpFile, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
            catch (FileNotFoundException ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                System.Windows.Forms.Form parentForm = WindowManager != null ? WindowManager.MainForm : ParentForm;
                // FileNotFoundException.FileName is placed into the formatted message so the user
                // sees which file was missing.
                string message = String.Format(Properties.Resources.FailToOpenHelpFileWithFilename, ex.FileName);
                MessageForm.Show(parentForm, message, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
        }

        private void ShowUserGuide()
        {
            // Unlike ShowHelp, this uses GetService directly. The two catch blocks below show the
            // same messages as ShowHelp.
            IHelpFileManager helpFileManager = ServiceLocator.Current.GetService<IHelpFileManager>();
            if (helpFileManager == null)
            {
                return;
            }

            try
            {
                helpFileManager.ShowUserGuide();
            }
            catch (InvalidOperationException ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                System.Windows.Forms.Form parentForm = WindowManager != null ? WindowManager.MainForm : ParentForm;
                MessageForm.Show(parentForm, Properties.Resources.FailToOpenHelpFile, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
            catch (FileNotFoundException ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                System.Windows.Forms.Form parentForm = WindowManager != null ? WindowManager.MainForm : ParentForm;
                string message = String.Format(Properties.Resources.FailToOpenHelpFileWithFilename, ex.FileName);
                MessageForm.Show(parentForm, message, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
        }

        /// <summary>
        /// Updates the control state according to the CurrentPrinter in AiOPrinters.
        /// </summary>
        private void UpdateControlState()
        {
            try
            {
                // With zero installed printers, every printer-specific entry is hidden and the
                // method returns. Links outside these four, such as maintenance, keep their
                // designer visibility.
                if (m_AiOPrinters.InstalledPrinters.Count == 0)
                {
                    //Disable all printer functionality if no printer exists
                    m_PrinterSettingsLink.Visible = false;
                    m_PrinterScanSettingLinkLabel.Visible = false;
                    m_FaxSettingsLink.Visible = false;
                    m_OnlinePrinterToolsPanel.Visible = false;
                    return;
                }
                else
                {
                    // Fills in a missing ModelConfiguration for each installed printer from its
                    // model name, so the lookup below can read the model's flags. Printers that
                    // already have one are left unchanged.
                    foreach (AiOPrinter tempPrinter in m_AiOPrinters.InstalledPrinters)
                    {
                        if (tempPrinter.ModelConfiguration == null)
                        {
                            tempPrinter.ModelConfiguration = ModelConfigurationHelper.GetModelConfiguration(tempPrinter.ModelName);
                        }
                    }
                }
                // Model flags come from the current printer only. With no current printer, model
                // is null and every flag-driven link below is hidden.
                ModelMapElement model = m_AiOPrinters.CurrentPrinter != null ? m_AiOPrinters.CurrentPrinter.ModelConfiguration : null;

                bool currentPrinterIsNull = m_AiOPrinters.CurrentPrinter == null;
                m_PrinterSettingsLink.Visible = !currentPrinterIsNull;
                m_PrinterScanSettingLinkLabel.Visible = !currentPrinterIsNull;

                // Despite its name, this flag is the model's Fax capability. The fax link needs
                // both that flag and a current printer.
                bool connectioTypeIsWifi = model != null && model.Fax;
                m_FaxSettingsLink.Visible =  connectioTypeIsWifi && !currentPrinterIsNull;

                // Example: an online wireless printer whose model has an embedded web server shows
                // the online tools panel and its management link. The same printer over USB shows
                // the panel but hides the management link. Offline, the panel is hidden.
                if (!currentPrinterIsNull && model != null && m_AiOPrinters.CurrentPrinter.ConnectionStatus == ConnectionStatus.Online)
                {
                    m_OnlinePrinterToolsPanel.Visible = model.HasEmbeddedWebServer;
                    m_PrinterOnLineManagement.Visible = (!currentPrinterIsNull && m_AiOPrinters.CurrentPrinter.ConnectionType == ConnectionType.Wireless) && model.HasEmbeddedWebServer;
                }
                else
                {
                    // Only the panel is hidden here. m_PrinterOnLineManagement keeps its last
                    // value, but it is not seen while the panel, its parent, is hidden.
                    m_OnlinePrinterToolsPanel.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null m_AiOPrinters, is logged under the CONTROL type,
                // and links set before the failure keep their new state.
                LoggerManager.Write(ex, LogType.CONTROL, this);
            }
        }

        /// <summary>
        /// Selects the printer in the SDK that matches this printer name, then queries the
        /// cloud-print configuration.
        /// </summary>
        private bool IsPrinterCloudEnabled(string printerName)
        {
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);

            try
            {
                // A failed selection is logged but does not stop the query below, which then runs
                // against whatever printer the SDK already has selected.
                sdk.SelectPrinter(printerName);
            }
            catch (Exception exSelectPrinter)
            {
                LoggerManager.Write(exSelectPrinter, LogType.Unhandled, this);
            }

            bool success = false;
            bool configured = false;
            try
            {
                sdk.GetGCPConfigured(out configured);
                // The result is true only when GetGCPConfigured returns without throwing; the
                // configured out value does not feed into the result.
                success = true;
            }
            catch (Exception ex)
            {
                // The last Win32 error is logged at debug level next to the exception, to help
                // with diagnostics of the native SDK call.
                int error = Marshal.GetLastWin32Error();
                LoggerManager.Write("lastError: " + error.ToString(), LogType.Unhandled, LogCategory.Debug, this);
                LoggerManager.Write(ex, LogType.Unhandled, this);
                success = configured = false;
            }

            return success;
        }

        /// <summary>
        /// Change the focus to the last selected link.
        /// </summary>
        private void SetFocusedLinkLabel()
        {
            // m_LastSelectLink stays null until a link handler records itself, so the first
            // switch-in leaves focus unchanged.
            if (m_LastSelectLink == null)
            {
                return;
            }

            m_LastSelectLink.Focus();
        }

        /// <summary>
        /// Updates the state of the control when the printer information updated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_AiOPrinters_PrinterStatusChanged(object sender, EventArgs e)
        {
            // Events that arrive before the window exists are dropped. ToolsForm_Load calls
            // UpdateControlState again, so no state is missed.
            if (!this.Created)
            {
                return;
            }
            // Printer events may fire on a worker thread. Invoke re-enters this same handler on
            // the UI thread, and that call blocks until the update is done.
            if (InvokeRequired)
            {
                EventHandler eventHandler = new EventHandler(m_AiOPrinters_PrinterStatusChanged);
                Invoke(eventHandler, new object[] { sender, e });
                return;
            }

            UpdateControlState();
        }

        /// <summary>
        /// Brings the links up to date once the form loads, covering events ignored before the
        /// handle existed.
        /// </summary>
        private void ToolsForm_Load(object sender, EventArgs e)
        {
            UpdateControlState();
        }

        /// <summary>
        /// Shared gate: if no online current printer exists, the user picks one; cancelling the
        /// picker stops here. The check is then repeated because the chosen printer may still be
        /// offline. This handler records itself as the last link only after the gate passes.
        /// </summary>
        private void m_MaintenanceLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }

            m_LastSelectLink = m_MaintenanceLinkLabel;
            try
            {
                AiOPrinter printer = m_AiOPrinters.CurrentPrinter;
                if (printer != null)
                {
                    // Selects the SDK for the printer's driver, points it at this printer by name
                    // and opens the maintenance UI. Any failure is logged and shown as a
                    // maintenance error.
                    IAiOSDK sdk = SDKService.Select(printer.DriverName);
                    sdk.SelectPrinter(printer.PrinterName);
                    sdk.ShowMaintenance();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                MessageForm.Show(Properties.Resources.ShowMaintenaceError, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
            return;
        }

        #region FaxSettings link handler
        private void m_FaxSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Recorded before the gate, so focus returns here even when the user cancels printer
            // selection.
            m_LastSelectLink = m_FaxSettingsLink;

            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }
            try
            {
                // The wait cursor is set back to the arrow after a presenter is shown, or after an
                // unknown package is logged.
                Cursor = Cursors.WaitCursor;

                IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
                var currentPrinterModelName = string.Empty;
                if (hardwareManager != null)
                    currentPrinterModelName = hardwareManager.AiOPrinters.CurrentPrinter.ModelName;


                var package = PackagesUtilities.GetPackageCategoryByModelName(currentPrinterModelName);
                // Legacy and BRAVOVAN models open different presenters. Any other package category is
                // only logged, and the user sees nothing.
                if (package == PackagesUtilities.PackageCategory.LGCY)
                {
                    // Presenters are resolved by string key on each click, so two package
                    // categories map to two different fax settings screens.
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("LegacyFaxSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else if (package == PackagesUtilities.PackageCategory.BRAVOVAN)
                {
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("BRAVOVANFaxSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else 
                {
                    var msg = string.Format("Can not identify which package the '{0}' belongs to when clicking Fax settings.", currentPrinterModelName);
                    LoggerManager.Write(msg, LogType.Unhandled, LogCategory.Debug, typeof(WorkspaceForm));
                }
                Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                // Any exception while resolving or showing the presenter goes to ErrorHandler with
                // a message box code and a workflow-specific detail text.
                ErrorHandler.Handle(this, ErrorCode.MessageBoxShow, Properties.Resources.ThreadExceptionMessage, ex, "Error occurs while starting FaxSettings workflow.");
            }
        }
        #endregion

        /// <summary>
        /// Reads the printer's address and subnet mask for the IP method it reports. Both outputs
        /// are set to fresh instances first, so every early return still leaves them assigned.
        /// </summary>
        private static void GetPrinterIPAdd(IAiOSDK sdk, out BRADERIA5000IPAddrType printerIpAddress, out BRADERIA5000IPAddrType printerSubnetMask)
        {
            printerIpAddress = new BRADERIA5000IPAddrType();
            printerSubnetMask = new BRADERIA5000IPAddrType();

            SPPrinterSDKLib.IPMethodTypeEnum methodType;
            try
            {
                // If the method cannot be read, the outputs stay as fresh instances and the
                // failure is only logged.
                sdk.GetIPMethod(out methodType);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, "PrinterTroubleshooting.Utility.IsSameSubNetMask");
                return;
            }

            try
            {
                object ipAddress = new BRADERIA5000IPAddrType();
                object subnetMask = new BRADERIA5000IPAddrType();

                // Each known method reads its own address pair. Any other method value leaves both
                // boxed fresh instances in place, and those are cast back unchanged.
                switch (methodType)
                {
                    case SPPrinterSDKLib.IPMethodTypeEnum.kIPMethodTypeAuto:
                        sdk.GetAutoIPAddress(out ipAddress);
                        sdk.GetAutoIPSubnetMask(out subnetMask);
                        break;
                    case SPPrinterSDKLib.IPMethodTypeEnum.kIPMethodTypeDHCP:
                        sdk.GetDHCPIPAddress(out ipAddress);
                        sdk.GetDHCPSubnetMask(out subnetMask);
                        break;
                    case SPPrinterSDKLib.IPMethodTypeEnum.kIPMethodTypeStatic:
                        sdk.GetStaticIPAddress(out ipAddress);
                        sdk.GetStaticSubnetMask(out subnetMask);
                        break;
                }
                // The SDK returns the values as object, so they are cast back here; a value of
                // another type throws into the catch below.
                printerIpAddress = (BRADERIA5000IPAddrType)ipAddress;
                printerSubnetMask = (BRADERIA5000IPAddrType)subnetMask;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, "PrinterTroubleshooting.Utility.IsSameSubNetMask");
            }
        }

        #region PrinterOnLineManagement link handler

        /// <summary>
        /// Opens the printer's embedded web page in the browser. Only non-USB printers that are
        /// online after the usual connect-or-select gate are handled; USB printers do nothing.
        /// </summary>
        private void m_PrinterOnLineManagement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }

            AiOPrinter printer = m_AiOPrinters.CurrentPrinter;
            bool networkOnline = printer != null && printer.ConnectionStatus == ConnectionStatus.Online;

            if (!networkOnline)
            {
                return;
            }

            // Every exception in this block is swallowed, so a failed lookup or browser launch
            // gives the user no message and no log entry.
            try
            {
                if (printer.ConnectionType != ConnectionType.USB)
                {
                    NetworkPrinterDiscoveryManager manager = new NetworkPrinterDiscoveryManager();
                    // First source: the discovery manager's list of network printers, matched by
                    // serial number without regard to case. The first match supplies the IP
                    // address.
                    List<NetworkPrinter> networkPrinters = manager.GetNetworkPrinters();
                    string ipAddress = string.Empty;
                    foreach (NetworkPrinter printerFromEMS in networkPrinters)
                    {
                        if (string.Compare(printerFromEMS.SerialNumber, printer.SerialNumber, true) == 0)
                        {
                            ipAddress = printerFromEMS.IPAddress;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(ipAddress))
                    {
                        string address = "http://" + ipAddress;
                        Inkjet.Utilities.WebUtility.OpenURL(address);
                        return;
                    }
                    else
                    {
                        // Fallback when discovery has no match: the SDK for this driver is asked
                        // for the address directly.
                        IAiOSDK sdk = SDKService.Select(printer.DriverName);
                        sdk.SelectPrinter(printer.PrinterName);

                        BRADERIA5000IPAddrType printerIpAddress = new BRADERIA5000IPAddrType();
                        Win32.GetPrinterIPAdd(sdk, out printerIpAddress);
                        if (!string.IsNullOrEmpty(printerIpAddress.ToString())
                            && !printerIpAddress.ToString().Equals("0.0.0.0"))
                        {
                            string address = "http://" + printerIpAddress.ToString();
                            Inkjet.Utilities.WebUtility.OpenURL(address);
                            return;
                        }
                        else
                        {
                            LoggerManager.Write("Fail to get ip address in EMS. Printer name is :" + printer.PrinterName, LogType.SETTINGS, LogCategory.Debug, this);
                        }  
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region PrinterSettings link handler
        private void m_PrinterSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Recorded before the gate, so focus returns to this link even when selection is
            // cancelled.
            m_LastSelectLink = m_PrinterSettingsLink;
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }

            AiOPrinter printer = m_AiOPrinters.CurrentPrinter;
            // The gate already required Online, so this check stops the flow only if the printer's
            // status changed after the gate.
            bool networkOnline = printer != null && printer.ConnectionStatus == ConnectionStatus.Online;

            if (!networkOnline)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
                var currentPrinterModelName = string.Empty;
                // Unlike the fax and scan handlers, a missing hardware manager is logged here
                // before the lookup runs with an empty model name.
                if (hardwareManager != null)
                    currentPrinterModelName = hardwareManager.AiOPrinters.CurrentPrinter.ModelName;
                else
                    LoggerManager.Write("Can not get the HardwareManager from the ServiceLocator.", LogType.Unhandled, LogCategory.Debug, this);

                var package = PackagesUtilities.GetPackageCategoryByModelName(currentPrinterModelName);
                // Same two-way routing as fax settings, using the printer settings presenter keys.
                if (package == PackagesUtilities.PackageCategory.LGCY)
                {
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("LegacyPrinterSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else if (package == PackagesUtilities.PackageCategory.BRAVOVAN)
                {
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("BRAVOVANPrinterSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else 
                {
                    var msg = string.Format("Can not identify which package the '{0}' belongs to when clicking printer settings.", currentPrinterModelName);
                    LoggerManager.Write(msg, LogType.Unhandled, LogCategory.Debug, typeof(WorkspaceForm));
                }


                // The cursor goes back to the arrow only when the block above finishes without
                // throwing.
                Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.MessageBoxShow, Properties.Resources.ThreadExceptionMessage, ex, "Error occurs while starting PrinterSettings workflow.");
            }
        }
        #endregion

        #region PrinterScanSetting link handler
        /// <summary>
        /// Scan settings follow the fax settings flow: gate first, then route by package category
        /// to one of two presenters.
        /// </summary>
        private void m_PrinterScanSettingLlinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_PrinterScanSettingLinkLabel;
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }
            try
            {
                Cursor = Cursors.WaitCursor;

                IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
                var currentPrinterModelName = string.Empty;
                if (hardwareManager != null)
                    currentPrinterModelName = hardwareManager.AiOPrinters.CurrentPrinter.ModelName;

                var package = PackagesUtilities.GetPackageCategoryByModelName(currentPrinterModelName);
                // An unknown package category is logged at debug level and shows nothing to the
                // user.
                if (package == PackagesUtilities.PackageCategory.LGCY)
                {
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("LegacyScanSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else if (package == PackagesUtilities.PackageCategory.BRAVOVAN)
                {
                    m_WorkflowPageContent = ServiceLocator.Current.GetService<IWorkflowPageContent>("BRAVOVANScanSettingPresenter");
                    m_WorkflowPageContent.Show();
                }
                else 
                {
                    var msg = string.Format("Can not identify which package the '{0}' belongs to when clicking scan settings.", currentPrinterModelName);
                    LoggerManager.Write(msg, LogType.Unhandled, LogCategory.Debug, typeof(WorkspaceForm));
                }
                Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.MessageBoxShow, Properties.Resources.ThreadExceptionMessage, ex, "Error occurs while starting PrinterScanSettings workflow.");
            }
        }
        #endregion

        private void m_AboutLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // No printer gate. The About dialog is owned by the control that wraps this process's
            // main window handle.
            m_LastSelectLink = m_AboutLinkLabel;
            var mainWnd = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle); 
            AboutForm frm = new AboutForm();
            frm.ShowDialog(mainWnd);
        }

        private void m_ConnectVelnetoPrinterLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_ConnectVelnetoPrinterLinkLabel;
            // Only one network setup may run at a time; if one is already marked as running, the
            // click is ignored.
            if (IpcUtilities.IsNetworkSetupRunning())
                return;

            // The mutex marks setup as running only while the synchronous launch below runs. The
            // using block disposes it when the launch returns or fails.
            using (Mutex setupMutex = IpcUtilities.SetNetworkSetupRunning())
            {
                // A null mutex means the running marker could not be created. The click is logged
                // and nothing is launched.
                if (setupMutex == null)
                {
                    LoggerManager.Write("can't create user NetworkSetupUtility mutex in ToolsForm", LogType.Unhandled, LogCategory.Error, this);
                    return;
                }
                LaunchNetworkPrinterDiscovery();
            }
        }
        #region StatisticsCollection link handler
        /// <summary>
        /// Opens the statistics collection settings dialog with this form as owner. It does not
        /// change m_LastSelectLink.
        /// </summary>
        private void m_StatisticsCollectionLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            StatisticsCollectionForm frm = new StatisticsCollectionForm();
            Inkjet.Utilities.Window.ShowDialog(frm, this);
            Cursor = Cursors.Arrow;
        }
        #endregion

        private void m_TroubleshootLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the troubleshooting URL without needing a printer.
            m_LastSelectLink = m_TroubleshootLinkLabel;
            OpenTroubleShootingPage();
        }

        private void m_UserGuideLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_UserGuideLinkLabel;
            // The user guide also passes through the printer gate before the help service is asked
            // for it.
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }
            ShowUserGuide();
        }

        /// <summary>
        /// With a current printer, supplies are ordered through its SDK. Without one, or when the
        /// SDK path throws, it falls back to the default order URL.
        /// </summary>
        private void m_OrderLlinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_OrderLlinkLabel;
            try
            {
                if (m_AiOPrinters.CurrentPrinter != null)
                {
                    IAiOSDK sdk = SDKService.Select(m_AiOPrinters.CurrentPrinter.DriverName);
                    sdk.SelectPrinter(m_AiOPrinters.CurrentPrinter.PrinterName);
                    sdk.OrderSupplies();
                }
                else
                {
                    OrderSupplies();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                OrderSupplies();
            }
        }

        /// <summary>
        /// The two steps are independent: the usage counter below is incremented even when the
        /// browser could not be opened.
        /// </summary>
        private void OrderSupplies()
        {
            try
            {
                // Reads the URL from product configuration, with an empty string as the default
                // when the key is absent.
                Inkjet.Utilities.WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("DefaultOrderSuppliesUrl", string.Empty));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
                MessageForm.Show(this, Properties.Resources.NoDefaultBrowser, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
            }

            try
            {
                DataCollector dataCollector = new DataCollector();
                // Adds 1 to the order consumables statistic. Only this URL path counts; the SDK
                // order path does not call this method.
                dataCollector.IncreateDataField(StatisticsDataType.OrderConsumablesUsed, 1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
            }
        }

        private void m_ContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_ContactLinkLabel;
            // Opens the contact URL from the product resources; any exception from the lookup or
            // browser is not caught here.
            Inkjet.Utilities.WebUtility.OpenURL(ProductResourceService.Instance.GetString("ContactUsUrl"));
        }

        private void m_CheckSoftwareUpdateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_CheckSoftwareUpdateLink;

            // Update checks need the internet. Without it, the form takes focus so the warning
            // message appears in front of it.
            if (Inkjet.Utilities.InternetStatus.IsConnectedToInternet())
            {
                Inkjet.Utilities.TortazaUtility.Check4Updates(Inkjet.Utilities.TortazaUtility.VelnetoAiOProductCode, 1);
            }
            else
            {
                this.Focus();
                MessageForm.Show(Properties.Resources.InternetRequiredForUpdates, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);
            }
        }
       
        private void m_PrinterUpdateLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This handler is wired to m_CheckFirmwareUpdatesLink in InitializeComponent, so that
            // link is what gets recorded.
            m_LastSelectLink = m_CheckFirmwareUpdatesLink;
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }

            string appPath = Path.GetDirectoryName(Application.ExecutablePath);
            // The updater is looked for in a Firmware folder next to the executable's folder.
            // Example: an executable in C:\App\bin looks for C:\App\Firmware\<configured name>.
            // GetFullPath resolves the '..' part.
            string firmwareDir = Path.Combine(appPath, "..\\Firmware\\");
            string firmwareFileName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
            string firmwareFilePath = Path.GetFullPath(Path.Combine(firmwareDir, firmwareFileName));
            // A missing file, including an empty configured file name that leaves only the folder
            // path, is logged and ends the click silently.
            if (!File.Exists(firmwareFilePath))
            {
                LoggerManager.Write("Firmware update file do not exsit.", LogType.Unhandled, LogCategory.Error, this);
                return;
            }

            if (m_AiOPrinters.CurrentPrinter == null)
            {
                LoggerManager.Write("No printer connected now. Unable to launch the Firmware Updater.", LogType.Unhandled, LogCategory.Error, this);
                return;
            }

            string printerName = m_AiOPrinters.CurrentPrinter.PrinterName;
            // The printer name is passed as one quoted argument with inner quotes escaped.
            // Example: Office "A" becomes "Office \"A\"", and a null name becomes an empty quoted
            // argument.
            string arguments = "\"" + (printerName ?? string.Empty).Replace("\"", "\\\"") + "\"";
            try
            {
                // Starts the updater and returns at once; its exit is not awaited.
                Process.Start(firmwareFilePath, arguments);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Launch firmware updater failed.", LogType.Unhandled, this);
            }
        }

        /// <summary>
        /// Opens the update settings dialog modally with a wait cursor while it is built; no
        /// printer is required.
        /// </summary>
        private void m_CheckSettingsUpdateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            Check4UpdatesSettingsForm frm = new Check4UpdatesSettingsForm();
            Inkjet.Utilities.Window.ShowDialog(frm, this);
            Cursor = Cursors.Arrow;
        }

        private void m_MobileSolutionsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The URL comes from a constant in the utilities class; failures are only logged.
                Inkjet.Utilities.WebUtility.OpenURL(PrinterToolsUtilities.MobileSolutionsURL);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
            }
        }

        private void m_UploadNowLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Uploading requires a printer to pass the gate before anything is counted.
            m_LastSelectLink = m_UploadNowLink;
            bool isConnected = CheckPrinterConnected();
            if (!isConnected)
            {
                bool printerSelected = ShowSelectPrinter();
                if (!printerSelected)
                {
                    return;
                }

                isConnected = CheckPrinterConnected();
                if (!isConnected)
                {
                    return;
                }
            }

            try
            {
                // The manual upload counter goes up before the dialog opens, so it also counts
                // uploads the user later cancels.
                DataCollector dataCollector = new DataCollector();
                dataCollector.IncreateDataField(StatisticsDataType.ManualUploadSubmissionsCount, 1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
            }

            using (StatisticsUploadForm statisticsUploadForm = new StatisticsUploadForm())
            {
                // Any result other than OK, such as a cancelled dialog, ends the flow without a
                // message.
                DialogResult result = Inkjet.Utilities.Window.ShowDialog(statisticsUploadForm, this);
                if (result != DialogResult.OK)
                    return;
                // Maps the form's ErrorCode: success shows a confirmation, two known failures get
                // specific messages, and every other code shows a generic upload failure.
                switch (statisticsUploadForm.ErrorCode)
                {
                    case ErrorCode.ERROR_SUCCESS:
                        MessageForm.Show(this, Properties.Resources.UploadDiagnosticsSuccess, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                        break;
                    case ErrorCode.STATISTICS_UPLOAD_UTILITY_NOT_FOUND:
                        ErrorHandler.Handle(this, statisticsUploadForm.ErrorCode, Properties.Resources.ErrorMsgNoUploadUtility);
                        break;
                    case ErrorCode.STATISTICS_UPLOAD_NOINTERNET:
                        ErrorHandler.Handle(this, statisticsUploadForm.ErrorCode, Properties.Resources.ErrorMsgUploadNoInternetConnection);
                        break;
                    default:
                        ErrorHandler.Handle(this, statisticsUploadForm.ErrorCode, Properties.Resources.ErrorMsgUploadFailed);
                        break;
                }
            }
        }

        #region CloudPrintingSetupLabel
        /// <summary>
        /// The link and the adapter's RunEvent share this entry point.
        /// </summary>
        private void m_CloudPrintingSetupLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunCloudPrintingSetup();
        }
        #endregion

        /// <summary>
        /// Runs when the shell switches this page back in. After the base handling, focus returns
        /// to the last clicked link.
        /// </summary>
        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();

            SetFocusedLinkLabel();
        }

        #region Check Printer Connected

        /// <summary>
        /// True only when the collection exists and its current printer is non-null with status
        /// Online; every gated handler relies on this.
        /// </summary>
        private bool CheckPrinterConnected()
        {
            if (m_AiOPrinters == null)
            {
                return false;
            }
            bool printerConnected = m_AiOPrinters.CurrentPrinter != null
                && m_AiOPrinters.CurrentPrinter.ConnectionStatus == ConnectionStatus.Online;
            return printerConnected;
        }

        /// <summary>
        /// Shows the printer picker with no explicit owner. Only OK counts as a selection, and the
        /// caller still has to check whether the chosen printer is online.
        /// </summary>
        private bool ShowSelectPrinter()
        {
            SelectPrinterForm selectPrinterForm = new SelectPrinterForm();
            DialogResult result = Inkjet.Utilities.Window.ShowDialog(selectPrinterForm);
            return result == DialogResult.OK;
        }
        #endregion

        #region TroubleShooting

        private void OpenTroubleShootingPage()
        {
            try
            {
                // The URL comes from product resources; lookup or browser failures are logged and
                // not shown to the user.
                string url = ProductResourceService.Instance.GetString("TroubleshootUrl");
                Inkjet.Utilities.WebUtility.OpenURL(url);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Unhandled, this);
            }
        }

        #endregion
        #endregion

        #region IWorkspaceContentForms members

        /// <summary>
        /// These two read-only properties give the shell the navigation picture name and text read
        /// from resources when the form was built.
        /// </summary>
        public string NavigatePictureName { get { return m_NavigatePictureName; } }

        public string NavigateText { get { return m_NavigateText; } }

        /// <summary>
        /// Can be called from the adapter's thread. It therefore goes through marshalling helpers
        /// for the warning, the last-link record and the cursor changes. The setup manager call
        /// runs on the caller's thread.
        /// </summary>
        public void RunCloudPrintingSetup()
        {
            try
            {
                // An offline or missing printer gives a warning and no picker, unlike the link
                // gate. A null m_AiOPrinters throws here, and the catch below logs it.
                if (m_AiOPrinters.CurrentPrinter == null || m_AiOPrinters.CurrentPrinter.ConnectionStatus != ConnectionStatus.Online)
                {
                    ShowConnectPrinterWarning();
                    return;
                }

                SetLastSelectLink();

                SetCursorWait();

                // Passes the printer name and connection type, which together with the online
                // check are all the setup manager receives from this form.
                CloudPrintingSetupManager.Instance.RunCloudPrintingSetup(
                    m_AiOPrinters.CurrentPrinter.PrinterName,
                    m_AiOPrinters.CurrentPrinter.ConnectionType);

                // The arrow cursor is restored only when the setup call returns normally.
                SetCursorArrow();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.SETTINGS, this);
            }
        }

        /// <summary>
        /// The check-and-Invoke pattern here, repeated in the three helpers below, re-calls the
        /// method on the UI thread. Invoke blocks the caller until the UI thread has finished it.
        /// </summary>
        public void ShowConnectPrinterWarning()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    ShowConnectPrinterWarning();
                };
                Invoke(method);
            }
            else
            {
                MessageForm.Show(Properties.Resources.ConnectPrinterWarning, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
            }
        }

        /// <summary>
        /// Makes the cloud printing setup link the focus target for the next switch-in.
        /// </summary>
        public void SetLastSelectLink()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    SetLastSelectLink();
                };
                Invoke(method);
            }
            else
            {
                m_LastSelectLink = m_CloudPrintingSetupLabel;
            }
        }

        /// <summary>
        /// Sets the wait cursor on this form from any thread.
        /// </summary>
        public void SetCursorWait()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    SetCursorWait();
                };
                Invoke(method);
            }
            else
            {
                Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Sets the arrow cursor on this form from any thread, as the counterpart to SetCursorWait.
        /// </summary>
        public void SetCursorArrow()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = delegate()
                {
                    SetCursorArrow();
                };
                Invoke(method);
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region Auto-generated

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose. The printer events are
            // unsubscribed on both paths, including finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs even if ApplicationExit already did this, so disposing this form always
            // detaches it from the printer collection first.
            UninitializeConnectedPrinters();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer container; it stays null unless designer code assigns it, and Dispose checks
        /// for that.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.Panel m_GerneralResourcesPanel;
        private System.Windows.Forms.Panel m_ToolsPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel m_PrinterResourcesPanel;
        private System.Windows.Forms.Label m_ToolsLabel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label m_GeneralLinksLabel;
        private System.Windows.Forms.Label m_WebLinksLabel;
        private System.Windows.Forms.LinkLabel m_StatisticsCollectionLink;
        private System.Windows.Forms.LinkLabel m_MaintenanceLinkLabel;
        private System.Windows.Forms.LinkLabel m_UserGuideLinkLabel;
        private System.Windows.Forms.LinkLabel m_TroubleshootLinkLabel;
        private System.Windows.Forms.LinkLabel m_CheckFirmwareUpdatesLink;
        private System.Windows.Forms.LinkLabel m_CheckSoftwareUpdateLink;
        private System.Windows.Forms.LinkLabel m_ContactLinkLabel;
        private System.Windows.Forms.LinkLabel m_OrderLlinkLabel;
        private TableLayoutPanel m_ToolsLayoutPanel;
        private LinkLabel m_PrinterScanSettingLinkLabel;
        private LinkLabel m_PrinterSettingsLink;
        private LinkLabel m_ConnectVelnetoPrinterLinkLabel;
        private LinkLabel m_CheckSettingsUpdateLink;
        private LinkLabel m_MobileSolutionsLink;
        private LinkLabel m_FaxSettingsLink;
        private LinkLabel m_UploadNowLink;
        private LinkLabel m_AboutLinkLabel;
        private LinkLabel m_PrinterOnLineManagement;
        private Panel m_OnlinePrinterToolsPanel;
        private Label m_OnlinePrinterToolsLabel;
        private PictureBox pictureBox4;
        private LinkLabel m_CloudPrintingSetupLabel;
        private TableLayoutPanel m_TableLayoutPanel;

        /// <summary>
        /// Link to refocus when the page is switched back in; set by link handlers and
        /// SetLastSelectLink, read by SetFocusedLinkLabel.
        /// </summary>
        private LinkLabel m_LastSelectLink;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkspaceForm));
            m_GerneralResourcesPanel = new System.Windows.Forms.Panel();
            m_AboutLinkLabel = new System.Windows.Forms.LinkLabel();
            m_GeneralLinksLabel = new System.Windows.Forms.Label();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            m_ContactLinkLabel = new System.Windows.Forms.LinkLabel();
            m_OrderLlinkLabel = new System.Windows.Forms.LinkLabel();
            m_UserGuideLinkLabel = new System.Windows.Forms.LinkLabel();
            m_TroubleshootLinkLabel = new System.Windows.Forms.LinkLabel();
            m_ToolsPanel = new System.Windows.Forms.Panel();
            m_ToolsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            m_ConnectVelnetoPrinterLinkLabel = new System.Windows.Forms.LinkLabel();
            m_PrinterScanSettingLinkLabel = new System.Windows.Forms.LinkLabel();
            m_MaintenanceLinkLabel = new System.Windows.Forms.LinkLabel();
            m_StatisticsCollectionLink = new System.Windows.Forms.LinkLabel();
            m_FaxSettingsLink = new System.Windows.Forms.LinkLabel();
            m_PrinterSettingsLink = new System.Windows.Forms.LinkLabel();
            m_ToolsLabel = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            m_PrinterOnLineManagement = new System.Windows.Forms.LinkLabel();
            m_PrinterResourcesPanel = new System.Windows.Forms.Panel();
            m_UploadNowLink = new System.Windows.Forms.LinkLabel();
            m_CheckSettingsUpdateLink = new System.Windows.Forms.LinkLabel();
            m_CheckFirmwareUpdatesLink = new System.Windows.Forms.LinkLabel();
            m_CheckSoftwareUpdateLink = new System.Windows.Forms.LinkLabel();
            m_MobileSolutionsLink = new System.Windows.Forms.LinkLabel();
            m_WebLinksLabel = new System.Windows.Forms.Label();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            m_OnlinePrinterToolsPanel = new System.Windows.Forms.Panel();
            m_CloudPrintingSetupLabel = new System.Windows.Forms.LinkLabel();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            m_OnlinePrinterToolsLabel = new System.Windows.Forms.Label();
            m_TableLayoutPanel = new TableLayoutPanel();
            m_GerneralResourcesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
            m_ToolsPanel.SuspendLayout();
            m_ToolsLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            m_PrinterResourcesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            m_OnlinePrinterToolsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
            m_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // m_GerneralResourcesPanel
            //
            m_GerneralResourcesPanel.Controls.Add(m_AboutLinkLabel);
            m_GerneralResourcesPanel.Controls.Add(m_GeneralLinksLabel);
            m_GerneralResourcesPanel.Controls.Add(pictureBox3);
            m_GerneralResourcesPanel.Controls.Add(m_ContactLinkLabel);
            m_GerneralResourcesPanel.Controls.Add(m_OrderLlinkLabel);
            resources.ApplyResources(m_GerneralResourcesPanel, "m_GerneralResourcesPanel");
            m_GerneralResourcesPanel.Name = "m_GerneralResourcesPanel";
            //
            // m_AboutLinkLabel
            //
            m_AboutLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_AboutLinkLabel, "m_AboutLinkLabel");
            m_AboutLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_AboutLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_AboutLinkLabel.Name = "m_AboutLinkLabel";
            m_AboutLinkLabel.TabStop = true;
            m_AboutLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_AboutLinkLabel_LinkClicked);
            //
            // m_GeneralLinksLabel
            //
            resources.ApplyResources(m_GeneralLinksLabel, "m_GeneralLinksLabel");
            m_GeneralLinksLabel.Name = "m_GeneralLinksLabel";
            //
            // pictureBox3
            //
            pictureBox3.Image = global::AiOPrinterTools.Properties.Resources.GeneralLinkUp;
            resources.ApplyResources(pictureBox3, "pictureBox3");
            pictureBox3.Name = "pictureBox3";
            pictureBox3.TabStop = false;
            //
            // m_ContactLinkLabel
            //
            m_ContactLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_ContactLinkLabel, "m_ContactLinkLabel");
            m_ContactLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_ContactLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_ContactLinkLabel.Name = "m_ContactLinkLabel";
            m_ContactLinkLabel.TabStop = true;
            m_ContactLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_ContactLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ContactLinkLabel_LinkClicked);
            //
            // m_OrderLlinkLabel
            //
            m_OrderLlinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_OrderLlinkLabel, "m_OrderLlinkLabel");
            m_OrderLlinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_OrderLlinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_OrderLlinkLabel.Name = "m_OrderLlinkLabel";
            m_OrderLlinkLabel.TabStop = true;
            m_OrderLlinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_OrderLlinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_OrderLlinkLabel_LinkClicked);
            //
            // m_UserGuideLinkLabel
            //
            m_UserGuideLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_UserGuideLinkLabel, "m_UserGuideLinkLabel");
            m_UserGuideLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_UserGuideLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_UserGuideLinkLabel.Name = "m_UserGuideLinkLabel";
            m_UserGuideLinkLabel.TabStop = true;
            m_UserGuideLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_UserGuideLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_UserGuideLinkLabel_LinkClicked);
            //
            // m_TroubleshootLinkLabel
            //
            m_TroubleshootLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_TroubleshootLinkLabel, "m_TroubleshootLinkLabel");
            m_TroubleshootLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_TroubleshootLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_TroubleshootLinkLabel.Name = "m_TroubleshootLinkLabel";
            m_TroubleshootLinkLabel.TabStop = true;
            m_TroubleshootLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_TroubleshootLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_TroubleshootLinkLabel_LinkClicked);
            //
            // m_ToolsPanel
            //
            resources.ApplyResources(m_ToolsPanel, "m_ToolsPanel");
            m_ToolsPanel.Controls.Add(m_ToolsLayoutPanel);
            m_ToolsPanel.Controls.Add(m_ToolsLabel);
            m_ToolsPanel.Controls.Add(pictureBox1);
            m_ToolsPanel.Name = "m_ToolsPanel";
            //
            // m_ToolsLayoutPanel
            //
            resources.ApplyResources(m_ToolsLayoutPanel, "m_ToolsLayoutPanel");
            m_ToolsLayoutPanel.Controls.Add(m_ConnectVelnetoPrinterLinkLabel, 0, 5);
            m_ToolsLayoutPanel.Controls.Add(m_PrinterScanSettingLinkLabel, 0, 4);
            m_ToolsLayoutPanel.Controls.Add(m_MaintenanceLinkLabel, 0, 3);
            m_ToolsLayoutPanel.Controls.Add(m_StatisticsCollectionLink, 0, 2);
            m_ToolsLayoutPanel.Controls.Add(m_FaxSettingsLink, 0, 1);
            m_ToolsLayoutPanel.Controls.Add(m_PrinterSettingsLink, 0, 0);
            m_ToolsLayoutPanel.Name = "m_ToolsLayoutPanel";
            //
            // m_ConnectVelnetoPrinterLinkLabel
            //
            m_ConnectVelnetoPrinterLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_ConnectVelnetoPrinterLinkLabel, "m_ConnectVelnetoPrinterLinkLabel");
            m_ConnectVelnetoPrinterLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_ConnectVelnetoPrinterLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_ConnectVelnetoPrinterLinkLabel.Name = "m_ConnectVelnetoPrinterLinkLabel";
            m_ConnectVelnetoPrinterLinkLabel.TabStop = true;
            m_ConnectVelnetoPrinterLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_ConnectVelnetoPrinterLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_ConnectVelnetoPrinterLinkLabel_LinkClicked);
            //
            // m_PrinterScanSettingLinkLabel
            //
            m_PrinterScanSettingLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_PrinterScanSettingLinkLabel, "m_PrinterScanSettingLinkLabel");
            m_PrinterScanSettingLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterScanSettingLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterScanSettingLinkLabel.Name = "m_PrinterScanSettingLinkLabel";
            m_PrinterScanSettingLinkLabel.TabStop = true;
            m_PrinterScanSettingLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterScanSettingLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_PrinterScanSettingLlinkLabel_LinkClicked);
            //
            // m_MaintenanceLinkLabel
            //
            m_MaintenanceLinkLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_MaintenanceLinkLabel, "m_MaintenanceLinkLabel");
            m_MaintenanceLinkLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_MaintenanceLinkLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_MaintenanceLinkLabel.Name = "m_MaintenanceLinkLabel";
            m_MaintenanceLinkLabel.TabStop = true;
            m_MaintenanceLinkLabel.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_MaintenanceLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_MaintenanceLinkLabel_LinkClicked);
            //
            // m_StatisticsCollectionLink
            //
            m_StatisticsCollectionLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_StatisticsCollectionLink, "m_StatisticsCollectionLink");
            m_StatisticsCollectionLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_StatisticsCollectionLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_StatisticsCollectionLink.Name = "m_StatisticsCollectionLink";
            m_StatisticsCollectionLink.TabStop = true;
            m_StatisticsCollectionLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_StatisticsCollectionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_StatisticsCollectionLink_LinkClicked);
            //
            // m_FaxSettingsLink
            //
            m_FaxSettingsLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_FaxSettingsLink, "m_FaxSettingsLink");
            m_FaxSettingsLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_FaxSettingsLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_FaxSettingsLink.Name = "m_FaxSettingsLink";
            m_FaxSettingsLink.TabStop = true;
            m_FaxSettingsLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_FaxSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_FaxSettingsLink_LinkClicked);
            //
            // m_PrinterSettingsLink
            //
            m_PrinterSettingsLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_PrinterSettingsLink, "m_PrinterSettingsLink");
            m_PrinterSettingsLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterSettingsLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterSettingsLink.Name = "m_PrinterSettingsLink";
            m_PrinterSettingsLink.TabStop = true;
            m_PrinterSettingsLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_PrinterSettingsLink_LinkClicked);
            //
            // m_ToolsLabel
            //
            resources.ApplyResources(m_ToolsLabel, "m_ToolsLabel");
            m_ToolsLabel.Name = "m_ToolsLabel";
            //
            // pictureBox1
            //
            pictureBox1.Image = global::AiOPrinterTools.Properties.Resources.Tools;
            pictureBox1.InitialImage = null;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            //
            // m_PrinterOnLineManagement
            //
            m_PrinterOnLineManagement.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_PrinterOnLineManagement, "m_PrinterOnLineManagement");
            m_PrinterOnLineManagement.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterOnLineManagement.LinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterOnLineManagement.Name = "m_PrinterOnLineManagement";
            m_PrinterOnLineManagement.TabStop = true;
            m_PrinterOnLineManagement.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_PrinterOnLineManagement.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_PrinterOnLineManagement_LinkClicked);
            //
            // m_PrinterResourcesPanel
            //
            m_PrinterResourcesPanel.Controls.Add(m_UploadNowLink);
            m_PrinterResourcesPanel.Controls.Add(m_UserGuideLinkLabel);
            m_PrinterResourcesPanel.Controls.Add(m_CheckSettingsUpdateLink);
            m_PrinterResourcesPanel.Controls.Add(m_TroubleshootLinkLabel);
            m_PrinterResourcesPanel.Controls.Add(m_CheckFirmwareUpdatesLink);
            m_PrinterResourcesPanel.Controls.Add(m_CheckSoftwareUpdateLink);
            m_PrinterResourcesPanel.Controls.Add(m_MobileSolutionsLink);
            m_PrinterResourcesPanel.Controls.Add(m_WebLinksLabel);
            m_PrinterResourcesPanel.Controls.Add(pictureBox2);
            resources.ApplyResources(m_PrinterResourcesPanel, "m_PrinterResourcesPanel");
            m_PrinterResourcesPanel.Name = "m_PrinterResourcesPanel";
            //
            // m_UploadNowLink
            //
            m_UploadNowLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_UploadNowLink, "m_UploadNowLink");
            m_UploadNowLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_UploadNowLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_UploadNowLink.Name = "m_UploadNowLink";
            m_UploadNowLink.TabStop = true;
            m_UploadNowLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_UploadNowLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_UploadNowLink_LinkClicked);
            //
            // m_CheckSettingsUpdateLink
            //
            m_CheckSettingsUpdateLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_CheckSettingsUpdateLink, "m_CheckSettingsUpdateLink");
            m_CheckSettingsUpdateLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSettingsUpdateLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSettingsUpdateLink.Name = "m_CheckSettingsUpdateLink";
            m_CheckSettingsUpdateLink.TabStop = true;
            m_CheckSettingsUpdateLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSettingsUpdateLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_CheckSettingsUpdateLink_LinkClicked);
            //
            // m_CheckFirmwareUpdatesLink
            //
            m_CheckFirmwareUpdatesLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_CheckFirmwareUpdatesLink, "m_CheckFirmwareUpdatesLink");
            m_CheckFirmwareUpdatesLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckFirmwareUpdatesLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_CheckFirmwareUpdatesLink.Name = "m_CheckFirmwareUpdatesLink";
            m_CheckFirmwareUpdatesLink.TabStop = true;
            m_CheckFirmwareUpdatesLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckFirmwareUpdatesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_PrinterUpdateLinkLabel_LinkClicked);
            //
            // m_CheckSoftwareUpdateLink
            //
            m_CheckSoftwareUpdateLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_CheckSoftwareUpdateLink, "m_CheckSoftwareUpdateLink");
            m_CheckSoftwareUpdateLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSoftwareUpdateLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSoftwareUpdateLink.Name = "m_CheckSoftwareUpdateLink";
            m_CheckSoftwareUpdateLink.TabStop = true;
            m_CheckSoftwareUpdateLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_CheckSoftwareUpdateLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_CheckSoftwareUpdateLink_LinkClicked);
            //
            // m_MobileSolutionsLink
            //
            m_MobileSolutionsLink.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_MobileSolutionsLink, "m_MobileSolutionsLink");
            m_MobileSolutionsLink.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_MobileSolutionsLink.LinkColor = Color.FromArgb(189, 188, 188);
            m_MobileSolutionsLink.Name = "m_MobileSolutionsLink";
            m_MobileSolutionsLink.TabStop = true;
            m_MobileSolutionsLink.VisitedLinkColor = Color.FromArgb(189, 188, 188);
            m_MobileSolutionsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_MobileSolutionsLink_LinkClicked);
            //
            // m_WebLinksLabel
            //
            resources.ApplyResources(m_WebLinksLabel, "m_WebLinksLabel");
            m_WebLinksLabel.Name = "m_WebLinksLabel";
            //
            // pictureBox2
            //
            pictureBox2.Image = global::AiOPrinterTools.Properties.Resources.WebLinks;
            resources.ApplyResources(pictureBox2, "pictureBox2");
            pictureBox2.Name = "pictureBox2";
            pictureBox2.TabStop = false;
            //
            // m_OnlinePrinterToolsPanel
            //
            m_OnlinePrinterToolsPanel.Controls.Add(m_CloudPrintingSetupLabel);
            m_OnlinePrinterToolsPanel.Controls.Add(pictureBox4);
            m_OnlinePrinterToolsPanel.Controls.Add(m_OnlinePrinterToolsLabel);
            m_OnlinePrinterToolsPanel.Controls.Add(m_PrinterOnLineManagement);
            resources.ApplyResources(m_OnlinePrinterToolsPanel, "m_OnlinePrinterToolsPanel");
            m_OnlinePrinterToolsPanel.Name = "m_OnlinePrinterToolsPanel";
            //
            // m_CloudPrintingSetupLabel
            //
            m_CloudPrintingSetupLabel.ActiveLinkColor = Color.FromArgb(189, 188, 188);
            resources.ApplyResources(m_CloudPrintingSetupLabel, "m_CloudPrintingSetupLabel");
            m_CloudPrintingSetupLabel.DisabledLinkColor = Color.FromArgb(189, 188, 188);
            m_CloudPrintingSetupLabel.LinkColor = Color.FromArgb(189, 188, 188);
            m_CloudPrintingSetupLabel.Name = "m_CloudPrintingSetupLabel";
            m_CloudPrintingSetupLabel.TabStop = true;
            m_CloudPrintingSetupLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(m_CloudPrintingSetupLabel_LinkClicked);
            //
            // pictureBox4
            //
            pictureBox4.Image = global::AiOPrinterTools.Properties.Resources.VelnetoCloudIcon;
            resources.ApplyResources(pictureBox4, "pictureBox4");
            pictureBox4.Name = "pictureBox4";
            pictureBox4.TabStop = false;
            //
            // m_OnlinePrinterToolsLabel
            //
            resources.ApplyResources(m_OnlinePrinterToolsLabel, "m_OnlinePrinterToolsLabel");
            m_OnlinePrinterToolsLabel.Name = "m_OnlinePrinterToolsLabel";
            //
            // m_TableLayoutPanel
            //
            resources.ApplyResources(m_TableLayoutPanel, "m_TableLayoutPanel");
            m_TableLayoutPanel.Controls.Add(m_OnlinePrinterToolsPanel, 0, 0);
            m_TableLayoutPanel.Controls.Add(m_GerneralResourcesPanel, 0, 1);
            m_TableLayoutPanel.Name = "m_TableLayoutPanel";
            //
            // WorkspaceForm
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(m_TableLayoutPanel);
            Controls.Add(m_PrinterResourcesPanel);
            Controls.Add(m_ToolsPanel);
            resources.ApplyResources(this, "$this");
            ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            Name = "WorkspaceForm";
            Load += new System.EventHandler(ToolsForm_Load);
            m_GerneralResourcesPanel.ResumeLayout(false);
            m_GerneralResourcesPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
            m_ToolsPanel.ResumeLayout(false);
            m_ToolsPanel.PerformLayout();
            m_ToolsLayoutPanel.ResumeLayout(false);
            m_ToolsLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            m_PrinterResourcesPanel.ResumeLayout(false);
            m_PrinterResourcesPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            m_OnlinePrinterToolsPanel.ResumeLayout(false);
            m_OnlinePrinterToolsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
            m_TableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
