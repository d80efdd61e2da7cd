/*
 * Paints a tab control with its tabs stacked down the left side and the page area to their right,
 * and reports where the page content goes. Draw is the entry point and calls DrawTabControl, which
 * runs five steps in order: it computes each tab's rectangle into the presentation info, computes
 * the page region from the control size, paints the tabs, and paints the page frame. It then joins
 * tabs and page with shadow lines and masks the selected tab so it merges into the page. Tabs and
 * page frame are outlines left open on the side where they meet. They pass their open end points
 * back so the later steps can join those ends, and the read-only static color tables set the
 * shadow gradients.
 */
namespace CommonControls.JuiceTabControl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using CommonControls.Utility;

    /// <summary>
    /// Stateless apart from the read-only static tables, so one instance can paint any number of
    /// TabControlPanel instances.
    /// </summary>
    public class NewTabControlDrawer : IControlDrawer
    {
        // Fields
        private const float m_RoundCornerEllipseHeight = 20f;
        /// <summary>
        /// Base diameter of every rounded corner. Each shadow layer i grows inner corners by 2*i
        /// and shrinks outward-flaring corners by 2*i, so with eight layers the last flaring arc is
        /// 6 pixels across.
        /// </summary>
        private const float m_RoundCornerEllipseWidth = 20f;
        /// <summary>
        /// Vertical overlap between consecutive tabs: each tab starts TabSize.Height minus 5 pixels
        /// below the previous one.
        /// </summary>
        private const int m_TabCoverHeight = 5;
        /// <summary>
        /// Unselected tabs start this many pixels right of the selected one.
        /// </summary>
        private const int m_UnselectedTabIndent = 20;
        /// <summary>
        /// One row of eight colors used for the selected tab, the page frame and the edge lines.
        /// Entry 0 is the page background color at alpha 200, and the rest fade a dark grey from
        /// alpha 180 to 2.
        /// </summary>
        private static Color[][] m_BlueColors;
        /// <summary>
        /// Four rows holding four, five, six and seven colors, each row extending the previous one
        /// by one hue.
        /// </summary>
        private static Color[][] m_RainbowColors;
        /// <summary>
        /// Fill of the selected tab and of the page frame band that shows around the white page
        /// interior.
        /// </summary>
        private static Color m_SelectedBackgroundColor;
        /// <summary>
        /// One row of eight grey colors whose alpha falls from 200 to 5, drawn outward layer by
        /// layer around unselected tabs.
        /// </summary>
        private static Color[][] m_ShadowColors;
        /// <summary>
        /// Lighter fill used for every tab that is not selected.
        /// </summary>
        private static Color m_UnselectedTabColor;
        /// <summary>
        /// Fills the shared tables once per application domain, before any instance is used.
        /// </summary>
        static NewTabControlDrawer()
        {
            m_SelectedBackgroundColor = Color.FromArgb(0x8f, 0xb9, 0xe3);
            m_UnselectedTabColor = Color.FromArgb(0xc7, 220, 0xf1);
            InitializeShadowColors();
            InitializeRainbowColors();
            InitializeBlueColors();
        }

        /// <summary>
        /// Only one row is built, so any shadow level a caller passes for this table is clamped to
        /// row 0.
        /// </summary>
        private static void InitializeShadowColors()
        {
            m_ShadowColors = new Color[1][];
            m_ShadowColors[0] = new Color[8];
            m_ShadowColors[0][0] = Color.FromArgb(200, 0x63, 0x63, 0x63);
            m_ShadowColors[0][1] = Color.FromArgb(180, 0x63, 0x63, 0x63);
            m_ShadowColors[0][2] = Color.FromArgb(150, 0xbf, 0xbf, 0xbf);
            m_ShadowColors[0][3] = Color.FromArgb(120, 0xd0, 0xd0, 0xd0);
            m_ShadowColors[0][4] = Color.FromArgb(60, 0xde, 0xde, 0xde);
            m_ShadowColors[0][5] = Color.FromArgb(30, 0xea, 0xea, 0xea);
            m_ShadowColors[0][6] = Color.FromArgb(20, 0xf3, 0xf3, 0xf3);
            m_ShadowColors[0][7] = Color.FromArgb(5, 0xd7, 0xd7, 0xd7);
        }

        /// <summary>
        /// Also a single row, so the shadow levels that DrawTabPageLeftEdge computes (up to 3) all
        /// end up on row 0 after DrawShadowLine clamps them.
        /// </summary>
        private static void InitializeBlueColors()
        {
            m_BlueColors = new Color[1][];
            int val = 50;
            m_BlueColors[0] = new Color[8];
            m_BlueColors[0][0] = Color.FromArgb(200, 0x8f, 0xb9, 0xe3);
            m_BlueColors[0][1] = Color.FromArgb(180, val, val, val);
            m_BlueColors[0][2] = Color.FromArgb(150, val, val, val);
            m_BlueColors[0][3] = Color.FromArgb(120, val, val, val);
            m_BlueColors[0][4] = Color.FromArgb(60, val, val, val);
            m_BlueColors[0][5] = Color.FromArgb(30, val, val, val);
            m_BlueColors[0][6] = Color.FromArgb(20, val, val, val);
            m_BlueColors[0][7] = Color.FromArgb(2, val, val, val);
        }

        /// <summary>
        /// Each of the four rows is its own array, whose length is what a caller would loop over.
        /// </summary>
        private static void InitializeRainbowColors()
        {
            m_RainbowColors = new Color[4][];
            m_RainbowColors[0] = new Color[4];
            m_RainbowColors[0][0] = Color.Red;
            m_RainbowColors[0][1] = Color.Orange;
            m_RainbowColors[0][2] = Color.Yellow;
            m_RainbowColors[0][3] = Color.Green;
            m_RainbowColors[1] = new Color[5];
            m_RainbowColors[1][0] = Color.Red;
            m_RainbowColors[1][1] = Color.Orange;
            m_RainbowColors[1][2] = Color.Yellow;
            m_RainbowColors[1][3] = Color.Green;
            m_RainbowColors[1][4] = Color.Blue;
            m_RainbowColors[2] = new Color[6];
            m_RainbowColors[2][0] = Color.Red;
            m_RainbowColors[2][1] = Color.Orange;
            m_RainbowColors[2][2] = Color.Yellow;
            m_RainbowColors[2][3] = Color.Green;
            m_RainbowColors[2][4] = Color.Blue;
            m_RainbowColors[2][5] = Color.Violet;
            m_RainbowColors[3] = new Color[7];
            m_RainbowColors[3][0] = Color.Red;
            m_RainbowColors[3][1] = Color.Orange;
            m_RainbowColors[3][2] = Color.Yellow;
            m_RainbowColors[3][3] = Color.Green;
            m_RainbowColors[3][4] = Color.Blue;
            m_RainbowColors[3][5] = Color.Violet;
            m_RainbowColors[3][6] = Color.Purple;
        }

        // Methods
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only TabControlPanel exposes the tab pages, sizes and selection that the layout
            // needs, so any other control is rejected before anything is drawn.
            TabControlPanel panel = control as TabControlPanel;
            if (panel == null)
            {
                throw new ArgumentException("Is not a TabControlPanel", "control");
            }
            // A fresh info object per paint, attached to args before drawing so the caller can
            // read the tab regions and page bounds filled in below.
            TabControlPanelPresentationInfo info = new TabControlPanelPresentationInfo();
            args.PresenatationInfo = info;
            Graphics graphics = args.Graphics;
            // High-quality smoothing matters here because the shadows are stacks of one-pixel
            // translucent lines and arcs.
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            // The page bounds are stored after drawing because DrawTabControl both paints and
            // returns the adjusted content rectangle.
            Rectangle tabPageRegion = this.DrawTabControl(panel, graphics, info);
            info.TabPageBounds = tabPageRegion;
        }

        /// <summary>
        /// The order of steps is required: later steps read the TabRegions written first, and the
        /// mask and labels must be painted after the fills they sit on.
        /// </summary>
        private Rectangle DrawTabControl(TabControlPanel tabControlPanel, Graphics graphics, TabControlPanelPresentationInfo info)
        {
            // Must run first; every later step looks tabs up in info.TabRegions and throws
            // KeyNotFoundException for a page with no entry.
            this.GetTabRegions(tabControlPanel, info);
            Rectangle tabPageRegion = GetTabPageRegion(tabControlPanel);
            // Tabs are painted before the page frame, and the returned open end points of each tab
            // feed DrawTabPageLeftEdge.
            Dictionary<TabPages, PointF[]> openPointsList = this.DrawTabs(tabControlPanel, info, tabPageRegion, graphics);
            // The page frame's open points are the left ends of its top and bottom edges, used to
            // close the edge line at the first and last tab.
            PointF[] tabPageRegionOpenPoints = this.DrawTabPageArea(graphics, tabControlPanel, tabPageRegion, info);
            // Draws the page's left edge as segments between tab end points, skipping the span
            // covered by the selected tab so that tab looks attached.
            this.DrawTabPageLeftEdge(tabControlPanel, graphics, openPointsList, tabPageRegionOpenPoints);
            // White fill over the selected tab that hides the seam between it and the page
            // interior.
            this.DrawSelectedTabMask(tabControlPanel, info, tabPageRegion, graphics);
            // Any other TabStyle value draws no label at all.
            switch (tabControlPanel.TabStyle)
            {
                case TabStyle.Image:
                    this.DrawImage(graphics, tabControlPanel, info);
                    break;

                case TabStyle.Text:
                    this.DrawText(graphics, tabControlPanel, info);
                    break;
            }
            // The content bounds come from ResizeRectangle(-5) on the region, the same helper used
            // with -3 for the white page interior.
            tabPageRegion = tabPageRegion.ResizeRectangle(-5);
            return tabPageRegion;
        }

        /// <summary>
        /// Uses the same corner rules as the selected tab in DrawTabs so the white mask matches the
        /// painted tab shape.
        /// </summary>
        private void DrawSelectedTabMask(TabControlPanel tabControlPanel, TabControlPanelPresentationInfo info, Rectangle tabPageRegion, Graphics graphics)
        {
            Rectangle rectangle = info.TabRegions[tabControlPanel.SelectedTab];
            CornerStyle rightTopCornerStyle = CornerStyle.Outset;
            CornerStyle rightBottomCornerStyle = CornerStyle.Outset;
            // The first tab lines up with the page top, both starting at InnerPadding.Top, so its
            // flaring corner is replaced by a square one. The last tab gets a square bottom only
            // when its bottom is within one corner diameter (20) of the page bottom.
            if (tabControlPanel.SelectedIndex == 0)
            {
                rightTopCornerStyle = CornerStyle.Straight;
            }
            else if ((tabControlPanel.SelectedIndex == (tabControlPanel.TabPages.Count - 1)) && ((rectangle.Bottom + 20) >= tabPageRegion.Bottom))
            {
                rightBottomCornerStyle = CornerStyle.Straight;
            }
            PointF[] openPoints;
            // Example: a selected tab at (5, 30, 100, 30) gives (26, 33, 83, 24). Its right edge
            // is at 109, four pixels past the tab's right edge at 105, so the white overlaps the
            // page frame and removes the border between them.
            Rectangle tabRectangle = new Rectangle(rectangle.Left + 21, rectangle.Top + 3, rectangle.Width - 0x11, rectangle.Height - 6);
            GraphicsPath path = GetRightRoundOpenRectanglePath(tabRectangle, rightTopCornerStyle, rightBottomCornerStyle, 0f, 0f, out openPoints);
            // Layer 0 path with square left corners and the right side open, filled directly
            // without a shadow.
            graphics.FillPath(Brushes.White, path);
            // The focus cue is drawn only when both the control has focus and the option is on,
            // inside the mask.
            if (tabControlPanel.Focused && tabControlPanel.ShowFocusRectangle)
            {
                Rectangle rect = tabRectangle.ResizeRectangle(-4);
                ControlPaint.DrawFocusRectangle(graphics, rect);
            }
        }

        /// <summary>
        /// Text is centered in both directions and trimmed with an ellipsis when the tab is too
        /// narrow.
        /// </summary>
        private void DrawText(Graphics graphics, TabControlPanel tabControlPanel, TabControlPanelPresentationInfo info)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            Brush brush = new SolidBrush(tabControlPanel.ForeColor);
            foreach (TabPages pages in tabControlPanel.TabPages)
            {
                // Tabs with null or empty text are skipped, but their regions must still exist in
                // TabRegions.
                if (!string.IsNullOrEmpty(pages.Text))
                {
                    Rectangle rectangle = info.TabRegions[pages];
                    // Unselected tab regions already start 20 pixels right, so shifting only the
                    // selected one makes every label use the same columns. For example, with Left
                    // 5 and width 100, all labels fall in x 25 to 105.
                    if (pages == tabControlPanel.SelectedTab)
                    {
                        rectangle.X += m_UnselectedTabIndent;
                        rectangle.Width -= m_UnselectedTabIndent;
                    }
                    graphics.DrawString(pages.Text, tabControlPanel.Font, brush, rectangle, format);
                }
            }
        }

        /// <summary>
        /// Images are scaled to ImageSize whatever their own size.
        /// </summary>
        private void DrawImage(Graphics graphics, TabControlPanel tabControlPanel, TabControlPanelPresentationInfo info)
        {
            Size size = tabControlPanel.ImageSize;
            foreach (TabPages pages in tabControlPanel.TabPages)
            {
                if (pages.Image != null)
                {
                    Rectangle rectangle = info.TabRegions[pages];
                    // The opposite of DrawText: unselected regions are widened back to the full
                    // tab width, so every image is centered on the same full-width span.
                    if (pages != tabControlPanel.SelectedTab)
                    {
                        rectangle.X -= m_UnselectedTabIndent;
                        rectangle.Width += m_UnselectedTabIndent;
                    }
                    // Centered in the full width then shifted 8 pixels right. For example, width
                    // 100 and image width 16 give x = Left + 42 + 8 = Left + 50, with the vertical
                    // position centered the same way.
                    Rectangle destRect = new Rectangle((rectangle.Left + ((rectangle.Width - size.Width) / 2)) + 8, rectangle.Top + ((rectangle.Height - size.Height) / 2), size.Width, size.Height);
                    graphics.DrawImage(pages.Image, destRect);
                }
            }
        }

        /// <summary>
        /// Names say left and right, but the points run vertically along the page's left edge. The
        /// first loop climbs from the selected tab to the first tab using top open points, and the
        /// second descends to the last tab using bottom open points.
        /// </summary>
        private void DrawTabPageLeftEdge(TabControlPanel tabControlPanel, Graphics graphics, Dictionary<TabPages, PointF[]> openPointsList, PointF[] tabPageRegionOpenPoints)
        {
            // Starts at the selected tab's top open point; the segment the selected tab covers is
            // never drawn, which leaves the page open to it.
            PointF[] selectedOpenPoints = (PointF[])openPointsList[tabControlPanel.SelectedTab];
            PointF rightPoint = selectedOpenPoints[0];
            // When the first tab is selected this loop does not run and no edge is drawn above it.
            for (int i = tabControlPanel.SelectedIndex - 1; i >= 0; i--)
            {
                TabPages key = tabControlPanel.TabPages[i];
                PointF[] linePoints = (PointF[])openPointsList[key];
                // The first tab has no tab above it, so the segment ends at the page frame's own
                // top-left open point instead of a tab's.
                PointF leftPoint = (i != 0) ? linePoints[0] : tabPageRegionOpenPoints[0];
                // Always 1 or more here. The value minus 1 is passed as the level, but with one
                // row in m_BlueColors every segment draws the same gradient.
                int shadowLevel = Math.Abs((int)(i - tabControlPanel.SelectedIndex));
                if (shadowLevel != 0)
                {
                    DrawShadowLine(graphics, leftPoint.X, leftPoint.Y, rightPoint.X, rightPoint.Y, m_BlueColors, shadowLevel - 1, ShadowDirection.Above);
                }
                rightPoint = leftPoint;
            }
            // The lower walk starts from the selected tab's bottom open point.
            rightPoint = selectedOpenPoints[1];
            for (int j = tabControlPanel.SelectedIndex + 1; j < tabControlPanel.TabPages.Count; j++)
            {
                TabPages nextPage = tabControlPanel.TabPages[j];
                PointF[] nextOpenPoints = (PointF[])openPointsList[nextPage];
                // The last tab's segment runs to the page frame's bottom-left open point, so the
                // edge reaches the bottom corner.
                PointF nextPoint = (j != (tabControlPanel.TabPages.Count - 1)) ? nextOpenPoints[1] : tabPageRegionOpenPoints[1];
                int nextShadowLevel = Math.Abs((int)(j - tabControlPanel.SelectedIndex));
                if (nextShadowLevel != 0)
                {
                    DrawShadowLine(graphics, rightPoint.X, rightPoint.Y, nextPoint.X, nextPoint.Y, m_BlueColors, nextShadowLevel - 1, ShadowDirection.Above);
                }
                rightPoint = nextPoint;
            }
            // Handles the case the lower loop skips: when the last tab is selected nothing has
            // been drawn below it yet.
            int index = tabControlPanel.TabPages.Count - 1;
            TabPages lastPage = tabControlPanel.TabPages[index];
            PointF[] lastOpenPoints = (PointF[])openPointsList[lastPage];
            rightPoint = lastOpenPoints[1];
            PointF tabPageBottomPoint = tabPageRegionOpenPoints[1];
            // Drawn only if the page extends below that tab's bottom open point. Level 3 is passed
            // but is clamped to row 0 of m_BlueColors.
            if ((rightPoint.Y < tabPageBottomPoint.Y) && (index == tabControlPanel.SelectedIndex))
            {
                DrawShadowLine(graphics, rightPoint.X, rightPoint.Y, tabPageBottomPoint.X, tabPageBottomPoint.Y, m_BlueColors, 3, ShadowDirection.Above);
            }
        }

        /// <summary>
        /// Inside corners of the frame are rounded unless a selected tab sits flush with the page's
        /// top or bottom, where a rounded corner would leave a notch.
        /// </summary>
        private PointF[] DrawTabPageArea(Graphics graphics, TabControlPanel tabControlPanel, Rectangle tabPageRegion, TabControlPanelPresentationInfo info)
        {
            PointF[] openPoints;
            CornerStyle leftTopCornerStyle = CornerStyle.Inset;
            CornerStyle leftBottomCornerStyle = CornerStyle.Inset;
            if (tabControlPanel.SelectedIndex == 0)
            {
                leftTopCornerStyle = CornerStyle.Straight;
            }
            // Same 20-pixel test as for the last tab's corner in DrawTabs, so the frame and the
            // tab agree on a square join.
            if (tabControlPanel.SelectedIndex == (tabControlPanel.TabPages.Count - 1))
            {
                Rectangle rectangle = info.TabRegions[tabControlPanel.SelectedTab];
                if ((rectangle.Bottom + 20) >= tabPageRegion.Bottom)
                {
                    leftBottomCornerStyle = CornerStyle.Straight;
                }
            }
            // The brush is taken from a pen of the page background color and disposed before the
            // pen.
            Pen pen = new Pen(m_SelectedBackgroundColor);
            Brush brush = pen.Brush;
            // Fills the whole region with the blue color and strokes the eight shadow layers; only
            // the layer-0 open points come back.
            this.DrawLeftOpenShadowRoundRectangle(graphics, tabPageRegion, brush, m_BlueColors, leftTopCornerStyle, leftBottomCornerStyle, 0, out openPoints);
            // The white interior uses ResizeRectangle(-3) with the same corner styles, so a band
            // of the blue fill stays visible as the frame.
            Rectangle innerRectangle = tabPageRegion.ResizeRectangle(-3);
            PointF[] innerOpenPoints;
            GraphicsPath innerPath = GetLeftOpenRoundRectanglePath(innerRectangle, leftTopCornerStyle, leftBottomCornerStyle, 0f, 0f, out innerOpenPoints);
            // Painted after the shadow layers so the white covers whatever of those layers falls
            // inside it.
            graphics.FillPath(Brushes.White, innerPath);
            brush.Dispose();
            pen.Dispose();
            // Outer frame points: index 0 on the top edge at the left side, index 1 on the bottom
            // edge.
            return openPoints;
        }

        /// <summary>
        /// Tabs overlap vertically by m_TabCoverHeight, so painting order decides which tab shows
        /// on top. The dictionary keeps each tab's two right-side open points for the edge lines.
        /// </summary>
        private Dictionary<TabPages, PointF[]> DrawTabs(TabControlPanel tabControlPanel, TabControlPanelPresentationInfo info, Rectangle tabPageRegion, Graphics graphics)
        {
            // Sorting a copy keeps the control's own TabPages order intact; indices below are
            // still looked up in the original list.
            List<TabPages> list = new List<TabPages>(tabControlPanel.TabPages);
            // The sort order comes from TabPageLevelComparer, built from the page list and
            // selected index; after reversing, later entries paint over earlier ones.
            IComparer<TabPages> comparer = new TabPageLevelComparer(tabControlPanel.TabPages, tabControlPanel.SelectedIndex);
            list.Sort(comparer);
            list.Reverse();
            Dictionary<TabPages, PointF[]> dictionary = new Dictionary<TabPages, PointF[]>();
            Pen pen = new Pen(m_SelectedBackgroundColor);
            Brush brush = pen.Brush;
            Pen unselectedPen = new Pen(m_UnselectedTabColor);
            Brush unselectedBrush = unselectedPen.Brush;
            for (int i = 0; i < list.Count; i++)
            {
                TabPages key = list[i];
                int index = tabControlPanel.TabPages.IndexOf(key);
                Rectangle rectangle = info.TabRegions[key];
                PointF[] openPoints;
                CornerStyle rightTopCornerStyle = CornerStyle.Outset;
                CornerStyle rightBottomCornerStyle = CornerStyle.Outset;
                // Same corner rules as DrawSelectedTabMask and DrawTabPageArea; the three must
                // stay in step or the joins will not meet.
                if (index == 0)
                {
                    rightTopCornerStyle = CornerStyle.Straight;
                }
                else if ((index == (tabControlPanel.TabPages.Count - 1)) && ((rectangle.Bottom + 20) >= tabPageRegion.Bottom))
                {
                    rightBottomCornerStyle = CornerStyle.Straight;
                }
                bool isSelected = index == tabControlPanel.SelectedIndex;
                // The selected tab gets the page color so it reads as part of the page; the others
                // get the lighter fill.
                Brush tabBrush = isSelected ? brush : unselectedBrush;
                // Both tables hold one row, so the level 0 passed below picks that row.
                Color[][] colorStyle = isSelected ? m_BlueColors : m_ShadowColors;
                DrawRightOpenShadowRoundRectangle(graphics, rectangle, tabBrush, colorStyle, rightTopCornerStyle, rightBottomCornerStyle, 0, out openPoints);

                // Keyed by page object, so duplicate page references in TabPages would share one
                // entry.
                dictionary[key] = openPoints;
                // A square corner leaves no flaring arc to meet the page, so unselected tabs get a
                // 10-pixel shadow stub extending right from the open point instead.
                if ((rightTopCornerStyle == CornerStyle.Straight) && !isSelected)
                {
                    DrawShadowLine(graphics, openPoints[0].X, openPoints[0].Y, openPoints[0].X + 10f, openPoints[0].Y, colorStyle, 0, ShadowDirection.Above);
                }
                if ((rightBottomCornerStyle == CornerStyle.Straight) && !isSelected)
                {
                    DrawShadowLine(graphics, openPoints[1].X, openPoints[1].Y, openPoints[1].X + 10f, openPoints[1].Y, colorStyle, 0, ShadowDirection.Below);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Example with TabSize 100x30, InnerPadding Left and Top 5 and SelectedIndex 1: tab 0 is
        /// (25,5,80,30), tab 1 is (5,30,100,30) and tab 2 is (25,55,80,30).
        /// </summary>
        private void GetTabRegions(TabControlPanel tabControlPanel, TabControlPanelPresentationInfo info)
        {
            Size tabSize = tabControlPanel.TabSize;
            List<TabPages> tabPages = tabControlPanel.TabPages;
            int top = tabControlPanel.InnerPadding.Top;
            int left = tabControlPanel.InnerPadding.Left;
            for (int i = 0; i < tabPages.Count; i++)
            {
                Rectangle rectangle = new Rectangle(left, top, tabSize.Width, tabSize.Height);
                // Only the selected tab keeps its full width and reaches the page; the others are
                // indented and narrowed by the same amount.
                if (i != tabControlPanel.SelectedIndex)
                {
                    rectangle.X += m_UnselectedTabIndent;
                    rectangle.Width -= m_UnselectedTabIndent;
                }
                info.TabRegions[tabPages[i]] = rectangle;
                // Steps by height minus 5, so each tab's top overlaps the previous tab's bottom.
                top += tabSize.Height - m_TabCoverHeight;
            }
        }

        /// <summary>
        /// The page starts where a full-width tab ends. For example, a 400x300 control with padding
        /// 5 and TabSize width 100 gives (105, 5, 290, 290).
        /// </summary>
        private static Rectangle GetTabPageRegion(TabControlPanel tabControlPanel)
        {
            Size tabSize = tabControlPanel.TabSize;
            Padding innerPadding = tabControlPanel.InnerPadding;
            int top = innerPadding.Top;
            int right = tabControlPanel.Width - innerPadding.Right;
            int left = innerPadding.Left + tabSize.Width;
            int bottom = tabControlPanel.Height - innerPadding.Bottom;
            Rectangle rectangle = new Rectangle(left, top, right - left, bottom - top);
            return rectangle;
        }

        /// <summary>
        /// Fills the shape once, then strokes one outline per color. Layer i uses
        /// ResizeRectangle(i) and corner sizes adjusted by 2*i, with each layer's color taken in
        /// order from the chosen row.
        /// </summary>
        private static void DrawRightOpenShadowRoundRectangle(Graphics graphics, Rectangle rectangle, Brush innerBrush, Color[][] colorStyle, CornerStyle rightTopCornerStyle, CornerStyle rightBottomCornerStyle, int shadowLevel, out PointF[] openPoints)
        {
            shadowLevel = Math.Max(0, shadowLevel);
            // Clamped against m_ShadowColors, which has one row, so the level is always 0
            // whichever table is passed.
            shadowLevel = Math.Min(shadowLevel, m_ShadowColors.Length - 1);
            Pen pen = new Pen(Color.White);
            Color[] colorArray = colorStyle[shadowLevel];
            // The fill uses the layer-0 path, and its open points are the ones returned to the
            // caller; each layer's own points are discarded.
            GraphicsPath path = GetRightOpenRoundRectanglePath(rectangle, rightTopCornerStyle, rightBottomCornerStyle, 0f, (float)colorArray.Length, out openPoints);
            Region region = new Region(path);
            // The region is built from an open path, which GDI+ closes implicitly, so the right
            // side is filled straight across.
            graphics.FillRegion(innerBrush, region);
            for (int i = 0; i < colorArray.Length; i++)
            {
                PointF[] layerOpenPoints;
                Rectangle rect = rectangle.ResizeRectangle(i);
                // The flaring corners move 2*i left and shrink per layer so they keep meeting the
                // page edge while the rounded corners grow.
                GraphicsPath layerPath = GetRightOpenRoundRectanglePath(rect, rightTopCornerStyle, rightBottomCornerStyle, (float)i, (float)colorArray.Length, out layerOpenPoints);
                pen.Color = colorArray[i];
                graphics.DrawPath(pen, layerPath);
            }
        }

        /// <summary>
        /// Mirror of DrawRightOpenShadowRoundRectangle for the page frame: the left side is open
        /// and the right corners are always rounded. The corner-style parameters apply to the left
        /// corners despite their names.
        /// </summary>
        private void DrawLeftOpenShadowRoundRectangle(Graphics graphics, Rectangle rectangle, Brush innerBrush, Color[][] colorStyle, CornerStyle rightTopCornerStyle, CornerStyle rightBottomCornerStyle, int shadowLevel, out PointF[] openPoints)
        {
            shadowLevel = Math.Max(0, shadowLevel);
            shadowLevel = Math.Max(shadowLevel, m_ShadowColors.Length - 1);
            Pen pen = new Pen(Color.White);
            Color[] colorArray = colorStyle[shadowLevel];
            // The open points of this layer-0 path are what DrawTabPageArea returns.
            GraphicsPath path = GetLeftOpenRoundRectanglePath(rectangle, rightTopCornerStyle, rightBottomCornerStyle, 0f, (float)colorArray.Length, out openPoints);
            Region region = new Region(path);
            graphics.FillRegion(innerBrush, region);
            // One stroke per color in the selected row, each on ResizeRectangle(i) with corner
            // sizes adjusted by 2*i.
            for (int i = 0; i < colorArray.Length; i++)
            {
                PointF[] layerOpenPoints;
                Rectangle rect = rectangle.ResizeRectangle(i);
                GraphicsPath layerPath = GetLeftOpenRoundRectanglePath(rect, rightTopCornerStyle, rightBottomCornerStyle, (float)i, (float)colorArray.Length, out layerOpenPoints);
                pen.Color = colorArray[i];
                graphics.DrawPath(pen, layerPath);
            }
        }

        /// <summary>
        /// Builds an outline with rounded left corners and open right ends. openPoints[0] and [1]
        /// are where the top and bottom edges end on the right; layerCount is not read.
        /// </summary>
        private static GraphicsPath GetRightOpenRoundRectanglePath(Rectangle rectangle, CornerStyle rightTopCornerStyle, CornerStyle rightBottomCornerStyle, float layerIndex, float layerCount, out PointF[] openPoints)
        {
            GraphicsPath path = new GraphicsPath();
            openPoints = new PointF[2];
            // Inner rounded corners grow with the layer index while flaring corners shrink. At
            // layer 3 these are 26 and 14.
            float ellipseWidth = m_RoundCornerEllipseWidth + (layerIndex * 2f);
            float ellipseHeight = m_RoundCornerEllipseHeight + (layerIndex * 2f);
            float outsetEllipseWidth = m_RoundCornerEllipseWidth - (layerIndex * 2f);
            float outsetEllipseHeight = m_RoundCornerEllipseHeight - (layerIndex * 2f);
            // Each case draws the top-right corner from its right end toward the left, so the path
            // starts at openPoints[0].
            switch (rightTopCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddArc((float)(rectangle.Right - ellipseWidth), (float)rectangle.Top, ellipseWidth, ellipseHeight, 0, -90f);
                    path.AddLine((float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Top, (float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Right, rectangle.Top + (ellipseHeight / 2f));
                    break;

                case CornerStyle.Outset:
                    // The arc box lies above the top edge. At layer 0 it spans (Right-20, Top-20,
                    // 20, 20) and sweeps from (Right, Top-10) down to (Right-10, Top), flaring up
                    // and out to meet the page edge.
                    path.AddArc((float)((rectangle.Right - (layerIndex * 2f)) - outsetEllipseWidth), (float)(rectangle.Top - outsetEllipseHeight), outsetEllipseWidth, outsetEllipseHeight, 0f, 90f);
                    path.AddLine((float)((rectangle.Right - (layerIndex * 2f)) - (outsetEllipseWidth / 2f)), (float)rectangle.Top, (float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)(rectangle.Right - (layerIndex * 2f)), (float)(rectangle.Top - (outsetEllipseHeight / 2f)));
                    break;

                // Square top corner: only the straight edge, shortened by the layer index.
                case CornerStyle.Straight:
                    path.AddLine((float)(rectangle.Right - layerIndex), (float)rectangle.Top, (float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Right, (float)rectangle.Top);
                    break;
            }
            // Top-left corner, then the left side, then the bottom-left corner. GraphicsPath links
            // each new segment to the previous end, so the outline stays continuous.
            path.AddArc((float)rectangle.Left, (float)rectangle.Top, ellipseWidth, ellipseHeight, 270f, -90f);
            path.AddLine((float)rectangle.Left, rectangle.Top + (ellipseHeight / 2f), (float)rectangle.Left, rectangle.Bottom - (ellipseHeight / 2f));
            path.AddArc((float)rectangle.Left, (float)(rectangle.Bottom - ellipseHeight), ellipseWidth, ellipseHeight, 180f, -90f);
            // Bottom right mirrors the top: the outline ends at openPoints[1], below the bottom
            // edge for Outset.
            switch (rightBottomCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddLine((float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)(rectangle.Right - ellipseWidth), (float)(rectangle.Bottom - ellipseHeight), ellipseWidth, ellipseHeight, 90f, -90f);
                    openPoints[1] = new PointF((float)rectangle.Right, (float)(rectangle.Bottom - (ellipseWidth / 2f)));
                    break;

                // Flaring arc below the bottom edge. At layer 0 it runs from (Right-10, Bottom) to
                // (Right, Bottom+10).
                case CornerStyle.Outset:
                    path.AddLine((float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)((rectangle.Right - (layerIndex * 2f)) - (outsetEllipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)((rectangle.Right - (layerIndex * 2f)) - outsetEllipseWidth), (float)rectangle.Bottom, outsetEllipseWidth, outsetEllipseHeight, 270f, 90f);
                    openPoints[1] = new PointF((float)(rectangle.Right - (layerIndex * 2f)), (float)(rectangle.Bottom + (outsetEllipseHeight / 2f)));
                    break;

                case CornerStyle.Straight:
                    path.AddLine((float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)(rectangle.Right - layerIndex), (float)rectangle.Bottom);
                    openPoints[1] = new PointF((float)rectangle.Right, (float)rectangle.Bottom);
                    break;
            }
            return path;
        }

        /// <summary>
        /// Mirror of GetRightOpenRoundRectanglePath: rounded right corners and open left ends, with
        /// openPoints on the left side; layerCount is not read.
        /// </summary>
        private static GraphicsPath GetLeftOpenRoundRectanglePath(Rectangle rectangle, CornerStyle leftTopCornerStyle, CornerStyle leftBottomCornerStyle, float layerIndex, float layerCount, out PointF[] openPoints)
        {
            openPoints = new PointF[2];
            GraphicsPath path = new GraphicsPath();
            float ellipseWidth = m_RoundCornerEllipseWidth + (layerIndex * 2f);
            float ellipseHeight = m_RoundCornerEllipseHeight + (layerIndex * 2f);
            float outsetEllipseWidth = m_RoundCornerEllipseWidth - (layerIndex * 2f);
            float outsetEllipseHeight = m_RoundCornerEllipseHeight - (layerIndex * 2f);
            // Top-left corner choices mirror the right-open version, shifting flaring arcs 2*i to
            // the right per layer.
            switch (leftTopCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddArc((float)rectangle.Left, (float)rectangle.Top, ellipseWidth, ellipseHeight, 180f, 90f);
                    path.AddLine((float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Top, (float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Left, rectangle.Top + (ellipseHeight / 2f));
                    break;

                case CornerStyle.Outset:
                    path.AddArc((float)(rectangle.Left + (layerIndex * 2f)), (float)(rectangle.Top - outsetEllipseHeight), outsetEllipseWidth, outsetEllipseHeight, 180f, -90f);
                    path.AddLine((float)((rectangle.Left + (layerIndex * 2f)) + (outsetEllipseWidth / 2f)), (float)rectangle.Top, (float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)(rectangle.Left + (layerIndex * 2f)), (float)(rectangle.Top - (outsetEllipseHeight / 2f)));
                    break;

                case CornerStyle.Straight:
                    path.AddLine((float)(rectangle.Left + layerIndex), (float)rectangle.Top, (float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Left, (float)rectangle.Top);
                    break;
            }
            // The right side is always rounded top and bottom, since nothing attaches there.
            path.AddArc((float)(rectangle.Right - ellipseWidth), (float)rectangle.Top, ellipseWidth, ellipseHeight, 270f, 90f);
            path.AddLine((float)rectangle.Right, rectangle.Top + (ellipseHeight / 2f), (float)rectangle.Right, rectangle.Bottom - (ellipseHeight / 2f));
            path.AddArc((float)(rectangle.Right - ellipseWidth), (float)(rectangle.Bottom - ellipseHeight), ellipseWidth, ellipseHeight, 0f, 90f);
            // The outline finishes at the bottom-left open point.
            switch (leftBottomCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddLine((float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)(rectangle.Left + (ellipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)rectangle.Left, (float)(rectangle.Bottom - ellipseHeight), ellipseWidth, ellipseHeight, 90f, 90f);
                    openPoints[1] = new PointF((float)rectangle.Left, (float)(rectangle.Bottom - (ellipseHeight / 2f)));
                    break;

                case CornerStyle.Outset:
                    path.AddLine((float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)((rectangle.Left + (layerIndex * 2f)) + (outsetEllipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)(rectangle.Left + (layerIndex * 2f)), (float)rectangle.Bottom, outsetEllipseWidth, outsetEllipseHeight, 270f, -90f);
                    openPoints[1] = new PointF((float)(rectangle.Left + (layerIndex * 2f)), (float)(rectangle.Bottom + (outsetEllipseHeight / 2f)));
                    break;

                case CornerStyle.Straight:
                    path.AddLine((float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Bottom, (float)(rectangle.Left + layerIndex), (float)rectangle.Bottom);
                    openPoints[1] = new PointF((float)rectangle.Left, (float)rectangle.Bottom);
                    break;
            }
            return path;
        }

        /// <summary>
        /// Draws a gradient edge as one line per color, moving each copy one unit further in the
        /// chosen direction. The color row comes from colorStyle clamped to its row count.
        /// </summary>
        private static void DrawShadowLine(Graphics graphics, float x1, float y1, float x2, float y2, Color[][] colorStyle, int shadowLevel, ShadowDirection shadowDirection)
        {
            // Starting at pi/2 covers vertical lines, where the slope division below would divide
            // by zero.
            float angle = 1.5707964f;
            float direction = 1f;
            if (shadowDirection == ShadowDirection.Above)
            {
                direction = -direction;
            }
            shadowLevel = Math.Max(0, shadowLevel);
            shadowLevel = Math.Min(shadowLevel, colorStyle.Length - 1);
            // For non-vertical lines the angle is the arctangent of the slope.
            if (x2 != x1)
            {
                angle = (float)Math.Atan((double)((y2 - y1) / (x2 - x1)));
            }
            float cos = (float)Math.Cos((double)angle);
            float sin = (float)Math.Sin((double)angle);
            Pen pen = new Pen(Color.White);
            // Offsets: a horizontal line (angle 0) moves 1 in y, and a vertical line (angle pi/2)
            // moves about 1 in x. Above moves toward negative coordinates, upward or leftward.
            for (int i = 0; i < colorStyle[shadowLevel].Length; i++)
            {
                Color color = colorStyle[shadowLevel][i];
                pen.Color = color;
                graphics.DrawLine(pen, x1, y1, x2, y2);
                // All four coordinates shift together so each copy stays parallel to the first
                // line.
                x1 += sin * direction;
                y1 += cos * direction;
                x2 += sin * direction;
                y2 += cos * direction;
            }
        }

        /// <summary>
        /// Outline used for the white selected-tab mask. Unlike GetRightOpenRoundRectanglePath it
        /// draws no left arcs, so the left corners come out square as the segments are joined.
        /// </summary>
        private static GraphicsPath GetRightRoundOpenRectanglePath(Rectangle rectangle, CornerStyle rightTopCornerStyle, CornerStyle rightBottomCornerStyle, float layerIndex, float layerCount, out PointF[] openPoints)
        {
            GraphicsPath path = new GraphicsPath();
            openPoints = new PointF[2];
            float ellipseWidth = m_RoundCornerEllipseWidth + (layerIndex * 2f);
            float ellipseHeight = m_RoundCornerEllipseHeight + (layerIndex * 2f);
            float outsetEllipseWidth = m_RoundCornerEllipseWidth - (layerIndex * 2f);
            float outsetEllipseHeight = m_RoundCornerEllipseHeight - (layerIndex * 2f);
            switch (rightTopCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddArc((float)(rectangle.Right - ellipseWidth), (float)rectangle.Top, ellipseWidth, ellipseHeight, 0, -90f);
                    path.AddLine((float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Top, (float)rectangle.Left, (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Right, rectangle.Top + (ellipseHeight / 2f));
                    break;

                case CornerStyle.Outset:
                    path.AddArc((float)((rectangle.Right - (layerIndex * 2f)) - outsetEllipseWidth), (float)(rectangle.Top - outsetEllipseHeight), outsetEllipseWidth, outsetEllipseHeight, 0f, 90f);
                    path.AddLine((float)((rectangle.Right - (layerIndex * 2f)) - (outsetEllipseWidth / 2f)), (float)rectangle.Top, (float)rectangle.Left, (float)rectangle.Top);
                    openPoints[0] = new PointF((float)(rectangle.Right - (layerIndex * 2f)), (float)(rectangle.Top - (outsetEllipseHeight / 2f)));
                    break;

                case CornerStyle.Straight:
                    path.AddLine((float)rectangle.Right, (float)rectangle.Top, (float)rectangle.Left, (float)rectangle.Top);
                    openPoints[0] = new PointF((float)rectangle.Right, (float)rectangle.Top);
                    break;
            }
            // The left side is drawn inset from both ends by half the corner height. The implicit
            // joins to the top and bottom edges close the square corners.
            path.AddLine((float)rectangle.Left, rectangle.Top + (ellipseHeight / 2f), (float)rectangle.Left, rectangle.Bottom - (ellipseHeight / 2f));
            switch (rightBottomCornerStyle)
            {
                case CornerStyle.Inset:
                    path.AddLine((float)rectangle.Left, (float)rectangle.Bottom, (float)(rectangle.Right - (ellipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)(rectangle.Right - ellipseWidth), (float)(rectangle.Bottom - ellipseHeight), ellipseWidth, ellipseHeight, 90f, -90f);
                    openPoints[1] = new PointF((float)rectangle.Right, (float)(rectangle.Bottom - (ellipseWidth / 2f)));
                    break;

                case CornerStyle.Outset:
                    path.AddLine((float)rectangle.Left, (float)rectangle.Bottom, (float)((rectangle.Right - (layerIndex * 2f)) - (outsetEllipseWidth / 2f)), (float)rectangle.Bottom);
                    path.AddArc((float)((rectangle.Right - (layerIndex * 2f)) - outsetEllipseWidth), (float)rectangle.Bottom, outsetEllipseWidth, outsetEllipseHeight, 270f, 90f);
                    openPoints[1] = new PointF((float)(rectangle.Right - (layerIndex * 2f)), (float)(rectangle.Bottom + (outsetEllipseHeight / 2f)));
                    break;

                case CornerStyle.Straight:
                    path.AddLine((float)rectangle.Left, (float)rectangle.Bottom, (float)rectangle.Right, (float)rectangle.Bottom);
                    openPoints[1] = new PointF((float)rectangle.Right, (float)rectangle.Bottom);
                    break;
            }
            return path;
        }

        // Nested Types
        private enum CornerStyle
        {
            /// <summary>
            /// Rounded corner curving inward within the rectangle.
            /// </summary>
            Inset,
            /// <summary>
            /// Arc outside the rectangle that flares outward so the edge curves into the
            /// neighbouring shape.
            /// </summary>
            Outset,
            /// <summary>
            /// Square corner with no arc, used where two shapes align flush.
            /// </summary>
            Straight
        }

        /// <summary>
        /// Chooses the sign of the per-layer offset in DrawShadowLine.
        /// </summary>
        private enum ShadowDirection
        {
            /// <summary>
            /// Negative offset: upward for horizontal lines, leftward for vertical ones.
            /// </summary>
            Above,
            Below
        }
    }
}
