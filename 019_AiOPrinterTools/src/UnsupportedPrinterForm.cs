/*
 * Shows a fixed dialog with a logo, a message, an OK button that closes it with DialogResult.OK,
 * and a link; most text and layout come from the form's resources. Clicking the link opens the
 * link's own text as a URL, and any failure there is only logged.
 */
using AiOPrinterTools.Properties;
using CommonControls.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AiOPrinterTools
{
	[DesignerCategory("form")]
	public class UnsupportedPrinterForm : BlackFadeForm
	{
		private IContainer components;

		private CommonControls.Button.CustomButton m_OKButton;

		private PictureBox m_VelnetoLogoPictureBox;

		private Label m_MainLabel;

		private LinkLabel m_AiOSupportLink;

		public UnsupportedPrinterForm()
		{
			InitializeComponent();
			base.Icon = Resources.AiO;
		}

		private void m_AiOSupportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The displayed link text is also the address, so changing that text in resources
				// changes where the link goes.
				WebUtility.OpenURL(m_AiOSupportLink.Text);
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, 3, this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UnsupportedPrinterForm));
			this.m_OKButton = new CommonControls.Button.CustomButton();
			this.m_VelnetoLogoPictureBox = new System.Windows.Forms.PictureBox();
			this.m_MainLabel = new System.Windows.Forms.Label();
			this.m_AiOSupportLink = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.m_VelnetoLogoPictureBox)).BeginInit();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.m_OKButton, "m_OKButton");
			this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
			this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_OKButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_OKButton.Name = "m_OKButton";
			this.m_OKButton.UseVisualStyleBackColor = true;
			this.m_VelnetoLogoPictureBox.Image = AiOPrinterTools.Properties.Resources.Velneto;
			componentResourceManager.ApplyResources(this.m_VelnetoLogoPictureBox, "m_VelnetoLogoPictureBox");
			this.m_VelnetoLogoPictureBox.Name = "m_VelnetoLogoPictureBox";
			this.m_VelnetoLogoPictureBox.TabStop = false;
			componentResourceManager.ApplyResources(this.m_MainLabel, "m_MainLabel");
			this.m_MainLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_MainLabel.Name = "m_MainLabel";
			this.m_AiOSupportLink.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_AiOSupportLink.BackColor = System.Drawing.Color.Transparent;
			this.m_AiOSupportLink.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
			componentResourceManager.ApplyResources(this.m_AiOSupportLink, "m_AiOSupportLink");
			this.m_AiOSupportLink.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_AiOSupportLink.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_AiOSupportLink.Name = "m_AiOSupportLink";
			this.m_AiOSupportLink.TabStop = true;
			this.m_AiOSupportLink.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_AiOSupportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_AiOSupportLink_LinkClicked);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.m_AiOSupportLink);
			base.Controls.Add(this.m_MainLabel);
			base.Controls.Add(this.m_VelnetoLogoPictureBox);
			base.Controls.Add(this.m_OKButton);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "UnsupportedPrinterForm";
			base.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.m_VelnetoLogoPictureBox)).EndInit();
			base.ResumeLayout(false);
		}
	}
}
