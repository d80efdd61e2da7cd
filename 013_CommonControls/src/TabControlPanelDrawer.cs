/*
 * Paints a TabControlPanel with its tabs stacked in a column down the left side. It records each
 * visible tab's clickable region, the scroll button regions and the page area in a fresh
 * TabControlPanelPresentationInfo for the caller. Draw creates that info and hands it to args, and
 * DrawTabControl routes to the left-column layout. DrawTabControlDockLeft first measures and draws
 * the tab contents, then outlines every tab at the shared widest width. After that it frames the
 * page area, draws the scroll triangles, and returns the page bounds. The two image-and-text
 * helpers share one sizing rule so that measuring and drawing agree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommonControls
{
    /// <summary>
    /// 关联增强TabControl的绘制器。
    /// </summary>
    internal class TabControlPanelDrawer : IControlDrawer
    {
        #region IControlDrawer 成员

        /// <summary>
        /// 绘制关联控件。
        /// </summary>
        /// <param name="control">要绘制的关联控件。</param>
        /// <param name="args">绘制参数。</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Any other IPresentationSeparated is rejected with ArgumentException.
            TabControlPanel selfControl = control as TabControlPanel;
            if (selfControl == null)
            {
                throw new ArgumentException("Is not a TabControlPanel", "control");
            }

            // A new info object is created for every paint. Hit regions from the previous paint
            // never carry over.
            TabControlPanelPresentationInfo info = new TabControlPanelPresentationInfo();
            args.PresenatationInfo = info;
            Graphics graphics = args.Graphics;

            //按自绘控件类型绘制。
            Rectangle displayRectangle = DrawTabControl(selfControl, graphics, info);
            info.TabPageBounds = displayRectangle;
        }

        private Rectangle DrawTabControl(TabControlPanel tabControl, Graphics graphics, TabControlPanelPresentationInfo presentationInfo)
        {
            // A panel without child controls gets no drawing. Its TabPageBounds become
            // Rectangle.Empty and the info's regions stay empty.
            if (tabControl.Controls.Count == 0)
            {
                return Rectangle.Empty;
            }

            return DrawTabControlDockLeft(tabControl, graphics, presentationInfo);
        }

        private Rectangle DrawTabControlDockLeft(TabControlPanel tabControl, Graphics graphics, TabControlPanelPresentationInfo presentationInfo)
        {
            // The pen's brush carries the control's BackColor. It fills the background now, and
            // later the same pen erases part of a border line.
            Pen pen = new Pen(tabControl.BackColor);
            Brush backBrush = pen.Brush;
            Pen selectedPen = new Pen(tabControl.SelectedBorderColor, tabControl.BorderWidth);
            Pen unselectedPen = new Pen(tabControl.UnselectedBorderColor, tabControl.BorderWidth);
            Dictionary<TabPages, Rectangle> regionDictionary = new Dictionary<TabPages, Rectangle>();

            int maxTabWidth = 0;
            graphics.FillRectangle(backBrush, tabControl.Bounds);
            int topMargin = 0;
            int leftMargin = tabControl.BorderWidth;
            // Space is kept at the bottom for the two scroll triangles, which need
            // 2*ScrollButtonSize + 3*ScrollButtonMargin. For example, a size of 8 and a margin of
            // 3 keep 25 pixels, so tabs stop above Height - 25.
            int scrollAreaHeight = tabControl.ScrollButtonSize * 2 + 3 * tabControl.ScrollButtonMargin;
            int maxTabBoundsBottom = tabControl.Height - scrollAreaHeight;
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                TabPages tabPage = tabControl.TabPages[i];

                Image tabIcon = tabPage.Image;
                string tabText = tabPage.Text;
                // TabStyle.Image drops the text and TabStyle.Text drops the icon. Any other style
                // keeps both.
                switch (tabControl.TabStyle)
                {
                    case TabStyle.Image:
                        tabText = string.Empty;
                        break;
                    case TabStyle.Text:
                        tabIcon = null;
                        break;
                }

                Point startPoint = new Point(leftMargin + tabControl.TabTextMargin, topMargin + tabControl.TabTextMargin);
                Font textFont = (tabPage == tabControl.SelectedTab) ? tabControl.SelectedTabFont : tabControl.TabFont;
                // Every tab is measured with SelectedTabFont, whether or not it is selected. A
                // tab's size therefore does not change when the selection moves to or from it.
                // Only the drawing font differs.
                Size tabSize = MeasureImageAndTextSize(graphics, tabIcon, tabText, tabControl.ImageSize, tabControl.SelectedTabFont);
                tabSize.Width += 2 * tabControl.TabTextMargin;
                tabSize.Height += 2 * tabControl.TabTextMargin + tabControl.BorderWidth / 2;
                // Tabs above TopTabDisplayedIndex still count toward maxTabWidth, even though they
                // are not drawn. Tabs after the loop breaks are never measured.
                if (maxTabWidth < tabSize.Width)
                {
                    maxTabWidth = tabSize.Width;
                }

                // Only tabs from TopTabDisplayedIndex onward are drawn and recorded. The text
                // start point was computed before topMargin gets the extra BorderWidth.
                if (tabControl.TopTabDisplayedIndex <= i)
                {
                    topMargin += tabControl.BorderWidth;
                    DrawImageAndText(graphics, startPoint, tabIcon, tabText, tabControl.ImageSize, textFont,
                        tabControl.SelectedTabFont, Color.Black, tabControl.ImageTextDistance);
                    Rectangle region = new Rectangle(leftMargin, topMargin, tabSize.Width, tabSize.Height);
                    regionDictionary.Add(tabPage, region);
                    // Example with BorderWidth 2, TabTextMargin 4, TabBlankWidth 0 and 20-pixel
                    // content: tabSize.Height is 20 + 8 + 1 = 29. After the first tab topMargin
                    // becomes 0 + 2 + 29 + 2 + 0 + 8 = 41. The stop test then uses the current
                    // tab's height as an estimate of the next one.
                    topMargin += tabSize.Height + tabControl.BorderWidth + tabControl.TabBlankWidth + 2 * tabControl.TabTextMargin;
                    if (topMargin + tabSize.Height >= maxTabBoundsBottom)
                    {
                        break;
                    }
                }
            }

            foreach (var pair in regionDictionary)
            {
                Rectangle bounds = pair.Value;
                // The second pass widens every recorded tab to maxTabWidth, so all outlines share
                // one right edge, and shifts it by half a border width for the centred pen. With
                // BorderWidth 2 and leftMargin 2, the right edge is 2 - 1 + maxTabWidth - 1 =
                // maxTabWidth. That is exactly the page frame's left x.
                Rectangle region = new Rectangle(bounds.Left - tabControl.BorderWidth / 2, bounds.Top - tabControl.BorderWidth / 2,
                    maxTabWidth - tabControl.BorderWidth / 2, bounds.Height + tabControl.BorderWidth / 2);
                presentationInfo.TabRegions.Add(pair.Key, region);
                if (pair.Key == tabControl.SelectedTab)
                {
                    graphics.DrawRectangle(selectedPen, region);
                }
                else
                {
                    graphics.DrawRectangle(unselectedPen, region);
                }
            }
            // Frames the page area to the right of the tab column with the selected border colour.
            graphics.DrawRectangle(selectedPen, maxTabWidth, tabControl.BorderWidth / 2,
                tabControl.Width - maxTabWidth - tabControl.BorderWidth / 2, tabControl.Height - tabControl.BorderWidth);

            // If the selected tab is visible, a BackColor line over its right edge removes the
            // frame segment there. The selected tab then opens straight into the page area.
            if (presentationInfo.TabRegions.ContainsKey(tabControl.SelectedTab))
            {
                Rectangle region = presentationInfo.TabRegions[tabControl.SelectedTab];
                pen.Width = tabControl.BorderWidth;
                graphics.DrawLine(pen, region.Right, region.Top + tabControl.BorderWidth / 2, region.Right, region.Bottom - tabControl.BorderWidth / 2);
            }


            //绘制滚动按钮。
            selectedPen.Width = 1;
            // Backward scrolling needs a hidden tab above, and forward scrolling needs a page
            // beyond the ones drawn. With ScrollButtonStyle.Auto and neither true, no triangles
            // are drawn and the scroll regions are never assigned on this new info.
            bool couldScrollPrev = tabControl.TopTabDisplayedIndex > 0;
            bool couldScrollNext = tabControl.TabPages.Count > tabControl.TopTabDisplayedIndex + regionDictionary.Count;
            if (tabControl.ScrollButtonStyle == ScrollButtonStyle.Show || (tabControl.ScrollButtonStyle == ScrollButtonStyle.Auto && (couldScrollPrev || couldScrollNext)))
            {
                // Upward triangle centred on the tab column, with its apex at Height - 2*margin -
                // 2*size and its base one size lower. The downward triangle below ends one margin
                // above the bottom.
                Point[] prevPoints = new Point[]{
                    new Point(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2,tabControl.Height - 2 * tabControl.ScrollButtonMargin - tabControl.ScrollButtonSize),
                    new Point(maxTabWidth / 2,tabControl.Height - 2 * tabControl.ScrollButtonMargin - 2 * tabControl.ScrollButtonSize),
                    new Point(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2 + tabControl.ScrollButtonSize,
                        tabControl.Height - 2 * tabControl.ScrollButtonMargin - tabControl.ScrollButtonSize)
                    };

                graphics.DrawPolygon(selectedPen, prevPoints);
                // Only an available direction gets a filled triangle and a hit region matching the
                // triangle's bounding box. Otherwise the outline is drawn and the region set to
                // Empty, so clicks there miss.
                if (couldScrollPrev)
                {
                    graphics.FillPolygon(selectedPen.Brush, prevPoints);
                    presentationInfo.PreviousScrollRegion = new Rectangle(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2,
                        tabControl.Height - 2 * tabControl.ScrollButtonMargin - 2 * tabControl.ScrollButtonSize,
                        tabControl.ScrollButtonSize, tabControl.ScrollButtonSize);
                }
                else
                {
                    presentationInfo.PreviousScrollRegion = Rectangle.Empty;
                }

                Point[] nextPoints = new Point[]{
                    new Point(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2,tabControl.Height - tabControl.ScrollButtonMargin - tabControl.ScrollButtonSize),
                    new Point(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2 + tabControl.ScrollButtonSize,
                        tabControl.Height - tabControl.ScrollButtonMargin - tabControl.ScrollButtonSize),
                    new Point(maxTabWidth / 2,tabControl.Height - tabControl.ScrollButtonMargin)
                    };
                graphics.DrawPolygon(selectedPen, nextPoints);
                if (couldScrollNext)
                {
                    graphics.FillPolygon(selectedPen.Brush, nextPoints);
                    presentationInfo.NextScrollRegion = new Rectangle(maxTabWidth / 2 - tabControl.ScrollButtonSize / 2,
                        tabControl.Height - tabControl.ScrollButtonMargin - tabControl.ScrollButtonSize,
                        tabControl.ScrollButtonSize, tabControl.ScrollButtonSize);
                }
                else
                {
                    presentationInfo.NextScrollRegion = Rectangle.Empty;
                }
            }

            // Counts only the tabs drawn in this paint, from TopTabDisplayedIndex up to where the
            // column filled.
            presentationInfo.DisplayedTabNumber = presentationInfo.TabRegions.Count;

            // Page area right of the tab column, inset by BorderWidth on every side from the frame
            // drawn above.
            Rectangle maxTabBounds = new Rectangle(maxTabWidth + tabControl.BorderWidth, tabControl.BorderWidth,
                tabControl.Width - maxTabWidth - 2 * tabControl.BorderWidth, tabControl.Height - 2 * tabControl.BorderWidth);
            return maxTabBounds;
        }

        private Rectangle DrawTabControlDockRight(TabControlPanel tabControl, Graphics graphics, TabControlPanelPresentationInfo presentationInfo)
        {
            return Rectangle.Empty;
        }

        private Rectangle DrawTabControlDockTop(TabControlPanel tabControl, Graphics graphics, TabControlPanelPresentationInfo presentationInfo)
        {
            return Rectangle.Empty;
        }

        private Rectangle DrawTabControlDockBottom(TabControlPanel tabControl, Graphics graphics, TabControlPanelPresentationInfo presentationInfo)
        {
            return Rectangle.Empty;
        }

        /// <summary>
        /// Image and text share the taller of their two heights and are bottom-aligned to it. The
        /// text starts right after the image. The returned width adds distanceImageAndItem when
        /// there is text.
        /// </summary>
        private Size DrawImageAndText(Graphics graphics, Point startPoint, Image image, string text, Size imageSize, Font textFont, Font textMeasureFont, Color textColor, int distanceImageAndItem)
        {
            Size textSize = graphics.MeasureString(text, textMeasureFont).ToSize();
            int height = textSize.Height;
            int width = 0;
            if (image != null)
            {
                height = (imageSize.Height > height) ? imageSize.Height : height;
                graphics.DrawImage(image, startPoint.X, startPoint.Y + height - imageSize.Height, imageSize.Width, imageSize.Height);
                startPoint.X += imageSize.Width;
                width += imageSize.Width;
            }

            if (!string.IsNullOrEmpty(text))
            {
                width += distanceImageAndItem;
                Pen textPen = new Pen(textColor);
                graphics.DrawString(text, textFont, textPen.Brush, startPoint.X, startPoint.Y + height - textSize.Height);
                width += textSize.Width;
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Uses the same height and width rule as DrawImageAndText but draws nothing, and it adds
        /// no image-to-text distance.
        /// </summary>
        private Size MeasureImageAndTextSize(Graphics graphics, Image image, string text, Size imageSize, Font textMeasureFont)
        {
            Size textSize = graphics.MeasureString(text, textMeasureFont).ToSize();
            int height = textSize.Height;
            int width = 0;
            if (image != null)
            {
                height = (imageSize.Height > height) ? imageSize.Height : height;
                width += imageSize.Width;
            }

            if (!string.IsNullOrEmpty(text))
            {
                width += textSize.Width;
            }

            return new Size(width, height);
        }

        #endregion
    }
}
