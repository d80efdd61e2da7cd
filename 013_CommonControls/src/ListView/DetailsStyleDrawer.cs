using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using CommonControls.ListView;
using System;

namespace CommonControls.ListView
{
    /// <summary>
    /// Paints the Details view of a CustomListView. Depending on the draw type it paints a row's
    /// text, grid lines under an item, or grid lines over the empty area.
    /// </summary>
    public class DetailsStyleDrawer : IControlDrawer
    {
        public  void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            ListViewPresentationInfo info = args.PresenatationInfo as ListViewPresentationInfo;
            CustomListView listView = control as CustomListView;
            // A wrong control or info type is only logged and nothing is drawn.
            if (info == null || listView == null)
            {
                LoggerManager.Default.WriteLog("The incoming presentationinfo is null", 3, LogCategory.LOCALEXCEPTION, this);
            }
            else
            {
                switch (info.Type)
                {
                    case DrawType.RowItem:
                        if (info.Item != null)
                            DrawRowItem(listView, info.Item, args.Graphics,args.ClipRectangle);
                        break;
                    case DrawType.NoItemGridLine:
                        DrawNoItemGridLines(listView, args.Graphics, args.ClipRectangle);
                        break;
                    case DrawType.ItemGridLine:
                        if (info.Item != null)
                            DrawItemGirdLines(listView, info.Item, args.Graphics, args.ClipRectangle);
                        break;
                   
                }
            }
        }

        /// <summary>
        /// Grid lines for one item row. The horizontal line runs 1000 pixels past the clip width so
        /// it reaches across columns beyond the clip.
        /// </summary>
        private void DrawItemGirdLines(CustomListView listView, ListViewItem item, Graphics g, Rectangle rectangle)
        {
            if (listView.ShowHGrid)
            {
                Rectangle row = new Rectangle( rectangle.Left, rectangle.Top, rectangle.Width+1000, listView.RowHeight);
                g.DrawLine(new Pen(listView.HeaderBorderColor,1), row.Left, row.Bottom, row.Right, row.Bottom);
            }
            if (listView.ShowVGrid)
            {
                int start = rectangle.Left;
                // No line follows the last column. Each vertical line sits 4 pixels right of that
                // column's edge.
                for (int i = 0; i < Math.Min(item.SubItems.Count, listView.Columns.Count) - 1; i++)
                {
                    Rectangle col = new Rectangle(start , rectangle.Top, listView.Columns[i].Width, listView.RowHeight);
                    g.DrawLine(new Pen(listView.HeaderBorderColor, 1),col.Right + 4, col.Top, col.Right + 4, col.Bottom);
                    start = col.Right;
                }
            }
        }

        /// <summary>
        /// Fills the empty area with row lines. One extra row covers a partial one: with a height
        /// of 95 and RowHeight 20, 95 / 20 + 1 = 5 lines are drawn.
        /// </summary>
        private void DrawNoItemGridLines(CustomListView listView, Graphics g, Rectangle rectangle)
        {
            if (listView.ShowHGrid)
            {
                int alienNum = rectangle.Height/listView.RowHeight+1;
                for (int i = 0; i < alienNum; i++)
                {
                    Rectangle row = new Rectangle( rectangle.Left, rectangle.Top + i * listView.RowHeight, rectangle.Width+10000, listView.RowHeight) ;
                    g.DrawLine(new Pen(listView.HeaderBorderColor, 1), row.Left, row.Bottom, row.Right, row.Bottom);
                }
                
            }

            if (listView.ShowVGrid)
            {
                int start = rectangle.Left;
                for (int i = 0; i < listView.Columns.Count - 1;i++ )
                {
                    // The column height of 1000 makes each vertical line run far below the top,
                    // covering the empty area.
                    Rectangle col = new Rectangle(start, rectangle.Top, listView.Columns[i].Width, 1000);
                    g.DrawLine(new Pen(listView.HeaderBorderColor, 1), col.Right + 4, col.Top, col.Right + 4, col.Bottom);
                    start = col.Right;
                }
            }
           
        }

        /// <summary>
        /// Paints the background, the selection highlight and each subitem's text. Any exception is
        /// swallowed, so a failed row is left partly drawn.
        /// </summary>
        private void DrawRowItem(CustomListView listView, ListViewItem item, Graphics g, Rectangle rectangle)
        {
            try
            {
                SizeF textSize = g.MeasureString(item.Text, listView.RowFont);
                // Vertical offset that centres one line of text. With a height of 24 and text 14
                // high it is 5.
                int vCenterStart = (int)((rectangle.Height - textSize.Height) / 2);
                
                g.FillRectangle(new SolidBrush(listView.BackColor), rectangle);
               
                if (item.Selected)
                {
                    if (listView.SelectRowBackImage != null)
                    {   
                        g.DrawImage(listView.SelectRowBackImage,rectangle);
                    }
                    else
                    {
                        // Without an image, the highlight is widened by 10000 so the selection
                        // colour fills the row past the clip.
                        rectangle.Width = rectangle.Width + 10000;
                        g.FillRectangle(new SolidBrush(listView.SelectRowBackColor), rectangle);
                    }
                }
                
                StringFormat txtMetrics = new StringFormat();
                txtMetrics.FormatFlags = StringFormatFlags.NoWrap;
                txtMetrics.Trimming = StringTrimming.EllipsisCharacter;
                if (listView.Columns != null && listView.Columns.Count > 0)
                {
                    // Only the first column's alignment is used for all subitems.
                    switch (listView.Columns[0].TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            txtMetrics.Alignment = StringAlignment.Near;
                            break;
                        case HorizontalAlignment.Center:
                            txtMetrics.Alignment = StringAlignment.Center;
                            break;
                        case HorizontalAlignment.Right:
                            txtMetrics.Alignment = StringAlignment.Far;
                            break;
                    }
                }
                else
                {
                    txtMetrics.Alignment  = StringAlignment.Near;
                }
                

                int start = rectangle.Left;
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    // Each cell starts TextShiftRightLength in from its column edge. The next cell
                    // starts at this rect's right edge, so cells follow the column widths back to
                    // back.
                    Rectangle rect = new Rectangle(start + CustomListView.TextShiftRightLength, rectangle.Top + vCenterStart , listView.Columns[i].Width-CustomListView.TextShiftRightLength, rectangle.Height);
                    g.DrawString(item.SubItems[i].Text, listView.RowFont, new SolidBrush(listView.RowForeColor), rect, txtMetrics);
                    start = rect.Right;
                }

            }
            catch (Exception)
            {
            }
        }

    }
}
