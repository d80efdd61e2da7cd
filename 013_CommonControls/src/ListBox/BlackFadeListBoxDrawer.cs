/*
 * Paints a CustomListBox's items top to bottom, each ItemHeight tall, and records each item's
 * rectangle in the presentation info. Draw checks the control type, copies this drawer's border
 * width onto the list box and makes sure an info object exists; DrawItems then paints.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using CommonControls.Properties;

namespace CommonControls.ListBox
{
    public class BlackFadeListBoxDrawer : IControlDrawer
    {
        /// <summary>
        /// Copied to the list box on every Draw, so the list box's border width follows this value.
        /// </summary>
        internal int BorderWidth = 3;
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            var listBox = control as CustomListBox;
            if (listBox == null)
            {
                throw new ArgumentException("Is not a CustomListBox", "control");
            }
            listBox.BorderWidth = BorderWidth;
            Graphics graphics = args.Graphics;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // A missing info object is created and stored back in args, so the rectangles recorded
            // below stay reachable after the call.
            var presentationInfo = args.PresenatationInfo as ListBoxPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new ListBoxPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }
            DrawItems(listBox, graphics, presentationInfo);
        }

        private void DrawItems(CustomListBox listBox, Graphics graphics, ListBoxPresentationInfo presentationInfo)
        {
            presentationInfo.ItemRectangles.Clear();
            int itemX = 0;
            int itemY = 0;
            // When either scrollbar shows, drawing is clipped to the area inside the border and
            // beside the bars, then shifted by the negative scroll values; with VScroll at 40, the
            // item at y 40 is drawn at the top.
            if (listBox.VScroll.Visible || listBox.HScroll.Visible)
            {
                int hValue = listBox.HScroll.Visible ? -listBox.HScroll.Value : 0;
                int vValue = listBox.VScroll.Visible ? -listBox.VScroll.Value : 0;
                int height = listBox.HScroll.Visible ? listBox.Height - listBox.HScroll.Height - BorderWidth : listBox.Height;
                // With Width 200, a 17-pixel scrollbar and BorderWidth 3, the clip is 200 - 17 - 6
                // = 177 wide.
                int width = listBox.VScroll.Visible ? listBox.Width - listBox.VScroll.Width - 2 * BorderWidth : listBox.Width;
                Point controlsStartPoint = new Point(BorderWidth, BorderWidth);
                graphics.SetClip(new Rectangle(controlsStartPoint.X, controlsStartPoint.Y, width, height));
                graphics.TranslateTransform(hValue, vValue);
            }
            foreach (ListViewItem item in listBox.Items)
            {
                // Rectangles are unscrolled: the third item is at y = 2 * ItemHeight whatever the
                // scroll offset.
                Rectangle rectangle = new Rectangle(itemX, itemY, listBox.Width, listBox.ItemHeight);
                presentationInfo.ItemRectangles[item] = rectangle;
                foreach (ListViewItem selectedItem in listBox.SelectedItems)
                {
                    // A tagged item is selected when a selected item has an equal Tag; an untagged
                    // one must be the same instance.
                    if (item.Tag != null)
                    {
                        if (!(item.Tag.Equals(selectedItem.Tag)))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (selectedItem != item)
                        {
                            continue;
                        }
                    }
                    DrawSelctedBackground(graphics, rectangle);
                }
                graphics.DrawString(item.Text, listBox.Font, listBox.ForeColorBrush, itemX + listBox.TextStartPoint.X, itemY + listBox.TextStartPoint.Y);
                itemY += listBox.ItemHeight;
            }
        }

        private void DrawSelctedBackground(Graphics graphics, Rectangle rectangle)
        {
            graphics.DrawImage(Resources.DropDownMenu_SelectItemBackground, rectangle);
        }
    }
}
