namespace NetworkPrinterDiscovery
{
    partial class TORTAZANoNetworkConnectionDetectedForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZANoNetworkConnectionDetectedForm));
            this.m_NoNetworkDetectedLabel = new System.Windows.Forms.Label();
            this.m_WiFiInfoLabel = new System.Windows.Forms.Label();
            this.m_NoNetworkDetectedPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_PasswordPanel = new System.Windows.Forms.Panel();
            this.m_PasswordButton = new CommonControls.Button.CustomButton();
            this.m_PasswordLabel = new System.Windows.Forms.Label();
            this.m_InfoLabel1 = new System.Windows.Forms.Label();
            this.m_EthernetInfoLabel1 = new System.Windows.Forms.Label();
            this.m_EthernetInfoLabel2 = new System.Windows.Forms.Label();
            this.m_PcEthernetLable = new System.Windows.Forms.Label();
            this.m_PcWirelessLable = new System.Windows.Forms.Label();
            this.m_ConnectNetworkLabel = new System.Windows.Forms.Label();
            this.m_PcEthernetWiFiLable = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ConnectionPicture = new System.Windows.Forms.PictureBox();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_NoNetworkDetectedPanel.SuspendLayout();
            this.m_PasswordPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnectionPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_NoNetworkDetectedLabel
            // 
            resources.ApplyResources(this.m_NoNetworkDetectedLabel, "m_NoNetworkDetectedLabel");
            this.m_NoNetworkDetectedLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_NoNetworkDetectedLabel.Name = "m_NoNetworkDetectedLabel";
            // 
            // m_WiFiInfoLabel
            // 
            resources.ApplyResources(this.m_WiFiInfoLabel, "m_WiFiInfoLabel");
            this.m_WiFiInfoLabel.Name = "m_WiFiInfoLabel";
            // 
            // m_NoNetworkDetectedPanel
            // 
            resources.ApplyResources(this.m_NoNetworkDetectedPanel, "m_NoNetworkDetectedPanel");
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_PasswordPanel, 0, 7);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_InfoLabel1, 0, 0);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_EthernetInfoLabel1, 0, 1);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_EthernetInfoLabel2, 0, 2);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_WiFiInfoLabel, 0, 3);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_PcEthernetLable, 0, 4);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_PcWirelessLable, 0, 5);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_ConnectNetworkLabel, 0, 8);
            this.m_NoNetworkDetectedPanel.Controls.Add(this.m_PcEthernetWiFiLable, 0, 6);
            this.m_NoNetworkDetectedPanel.Name = "m_NoNetworkDetectedPanel";
            // 
            // m_PasswordPanel
            // 
            this.m_PasswordPanel.Controls.Add(this.m_PasswordButton);
            this.m_PasswordPanel.Controls.Add(this.m_PasswordLabel);
            resources.ApplyResources(this.m_PasswordPanel, "m_PasswordPanel");
            this.m_PasswordPanel.Name = "m_PasswordPanel";
            // 
            // m_PasswordButton
            // 
            resources.ApplyResources(this.m_PasswordButton, "m_PasswordButton");
            this.m_PasswordButton.Name = "m_PasswordButton";
            this.m_PasswordButton.UseVisualStyleBackColor = true;
            this.m_PasswordButton.Click += new System.EventHandler(this.m_PasswordButton_Click);
            // 
            // m_PasswordLabel
            // 
            this.m_PasswordLabel.AutoEllipsis = true;
            resources.ApplyResources(this.m_PasswordLabel, "m_PasswordLabel");
            this.m_PasswordLabel.Name = "m_PasswordLabel";
            // 
            // m_InfoLabel1
            // 
            resources.ApplyResources(this.m_InfoLabel1, "m_InfoLabel1");
            this.m_InfoLabel1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_InfoLabel1.Name = "m_InfoLabel1";
            // 
            // m_EthernetInfoLabel1
            // 
            resources.ApplyResources(this.m_EthernetInfoLabel1, "m_EthernetInfoLabel1");
            this.m_EthernetInfoLabel1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_EthernetInfoLabel1.Name = "m_EthernetInfoLabel1";
            // 
            // m_EthernetInfoLabel2
            // 
            resources.ApplyResources(this.m_EthernetInfoLabel2, "m_EthernetInfoLabel2");
            this.m_EthernetInfoLabel2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_EthernetInfoLabel2.Name = "m_EthernetInfoLabel2";
            // 
            // m_PcEthernetLable
            // 
            resources.ApplyResources(this.m_PcEthernetLable, "m_PcEthernetLable");
            this.m_PcEthernetLable.Name = "m_PcEthernetLable";
            // 
            // m_PcWirelessLable
            // 
            resources.ApplyResources(this.m_PcWirelessLable, "m_PcWirelessLable");
            this.m_PcWirelessLable.AutoEllipsis = true;
            this.m_PcWirelessLable.Name = "m_PcWirelessLable";
            // 
            // m_ConnectNetworkLabel
            // 
            resources.ApplyResources(this.m_ConnectNetworkLabel, "m_ConnectNetworkLabel");
            this.m_ConnectNetworkLabel.Name = "m_ConnectNetworkLabel";
            // 
            // m_PcEthernetWiFiLable
            // 
            resources.ApplyResources(this.m_PcEthernetWiFiLable, "m_PcEthernetWiFiLable");
            this.m_PcEthernetWiFiLable.AutoEllipsis = true;
            this.m_PcEthernetWiFiLable.Name = "m_PcEthernetWiFiLable";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ConnectionPicture
            // 
            resources.ApplyResources(this.m_ConnectionPicture, "m_ConnectionPicture");
            this.m_ConnectionPicture.Name = "m_ConnectionPicture";
            this.m_ConnectionPicture.TabStop = false;
            // 
            // m_HelpLink
            // 
            this.m_HelpLink.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            resources.ApplyResources(this.m_HelpLink, "m_HelpLink");
            this.m_HelpLink.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.ForeColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Name = "m_HelpLink";
            this.m_HelpLink.TabStop = true;
            this.m_HelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HelpLink_LinkClicked_1);
            // 
            // TORTAZANoNetworkConnectionDetectedForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.m_ConnectionPicture);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_NoNetworkDetectedLabel);
            this.Controls.Add(this.m_NoNetworkDetectedPanel);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.Name = "TORTAZANoNetworkConnectionDetectedForm";
            this.m_NoNetworkDetectedPanel.ResumeLayout(false);
            this.m_NoNetworkDetectedPanel.PerformLayout();
            this.m_PasswordPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnectionPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_WiFiInfoLabel;
        private System.Windows.Forms.Label m_NoNetworkDetectedLabel;
        private System.Windows.Forms.TableLayoutPanel m_NoNetworkDetectedPanel;
        private System.Windows.Forms.Label m_InfoLabel1;
        private System.Windows.Forms.Label m_EthernetInfoLabel1;
        private System.Windows.Forms.Label m_EthernetInfoLabel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox m_ConnectionPicture;
        private System.Windows.Forms.Label m_PcEthernetLable;
        private System.Windows.Forms.Label m_PcWirelessLable;
        private System.Windows.Forms.Label m_PcEthernetWiFiLable;
        private System.Windows.Forms.Panel m_PasswordPanel;
        private System.Windows.Forms.Label m_PasswordLabel;
        private System.Windows.Forms.Label m_ConnectNetworkLabel;
        private System.Windows.Forms.LinkLabel m_HelpLink;
        private CommonControls.Button.CustomButton m_PasswordButton;
    }
}
