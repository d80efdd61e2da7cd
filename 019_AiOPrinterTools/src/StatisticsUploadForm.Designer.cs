namespace AiOPrinterTools
{
    partial class StatisticsUploadForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CommonControls.ProgressBar.CustomProgressBar m_UploadProgressBar;
        private System.Windows.Forms.Label m_UploadingLabel;
        private CommonControls.Button.CustomButton m_CancelButton;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsUploadForm));
            this.m_UploadProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
            this.m_UploadingLabel = new System.Windows.Forms.Label();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            //
            // m_UploadProgressBar
            //
            this.m_UploadProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_UploadProgressBar.BackgroundLeadingSize = 0;
            this.m_UploadProgressBar.BackgroundTrailingSize = 0;
            this.m_UploadProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_UploadProgressBar.ForegroundLeadingSize = 0;
            this.m_UploadProgressBar.ForegroundTrailingSize = 0;
            resources.ApplyResources(this.m_UploadProgressBar, "m_UploadProgressBar");
            this.m_UploadProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.Continuous;
            this.m_UploadProgressBar.MarqueeWidth = 10;
            this.m_UploadProgressBar.Maximum = 100;
            this.m_UploadProgressBar.Minimum = 0;
            this.m_UploadProgressBar.Name = "m_UploadProgressBar";
            this.m_UploadProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_UploadProgressBar.OverlayLeadingSize = 4;
            this.m_UploadProgressBar.OverlayTrailingSize = 4;
            this.m_UploadProgressBar.Type = CommonControls.ProgressBar.BarType.Progress;
            this.m_UploadProgressBar.Value = 0;
            //
            // m_UploadingLabel
            //
            resources.ApplyResources(this.m_UploadingLabel, "m_UploadingLabel");
            this.m_UploadingLabel.Name = "m_UploadingLabel";
            //
            // m_CancelButton
            //
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Standard;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            //
            // StatisticsUploadForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_UploadingLabel);
            this.Controls.Add(this.m_UploadProgressBar);
            this.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticsUploadForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.StatisticsUploadForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StatisticsUploadForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
