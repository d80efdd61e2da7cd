namespace NetworkPrinterDiscovery.PNFForms
{
    partial class TORTAZAPrinterPcDiffNetworkForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAPrinterPcDiffNetworkForm));
            this.label1 = new System.Windows.Forms.Label();
            this.m_PcSsidLable = new System.Windows.Forms.Label();
            this.m_PrinterSsidLable = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.m_PasswordLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_PasswordPanel = new System.Windows.Forms.Panel();
            this.m_PasswordButton = new CommonControls.Button.CustomButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_PasswordPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_PcSsidLable
            // 
            resources.ApplyResources(this.m_PcSsidLable, "m_PcSsidLable");
            this.m_PcSsidLable.AutoEllipsis = true;
            this.m_PcSsidLable.Name = "m_PcSsidLable";
            // 
            // m_PrinterSsidLable
            // 
            resources.ApplyResources(this.m_PrinterSsidLable, "m_PrinterSsidLable");
            this.m_PrinterSsidLable.AutoEllipsis = true;
            this.m_PrinterSsidLable.Name = "m_PrinterSsidLable";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.m_HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HelpLink_LinkClicked);
            // 
            // m_TitileLabel
            // 
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // m_PasswordLabel
            // 
            this.m_PasswordLabel.AutoEllipsis = true;
            resources.ApplyResources(this.m_PasswordLabel, "m_PasswordLabel");
            this.m_PasswordLabel.Name = "m_PasswordLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_PasswordPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_PrinterSsidLable, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_PcSsidLable, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            // TORTAZAPrinterPcDiffNetworkForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
            this.Name = "TORTAZAPrinterPcDiffNetworkForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_PasswordPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_PcSsidLable;
        private System.Windows.Forms.Label m_PrinterSsidLable;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel m_HelpLink;
        private System.Windows.Forms.Label m_TitileLabel;
        private System.Windows.Forms.Label m_PasswordLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel m_PasswordPanel;
        private CommonControls.Button.CustomButton m_PasswordButton;
    }
}
