/*
 * A heading strip that implements IHeadingStrip with a fixed logo, a divider line and a white text
 * label. Only NavigateText reaches the screen; the help id and at-home flag are kept in fields
 * without affecting the display, and the picture name is ignored.
 */
using System.Windows.Forms;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Properties;


namespace NetworkPrinterDiscovery
{
	public class HeadingForm : UserControl, IHeadingStrip
	{
		public HeadingForm()
		{

			InitializeComponent();
		}

		#region IHeadingStrip Members

		public string NavigateText
		{
			get
			{
				return m_NavigateTextLabel.Text;
			}
			set
			{
				// From another thread, the setter re-enters itself on the UI thread through
				// Invoke, which blocks until the label has been updated.
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(() =>
					{
						NavigateText = value;
					}));
					return;
				}
				this.m_NavigateTextLabel.Text = value;
			}
		}

		/// <summary>
		/// Always returns an empty string and discards writes; the picture is fixed in
		/// InitializeComponent.
		/// </summary>
		public string NavigatePictureName
		{
			get
			{
				return string.Empty;
			}
			set { ;}
		}

		public string HelpId
		{
			get
			{
				return m_HelpID;
			}
			set
			{
				m_HelpID = value;
			}
		}

		public bool AtHome
		{
			get
			{
				return m_AtHome;
			}
			set
			{
				if (m_AtHome == value)
				{
					return;
				}
				m_AtHome = value;
			}
		}

		#endregion

		#region Private Variables

		private string m_HelpID = string.Empty;

		/// <summary>
		/// Starts true, so a new strip reports being at home until told otherwise.
		/// </summary>
		private bool m_AtHome = true;

		#endregion

		private System.ComponentModel.IContainer components = null;

		///<summary>
		///Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private System.Windows.Forms.PictureBox m_NavigatePicture;

		private System.Windows.Forms.Label m_NavigateTextLabel;
		private System.Windows.Forms.PictureBox m_VerticalLine;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeadingForm));
			this.m_NavigatePicture = new System.Windows.Forms.PictureBox();
			this.m_NavigateTextLabel = new System.Windows.Forms.Label();
			this.m_VerticalLine = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).BeginInit();
			this.SuspendLayout();
			//
			// m_NavigatePicture
			//
			this.m_NavigatePicture.BackColor = System.Drawing.Color.Transparent;
			this.m_NavigatePicture.Image = global::NetworkPrinterDiscovery.Properties.Resources.kodaklogo;
			resources.ApplyResources(this.m_NavigatePicture, "m_NavigatePicture");
			this.m_NavigatePicture.Name = "m_NavigatePicture";
			this.m_NavigatePicture.TabStop = false;
			//
			// m_NavigateTextLabel
			//
			resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
			this.m_NavigateTextLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_NavigateTextLabel.ForeColor = System.Drawing.Color.White;
			this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
			//
			// m_VerticalLine
			//
			this.m_VerticalLine.BackColor = System.Drawing.Color.Transparent;
			this.m_VerticalLine.Image = global::NetworkPrinterDiscovery.Properties.Resources.HeadVerticalLine;
			resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
			this.m_VerticalLine.Name = "m_VerticalLine";
			this.m_VerticalLine.TabStop = false;
			//
			// HeadingForm
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_VerticalLine);
			this.Controls.Add(this.m_NavigateTextLabel);
			this.Controls.Add(this.m_NavigatePicture);
			resources.ApplyResources(this, "$this");
			this.Name = "HeadingForm";
			((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
