namespace Inkjet.VideoPrinting.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// "Popup" class.
    /// </summary>
    public class Popup : Form
    {
        /// <summary>
        /// Width value.
        /// </summary>
        public const int W = 400;

        /// <summary>
        /// Height value.
        /// </summary>
        public const int H = 300;

        /// <summary>
        /// Thumbnail bitmap.
        /// </summary>
        private Bitmap _thumbnail;

        /// <summary>
        /// Timer value.
        /// </summary>
        private readonly Timer _timer = new Timer();

        /// <summary>
        /// Initializes a new instance of the <see cref="Popup"/> class.
        /// </summary>
        public Popup()
        {
            // A tool window style is used until load, where the border is removed.
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // Manual placement lets the caller set Location before showing the popup.
            StartPosition = FormStartPosition.Manual;

            Width = W;
            Height = H;

            // Every 10 ms the height grows by 20, so the popup opens from 0 to 300 in 15 ticks,
            // about 150 ms at best.
            _timer.Interval = 10;
            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// Gets or sets Thumbnail bitmap.
        /// </summary>
        public Bitmap Thumbnail
        {
            get
            {
                return _thumbnail;
            }

            set
            {
                _thumbnail = value;
                // Repaints at once through a fresh Graphics so the new thumbnail shows without
                // waiting for a paint message.
                InvokePaintBackground(this, new PaintEventArgs(CreateGraphics(), ClientRectangle));
            }
        }

        /// <summary>
        /// Overrides the OnLoad method.
        /// </summary>
        /// <param name="e">Arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Removing the border here keeps the chosen client size from being changed by the
            // frame.
            FormBorderStyle = FormBorderStyle.None;

            if (Visible)
            {
                // Starts collapsed so the timer can slide it open.
                Height = 0;
                _timer.Start();
            }
        }

        /// <summary>
        /// Overrides the OnVisibleChanged method.
        /// </summary>
        /// <param name="e">Arguments.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                // Each time the popup is shown again it collapses and replays the slide.
                Height = 0;
                _timer.Start();
            }
        }

        /// <summary>
        /// Overrides the OnPaintBackground method.
        /// </summary>
        /// <param name="e">Arguments.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // The thumbnail is drawn into a freshly loaded background image, and that image is
            // handed to the layered window rather than painted through e.Graphics.
            Bitmap bmp = WinFormUtil.GetEmbeddedImageResource("Inkjet.VideoPrinting.Resources.Popup.png");
            Bitmap thumbnail_Bk = Thumbnail;
            if (thumbnail_Bk != null)
            {
                Graphics g = Graphics.FromImage(bmp);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                float x, y, width, height;

                float imgWidth = thumbnail_Bk.Width;
                float imgHeight = thumbnail_Bk.Height;
                // A thumbnail with zero height would make the ratio infinite or NaN.
                float ratio = imgWidth / imgHeight;

                ////Highly likely the original video is 16:9 format(Wide screen:1.77)
                ////The 1.65f critical value is acceptable.
                if (imgWidth <= 330f && 
                    imgHeight <= 200f)
                {
                    // Small images keep their size; the fit box starts at (36, 33) and is 330 by
                    // 200.
                    x = 36f + (330f - imgWidth) / 2;
                    y = 33f + (200f - imgHeight) / 2;
                    width = imgWidth;
                    height = imgHeight;
                }
                else if (ratio >= 1.65f)
                {
                    width = 330f;
                    // Wide images fill the box width and are centred vertically; for example, a
                    // 1.77 ratio gives a height of about 186 and a top of about 40.
                    height = 330f / ratio;

                    x = 36f;
                    y = 33f + 
                        (200f - height) / 2;
                }
                else
                {
                    height = 200f;
                    // Narrow images fill the box height and are centred horizontally; for example,
                    // a 4:3 ratio gives a width of about 267 and a left of about 68.
                    width = 200f * ratio;

                    x = 36f + 
                        (330f - width) / 2;
                    y = 33f;
                }

                g.DrawImage(thumbnail_Bk, x, y, width, height);
            }

            // A layered window shows only what is pushed this way, so the whole composite must be
            // set on every repaint.
            DwmInterop.SetBackground(this, bmp);
        }

        /// <summary>
        /// Overrides the CreateParams method.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                /* See:
                http://msdn.microsoft.com/en-us/library/system.windows.forms.createparams(v=vs.110).aspx
                 */

                CreateParams p = base.CreateParams;

                // WS_EX_LAYERED makes the window layered, which the background push relies on.
                p.ExStyle |= 0x00080000; // WS_EX_LAYERED

                return p;
            }
        }

        /// <summary>
        /// Overrides the OnMouseMove method.
        /// </summary>
        /// <param name="e">Arguments.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Lets the borderless popup be dragged, since it has no title bar.
            DwmInterop.EnableFormMove(this);
        }

        /// <summary>
        /// Overrides the Dispose method.
        /// </summary>
        /// <param name="disposing">Called by a user or a garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            // The timer is disposed after the form so that no pending tick keeps the window alive.
            base.Dispose(disposing);

            if (disposing)
            {
                _timer.Dispose();
            }
        }

        /// <summary>
        /// Timer tick.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // The last step can go past H, for example to 300 or more, and Height stays wherever
            // it lands when the timer stops.
            Height += 20;
            if (Height >= H)
            {
                _timer.Stop();
            }
        }
    }
}
