/*
 * A wizard page where the user picks how a printer connects: USB, Wi-Fi or Ethernet.
 * LoadParameters reads the model type and model name from the workflow context, with the source
 * depending on which install workflow hosts the page. It then clears the radio buttons, shows only
 * the options the model type allows, and subscribes to the USB discovery manager. Each radio
 * change refreshes the connection picture and the enabled state of navigation action 1. A USB
 * device arriving while subscribed stores that device and jumps to the driver installation page.
 * SaveParameters writes the chosen connection type and unsubscribes, and Dispose unsubscribes
 * again.
 */
using Inkjet.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using NetworkPrinterDiscovery.Utility;


namespace NetworkPrinterDiscovery
{
    public class TORTAZAChooseConnectTypeForm : WorkflowForm
    {
        private IContainer components;
        private Label m_SelectLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton m_USBRadioButton;
        private RadioButton m_NetworkEthernetRadioButton;
        private RadioButton m_NetworkWifiRadioButton;
        private PictureBox m_ConnetionPicture;

        private ModelType m_ModelType;
        private USBDiscoveryManager m_USBManager;
        /// <summary>
        /// Set only by OnUSBDeviceConnected and cleared on each LoadParameters. When true,
        /// SaveParameters records USB whatever the radio buttons show.
        /// </summary>
        private bool m_IsUSBDetected;
        private string m_PrinterModel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            // Runs whether or not disposing is true. m_USBManager is null if LoadParameters never
            // ran, and removing a handler that is not attached has no effect.
            UnsubscribeEvents();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TORTAZAChooseConnectTypeForm));
            this.m_SelectLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_USBRadioButton = new System.Windows.Forms.RadioButton();
            this.m_NetworkEthernetRadioButton = new System.Windows.Forms.RadioButton();
            this.m_NetworkWifiRadioButton = new System.Windows.Forms.RadioButton();
            this.m_ConnetionPicture = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnetionPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_SelectLabel
            // 
            resources.ApplyResources(this.m_SelectLabel, "m_SelectLabel");
            this.m_SelectLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SelectLabel.Name = "m_SelectLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_USBRadioButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_NetworkEthernetRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_NetworkWifiRadioButton, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_USBRadioButton
            // 
            resources.ApplyResources(this.m_USBRadioButton, "m_USBRadioButton");
            this.m_USBRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_USBRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_USBRadioButton.Name = "m_USBRadioButton";
            this.m_USBRadioButton.UseVisualStyleBackColor = true;
            this.m_USBRadioButton.CheckedChanged += new System.EventHandler(this.m_ConnectionRadioButton_CheckedChanged);
            // 
            // m_NetworkEthernetRadioButton
            // 
            resources.ApplyResources(this.m_NetworkEthernetRadioButton, "m_NetworkEthernetRadioButton");
            this.m_NetworkEthernetRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NetworkEthernetRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NetworkEthernetRadioButton.Name = "m_NetworkEthernetRadioButton";
            this.m_NetworkEthernetRadioButton.UseVisualStyleBackColor = true;
            this.m_NetworkEthernetRadioButton.CheckedChanged += new System.EventHandler(this.m_ConnectionRadioButton_CheckedChanged);
            // 
            // m_NetworkWifiRadioButton
            // 
            resources.ApplyResources(this.m_NetworkWifiRadioButton, "m_NetworkWifiRadioButton");
            this.m_NetworkWifiRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NetworkWifiRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NetworkWifiRadioButton.Name = "m_NetworkWifiRadioButton";
            this.m_NetworkWifiRadioButton.UseVisualStyleBackColor = true;
            this.m_NetworkWifiRadioButton.CheckedChanged += new System.EventHandler(this.m_ConnectionRadioButton_CheckedChanged);
            // 
            // m_ConnetionPicture
            // 
            resources.ApplyResources(this.m_ConnetionPicture, "m_ConnetionPicture");
            this.m_ConnetionPicture.Name = "m_ConnetionPicture";
            this.m_ConnetionPicture.TabStop = false;
            // 
            // TORTAZAChooseConnectTypeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_ConnetionPicture);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_SelectLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "TORTAZAChooseConnectTypeForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnetionPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public TORTAZAChooseConnectTypeForm()
        {
            InitializeComponent();          
        }

        #region - Override method -

        public override void LoadParameters()
        {
            base.LoadParameters();
            // Cleared here so a device detected on an earlier visit to this page does not force
            // USB on this one.
            m_IsUSBDetected = false;

            // The model type comes from a different source per workflow. TORTAZA works it out from
            // the model name, while EVRERA reads a stored ModelTypeParameter. If neither applies,
            // m_ModelType keeps its default value.
            if (this.Workflow is TORTAZAInstallWorkflow)
            {
                LoggerManager.Default.WriteLog("TORTAZAInstallWorkflow process used in choose connect type.", LogLevel.Warning, LogCategory.Workflow, this);

                SelectPrinterModelParameter parameter = Workflow.Context.GetParameter<SelectPrinterModelParameter>(0);
                // If the parameter is missing, m_PrinterModel and m_ModelType keep whatever values
                // they already held.
                if (parameter != null)
                {
                    m_PrinterModel = parameter.SelectPrinterModel;
                    m_ModelType = DiscoveryUtility.GetConnectionTypeByModelName(m_PrinterModel);
                }
            }
            else if (this.Workflow is EVRERAInstallWorkflow)
            {
                LoggerManager.Default.WriteLog("EVRERAInstallWorkflow process used in choose connect type.", LogLevel.Warning, LogCategory.Workflow, this);
                ModelTypeParameter modeltypeParameter = WorkflowContext.GetParameter<ModelTypeParameter>(0);

                if (modeltypeParameter != null)
                {
                    m_ModelType = modeltypeParameter.ModelType;
                }

                SelectPrinterModelParameter selectparameter = WorkflowContext.GetParameter<SelectPrinterModelParameter>(0);
                m_PrinterModel = selectparameter.SelectPrinterModel;
            }

            // All checks are cleared before UpdatePanelState re-checks USB for supported model
            // types. For NotDefined nothing is re-checked, so all three stay unchecked and hidden.
            InitializeControlState();
            UpdatePanelState(m_ModelType);

            // Handlers are attached here and detached in SaveParameters and Dispose, so USB
            // arrivals are handled only while the page is active.
            m_USBManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();
            m_USBManager.USBDeviceConnected += OnUSBDeviceConnected;
            m_USBManager.InstallationComplete += OnInstallationComplete;
        }

        public override void SaveParameters()
        {
            //Connection Type parameter
            ConnectinoType connectiontype = m_IsUSBDetected ? ConnectinoType.USB : GetConnectionType();

            // A detected USB device overrides the radio selection. For example, Ethernet checked
            // with m_IsUSBDetected true still stores USB.
            ConnectionTypeParameter connTypeParam = new ConnectionTypeParameter(connectiontype);
            WorkflowContext.SetParameter<ConnectionTypeParameter>(0, connTypeParam);

            //Last page parameter
            LastNoPrinterDetectedPage page = LastNoPrinterDetectedPage.Fist;
            // Always stores the Fist value, whatever connection was chosen.
            LastNoPrinterDetectedPageParameter lastpageParam = new LastNoPrinterDetectedPageParameter(page);
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(0, lastpageParam);

            // Detaching here stops a later USB arrival from navigating away from a page the user
            // has already left.
            if (m_USBManager != null)
            {
                m_USBManager.USBDeviceConnected -= OnUSBDeviceConnected;
                m_USBManager.InstallationComplete -= OnInstallationComplete;
            }

            base.SaveParameters();
        }

        #endregion

        #region - Private method -

        private void InitializeControlState()
        {
            m_USBRadioButton.Checked = false;
            m_NetworkWifiRadioButton.Checked = false;
            m_NetworkEthernetRadioButton.Checked = false;
        }

        /// <summary>
        /// The flag is set before navigating, so if SaveParameters runs afterwards it records USB.
        /// The target page is the TORTAZA driver form for both workflow types.
        /// </summary>
        private void OnUSBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
        {
            m_IsUSBDetected = true;

            InstallingDeviceParameter deviceParameter = new InstallingDeviceParameter(connectedDevice);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(0, deviceParameter);

            NavigateTo(typeof(TORTAZAInstallingDriverForm));
        }

        /// <summary>
        /// USB_Only always gives USB. Otherwise Ethernet wins over Wi-Fi, and USB is the fallback
        /// when neither is checked. For example, USB_WiFi with Wi-Fi checked gives WiFi, and
        /// NotDefined with nothing checked gives USB.
        /// </summary>
        private ConnectinoType GetConnectionType()
        {
            ConnectinoType connectionType;

            if (m_ModelType == ModelType.USB_Only)
            {
                connectionType = ConnectinoType.USB;
            }
            else
            {
                if (m_NetworkEthernetRadioButton.Checked)
                {
                    connectionType = ConnectinoType.Ethernet;
                }
                else if (m_NetworkWifiRadioButton.Checked)
                {
                    connectionType = ConnectinoType.WiFi;
                }
                else
                {
                    connectionType = ConnectinoType.USB;
                }
            }

            return connectionType;
        }

        /// <summary>
        /// Every supported model type shows USB and checks it by default, adding Wi-Fi and Ethernet
        /// as the case allows. NotDefined and any unlisted value hide all three buttons and disable
        /// action 1.
        /// </summary>
        private void UpdatePanelState(ModelType modelType)
        {
            switch (modelType)
            {
                case ModelType.USB_Only:
                    m_USBRadioButton.Visible = true;
                    // Setting Checked raises CheckedChanged, so UpdatePictureBox runs here, before
                    // the other buttons' visibility has been set.
                    m_USBRadioButton.Checked = true;
                    m_NetworkWifiRadioButton.Visible = false;
                    m_NetworkEthernetRadioButton.Visible = false;
                    NavigateActions[1].Enabled = true;
                    break;

                case ModelType.USB_WiFi:
                    m_USBRadioButton.Visible = true;
                    m_USBRadioButton.Checked = true;
                    m_NetworkWifiRadioButton.Visible = true;
                    m_NetworkEthernetRadioButton.Visible = false;
                    NavigateActions[1].Enabled = true;
                    break;

                case ModelType.USB_WiFi_Ethernet:
                    m_USBRadioButton.Visible = true;
                    m_USBRadioButton.Checked = true;
                    m_NetworkWifiRadioButton.Visible = true;
                    m_NetworkEthernetRadioButton.Visible = true;
                    NavigateActions[1].Enabled = true;
                    break;

                case ModelType.USB_Ethernet:
                    m_USBRadioButton.Visible = true;
                    m_USBRadioButton.Checked = true;
                    m_NetworkWifiRadioButton.Visible = false;
                    m_NetworkEthernetRadioButton.Visible = true;
                    NavigateActions[1].Enabled = true;
                    break;

                case ModelType.NotDefined:
                default:
                    m_USBRadioButton.Visible = false;
                    m_NetworkWifiRadioButton.Visible = false;
                    m_NetworkEthernetRadioButton.Visible = false;
                    NavigateActions[1].Enabled = false;
                    break;
            }

            // When m_PrinterModel is null, UpdatePictureBox returns early, so the action state set
            // by the switch above remains in place.
            UpdatePictureBox();
        }

        /// <summary>
        /// Shows the USB or Ethernet image looked up by model name. Because the early return on a
        /// null model also skips SetNextButtonState, the action state is left untouched in that
        /// case.
        /// </summary>
        private void UpdatePictureBox()
        {
            if(m_PrinterModel == null)
            {
                LoggerManager.Write("The printer model is null.", LogLevel.Warning, LogCategory.Unknown, this);
                return;
            }
                
            m_ConnetionPicture.Visible = true;

            if(m_USBRadioButton.Checked)
            {
                m_ConnetionPicture.Image = DiscoveryUtility.GetUSBDisplayImageByModelName(m_PrinterModel);
            }
            else if(m_NetworkEthernetRadioButton.Checked)
            {
                m_ConnetionPicture.Image = DiscoveryUtility.GetEthernetDisplayImageByModelName(m_PrinterModel);
            }
            else
            {
                // Wi-Fi has no image branch, so checking Wi-Fi hides the picture just as having
                // nothing checked does.
                m_ConnetionPicture.Visible = false;
            }

            SetNextButtonState();
        }

        private void OnInstallationComplete(List<string> installedPrinterName)
        {

        }

        /// <summary>
        /// Action 1 is enabled only while one of the three buttons is checked. For example, after
        /// InitializeControlState with a NotDefined model, all are false and it is disabled.
        /// </summary>
        private void SetNextButtonState()
        {
            if (NavigateActions.Count > 0)
            {
                bool enable = m_USBRadioButton.Checked || m_NetworkWifiRadioButton.Checked || m_NetworkEthernetRadioButton.Checked;
                NavigateActions[1].Enabled = enable;
            }
        }

        /// <summary>
        /// All three buttons share this handler. A switch between two buttons raises it for the one
        /// that unchecks and for the one that checks, so the refresh runs twice.
        /// </summary>
        private void m_ConnectionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePictureBox();
        }

        /// <summary>
        /// Called from Dispose, where m_USBManager may still be null if the page was never loaded.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (m_USBManager != null)
            {
                m_USBManager.USBDeviceConnected -= OnUSBDeviceConnected;
                m_USBManager.InstallationComplete -= OnInstallationComplete;
            }
        }

        #endregion

    }
}
