namespace AiOPrinterTools
{
    partial class ConnectPrinterToNetworkMessageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectPrinterToNetworkMessageForm));
            this.m_MessageLabel = new System.Windows.Forms.LinkLabel();
            this.m_OKCancelPanel = new System.Windows.Forms.Panel();
            this.m_CancelButton2 = new CommonControls.Button.CustomButton();
            this.m_OKButton2 = new CommonControls.Button.CustomButton();
            this.m_OKCancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.AccessibleDescription = null;
            this.m_MessageLabel.AccessibleName = null;
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(189, 187, 187);
            this.m_MessageLabel.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_MessageLabel_LinkClicked);
            // 
            // m_OKCancelPanel
            // 
            this.m_OKCancelPanel.AccessibleDescription = null;
            this.m_OKCancelPanel.AccessibleName = null;
            resources.ApplyResources(this.m_OKCancelPanel, "m_OKCancelPanel");
            this.m_OKCancelPanel.BackgroundImage = null;
            this.m_OKCancelPanel.Controls.Add(this.m_CancelButton2);
            this.m_OKCancelPanel.Controls.Add(this.m_OKButton2);
            this.m_OKCancelPanel.Font = null;
            this.m_OKCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OKCancelPanel.Name = "m_OKCancelPanel";
            // 
            // m_CancelButton2
            // 
            this.m_CancelButton2.AccessibleDescription = null;
            this.m_CancelButton2.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton2, "m_CancelButton2");
            this.m_CancelButton2.BackgroundImage = null;
            this.m_CancelButton2.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton2.Name = "m_CancelButton2";
            this.m_CancelButton2.UseVisualStyleBackColor = false;
            // 
            // m_OKButton2
            // 
            this.m_OKButton2.AccessibleDescription = null;
            this.m_OKButton2.AccessibleName = null;
            resources.ApplyResources(this.m_OKButton2, "m_OKButton2");
            this.m_OKButton2.BackgroundImage = null;
            this.m_OKButton2.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_OKButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton2.Name = "m_OKButton2";
            this.m_OKButton2.UseVisualStyleBackColor = false;
            // 
            // ConnectPrinterToNetworkMessageForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.BackgroundImage = null;
            this.Controls.Add(this.m_OKCancelPanel);
            this.Controls.Add(this.m_MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectPrinterToNetworkMessageForm";
            this.ShowInTaskbar = false;
            this.m_OKCancelPanel.ResumeLayout(false);
            this.m_OKCancelPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.LinkLabel m_MessageLabel;
        private System.Windows.Forms.Panel m_OKCancelPanel;
        private CommonControls.Button.CustomButton m_CancelButton2;
        private CommonControls.Button.CustomButton m_OKButton2;
    }
}
