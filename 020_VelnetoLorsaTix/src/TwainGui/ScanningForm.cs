using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Dcsf = Velneto.LorsaTix.UI.DriverForms;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using Velneto.LorsaTix.UI;

namespace Velneto.LorsaTix.TwainGui
{
	/// <summary>
	/// Scanning progress dialog of the TWAIN scanner GUI
	/// </summary>
	/// <threadsafety static="true" instance="false"/>
	public class ScanningForm : Dcsf.DriverFormBase
	{
		///<summary>The Cancel button for GUI display</summary>
		public Dcsf.DriverButton m_buttonCancel;
		/// <summary>This ScanningForm raises this delegate after the Cancel button is clicked</summary>
		public CancelEventDelegate CancelEvent;
		/// <summary>	Status label for GUI display.	</summary>
		private Label			m_labelStatus;
		/// <summary>	Label that says "Pages:".	</summary>
		private Label			m_labelImages;
		/// <summary>	Label that shows the number of images transferred.	</summary>
		private Label			m_labelImageCount;
		/// <summary>	PictureBox showing the scanning animation.	</summary>
		private AnimatedPictureBox	m_animatedpicturebox;

		private ArrayList		m_arraylistLabels;
		public string m_szCancelScanning;
		public string m_szButtonCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Timer m_timer;
		private int m_iTimeout;
		private string m_strLampwarmup;
		private string m_strDialogType;
		private string m_strLogType;
		private bool m_blDeviceOffline;

		/// <summary>
		/// Set the labels in this ScanningForm
		/// </summary>
		/// <param name="a_labelitem">a_labelitem with the label text to set</param>
		/// <exception cref="ArgumentNullException">Thrown if a_labelitem is null</exception>
		public void SetLabel(LabelItem a_labelitem) 
		{
			if (a_labelitem == null) 
			{
                Log.WriteMessage("Null argument: a_labelitem");
				throw new ArgumentNullException();
			}

			switch (a_labelitem.ID) 
			{
				case "main_form":
					Text = a_labelitem.Text;
					break;

				case "pages":
					m_labelImages.Text = a_labelitem.Text;
					break;

				case "cancel_scanning":
					m_buttonCancel.Text = a_labelitem.Text;
					break;

				default:
					// IDs listed in LabelNames but not handled above, such as "button_cancel", are
					// ignored without being logged.
					if (!LabelNames.Contains(a_labelitem.ID))
					{
                        Log.WriteMessage("Value " + a_labelitem.ID + " is not for control " + this.Name);
					}
					break;
			}
		}

        /// <summary>
        /// The ArrayList with the names of the labels supported by this ScanningForm
        /// </summary>
        [Browsable(false)]
        public ArrayList LabelNames
        {
			get{ return m_arraylistLabels; }
        }

		/// <summary>Constructor for the ScanningForm</summary>
		public ScanningForm() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_arraylistLabels = new ArrayList();

			m_arraylistLabels.Add("main_form");
			m_arraylistLabels.Add("pages");
			m_arraylistLabels.Add("cancel_scanning");
			m_arraylistLabels.Add("button_cancel");

			m_labelImageCount.Text = "";
		}

		/// <summary>
		/// Constructor for the ScanningForm (with blShowInTaskbar) 
		/// </summary>
		public ScanningForm(bool a_blShowInTaskbar) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_arraylistLabels = new ArrayList();

			m_arraylistLabels.Add("main_form");
			m_arraylistLabels.Add("pages");
			m_arraylistLabels.Add("cancel_scanning");
			m_arraylistLabels.Add("button_cancel");

			if (ShowInTaskbar != a_blShowInTaskbar) 
			{
				ShowInTaskbar = a_blShowInTaskbar;
			}
		}

		/// <summary>Clean up any resources being used</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
					components = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>Required method for Designer support - do not modify<br />
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanningForm));
            this.m_buttonCancel = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_labelStatus = new System.Windows.Forms.Label();
            this.m_labelImages = new System.Windows.Forms.Label();
            this.m_labelImageCount = new System.Windows.Forms.Label();
            this.m_animatedpicturebox = new Velneto.LorsaTix.UI.AnimatedPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_animatedpicturebox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.Access = null;
            this.m_buttonCancel.LabelName = null;
            this.m_buttonCancel.Location = new System.Drawing.Point(91, 168);
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.SettingName = null;
            this.m_buttonCancel.Size = new System.Drawing.Size(200, 23);
            this.m_buttonCancel.TabIndex = 1;
            this.m_buttonCancel.Text = "cancel scanning";
            this.m_buttonCancel.ToolTipName = null;
            this.m_buttonCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // m_labelStatus
            // 
            this.m_labelStatus.Location = new System.Drawing.Point(8, 8);
            this.m_labelStatus.Name = "m_labelStatus";
            this.m_labelStatus.Size = new System.Drawing.Size(369, 20);
            this.m_labelStatus.TabIndex = 2;
            this.m_labelStatus.Text = "Scanning from scanner glass";
            // 
            // m_labelImages
            // 
            this.m_labelImages.Location = new System.Drawing.Point(8, 28);
            this.m_labelImages.Name = "m_labelImages";
            this.m_labelImages.Size = new System.Drawing.Size(55, 24);
            this.m_labelImages.TabIndex = 2;
            this.m_labelImages.Text = "Pages:";
            // 
            // m_labelImageCount
            // 
            this.m_labelImageCount.Location = new System.Drawing.Point(53, 28);
            this.m_labelImageCount.Name = "m_labelImageCount";
            this.m_labelImageCount.Size = new System.Drawing.Size(36, 16);
            this.m_labelImageCount.TabIndex = 3;
            this.m_labelImageCount.Text = "6";
            // 
            // m_animatedpicturebox
            // 
            this.m_animatedpicturebox.Image = ((System.Drawing.Image)(resources.GetObject("m_animatedpicturebox.Image")));
            this.m_animatedpicturebox.Location = new System.Drawing.Point(132, 52);
            this.m_animatedpicturebox.Name = "m_animatedpicturebox";
            this.m_animatedpicturebox.Size = new System.Drawing.Size(118, 108);
            this.m_animatedpicturebox.TabIndex = 4;
            this.m_animatedpicturebox.TabStop = false;
            // 
            // ScanningForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(389, 196);
            this.Controls.Add(this.m_animatedpicturebox);
            this.Controls.Add(this.m_labelImageCount);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_labelImages);
            this.Controls.Add(this.m_labelStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanningForm";
            this.ShowInTaskbar = false;
            this.Text = "<Goya Software>";
            ((System.ComponentModel.ISupportInitialize)(this.m_animatedpicturebox)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary> 
		/// Click event handler for the Cancel button.
		/// </summary>
		/// <param name="sender">control that sent this event</param>
		/// <param name="e">Event argument</param>
		private void btnCancel_Click(object sender, EventArgs e) 
		{
			if (m_timer != null) 
			{
				m_timer.Stop();
			}

			//see if user is cancelling when the device ia offline.
			if (m_blDeviceOffline)
			{
				this.Hide();
				DialogCleared(m_strDialogType, "cancel");
				RequestCancel();
				return;
			}

			RequestScanCancel();
		}

		/// <summary>
		/// Called before the dialog becomes visible
		/// </summary> 
		/// <param name="e">Event Arguments</param>
		protected override void OnLoad(EventArgs e) 
		{
			m_labelImageCount.Text = "";
			m_animatedpicturebox.Images.Clear();

			// Loads frames numbered 000 to 089 as ScanProgress_000.png and onward; a frame that
			// fails to load is added as null, because GetImageFromResource returns null on any
			// error.
			for(int i = 0; i < 90; i++) 
			{
				string strImage = "ScanProgress_" + i.ToString("D3") + ".png";
				m_animatedpicturebox.Images.Add(GetImageFromResource(strImage));
			}

			base.OnLoad(e);
			m_animatedpicturebox.Start();
		}

		/// <summary>
		/// Called after form is closed.
		/// Actual user closing is handled in OnFormClosing.
		/// </summary> 
		/// <param name="e">Event Arguments</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			m_animatedpicturebox.Stop();
		}

		/// <summary> 
		/// Set the Status
		/// </summary>
		public string Status 
		{
			set { m_labelStatus.Text = value; }
		}

		/// <summary>
		///	Get an image from the executable assembly
		/// </summary>
		/// <param name="a_strImageFile">Image filename</param>
		/// <returns>The Image</returns>
		private Image GetImageFromResource(string a_strImageFile) 
		{
			try 
			{
				System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				string strFileName = "Velneto.LorsaTix.TwainGui.Animations.Scanning." + a_strImageFile;
				Stream strmImage;
				Image imageOriginal;

				// Load image from assembly (embedded resource)
				using (strmImage = thisExe.GetManifestResourceStream(strFileName))
				{
					using(imageOriginal = Image.FromStream(strmImage))
					{
						// Copy image into new image to ensure 32 bit color depth
						using (Image imageScreen = imageOriginal.Clone() as System.Drawing.Image)
						{
							// Creates the bitmap with a screen Graphics so the frame takes the
							// display's format, then redraws the clone into it; the stream and
							// original image are disposed before returning, so only the new bitmap
							// outlives the using blocks.
							using(Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
							{
								imageOriginal = new Bitmap(imageScreen.Width, imageScreen.Height, g);
							}

							using(Graphics g = System.Drawing.Graphics.FromImage(imageOriginal)) 
							{
								g.DrawImage(imageScreen, 0, 0, imageOriginal.Width, imageOriginal.Height);
							}
						}
					}
				}
				// The variable holds the new Bitmap by this point, not the image read from the
				// stream, so the disposal of the original by its using block does not affect the
				// returned image.
				return imageOriginal;
			}
			catch(Exception e) 
			{
				Log.WriteMessage("Unable to load image: Velneto.LorsaTix.Images." + a_strImageFile);
				Log.WriteMessage(e.Message);
				return null;
			}
		}

		/// <summary>
		/// Show the ScanningForm for the given dialog type
		/// </summary>
		/// <param name="a_formParent">Parent Form</param>
		/// <param name="a_strDialogType">Dialog type</param>
		public void ShowForm(Form a_formParent, string a_strDialogType)
		{
			m_strDialogType = a_strDialogType;

			if (!Visible)
			{
				base.ShowForm(a_formParent);
			}
		}

		/// <summary>
		/// Update the ScanningForm with new Settings
		/// </summary>
		public void UpdateSettings(ScanningForm a_scanningform)
		{
			// title
			if (a_scanningform.Text != null)
			{
				// Copies each setting only when the source has one, except the lamp warm-up text
				// and the offline flag, which are always replaced, even by null or false.
				Text = String.Copy(a_scanningform.Text);
			}

			// <label> "lampwarmup" (NOT the same as this.Status)
			m_strLampwarmup = null;
			if (a_scanningform.m_strLampwarmup != null)
			{
				m_strLampwarmup = String.Copy(a_scanningform.m_strLampwarmup);
			}

			// dialog type
			if (a_scanningform.m_strDialogType != null)
			{
				m_strDialogType = String.Copy(a_scanningform.m_strDialogType);
			}

			// log type
			if (a_scanningform.m_strLogType != null)
			{
				m_strLogType = String.Copy(a_scanningform.m_strLogType);
			}

			// device offline
			m_blDeviceOffline = a_scanningform.m_blDeviceOffline;
		}

		/// <summary>
		/// DialogUpdate should return the dialog specified in the DialogUpdateArgs.
		/// </summary>
		/// <param name="a_dialogupdateargs">Dialog update arguments</param>
		/// <exception cref="ArgumentNullException">The argument 'a_dialogupdateargs' is null</exception>
		public override void DialogUpdate(DialogUpdateArgs a_dialogupdateargs)
		{
			if (a_dialogupdateargs == null)
			{
                Log.WriteMessage("Null argument: a_dialogupdateargs");
				throw new ArgumentNullException();
			}

			switch (a_dialogupdateargs.DialogType) 
			{
				default:
                    Log.WriteMessage("Unexpected dialogtype: " + a_dialogupdateargs.DialogType);

					break;

				case "scanning":
				case "powerup":

					m_labelStatus.Visible = true;
					m_labelImages.Visible = false;
					m_labelImageCount.Visible = false;
					m_blDeviceOffline = false;
					m_animatedpicturebox.Visible = true;

					// The timer only exists after StartTiming, and m_iTimeout is only set positive
					// alongside it, so a positive timeout guards against a null m_timer here.
					if (m_iTimeout > 0) 
					{
						m_timer.Stop();
					}

					switch (a_dialogupdateargs.MessageType) 
					{
						case "canceling":

							// A leading "$" in the text means the dialog must show no button; the
							// "$" is stripped before display. For example "$Please wait" shows
							// "Please wait" with Cancel hidden.
							if (a_dialogupdateargs.Text.StartsWith("$"))
							{
								a_dialogupdateargs.Buttons = "";
								m_labelStatus.Text = a_dialogupdateargs.Text.Remove (0, 1);
							}
							else
							{
								m_labelStatus.Text = a_dialogupdateargs.Text;
							}

							// disallow multiple cancels
							m_buttonCancel.Enabled = false;
							break;

						case "initializing":
						case "scanflatbed":
						case "scanadf":
							m_labelStatus.Text = a_dialogupdateargs.Text;
							break;

						case "warmup":
							if (a_dialogupdateargs.Text.StartsWith("$"))
							{
								a_dialogupdateargs.Buttons = "";
								m_labelStatus.Text = a_dialogupdateargs.Text.Remove (0, 1);
							}
							else
							{
								m_labelStatus.Text = a_dialogupdateargs.Text;
							}

							// add timeout
							m_labelStatus.Text = String.Format(m_labelStatus.Text, a_dialogupdateargs.MessageTimeout);
							m_strLampwarmup = a_dialogupdateargs.Text;
							// Throws if MessageTimeout is not a valid integer string.
							m_iTimeout = System.Convert.ToInt32(a_dialogupdateargs.MessageTimeout);
							StartTiming ();
							break;

						case "busy":

							if (a_dialogupdateargs.Text.StartsWith("$"))
							{
								a_dialogupdateargs.Buttons = "";
								m_labelStatus.Text = a_dialogupdateargs.Text.Remove (0, 1);
							}
							else
							{
								m_labelStatus.Text = a_dialogupdateargs.Text;
							}
							break;

						case "success":
							// GUI scanner spec display text string for five seconds.
							m_iTimeout = 5;
							m_labelStatus.Text = String.Format(a_dialogupdateargs.Text, m_iTimeout);
							m_strLampwarmup = a_dialogupdateargs.Text;
							StartTiming ();
							break;

						case "deviceoffline":
						case "jam":
						case "multifeed":
						case "nopaper":
						case "error":

							m_labelStatus.Text = a_dialogupdateargs.Text ;
							if (a_dialogupdateargs.MessageType == "deviceoffline")
							{
								// The original Cancel caption is saved only once, so repeated
								// offline messages do not overwrite it with m_szButtonCancel.
								if (m_szCancelScanning == null)
								{
									m_szCancelScanning = m_buttonCancel.Text;
								}
								m_buttonCancel.Text = m_szButtonCancel;

								// Error dialogs don't need to display a running & bumping lamp when device is offline 
								m_animatedpicturebox.Visible = false;
								m_blDeviceOffline = true;
							}
							break;

						default:
							Log.WriteMessage("Unexpected messagetype: " + a_dialogupdateargs.MessageType);
							break;
					}break;
			}

			// Runs for every dialog type, including unexpected ones, so Buttons decides whether
			// Cancel is visible; the "$" cases above cleared it to hide the button.
			ShowButton(a_dialogupdateargs.Buttons);
		}

		/// <summary>
		/// NotifyDeviceStatus - Modify the dialog based on the Device Status
		/// </summary>
		/// <param name="a_notifydevicestatusargs">Status table</param>
		protected override void NotifyDeviceStatus(NotifyDeviceStatusArgs a_notifydevicestatusargs)
		{
			base.NotifyDeviceStatus(a_notifydevicestatusargs);

			foreach (ValueItem valueitem in a_notifydevicestatusargs.ValueItems) 
			{
				switch (valueitem.ID) 
				{
					case "imagestransferred":
					case "pagetransferred":
						m_labelImageCount.Text = valueitem.Text;
						break;

					case "scansource":
						// The page label and count are shown only for the "adf" source; any other
						// value hides them.
						m_labelImages.Visible      = valueitem.Value == "adf";
						m_labelImageCount.Visible  = valueitem.Value == "adf";
						if (valueitem.Text.StartsWith("$"))
						{
							ShowButton("");
							m_labelStatus.Text = valueitem.Text.Remove (0, 1);
						}
						else
						{
							ShowButton("cancel");
							m_labelStatus.Text = valueitem.Text ;
						}
						break;

					case "cancel_scanning":
						m_buttonCancel.Text = valueitem.Text;
						break;
				}
			}

		}

		/// <summary>
		/// OnFormClosing - Handle user closing the form.
		/// 
		///	If the user closes the form by clicking X, we should simulate canceling the scan.
		///
		///	</summary>
		/// <param name="a_formclosingeventargs">FormClosingEventArgs</param>
		protected override void OnFormClosing(FormClosingEventArgs a_formclosingeventargs)
		{
			// Closing with X while Cancel is visible runs the same path as clicking Cancel, so the
			// scan is cancelled and not left running behind a hidden window.
			if (a_formclosingeventargs.CloseReason == CloseReason.UserClosing && m_buttonCancel.Visible)
			{
				btnCancel_Click(null, new EventArgs());
			}

			// Prevent form from actually closing.
			if (a_formclosingeventargs.CloseReason != CloseReason.ApplicationExitCall) 
			{
				a_formclosingeventargs.Cancel = true;
			}
				
			base.OnFormClosing(a_formclosingeventargs);
		}

		/// <summary>Show the specified button (internal utility)</summary>
		/// <param name="a_strButton">Button to show</param> 
		private void ShowButton(string a_strButton) 
		{
			switch (a_strButton) 
			{
				case null:
				case "":
					m_buttonCancel.Visible = false;
					break;

				case "cancel":
					m_buttonCancel.Visible = true;
					m_buttonCancel.Enabled = true;
					break;

				default:
					Log.WriteMessage("Unexpected button: " + a_strButton);
					m_buttonCancel.Visible = false;
					break;
			}
		}

		/// <summary>
		/// Initiate timer for displaying the warm up time
		/// </summary>
		private void StartTiming() 
		{
			// Each call creates a new timer without stopping or releasing the previous one, so
			// earlier timers keep ticking unless stopped first.
			m_timer = new System.Windows.Forms.Timer();
			m_timer.Interval = 1000;
			m_timer.Tick +=new EventHandler(m_timer_Tick);
			m_timer.Start();
		}

		/// <summary>
		/// Event handler for the timer.  Fires every second.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_timer_Tick(object sender, EventArgs e) 
		{
			// Counts down once per second to 0 and then stops; the status shows each value from
			// the start count minus one down to 0.
			if (m_iTimeout == 0) 
			{
				m_timer.Stop();
			} 
			else 
			{
				m_iTimeout--;
				m_labelStatus.Text = String.Format(m_strLampwarmup, m_iTimeout);      
			}
		}
		/// <summary>The ScanningForm.CancelEvent delegate</summary>
		public delegate void CancelEventDelegate();
	}
}
