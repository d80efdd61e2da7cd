namespace AiOPrinterTools
{
    partial class FWUpdateAvailableMessageForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.LinkLabel m_MessageLabel;
        private System.Windows.Forms.Panel m_UpdateCancelPanel;
        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.Button.CustomButton m_UpdateButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FWUpdateAvailableMessageForm));
            this.m_MessageLabel = new System.Windows.Forms.LinkLabel();
            this.m_UpdateCancelPanel = new System.Windows.Forms.Panel();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_UpdateButton = new CommonControls.Button.CustomButton();
            this.m_UpdateCancelPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // m_MessageLabel
            //
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(189, 187, 187);
            this.m_MessageLabel.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_MessageLabel.Name = "m_MessageLabel";
            //
            // m_UpdateCancelPanel
            //
            resources.ApplyResources(this.m_UpdateCancelPanel, "m_UpdateCancelPanel");
            this.m_UpdateCancelPanel.Controls.Add(this.m_CancelButton);
            this.m_UpdateCancelPanel.Controls.Add(this.m_UpdateButton);
            this.m_UpdateCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_UpdateCancelPanel.Name = "m_UpdateCancelPanel";
            //
            // m_CancelButton
            //
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Standard;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            //
            // m_UpdateButton
            //
            resources.ApplyResources(this.m_UpdateButton, "m_UpdateButton");
            this.m_UpdateButton.ButtonStyle = CommonControls.Button.ButtonStyle.Standard;
            this.m_UpdateButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.m_UpdateButton.Name = "m_UpdateButton";
            this.m_UpdateButton.UseVisualStyleBackColor = false;
            //
            // FWUpdateAvailableMessageForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_UpdateCancelPanel);
            this.Controls.Add(this.m_MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FWUpdateAvailableMessageForm";
            this.ShowInTaskbar = false;
            this.m_UpdateCancelPanel.ResumeLayout(false);
            this.m_UpdateCancelPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
