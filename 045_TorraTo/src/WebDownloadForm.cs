/*
 * A fixed, topmost dialog that shows download progress. UpdateProgress writes to two labels and a
 * progress bar, and OnPaintBackground paints a vertical grey gradient behind them. The
 * constructor's flag decides, through CreateParams, whether the window appears with its close
 * command disabled or is created as a zero-sized popup far off screen. In the hidden case the
 * window still exists and gets a handle, so callers can drive it the same way in both modes.
 */
using System;
using System.Windows.Forms;
using CommonControls.Forms;

using System.ComponentModel;
using System.Drawing;
using Inkjet.Localization;

namespace TorraTo
{
    [DesignerCategory("form")]
    public class WebDownloadForm : BlackFadeForm
    {
        #region ClassMembers
        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar1;
        private Label m_instructionLabel;
        private Label m_progressLabel;
        private PictureBox m_VerticalLine;
        private PictureBox m_NavigatePicture;
        private Label m_NavigateTextLabel;
        #endregion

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebDownloadForm));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.m_instructionLabel = new System.Windows.Forms.Label();
            this.m_progressLabel = new System.Windows.Forms.Label();
            this.m_VerticalLine = new System.Windows.Forms.PictureBox();
            this.m_NavigatePicture = new System.Windows.Forms.PictureBox();
            this.m_NavigateTextLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // m_instructionLabel
            // 
            this.m_instructionLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_instructionLabel, "m_instructionLabel");
            this.m_instructionLabel.Name = "m_instructionLabel";
            // 
            // m_progressLabel
            // 
            this.m_progressLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_progressLabel, "m_progressLabel");
            this.m_progressLabel.Name = "m_progressLabel";
            // 
            // m_VerticalLine
            // 
            this.m_VerticalLine.BackColor = System.Drawing.Color.Transparent;
            this.m_VerticalLine.Image = global::TorraTo.Properties.Resources.HeadVerticalLine;
            resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
            this.m_VerticalLine.Name = "m_VerticalLine";
            this.m_VerticalLine.TabStop = false;
            // 
            // m_NavigatePicture
            // 
            this.m_NavigatePicture.BackColor = System.Drawing.Color.Transparent;
            this.m_NavigatePicture.Image = global::TorraTo.Properties.Resources.Velneto;
            resources.ApplyResources(this.m_NavigatePicture, "m_NavigatePicture");
            this.m_NavigatePicture.Name = "m_NavigatePicture";
            this.m_NavigatePicture.TabStop = false;
            // 
            // m_NavigateTextLabel
            // 
            this.m_NavigateTextLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
            this.m_NavigateTextLabel.ForeColor = System.Drawing.Color.White;
            this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
            // 
            // WebDownloadForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.m_VerticalLine);
            this.Controls.Add(this.m_NavigatePicture);
            this.Controls.Add(this.m_NavigateTextLabel);
            this.Controls.Add(this.m_progressLabel);
            this.Controls.Add(this.m_instructionLabel);
            this.Controls.Add(this.progressBar1);
            this.EnableClose = false;
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebDownloadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NavigatePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private bool m_ShowForm = true;

        /// <summary>
        /// m_ShowForm is set before InitializeComponent and before any window handle exists.
        /// CreateParams reads it when the handle is created.
        /// </summary>
        public WebDownloadForm(bool showForm)
        {
            m_ShowForm = showForm;
            this.TopMost = true;
            InitializeComponent();
        }

        /// <summary>
        /// It will update the progress values
        /// </summary>
        /// <param name="message"></param>
        /// <param name="progress"></param>
        public void UpdateProgress(String message, int progress)
        {
            // The message must contain a '*'. The text before it goes to the instruction label and
            // the text after it goes to the progress label. For example, "Downloading*3 of 10"
            // shows "Downloading" and "3 of 10". Without a '*', lines[1] throws
            // IndexOutOfRangeException. Text after a second '*' is dropped. progress must lie
            // within the bar's Minimum..Maximum range, or the setter throws.
            String[] lines = message.Split('*');
            m_instructionLabel.Text = lines[0];
            m_progressLabel.Text = lines[1];
            this.progressBar1.Value = progress;
        }

        /// <summary>
        /// Win32 window style bits, combined with bitwise OR. Each composite member is an OR of the
        /// single-bit members.
        /// </summary>
        [FlagsAttribute]
        public enum WindowStyle : int
        {
            WS_OVERLAPPED = 0x00000000,
            /// <summary>
            /// 0x80000000 does not fit in a positive int, so unchecked stores it as a negative int
            /// with only the top bit set.
            /// </summary>
            WS_POPUP = unchecked((int)0x80000000),
            WS_CHILD = 0x40000000,
            WS_MINIMIZE = 0x20000000,
            WS_VISIBLE = 0x10000000,
            WS_DISABLED = 0x08000000,
            WS_CLIPSIBLINGS = 0x04000000,
            WS_CLIPCHILDREN = 0x02000000,
            WS_MAXIMIZE = 0x01000000,
            WS_CAPTION = 0x00C00000,
            WS_BORDER = 0x00800000,
            WS_DLGFRAME = 0x00400000,
            WS_VSCROLL = 0x00200000,
            WS_HSCROLL = 0x00100000,
            WS_SYSMENU = 0x00080000,
            WS_THICKFRAME = 0x00040000,
            WS_GROUP = 0x00020000,
            WS_TABSTOP = 0x00010000,
            WS_MINIMIZEBOX = 0x00020000,
            WS_MAXIMIZEBOX = 0x00010000,
            WS_TILED = WS_OVERLAPPED,
            WS_ICONIC = WS_MINIMIZE,
            WS_SIZEBOX = WS_THICKFRAME,
            /// <summary>
            /// C# allows an enum member to refer to a member declared later, as it does here.
            /// </summary>
            WS_TILEDWINDOW = WS_OVERLAPPEDWINDOW,
            /// <summary>
            /// Evaluates to 0x00CF0000.
            /// </summary>
            WS_OVERLAPPEDWINDOW = (WS_OVERLAPPED |
                                  WS_CAPTION |
                                  WS_SYSMENU |
                                  WS_THICKFRAME |
                                  WS_MINIMIZEBOX |
                                  WS_MAXIMIZEBOX),

            /// <summary>
            /// Evaluates to 0x80880000.
            /// </summary>
            WS_POPUPWINDOW = (WS_POPUP |
                    WS_BORDER |
                    WS_SYSMENU),

            WS_CHILDWINDOW = (WS_CHILD)

        }

        /// <summary>
        /// Win32 class style that disables the Close item of the window menu.
        /// </summary>
        const int CS_NOCLOSE = 0x200;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Visible mode only adds CS_NOCLOSE to the class style. Hidden mode rebuilds the
                // style as a plain popup and shrinks the window to 0 by 0 at (-50000, -50000), so
                // nothing reaches the screen.
                if (m_ShowForm)
                {
                    cp.ClassStyle = cp.ClassStyle | CS_NOCLOSE; 
                }
                else
                {
                    cp.Style &= ~(int)WindowStyle.WS_CLIPCHILDREN;
                    // Clearing WS_OVERLAPPEDWINDOW removes the caption, system menu, thick frame
                    // and minimize/maximize box bits together, before the popup bits are added.
                    cp.Style &= ~(int)WindowStyle.WS_OVERLAPPEDWINDOW;
                    cp.Style |= (int)WindowStyle.WS_POPUPWINDOW;

                    cp.Width = 0;
                    cp.Height = 0;
                    cp.X = -50000;
                    cp.Y = -50000;    
                }
                
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // The rectangle starts at the origin and uses the form's Width and Height.
            Rectangle formRectangle = new Rectangle(0, 0, Width, Height);

            // draw the background image gradient...
            Color colorTop = System.Drawing.Color.FromArgb(104, 104, 102);
            Color colorBottom = System.Drawing.Color.FromArgb(26, 26, 26);
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(formRectangle, colorTop, colorBottom, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            // The blend factor goes from 0 at the top to 1 at 28% of the height, then stays at 1.
            // The top color therefore fades to the bottom color over that first part, and the rest
            // is solid bottom color. On a 400-pixel-high form the fade ends near 112 pixels.
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();
            blend.Factors = new float[] { 0.0f, 1.0f, 1.0f };
            blend.Positions = new float[] { 0.0f, 0.28f, 1.0f };
            brush.Blend = blend;

            graphics.FillRectangle(brush, formRectangle);
        }
    }

}
