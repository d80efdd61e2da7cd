namespace NetworkPrinterDiscovery.PNFForms
{
    partial class NoUSBCableForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoUSBCableForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // NoUSBCableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
            this.Name = "NoUSBCableForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel m_HelpLink;
        private System.Windows.Forms.Label m_TitileLabel;
    }
}
