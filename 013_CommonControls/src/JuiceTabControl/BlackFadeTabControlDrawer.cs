/*
 * Draws a tab strip and a rounded, shadowed page frame for a TabControlPanel. Draw runs three
 * steps in a fixed order: it sets the Graphics quality, computes the page bounds and one rectangle
 * per tab into a new TabControlPanelPresentationInfo stored on args, then paints. Painting reads
 * the computed TabRegions, so it must come after the calculation. Each tab is painted from a
 * bitmap resource in nine slices: corners are copied at their own size and edges and middle are
 * stretched to fit. The font, brushes and pen are static and shared by every instance.
 */
namespace CommonControls.JuiceTabControl
{

    #region Using Directives

    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using CommonControls.Properties;

    #endregion

    internal class BlackFadeTabControlDrawer : IControlDrawer
    {
        #region Constants

        /// <summary>
        /// Tabs with short text still get this width; the text-based width only wins above it.
        /// </summary>
        private const int MinimumTabWidth = 80;
        /// <summary>
        /// Y coordinate where every tab ends and the page frame's top edge runs. Tab rectangles are
        /// placed so their Bottom equals this value.
        /// </summary>
        private const int TabBottom = 30;

        #region [ Border ]

        private const int TabPageCornerRadius = 3;
        /// <summary>
        /// Arc bounding boxes take a diameter; an arc with radius 3 needs a 6x6 box.
        /// </summary>
        private const int TabPageCornerDiameter = TabPageCornerRadius * 2;
        private const int TabCornerRadius = 4;

        /// <summary>
        /// Both heights share the bottom line TabBottom, so the selected tab starts at Y=4 and
        /// unselected ones at Y=7, which makes the selected tab stand 3 px taller.
        /// </summary>
        private const int SelectedTabHeight = 26;
        private const int UnselectedTabHeight = 23;

        #endregion [ Border ]

        #endregion

        #region Class Members

        #region [ Settings ]

        /// <summary>
        /// Horizontal is 20, added to the measured text width before the minimum width is applied.
        /// </summary>
        private static readonly Padding TabTextMargin = new Padding(10, 0, 10, 0);
        /// <summary>
        /// Insets the page bounds by 2 px on every side.
        /// </summary>
        private static readonly Padding TabPageMargin = new Padding(2);
        /// <summary>
        /// Only height is reserved: the bottom 25 px are left for the shadow image, and width 0
        /// reserves no column on the right.
        /// </summary>
        private static readonly Size ShadowSize = new Size(0, 25);

        #endregion [ Settings ]

        #region [ Brushes ]

        #region [ Text ]

        private static readonly Font TabTextFont;

        private static readonly Color SelectedTabTextColor = Color.FromArgb(243, 243, 243);
        private static readonly Brush SelectedTabTextBrush = new SolidBrush(SelectedTabTextColor);

        private static readonly Color UnselectedTabTextColor = Color.FromArgb(243, 243, 243);
        private static readonly Brush UnselectedTabTextBrush = new SolidBrush(UnselectedTabTextColor);

        #endregion [ Text ]

        #region [ Border ]

        /// <summary>
        /// All three channels equal SelectedTabHeight (26), so the page area fill is a dark grey
        /// tied to that constant.
        /// </summary>
        private static readonly Color TabAreaBackColor = Color.FromArgb(SelectedTabHeight, SelectedTabHeight, SelectedTabHeight);
        private static readonly Brush TabAreaBackgroundBrush = new SolidBrush(TabAreaBackColor);

        private static readonly Color TabBorderColor = Color.FromArgb(92, 92, 92);
        private static readonly Pen TabBorderPen = new Pen(TabBorderColor);

        #endregion [ Border ]

        #endregion [ Brushes ]

        /// <summary>
        /// If creating the Arial font throws, the default control font family is used instead. Both
        /// use GraphicsUnit.Pixel, so text size is 12 px whatever the screen DPI.
        /// </summary>
        static BlackFadeTabControlDrawer()
        {
            try
            {
                TabTextFont = new Font("Arial", 12, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                // Font format is not valid.
                TabTextFont = new Font(Control.DefaultFont.Name, 12, GraphicsUnit.Pixel);
            }
        }

        #endregion

        #region IControlDrawer Members

        #region [ Methods ]

        /// <summary>
        /// Draws the component on the specified device context.
        /// </summary>
        /// <param name="control">The control to draw.</param>
        /// <param name="args">
        /// The current state and attributes of the object being drawn.
        /// </param>
        /// <exception cref="ArgumentException">
        /// If the type of <paramref name="control"/> is not 
        /// <see cref="TabControlPanel"/>.
        /// </exception>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only TabControlPanel is supported; any other implementer gets an ArgumentException
            // naming the control parameter.
            TabControlPanel tabControl = control as TabControlPanel;
            if (tabControl == null)
            {
                throw new ArgumentException("Is not a TabControlPanel", "control");
            }

            TabControlPanelPresentationInfo presentationInfo = new TabControlPanelPresentationInfo();
            // The info object is attached before it is filled, so after Draw the caller can read
            // the page bounds and tab rectangles through args.
            args.PresenatationInfo = presentationInfo;

            Graphics graphics = args.Graphics;

            // Quality settings come first so MeasureString during the calculation uses the same
            // text rendering hint as the later DrawString calls.
            prepareDrawing(graphics);
            calculateTabRegions(graphics, tabControl, presentationInfo);
            drawTabs(graphics, tabControl, presentationInfo);
        }

        #endregion

        #region [ Helpers ]

        #region [ 1 Prepare ]

        private static void prepareDrawing(Graphics graphics)
        {
            // High-quality smoothing anti-aliases the frame arcs and the stretched tab images.
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.Bicubic;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        }

        #endregion [ 1 Prepare ]

        #region [ 2 Calculate ]

        private static void calculateTabRegions(Graphics graphics, TabControlPanel tabControl, TabControlPanelPresentationInfo presentationInfo)
        {
            calculateTabPageBounds(tabControl, presentationInfo);
            calculteTabRegions(graphics, tabControl, presentationInfo);
        }

        /// <summary>
        /// Worked example for a 400x300 control: Y=30, Width=400, Height=300-25-30=245; after the 2
        /// px margin the bounds are X=2, Y=32, Width=396, Height=241.
        /// </summary>
        private static void calculateTabPageBounds(TabControlPanel tabControl, TabControlPanelPresentationInfo presentationInfo)
        {
            Rectangle tabPageBounds = new Rectangle();

            tabPageBounds.Y = TabBottom;
            tabPageBounds.Width = tabControl.Width - ShadowSize.Width;
            tabPageBounds.Height = tabControl.Height - ShadowSize.Height - tabPageBounds.Y;

            tabPageBounds.X += TabPageMargin.Left;
            tabPageBounds.Y += TabPageMargin.Top;

            tabPageBounds.Width -= TabPageMargin.Horizontal;
            tabPageBounds.Height -= TabPageMargin.Vertical;

            presentationInfo.TabPageBounds = tabPageBounds;
        }

        /// <summary>
        /// Lays tabs out left to right from x=0, with each tab's height depending on whether it is
        /// the selected one.
        /// </summary>
        private static void calculteTabRegions(Graphics graphics, TabControlPanel tabControl,
            TabControlPanelPresentationInfo presentationInfo)
        {
            int runningWidth = 0;
            // Every tab page gets an entry, so drawTabs can look up any page's rectangle without a
            // missing key.
            foreach (TabPages tabPage in tabControl.TabPages)
            {
                Rectangle tabRegion = Rectangle.Empty;
                tabRegion.Height = tabPage == tabControl.SelectedTab ? SelectedTabHeight : UnselectedTabHeight;
                tabRegion.Y = TabBottom - tabRegion.Height;
                tabRegion.X = runningWidth;

                var textSize = graphics.MeasureString(tabPage.Text, TabTextFont);
                // Rounded up so the text never gets less width than it measured. Example: 35.2 px
                // becomes 36, plus 20 margin gives 56, raised to 80; 93.4 becomes 94, giving 114.
                int widthTab = (int) Math.Ceiling(textSize.Width);
                tabRegion.Width = Math.Max(widthTab + TabTextMargin.Horizontal, MinimumTabWidth);

                // Keyed by page; an entry for the same page is overwritten on each pass.
                presentationInfo.TabRegions[tabPage] = tabRegion;

                // Subtracting 1 makes neighbouring tabs overlap by one pixel so their borders
                // share a column. Two 80 px tabs occupy x=0..79 and x=79..158.
                runningWidth += tabRegion.Width - 1;
            }
        }

        #endregion [ 2 Calculate ]

        #region [ 3 Draw ]

        #region [ Tabs ]

        /// <summary>
        /// Unselected tabs are painted first and the selected tab last, so it covers its one-pixel
        /// overlaps. Then the shadow is drawn, and finally the page frame is filled and outlined.
        /// </summary>
        private static void drawTabs(Graphics graphics, TabControlPanel tabControl,
            TabControlPanelPresentationInfo presentationInfo)
        {
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                if (i != tabControl.SelectedIndex)
                {
                    TabPages tabPage = tabControl.TabPages[i];
                    Rectangle tabRegion = presentationInfo.TabRegions[tabPage];
                    drawTab(graphics, tabControl, i, tabRegion);
                }
            }

            // With no selected tab both points stay at (0,0), so the frame's top edge is drawn
            // across from the top-right corner to x=0.
            Point[] selectedTabPoints = new Point[2];
            if (tabControl.SelectedTab != null)
            {
                // The rectangle comes from SelectedTab, but drawing uses SelectedIndex, so both
                // must refer to the same page.
                Rectangle selectedTabRegion = presentationInfo.TabRegions[tabControl.SelectedTab];
                selectedTabPoints = drawTab(graphics, tabControl, tabControl.SelectedIndex, selectedTabRegion);
            }

            GraphicsPath path = new GraphicsPath();

            // right is the last pixel column of the frame; bottom is where the 25 px shadow band
            // starts.
            int right = tabControl.Width - 1 - ShadowSize.Width;
            int bottom = tabControl.Height - ShadowSize.Height;

            // The shadow image starts 3 px below the frame bottom and is stretched to the frame
            // width, keeping its own height.
            Rectangle shadowDestRegion = new Rectangle(0, bottom + TabPageCornerRadius,
                right, Resources.TabPageShadow.Height);
            graphics.DrawImage(Resources.TabPageShadow, shadowDestRegion);

            // The path starts at the selected tab's left foot and runs left along TabBottom,
            // leaving the span under the selected tab open. When that foot is at x=0 (first tab
            // selected) the segment is skipped.
            Point selectedTabLeft = selectedTabPoints[0];
            if (selectedTabLeft.X != 0)
            {
                path.AddLine(selectedTabLeft.X, TabBottom, 0, TabBottom);
            }

            path.AddLine(0, TabBottom, 0, bottom - TabPageCornerRadius);

            // Angles run clockwise from the x-axis: from 180 (left) sweeping -90 to 90 (bottom)
            // gives the bottom-left corner.
            path.AddArc(0, bottom - TabPageCornerDiameter,
                TabPageCornerDiameter,
                TabPageCornerDiameter,
                180, -90);

            path.AddLine(TabPageCornerRadius, bottom, right - TabPageCornerRadius, bottom);

            // From 90 (bottom) to 0 (right) gives the bottom-right corner.
            path.AddArc(right - TabPageCornerDiameter, bottom - TabPageCornerDiameter,
                TabPageCornerDiameter,
                TabPageCornerDiameter,
                90, -90);

            path.AddLine(right, bottom - TabPageCornerRadius, right, TabBottom + TabPageCornerDiameter);

            // From 0 (right) to -90 (top) gives the top-right corner, ending at (right-3,
            // TabBottom).
            path.AddArc(right - TabPageCornerDiameter, TabBottom,
                TabPageCornerDiameter,
                TabPageCornerDiameter,
                0, -90);

            // FillPath closes the open figure itself, so the fill is complete before the top-right
            // segment is added.
            graphics.FillPath(TabAreaBackgroundBrush, path);

            Point selectedTabRight = selectedTabPoints[1];
            // Adds the top edge from the top-right corner back to the selected tab's right foot.
            // DrawPath does not close the figure, so the gap under the selected tab stays open and
            // the tab looks joined to the page.
            if (selectedTabRight.X < right - TabPageCornerRadius)
            {
                path.AddLine(right - TabPageCornerRadius, TabBottom, selectedTabRight.X, TabBottom);
            }

            graphics.DrawPath(TabBorderPen, path);
        }

        /// <summary>
        /// Paints one tab's background and centred text, and returns its bottom-left and
        /// bottom-right points on TabBottom for drawTabs to use.
        /// </summary>
        private static Point[] drawTab(Graphics graphics, TabControlPanel tabControl, int tabIndex, Rectangle tabRegion)
        {
            if (tabIndex == tabControl.SelectedIndex)
            {
                drawSelectedTab(graphics, tabRegion, tabIndex, tabControl.TabPages.Count);
            }
            else
            {
                drawUnselectedTab(graphics, tabRegion);
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Center;

            TabPages tabPage = tabControl.TabPages[tabIndex];
            Brush textBrush = tabControl.SelectedIndex == tabIndex
                                  ? SelectedTabTextBrush
                                  : UnselectedTabTextBrush;
            graphics.DrawString(
                tabPage.Text,
                TabTextFont,
                textBrush,
                tabRegion,
                stringFormat);

            // tabRegion.Bottom is Y+Height, which equals TabBottom for every tab.
            Point tabLeft = new Point(tabRegion.Left, tabRegion.Bottom);
            Point tabRight = new Point(tabRegion.Right, tabRegion.Bottom);

            if (tabIndex == tabControl.SelectedIndex)
            {
                if (tabIndex != 0)
                {
                    // For a selected tab that is not first, the left foot moves 2 px left so the
                    // border starts under its wider, shifted bottom-left corner.
                    tabLeft.X -= 2;
                }
            }

            return new[]
                       {
                           tabLeft,
                           tabRight
                       };
        }

        /// <summary>
        /// The origin moves to the tab's top-left corner, one pixel lower. Corners copy 4x4 source
        /// pixels unscaled, and edges and middle stretch the bitmap's inner parts to the tab size,
        /// so the widths of 80 or more and heights of 23 or 26 stay above the 8 px the corners use.
        /// </summary>
        private static void drawUnselectedTab(Graphics graphics, Rectangle tabRegion)
        {
            // With the one-pixel shift, the image's last row lands on y=TabBottom, the row where
            // the frame's top line is drawn.
            graphics.TranslateTransform(tabRegion.Left, tabRegion.Top + 1);
            Size tabSize = Resources.UnselectedTab.Size;

            // Top-Left Corner
            Rectangle topLeftDest = new Rectangle(0, 0, TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, topLeftDest, 0, 0, TabCornerRadius, TabCornerRadius,
                GraphicsUnit.Pixel);

            // Top Field
            Rectangle topDest = new Rectangle(TabCornerRadius, 0, tabRegion.Width - (TabCornerRadius * 2), TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, topDest,
                TabCornerRadius, 0, tabSize.Width - (TabCornerRadius * 2), TabCornerRadius,
                GraphicsUnit.Pixel);

            // Top-Right Corner
            Rectangle topRightDest = new Rectangle(tabRegion.Width - TabCornerRadius, 0, TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, topRightDest,
                tabSize.Width - TabCornerRadius, 0, TabCornerRadius, TabCornerRadius,
                GraphicsUnit.Pixel);

            // Left Field
            Rectangle leftDest = new Rectangle(0, TabCornerRadius, TabCornerRadius, tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.UnselectedTab, leftDest,
                0, TabCornerRadius, TabCornerRadius, tabSize.Height - (TabCornerRadius * 2),
                GraphicsUnit.Pixel);

            // Middle Field
            Rectangle middleDest = new Rectangle(TabCornerRadius, TabCornerRadius, tabRegion.Width - (TabCornerRadius * 2),
                tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.UnselectedTab, middleDest,
                TabCornerRadius, TabCornerRadius, tabSize.Width - (TabCornerRadius * 2), tabSize.Height - (TabCornerRadius * 2),
                GraphicsUnit.Pixel);

            // Right Field
            Rectangle rightDest = new Rectangle(tabRegion.Width - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.UnselectedTab, rightDest,
                tabSize.Width - TabCornerRadius, TabCornerRadius, TabCornerRadius, tabSize.Height - (TabCornerRadius * 2),
                GraphicsUnit.Pixel);

            // Bottom-Left Corner 
            Rectangle bottomLeftDest = new Rectangle(0, tabRegion.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, bottomLeftDest,
                0, tabSize.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                GraphicsUnit.Pixel);

            // Bottom Field 
            Rectangle bottomDest = new Rectangle(TabCornerRadius, tabRegion.Height - TabCornerRadius,
                tabRegion.Width - (TabCornerRadius * 2), TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, bottomDest,
                TabCornerRadius, tabSize.Height - TabCornerRadius, tabSize.Width - (TabCornerRadius * 2), TabCornerRadius,
                GraphicsUnit.Pixel);

            // Bottom Right Corner 
            Rectangle bottomRightDest = new Rectangle(tabRegion.Width - TabCornerRadius, tabRegion.Height - TabCornerRadius,
                TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.UnselectedTab, bottomRightDest,
                tabSize.Width - TabCornerRadius, tabSize.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                GraphicsUnit.Pixel);

            // ResetTransform restores identity, so any transform set on graphics before this call
            // is also discarded.
            graphics.ResetTransform();
        }

        /// <summary>
        /// Same nine-slice painting as drawUnselectedTab, using the SelectedTab bitmap, except for
        /// the bottom-left corner.
        /// </summary>
        private static void drawSelectedTab(Graphics graphics, Rectangle tabRegion, int tabIndex, int tabCount)
        {
            graphics.TranslateTransform(tabRegion.Left, tabRegion.Top + 1);
            Size tabSize = Resources.SelectedTab.Size;

            // Top-Left Corner
            Rectangle topLeftDest = new Rectangle(0, 0, TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.SelectedTab, topLeftDest, 0, 0, TabCornerRadius, TabCornerRadius,
                                GraphicsUnit.Pixel);

            // Top Field
            Rectangle topDest = new Rectangle(TabCornerRadius, 0, tabRegion.Width - (TabCornerRadius * 2), TabCornerRadius);
            graphics.DrawImage(Resources.SelectedTab, topDest,
                                TabCornerRadius, 0, tabSize.Width - (TabCornerRadius * 2), TabCornerRadius,
                                GraphicsUnit.Pixel);

            // Top-Right Corner
            Rectangle topRightDest = new Rectangle(tabRegion.Width - TabCornerRadius, 0, TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.SelectedTab, topRightDest,
                                tabSize.Width - TabCornerRadius, 0, TabCornerRadius, TabCornerRadius,
                                GraphicsUnit.Pixel);

            // Left Field
            Rectangle leftDest = new Rectangle(0, TabCornerRadius, TabCornerRadius, tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.SelectedTab, leftDest,
                                0, TabCornerRadius, TabCornerRadius, tabSize.Height - (TabCornerRadius * 2),
                                GraphicsUnit.Pixel);

            // Middle Field
            Rectangle middleDest = new Rectangle(TabCornerRadius, TabCornerRadius, tabRegion.Width - (TabCornerRadius * 2),
                                                 tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.SelectedTab, middleDest,
                                TabCornerRadius, TabCornerRadius, tabSize.Width - (TabCornerRadius * 2), tabSize.Height - (TabCornerRadius * 2),
                                GraphicsUnit.Pixel);

            // Right Field
            Rectangle rightDest = new Rectangle(tabRegion.Width - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                                                tabRegion.Height - (TabCornerRadius * 2));
            graphics.DrawImage(Resources.SelectedTab, rightDest,
                                tabSize.Width - TabCornerRadius, TabCornerRadius, TabCornerRadius, tabSize.Height - (TabCornerRadius * 2),
                                GraphicsUnit.Pixel);

            // Bottom-Left Corner 
            Rectangle bottomLeftDest = new Rectangle(0, tabRegion.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius);
            // Only the first tab uses the bitmap's own corner. Other tabs draw
            // SelectedTabLeftRoundCorner scaled into a 5x4 box one pixel further left, covering
            // the one-pixel overlap with the previous tab.
            if (tabIndex == 0)
            {
                // First tab
                graphics.DrawImage(Resources.SelectedTab, bottomLeftDest,
                                    0, tabSize.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                                    GraphicsUnit.Pixel);
            }
            else
            {
                // Corner tab must has the full radius corner.
                bottomLeftDest.X -= 1;
                bottomLeftDest.Width += 1;
                graphics.DrawImage(Resources.SelectedTabLeftRoundCorner, bottomLeftDest);
            }

            // Bottom Field 
            Rectangle bottomDest = new Rectangle(TabCornerRadius, tabRegion.Height - TabCornerRadius,
                                                 tabRegion.Width - (TabCornerRadius * 2), TabCornerRadius);
            graphics.DrawImage(Resources.SelectedTab, bottomDest,
                                TabCornerRadius, tabSize.Height - TabCornerRadius, tabSize.Width - (TabCornerRadius * 2), TabCornerRadius,
                                GraphicsUnit.Pixel);

            // Bottom Right Corner 
            Rectangle bottomRightDest = new Rectangle(tabRegion.Width - TabCornerRadius, tabRegion.Height - TabCornerRadius,
                                                        TabCornerRadius, TabCornerRadius);
            graphics.DrawImage(Resources.SelectedTab, bottomRightDest,
                                tabSize.Width - TabCornerRadius, tabSize.Height - TabCornerRadius, TabCornerRadius, TabCornerRadius,
                                GraphicsUnit.Pixel);

            // Clears the translation so later tabs and the frame are drawn in control coordinates.
            graphics.ResetTransform();
        }

        #endregion [ Tabs ]

        #endregion [ 3 Draw ]

        #endregion [ Helpers ]

        #endregion
    }

}
