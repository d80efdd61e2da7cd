/*
 * Extends the WinForms SplitContainer with painted backgrounds: each panel and the splitter are
 * filled solid or with a gradient taken from a RegionColorStyle, and a shadow strip is drawn next
 * to the splitter. The constructor makes both panels transparent so the container's
 * OnPaintBackground fills show through. It then creates the three styles in InitializeStyles and
 * hooks SplitterMoved. Resizing and splitter moves both invalidate the control and update it at
 * once, so the painted splitter keeps up with the new panel bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommonControls.Splitter
{
    public partial class SplitContainer : System.Windows.Forms.SplitContainer
    {
        /// <summary>
        /// Defaults to 1 pixel; the setter keeps it in the range 0 to SplitterWidth - 1, so part of
        /// the splitter always stays visible.
        /// </summary>
        private int m_SpliterShadowWidth = 1;
        [Category("Appearance")]
        [Description("The width of the splitter shadow.")]
        public int SpliterShadowWidth
        {
            get
            {
                return m_SpliterShadowWidth;
            }

            set
            {
                // Out-of-range values are dropped silently; with a SplitterWidth of 4, values 0 to
                // 3 are accepted and 4 is rejected.
                if (value >= 0 && value < SplitterWidth)
                {
                    m_SpliterShadowWidth = value;
                }
            }
        }

        /// <summary>
        /// This color is used only by the horizontal-orientation branch of OnPaintBackground.
        /// </summary>
        private Color m_SplitterShadowColor = Color.Gray;
        [Category("Appearance")]
        [Description("The color of the splitter shadow.")]
        public Color SplitterShadowColor
        {
            get
            {
                return m_SplitterShadowColor;
            }

            set
            {
                this.m_SplitterShadowColor = value;
            }
        }

        public SplitContainer()
        {
            InitializeComponent();

            // BackColor is set before InitializeStyles, which copies this.BackColor into both
            // panel styles, so the panels start out white.
            base.BackColor = Color.White;
            base.DoubleBuffered = true;
            // Transparent panels let the fills painted by the container's OnPaintBackground show
            // through.
            this.Panel1.BackColor = Color.Transparent;
            this.Panel2.BackColor = Color.Transparent;

            this.SplitterMoved += new SplitterEventHandler(SplitContainer_SplitterMoved);

            this.InitializeStyles();
        }

        /// <summary>
        /// The property has no setter; the style object is edited in place, and Content visibility
        /// lets the designer serialize its members.
        /// </summary>
        [Category("Appearance")]
        [Description("Background color style of panel1.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RegionColorStyle Panel1BackgroundStyle
        {
            get
            {
                return this.m_Panel1BackgroundStyle;
            }
        }

        [Category("Appearance")]
        [Description("Background color style of panel2.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RegionColorStyle Panel2BackgroundStyle
        {
            get
            {
                return m_Panel2BackgroundStyle;
            }
        }

        [Category("Appearance")]
        [Description("Color style of the splitter")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RegionColorStyle SplitterColorStyle
        {
            get
            {
                return m_SplitterColorStyle;
            }

            set
            {
                m_SplitterColorStyle = value;
            }
        }

        private RegionColorStyle m_Panel1BackgroundStyle;
        private RegionColorStyle m_Panel2BackgroundStyle;
        private RegionColorStyle m_SplitterColorStyle;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            // The panels are filled at their own bounds, and the splitter rectangle below is
            // derived from the panel edges.
            this.DrawGradientRectangle(graphics, Panel1.Bounds, this.m_Panel1BackgroundStyle);
            this.DrawGradientRectangle(graphics, Panel2.Bounds, this.m_Panel2BackgroundStyle);
            Rectangle splitterBounds, shawdowBounds;
            if (Orientation == Orientation.Horizontal)
            {
                // For example, with Panel1.Bottom 100, SplitterWidth 4, shadow width 1 and
                // Panel2.Top 104, the splitter fill is rows 101 to 103 and the shadow is row 103,
                // painted over the splitter's last row.
                splitterBounds = new Rectangle(0, Panel1.Bottom + 1, this.Width, this.SplitterWidth - this.SpliterShadowWidth);
                shawdowBounds = new Rectangle(0, Panel2.Top - this.SpliterShadowWidth, this.Width, this.SpliterShadowWidth);
            }
            else
            {
                // In vertical orientation the same layout is applied along x instead of y.
                splitterBounds = new Rectangle(Panel1.Right + 1, 0, this.SplitterWidth - this.SpliterShadowWidth, this.Height);
                shawdowBounds = new Rectangle(Panel2.Left - this.SpliterShadowWidth, 0, this.SpliterShadowWidth, this.Height);
            }
            this.DrawGradientRectangle(graphics, splitterBounds, this.m_SplitterColorStyle);
            // The shadow strip is filled only when the orientation is horizontal.
            if (Orientation == Orientation.Horizontal)
            {
                // The shadow fill brush is taken from a Pen in the shadow color, and both are
                // disposed after the fill.
                using (var gg = new Pen(m_SplitterShadowColor))
                using (var shadowBrush = gg.Brush)
                {
                    graphics.FillRectangle(shadowBrush, shawdowBounds);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Invalidate followed by Update repaints at once, so the fills are recomputed from the
            // new bounds without waiting for the message queue.
            base.OnResize(e);
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// A splitter move triggers the same immediate repaint, because the panel bounds the
        /// background depends on have changed.
        /// </summary>
        private void SplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            this.Invalidate();
            this.Update();
        }

        private void InitializeStyles()
        {
            // Each style keeps a reference to this control; the panel styles start solid, with
            // both colors equal to BackColor.
            this.m_Panel1BackgroundStyle = new RegionColorStyle(this);
            this.m_Panel1BackgroundStyle.IsGradient = false;
            this.m_Panel1BackgroundStyle.Color1 = this.BackColor;
            this.m_Panel1BackgroundStyle.Color2 = this.BackColor;
            this.m_Panel1BackgroundStyle.GradientAngle = 0.0f;

            this.m_Panel2BackgroundStyle = new RegionColorStyle(this);
            this.m_Panel2BackgroundStyle.IsGradient = false;
            this.m_Panel2BackgroundStyle.Color1 = this.BackColor;
            this.m_Panel2BackgroundStyle.Color2 = this.BackColor;
            this.m_Panel2BackgroundStyle.GradientAngle = 0.0f;

            // The splitter starts as solid SteelBlue.
            this.m_SplitterColorStyle = new RegionColorStyle(this);
            this.m_SplitterColorStyle.IsGradient = false;
            this.m_SplitterColorStyle.Color1 = Color.SteelBlue;
            this.m_SplitterColorStyle.Color2 = Color.SteelBlue;
            this.m_SplitterColorStyle.GradientAngle = 0.0f;
        }

        /// <summary>
        /// When IsGradient is set, the rectangle gets a linear gradient from Color1 to Color2 at
        /// GradientAngle; otherwise it is filled with Color1 alone, and Color2 is ignored.
        /// </summary>
        private void DrawGradientRectangle(Graphics graphics, Rectangle rect, RegionColorStyle colorStyle)
        {
            Brush backBrush;
            if (colorStyle.IsGradient)
            {
                backBrush = new LinearGradientBrush(rect, colorStyle.Color1, colorStyle.Color2, colorStyle.GradientAngle);
            }
            else
            {
                backBrush = new SolidBrush(colorStyle.Color1);
            }
            // The using block disposes whichever brush was chosen once the fill is done.
            using (backBrush)
            {
                graphics.FillRectangle(backBrush, rect);
            }
        }
    }
}
