/*
 * Paints a CustomListBox in three stages: it clips the control to a rounded path, tiles a
 * nine-part background around a fixed border, then draws each item row with an optional icon and a
 * highlight for selected items. Draw is the only entry point. It reuses the
 * ListBoxPresentationInfo carried on the args, or creates one and stores it back, and refills its
 * ItemRectangles on every paint so the recorded rectangles match the rows last drawn.
 */
namespace CommonControls.ListBox
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;

    using CommonControls.Properties;

    /// <summary>
    /// Used to draw WhiteListBox.
    /// </summary>
    public class WhiteListBoxDrawer : IControlDrawer
    {
        /// <summary>
        /// The width of control border.
        /// </summary>
        private const int BorderWidth = 2;

        #region IControlDrawer Members

        /// <summary>
        /// Draw the CustomListBox control.
        /// </summary>
        /// <param name="control">CustomListBox control.</param>
        /// <param name="args">Parameters used to draw control.</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Presentation information
            CustomListBox listBox = control as CustomListBox;
            if (listBox == null)
            {
                // Only a CustomListBox is accepted, because every later step reads its scroll
                // bars, items, icon settings and brushes.
                throw new ArgumentException("The control is not a CustomListBox", "control");
            }

            // Pushes the drawer's border width onto the list box on every paint; the layout code
            // in this class uses the constant directly.
            listBox.BorderWidth = BorderWidth;

            Graphics graphics = args.Graphics;
            // The ClearType hint applies to every DrawString call made later in this paint.
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            ListBoxPresentationInfo presentationInfo = args.PresenatationInfo as ListBoxPresentationInfo;
            // When the args carry no list-box presentation info, a new instance is attached to
            // them, so the caller can read the item rectangles after Draw returns.
            if (presentationInfo == null)
            {
                presentationInfo = new ListBoxPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }

            // Set control region
            SetControlRegion(listBox);

            // Initialize background images rectangle
            IList<Rectangle> rectangles = this.InitializeBackgroundRectangles(listBox);

            // Draw background images
            this.DrawBackground(graphics, rectangles);

            // Draw item
            this.DrawItems(listBox, graphics, presentationInfo);
        }

        #endregion

        /// <summary>
        /// Initialize background images rectangle.
        /// </summary>
        /// <param name="listBox">The drawing CustomListBox control.</param>
        private IList<Rectangle> InitializeBackgroundRectangles(CustomListBox listBox)
        {
            int border = BorderWidth;
            Rectangle controlRectangle = listBox.ClientRectangle;
            int clientLeft = controlRectangle.X;
            int clientTop = controlRectangle.Y;
            // The interior is the client size minus a border on each side. For a 100x60 client at
            // (0,0) with a border of 2, the interior is 96x56, the corner cells are 2x2 at (0,0),
            // (98,0), (0,58) and (98,58), and the center cell is (2,2,96,56).
            int clientWidth = controlRectangle.Width - border * 2;
            int clientHeight = controlRectangle.Height - border * 2;

            // The nine cells are listed row by row, top to bottom and left to right.
            // DrawBackground pairs each image with a cell by this index order.
            IList<Rectangle> rectangles = new List<Rectangle>
                                              {
                                                  new Rectangle(
                                                      clientLeft, clientTop, border, border),
                                                  new Rectangle(
                                                      clientLeft + border, clientTop, clientWidth, border),
                                                  new Rectangle(
                                                      clientLeft + border + clientWidth, clientTop, border, border),
                                                  new Rectangle(
                                                      clientLeft, clientTop + border, border, clientHeight),
                                                  new Rectangle(
                                                      clientLeft + border, clientTop + border, clientWidth, clientHeight),
                                            new Rectangle(
                                                      clientLeft + border + clientWidth,
                                                      clientTop + border,
                                                      border,
                                                      clientHeight),
                                                  new Rectangle(
                                                      clientLeft, clientTop + border + clientHeight, border, border),
                                                  new Rectangle(
                                                      clientLeft + border, clientTop + border + clientHeight, clientWidth, border),
                                                  new Rectangle(
                                                      clientLeft + border + clientWidth,
                                                      clientTop + border + clientHeight,
                                                      border,
                                                      border)
                                              };
            return rectangles;
        }

        /// <summary>
        /// Draw osd list box background.
        /// </summary>
        /// <param name="graphics">Graphics to draw with.</param>
        /// <param name="rectangles">The rectangles to draw background images.</param>
        private void DrawBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            // Indices 0–2 are the top row, 3–5 the middle row and 6–8 the bottom row. Only cell 4
            // covers the interior; the other images are stretched along the edges or fill the 2x2
            // corners.
            graphics.DrawImage(Resources.WhiteListBox_TL, rectangles[0]);
            graphics.DrawImage(Resources.WhiteListBox_TC, rectangles[1]);
            graphics.DrawImage(Resources.WhiteListBox_TR, rectangles[2]);

            graphics.DrawImage(Resources.WhiteListBox_ML, rectangles[3]);
            graphics.DrawImage(Resources.WhiteListBoxCenter, rectangles[4]);
            graphics.DrawImage(Resources.WhiteListBox_MR, rectangles[5]);

            graphics.DrawImage(Resources.WhiteListBox_BL, rectangles[6]);
            graphics.DrawImage(Resources.WhiteListBox_BC, rectangles[7]);
            graphics.DrawImage(Resources.WhiteListBox_BR, rectangles[8]);
        }

        /// <summary>
        /// Draw include test and icon of items.
        /// </summary>
        /// <param name="listBox">The list box which will be drawed items.</param>
        /// <param name="graphics">GDI+ graphics.</param>
        /// <param name="presentationInfo">The presenation information.</param>
        private void DrawItems(
            CustomListBox listBox, Graphics graphics, ListBoxPresentationInfo presentationInfo)
        {
            // Set cached information
            presentationInfo.ItemRectangles.Clear();

            // Draw items
            int x = 0;
            int y = 0;
            // When either scroll bar shows, drawing is clipped and then shifted by the negative
            // scroll values. With VScroll.Value 30, the row whose list position is y = 60 is
            // painted at y = 30.
            if (listBox.VScroll.Visible || listBox.HScroll.Visible)
            {
                int left = listBox.HScroll.Visible ? -listBox.HScroll.Value : 0;
                int top = listBox.VScroll.Visible ? -listBox.VScroll.Value : 0;
                int bottom = listBox.HScroll.Visible ? listBox.Height - listBox.HScroll.Height - BorderWidth : listBox.Height;
                // Despite their names, right and bottom are passed as the clip's width and height.
                // For a width of 200 and a 17-pixel vertical bar, right is 200 - 17 - 4 = 179.
                int right = listBox.VScroll.Visible ? listBox.Width - listBox.VScroll.Width - BorderWidth * 2 : listBox.Width;
                Point startPoint = new Point(BorderWidth, BorderWidth);
                // The clip is set before TranslateTransform, so it stays fixed in control
                // coordinates while the item rows move underneath it.
                graphics.SetClip(new Rectangle(startPoint.X, startPoint.Y, right, bottom));
                graphics.TranslateTransform(left, top);
            }

            foreach (ListViewItem item in listBox.Items)
            {
                // Each row spans the full control width and starts at x = 0. The stored rectangle
                // is in unscrolled list coordinates, so it ignores the scroll translation.
                Rectangle itemRectangle = new Rectangle(x, y, listBox.Width, listBox.ItemHeight);
                presentationInfo.ItemRectangles[item] = itemRectangle;
                // An item that has a Tag counts as selected when its Tag equals any selected
                // item's Tag; otherwise the selected item must be the same object. The highlight
                // is drawn before the text, so the text stays on top.
                foreach (ListViewItem selectItem in listBox.SelectedItems)
                {
                    if (item.Tag != null)
                    {
                        if (!item.Tag.Equals(selectItem.Tag))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!ReferenceEquals(selectItem, item))
                        {
                            continue;
                        }
                    }

                    this.DrawSelctedBackground(graphics, itemRectangle);
                }

                // A null item font falls back to the list box font.
                Font font = item.Font ?? listBox.Font;
                if (!listBox.ShowIcon)
                {
                    graphics.DrawString(
                        item.Text,
                        font,
                        listBox.ForeColorBrush,
                        x + listBox.TextStartPoint.X,
                        y + listBox.TextStartPoint.Y);
                }
                else
                {
                    Image icon = listBox.ImageList.Images[item.ImageIndex];
                    graphics.DrawImage(icon, x + listBox.TextStartPoint.X, y + listBox.TextStartPoint.Y);

                    // With icons, the text starts after the icon width plus the margin and sits
                    // twice the start offset down. For TextStartPoint (4,3), an icon width of 16
                    // and a margin of 5, the icon lands at (4, y+3) and the text at (25, y+6).
                    int textStartX = x + listBox.TextStartPoint.X + listBox.IconSize.Width + listBox.IconTextMargin;
                    graphics.DrawString(
                        item.Text,
                        font,
                        listBox.ForeColorBrush,
                        textStartX,
                        y + listBox.TextStartPoint.Y * 2);
                }
                // Rows are stacked at a fixed ItemHeight, with no gap between them.
                y += listBox.ItemHeight;
            }
        }

        /// <summary>
        /// Draw osd list box selected background.
        /// </summary>
        /// <param name="graphics">Graphics to draw with.</param>
        /// <param name="rectangle">The draw rectangle.</param>
        private void DrawSelctedBackground(Graphics graphics, Rectangle rectangle)
        {
            // The highlight image is stretched over the whole row rectangle.
            graphics.DrawImage(Resources.Grayfade, rectangle);
        }

        /// <summary>
        /// Set osd list box region.
        /// </summary>
        /// <param name="listBox">The OsdListBox control.</param>
        private static void SetControlRegion(CustomListBox listBox)
        {
            GraphicsPath path = new GraphicsPath();
            const int w = BorderWidth;
            // Each corner gets a 90° arc with a diameter of the border width, added clockwise from
            // the top-left. The figure joins consecutive arcs with straight edges, and CloseFigure
            // links the last arc back to the first.
            path.AddArc(0, 0, w, w, 180, 90);
            path.AddArc(listBox.Width - w, 0, w, w, -90, 90);
            path.AddArc(listBox.Width - w, listBox.Height - w, w, w, 0, 90);
            path.AddArc(0, listBox.Height - w, w, w, 90, 90);
            path.CloseFigure();

            // The region is replaced on every paint, so it follows the current control size.
            listBox.Region = new Region(path);
        }
    }
}
