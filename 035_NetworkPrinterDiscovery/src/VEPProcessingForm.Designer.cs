namespace NetworkPrinterDiscovery
{
    partial class VEPProcessingForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VEPProcessingForm));
            this.m_SearchingLabel = new System.Windows.Forms.Label();
            this.m_SearchingProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_SearchingLabel
            // 
            resources.ApplyResources(this.m_SearchingLabel, "m_SearchingLabel");
            this.m_SearchingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SearchingLabel.Name = "m_SearchingLabel";
            // 
            // m_SearchingProgressBar
            // 
            this.m_SearchingProgressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            resources.ApplyResources(this.m_SearchingProgressBar, "m_SearchingProgressBar");
            this.m_SearchingProgressBar.Name = "m_SearchingProgressBar";
            this.m_SearchingProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // VEPProcessingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_SearchingProgressBar);
            this.Controls.Add(this.m_SearchingLabel);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "VEPProcessingForm";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_SearchingLabel;
        private System.Windows.Forms.ProgressBar m_SearchingProgressBar;
    }
}
