/*
 * A UserControl that draws its own frame. When ShowTab is off, the frame is a rounded rectangle.
 * When ShowTab is on, a gradient-filled tab sits on the left edge, joined to a rounded body
 * outline, with Text drawn inside the tab. OnPaint works out all geometry on every paint from
 * Width, Height and the Tab properties, and stores the tab area in _tabRect. OnTextChanged then
 * invalidates only that stored rectangle, so a text change repaints just the tab area.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Drawing2D = System.Drawing.Drawing2D;

namespace CommonControls.TortazaTabControl
{
    public partial class TortazaTab : UserControl
    {
        /// <summary>
        /// This is set only in the ShowTab branch of OnPaint, and it stays empty until such a paint
        /// has happened.
        /// </summary>
        private Rectangle _tabRect;

        /// <summary>
        /// Several of these starting values differ from the DefaultValue attributes below (ShowTab
        /// true against false, TabWidth 10 against 40, TabHeight 10 against 20), so the designer
        /// treats them as non-default and writes them out.
        /// </summary>
        public TortazaTab()
        {
            InitializeComponent();
            LineColor = Color.FromArgb(68, 68, 68);
            TabColor = Color.Red;
            TextLeftMargin = 5;
            ShowTab = true;
            TabHeight = 10;
            TabWidth = 10;
            TabTop = 10;
        }

        /// <summary>
        /// None of these auto-properties calls Invalidate, so a new value appears only on the next
        /// repaint.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool ShowTab { get; set; }

        [Category("Appearance")]
        [DefaultValue(40)]
        [Browsable(true)]
        public int TabWidth { get; set; }

        [Category("Appearance")]
        [DefaultValue(20)]
        [Browsable(true)]
        public int TabHeight { get; set; }

        [Category("Appearance")]
        [DefaultValue(10)]
        [Browsable(true)]
        public int TabTop { get; set; }
         
        [Category("Appearance")]
        [Browsable(true)]
        public Color LineColor { get; set; }

        [Category("Appearance")]
        [Browsable(true)]
        public Color TabColor { get; set; }

        [Category("Appearance")]
        [DefaultValue(5)]
        public int TextLeftMargin { get; set; }


        protected override void OnPaint(PaintEventArgs e)
        {
            const int border = 1;
            const int top = 1;

            // The pen is 3 pixels wide, so the outline is inset; a 100 by 60 control gives right
            // 97 and bottom 57, and the plain frame spans x 1 to 98 and y 1 to 58.
            var right = Width - 3;
            var bottom = Height - 3;

            var graphics = e.Graphics;
            // Antialiasing smooths the arcs of the thick outline.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        if (!ShowTab)
            {
                using (var path = new GraphicsPath())
                {
                    using (var pen = new Pen(LineColor, 3))
                    {
                        // Each corner arc uses a 12 by 12 box, which is a radius of 6, so the
                        // straight segments start and end 6 pixels in from the corners.
                        path.AddArc(border, top, 12, 12, 180, 90);
                        path.AddLine(border + 6, top, border + bottom - 6, top);
                        path.AddArc(border + right - 12, top, 12, 12, -90, 90);
                        path.AddLine(border + right, top + 6, border + right, top + bottom - 6);
                        path.AddArc(border + right - 12, top + bottom - 12, 12, 12, 0, 90);
                        path.AddLine(border + right - 6, top + bottom, border + 6, top + bottom);
                        path.AddArc(border, top + bottom - 12, 12, 12, 90, 90);
                        path.AddLine(border, top + bottom - 6, border, top + 6);
                        path.CloseFigure();

                        graphics.DrawPath(pen, path);
                    }
                }
            }
            else
            {
                #region Tab

                // With TabTop 10, TabHeight 10 and TabWidth 10, the tab starts at tabTop 11 and
                // tabRight 11, and _tabRect becomes (1, 11, 11, 10).
                var tabLeft = border;
                var tabTop = TabTop + top;
                var tabWidth = TabWidth;
                var tabHeight = TabHeight;
                var tabRight = border + tabWidth;

                var headerLeft = top;
                // Subtracting tabWidth here puts the body's right edge, tabRight + headerWidth, at
                // border + right, the same place as the plain frame's right edge.
                var headerWidth = right - tabWidth;
                var headerHeight = bottom;

                _tabRect = new Rectangle(tabLeft, tabTop, tabWidth + 1, tabHeight);

                #region DrawFill

                using (var tabPath = new GraphicsPath())
                {
                    // The fill fades left to right from full TabColor, through TabColor at alpha
                    // 50 at the midpoint, to transparent at the right edge of _tabRect.
                    using (var brush = new LinearGradientBrush(_tabRect, TabColor, Color.Transparent,
                                                               LinearGradientMode.Horizontal))
                    {
                        var colorBlend = new ColorBlend(3);
                        {
                            // InterpolationColors needs positions that start at 0 and end at 1,
                            // with one color per position.
                            var position = new[] {0f, .5f, 1f};
                            colorBlend.Positions = position;
                            var colors = new[]
                                             {
                                                 TabColor,
                                                 Color.FromArgb(50, TabColor),
                                                 Color.Transparent
                                             };
                            colorBlend.Colors = colors;
                        }
                        brush.InterpolationColors = colorBlend;

                        // The arcs with negative sweep at the tab's right side curve outward,
                        // flaring the tab into the body's left edge; the outline below repeats
                        // these seven segments so that the fill and the stroke line up.
                        tabPath.AddArc(tabRight - 12, tabTop + tabHeight, 12, 12, 0, -90);
                        tabPath.AddLine(tabRight - 6, tabTop + tabHeight, tabLeft + 6, tabTop + tabHeight);
                        tabPath.AddArc(tabLeft, tabTop + tabHeight - 12, 12, 12, 90, 90);
                        tabPath.AddLine(tabLeft, tabTop + tabHeight - 6, tabLeft, tabTop + 6);
                        tabPath.AddArc(tabLeft, tabTop, 12, 12, 180, 90);
                        tabPath.AddLine(tabLeft + 6, tabTop, tabRight - 6, tabTop);
                        tabPath.AddArc(tabRight - 12, tabTop - 12, 12, 12, 90, -90);

                        graphics.FillPath(brush, tabPath);
                    }
                }

                #endregion

                #region Main Path

                using (var mainPath = new GraphicsPath())
                {
                    using (var pen = new Pen(LineColor, 3))
                    {
                        mainPath.AddArc(tabRight - 12, tabTop + tabHeight, 12, 12, 0, -90);
                        mainPath.AddLine(tabRight - 6, tabTop + tabHeight, tabLeft + 6, tabTop + tabHeight);
                        mainPath.AddArc(tabLeft, tabTop + tabHeight - 12, 12, 12, 90, 90);
                        mainPath.AddLine(tabLeft, tabTop + tabHeight - 6, tabLeft, tabTop + 6);
                        mainPath.AddArc(tabLeft, tabTop, 12, 12, 180, 90);
                        mainPath.AddLine(tabLeft + 6, tabTop, tabRight - 6, tabTop);
                        mainPath.AddArc(tabRight - 12, tabTop - 12, 12, 12, 90, -90);

                        // After the tab, the outline runs up the body's left edge at tabRight,
                        // across the top, down the right side and along the bottom, and
                        // CloseFigure joins it back to the tab's lower flare.
                        mainPath.AddLine(tabRight, tabTop - 6, tabRight, headerLeft + 6);
                        mainPath.AddArc(tabRight, headerLeft, 12, 12, 180, 90);
                        mainPath.AddLine(tabRight + 6, headerLeft, border + headerHeight - 6, headerLeft);
                        mainPath.AddArc(tabRight + headerWidth - 12, headerLeft, 12, 12, -90, 90);
                        mainPath.AddLine(tabRight + headerWidth, headerLeft + 6, tabRight + headerWidth,
                                         headerLeft + headerHeight - 6);
                        mainPath.AddArc(tabRight + headerWidth - 12, headerLeft + headerHeight - 12, 12, 12, 0, 90);
                        mainPath.AddLine(tabRight + headerWidth - 6, headerLeft + headerHeight, tabRight + 6,
                                         headerLeft + headerHeight);
                        mainPath.AddArc(tabRight, headerLeft + headerHeight - 12, 12, 12, 90, 90);

                        mainPath.CloseFigure();

                        graphics.DrawPath(pen, mainPath);
                    }
                }

                #endregion

                #region Text

                using (var brush = new SolidBrush(ForeColor))
                {
                    // The text is measured untrimmed and drawn trimmed, and only the measured
                    // height is used; for tabTop 11, tabHeight 10 and a text height of 15, y is
                    // 8.5, so taller text extends beyond the tab.
                    var textSize = graphics.MeasureString(Text, Font);
                    graphics.DrawString(Text.Trim(), Font, brush, tabLeft + TextLeftMargin,
                                        tabTop + (tabHeight - textSize.Height)/2);
                }

                #endregion

                #endregion
            }

             
        }

        /// <summary>
        /// 重绘Text时，基类没有补上Tab的重绘，这里重新进行重绘
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(System.EventArgs e)
        {
            // Only the tab area from the last ShowTab paint is invalidated, so the rest of the
            // frame is not redrawn when the text changes.
            Invalidate(_tabRect);
        }
    }
}
