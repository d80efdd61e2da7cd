/*
 * A WinForms user control that shows tool and support links for the current all-in-one printer and
 * keeps a header label in step with the hardware manager's printer collection. The constructor
 * builds the controls, then subscribes one handler to three collection events (list, current
 * printer and property changes); that handler moves onto the UI thread and calls
 * UpdateControlState to rewrite the header. Link clicks go to a workbench workflow, a
 * mutex-guarded network discovery launcher, the help manager, an about dialog, a printer SDK or
 * web pages. Every click handler except the troubleshooting one records its link in
 * m_LastSelectLink. Unsubscription happens when the application exits, not in Dispose.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Statistics;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Automation;
using Inkjet.Utilities;
using Inkjet.Printing;
using CommonControls;
using System.Threading;
using System.IO;
using IHelpFileManager = AiOPrinterTools.IHelpFileManager;
namespace Inkjet.Tools
{
    public class ToolsView : UserControl
    {
        /// <summary>
        /// Printer collection taken from the hardware manager. It stays null when no
        /// IHardwareManager is registered, and it supplies the current printer for the header,
        /// ordering and the user-guide check.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Last link the user clicked; null until the first click. SetFocusedLinkLabel returns
        /// focus to it.
        /// </summary>
        private LinkLabel m_LastSelectLink;

        private IContainer components;
        private LinkLabel m_ConnectVelnetoPrinterLinkLabel;
        private Label m_PrinterResLabel;
        private LinkLabel m_HomeCenterSettingLinkLabel;
        private TableLayoutPanel m_ToolsLayoutPanel;
        private Panel m_WebLinkPanel;
        private LinkLabel m_UserGuideLinkLabel;
        private LinkLabel m_TroubleshootLinkLabel;
        private PictureBox pictureBox2;
        private Label m_ToolsLabel;
        private PictureBox pictureBox1;
        private Panel m_GerneralLinkPanel;
        private LinkLabel m_AboutLlinkLabel;
        private Label m_GeneralLinksLabel;
        private PictureBox pictureBox3;
        private LinkLabel m_ContactLinkLabel;
        private LinkLabel m_OrderLlinkLabel;
        private Panel m_ToolsPanel;

        #region Constructor
        /// <summary>
        /// Controls are created before subscribing, so an early printer event already finds
        /// m_ToolsLabel built.
        /// </summary>
        public ToolsView()
        {
            InitializeComponent();
            InitializeConnectedPrinters();
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            UninitializeConnectedPrinters();
        }
        #endregion       

        #region Public Functions

        public ToolsModel Model { get; set; }


        public void Initialize()
        {
        }


        
        /// <summary>
        /// Writes the header label. With zero installed printers it formats the text with
        /// ToolsNotInstalled and stops. Otherwise it uses the current printer's model configuration
        /// Name as a resource key for a localized display name. Example: with no current printer,
        /// or a name missing from the resources, the label is formatted with an empty string. Any
        /// exception is logged as a warning and leaves the previous text in place.
        /// </summary>
        private void UpdateControlState()
        {
            try
            {
                bool   bInstalled = (m_AiOPrinters.InstalledPrinters.Count==0?false:true);
                int    nStatus = (m_AiOPrinters.CurrentPrinter == null ? 0 : (int)m_AiOPrinters.CurrentPrinter.ConnectionStatus);

                if (!bInstalled )
                {                    
                    m_ToolsLabel.Text = string.Format(Properties.Resources.SettingsFormToolsLabel, Properties.Resources.ToolsNotInstalled);
                    return;
                }

                string strPrinterSelectionName = String.Empty;
                ModelMapElement modelConfiguration = (m_AiOPrinters.CurrentPrinter != null ? m_AiOPrinters.CurrentPrinter.ModelConfiguration : null);
                if (modelConfiguration != null)
                {
                    string key = modelConfiguration.Name;
                    // ResourceManager.GetString returns null for a missing key; the fallback keeps
                    // string.Format from receiving null.
                    strPrinterSelectionName = Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture) ?? string.Empty;
                }

                m_ToolsLabel.Text = string.Format(Properties.Resources.SettingsFormToolsLabel, strPrinterSelectionName);

                #region Update Fax State
                try
                {
                    IsConnectedPrinterFax();
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogSeverityLevel.Warning, this);
                }
                #endregion
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogSeverityLevel.Warning, this);
            }

        }
       #endregion

        #region Support Page

        #region Home center setting
        /// <summary>
        /// Starts the workflow registered under this name through the workbench. The wait cursor
        /// shows while it starts. On failure the error is logged, and it is reported through
        /// IErrorHandler only when one is registered.
        /// </summary>
        private void m_HomeCenterSettingLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_HomeCenterSettingLinkLabel;

            try
            {
                Cursor = Cursors.WaitCursor;

                IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
                workBench.StartWorkflow("HomeCenterSettingsWorkflow");
                Cursor = Cursors.Arrow;
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, "Error occurs while starting HomeCenterSettings workflow.",
                    LogSeverityLevel.Warning, this);
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this, (ErrorCode)CommonErrorCodes.ProductErrorAccessingResource,
                        Properties.Resources.ThreadExceptionMessage);
                }
            }
        }
        #endregion

        #region Network setup
        /// <summary>
        /// Launches network discovery only when the IPC check says no setup is running. The mutex
        /// from SetNetworkSetupRunning is held for the whole launch and released by the using
        /// block, so a second click during the launch returns early. A null mutex is logged as an
        /// error and nothing is launched.
        /// </summary>
        private void m_ConnectVelnetoPrinterLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_ConnectVelnetoPrinterLinkLabel;
            if (IpcUtilities.IsNetworkSetupRunning())
            {
                return;
            }
            using (Mutex mutex = IpcUtilities.SetNetworkSetupRunning())
            {
                if (mutex == null)
                {
                    LoggerManager.Write("can't create user NetworkSetupUtility mutex in ToolsForm",
                        LogSeverityLevel.Error, LogCategory.Unknown, this);
                    return;
                }
                LaunchNetworkPrinterDiscovery();
            }
        }
        #endregion

        #region About
        private void m_AboutLlinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_AboutLlinkLabel;

            // Looks up the control owning the process main window handle to use as dialog owner;
            // FromHandle yields null when that handle is not a control of this process.
            Control parent = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);

            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog(parent);
        }
        #endregion

        #region Contact
        private void m_ContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_ContactLinkLabel;
            // The target address comes from the product resource service under the ContactUsUrl
            // key.
            WebUtility.OpenURL(ProductResourceService.Instance.GetString("ContactUsUrl"));
        }
        #endregion

        #region Order
        /// <summary>
        /// With a current printer, picks the SDK by the printer's driver name, selects the printer
        /// by name and asks the SDK to order supplies. With no current printer, or when any SDK
        /// step throws, it falls back to OrderSupplies, which opens the configured default address.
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
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);
                OrderSupplies();
            }
        }


        #endregion

        #region Troubleshooting
        /// <summary>
        /// Unlike the other links, this does not update m_LastSelectLink. A failure to open the
        /// address is only logged.
        /// </summary>
        private void m_TroubleshootLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string guideUrl = ProductResourceService.Instance.GetString("TroubleshootUrl");
                WebUtility.OpenURL(guideUrl);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);
            }
        }
        #endregion

        #region UserGuid
        /// <summary>
        /// With no current printer, starts network printer discovery instead of the guide and logs
        /// any launch failure without telling the user. Otherwise it opens the user guide through
        /// the help manager.
        /// </summary>
        private void m_UserGuideLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_LastSelectLink = m_UserGuideLinkLabel;

            bool isInstalled = CheckPrinterInstalled();

            if(!isInstalled)
            {

                try
                {
                    Printing.Utilities.LaunchNetworkPrinterDiscovery();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogSeverityLevel.Error, this);
                }
                return;
            }


            ShowUserGuide();          
           
        }

        #endregion

        #endregion

       
        #region Connected AiO manager control

        /// <summary>
        /// True only when the collection exists and has a current printer. UpdateControlState
        /// instead tests the count of installed printers, so the two checks can disagree.
        /// </summary>
        private bool CheckPrinterInstalled()
        {
            if (m_AiOPrinters == null)
            {
                return false;
            }

            bool bInstalled = ((m_AiOPrinters.CurrentPrinter == null) ? false : true);            

            return bInstalled;
        }

        /// <summary>
        /// All three collection events share one handler, because any change may alter the name
        /// shown in the header.
        /// </summary>
        private void InitializeConnectedPrinters()
        {
            IHardwareManager hardware = ServiceLocator.Current.GetService<IHardwareManager>();
            if (hardware != null)
            {
                m_AiOPrinters = hardware.AiOPrinters;

                m_AiOPrinters.PrinterListChanged += m_AiOPrinters_CurrentPrinterChanged;
                m_AiOPrinters.CurrentPrinterChanged += m_AiOPrinters_CurrentPrinterChanged;
                m_AiOPrinters.PrinterPropertyChanged += m_AiOPrinters_CurrentPrinterChanged;
            }
        }

        /// <summary>
        /// The printer collection may raise events on another thread. Invoke re-enters this method
        /// on the UI thread, where InvokeRequired is false, and blocks the raising thread until the
        /// label update finishes.
        /// </summary>
        private void m_AiOPrinters_CurrentPrinterChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler eventHandler = m_AiOPrinters_CurrentPrinterChanged;
                this.Invoke(eventHandler, new object[] { sender, e });
                return;
            }
            UpdateControlState();
        }

        /// <summary>
        /// Detaches the same three subscriptions made in InitializeConnectedPrinters.
        /// </summary>
        private void UninitializeConnectedPrinters()
        {
            if (m_AiOPrinters != null)
            {
                m_AiOPrinters.PrinterListChanged -= m_AiOPrinters_CurrentPrinterChanged;
                m_AiOPrinters.CurrentPrinterChanged -= m_AiOPrinters_CurrentPrinterChanged;
                m_AiOPrinters.PrinterPropertyChanged -= m_AiOPrinters_CurrentPrinterChanged;
            }
        }
        #endregion
        #region Network Printer Discovery
        private static bool NetworkPrinterDiscoveryIsAlive()
        {
            Process [] process = Process.GetProcesses();
            foreach (Process t in process)
            {
                if (t.ProcessName.ToLower().Equals("NetworkPrinterDiscovery".ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A launch failure is logged and also shown to the user, unlike the user-guide path, which
        /// only logs.
        /// </summary>
        private void LaunchNetworkPrinterDiscovery()
        {
            // Launch Network Printer Discovery
            try
            {
                Printing.Utilities.LaunchNetworkPrinterDiscovery();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);

                ShowFailToLaunchNetworkDiscoveryMessage();
            }
        }

        private void ShowFailToLaunchNetworkDiscoveryMessage()
        {
            // Marshals to the UI thread only once a window handle exists; without a handle, the
            // message is shown on the calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowFailToLaunchNetworkDiscoveryMessage));
                return;
            }

            MessageForm.Show(Inkjet.Tools.Properties.Resources.FailToLaunchNetworkDiscovery, Inkjet.Tools.Properties.Resources.ProductName, MessageBoxButtons.OK);
        }
        #endregion

        #region SupportTools
        private void ShowHelp(string helpTopicId)
        {

            IHelpFileManager helpManager = ServiceLocator.Current.GetService<IHelpFileManager>();
            if (helpManager == null)
            {
                return;
            }
            try
            {
                helpManager.OpenHelp(helpTopicId);
            }
            catch (InvalidOperationException ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);

                MessageForm.Show(ParentForm, Inkjet.Tools.Properties.Resources.FailToOpenHelpFile,
                    Inkjet.Tools.Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
            catch (FileNotFoundException ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);

                string str = string.Format(Inkjet.Tools.Properties.Resources.FailToOpenHelpFileWithFilename, ex.FileName);

                MessageForm.Show(ParentForm, str,
                    Inkjet.Tools.Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Does nothing when no help manager is registered. InvalidOperationException shows a
        /// generic message, and FileNotFoundException shows one naming the missing file. Other
        /// exceptions are not caught here or by the calling click handler.
        /// </summary>
        private void ShowUserGuide()
        {

            IHelpFileManager helpManager = ServiceLocator.Current.GetService<IHelpFileManager>();
            if (helpManager == null)
            {
                return;
            }
            try
            {
                helpManager.ShowUserGuide();
            }
            catch (InvalidOperationException ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);

                MessageForm.Show(ParentForm, Inkjet.Tools.Properties.Resources.FailToOpenHelpFile,
                    Inkjet.Tools.Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
            catch (FileNotFoundException ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);

                string str = string.Format(Inkjet.Tools.Properties.Resources.FailToOpenHelpFileWithFilename, ex.FileName);

                MessageForm.Show(ParentForm, str,
                    Inkjet.Tools.Properties.Resources.ProductName, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region Fax
        /// <summary>
        /// Returns false when there is no current printer or it has no model configuration;
        /// otherwise returns the configuration's Fax flag.
        /// </summary>
        private bool IsConnectedPrinterFax()
        {
            bool isFax = false;
            AiOPrinter currentPrinter = m_AiOPrinters.CurrentPrinter;
            if (currentPrinter != null)
            {
                ModelMapElement modelMapElement = currentPrinter.ModelConfiguration;
                if (modelMapElement != null)
                {
                    isFax = modelMapElement.Fax;
                }
            }
            return isFax;
        }



        #endregion

        #region Private Functions

        /// <summary>
        /// Sets the focus back to the last clicked link label.
        /// </summary>
        private void SetFocusedLinkLabel()
        {
            if (m_LastSelectLink == null)
            {
                return;
            }
            m_LastSelectLink.Focus();

        }


        /// <summary>
        /// Opens the configured default order address; the configuration default is an empty
        /// string. An open failure is reported as a missing default browser. The statistics counter
        /// is raised by one even when opening fails. It sits in its own try, so a counting error is
        /// only logged.
        /// </summary>
        private void OrderSupplies()
        {
            try
            {
                WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("DefaultOrderSuppliesUrl", String.Empty));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);
                MessageForm.Show(Properties.Resources.NoDefaultBrowser, Properties.Resources.ProductName);
            }
            // Update statistical data
            try
            {
                DataCollector dataCollector = new DataCollector();
                dataCollector.IncreateDataField(StatisticsDataType.OrderSupplies, 1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogSeverityLevel.Error, this);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer component container when called from Dispose, then lets the base
        /// class release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three panels: web links, general links and tools. The tools table puts the
        /// home-center link in row 3 and the network link in row 4. Position and text come from the
        /// resources, and each link uses the same grey for its normal, active, visited and disabled
        /// states. It also wires every LinkClicked handler, so the click methods depend on this
        /// running first.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolsView));
            this.m_ConnectVelnetoPrinterLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_PrinterResLabel = new System.Windows.Forms.Label();
            this.m_HomeCenterSettingLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_ToolsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_WebLinkPanel = new System.Windows.Forms.Panel();
            this.m_UserGuideLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_TroubleshootLinkLabel = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.m_ToolsLabel = new System.Windows.Forms.Label();
            this.m_GerneralLinkPanel = new System.Windows.Forms.Panel();
            this.m_AboutLlinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_GeneralLinksLabel = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.m_ContactLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_OrderLlinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_ToolsPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_ToolsLayoutPanel.SuspendLayout();
            this.m_WebLinkPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.m_GerneralLinkPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.m_ToolsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ConnectVelnetoPrinterLinkLabel
            // 
            this.m_ConnectVelnetoPrinterLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_ConnectVelnetoPrinterLinkLabel, "m_ConnectVelnetoPrinterLinkLabel");
            this.m_ConnectVelnetoPrinterLinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectVelnetoPrinterLinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectVelnetoPrinterLinkLabel.Name = "m_ConnectVelnetoPrinterLinkLabel";
            this.m_ConnectVelnetoPrinterLinkLabel.TabStop = true;
            this.m_ConnectVelnetoPrinterLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectVelnetoPrinterLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ConnectVelnetoPrinterLinkLabel_LinkClicked);
            // 
            // m_PrinterResLabel
            // 
            resources.ApplyResources(this.m_PrinterResLabel, "m_PrinterResLabel");
            this.m_PrinterResLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PrinterResLabel.Name = "m_PrinterResLabel";
            // 
            // m_HomeCenterSettingLinkLabel
            // 
            this.m_HomeCenterSettingLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_HomeCenterSettingLinkLabel, "m_HomeCenterSettingLinkLabel");
            this.m_HomeCenterSettingLinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_HomeCenterSettingLinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_HomeCenterSettingLinkLabel.Name = "m_HomeCenterSettingLinkLabel";
            this.m_HomeCenterSettingLinkLabel.TabStop = true;
            this.m_HomeCenterSettingLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_HomeCenterSettingLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HomeCenterSettingLinkLabel_LinkClicked);
            // 
            // m_ToolsLayoutPanel
            // 
            resources.ApplyResources(this.m_ToolsLayoutPanel, "m_ToolsLayoutPanel");
            this.m_ToolsLayoutPanel.Controls.Add(this.m_ConnectVelnetoPrinterLinkLabel, 0, 4);
            this.m_ToolsLayoutPanel.Controls.Add(this.m_HomeCenterSettingLinkLabel, 0, 3);
            this.m_ToolsLayoutPanel.Name = "m_ToolsLayoutPanel";
            // 
            // m_WebLinkPanel
            // 
            this.m_WebLinkPanel.Controls.Add(this.m_UserGuideLinkLabel);
            this.m_WebLinkPanel.Controls.Add(this.m_TroubleshootLinkLabel);
            this.m_WebLinkPanel.Controls.Add(this.m_PrinterResLabel);
            this.m_WebLinkPanel.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.m_WebLinkPanel, "m_WebLinkPanel");
            this.m_WebLinkPanel.Name = "m_WebLinkPanel";
            // 
            // m_UserGuideLinkLabel
            // 
            this.m_UserGuideLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_UserGuideLinkLabel, "m_UserGuideLinkLabel");
            this.m_UserGuideLinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_UserGuideLinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_UserGuideLinkLabel.Name = "m_UserGuideLinkLabel";
            this.m_UserGuideLinkLabel.TabStop = true;
            this.m_UserGuideLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_UserGuideLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_UserGuideLinkLabel_LinkClicked);
            // 
            // m_TroubleshootLinkLabel
            // 
            this.m_TroubleshootLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_TroubleshootLinkLabel, "m_TroubleshootLinkLabel");
            this.m_TroubleshootLinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TroubleshootLinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TroubleshootLinkLabel.Name = "m_TroubleshootLinkLabel";
            this.m_TroubleshootLinkLabel.TabStop = true;
            this.m_TroubleshootLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TroubleshootLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_TroubleshootLinkLabel_LinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Properties.Resources.WebLinks;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // m_ToolsLabel
            // 
            resources.ApplyResources(this.m_ToolsLabel, "m_ToolsLabel");
            this.m_ToolsLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ToolsLabel.Name = "m_ToolsLabel";
            // 
            // m_GerneralLinkPanel
            // 
            resources.ApplyResources(this.m_GerneralLinkPanel, "m_GerneralLinkPanel");
            this.m_GerneralLinkPanel.Controls.Add(this.m_AboutLlinkLabel);
            this.m_GerneralLinkPanel.Controls.Add(this.m_GeneralLinksLabel);
            this.m_GerneralLinkPanel.Controls.Add(this.pictureBox3);
            this.m_GerneralLinkPanel.Controls.Add(this.m_ContactLinkLabel);
            this.m_GerneralLinkPanel.Controls.Add(this.m_OrderLlinkLabel);
            this.m_GerneralLinkPanel.Name = "m_GerneralLinkPanel";
            // 
            // m_AboutLlinkLabel
            // 
            this.m_AboutLlinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_AboutLlinkLabel, "m_AboutLlinkLabel");
            this.m_AboutLlinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AboutLlinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AboutLlinkLabel.Name = "m_AboutLlinkLabel";
            this.m_AboutLlinkLabel.TabStop = true;
            this.m_AboutLlinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AboutLlinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_AboutLlinkLabel_LinkClicked);
            // 
            // m_GeneralLinksLabel
            // 
            resources.ApplyResources(this.m_GeneralLinksLabel, "m_GeneralLinksLabel");
            this.m_GeneralLinksLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_GeneralLinksLabel.Name = "m_GeneralLinksLabel";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Properties.Resources.GeneralLinkUp;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // m_ContactLinkLabel
            // 
            this.m_ContactLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_ContactLinkLabel, "m_ContactLinkLabel");
            this.m_ContactLinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ContactLinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ContactLinkLabel.Name = "m_ContactLinkLabel";
            this.m_ContactLinkLabel.TabStop = true;
            this.m_ContactLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ContactLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ContactLinkLabel_LinkClicked);
            // 
            // m_OrderLlinkLabel
            // 
            this.m_OrderLlinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_OrderLlinkLabel, "m_OrderLlinkLabel");
            this.m_OrderLlinkLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OrderLlinkLabel.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OrderLlinkLabel.Name = "m_OrderLlinkLabel";
            this.m_OrderLlinkLabel.TabStop = true;
            this.m_OrderLlinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OrderLlinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_OrderLlinkLabel_LinkClicked);
            // 
            // m_ToolsPanel
            // 
            resources.ApplyResources(this.m_ToolsPanel, "m_ToolsPanel");
            this.m_ToolsPanel.Controls.Add(this.m_ToolsLayoutPanel);
            this.m_ToolsPanel.Controls.Add(this.m_ToolsLabel);
            this.m_ToolsPanel.Controls.Add(this.pictureBox1);
            this.m_ToolsPanel.Name = "m_ToolsPanel";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.Tools;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ToolsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_WebLinkPanel);
            this.Controls.Add(this.m_GerneralLinkPanel);
            this.Controls.Add(this.m_ToolsPanel);
            this.Name = "ToolsView";
            this.m_ToolsLayoutPanel.ResumeLayout(false);
            this.m_ToolsLayoutPanel.PerformLayout();
            this.m_WebLinkPanel.ResumeLayout(false);
            this.m_WebLinkPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.m_GerneralLinkPanel.ResumeLayout(false);
            this.m_GerneralLinkPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.m_ToolsPanel.ResumeLayout(false);
            this.m_ToolsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
