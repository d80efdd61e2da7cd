using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using CommonControls.Utility;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// A Form for thumbnails
    /// </summary>
    public class ImagePopUpForm : Form
    {
        private IContainer components;
        private PictureBox m_MainPictureBox;
        private Timer m_LoadTimer;
        private static readonly Size PictureSize = new Size(512, 512);

        /// <summary>
        /// Gets if user's OS supports drop shadowed windows.
        /// </summary>
        public static bool DropShadowSupported
        {
            get
            {
                return IsWindowsXPOrAbove;
            }
        }

        /// <summary>
        /// Gets if the operating system is windows XP or above.
        /// </summary>
        public static bool IsWindowsXPOrAbove
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Windows XP is NT version 5.1, so any NT version at or above 5.1 counts.
                bool is_xp_or_newer =
                    (os.Platform == PlatformID.Win32NT) &&
                    (os.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0);
                return is_xp_or_newer;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagePopUpForm"/> class.
        /// </summary>
        public ImagePopUpForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the image to be shown.
        /// </summary>
        /// <param name="bitmap">The ze bitmap image.</param>
        public void SetImage(Image bitmap)
        {
            SetImage(bitmap, bitmap.Size);
        }

        /// <summary>
        /// Sets the image to be shown.
        /// </summary>
        /// <param name="bitmap">The ze bitmap image.</param>
        /// <param name="size">The size of the zoomed image.</param>
        public void SetImage(Image bitmap, Size size)
        {
            // Checked here because the one-argument overload reads bitmap.Size first and throws
            // NullReferenceException on null before reaching this.
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // An arbitrary constant to show an image with X size with actual size.
            if (size.Width > 512 || size.Height > 512)
            {
                size = RectangleUtilities.ScaleSize(PictureSize, size);
            }

            this.m_MainPictureBox.Image = bitmap;
            // The form is sized to the image and the picture box fills it, so StretchImage draws
            // the image at this size.
            this.Size = size;
            this.m_MainPictureBox.Location = Point.Empty;
        }

        /// <summary>
        /// Gets whether to activate the window when the window is shown.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                // The popup appears without taking focus from the window under the mouse.
                return true;
            }
        }

        // Necessary to enable DropShadow on Windows XP
        private const int CS_DROPSHADOW = 0x20000;
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
            get
            {
                CreateParams cp = base.CreateParams;
                // CS_DROPSHADOW is added only when the system reports NT 5.1 or later. The class
                // style is read when the window handle is created.
                if (DropShadowSupported)
                {
                    cp.ClassStyle = cp.ClassStyle | CS_DROPSHADOW;
                }
                return cp;
            }
        }

        private void m_LoadTimer_Tick(object sender, EventArgs e)
        {
            // Fade in
            const double delta = 0.1;
            // Opacity rises by 0.1 every 50 ms tick, so it goes from 0.1 to 1 in about 9 ticks,
            // roughly 450 ms. The timer stops once opacity reaches 1.
            if (this.Opacity < 1)
            {
                this.Opacity += delta;
            }
            else
            {
                this.m_LoadTimer.Enabled = false;
            }
        }

        private void ImagePopUpForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Opacity is reset on every show, so each appearance fades in again, not just the
                // first.
                this.Opacity = 0.1;
                this.m_LoadTimer.Enabled = true;
            }
            else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.m_MainPictureBox = new System.Windows.Forms.PictureBox();
            this.m_LoadTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_MainPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_MainPictureBox
            // 
            this.m_MainPictureBox.BackColor = System.Drawing.Color.Black;
            this.m_MainPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_MainPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MainPictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_MainPictureBox.Name = "m_MainPictureBox";
            this.m_MainPictureBox.Size = new System.Drawing.Size(292, 266);
            this.m_MainPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_MainPictureBox.TabIndex = 0;
            this.m_MainPictureBox.TabStop = false;
            // 
            // m_LoadTimer
            // 
            this.m_LoadTimer.Interval = 50;
            this.m_LoadTimer.Tick += new System.EventHandler(this.m_LoadTimer_Tick);
            // 
            // ImagePopUpForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.Controls.Add(this.m_MainPictureBox);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ImagePopUpForm";
            this.Opacity = 0.1;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ImaegPopUpForm";
            this.VisibleChanged += new System.EventHandler(this.ImagePopUpForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_MainPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
