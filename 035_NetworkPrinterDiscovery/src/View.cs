/*
 * Two wizard-page controls for picking a network printer. TORTAZANavigateForm is a strip of Back,
 * Next and Cancel buttons. SetActions binds each button to an INavigateAction, keeps the button's
 * text and enabled state in step with that action, and on a Back or Next click hands the bound
 * action to the IWorkBench service. TORTAZASelectVelnetoPrinterForm fills a list view from the
 * discovery manager and keeps Next disabled until a row is selected. It stores the chosen printer
 * as workflow parameter 0, or, on rescan, stores a RescanParameter, restarts the service and moves
 * to TORTAZASearchingForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Button strip whose buttons do nothing until SetActions has filled m_ButtonActionList.
    /// </summary>
    public class TORTAZANavigateForm : UserControl, INavigationStrip
    {
        #region Constructor
        public TORTAZANavigateForm()
        {
            // Back and Next go through OnButtonClick; Cancel is wired in InitializeComponent to
            // m_CancelButton_Click, so its click never reaches DoNavigateButtonAction.
            InitializeComponent();

            m_BackButton.Click += new EventHandler(OnButtonClick);
            m_NextButton.Click += new EventHandler(OnButtonClick);
        }
        #endregion

        #region Accessors
        public Button NextButton
        {
            get { return m_NextButton; }
        }

        public Button ExitButton
        {
            get { return m_CancelButton; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Closes the main form obtained from the IWindowManager service, whatever action is mapped
        /// to Cancel.
        /// </summary>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            //Close the main form
            ServiceProvider serviceProvider = ApplicationManager.ServiceProvider;
            IWindowManager windowManager = serviceProvider.GetService<IWindowManager>();
            Form mainForm = windowManager.MainForm;
            mainForm.Close();
        }
        #endregion

        #region Public INavigateControl Members and events
        /// <summary>
        /// Expects actions indexed by ButtonAction, with at least Back and Next present, and needs
        /// ParentForm to be non-null.
        /// </summary>
        public void SetActions(IList<INavigateAction> actions, INavigateAction acceptAction, INavigateAction cancelAction)
        {
            MethodInvoker action = null;
            if (InvokeRequired)
            {
                if (action == null) action = delegate { SetActions(actions, acceptAction, cancelAction); };

                // Invoke blocks until the delegate has run on the UI thread, where InvokeRequired
                // is false and the else branch does the work.
                Invoke(action);
            }
            else
            {
                if (actions == null)
                {
                    throw new ArgumentNullException("actions");
                }

                // Clearing first ensures lookups find only the buttons bound by this call.
                m_ButtonActionList.Clear();

                // After this subscription, any later change to the action's state is copied onto
                // the button by OnActionStateChanged.
                actions[(int)ButtonAction.Back].ActionStateChanged += new EventHandler<ActionStateChangedEventArgs>(OnActionStateChanged);
                m_BackButton.Text = actions[(int)ButtonAction.Back].Text;
                m_BackButton.Enabled = actions[(int)ButtonAction.Back].Enabled;
                actions[(int)ButtonAction.Next].ActionStateChanged += new EventHandler<ActionStateChangedEventArgs>(OnActionStateChanged);
                m_NextButton.Text = actions[(int)ButtonAction.Next].Text;
                m_NextButton.Enabled = actions[(int)ButtonAction.Next].Enabled;
                // Pressing Enter on the parent form now clicks Next.
                ParentForm.AcceptButton = m_NextButton;

                m_ButtonActionList.Add(new ButtonActionMap(m_BackButton, actions[(int)ButtonAction.Back]));
                m_ButtonActionList.Add(new ButtonActionMap(m_NextButton, actions[(int)ButtonAction.Next]));

                // Cancel is rebound only when exactly three actions are passed; with two, it keeps
                // its previous text, state and mapping is not added.
                if (actions.Count == 3)
                {
                    m_CancelButton.Text = actions[(int)ButtonAction.Cancel].Text;
                    m_CancelButton.Enabled = actions[(int)ButtonAction.Cancel].Enabled;
                    m_ButtonActionList.Add(new ButtonActionMap(m_CancelButton, actions[(int)ButtonAction.Cancel]));
                }

                //if we are enabling the next button pressing "enter" will hit next.  Otherwise, pressing "enter" will hit cancel
                if (m_NextButton.Enabled)
                {
                    ParentForm.CancelButton = ExitButton;
                    // Initial focus goes to Next when it is usable, otherwise to the exit button.
                    ParentForm.ActiveControl = m_NextButton;
                }
                else
                {
                    ParentForm.CancelButton = ExitButton;
                    ParentForm.ActiveControl = ExitButton;
                }
            }
        }

        /// <summary>
        /// Always reports true and ignores assignments.
        /// </summary>
        public bool EnableSelectPrinter
        {
            get { return true; }
            set { }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Events
        /// <summary>
        /// Matches the sender by reference against the mapped actions and copies the event's
        /// Enabled and Text onto the first matching button; senders not in the list are ignored.
        /// </summary>
        private void OnActionStateChanged(object sender, ActionStateChangedEventArgs args)
        {
            INavigateAction action = sender as INavigateAction;

            // Ignore invalid/null senders
            if (action == null)
            {
                return;
            }

            // Try to find the button that this action belongs to and update its state
            foreach (ButtonActionMap buttonActionMap in m_ButtonActionList)
            {
                if (buttonActionMap.Action == action)
                {
                    buttonActionMap.Button.Enabled = args.Enabled;
                    buttonActionMap.Button.Text = args.Text;

                    return;
                }
            }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;

            // Ignore invalid/null senders
            if (button == null)
            {
                return;
            }

            // Navigate using the action mapped to this button
            DoNavigateButtonAction(button);
        }
        #endregion

        /// <summary>
        /// Linear search over the mapped buttons. The workbench is fetched from the service
        /// provider on every click, and a button with no mapping does nothing.
        /// </summary>
        private void DoNavigateButtonAction(Button button)
        {
            foreach (ButtonActionMap buttonActionMap in m_ButtonActionList)
            {
                if (buttonActionMap.Button == button)
                {
                    IServiceProvider serviceProvider = ApplicationManager.ServiceProvider;
                    IWorkBench workBench = serviceProvider.GetService(typeof(IWorkBench)) as IWorkBench;
                    workBench.Navigate(buttonActionMap.Action);

                    return;
                }
            }
        }

        #region Data structures
        /// <summary>
        /// Immutable pair of a button and its action; as a value type, the copies made by foreach
        /// read the same references.
        /// </summary>
        struct ButtonActionMap
        {
            #region Constructors
            internal ButtonActionMap(Button button, INavigateAction action)
            {
                m_Button = button;
                m_Action = action;
            }
            #endregion

            #region Properties
            public Button Button
            {
                get { return m_Button; }
            }

            public INavigateAction Action
            {
                get { return m_Action; }
            }
            #endregion

            #region Member variables
            private readonly Button m_Button;
            private readonly INavigateAction m_Action;
            #endregion
        }
        #endregion

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZANavigateForm));
            this.m_BackButton = new System.Windows.Forms.Button();
            this.m_NextButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_BackButton
            // 
            this.m_BackButton.AccessibleDescription = null;
            this.m_BackButton.AccessibleName = null;
            resources.ApplyResources(this.m_BackButton, "m_BackButton");
            this.m_BackButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_BackButton.BackgroundImage = null;
            this.m_BackButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_BackButton.Name = "m_BackButton";
            this.m_BackButton.UseVisualStyleBackColor = false;
            // 
            // m_NextButton
            // 
            this.m_NextButton.AccessibleDescription = null;
            this.m_NextButton.AccessibleName = null;
            resources.ApplyResources(this.m_NextButton, "m_NextButton");
            this.m_NextButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_NextButton.BackgroundImage = null;
            this.m_NextButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_NextButton.Name = "m_NextButton";
            this.m_NextButton.UseVisualStyleBackColor = false;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.AccessibleDescription = null;
            this.m_CancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_CancelButton.BackgroundImage = null;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // TORTAZANavigateForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_NextButton);
            this.Controls.Add(this.m_BackButton);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "TORTAZANavigateForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Member variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_BackButton;
        private System.Windows.Forms.Button m_NextButton;
        private System.Windows.Forms.Button m_CancelButton;
        /// <summary>
        /// Holds Back, then Next, then Cancel when three actions were supplied.
        /// </summary>
        private readonly List<ButtonActionMap> m_ButtonActionList = new List<ButtonActionMap>();
        #endregion
    }

    /// <summary>
    /// Workflow page listing discovered printers. The chosen printer and rescan requests are passed
    /// on through WorkflowContext parameter 0.
    /// </summary>
    public class TORTAZASelectVelnetoPrinterForm : WorkflowForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_SelectPrintersInfo1;
        private System.Windows.Forms.ListView m_DetectedDevicesListView;
        private System.Windows.Forms.Label m_SelectPrintersInfo2;
        private System.Windows.Forms.Button m_RescanMultPrintersButton;
        private System.Windows.Forms.ColumnHeader m_PrinterNameColumn;
        private System.Windows.Forms.ColumnHeader m_PrinterModelColumn;
        private System.Windows.Forms.ColumnHeader m_IPAddressColumn;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Set in LoadParameters; null until then.
        /// </summary>
        private Inkjet.Hardware.NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;

        /// <summary>
        /// Clean up any resources being used.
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
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZASelectVelnetoPrinterForm));
            this.label3 = new System.Windows.Forms.Label();
            this.m_RescanMultPrintersButton = new System.Windows.Forms.Button();
            this.m_SelectPrintersInfo2 = new System.Windows.Forms.Label();
            this.m_DetectedDevicesListView = new System.Windows.Forms.ListView();
            this.m_PrinterNameColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.m_PrinterModelColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.m_IPAddressColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.m_SelectPrintersInfo1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label3.Name = "label3";
            // 
            // m_RescanMultPrintersButton
            // 
            this.m_RescanMultPrintersButton.AccessibleDescription = null;
            this.m_RescanMultPrintersButton.AccessibleName = null;
            resources.ApplyResources(this.m_RescanMultPrintersButton, "m_RescanMultPrintersButton");
            this.m_RescanMultPrintersButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_RescanMultPrintersButton.BackgroundImage = null;
            this.m_RescanMultPrintersButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_RescanMultPrintersButton.Name = "m_RescanMultPrintersButton";
            this.m_RescanMultPrintersButton.UseVisualStyleBackColor = false;
            this.m_RescanMultPrintersButton.Click += new System.EventHandler(this.m_RescanMultPrintersButton_Click);
            // 
            // m_SelectPrintersInfo2
            // 
            this.m_SelectPrintersInfo2.AccessibleDescription = null;
            this.m_SelectPrintersInfo2.AccessibleName = null;
            resources.ApplyResources(this.m_SelectPrintersInfo2, "m_SelectPrintersInfo2");
            this.m_SelectPrintersInfo2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SelectPrintersInfo2.Name = "m_SelectPrintersInfo2";
            // 
            // m_DetectedDevicesListView
            // 
            this.m_DetectedDevicesListView.AccessibleDescription = null;
            this.m_DetectedDevicesListView.AccessibleName = null;
            resources.ApplyResources(this.m_DetectedDevicesListView, "m_DetectedDevicesListView");
            this.m_DetectedDevicesListView.AutoArrange = false;
            this.m_DetectedDevicesListView.BackColor = System.Drawing.Color.White;
            this.m_DetectedDevicesListView.BackgroundImage = null;
            this.m_DetectedDevicesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_PrinterNameColumn,
            this.m_PrinterModelColumn,
            this.m_IPAddressColumn});
            this.m_DetectedDevicesListView.FullRowSelect = true;
            this.m_DetectedDevicesListView.GridLines = true;
            this.m_DetectedDevicesListView.MultiSelect = false;
            this.m_DetectedDevicesListView.Name = "m_DetectedDevicesListView";
            this.m_DetectedDevicesListView.UseCompatibleStateImageBehavior = false;
            this.m_DetectedDevicesListView.View = System.Windows.Forms.View.Details;
            this.m_DetectedDevicesListView.SelectedIndexChanged += new System.EventHandler(this.m_DetectedDevicesListView_SelectedIndexChanged);
            // 
            // m_PrinterNameColumn
            // 
            resources.ApplyResources(this.m_PrinterNameColumn, "m_PrinterNameColumn");
            // 
            // m_PrinterModelColumn
            // 
            resources.ApplyResources(this.m_PrinterModelColumn, "m_PrinterModelColumn");
            // 
            // m_IPAddressColumn
            // 
            resources.ApplyResources(this.m_IPAddressColumn, "m_IPAddressColumn");
            // 
            // m_SelectPrintersInfo1
            // 
            this.m_SelectPrintersInfo1.AccessibleDescription = null;
            this.m_SelectPrintersInfo1.AccessibleName = null;
            resources.ApplyResources(this.m_SelectPrintersInfo1, "m_SelectPrintersInfo1");
            this.m_SelectPrintersInfo1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SelectPrintersInfo1.Name = "m_SelectPrintersInfo1";
            // 
            // TORTAZASelectVelnetoPrinterForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_RescanMultPrintersButton);
            this.Controls.Add(this.m_SelectPrintersInfo2);
            this.Controls.Add(this.m_SelectPrintersInfo1);
            this.Controls.Add(this.m_DetectedDevicesListView);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "TORTAZASelectVelnetoPrinterForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public TORTAZASelectVelnetoPrinterForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Runs base loading first, then resolves the discovery manager, which must be registered.
        /// It disables Next before filling the list, so Next stays off until a selection change
        /// enables it.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();

            m_NetworkDiscoveryManager = ApplicationManager.ServiceProvider.GetService<Inkjet.Hardware.NetworkPrinterDiscoveryManager>();
            if (m_NetworkDiscoveryManager == null)
            {
                throw new ArgumentNullException("Select Printer Form: m_NetworkDiscoveryManager is null");
            }

            UpdateNextButton(false);
            RefreshNetworkPrinters();
        }

        /// <summary>
        /// Rebuilds the list from scratch on each call.
        /// </summary>
        private void RefreshNetworkPrinters()
        {
            m_DetectedDevicesListView.Items.Clear();

            List<NetworkPrinter> detectedPrinters = new List<NetworkPrinter>();
            // Any failure is logged and leaves detectedPrinters as the empty list created above,
            // so the view simply shows no rows.
            try
            {
                detectedPrinters = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
            }
            catch (Inkjet.Hardware.DiscoveryServiceException)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Default.WriteLog("DallaTro service not installed or not running",
                    1,
                    Inkjet.Diagnostics.Logging.LogCategory.Hardware, this);
            }
            catch (FileNotFoundException)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Default.WriteLog("DeviceList.xml not found",
                    1,
                    Inkjet.Diagnostics.Logging.LogCategory.Hardware, this);
            }
            catch (Exception x)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write(x, 3, this);
            }

            // Only the first printer is marked selected. For example, with three printers the
            // flags are true, false, false.
            bool isFirstListViewItem = true;

            foreach (NetworkPrinter printer in detectedPrinters)
            {
                // Subitem order matches the name, model and IP address columns, and Tag keeps the
                // NetworkPrinter for the selection handlers.
                ListViewItem networkDeviceItem = new ListViewItem(new string[] { printer.FriendlyName, printer.Model, printer.IPAddress });
                networkDeviceItem.Tag = printer;
                networkDeviceItem.Selected = isFirstListViewItem;
                isFirstListViewItem = false;

                m_DetectedDevicesListView.Items.Add(networkDeviceItem);
            }
        }

        /// <summary>
        /// Repaints every row, selected rows light gray and the rest white, then sets the Next
        /// entry of NavigateActions.
        /// </summary>
        private void UpdateNextButton(bool enable)
        {
            // Highlight the selected printer
            foreach (ListViewItem lvi in m_DetectedDevicesListView.Items)
            {
                if (lvi.Selected)
                    lvi.BackColor = Color.LightGray;

                else
                    lvi.BackColor = Color.White;
            }

            NavigateActions[(int)ButtonAction.Next].Enabled = enable;
        }

        /// <summary>
        /// With MultiSelect off, at most one row is selected. Deselecting disables Next but leaves
        /// the last stored parameter in place.
        /// </summary>
        private void m_DetectedDevicesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool selectionsMade = false;

            if (m_DetectedDevicesListView.SelectedItems.Count > 0)
            {
                selectionsMade = true;

                NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter parameter =
                        new NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter(m_DetectedDevicesListView.SelectedItems[0].Tag as NetworkPrinter);
                // Overwrites parameter 0 of this type with the newly selected printer.
                WorkflowContext.SetParameter<NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter>(0, parameter);
            }

            UpdateNextButton(selectionsMade);
        }

        /// <summary>
        /// The rescan flag is stored before the service restart and the navigation, so it is
        /// already set when TORTAZASearchingForm is shown.
        /// </summary>
        private void m_RescanMultPrintersButton_Click(object sender, EventArgs e)
        {
            //Rescan for printers
            NetworkPrinterDiscovery.Workflow.RescanParameter parameter =
                new NetworkPrinterDiscovery.Workflow.RescanParameter(true);
            WorkflowContext.SetParameter<NetworkPrinterDiscovery.Workflow.RescanParameter>(0, parameter);
            Inkjet.Utilities.DallaTroUtility.RestartService();

            NavigateTo(typeof(TORTAZASearchingForm));
        }

        public override void SaveParameters()
        {
            base.SaveParameters();

            // Treats an enabled Next as meaning a row is selected; if none were, SelectedItems[0]
            // would throw.
            if (NavigateActions[(int)ButtonAction.Next].Enabled)
            {
                // Pass the selected printer on to the workflow.
                NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter parameter =
                        new NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter(m_DetectedDevicesListView.SelectedItems[0].Tag as NetworkPrinter);
                WorkflowContext.SetParameter<NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter>(0, parameter);
            }
        }
    }
}
