/*
 * Owner-draws the rows of a CustomListView. Draw reads the presentation info attached to
 * PresentationArgs and, by its Type, paints either a whole row item or that item's grid lines, and
 * does nothing for the no-item grid-line type. A row is painted as background fill, then the
 * selection image or colour, an optional small image, and finally the first sub-item's text
 * aligned like the first column. When the args carry no ListViewPresentationInfo, or the control
 * is not a CustomListView, only a log entry is written.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.ListView
{
    public class ListStyleDrawer : IControlDrawer
    {
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            ListViewPresentationInfo p_Lvpi = args.PresenatationInfo as ListViewPresentationInfo;
            CustomListView l_CustomListView = control as CustomListView;

            // Both casts must succeed; otherwise the else branch logs a message, including in the
            // case where only the control type is wrong.
            if ((null != p_Lvpi) && (null != l_CustomListView))
            {
                switch (p_Lvpi.Type)
                {
                    case DrawType.RowItem:
                        // Both drawing paths need an item, so a RowItem or ItemGridLine request
                        // without one draws nothing.
                        if (null != p_Lvpi.Item)
                        {
                            DrawRowItem(l_CustomListView, p_Lvpi.Item, args.Graphics, args.ClipRectangle);
                        }
                        break;
                    case DrawType.ItemGridLine:
                        if (null != p_Lvpi.Item)
                        {
                            DrawItemGirdLines(l_CustomListView, p_Lvpi.Item, args.Graphics, args.ClipRectangle);
                        }
                        break;
                    case DrawType.NoItemGridLine:
                        break;
                }
            }
            else
            {
                LoggerManager.Default.WriteLog("The incoming presentationinfo is null", 3, LogCategory.SystemLog, this);
            }
        }

        private void DrawItemGirdLines(CustomListView listView, System.Windows.Forms.ListViewItem item, Graphics g, Rectangle rectangle)
        {
            if (listView.ShowHGrid)
            {
                // The horizontal line is drawn at rectangle.Top + RowHeight, which is the bottom
                // of the row band starting at the clip's top. It runs from the clip's left edge to
                // 1000 pixels past the clip width.
                Rectangle clientBounds = new Rectangle(rectangle.Left, rectangle.Top, 1000 + rectangle.Width, listView.RowHeight);
                g.DrawLine(new Pen(listView.HeaderBorderColor), clientBounds.Left, clientBounds.Bottom, clientBounds.Right, clientBounds.Bottom);
            }

            if (listView.ShowVGrid)
            {
                Rectangle outBound = item.Bounds;
                // The vertical line sits on the item's last pixel column (Right - 1), so it stays
                // inside item.Bounds.
                g.DrawLine(new Pen(listView.HeaderBorderColor), outBound.Right - 1, outBound.Top, outBound.Right - 1, outBound.Bottom);
            }
        }

        private void DrawRowItem(CustomListView listView, System.Windows.Forms.ListViewItem item, Graphics g, Rectangle rectangle)
        {
            try
            {
                SizeF textSizeF = g.MeasureString(item.Text, listView.RowFont);
                
                // Vertical offset that centres one line of RowFont text in the clip rectangle's
                // height, not in item.Bounds. For example, a 24-pixel clip and 14-pixel-high text
                // give (24-14)/2 = 5.
                int textTop = (int)((rectangle.Height - textSizeF.Height) / 2F);
                
                Rectangle backRect = rectangle;
                // The whole clip rectangle is cleared to the list's BackColor first, so the
                // selection fill and the text never blend with an earlier paint.
                g.FillRectangle(new SolidBrush(listView.BackColor), backRect);

                if (item.Selected)
                {
                    // A selection image, when set, takes precedence over SelectRowBackColor and is
                    // stretched to item.Bounds.
                    if (listView.SelectRowBackImage != null)
                    {
                        g.DrawImage(listView.SelectRowBackImage, item.Bounds);
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(listView.SelectRowBackColor), item.Bounds);
                    }
                }

                // Text is kept to one line and trimmed with an ellipsis when it is wider than the
                // text rectangle.
                StringFormat drawTitleFormat = new StringFormat();
                drawTitleFormat.FormatFlags = StringFormatFlags.NoWrap;
                drawTitleFormat.Trimming = StringTrimming.EllipsisCharacter;

                if ((null != listView.Columns) && (listView.Columns.Count > 0))
                {
                    // Row text copies the first column's alignment; Left, Center and Right map to
                    // Near, Center and Far.
                    switch (listView.Columns[0].TextAlign)
                    {
                        case HorizontalAlignment.Center:
                            drawTitleFormat.Alignment = StringAlignment.Center;
                            break;
                        case HorizontalAlignment.Left:
                            drawTitleFormat.Alignment = StringAlignment.Near;
                            break;
                        case HorizontalAlignment.Right:
                            drawTitleFormat.Alignment = StringAlignment.Far;
                            break;
                    }
                }
                else
                {
                    drawTitleFormat.Alignment = StringAlignment.Near;
                }

                if (null != listView.SmallImageList)
                {
                    // The image is chosen by the item's position Index in the list, not by its
                    // ImageIndex, and it is skipped when the list holds fewer images than that
                    // index.
                    if (item.Index < listView.SmallImageList.Images.Count)
                    {
                        Image image = listView.SmallImageList.Images[item.Index];
                        Rectangle imageRect = item.Bounds;
                        int txtImageYDistance = (listView.RowHeight - image.Height) / 2;
                        imageRect.Y = imageRect.Y + txtImageYDistance;
                        // The image is placed to the left of the text offset, with its right edge
                        // 1 pixel before TextShiftRightLength, and centred in RowHeight. For
                        // RowHeight 24 and a 16-pixel image, it sits 4 pixels below the item top.
                        imageRect.X = item.Bounds.X + CustomListView.TextShiftRightLength - image.Width - 1;
                        imageRect.Width = image.Width;
                        var textwidth = g.MeasureString(item.SubItems[0].Text, listView.RowFont).Width;
                        imageRect.Height = image.Height;
                        g.DrawImage(image, imageRect);
                    }
                }

                // The text rectangle starts TextShiftRightLength pixels right of the item and
                // loses the same amount of width, so the text never overlaps the image column.
                Rectangle textRect = item.Bounds;
                textRect.X = textRect.X + CustomListView.TextShiftRightLength;
                textRect.Y = textRect.Y + textTop;
                textRect.Width = textRect.Width - CustomListView.TextShiftRightLength;
                // Only the first sub-item's text is drawn here.
                g.DrawString(item.SubItems[0].Text, listView.RowFont, new SolidBrush(listView.RowForeColor), textRect, drawTitleFormat);

            }
            catch (Exception ex)
            {
            }
        }
    }
}
