using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Windows.Action;
using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.PNFActions;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Wizard page shown when the tool does not support the printer. It offers to try again or to
    /// switch to USB.
    /// </summary>
    public class PrinterNotSupportToolForm : WorkflowForm
    {
        private System.ComponentModel.IContainer components;
        private Label m_MainLabel;
        private LinkLabel m_HelpLink;
        private Label m_NotConnectUSBLabel;
        private Label m_SelectLabel;
        private RadioButton m_ConnectAgainRadioButton;
        private RadioButton m_ConnectUsbRadioButton;
        private LinkLabel linkLabel1;
        private Label m_TitileLabel;

        string m_MainLabelTextFormat = String.Empty;
        public PrinterNotSupportToolForm()
        {
            InitializeComponent();
            // The designer text contains a {0} placeholder. It is captured once so later
            // formatting always starts from the unformatted text.
            m_MainLabelTextFormat = m_MainLabel.Text;
        }

        /// <summary>
        /// The failure count is persisted, so it survives restarts. With MaxFailedCount 3, the page
        /// shows on counts 0, 1 and 2 (saved as 1, 2, 3). The next load sees 3 and goes straight to
        /// USB.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();
            int count = Settings.Default.NotSupportToolFailedCount;
            if (count >= Settings.Default.MaxFailedCount)
            {
                ConnectionTypeParameter connectionPara = new ConnectionTypeParameter(Utility.ConnectinoType.USB);
                this.Workflow.Context.SetParameter(
                    typeof(ConnectionTypeParameter),
                    0,
                    connectionPara);
                INavigateAction lAction = new LocateAction(typeof(UnableCompleteForm));
                lAction.DoAction(this.Workflow);
            }
            else
            {
                count++;
                Settings.Default.NotSupportToolFailedCount = count;
                Settings.Default.Save();
                UpdateMainLabel();
            }
        }

        public override void SaveParameters()
        {
            // Only the USB choice writes parameters here. Choosing to try again leaves them as
            // they are.
            if (m_ConnectUsbRadioButton.Checked)
            {
                ConnectionTypeParameter connectionPara = new ConnectionTypeParameter(Utility.ConnectinoType.USB);
                this.Workflow.Context.SetParameter(
                    typeof(ConnectionTypeParameter),
                    0,
                    connectionPara);

                TroubleshootPrinterParameter lTroubleshootPara = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>(0);
                if (lTroubleshootPara != null)
                {
                    lTroubleshootPara.NeedRemove = false;
                }
                else
                {
                    // This parameter is created with NeedRemove false when none exists yet.
                    lTroubleshootPara = new TroubleshootPrinterParameter(false, String.Empty, String.Empty, String.Empty);
                }

                this.Workflow.Context.SetParameter(
                    typeof(TroubleshootPrinterParameter),
                    0,
                    lTroubleshootPara);
            }
            base.SaveParameters();
        }

        public event EventHandler NextEnabled;

        private void UpdateMainLabel()
        {
            PcNetworkConnectionState networkState = PcNetworkConnectionState.None;
            IList<string> ssidList;
            networkState = PNFUtility.GetPcNetworkConnetionState(out ssidList);
            switch (networkState)
            {
                case PcNetworkConnectionState.Ethernet:
                    m_MainLabel.Text = string.Format(m_MainLabelTextFormat, NetworkPrinterDiscovery.Properties.Resources.AnEthernet);
                    break;
                case PcNetworkConnectionState.WiFi:
                case PcNetworkConnectionState.EthernetWiFi:
                    m_MainLabel.Text = string.Format(m_MainLabelTextFormat, GetSSIDText(ssidList));
                    break;
                case PcNetworkConnectionState.None:
                    // With no connection the fixed message is used, not the format string.
                    m_MainLabel.Text = NetworkPrinterDiscovery.Properties.Resources.HostNoTcpNotSuppTool;
                    break;
                default:
                    break;
            }
        }

        private string GetSSIDText(IList<string> ssidList)
        {
            // Needs at least one SSID, because an empty list throws here. ["Home","Guest"] gives
            // "Home, Guest".
            string ssidTxt = ssidList[0];
            if (ssidList.Count > 1)
            {
                for (int i = 1; i < ssidList.Count; i++)
                {
                    ssidTxt += ", " + ssidList[i];
                }
            }
            return ssidTxt;
        }



        /// <summary>
        /// Either choice enables Next. The continue flag is true for trying again and false for
        /// USB.
        /// </summary>
        private void m_ConnectAgainRadioButton_Click(object sender, EventArgs e)
        {
            OnNextEnable();
            UpdateTroubleshootContinuePara(true);
        }

        private void m_ConnectUsbRadioButton_Click(object sender, EventArgs e)
        {
            OnNextEnable();
            UpdateTroubleshootContinuePara(false);
        }

        private void OnNextEnable()
        {
            if (NextEnabled != null)
                NextEnabled(this, EventArgs.Empty);
        }

        private void UpdateTroubleshootContinuePara(bool needContinue)
        {
            TroubleshootContinueParameter continuePara = new TroubleshootContinueParameter(needContinue);
            this.Workflow.Context.SetParameter(
                typeof(TroubleshootContinueParameter),
                0,
                continuePara);
        }

        private void m_HelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterNotSupportToolForm));
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_NotConnectUSBLabel = new System.Windows.Forms.Label();
            this.m_SelectLabel = new System.Windows.Forms.Label();
            this.m_ConnectAgainRadioButton = new System.Windows.Forms.RadioButton();
            this.m_ConnectUsbRadioButton = new System.Windows.Forms.RadioButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.Font = null;
            this.m_MainLabel.Name = "m_MainLabel";

            this.m_HelpLink.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            resources.ApplyResources(this.m_HelpLink, "m_HelpLink");
            this.m_HelpLink.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Font = null;
            this.m_HelpLink.ForeColor = System.Drawing.Color.FromArgb(189, 187, 187);
            this.m_HelpLink.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Name = "m_HelpLink";
            this.m_HelpLink.TabStop = true;
            this.m_HelpLink.UseCompatibleTextRendering = true;
            this.m_HelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HelpLink_LinkClicked);

            resources.ApplyResources(this.m_NotConnectUSBLabel, "m_NotConnectUSBLabel");
            this.m_NotConnectUSBLabel.Font = null;
            this.m_NotConnectUSBLabel.Name = "m_NotConnectUSBLabel";

            resources.ApplyResources(this.m_SelectLabel, "m_SelectLabel");
            this.m_SelectLabel.Font = null;
            this.m_SelectLabel.Name = "m_SelectLabel";

            resources.ApplyResources(this.m_ConnectAgainRadioButton, "m_ConnectAgainRadioButton");
            this.m_ConnectAgainRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_ConnectAgainRadioButton.BackgroundImage = null;
            this.m_ConnectAgainRadioButton.Font = null;
            this.m_ConnectAgainRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectAgainRadioButton.Name = "m_ConnectAgainRadioButton";
            this.m_ConnectAgainRadioButton.TabStop = true;
            this.m_ConnectAgainRadioButton.UseVisualStyleBackColor = true;
            this.m_ConnectAgainRadioButton.Click += new System.EventHandler(this.m_ConnectAgainRadioButton_Click);

            resources.ApplyResources(this.m_ConnectUsbRadioButton, "m_ConnectUsbRadioButton");
            this.m_ConnectUsbRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_ConnectUsbRadioButton.BackgroundImage = null;
            this.m_ConnectUsbRadioButton.Font = null;
            this.m_ConnectUsbRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectUsbRadioButton.Name = "m_ConnectUsbRadioButton";
            this.m_ConnectUsbRadioButton.TabStop = true;
            this.m_ConnectUsbRadioButton.UseVisualStyleBackColor = true;
            this.m_ConnectUsbRadioButton.Click += new System.EventHandler(this.m_ConnectUsbRadioButton_Click);

            this.linkLabel1.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.linkLabel1.Font = null;
            this.linkLabel1.ForeColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);

            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.m_ConnectUsbRadioButton);
            this.Controls.Add(this.m_ConnectAgainRadioButton);
            this.Controls.Add(this.m_SelectLabel);
            this.Controls.Add(this.m_NotConnectUSBLabel);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.m_MainLabel);
            this.Name = "PrinterNotSupportToolForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
