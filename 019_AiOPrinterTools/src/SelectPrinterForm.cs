/*
 * Lets the user pick one of the installed printers from a list view, keeps that list in step with
 * the hardware manager's printer collection, and records the chosen printer as the current one.
 * The constructor gets the shared printer collection through the service locator and subscribes to
 * its list, status, property and refresh events. Each handler moves onto the UI thread, then adds,
 * removes or relabels list items and works out again whether OK is enabled. On OK, the selected
 * printer is probed through its SDK and checked against the model configuration, then stored as
 * current and saved in settings before the dialog closes with OK. A separate button loads a setup
 * utility assembly in-process while holding an inter-process mutex, and background-worker handlers
 * can run the same utility as an external process and refresh printer status when it exits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;
using System.Diagnostics;
using System.ComponentModel;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using System.IO;
using Inkjet.Configuration;
using System.Reflection;
using System.Drawing.Printing;


namespace AiOPrinterTools
{
    [System.ComponentModel.DesignerCategory("form")]
    public class SelectPrinterForm : BlackFadeForm
    {
        /// <summary>
        /// Designer container; Dispose releases it only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CommonControls.Button.CustomButton m_RefreshButton;
        private CommonControls.Button.CustomButton m_OKButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private System.Windows.Forms.Label label2;
        private CommonControls.Button.CustomButton m_ConnectVelnetoPrinter;
        private System.Windows.Forms.Label label1;
        private CommonControls.ListView.CustomColumn m_PrinterName;
        private CommonControls.ListView.CustomColumn m_Status;
        private CommonControls.ListView.CustomColumn m_ConnectionState;
        private System.Windows.Forms.PictureBox m_FooterLine;
        /// <summary>
        /// Each item's Tag holds the AiOPrinter it shows, and its three subitems are name,
        /// connection status text and connection type text, in the same order as the columns added
        /// in InitializeListView.
        /// </summary>
        private CommonControls.ListView.BlackFadeListView m_PrintersListView;

        #region construct
        
        public SelectPrinterForm()
        {
            // The worker must exist before InitializeBackgroundWorker attaches its handlers, which
            // is why it is created first.
            m_NetworkPrinterDiscoveryWorker = new BackgroundWorker();
            InitializeComponent();
            // Must run after InitializeComponent, because the three column objects it adds are
            // created there.
            InitializeListView();
            // Sets m_AiOPrinters and subscribes to its events; the Load handler later reads
            // InstalledPrinters from it, so this must run before the form is shown.
            InitializeConnectedPrinters();
            InitializeBackgroundWorker();

            // Set after InitializeComponent, which assigns Icon = null and would otherwise
            // overwrite this.
            Icon = Properties.Resources.AiO;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Readonly and created in the constructor; its DoWork and RunWorkerCompleted handlers are
        /// attached in InitializeBackgroundWorker and it is disposed in Dispose.
        /// </summary>
        private readonly BackgroundWorker m_NetworkPrinterDiscoveryWorker;

        /// <summary>
        /// initialize list view
        /// </summary>
        private void InitializeListView()
        {
            // Column order here fixes which subitem index each column shows: 0 name, 1 connection
            // status, 2 connection type.
            m_PrintersListView.Columns.AddRange(new CommonControls.ListView.CustomColumn[] { m_PrinterName, 
                                                                                             m_Status,
                                                                                             m_ConnectionState});
        }

        /// <summary>
        /// Selected index changed.
        /// </summary>
        /// <param name="sender">The Parameter is not used.</param>
        /// <param name="e">The Parameter is not used.</param>
        private void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With MutiSelect off, at most one item can be selected, so UpdateButtonState only
            // looks at the first selected item.
            UpdateButtonState();
        }

        /// <summary>
        /// Clicked on refresh button.
        /// </summary>
        /// <param name="sender">The parameter is not used.</param>
        /// <param name="e">The parameter is not used.</param>
        private void m_RefreshButton_Click(object sender, System.EventArgs e)
        {
            // The wait cursor is reset to Arrow by m_ConnectedPrinters_RefreshCompleted when the
            // printer collection reports that the refresh finished; the catch block below resets
            // it only when the refresh call itself throws.
            Cursor = Cursors.WaitCursor;

            try
            {
                RefreshPrinters();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                Cursor = Cursors.Default;
            }
        }

        private void m_ConnectVelnetoPrinter_Click(object sender, System.EventArgs e)
        {
            // If another setup run is already reported as active, the click does nothing and shows
            // no message.
            if (IpcUtilities.IsNetworkSetupRunning())
            {
                return;
            }

            // The mutex returned here is held for the whole in-process launch and released when
            // the using block disposes it; a null result means it could not be created, and then
            // nothing is launched.
            using (System.Threading.Mutex mtx = IpcUtilities.SetNetworkSetupRunning())
            {
                if  (mtx == null)
                {
                    LoggerManager.Write("can't create user NetworkSetupUtility mutex in ToolsForm", 
                                        LogLevel.Error, 
                                        LogCategory.General, 
                                        this);
                    return;
                }

                // Runs synchronously on the UI thread, so the form stays blocked until the loaded
                // utility's Execute method returns.
                LaunchNetworkPrinterDiscovery();
            }
        }

        private void OnSelectPrinterForm_Load(object sender, System.EventArgs e)
        {
            // Fills the list once, after the window handle exists; later changes arrive through
            // the hardware event handlers.
            InitializePrinterList();
        }

        private void NeworkPrinterDiscoveryWorker_RunWorkerCompleted(object sender, 
                                                                     RunWorkerCompletedEventArgs e)
        {
            // Re-reads printer status once the external utility has exited, so printers added or
            // changed by it appear in the list through the status and list events.
            m_AiOPrinters.RefreshPrinterStatus();
            // Re-enables the form so it accepts input again.
            Enabled = true;

            // A modal dialog with a parent form gives activation to the parent's handle; otherwise
            // this form's own handle is activated.
            if (Modal && ParentForm != null)
            {
                Window.SetActive(ParentForm.Handle);
            }
            else
            {
                Window.SetActive(Handle);
            }

            Show();
        }

        /// <summary>
        /// Runs on a worker thread: starts the configured setup executable as a separate process
        /// and blocks that thread until the process exits, which then raises RunWorkerCompleted on
        /// the UI side.
        /// </summary>
        private void NeworkPrinterDiscoveryWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Process process = new Process();

                // Used exactly as configured; unlike LaunchNetworkPrinterDiscovery, it is not
                // joined to Application.StartupPath.
                string networkPrinterDiscoveryLauncher = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                ProcessStartInfo processStartInfo = new ProcessStartInfo(networkPrinterDiscoveryLauncher);
                // With UseShellExecute false, the process is started directly from the file name,
                // not through the shell's file associations.
                processStartInfo.UseShellExecute = false;
                
                process.StartInfo = processStartInfo;
                process.EnableRaisingEvents = true;
                process.Start();
                // Blocks only the worker thread; the UI thread stays free while the utility runs.
                process.WaitForExit();
            }
            catch (Win32Exception ex)
            {
                // Only Win32Exception is handled here; BackgroundWorker stores any other exception
                // in the completed event's Error property, and the completed handler does not read
                // it.
                LoggerManager.Write(ex, "Start NetworkPrinterDiscovery.exe failed.", LogLevel.Error, this);
                // Called from the worker thread, so the method marshals itself onto the UI thread
                // before showing the message.
                ShowFailToLaunchNetworkDiscoveryMessage();
            }
        }

        /// <summary>
        /// Click on Ok button.
        /// </summary>
        /// <param name="sender">The parameter is not used.</param>
        /// <param name="e">The parameter is not used.</param>
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            //MUST have one and only one selected item
            int count = m_PrintersListView.SelectedItems.Count;
            // A zero count means nothing is selected, and the click is ignored.
            if (count <= 0)
            {
                return;
            }

            //It's select one printer, connect the printer
            AiOPrinter printer = (AiOPrinter)(m_PrintersListView.SelectedItems[0].Tag);
            string modelName = string.Empty;
            try
            {
                // Acts as a reachability probe: if GetModelName throws (empty name, or printer
                // unknown to both the SDK and the system printer list), an error is shown and the
                // printer is not selected.
                modelName = GetModelName(printer.PrinterName, printer.DriverName);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.PrinterNotExsit, Properties.Resources.PrinterNotExsit, ex);
                LoggerManager.Write(ex, LogLevel.Error, this);
                return;
            }

            // The check uses the printer's own ModelName property, not the modelName string
            // returned above.
            bool configed = IsConfigured(printer);

            if (!configed)
            {
                //unsupported printer form
                UnsupportedPrinterForm frm = new UnsupportedPrinterForm();
                // An unconfigured model shows the unsupported-printer dialog modally, and this
                // form stays open with its current printer unchanged.
                Window.ShowDialog(frm, this);
                return;
            }

            m_AiOPrinters.CurrentPrinter = printer;
            // Persists the Identifier, not the printer object, so that a later start can find the
            // same printer again.
            Properties.Settings.Default.LastConnectedPrinter = m_AiOPrinters.CurrentPrinter.Identifier;
            Properties.Settings.Default.Save();

            //only the printer is changed,the DialogResult is OK
            DialogResult = DialogResult.OK;
            // DialogResult is set before Close, so the caller sees OK; closing through the Cancel
            // button yields Cancel because of that button's DialogResult.
            Close();
        }

        /// <summary>
        /// is the printer is configured?
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        private bool IsConfigured(string modelName)
        {
            // Null or empty names count as unconfigured, before the configuration store is
            // queried.
            if (string.IsNullOrEmpty(modelName))
            {
                return false;
            }

            // Also returns false when the printer collection was never obtained, even if the model
            // would be known.
            if (m_AiOPrinters == null) return false;

            var configItem = ModelConfigurationHelper.GetModelConfiguration(modelName);
            return configItem != null;
        }

        /// <summary>
        /// is the printer is configured?
        /// </summary>
        /// <param name="printer"></param>
        /// <returns></returns>
        private bool IsConfigured(AiOPrinter printer)
        {
            // Configured means the model configuration helper returns a non-null entry for the
            // printer's ModelName.
            if (printer == null) return false;

            var configItem = ModelConfigurationHelper.GetModelConfiguration(printer.ModelName);
            if (configItem != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// initialize printer list
        /// </summary>
        private void InitializePrinterList()
        {
            // Comes from the hardware manager's collection set in InitializeConnectedPrinters.
            IList<AiOPrinter> connectedPrinters = m_AiOPrinters.InstalledPrinters;

            foreach (AiOPrinter printer in connectedPrinters)
            {
                ListViewItem listViewItem = CreateListViewItem(printer);
                m_PrintersListView.Items.Add(listViewItem);
                // Reference comparison; only the instance the collection reports as current is
                // preselected.
                if (printer == m_AiOPrinters.CurrentPrinter)
                {
                    listViewItem.Selected = true;
                }
            }
        }

        /// <summary>
        /// Applies an incremental change: new printers get new items at the end, and removed
        /// printers are looked up by reference through GetListViewItem and taken out.
        /// </summary>
        private void RefreshPrinterList(PrinterListChangedEventArgs args)
        {
            foreach (AiOPrinter printer in args.AddedPrinters)
            {
                ListViewItem listViewItem = CreateListViewItem(printer);
                m_PrintersListView.Items.Add(listViewItem);
            }

            foreach (AiOPrinter printer in args.RemovedPrinters)
            {
                ListViewItem listViewItem = GetListViewItem(printer);
                m_PrintersListView.Items.Remove(listViewItem);
            }
        }

        /// <summary>
        /// refresh the printers status 
        /// </summary>
        /// <param name="args"></param>
        private void RefreshPrinterList(PrinterStatusChangedEventArgs args)
        {
            // StatusChanges is enumerated by its keys, so each changed printer is relabelled once;
            // printers that have no item in the list are skipped.
            foreach (AiOPrinter printer in args.StatusChanges.Keys)
            {
                ListViewItem listViewItem = GetListViewItem(printer);
                if (listViewItem != null)
                    UpdateListViewItem(listViewItem, printer);
            }
        }

        /// <summary>
        /// refresh the printers
        /// </summary>
        /// <param name="args"></param>
        private void RefreshPrinterList(PrinterPropertyChangedEventArgs args)
        {
            // Same relabelling as for status changes, driven by the event's Printers collection.
            foreach (AiOPrinter printer in args.Printers)
            {
                ListViewItem listViewItem = GetListViewItem(printer);
                if (listViewItem != null)
                    UpdateListViewItem(listViewItem, printer);
            }
        }

        /// <summary>
        /// initialize hardware
        /// </summary>
        private void InitializeConnectedPrinters()
        {
            // The `as` cast gives null if the registered service does not implement
            // IHardwareManager.
            IHardwareManager hardwareService = ServiceLocator.Current.GetService(typeof(IHardwareManager)) as IHardwareManager;
            m_AiOPrinters = hardwareService.AiOPrinters;
            // Subscribing here, in the constructor, means events can arrive before Load fills the
            // list; the handlers skip printers they cannot find.
            SubscribeHardwareEvents();
        }

        private void InitializeBackgroundWorker()
        {
            // Only attaches handlers; nothing in this method starts the worker.
            m_NetworkPrinterDiscoveryWorker.DoWork += NeworkPrinterDiscoveryWorker_DoWork;
            m_NetworkPrinterDiscoveryWorker.RunWorkerCompleted += NeworkPrinterDiscoveryWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// refresh the connected printer list 
        /// </summary>
        private void RefreshPrinters()
        {
            m_AiOPrinters.RefreshPrinterStatus();
        }

        /// <summary>
        /// Scans all running processes and compares names case-insensitively by lower-casing both
        /// sides; ProcessName has no ".exe" suffix. For example, a process named
        /// "networkprinterdiscovery" matches, and the first match returns true.
        /// </summary>
        private static bool NetworkPrinterDiscoveryIsAlive()
        {
            Process[] pList = Process.GetProcesses();
            for (int i = 0; i < pList.Length; i++)
            {
                if (pList[i].ProcessName.ToLower().Equals("NetworkPrinterDiscovery".ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        private void LaunchNetworkPrinterDiscovery()
        {
            try
            {
                // The configured file name is resolved against the application's startup folder,
                // so a plain file name is loaded from beside this executable.
                string executable = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                string path = Path.Combine(Application.StartupPath, executable);

                // LoadFile loads the assembly into this process; its code then runs with this
                // application's permissions and in its process.
                Assembly assembly = Assembly.LoadFile(path);

                if (assembly == null)
                {
                    return;
                }

                // Passing true makes GetType throw if the type is missing, so that case ends in
                // the catch block below.
                Type type = assembly.GetType("NetworkPrinterDiscovery.HCLaunchSetupUtility", true);
                if (type == null)
                {
                    return;
                }

                // Needs a public parameterless constructor on the loaded type.
                object launcher = Activator.CreateInstance(type);

                // If a public instance property named Properties exists, it is given an empty
                // dictionary before Execute runs.
                PropertyInfo properties = type.GetProperty("Properties", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                if (properties != null)
                {
                    var dic = new Dictionary<string, object>();
                   
                    properties.SetValue(launcher, dic, null);
                }

                // Execute is called with no arguments; an exception inside it reaches the catch
                // block wrapped in TargetInvocationException.
                MethodInfo method = type.GetMethod("Execute", BindingFlags.Public | BindingFlags.Instance);
                if (method != null)
                {
                    method.Invoke(launcher, null);
                }
                
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                // Any failure while loading, creating or invoking is logged and then reported to
                // the user with the same message.
                ShowFailToLaunchNetworkDiscoveryMessage();
            }
        }

        private void ShowFailToLaunchNetworkDiscoveryMessage()
        {
            // Needed because this is reached both from the UI thread and from the worker's DoWork
            // thread; Invoke blocks the caller until the message form has been shown on the UI
            // thread.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke((MethodInvoker)ShowFailToLaunchNetworkDiscoveryMessage);
            }
            else
            {
                MessageForm.Show(this, Properties.Resources.FailToLaunchNetworkDiscovery, "<<VELNETOAiOPrinterTools>>", 
                    MessageBoxButtons.OK, Properties.Resources.AiO);
            }
        }

        /// <summary>
        /// SubscribeHardwareEvents
        /// </summary>
        private void SubscribeHardwareEvents()
        {
            // Without a collection there is nothing to subscribe to, and the form runs with an
            // empty list.
            if (m_AiOPrinters == null)
            {
                return;
            }

            m_AiOPrinters.PrinterListChanged += m_ConnectedPrinters_PrinterListChanged;
            m_AiOPrinters.PrinterStatusChanged += m_ConnectedPrinters_PrinterStatusChanged;
            m_AiOPrinters.RefreshCompleted += m_ConnectedPrinters_RefreshCompleted;
            m_AiOPrinters.PrinterPropertyChanged += m_ConnectedPrinters_PrinterPropertyChanged;
        }

        /// <summary>
        /// Removes exactly the four handlers added in SubscribeHardwareEvents, so the shared
        /// collection no longer calls into this form.
        /// </summary>
        private void UnsubscribeHardwareEvents()
        {
            if (m_AiOPrinters == null)
            {
                return;
            }

            m_AiOPrinters.PrinterListChanged -= m_ConnectedPrinters_PrinterListChanged;
            m_AiOPrinters.PrinterStatusChanged -= m_ConnectedPrinters_PrinterStatusChanged;
            m_AiOPrinters.RefreshCompleted -= m_ConnectedPrinters_RefreshCompleted;
            m_AiOPrinters.PrinterPropertyChanged -= m_ConnectedPrinters_PrinterPropertyChanged;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Done whether or not disposing is true, so the long-lived printer collection stops
            // holding references to, and raising events on, a disposed form.
            UnsubscribeHardwareEvents();

            if (m_NetworkPrinterDiscoveryWorker != null)
            {
                m_NetworkPrinterDiscoveryWorker.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPrinterForm));
            this.m_RefreshButton = new CommonControls.Button.CustomButton();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ConnectVelnetoPrinter = new CommonControls.Button.CustomButton();
            this.label1 = new System.Windows.Forms.Label();
            this.m_PrinterName = new CommonControls.ListView.CustomColumn();
            this.m_Status = new CommonControls.ListView.CustomColumn();
            this.m_ConnectionState = new CommonControls.ListView.CustomColumn();
            this.m_FooterLine = new System.Windows.Forms.PictureBox();
            this.m_PrintersListView = new CommonControls.ListView.BlackFadeListView();
            ((System.ComponentModel.ISupportInitialize)(this.m_FooterLine)).BeginInit();
            this.SuspendLayout();
            // 
            // m_RefreshButton
            // 
            this.m_RefreshButton.AccessibleDescription = null;
            this.m_RefreshButton.AccessibleName = null;
            resources.ApplyResources(this.m_RefreshButton, "m_RefreshButton");
            this.m_RefreshButton.BackgroundImage = null;
            this.m_RefreshButton.ButtonStyle = CommonControls.Button.ButtonStyle.Rectangle;
            this.m_RefreshButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_RefreshButton.Name = "m_RefreshButton";
            this.m_RefreshButton.UseVisualStyleBackColor = true;
            this.m_RefreshButton.Click += new System.EventHandler(this.m_RefreshButton_Click);
            // 
            // m_OKButton
            // 
            this.m_OKButton.AccessibleDescription = null;
            this.m_OKButton.AccessibleName = null;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.BackgroundImage = null;
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Rectangle;
            this.m_OKButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.AccessibleDescription = null;
            this.m_CancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.BackgroundImage = null;
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Rectangle;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label2.Name = "label2";
            // 
            // m_ConnectVelnetoPrinter
            // 
            this.m_ConnectVelnetoPrinter.AccessibleDescription = null;
            this.m_ConnectVelnetoPrinter.AccessibleName = null;
            resources.ApplyResources(this.m_ConnectVelnetoPrinter, "m_ConnectVelnetoPrinter");
            this.m_ConnectVelnetoPrinter.BackgroundImage = null;
            this.m_ConnectVelnetoPrinter.ButtonStyle = CommonControls.Button.ButtonStyle.Rectangle;
            this.m_ConnectVelnetoPrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ConnectVelnetoPrinter.Name = "m_ConnectVelnetoPrinter";
            this.m_ConnectVelnetoPrinter.UseVisualStyleBackColor = true;
            this.m_ConnectVelnetoPrinter.Click += new System.EventHandler(this.m_ConnectVelnetoPrinter_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            // 
            // m_PrinterName
            // 
            resources.ApplyResources(this.m_PrinterName, "m_PrinterName");
            // 
            // m_Status
            // 
            resources.ApplyResources(this.m_Status, "m_Status");
            // 
            // m_ConnectionState
            // 
            resources.ApplyResources(this.m_ConnectionState, "m_ConnectionState");
            // 
            // m_FooterLine
            // 
            this.m_FooterLine.AccessibleDescription = null;
            this.m_FooterLine.AccessibleName = null;
            resources.ApplyResources(this.m_FooterLine, "m_FooterLine");
            this.m_FooterLine.BackgroundImage = null;
            this.m_FooterLine.Font = null;
            this.m_FooterLine.Image = global::AiOPrinterTools.Properties.Resources.FooterLine;
            this.m_FooterLine.ImageLocation = null;
            this.m_FooterLine.Name = "m_FooterLine";
            this.m_FooterLine.TabStop = false;
            // 
            // m_PrintersListView
            // 
            this.m_PrintersListView.AccessibleDescription = null;
            this.m_PrintersListView.AccessibleName = null;
            resources.ApplyResources(this.m_PrintersListView, "m_PrintersListView");
            this.m_PrintersListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_PrintersListView.BackgroundImage = null;
            this.m_PrintersListView.BoderColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_PrintersListView.Font = null;
            this.m_PrintersListView.HeaderBackColor = System.Drawing.SystemColors.Control;
            this.m_PrintersListView.HeaderBackImage = ((System.Drawing.Image)(resources.GetObject("m_PrintersListView.HeaderBackImage")));
            this.m_PrintersListView.HeaderBorderColor = System.Drawing.Color.Gray;
            this.m_PrintersListView.HeaderFont = new System.Drawing.Font("Arial", 10F);
            this.m_PrintersListView.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintersListView.ImageList = null;
            this.m_PrintersListView.IncreaseHeaderHeight = 4;
            this.m_PrintersListView.MutiSelect = false;
            this.m_PrintersListView.Name = "m_PrintersListView";
            this.m_PrintersListView.OwnerDrawHeader = true;
            this.m_PrintersListView.RowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_PrintersListView.RowFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_PrintersListView.RowForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.m_PrintersListView.RowHeight = 20;
            this.m_PrintersListView.SelectRowBackColor = System.Drawing.Color.Blue;
            this.m_PrintersListView.SelectRowBackImage = ((System.Drawing.Image)(resources.GetObject("m_PrintersListView.SelectRowBackImage")));
            this.m_PrintersListView.ShowHGrid = false;
            this.m_PrintersListView.ShowVGrid = true;
            this.m_PrintersListView.Style = System.Windows.Forms.View.Details;
            this.m_PrintersListView.TextShiftRightLength = 10;
            this.m_PrintersListView.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // SelectPrinterForm
            // 
            this.AcceptButton = this.m_OKButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.BackgroundImage = null;
            this.CancelButton = this.m_CancelButton;
            this.Controls.Add(this.m_RefreshButton);
            this.Controls.Add(this.m_PrintersListView);
            this.Controls.Add(this.m_FooterLine);
            this.Controls.Add(this.m_ConnectVelnetoPrinter);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPrinterForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnSelectPrinterForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_FooterLine)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the model name reported by the printer, or an empty string when the SDK cannot
        /// talk to a printer that Windows still lists. It throws ArgumentException when the name is
        /// empty, or when neither the SDK nor Windows knows the printer.
        /// </summary>
        private string GetModelName(string printerName, string driverName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("printerName can not be null or empty", "printerName");
            }

            // The SDK implementation is chosen by the printer's driver name.
            IAiOSDK aioSdk = SDKService.Select(driverName);

            // 更改为 HCSDK 后，直接连接 ComSDK 会抛出异常。改为判断 ComSDK 是否安装。 
            bool comSDKExist = true;
            try
            {
                // Any exception here is taken to mean that this SDK cannot reach the printer, and
                // the fallback check below is used instead.
                aioSdk.SelectPrinter(printerName);
            }
            catch (Exception)
            {
                comSDKExist = false;
            }

            if (!comSDKExist)
            {
                // 如果该打印机可以在系统驱动里找到，那么它就是支持的

                bool isSupport = false;
                var installedPrinters = PrinterSettings.InstalledPrinters;
                // Exact, case-sensitive comparison against the Windows printer names. For example,
                // with "Office AiO" installed, "office aio" does not match and the method throws.
                foreach (string pn in installedPrinters)
                {
                    if (pn.Equals(printerName))
                    {
                        isSupport = true;
                        break;
                    }
                }

                if (!isSupport)
                {
                    throw new ArgumentException("Not a Quavilor Printer", "printerName");
                }
                // A printer known only to Windows is accepted, but its model name is left empty.
                return string.Empty;
            }

            IPrinterStatus status;
            bool result = false;
            string modelName = string.Empty;
            try
            {
                // GetStatus waits up to ComSDK.TimeOut; if it throws, result stays false and the
                // method returns an empty string.
                result = aioSdk.GetStatus(out status, ComSDK.TimeOut);
                modelName = status.ModelName;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, this);
            }

            // A false status result discards any model name that was read, so the caller gets an
            // empty string.
            if (result)
            {
                return modelName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Updates status of buttons according to the current state.
        /// </summary>
        private void UpdateButtonState()
        {
            bool selectionValid = false;

            if (m_PrintersListView.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = m_PrintersListView.SelectedItems[0];
                AiOPrinter printer = listViewItem.Tag as AiOPrinter;

                if (printer != null)
                {
                    // OK is enabled only for an item whose Tag is an AiOPrinter that is Online;
                    // offline printers can be selected but not confirmed.
                    selectionValid = (printer.ConnectionStatus == ConnectionStatus.Online);
                }
            }

            m_OKButton.Enabled = selectionValid; 
        }

        /// <summary>
        /// Gets list view item from printer.
        /// </summary>
        /// <param name="printer">Printer that list view item represents.</param>
        /// <returns>List view item.</returns>
        private ListViewItem GetListViewItem(AiOPrinter printer)
        {
            foreach (ListViewItem listViewItem in m_PrintersListView.Items)
            {
                // Tag is typed object, so == compares references; an equal but different
                // AiOPrinter instance is not found.
                if (listViewItem.Tag == printer)
                {
                    return listViewItem;
                }
            }

            // Null tells callers that the printer is not in the list.
            return null;
        }

        /// <summary>
        /// Gets printer connection status text.
        /// </summary>
        /// <param name="connectionStatus">Printer connection status.</param>
        /// <returns></returns>
        private string GetConnectionStatusText(ConnectionStatus connectionStatus)
        {
            switch (connectionStatus)
            {
                case ConnectionStatus.Online:
                    return Properties.Resources.ConnectedState;

                // Offline and any other unlisted value both show the disconnected text.
                case ConnectionStatus.Offline:
                default:
                    return Properties.Resources.DisconnectedState;
            }
        }

        /// <summary>
        /// Gets printer connection type text.
        /// </summary>
        /// <param name="connectionType">Printer connection type.</param>
        /// <returns></returns>
        private string GetConnectionTypeText(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.USB:
                    return Properties.Resources.USBType;

                case ConnectionType.Network:
                    return Properties.Resources.NetworkType;

                // Unknown connection types are shown with the USB label.
                default:
                    return Properties.Resources.USBType;
            }
        }

        /// <summary>
        /// Creates list view item from printer.
        /// </summary>
        /// <param name="printer">Printer that list view item represents.</param>
        /// <returns>List view item.</returns>
        private ListViewItem CreateListViewItem(AiOPrinter printer)
        {
            string connectionStatus = GetConnectionStatusText(printer.ConnectionStatus);
            string connectionType = GetConnectionTypeText(printer.ConnectionType);
            ListViewItem listViewItem = new ListViewItem(new string[] { printer.PrinterName,
                                                                        connectionStatus,
                                                                        connectionType});
            // The Tag links the row back to its printer; GetListViewItem and the OK and
            // button-state logic all depend on it.
            listViewItem.Tag = printer;
            return listViewItem;
        }

        /// <summary>
        /// Updates list view item.
        /// </summary>
        /// <param name="listViewItem">List view item.</param>
        /// <param name="printer">Printer that list view item represents.</param>
        private void UpdateListViewItem(ListViewItem listViewItem, AiOPrinter printer)
        {
            // Assumes the three subitems made by CreateListViewItem; an item built any other way
            // could have fewer.
            listViewItem.SubItems[0].Text = printer.PrinterName;
            listViewItem.SubItems[1].Text = GetConnectionStatusText(printer.ConnectionStatus);
            listViewItem.SubItems[2].Text = GetConnectionTypeText(printer.ConnectionType);
            // Stores the instance from the event, so later reference lookups match what the
            // collection now reports.
            listViewItem.Tag = printer;
        }

        /// <summary>
        /// Printers provided by the hardware service.
        /// </summary>
        private AiOPrinters m_AiOPrinters;

        /// <summary>
        /// Invoked when list of connected printers changes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_ConnectedPrinters_PrinterListChanged(object sender, PrinterListChangedEventArgs e)
        {
            // The collection can raise this event off the UI thread; Invoke re-enters this same
            // handler on the UI thread and blocks the raising thread until it finishes.
            if (InvokeRequired)
            {
                EventHandler<PrinterListChangedEventArgs> callback = new EventHandler<PrinterListChangedEventArgs>(m_ConnectedPrinters_PrinterListChanged);
                this.Invoke(callback, new object[] { sender, e });
                return;
            }

            // The button state is recomputed after the list changes, because removing the selected
            // item can leave nothing selected.
            RefreshPrinterList(e);
            UpdateButtonState();
        }

        /// <summary>
        /// Event arises when printer status data is received.
        /// </summary>
        /// <param name="sender">The object that raises the event.</param>
        /// <param name="e">Contains event status data.</param>
        private void m_ConnectedPrinters_PrinterStatusChanged(object sender, PrinterStatusChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler<PrinterStatusChangedEventArgs> callback = new EventHandler<PrinterStatusChangedEventArgs>(m_ConnectedPrinters_PrinterStatusChanged);
                this.Invoke(callback, new object[] { sender, e });
                return;
            }

            // A status change can switch the selected printer between Online and Offline, which
            // turns the OK button on or off.
            RefreshPrinterList(e);
            UpdateButtonState();
        }

        /// <summary>
        /// Invoked when properties of printers change.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_ConnectedPrinters_PrinterPropertyChanged(object sender, PrinterPropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler<PrinterPropertyChangedEventArgs> callback = new EventHandler<PrinterPropertyChangedEventArgs>(m_ConnectedPrinters_PrinterPropertyChanged);
                this.Invoke(callback, new object[] { sender, e });
                return;
            }

            // Property changes relabel the rows and then re-check the OK button in the same way as
            // status changes.
            RefreshPrinterList(e);
            UpdateButtonState();
        }

        /// <summary>
        /// Invoked when printer status refresh is completed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_ConnectedPrinters_RefreshCompleted(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler callback = new EventHandler(m_ConnectedPrinters_RefreshCompleted);
                this.Invoke(callback, new object[] { sender, e });
                return;
            }

            // Ends the wait cursor set by the refresh button.
            this.Cursor = Cursors.Arrow;
        }

        #endregion
    }
}
