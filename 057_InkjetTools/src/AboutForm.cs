/*
 * Builds the about window by drawing the product name, the about text and the version onto a copy
 * of a bitmap resource and using the result as this form's background. When shown, this layered
 * form is paired with a borderless mask form of the same size and location that holds the OK
 * button and the same picture, and Window.ShowDialog runs the modal wait on that pair. The
 * constructor's order matters: InitializeComponent creates the button before the mask takes it,
 * and the bitmap is drawn before the mask copies BackgroundImage. After the dialog ends, the form
 * hides and the process main window is activated again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using CommonControls.Splash;

using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Tools.Properties;
using Inkjet.Utilities;

namespace Inkjet.Tools
{
    /// <summary>
    /// About form
    /// </summary>
    public class AboutForm : LayeredForm
    {
        #region const
        private const string ProductNameKey = @"{ProductName}";
        #endregion const

        #region fields
        private System.ComponentModel.IContainer components;
        private CommonControls.Button.CustomButton m_OKButton;
        /// <summary>
        /// Companion window created with the form and positioned over it in ShowDialog; it carries
        /// the OK button and receives the keyboard.
        /// </summary>
        private readonly Form m_MaskForm = new Form();
        #endregion fields

        #region ctor
        /// <summary>
        /// 构造
        /// </summary>
        public AboutForm()
        {
            InitializeComponent();
            SetupForm();
        }
        #endregion ctor

        private void SetupForm()
        {
            InitializeAboutBitmap();
            InitializeMaskForm();
        }

        private void InitializeMaskForm()
        {
            // Manual start position lets ShowDialog place the mask exactly on this form's
            // Location.
            m_MaskForm.FormBorderStyle = FormBorderStyle.None;
            m_MaskForm.StartPosition = FormStartPosition.Manual;
            // Back color equals the transparency key; the mask also shows the drawn picture itself,
            // as not every window system honours the key (Mono's X11 driver ignores it).
            m_MaskForm.BackColor = TransparentKey;
            m_MaskForm.TransparencyKey = TransparentKey;
            m_MaskForm.BackgroundImage = BackgroundImage;
            m_MaskForm.ShowInTaskbar = false;

            m_MaskForm.Icon = CommonControls.Properties.Resources.AiO;
            m_MaskForm.Size = this.Size;
            // A WinForms control has one parent, so adding the button here moves it off the about
            // form, where InitializeComponent placed it.
            m_MaskForm.Controls.Add(m_OKButton);

            // Enter and Escape both press the OK button, whose DialogResult is Cancel, so either
            // key ends the dialog with Cancel.
            m_MaskForm.AcceptButton = m_OKButton;
            m_MaskForm.CancelButton = m_OKButton;
        }

        /// <summary>
        /// Same colour as the BackColor set in InitializeComponent; on the mask, pixels of exactly
        /// this colour become see-through.
        /// </summary>
        private static readonly Color TransparentKey = Color.FromArgb(200, 150, 100);

        private void InitializeAboutBitmap()
        {
            // Text is drawn onto a new bitmap made from the resource image, not onto the resource
            // image itself.
            Bitmap bitmap = new Bitmap(Resources.HomeCenterAbout);
            try
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    DrawHomeCenterText(graphics);
                    DrawAboutText(graphics);
                    DrawVersionText(graphics);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                // Any drawing failure falls back to the splash picture with no text on it.
                bitmap = Resources.HomeCenterSplash;
            }
            // display
            this.BackgroundImage = bitmap;
        }

        private void DrawHomeCenterText(Graphics graphics)
        {
            // on the top
            string homeCenter = ProductConfigService.Instance.ResolveString(Resources.HomeCenter);
            // Drawn in white at bitmap pixel (186, 63) near the top of the picture.
            Font homeCenterFont = new Font("Arial", 23F, GraphicsUnit.Point);

            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255)))
            {
                graphics.DrawString(homeCenter, homeCenterFont, brush, 186, 63);
            }
        }

        private void DrawVersionText(Graphics graphics)
        {
            // version
            StringBuilder versionText = new StringBuilder();
            versionText.AppendLine(ProductConfigService.Instance.ResolveString(Resources.ProductName));
            Assembly assembly = typeof(SplashForm).Assembly;
            string version;
            if (null != assembly.Location)
            {
                // The version comes from the file version resource of the assembly that holds
                // SplashForm, not of this assembly.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                version = info.ProductVersion;
            }
            else
            {
                version = "5.0.0.0"; // just for debug
            }
            // The product name line comes first and the formatted version second, giving a
            // two-line block.
            versionText.AppendFormat(Resources.HomeCenterVersionFormat, version);
            string versionString = versionText.ToString();

            Font versionFont = new Font("Arial", 10.67F, GraphicsUnit.Pixel);
            SizeF textSize = graphics.MeasureString(versionString, versionFont);

            // bottom-right corner
            PointF rightBottom = new PointF(535, 292);
            // Anchors the measured block's bottom-right corner at (535, 292); a block measuring
            // 120 by 30 starts at (415, 262).
            PointF textStart = new PointF(rightBottom.X - textSize.Width, rightBottom.Y - textSize.Height);
            RectangleF versionRect = new RectangleF(textStart, textSize);

            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(198, 196, 196)))
            {
                // Centering inside a rectangle exactly as wide as the text centres the two lines
                // against each other while the block still ends at x = 535.
                StringFormat format = new StringFormat
                {
                    Alignment = StringAlignment.Center
                };
                graphics.DrawString(versionString, versionFont, brush, versionRect, format);
            }
        }

        private void DrawAboutText(Graphics graphics)
        {
            string aboutText = GetAboutText();
            // Every {ProductName} placeholder in the loaded text becomes the resolved product
            // name.
            aboutText = aboutText.Replace(ProductNameKey, ProductConfigService.Instance.ResolveString(Resources.ProductName));
            Font dataFont = new Font("Arial", 12F, GraphicsUnit.Pixel);

            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(198, 196, 196)))
            {
                // Drawn from a point, not a rectangle, so there is no wrapping; lines break only
                // at newlines in the text.
                graphics.DrawString(aboutText, dataFont, brush, 55, 120);
            }
        }

        /// <summary>
        /// Gets the about text.
        /// </summary>
        private string GetAboutText()
        {
            string aboutText = string.Empty;
            try
            {
                CultureInfo currentCultrue = System.Globalization.CultureInfo.CurrentUICulture;

                StreamReader streamReader = null;
                const string AboutFormatName = "About.{0}.txt";

                string dataDir = System.IO.Path.Combine(Application.StartupPath, @"Data");
                string aboutFormatPath = System.IO.Path.Combine(dataDir, AboutFormatName);

                try
                {
                    // The {0} in the path takes the full culture name first, so de-DE looks for
                    // Data\About.de-DE.txt.
                    string aboutFileName = string.Format(aboutFormatPath, currentCultrue.Name);
                    if (!File.Exists(aboutFileName))
                    {
                        // Second try uses the two-letter language, such as Data\About.de.txt.
                        aboutFileName = string.Format(aboutFormatPath, currentCultrue.TwoLetterISOLanguageName);

                        // A neutral culture's parent is the invariant culture, so the third try by
                        // parent name is made only when the parent is a real culture.
                        if (!File.Exists(aboutFileName) && currentCultrue.Parent != CultureInfo.InvariantCulture)
                        {
                            aboutFileName = string.Format(aboutFormatPath, currentCultrue.Parent.Name);
                        }
                        if (!File.Exists(aboutFileName))
                        {
                            aboutText = Resources.DefaultAboutText;
                        }
                    }
                    // Empty text here means one of the candidate files was found and is read.
                    if (aboutText.Length == 0)
                    {
                        // Read with Encoding.Default, so the file must be saved in the encoding
                        // that property gives on the running platform.
                        streamReader = new StreamReader(aboutFileName, System.Text.Encoding.Default);
                        aboutText = streamReader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    // A read failure yields empty text, so DrawAboutText draws nothing instead of
                    // failing.
                    aboutText = string.Empty;
                    LoggerManager.Write(ex, LogCategory.Error, this);
                }
                finally
                {
                    if (null != streamReader)
                    {
                        streamReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner block, such as building the data folder path.
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
            return aboutText;
        }

        /// <summary>
        /// Gets the main form.
        /// </summary>
        private static Control GetMainForm()
        {
            // Control.FromHandle returns null when the handle is not a WinForms control of this
            // process, so callers must allow a null main form.
            IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;
            return Control.FromHandle(handle);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public DialogResult ShowDialog()
        {
            // The as-cast gives null when the main window is not a Form, and CenterForm then
            // centers on the screen.
            Form owner = GetMainForm() as Form;
            CenterForm(owner);
            // Non-modal show; the modal wait happens on the mask form placed over this one.
            Show(owner);

            m_MaskForm.Location = Location;
            m_MaskForm.Size = this.Size;
            // DoEvent and wait for the DialogResult
            this.DialogResult = Window.ShowDialog(m_MaskForm, this);

            // Runs only after Window.ShowDialog returns, then focus goes back to the main window.
            Hide();
            ActiveMainForm();
            return DialogResult;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            // The owner handle is turned into a Control only for centering; a null or foreign
            // owner leaves it null and the form is screen-centred.
            Control owner1 = owner != null ? Control.FromHandle(owner.Handle) : null;
            CenterForm(owner1);
            Show(owner);

            m_MaskForm.Location = Location;
            m_MaskForm.Size = this.Size;
            // DoEvent and wait for the DialogResult
            this.DialogResult = Window.ShowDialog(m_MaskForm, this);

            Hide();
            ActiveMainForm();
            return DialogResult;
        }

        private void CenterForm(Control owner)
        {
            if (owner != null)
            {
                StartPosition = FormStartPosition.Manual;

                Rectangle rect = owner.Bounds;
                // Centres on the owner: owner bounds (100, 100, 800, 600) and a 540 by 300 form
                // give (230, 250).
                Point location = new Point
                {
                    X = rect.Left + (rect.Width - this.Width) / 2,
                    Y = rect.Top + (rect.Height - this.Height) / 2
                };
                Rectangle newRect = new Rectangle(location, this.Size);

                Control mainForm = GetMainForm();
                // The clamp uses the main form's screen, or the owner's when there is no main form.
                Screen screen = Screen.FromControl(mainForm ?? owner);
                Rectangle rectSceen = screen.WorkingArea;
                // Shifts the rectangle back inside the working area; a left edge at -50 on a
                // screen starting at 0 moves right by 50, a right edge past the screen moves left
                // by the overflow.
                newRect.X += Math.Max(rectSceen.Left - newRect.Left, 0) - Math.Max(newRect.Right - rectSceen.Right, 0);
                newRect.Y += Math.Max(rectSceen.Top - newRect.Top, 0) - Math.Max(newRect.Bottom - rectSceen.Bottom, 0);
                Location = newRect.Location;
            }
            else
            {
                // Without an owner the window system centres the form on the screen when it is
                // shown.
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Active the owner form
        /// </summary>
        private void ActiveMainForm()
        {
            Control mainForm = GetMainForm();
            if (null != mainForm)
            {
                // Gives focus back to the main window after the about dialog closes.
                Window.SetActive(mainForm.Handle);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The button's DialogResult is Cancel and the form's BackColor equals TransparentKey, both
        /// relied on by InitializeMaskForm.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // m_OKButton
            // 
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Normal;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = false;
            // 
            // AboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(200, 150, 100);
            this.Controls.Add(this.m_OKButton);
            this.Name = "AboutForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
