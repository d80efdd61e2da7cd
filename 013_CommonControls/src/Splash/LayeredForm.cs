using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Splash
{
    /// <summary>
    /// Form implementing per pixel alpha blended windows (with shadow)
    /// </summary>
    public class LayeredForm : Form
    {
        /// <summary>
        /// The form never disposes this bitmap, so the caller keeps ownership of it.
        /// </summary>
        private Bitmap m_BackgroundImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayeredForm"/> class.
        /// </summary>
        public LayeredForm() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayeredForm"/> class with specified background image.
        /// </summary>
        /// <param name="backgroundImage">Image to use for creating form skin</param>
        public LayeredForm(Bitmap backgroundImage)
        {
            InitializeComponent();

            BackgroundImage = backgroundImage;

            if (backgroundImage != null)
            {
                Size = backgroundImage.Size;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // LayeredForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 262);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LayeredForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }

        /// <summary>
        /// Gets the creation parameters; adds the layered window style outside of design mode.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // A layered window shows nothing until UpdateLayeredWindow supplies its content,
                // so the designer surface keeps an ordinary window.
                if (!DesignMode)
                {
                    // WS_EX_LAYERED
                    createParams.ExStyle |= 0x80000;
                }
                return createParams;
            }
        }

        /// <summary>
        /// Gets or sets the background image for the form.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return m_BackgroundImage;
            }

            set
            {
                // if trying to set same image - do nothing
                if (m_BackgroundImage == value)
                {
                    // A same-reference assignment returns here, so pixel changes to the current
                    // bitmap appear only when it is pushed again, such as on a visibility change.
                    return;
                }

                m_BackgroundImage = value;

                if (m_BackgroundImage != null)
                {
                    // resize form to image size
                    Size = m_BackgroundImage.Size;
                }

                // Before the handle exists there is no window to update. OnVisibleChanged pushes
                // the image once the form is shown.
                if (Created)
                {
                    SelectBitmap(m_BackgroundImage);
                }
            }
        }

        /// <summary>
        /// Indicates if allow dragging form with mouse through whole form area or not
        /// </summary>
        public bool SupportMoving { get; set; }

        /// <summary>
        /// Overidden WndProc function
        /// </summary>
        /// <param name="message">Represents a Windows message</param>
        protected override void WndProc(ref Message message)
        {
            // allows moving form with no caption bar (WM_NCHITTEST answered with HTCAPTION)
            if ( ( message.Msg == 0x84 ) && SupportMoving )
            {
                // Returning HTCAPTION (2) makes Windows treat every point as the title bar, so a
                // drag anywhere moves the window. The base handler is skipped for this message.
                message.Result = new IntPtr(2);
            }
            else
            {
                base.WndProc(ref message);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged( EventArgs e )
        {
            base.OnVisibleChanged( e );
            SelectBitmap( BackgroundImage );
        }

        /// <summary>
        /// Graphical part of Layered Form
        /// </summary>
        /// <param name="bitmap">Source image</param>
        private void SelectBitmap(Bitmap bitmap)
        {
            // if image is null, then return
            if ( bitmap == null ) return;

            // first get the device context
            IntPtr zero = IntPtr.Zero;
            IntPtr screenDC = Win32Api.GetDC(zero);
            // create device context from current screen
            IntPtr mem = Win32Api.CreateCompatibleDC(screenDC);
            // set temp values to null
            IntPtr hBitmap = IntPtr.Zero;
            // Holds the DC's original bitmap so it can be selected back in before cleanup.
            IntPtr tmp = IntPtr.Zero;

            try
            {
                // get handle to bitmap
                hBitmap = bitmap.GetHbitmap(Color.FromArgb( 0 ) );
                // select and put bitmap into the temp. create device context from the current screen
                tmp = Win32Api.SelectObject(mem, hBitmap );

                // calculate windows sizes
                var utlBitmapSize  = new Win32Api.Size(bitmap.Width, bitmap.Height );
                var utlBitmapPos   = new Win32Api.Point(0, 0 );
                // Passing the current Left and Top keeps the window in place, while the size
                // argument resizes it to the bitmap.
                var utlWindowsPos  = new Win32Api.Point(Left, Top );
                // A constant alpha of 255 leaves the per-pixel alpha unscaled, so the transparency
                // comes entirely from the image.
                var blend          = new Win32Api.BLENDFUNCTION
                {
                    // AC_SRC_OVER
                    BlendOp = 0,
                    BlendFlags = 0,
                    SourceConstantAlpha = 255,
                    // AC_SRC_ALPHA
                    AlphaFormat = 1
                };
                // update the layered window (ULW_ALPHA)
                Win32Api.UpdateLayeredWindow(
                    Handle, screenDC, ref utlWindowsPos, ref utlBitmapSize, mem, ref utlBitmapPos, 0, ref blend, 2 );
            }
            finally
            {
                // release desktop DC
                Win32Api.ReleaseDC( IntPtr.Zero, screenDC );
                // delete a handle
                if ( hBitmap != IntPtr.Zero )
                {
                    // A GDI bitmap still selected into a DC should not be deleted, so the original
                    // object is put back first.
                    Win32Api.SelectObject( mem, tmp );
                    Win32Api.DeleteObject( hBitmap );
                }

                Win32Api.DeleteDC( mem );
            }
        }
    }
}
