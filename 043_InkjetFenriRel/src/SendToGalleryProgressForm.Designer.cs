namespace Inkjet.FenriRel
{
	partial class SendToGalleryProgressForm
	{
		private System.ComponentModel.IContainer components = null;
		private CommonControls.Picture.PicturePreviewBox m_CurrentImageBox;
		private CommonControls.ProgressBar.CustomProgressBar m_OverallProgressBar;
		private CommonControls.Button.CustomButton m_CancelButton;
		private System.Windows.Forms.Label m_OverallProgressLabel;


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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToGalleryProgressForm));
			this.m_CurrentImageBox = new CommonControls.Picture.PicturePreviewBox();
			this.m_OverallProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
			this.m_CancelButton = new CommonControls.Button.CustomButton();
			this.m_OverallProgressLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_CurrentImageBox
			// 
			this.m_CurrentImageBox.BackColor = System.Drawing.Color.Transparent;
			this.m_CurrentImageBox.BorderThickness = 2;
			resources.ApplyResources(this.m_CurrentImageBox, "m_CurrentImageBox");
			this.m_CurrentImageBox.Name = "m_CurrentImageBox";
			this.m_CurrentImageBox.SizeMode = CommonControls.Picture.PreviewSizeMode.Center;
			this.m_CurrentImageBox.TabStop = false;
			// 
			// m_OverallProgressBar
			// 
			resources.ApplyResources(this.m_OverallProgressBar, "m_OverallProgressBar");
			this.m_OverallProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Fill;
			this.m_OverallProgressBar.BackgroundLeadingSize = 0;
			this.m_OverallProgressBar.BackgroundTrailingSize = 0;
			this.m_OverallProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Block;
			this.m_OverallProgressBar.ForegroundLeadingSize = 0;
			this.m_OverallProgressBar.ForegroundTrailingSize = 0;
			this.m_OverallProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.LowToHigh;
			this.m_OverallProgressBar.MarqueeWidth = 10;
			this.m_OverallProgressBar.Maximum = 100;
			this.m_OverallProgressBar.Minimum = 0;
			this.m_OverallProgressBar.Name = "m_OverallProgressBar";
			this.m_OverallProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Block;
			this.m_OverallProgressBar.OverlayLeadingSize = 4;
			this.m_OverallProgressBar.OverlayTrailingSize = 4;
			this.m_OverallProgressBar.Type = CommonControls.ProgressBar.BarType.Discrete;
			this.m_OverallProgressBar.Value = 0;
			// 
			// m_CancelButton
			// 
			resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
			this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Recessed;
			this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_OverallProgressLabel
			// 
			resources.ApplyResources(this.m_OverallProgressLabel, "m_OverallProgressLabel");
			this.m_OverallProgressLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_OverallProgressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
			this.m_OverallProgressLabel.Name = "m_OverallProgressLabel";
			// 
			// SendToGalleryProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.CancelButton = this.m_CancelButton;
			this.Controls.Add(this.m_OverallProgressLabel);
			this.Controls.Add(this.m_CurrentImageBox);
			this.Controls.Add(this.m_OverallProgressBar);
			this.Controls.Add(this.m_CancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendToGalleryProgressForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SendToGalleryProgressForm_FormClosing);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
