namespace Inkjet.Destination
{
    partial class ProgressForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_HighResolutionProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
            this.m_MessageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.MenuItem;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_HighResolutionProgressBar
            // 
            this.m_HighResolutionProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Line;
            this.m_HighResolutionProgressBar.BackgroundLeadingSize = 0;
            this.m_HighResolutionProgressBar.BackgroundTrailingSize = 0;
            this.m_HighResolutionProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Fill;
            this.m_HighResolutionProgressBar.ForegroundLeadingSize = 0;
            this.m_HighResolutionProgressBar.ForegroundTrailingSize = 0;
            resources.ApplyResources(this.m_HighResolutionProgressBar, "m_HighResolutionProgressBar");
            this.m_HighResolutionProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.LeftRight;
            this.m_HighResolutionProgressBar.MarqueeWidth = 10;
            this.m_HighResolutionProgressBar.Maximum = 100;
            this.m_HighResolutionProgressBar.Minimum = 0;
            this.m_HighResolutionProgressBar.Name = "m_HighResolutionProgressBar";
            this.m_HighResolutionProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Fill;
            this.m_HighResolutionProgressBar.OverlayLeadingSize = 4;
            this.m_HighResolutionProgressBar.OverlayTrailingSize = 4;
            this.m_HighResolutionProgressBar.Type = CommonControls.ProgressBar.BarType.Background;
            this.m_HighResolutionProgressBar.Value = 0;
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_MessageLabel.Name = "m_MessageLabel";
            // 
            // ProgressForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_HighResolutionProgressBar);
            this.Controls.Add(this.m_MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ResumeLayout(false);

        }
        #endregion

        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.ProgressBar.CustomProgressBar m_HighResolutionProgressBar;
        private System.Windows.Forms.Label m_MessageLabel;

    }
}
