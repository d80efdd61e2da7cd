/*
 * A page in a printer-setup workflow where the user picks how the printer connects: USB, WiFi or
 * Ethernet. LoadParameters reads the model type and model name from the shared workflow context.
 * It then clears the radio buttons, shows only those the model type allows with USB preselected,
 * and subscribes to the USB discovery manager. Each radio change refreshes the picture and the
 * enabled state of the second navigation action. If a USB device is plugged in while the page is
 * open, the page stores it and goes straight to the driver-install page. SaveParameters writes the
 * chosen connection type back to the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Hardware;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery {
    public class ChooseConnectTypeForm : WorkflowForm {
        public ChooseConnectTypeForm() {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        public override void LoadParameters() {
            base.LoadParameters();
            // Cleared on every load so that a USB detection from an earlier visit does not force
            // USB when the page is saved again.
            m_IsUSBDetected = false;

            // Get model type
            ModelTypeParameter modelTypeParam = WorkflowContext.GetParameter<ModelTypeParameter>(WFParameters.MODEL_TYPE_PARAM);
            // If no model type was stored, m_ModelType keeps its previous value.
            if (modelTypeParam != null) {
                m_ModelType = modelTypeParam.ModelType;
            }

            // Get model name
            SelectPrinterModelParameter printerModelParam = WorkflowContext.GetParameter<SelectPrinterModelParameter>(WFParameters.UDPATED_PRINTER_MODEL_PARAM);
            m_PrinterModel = printerModelParam.SelectPrinterModel;

            // Order matters: every button is cleared first, then UpdatePanelState checks USB for
            // supported types. Each Checked change fires the shared CheckedChanged handler, so the
            // picture and the Next state are recomputed along the way.
            InitializeControlState();
            UpdatePanelState(m_ModelType);

            m_USBManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();

            // Subcribe USB manager event
            m_USBManager.USBDeviceConnected += new Inkjet.Hardware.USBDiscoveryManager.USBDeviceConnectedHandler(OnUSBDeviceConnected);
            m_USBManager.InstallationComplete += new Inkjet.Hardware.USBDiscoveryManager.InstallationCompletedHandler(OnInstallationComplete);

            return;
        }

        public override void SaveParameters() {
            base.SaveParameters();

            // Set connection type
            ConnectinoType type = m_IsUSBDetected ? ConnectinoType.USB : GetConnectionType();
            ConnectionTypeParameter connct_param = new ConnectionTypeParameter(type);
            WorkflowContext.SetParameter<ConnectionTypeParameter>(WFParameters.CONNECTTION_TYPE_PARAM, connct_param);

            // Set LastNoPrinterDetectedPage
            LastNoPrinterDetectedPage lastNoPrinterDetectedPage = LastNoPrinterDetectedPage.Fist;
            LastNoPrinterDetectedPageParameter displayParam = new LastNoPrinterDetectedPageParameter(lastNoPrinterDetectedPage);
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(WFParameters.LAST_NO_PRINTER_DETECTED_PARAM, displayParam);
            // Only the connection handler is removed here; InstallationComplete stays subscribed
            // until Dispose calls UnsubscribeEvents.
            if (m_USBManager != null) {
                m_USBManager.USBDeviceConnected -= new Inkjet.Hardware.USBDiscoveryManager.USBDeviceConnectedHandler(OnUSBDeviceConnected);
            }
        }

        private Inkjet.Hardware.USBDiscoveryManager m_USBManager;

        private NetworkPrinterDiscovery.Utility.ModelType m_ModelType;

        private string m_PrinterModel;

        /// <summary>
        /// Set by OnUSBDeviceConnected and read by SaveParameters to override the radio selection.
        /// </summary>
        private bool m_IsUSBDetected;

        private void InitializeControlState() {
            m_USBRadioButton.Checked = m_NetworkWifiRadioButton.Checked = m_NetworkEthernetRadioButton.Checked = false;
            return;
        }

        /// <summary>
        /// Runs when the USB manager reports a connected device. It records the device as
        /// INSTALLING_DEVICE_PARAM and navigates to InstallingDriverForm. The flag is set first, so
        /// SaveParameters stores USB as the connection type.
        /// </summary>
        private void OnUSBDeviceConnected(Inkjet.Hardware.USBDiscoveryManager.Device connectedDevice) {
            m_IsUSBDetected = true;

            InstallingDeviceParameter installingDeviceParam = new InstallingDeviceParameter(connectedDevice);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(WFParameters.INSTALLING_DEVICE_PARAM, installingDeviceParam);

            NavigateTo(typeof(InstallingDriverForm));
        }

        /// <summary>
        /// USB-only models always yield USB. Otherwise Ethernet is checked before WiFi, and with
        /// neither checked the result falls back to USB. For example, a USB_WiFi model with WiFi
        /// checked yields WiFi.
        /// </summary>
        private ConnectinoType GetConnectionType() {
            ConnectinoType type;

            if (m_ModelType == Utility.ModelType.USB_Only) {
                type = ConnectinoType.USB;
            } 
            else {
                if (m_NetworkEthernetRadioButton.Checked) {
                    type = ConnectinoType.Ethernet;
                } else if (m_NetworkWifiRadioButton.Checked) {
                    type = ConnectinoType.WiFi;
                } else {
                    type = ConnectinoType.USB;
                }
            }
            
            return type;
        }

        private void UpdatePanelState(Utility.ModelType modelType) {
            
            // Each of the four known model types shows USB plus the network buttons it supports,
            // preselects USB and enables the second navigation action. Any other value hides all
            // three buttons and disables that action.
            switch (modelType) {
                case ModelType.USB_Only:
                    m_USBRadioButton.Visible = true;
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
                default:
                    m_USBRadioButton.Visible = false;
                    m_NetworkWifiRadioButton.Visible = false;
                    m_NetworkEthernetRadioButton.Visible = false;
                    NavigateActions[1].Enabled = false;
                    break;
            }

            // UpdatePictureBox calls SetNextButtonState, which can overwrite the Enabled value set
            // above. The exception is a null model name, where it returns before that call.
            UpdatePictureBox();
        }

        private void UpdatePictureBox() {
            if (m_PrinterModel == null) {
                LoggerManager.Write("The printer model is null.", 3, LogCategory.Error, this);
                return;
            }

            m_ConnetionPicture.Visible = true;

            // Only USB and Ethernet have an image; with WiFi or nothing checked the picture is
            // hidden.
            if (m_USBRadioButton.Checked) {
                m_ConnetionPicture.Image = DiscoveryUtility.GetUSBDisplayImageByModelName(m_PrinterModel);
            } else if (m_NetworkEthernetRadioButton.Checked) {
                m_ConnetionPicture.Image = DiscoveryUtility.GetEthernetDisplayImageByModelName(m_PrinterModel);
            } else {
                m_ConnetionPicture.Visible = false;
            }
            SetNextButtonState();
        }

        private void OnInstallationComplete(List<string> installedPrinterName) {
        }

        #region Event handlers

        /// <summary>
        /// Shared by all three radio buttons, as wired in InitializeComponent.
        /// </summary>
        private void m_ConnectionRadioButton_CheckedChanged(object sender, System.EventArgs e) { UpdatePictureBox(); }

        #endregion

        private void UnsubscribeEvents() {
            if (m_USBManager != null) {
                m_USBManager.USBDeviceConnected -= new Inkjet.Hardware.USBDiscoveryManager.USBDeviceConnectedHandler(OnUSBDeviceConnected);
                m_USBManager.InstallationComplete -= new Inkjet.Hardware.USBDiscoveryManager.InstallationCompletedHandler(OnInstallationComplete);
            }
        }

        private void SetNextButtonState() {
            if (NavigateActions.Count > 0) {
                bool isNetworkActionEnabled = m_NetworkWifiRadioButton.Checked || m_NetworkEthernetRadioButton.Checked;
                // True only on Windows earlier than Vista when the user is neither an
                // administrator nor a power user; there a network connection choice is blocked.
                bool isUackSettingsModerate = ((!OperatingSystemUtility.IsVistaOrLater) && (!WindowsSecurity.IsAdmin && !WindowsSecurity.IsPowerUser));
                // Example: on such a system with WiFi checked, both flags are true, so Next is
                // disabled and the no-admin-rights label is shown. With USB checked, Next stays
                // enabled and the label is hidden.
                NavigateActions[1].Enabled = m_USBRadioButton.Checked || (isNetworkActionEnabled && !isUackSettingsModerate);
                m_NoAdminRightsLabel.Visible = isNetworkActionEnabled & isUackSettingsModerate;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            // Removes both USB manager handlers so the manager stops calling into a disposed page.
            UnsubscribeEvents();
            base.Dispose(disposing);
        }

        private IContainer components;

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseConnectTypeForm));
            this.m_USBRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_NetworkWifiRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_NetworkEthernetRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_SelectLabel = new System.Windows.Forms.Label();
            this.m_ConnetionPicture = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_NoAdminRightsLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnetionPicture)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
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
            // m_NetworkWifiRadioButton
            // 
            resources.ApplyResources(this.m_NetworkWifiRadioButton, "m_NetworkWifiRadioButton");
            this.m_NetworkWifiRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NetworkWifiRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NetworkWifiRadioButton.Name = "m_NetworkWifiRadioButton";
            this.m_NetworkWifiRadioButton.UseVisualStyleBackColor = true;
            this.m_NetworkWifiRadioButton.CheckedChanged += new System.EventHandler(this.m_ConnectionRadioButton_CheckedChanged);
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
            // m_SelectLabel
            // 
            resources.ApplyResources(this.m_SelectLabel, "m_SelectLabel");
            this.m_SelectLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SelectLabel.Name = "m_SelectLabel";
            // 
            // m_ConnetionPicture
            // 
            resources.ApplyResources(this.m_ConnetionPicture, "m_ConnetionPicture");
            this.m_ConnetionPicture.Name = "m_ConnetionPicture";
            this.m_ConnetionPicture.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_USBRadioButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_NetworkEthernetRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_NetworkWifiRadioButton, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_NoAdminRightsLabel
            // 
            resources.ApplyResources(this.m_NoAdminRightsLabel, "m_NoAdminRightsLabel");
            this.m_NoAdminRightsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NoAdminRightsLabel.Name = "m_NoAdminRightsLabel";
            // 
            // ChooseConnectTypeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_ConnetionPicture);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_NoAdminRightsLabel);
            this.Controls.Add(this.m_SelectLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "ChooseConnectTypeForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnetionPicture)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CommonControls.RadioButton.CustomRadioButton m_USBRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_NetworkWifiRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_NetworkEthernetRadioButton;
        private Label m_SelectLabel;
        private PictureBox m_ConnetionPicture;
        private TableLayoutPanel tableLayoutPanel1;
        private Label m_NoAdminRightsLabel;

    }
}
