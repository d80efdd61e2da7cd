/*
 * Shows an about box as two stacked windows. This layered form carries a picture built from a
 * resource bitmap with the product name and version drawn on it, and a borderless mask form keyed
 * to a transparent colour carries the designer's labels and button on top. The constructor must
 * draw the bitmap before building the mask, because the mask copies BackgroundImage and Size.
 * ShowDialog places this form, shows it modelessly, lays the mask exactly over it and runs the
 * mask modally, then hides the picture and reactivates the process main window.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CommonControls.Button;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Windows;
using CommonControls.Splash;

namespace AiOPrinterTools
{
    /// <summary>
    /// About dialog for Home Center.
    /// </summary>
    public partial class AboutForm : LayeredForm
    {
        /// <summary>
        /// Used as both the mask's background and its TransparencyKey, so the bare areas of the
        /// mask let the picture underneath show through.
        /// </summary>
        private static readonly Color TransparentKey = Color.FromArgb(200, 150, 100);
        /// <summary>
        /// Created with the form and filled once by InitializeMaskForm; it ends up as the parent of
        /// the four designer controls.
        /// </summary>
        private readonly Form m_MaskForm = new Form();
        private readonly string ApacheLicenseURL = "http://www.apache.org/licenses/LICENSE-2.0";
        private const string ProductNameKey = "{ProductName}";

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        public AboutForm()
        {
            InitializeComponent();
            SetupForm();
        }

        private void SetupForm()
        {
            // Must run before InitializeMaskForm, which reads BackgroundImage when it builds the
            // mask.
            InitializeAboutBitmap();
            InitializeMaskForm();
        }

        private void InitializeMaskForm()
        {
            m_MaskForm.FormBorderStyle = FormBorderStyle.None;
            m_MaskForm.StartPosition = FormStartPosition.Manual;
            m_MaskForm.BackColor = TransparentKey;
            m_MaskForm.TransparencyKey = TransparentKey;
            // The mask also shows the drawn picture, as not every window system honours the key.
            m_MaskForm.BackgroundImage = BackgroundImage;
            m_MaskForm.ShowInTaskbar = false;
            m_MaskForm.Icon = Properties.Resources.AiO;
            m_MaskForm.Size = Size;
            // Adding a control to the mask's Controls takes it out of this form, so from here on
            // the labels and button draw and take input only on the mask.
            m_MaskForm.Controls.Add(m_PrinterToolsLabel);
            m_MaskForm.Controls.Add(m_CopyrightLabel);
            m_MaskForm.Controls.Add(m_MainLabel);
            m_MaskForm.Controls.Add(m_OKButton);
            m_MaskForm.AcceptButton = m_OKButton;
            m_MaskForm.CancelButton = m_OKButton;
        }

        private void InitializeAboutBitmap()
        {
            // Drawing goes onto a new bitmap made from the resource, so the resource image itself
            // is left as it was.
            Bitmap mainBitmap = new Bitmap(Properties.Resources.HomeCenterAbout);
            try
            {
                using (Graphics g = Graphics.FromImage(mainBitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                    DrawVersionText(g);
                }
            }
            catch (Exception e)
            {
                // Any failure while drawing is logged, and the plain splash resource is shown
                // instead, without the version text.
                LoggerManager.Write(e, LogLevel.Error, this);
                mainBitmap = Properties.Resources.HomeCenterSplash;
            }

            BackgroundImage = mainBitmap;
        }

        void DrawHomeCenterText(Graphics graphics)
        {
            using (Font f = new Font("Arial", 23f, GraphicsUnit.Point))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(255, 204, 0)))
                {
                    graphics.DrawString(Properties.Resources.AiOPrinterTools, f, brush, 186, 63);
                }
            }
        }

        void DrawAboutText(Graphics graphics)
        {
            string text = Properties.Resources.PrinterToolsAboutText;
            text = text.Replace(ProductNameKey, "<<VELNETOAiOPrinterTools>>");

            using (Font f = new Font("Arial", 12f, GraphicsUnit.Pixel))
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(198, 196, 196)))
                {
                    graphics.DrawString(text, f, brush, 85 - 30, 124);
                }
            }
        }

        void DrawVersionText(Graphics graphics)
        {
            // The text has two rows: the resolved product name, then the version inserted by the
            // resource format string.
            StringBuilder builder = new StringBuilder();
            // Product Name
            builder.AppendLine(ProductResourceService.Instance.ResolveString("<<VELNETOAiOPrinterTools>>"));

            // Version
            Assembly a = typeof(CommonControls.Splash.SplashForm).Assembly;
            string strVersion = string.Empty;
            // The version comes from the ProductVersion of the file holding the SplashForm
            // assembly, not this program's file; the fixed string is used only when Location is
            // null.
            if (a.Location != null)
            {
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(a.Location);
                strVersion = ver.ProductVersion;
            }
            else //not release info
            {
                strVersion = "6.0.0.0";
            }
            builder.AppendFormat(Properties.Resources.HomeCenterVersionFormat, strVersion);

            string str = builder.ToString();

            using (Font f = new Font("Arial", 10.67f, GraphicsUnit.Pixel))
            {
                SizeF strsize = graphics.MeasureString(str, f);
                PointF point = new PointF(527, 290);
                // Anchors the text block's bottom-right corner at (527, 290). For example, a
                // measured size of 120 by 30 puts its top-left corner at (407, 260).
                PointF strPoint = new PointF(point.X - strsize.Width, point.Y - strsize.Height);
                RectangleF rect = new RectangleF(strPoint, strsize);

                using (Brush brush = new SolidBrush(Color.FromArgb(198, 196, 196)))
                {
                    StringFormat sFormat = new StringFormat();
                    // Centre alignment centres each row within the measured width, so the shorter
                    // row sits centred over the longer one.
                    sFormat.Alignment = StringAlignment.Center;
                    graphics.DrawString(str, f, brush, rect, sFormat);
                }
            }
        }

        /// <summary>
        /// Show this dialog box.
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog()
        {
            // The parent is the control that owns the process main window. When there is none,
            // CenterForm falls back to centring on the screen.
            Form parent = GetMainForm() as Form;
            CenterForm(parent);
            // The picture form is shown modelessly so its Location is final before the mask is
            // laid over it; the mask, not this form, is the modal window.
            Show(parent);
            m_MaskForm.Location = Location;
            m_MaskForm.Size = Size;
            DialogResult = Window.ShowDialog(m_MaskForm, this);
            Hide();
            ActiveMainForm();
            return DialogResult;
        }

        /// <summary>
        /// Show this dialog box.
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // A handle that is not a Windows Forms control in this process gives null here, and
            // the dialog is then centred on the screen.
            Control ctrl = owner != null ? Control.FromHandle(owner.Handle) : null;
            CenterForm(ctrl);
            Show(owner);
            m_MaskForm.Location = Location;
            m_MaskForm.Size = Size;
            DialogResult = Window.ShowDialog(m_MaskForm, this);
            Hide();
            ActiveMainForm();
            return DialogResult;
        }

        private void CenterForm(Control owner)
        {
            if (owner != null)
            {
                StartPosition = FormStartPosition.Manual;
                var parentBounds = owner.Bounds;
                // Centres this form on the owner's bounds. For example, an owner with left 100 and
                // width 800 and a form width of 400 gives left 100 + (800 - 400) / 2 = 300.
                Point center = new Point(parentBounds.Left + (parentBounds.Width - Width) / 2,
                    parentBounds.Top + (parentBounds.Height - Height) / 2);
                var desireBounds = new Rectangle(center, Size);

                var mainForm = GetMainForm();
                // The screen is taken from the main form, or the owner when there is no main form,
                // so the clamp follows the main window's monitor.
                Screen screen = Screen.FromControl(mainForm ?? owner);
                var workingArea = screen.WorkingArea;
                // Shifts right by any overhang past the working area's left edge and left by any
                // overhang past its right edge. For example, with an area from 0 to 1920 and a
                // form at left -50 with width 400, X grows by 50 - 0, giving left 0.
                desireBounds.X += Math.Max(workingArea.Left - desireBounds.Left, 0) -
                    Math.Max(desireBounds.Right - workingArea.Right, 0);
                desireBounds.Y += Math.Max(workingArea.Top - desireBounds.Top, 0) -
                    Math.Max(desireBounds.Bottom - workingArea.Bottom, 0);
                Location = desireBounds.Location;
            }
            else
            {
                // With no owner, Windows Forms centres the form on the screen when it is shown.
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        private void ActiveMainForm()
        {
            // Nothing is activated when the process main window is not a managed control.
            if (GetMainForm() != null)
            {
                Window.SetActive(GetMainForm().Handle);
            }
        }

        /// <summary>
        /// Gets the main form.
        /// </summary>
        /// <returns></returns>
        public static Control GetMainForm()
        {
            // Control.FromHandle returns null when the main window handle is zero or belongs to no
            // control in this process, so callers check for null.
            return Control.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
        }

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_MainLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link label opens the Apache License 2.0 page.
            WebUtility.OpenURL(ApacheLicenseURL);
        }
    }
}
