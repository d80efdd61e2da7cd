using System;

using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Inkjet.Diagnostics.Logging;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.PNFActions;
using Inkjet.Windows.Action;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Summary description for WiFiFirewallForm.
    /// </summary>
    public class WiFiFirewallForm : WorkflowForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox m_AllowSoftwareCheckbox;
        private System.Windows.Forms.Label m_NoUSBDetectedLabel;
        private System.Windows.Forms.Label m_MinorLabel;
        private System.Windows.Forms.LinkLabel linkLabel1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WiFiFirewallForm));
            this.m_AllowSoftwareCheckbox = new System.Windows.Forms.CheckBox();
            this.m_NoUSBDetectedLabel = new System.Windows.Forms.Label();
            this.m_MinorLabel = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // m_AllowSoftwareCheckbox
            // 
            this.m_AllowSoftwareCheckbox.AccessibleDescription = null;
            this.m_AllowSoftwareCheckbox.AccessibleName = null;
            resources.ApplyResources(this.m_AllowSoftwareCheckbox, "m_AllowSoftwareCheckbox");
            this.m_AllowSoftwareCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.m_AllowSoftwareCheckbox.BackgroundImage = null;
            this.m_AllowSoftwareCheckbox.Checked = true;
            this.m_AllowSoftwareCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_AllowSoftwareCheckbox.Font = null;
            this.m_AllowSoftwareCheckbox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AllowSoftwareCheckbox.Name = "m_AllowSoftwareCheckbox";
            this.m_AllowSoftwareCheckbox.UseVisualStyleBackColor = true;
            this.m_AllowSoftwareCheckbox.CheckedChanged += new System.EventHandler(this.m_AllowSoftwareCheckbox_CheckedChanged);
            // 
            // m_NoUSBDetectedLabel
            // 
            this.m_NoUSBDetectedLabel.AccessibleDescription = null;
            this.m_NoUSBDetectedLabel.AccessibleName = null;
            resources.ApplyResources(this.m_NoUSBDetectedLabel, "m_NoUSBDetectedLabel");
            this.m_NoUSBDetectedLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_NoUSBDetectedLabel.Name = "m_NoUSBDetectedLabel";
            // 
            // m_MinorLabel
            // 
            this.m_MinorLabel.AccessibleDescription = null;
            this.m_MinorLabel.AccessibleName = null;
            resources.ApplyResources(this.m_MinorLabel, "m_MinorLabel");
            this.m_MinorLabel.Font = null;
            this.m_MinorLabel.Name = "m_MinorLabel";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AccessibleDescription = null;
            this.linkLabel1.AccessibleName = null;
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
            // 
            // WiFiFirewallForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.m_MinorLabel);
            this.Controls.Add(this.m_NoUSBDetectedLabel);
            this.Controls.Add(this.m_AllowSoftwareCheckbox);
            this.Name = "WiFiFirewallForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public WiFiFirewallForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public override void LoadParameters()
        {
            base.LoadParameters();

            CheckFirewallParameter itemFirewall = new CheckFirewallParameter(true);
            // The checkbox's CheckedChanged handler only stores the value when it changes, so the
            // default (allowed) is written here to make sure the context holds a firewall choice
            // even if the user never touches the box.
            this.Workflow.Context.SetParameter(typeof(CheckFirewallParameter), 0, itemFirewall);

            // If the box was left unchecked by an earlier visit, this raises CheckedChanged, which
            // stores true again, so the box and the context agree.
            m_AllowSoftwareCheckbox.Checked = true;

            // need to record all printers have been detected failure status.
            LastNoPrinterDetectedPage lastPage = LastNoPrinterDetectedPage.FirewallPage;
            LastNoPrinterDetectedPageParameter param = new LastNoPrinterDetectedPageParameter(lastPage);
            // Marks this form as the last page reached while no printer was detected, for later
            // steps to read.
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(0, param);

            ConnectionTypeParameter connectionType = this.Workflow.Context.GetParameter(typeof(ConnectionTypeParameter), 0) as ConnectionTypeParameter;
            // Only for an Ethernet connection: the second navigate action is replaced so it goes
            // to TORTAZASearchingForm, enabled and labelled Next. With no connection type parameter,
            // navigation stays as the base set it.
            if (connectionType != null
                && connectionType.ConnType == ConnectinoType.Ethernet)
            {
                NavigateActions[1] = new LocateAction(typeof(TORTAZASearchingForm));
                NavigateActions[1].Enabled = true;
                this.NavigateActions[1].Text = NetworkPrinterDiscovery.Properties.Resources.Next;
            }
        }

        private void m_AllowSoftwareCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            bool firewallCheck = m_AllowSoftwareCheckbox.Checked;
            CheckFirewallParameter itemFirewall = new CheckFirewallParameter(firewallCheck);
            this.Workflow.Context.SetParameter(typeof(CheckFirewallParameter), 0, itemFirewall);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PNFUtility.OpenPNFHelpLink();
        }
    }
}
