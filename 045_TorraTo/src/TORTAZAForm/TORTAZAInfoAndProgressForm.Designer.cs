namespace TorraTo.TORTAZAForm
{
    partial class TORTAZAInfoAndProgressForm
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAInfoAndProgressForm));
            this.m_TitleText = new System.Windows.Forms.Label();
            this.m_WarningLabel = new System.Windows.Forms.Label();
            this.m_StatusProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_StatusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_TitleText
            // 
            resources.ApplyResources(this.m_TitleText, "m_TitleText");
            this.m_TitleText.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitleText.Name = "m_TitleText";
            // 
            // m_WarningLabel
            // 
            resources.ApplyResources(this.m_WarningLabel, "m_WarningLabel");
            this.m_WarningLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_WarningLabel.Name = "m_WarningLabel";
            // 
            // m_StatusProgressBar
            // 
            resources.ApplyResources(this.m_StatusProgressBar, "m_StatusProgressBar");
            this.m_StatusProgressBar.Maximum = 50;
            this.m_StatusProgressBar.Name = "m_StatusProgressBar";
            this.m_StatusProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // m_StatusLabel
            // 
            this.m_StatusLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
            this.m_StatusLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_StatusLabel.Name = "m_StatusLabel";
            // 
            // TORTAZAInfoAndProgressForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_TitleText);
            this.Controls.Add(this.m_WarningLabel);
            this.Controls.Add(this.m_StatusProgressBar);
            this.Controls.Add(this.m_StatusLabel);
            this.Name = "TORTAZAInfoAndProgressForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_TitleText;
        private System.Windows.Forms.Label m_WarningLabel;
        private System.Windows.Forms.ProgressBar m_StatusProgressBar;
        private System.Windows.Forms.Label m_StatusLabel;
    }
}
