using CommonControls.Button;

namespace CommonControls.Forms
{
    partial class MessageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.m_MessageLabel = new System.Windows.Forms.Label();
            this.m_YesButton = new CustomButton();
            this.m_NoButton = new CustomButton();
            this.m_OKButton = new CustomButton();
            this.m_YesNoPanel = new System.Windows.Forms.Panel();
            this.m_OKPanel = new System.Windows.Forms.Panel();
            this.m_RetryCancelPanel = new System.Windows.Forms.Panel();
            this.m_RetryButton = new CustomButton();
            this.m_CancelButton = new CustomButton();
            this.m_OKCancelPanel = new System.Windows.Forms.Panel();
            this.m_OKButton2 = new CustomButton();
            this.m_CancelButton2 = new CustomButton();
            this.m_YesNoPanel.SuspendLayout();
            this.m_OKPanel.SuspendLayout();
            this.m_RetryCancelPanel.SuspendLayout();
            this.m_OKCancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MessageLabel
            // 
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Resize += new System.EventHandler(this.m_MessageLabel_Resize);
            // 
            // m_YesButton
            // 
            resources.ApplyResources(this.m_YesButton, "m_YesButton");
            this.m_YesButton.ButtonStyle = ButtonStyle.Gray;
            this.m_YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_YesButton.Name = "m_YesButton";
            this.m_YesButton.UseVisualStyleBackColor = false;
            this.m_YesButton.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_NoButton
            // 
            resources.ApplyResources(this.m_NoButton, "m_NoButton");
            this.m_NoButton.ButtonStyle = ButtonStyle.Gray;
            this.m_NoButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_NoButton.Name = "m_NoButton";
            this.m_NoButton.UseVisualStyleBackColor = false;
            this.m_NoButton.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ButtonStyle = ButtonStyle.Gray;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = false;
            this.m_OKButton.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_YesNoPanel
            // 
            resources.ApplyResources(this.m_YesNoPanel, "m_YesNoPanel");
            this.m_YesNoPanel.Controls.Add(this.m_YesButton);
            this.m_YesNoPanel.Controls.Add(this.m_NoButton);
            this.m_YesNoPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_YesNoPanel.Name = "m_YesNoPanel";
            // 
            // m_OKPanel
            // 
            resources.ApplyResources(this.m_OKPanel, "m_OKPanel");
            this.m_OKPanel.Controls.Add(this.m_OKButton);
            this.m_OKPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OKPanel.Name = "m_OKPanel";
            // 
            // m_RetryCancelPanel
            // 
            resources.ApplyResources(this.m_RetryCancelPanel, "m_RetryCancelPanel");
            this.m_RetryCancelPanel.Controls.Add(this.m_RetryButton);
            this.m_RetryCancelPanel.Controls.Add(this.m_CancelButton);
            this.m_RetryCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_RetryCancelPanel.Name = "m_RetryCancelPanel";
            // 
            // m_RetryButton
            // 
            resources.ApplyResources(this.m_RetryButton, "m_RetryButton");
            this.m_RetryButton.ButtonStyle = ButtonStyle.Gray;
            this.m_RetryButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.m_RetryButton.Name = "m_RetryButton";
            this.m_RetryButton.UseVisualStyleBackColor = false;
            this.m_RetryButton.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ButtonStyle = ButtonStyle.Gray;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            this.m_CancelButton.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_OKCancelPanel
            // 
            resources.ApplyResources(this.m_OKCancelPanel, "m_OKCancelPanel");
            this.m_OKCancelPanel.Controls.Add(this.m_OKButton2);
            this.m_OKCancelPanel.Controls.Add(this.m_CancelButton2);
            this.m_OKCancelPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_OKCancelPanel.Name = "m_OKCancelPanel";
            // 
            // m_OKButton2
            // 
            resources.ApplyResources(this.m_OKButton2, "m_OKButton2");
            this.m_OKButton2.ButtonStyle = ButtonStyle.Gray;
            this.m_OKButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton2.Name = "m_OKButton2";
            this.m_OKButton2.UseVisualStyleBackColor = false;
            this.m_OKButton2.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // m_CancelButton2
            // 
            resources.ApplyResources(this.m_CancelButton2, "m_CancelButton2");
            this.m_CancelButton2.ButtonStyle = ButtonStyle.Gray;
            this.m_CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton2.Name = "m_CancelButton2";
            this.m_CancelButton2.UseVisualStyleBackColor = false;
            this.m_CancelButton2.Click += new System.EventHandler(this.DialogResultButton_Click);
            // 
            // MessageForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_YesNoPanel);
            this.Controls.Add(this.m_OKPanel);
            this.Controls.Add(this.m_OKCancelPanel);
            this.Controls.Add(this.m_RetryCancelPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MessageForm_FormClosed);
            this.m_YesNoPanel.ResumeLayout(false);
            this.m_YesNoPanel.PerformLayout();
            this.m_OKPanel.ResumeLayout(false);
            this.m_OKPanel.PerformLayout();
            this.m_RetryCancelPanel.ResumeLayout(false);
            this.m_RetryCancelPanel.PerformLayout();
            this.m_OKCancelPanel.ResumeLayout(false);
            this.m_OKCancelPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_MessageLabel;
        private CustomButton m_YesButton;
        private CustomButton m_NoButton;
        private CustomButton m_OKButton;
        private System.Windows.Forms.Panel m_YesNoPanel;
        private System.Windows.Forms.Panel m_OKPanel;
        private System.Windows.Forms.Panel m_RetryCancelPanel;
        private CustomButton m_RetryButton;
        private CustomButton m_CancelButton;
        private System.Windows.Forms.Panel m_OKCancelPanel;
        private CustomButton m_OKButton2;
        private CustomButton m_CancelButton2;
    }
}
