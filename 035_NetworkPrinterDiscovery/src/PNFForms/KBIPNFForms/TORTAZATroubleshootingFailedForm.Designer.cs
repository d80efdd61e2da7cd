namespace NetworkPrinterDiscovery.PNFForms.KBIPNFForms
{
    partial class TORTAZATroubleshootingFailedForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZATroubleshootingFailedForm));
            this.m_TitleLable = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_ConnectAgainRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_UseUSBRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_TitleLable
            // 
            this.m_TitleLable.AccessibleDescription = null;
            this.m_TitleLable.AccessibleName = null;
            resources.ApplyResources(this.m_TitleLable, "m_TitleLable");
            this.m_TitleLable.Font = null;
            this.m_TitleLable.Name = "m_TitleLable";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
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
            // m_ConnectAgainRadioButton
            // 
            this.m_ConnectAgainRadioButton.AccessibleDescription = null;
            this.m_ConnectAgainRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_ConnectAgainRadioButton, "m_ConnectAgainRadioButton");
            this.m_ConnectAgainRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_ConnectAgainRadioButton.BackgroundImage = null;
            this.m_ConnectAgainRadioButton.Font = null;
            this.m_ConnectAgainRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectAgainRadioButton.Name = "m_ConnectAgainRadioButton";
            this.m_ConnectAgainRadioButton.TabStop = true;
            this.m_ConnectAgainRadioButton.UseVisualStyleBackColor = true;
            this.m_ConnectAgainRadioButton.Click += new System.EventHandler(this.m_ConnectAgainRadioButton_Click);
            // 
            // m_UseUSBRadioButton
            // 
            this.m_UseUSBRadioButton.AccessibleDescription = null;
            this.m_UseUSBRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_UseUSBRadioButton, "m_UseUSBRadioButton");
            this.m_UseUSBRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_UseUSBRadioButton.BackgroundImage = null;
            this.m_UseUSBRadioButton.Font = null;
            this.m_UseUSBRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_UseUSBRadioButton.Name = "m_UseUSBRadioButton";
            this.m_UseUSBRadioButton.TabStop = true;
            this.m_UseUSBRadioButton.UseVisualStyleBackColor = true;
            this.m_UseUSBRadioButton.Click += new System.EventHandler(this.m_UseUSBRadioButton_Click);
            // 
            // m_TitileLabel
            // 
            this.m_TitileLabel.AccessibleDescription = null;
            this.m_TitileLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // TORTAZATroubleshootingFailedForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_UseUSBRadioButton);
            this.Controls.Add(this.m_ConnectAgainRadioButton);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_TitleLable);
            this.Name = "TORTAZATroubleshootingFailedForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_TitleLable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel m_HelpLink;
        private CommonControls.RadioButton.CustomRadioButton m_ConnectAgainRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_UseUSBRadioButton;
        private System.Windows.Forms.Label m_TitileLabel;
    }
}
