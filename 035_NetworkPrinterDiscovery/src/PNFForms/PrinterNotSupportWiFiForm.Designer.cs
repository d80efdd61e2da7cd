namespace NetworkPrinterDiscovery.PNFForms
{
    partial class PrinterNotSupportWiFiForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterNotSupportWiFiForm));
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_MainLabel
            // 
            this.m_MainLabel.AccessibleDescription = null;
            this.m_MainLabel.AccessibleName = null;
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.Font = null;
            this.m_MainLabel.Name = "m_MainLabel";
            // 
            // m_HelpLink
            // 
            this.m_HelpLink.AccessibleDescription = null;
            this.m_HelpLink.AccessibleName = null;
            this.m_HelpLink.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            resources.ApplyResources(this.m_HelpLink, "m_HelpLink");
            this.m_HelpLink.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Font = null;
            this.m_HelpLink.ForeColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Name = "m_HelpLink";
            this.m_HelpLink.TabStop = true;
            this.m_HelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HelpLink_LinkClicked);
            // 
            // m_TitileLabel
            // 
            this.m_TitileLabel.AccessibleDescription = null;
            this.m_TitileLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // PrinterNotSupportWiFiForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.m_MainLabel);
            this.Name = "PrinterNotSupportWiFiForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_MainLabel;
        private System.Windows.Forms.LinkLabel m_HelpLink;
        private System.Windows.Forms.Label m_TitileLabel;
    }
}
