/*
 * Lays out and paints the header row of a collapsible panel: an expand or collapse mark, an
 * optional icon, the caption text and one-pixel separator lines. Draw first measures the label
 * into a CollapsibleHeaderLabelInfo kept on the presentation args, then sets smoothing options,
 * then paints from the stored rectangles, so measuring must run before painting. The mark, the
 * text colour and the highlight follow the owning panel's Expanded and Enabled flags. A top line
 * appears only when the nearest visible earlier panel in the same parent is expanded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Panel
{
    internal class CollapsibleHeaderLabelDrawer : IControlDrawer
    {
        private static readonly Image ExpandedMark = CommonControls.Properties.Resources.PanelExpandedMark;
        private static readonly Image CollapsedMark = CommonControls.Properties.Resources.PanelCollapsedMark;
        private static readonly Image DisabledMark = CommonControls.Properties.Resources.PanelDisabledMark;
        /// <summary>
        /// Same RGB at full and at zero alpha, so the expanded highlight fades out from left to
        /// right.
        /// </summary>
        private static readonly Color HighlightStartColor = Color.FromArgb(0xff, 0x4f, 0x57, 0xef);
        private static readonly Color HighlightEndColor = Color.FromArgb(0x00, 0x4f, 0x57, 0xef);
        private static readonly Color HorizontalLineColor = Color.FromArgb(0x5C, 0x5C, 0x5C);
        private static readonly Brush HorizontalLineBrush = new SolidBrush(HorizontalLineColor);
        private static readonly Color CollapsedTextColor = Color.FromArgb(0xA6, 0xA6, 0xA6);
        private static readonly Brush CollapsedTextBrush = new SolidBrush(CollapsedTextColor);
        private static readonly Color DisabledTextColor = Color.FromArgb(77, 77, 77);
        private static readonly Brush DisabledTextBrush = new SolidBrush(DisabledTextColor);
        private static readonly Color ExpandedTextColor = Color.White;
        private static readonly Brush ExpandedTextBrush = new SolidBrush(ExpandedTextColor);
        /// <summary>
        /// Pixel spacings used by the layout; the text's left edge and the header height are sums
        /// of these.
        /// </summary>
        private const int MarkLeftMargin = 5;
        private const int MarkTextDistance = 9;
        private const int TextRightMargin = 5;
        private const int ContentTopMargin = 3;
        private const int ContentBottomMargin = 3;
        private const int HorizontalLineWidth = 1;
        private const int ContentUnderlineDistance = 3;
        private const int MarkIconDistance = 7;
        private const int IconTextDistance = 7;

        private static readonly Size IconSize = new Size(15, 15);
        #region IControlDrawer Members

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            CollapsibleHeaderLabel label = control as CollapsibleHeaderLabel;
            if (label == null)
            {
                throw new ArgumentException("Is not a CollapsibleHeaderLabel", "control");
            }
            // An existing info object is reused, otherwise a new one is stored back on args, so
            // the computed rectangles remain available after this call.
            CollapsibleHeaderLabelInfo info = args.PresenatationInfo as CollapsibleHeaderLabelInfo;
            if (info == null)
            {
                info = new CollapsibleHeaderLabelInfo();
                args.PresenatationInfo = info;
            }
            Graphics graphics = args.Graphics;
            MessureDisplay(label, graphics, info);
            PrepareDrawing(graphics);
            DrawLabel(label, graphics, info);
        }

        public void MessureDisplay(CollapsibleHeaderLabel label, Graphics graphics, CollapsibleHeaderLabelInfo info)
        {
            // With no owning panel the label is laid out as collapsed, and with no grandparent it
            // counts as first in its parent, so it gets no top line.
            bool headerExpanded = label.Owner != null ? label.Owner.Expanded : false;
            bool labelParentExist = label.Owner != null && label.Owner.Owner != null;
            CollapsiblePanelControl collapParent = labelParentExist ? label.Owner.Owner : null;
            int labelIndex = labelParentExist ? collapParent.Controls.GetChildIndex(label.Owner) : 0;
            if (labelIndex <= 0)
            {
                info.ToplineRectangle = Rectangle.Empty;
            }
            else
            {
                CollapsiblePanel previousPanel = null;
                // Walks backwards to the nearest visible CollapsiblePanel, skipping other controls
                // and hidden panels; if none is found or it is collapsed, the top line stays
                // empty.
                for (int pControlIndex = labelIndex - 1; pControlIndex >= 0; pControlIndex--)
                {
                    CollapsiblePanel p = collapParent.Controls[pControlIndex] as CollapsiblePanel;
                    if (p != null && p.Visible)
                    {
                        previousPanel = p;
                        break;
                    }
                }
                if(previousPanel != null && previousPanel.Expanded)
                {
                    info.ToplineRectangle = new Rectangle(0, 0, label.Width, HorizontalLineWidth);
                }
                else
                {
                    info.ToplineRectangle = Rectangle.Empty;
                }
            }

            //展开符号          ---基本元素1
            Image expMark = headerExpanded ? ExpandedMark : CollapsedMark;
            // A missing owner counts as enabled here, as the lines above allow for
            // a null owner.
            if (label.Owner != null && !label.Owner.Enabled)
            {
                expMark = DisabledMark;
            }
		    Rectangle markRect = new Rectangle();
            markRect.X = MarkLeftMargin;
            markRect.Size = expMark.Size;

            //文字              ---基本元素2
            Rectangle textRect = new Rectangle();
            // Example with a 9 px wide mark: its Right is 5 + 9 = 14, so text starts at 14 + 7 +
            // 15 + 7 = 43 with an icon or 14 + 9 = 23 without; a 200 px label then leaves 200 - 43
            // - 5 = 152 px of text width.
            textRect.X = label.Icon != null ? markRect.Right + MarkIconDistance + IconSize.Width + IconTextDistance : markRect.Right + MarkTextDistance;
            textRect.Width = label.Width - textRect.X - TextRightMargin;
            // An empty caption is measured as "A" so the row height still equals one line of the
            // font.
            string t = string.IsNullOrEmpty(label.Text) ? @"A" : label.Text;
            // With wrapping the measurement is limited to the text width, so a long caption yields
            // a taller multi-line height; without it the height is a single line.
            SizeF textSize = label.WrapContent ? graphics.MeasureString(t, label.Font, textRect.Width) : graphics.MeasureString(t, label.Font);
            textRect.Height = (int)Math.Round(textSize.Height);

            //图标             ---基本元素3
            Rectangle iconRect = new Rectangle();
            // Without an icon this rectangle stays empty with height 0, so it never raises the row
            // height computed below.
            if (label.Icon !=null)
            {
                iconRect.X = markRect.Right + MarkIconDistance;
                iconRect.Size = IconSize;                
            }

            //界面元素展示
            Size displaySz = new Size(label.Width, 0);
            //计算元素所占高度
            int elementMaxHeight = Math.Max(Math.Max(textRect.Height, expMark.Height), iconRect.Height);
            //垂直方向居中设置元素的位置
            markRect.Y = ContentTopMargin + (elementMaxHeight - markRect.Height) / 2;
            // Each element is centred on the tallest one: with text 15 px and a 9 px mark, the
            // mark's Y is 3 + (15 - 9) / 2 = 6 and the text's Y is 3.
            iconRect.Y = label.Icon != null ? ContentTopMargin + (elementMaxHeight - iconRect.Height) / 2 : 0;
            textRect.Y = ContentTopMargin + (elementMaxHeight - textRect.Height) / 2;
            //控件总体高度
            displaySz.Height = ContentTopMargin + elementMaxHeight 
                + ContentBottomMargin + HorizontalLineWidth;
            //下划线的位置
            Rectangle lineRect = new Rectangle(0, ContentTopMargin + elementMaxHeight + ContentBottomMargin,
                label.Width, HorizontalLineWidth);
            // lineRect.Bottom equals the height just summed, so this always adds one pixel; in the
            // example above 3 + 15 + 3 + 1 = 22 becomes 23.
            displaySz.Height = Math.Max(displaySz.Height, lineRect.Bottom + 1);

            info.ExpandMarkRectangle = markRect;
            info.TextRectangle = textRect;
            info.UnderlineRectangle = lineRect;
            info.IconRectangle = iconRect;
            info.ContentSize = displaySz;
        }
        #endregion

        private static void PrepareDrawing(Graphics graphics)
        {
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        private static void DrawLabel(CollapsibleHeaderLabel label, Graphics graphics, CollapsibleHeaderLabelInfo info)
        {
            //前景色通过Expanded标志关联，所以在这里控件Expanded标志并不起作用
            bool headerExpanded = label.Owner != null ? label.Owner.Expanded : false;
           
            if (headerExpanded)
            {
                // HighLightLength acts as a percentage of the content width, so 200 px at 50 gives
                // a 100 px highlight; multiplying before dividing keeps integer division from
                // truncating the ratio to zero.
                Rectangle highLightRect = new Rectangle(0, 0, info.ContentSize.Width * label.HighLightLength / 100, info.ContentSize.Height - 1);
                Brush highLightBrush = new System.Drawing.Drawing2D.LinearGradientBrush(highLightRect, HighlightStartColor, HighlightEndColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                graphics.FillRectangle(highLightBrush, highLightRect);
            }

            Image expMark = headerExpanded ? ExpandedMark : CollapsedMark;
            if (label.Owner != null && !label.Owner.Enabled)
            {
                expMark = DisabledMark;
            }
            graphics.DrawImage(expMark, info.ExpandMarkRectangle);

            // Unlike the mark and the text, this checks the label's own Enabled flag; a disabled
            // label falls back to Icon when IconDisabled is null.
            Image icon = label.Enabled ? label.Icon : label.IconDisabled??label.Icon;
            if (icon != null)
            {
                // Any failure while drawing the icon is swallowed, so the text and the lines are
                // still painted.
                try
                {
                    graphics.DrawImage(icon, info.IconRectangle);
                }
                catch
                {
                }
            }

            Brush textBrush = headerExpanded ? ExpandedTextBrush : CollapsedTextBrush;
            if (label.Owner != null && !label.Owner.Enabled)
            {
                textBrush = DisabledTextBrush;
            }
            // Without wrapping, text longer than TextRectangle is cut off with an ellipsis instead
            // of spilling past the row.
            if (label.WrapContent)
            {
                graphics.DrawString(label.Text, label.Font, textBrush, info.TextRectangle);
            }
            else
            {
                StringFormat fmt = new StringFormat();
                fmt.Trimming = StringTrimming.EllipsisCharacter;
                graphics.DrawString(label.Text, label.Font, textBrush, info.TextRectangle, fmt);
            }

            // Lines are painted last so they lie over the highlight; an empty rectangle has height
            // 0 and is skipped.
            if (info.ToplineRectangle.Height != 0)
            {
                graphics.FillRectangle(HorizontalLineBrush, info.ToplineRectangle);
            }

            if (info.UnderlineRectangle.Height != 0)
            {
                graphics.FillRectangle(HorizontalLineBrush, info.UnderlineRectangle);
            }            
        }
    }
}
