using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommonControls.ProgressBar
{
    /// <summary>
    /// A skinned progress bar. <see cref="BarType.Progress"/> fills up to <see cref="Value"/>;
    /// <see cref="BarType.Marquee"/> runs the <see cref="Marquee"/> animation. Each of the three
    /// layers (background, foreground, overlay) is drawn tiled or stretched, keeping its leading
    /// and trailing ends at their own size.
    /// </summary>
    [ToolboxItem(true)]
    public class CustomProgressBar : Control
    {
        #region Fields

        private static readonly Color ForegroundTopColor = Color.FromArgb(230, 230, 230);
        private static readonly Color ForegroundBottomColor = Color.FromArgb(150, 150, 150);
        /// <summary>
        /// One tile period is TileWidth + TileGap = 10 px. Tile offsets are taken modulo this.
        /// </summary>
        private const int TileWidth = 8;
        private const int TileGap = 2;
        private const int MarqueeStep = 3;

        private readonly Timer m_MarqueeTimer = new Timer();
        private BarType m_Type = BarType.Progress;
        private MarqueeStyle m_Marquee = MarqueeStyle.TileWrap;
        private int m_MarqueeWidth = 10;
        private int m_MarqueePosition;
        private int m_MarqueeDirection = 1;
        private int m_Minimum;
        private int m_Maximum = 100;
        private int m_Value;

        #endregion

        #region ctor

        public CustomProgressBar()
        {
            // ResizeRedraw repaints on every size change, which the width-based layout needs. The
            // double-buffer styles avoid flicker from the timer-driven repaints.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor, true);
            // Never takes focus.
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.FromArgb(26, 26, 26);
            Size = new Size(200, 16);
            // 30 ms ticks of MarqueeStep (3 px) move the marquee about 100 px per second.
            m_MarqueeTimer.Interval = 30;
            m_MarqueeTimer.Tick += MarqueeTimer_Tick;
        }

        #endregion

        #region Properties

        [DefaultValue(BarType.Progress)]
        public BarType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Changing the type restarts the animation at the left edge, moving right.
                m_MarqueePosition = 0;
                m_MarqueeDirection = 1;
                UpdateTimer();
                Invalidate();
            }
        }

        [DefaultValue(MarqueeStyle.TileWrap)]
        public MarqueeStyle Marquee
        {
            get { return m_Marquee; }
            set
            {
                m_Marquee = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the width of the moving block of a marquee, in pixels.
        /// </summary>
        [DefaultValue(10)]
        public int MarqueeWidth
        {
            get { return m_MarqueeWidth; }
            set
            {
                // At least 1 px, so the block and the Wave travel never collapse to zero.
                m_MarqueeWidth = Math.Max(1, value);
                Invalidate();
            }
        }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return m_Minimum; }
            set
            {
                // Raising Minimum above Maximum pulls Maximum and Value up with it. For example,
                // with 0..100 and Value 20, Minimum = 150 gives 150..150 and Value 150.
                m_Minimum = value;
                if (m_Maximum < value)
                {
                    m_Maximum = value;
                }
                m_Value = Math.Max(m_Value, value);
                Invalidate();
            }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                // This mirrors Minimum: lowering Maximum below Minimum pulls Minimum and Value
                // down.
                m_Maximum = value;
                if (m_Minimum > value)
                {
                    m_Minimum = value;
                }
                m_Value = Math.Min(m_Value, value);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the progress, kept within Minimum and Maximum.
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return m_Value; }
            set
            {
                // Clamped first, so out-of-range assignments never throw. A repaint only happens
                // on a real change.
                value = Math.Max(m_Minimum, Math.Min(value, m_Maximum));
                if (m_Value != value)
                {
                    m_Value = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// These appearance properties do not invalidate. A change shows on the next repaint.
        /// </summary>
        [DefaultValue(DrawMethod.Tile)]
        public DrawMethod BackgroundDrawMethod { get; set; }

        [DefaultValue(0)]
        public int BackgroundLeadingSize { get; set; }

        [DefaultValue(0)]
        public int BackgroundTrailingSize { get; set; }

        [DefaultValue(DrawMethod.Tile)]
        public DrawMethod ForegroundDrawMethod { get; set; }

        [DefaultValue(0)]
        public int ForegroundLeadingSize { get; set; }

        [DefaultValue(0)]
        public int ForegroundTrailingSize { get; set; }

        [DefaultValue(DrawMethod.Tile)]
        public DrawMethod OverlayDrawMethod { get; set; }

        [DefaultValue(0)]
        public int OverlayLeadingSize { get; set; }

        [DefaultValue(0)]
        public int OverlayTrailingSize { get; set; }

        #endregion

        #region Overrides

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The timer runs only while Type is Marquee, the control is visible and its handle
            // exists. Both this and OnHandleCreated re-evaluate that.
            UpdateTimer();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateTimer();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            Rectangle bounds = ClientRectangle;
            // Nothing is painted for an empty client area. A gradient brush cannot be built on a
            // zero-sized rectangle.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            DrawBackground(graphics, bounds);

            Rectangle filled;
            if (m_Type == BarType.Marquee)
            {
                filled = GetMarqueeRectangle(bounds);
            }
            else
            {
                int range = m_Maximum - m_Minimum;
                // The product is computed in long so large ranges cannot overflow. For example,
                // width 200, range 0..100 and Value 25 give 50 px. A zero range fills nothing.
                int width = range == 0 ? 0 : (int)((long)bounds.Width * (m_Value - m_Minimum) / range);
                filled = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
            }

            // TileWrap ignores the fill rectangle and ForegroundDrawMethod. Tiles cover the whole
            // bar, shifted by position mod 10.
            if (m_Type == BarType.Marquee && m_Marquee == MarqueeStyle.TileWrap)
            {
                // Tiles scroll through the whole bar, wrapping at the end.
                DrawLayer(graphics, bounds, DrawMethod.Tile, 0, 0, m_MarqueePosition % (TileWidth + TileGap));
            }
            else
            {
                DrawLayer(graphics, filled, ForegroundDrawMethod, ForegroundLeadingSize, ForegroundTrailingSize, 0);
            }
            // The gloss covers the same area the foreground was drawn in.
            DrawOverlay(graphics, m_Type == BarType.Marquee && m_Marquee == MarqueeStyle.TileWrap ? bounds : filled);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer's Tick handler refers to this control, so the timer is disposed with
                // it.
                m_MarqueeTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        private void UpdateTimer()
        {
            m_MarqueeTimer.Enabled = m_Type == BarType.Marquee && Visible && IsHandleCreated;
        }

        private void MarqueeTimer_Tick(object sender, EventArgs e)
        {
            // In Wave mode the block stays inside the bar, so it travels Width minus its width.
            // Width 200 with a 10 px block gives 190. At least 1 keeps the bounds valid on a tiny
            // control.
            int travel = Math.Max(1, Width - (m_Marquee == MarqueeStyle.Wave ? m_MarqueeWidth : 0));
            m_MarqueePosition += MarqueeStep * m_MarqueeDirection;
            if (m_Marquee == MarqueeStyle.Wave)
            {
                // The block runs to one end and turns back.
                if (m_MarqueePosition >= travel || m_MarqueePosition <= 0)
                {
                    // Overshoot is clamped to 0..travel before reversing, so the position never
                    // leaves that range.
                    m_MarqueePosition = Math.Max(0, Math.Min(m_MarqueePosition, travel));
                    m_MarqueeDirection = -m_MarqueeDirection;
                }
            }
            else if (m_MarqueePosition > travel + m_MarqueeWidth)
            {
                m_MarqueePosition = 0;
            }
            Invalidate();
        }

        private Rectangle GetMarqueeRectangle(Rectangle bounds)
        {
            // Outside Wave mode the block starts off the left edge and slides in. Intersect trims
            // it to the bar, which can leave it empty.
            int left = m_Marquee == MarqueeStyle.Wave ? m_MarqueePosition : m_MarqueePosition - m_MarqueeWidth;
            Rectangle block = new Rectangle(bounds.Left + left, bounds.Top, m_MarqueeWidth, bounds.Height);
            block.Intersect(bounds);
            return block;
        }

        private void DrawBackground(Graphics graphics, Rectangle bounds)
        {
            if (BackgroundImage == null)
            {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, bounds);
                }
                return;
            }
            DrawImage(graphics, BackgroundImage, bounds, BackgroundDrawMethod, BackgroundLeadingSize, BackgroundTrailingSize);
        }

        /// <summary>
        /// Fills the rectangle with the foreground shade, as one stretched bar or as tiles; the
        /// leading and trailing sizes are left at the ends as plain stretched caps.
        /// </summary>
        private void DrawLayer(Graphics graphics, Rectangle rectangle, DrawMethod method, int leading, int trailing, int offset)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return;
            }
            // The brush area is one pixel taller than the fill, so the gradient's wrap at its edge
            // falls outside the painted rows.
            using (LinearGradientBrush brush = new LinearGradientBrush(
                       new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height + 1),
                       ForegroundTopColor, ForegroundBottomColor, LinearGradientMode.Vertical))
            {
                if (method == DrawMethod.Stretch)
                {
                    graphics.FillRectangle(brush, rectangle);
                    return;
                }
                // Inner is the part between the end caps, where tiles go.
                Rectangle inner = Rectangle.FromLTRB(rectangle.Left + leading, rectangle.Top,
                                                     rectangle.Right - trailing, rectangle.Bottom);
                if (leading > 0)
                {
                    graphics.FillRectangle(brush, rectangle.Left, rectangle.Top, Math.Min(leading, rectangle.Width), rectangle.Height);
                }
                if (trailing > 0 && inner.Right > rectangle.Left)
                {
                    graphics.FillRectangle(brush, inner.Right, rectangle.Top, Math.Min(trailing, rectangle.Width), rectangle.Height);
                }
                // The clip is saved and restored so the later overlay is not confined to inner.
                Region clip = graphics.Clip;
                graphics.SetClip(inner, CombineMode.Intersect);
                // Tiles start one period left of inner, shifted by offset (0 to 9). A partly
                // visible tile therefore enters at the left as offset grows, and the clip trims
                // it.
                for (int x = inner.Left - (TileWidth + TileGap) + offset; x < inner.Right; x += TileWidth + TileGap)
                {
                    graphics.FillRectangle(brush, x, inner.Top, TileWidth, inner.Height);
                }
                graphics.Clip = clip;
            }
        }

        /// <summary>
        /// Lays a gloss over the upper half of the filled part, inset by the overlay's end sizes.
        /// </summary>
        private void DrawOverlay(Graphics graphics, Rectangle filled)
        {
            // The gloss takes the upper half of the height, rounded down: 16 px gives 8 rows.
            Rectangle gloss = Rectangle.FromLTRB(filled.Left + OverlayLeadingSize, filled.Top,
                                                 filled.Right - OverlayTrailingSize, filled.Top + filled.Height / 2);
            if (gloss.Width <= 0 || gloss.Height <= 0)
            {
                return;
            }
            using (Brush brush = new SolidBrush(Color.FromArgb(60, Color.White)))
            {
                graphics.FillRectangle(brush, gloss);
            }
        }

        private static void DrawImage(Graphics graphics, Image image, Rectangle bounds, DrawMethod method, int leading, int trailing)
        {
            // Each end is limited by the image width, and trailing gets only what leading leaves.
            // For example, with a 20 px image, leading 8 and trailing 15 give a 12 px trailing
            // cap.
            int imageLeading = Math.Min(leading, image.Width);
            int imageTrailing = Math.Min(trailing, image.Width - imageLeading);
            if (imageLeading > 0)
            {
                graphics.DrawImage(image, new Rectangle(bounds.Left, bounds.Top, imageLeading, bounds.Height),
                                   new Rectangle(0, 0, imageLeading, image.Height), GraphicsUnit.Pixel);
            }
            if (imageTrailing > 0)
            {
                graphics.DrawImage(image, new Rectangle(bounds.Right - imageTrailing, bounds.Top, imageTrailing, bounds.Height),
                                   new Rectangle(image.Width - imageTrailing, 0, imageTrailing, image.Height), GraphicsUnit.Pixel);
            }
            // The middle slice is at least 1 px wide, so the tiling loop always advances even when
            // the ends use the whole image.
            Rectangle source = new Rectangle(imageLeading, 0, Math.Max(1, image.Width - imageLeading - imageTrailing), image.Height);
            Rectangle target = Rectangle.FromLTRB(bounds.Left + imageLeading, bounds.Top, bounds.Right - imageTrailing, bounds.Bottom);
            // When the bounds are narrower than both caps, the middle is skipped and the caps may
            // overlap.
            if (target.Width <= 0)
            {
                return;
            }
            if (method == DrawMethod.Stretch)
            {
                graphics.DrawImage(image, target, source, GraphicsUnit.Pixel);
                return;
            }
            for (int x = target.Left; x < target.Right; x += source.Width)
            {
                // The last tile is cut to the remaining width, taking only the left part of the
                // source slice.
                int width = Math.Min(source.Width, target.Right - x);
                graphics.DrawImage(image, new Rectangle(x, target.Top, width, target.Height),
                                   new Rectangle(source.Left, 0, width, image.Height), GraphicsUnit.Pixel);
            }
        }

        #endregion
    }
}
