/*
 * Paints custom menu strips and drop-downs from bitmap resources: it lays out one row rectangle
 * per menu item, draws a framed background with an optional arrow, then draws each row's hover
 * highlight, check icon, text, submenu mark and separator. Draw is the single entry point and must
 * run the layout step first, because the item-drawing step reads only the rectangles that layout
 * stores in MenuStripPresentationInfo.ItemsRegions. For CustomMenuStrip the background is chosen
 * by ArrowLocation, and the control's Region is reshaped to match the drawn outline.
 * CustomDropDown always gets a frame with the arrow near its top-left, and its Region is not
 * touched. Text colour and alignment come from shared brushes and the control's TextAlignment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;
using CommonControls.Menu;
using CommonControls.Properties;

namespace CommonControls.Menu
{
    /// <summary>
    /// Holds two reusable text brushes, so one drawer instance can serve many paint passes without
    /// creating brushes on each call.
    /// </summary>
    public class BlackFadeMenuStripDrawer : IControlDrawer
    {
        #region static

        /// <summary>
        /// Source colours for the two text brushes below, shared by all instances because they are
        /// static.
        /// </summary>
        private static Color m_ItemForeColor = Color.FromArgb(189, 188, 188);
        private static Color m_ItemDisableColor = Color.FromArgb(112, 112, 112);
        #endregion

        #region fileds

        /// <summary>
        /// Created once per drawer. DrawItems picks one of the two on each row according to
        /// item.Enabled.
        /// </summary>
        private Brush m_TextBrush = new SolidBrush(m_ItemForeColor);
        private Brush m_TextDisableBrush = new SolidBrush(m_ItemDisableColor);
        #endregion

        #region IControlDrawer Members

        /// <summary>
        /// Draw the black fade MenuStrip
        /// </summary>
        /// <param name="control">should be of type CustomMenuStrip or CustomDropDown</param>
        /// <param name="args">The presentation arge</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Both casts are tried so one entry point can serve both control types. Exactly one of
            // them is non-null after the check below.
            var menuStrip = control as CustomMenuStrip;
            var dropMenu = control as CustomDropDown;
            if (menuStrip == null && dropMenu == null)
            {
                throw new ArgumentException("Is not a CustomMenuStrip or CustomDropDown", "control");
            }

            var graphics = args.Graphics;
            // This sets the hint on the caller's Graphics object, so the setting stays in force
            // for anything the caller draws with it afterwards.
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // If args carries no presentation info, or info of another type, a new empty one is
            // created and stored back on args. The item regions computed below then stay attached
            // to args after the call.
            var presentationInfo = args.PresenatationInfo as MenuStripPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new MenuStripPresentationInfo() ;
                args.PresenatationInfo = presentationInfo;
            }

            // Order matters: SetItemsLocation fills ItemsRegions, DrawBackground paints under the
            // rows, and DrawItems draws over the background using those regions.
            if (menuStrip != null)
            {
                SetItemsLocation(presentationInfo, menuStrip);
                DrawBackground(menuStrip, graphics);
                DrawItems(presentationInfo, menuStrip, graphics);
                return;
            }

            // Reached only for CustomDropDown, because the menu-strip branch returns early. The
            // same three steps run through the CustomDropDown overloads.
            SetItemsLocation(presentationInfo, dropMenu);
            DrawBackground(dropMenu, graphics);
            DrawItems(presentationInfo, dropMenu, graphics);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Chooses one of four background layouts from ArrowLocation. Each one also replaces
        /// menuStrip.Region. A value outside the four cases draws nothing and leaves Region as it
        /// was.
        /// </summary>
        private void DrawBackground(CustomMenuStrip menuStrip, Graphics graphics)
        {
            switch (menuStrip.ArrowLocation)
            {
                case ArrowLocation.TopRight:
                    DrawTopRightBackground(menuStrip, graphics);
                    break;
                case ArrowLocation.TopLeft:
                    DrawTopLeftBackground(menuStrip, graphics);
                    break;
                case ArrowLocation.BottomLeft:
                    DrawBottomLeftBackground(menuStrip, graphics);
                    break;
                case ArrowLocation.BottomRight:
                    DrawBottomRightBackground(menuStrip, graphics);
                    break;
            }
        }

        /// <summary>
        /// Draws every row found in ItemsRegions. Within a row the order is hover background, check
        /// icon, text, submenu mark and then separator, so later layers paint over earlier ones.
        /// Text fills the whole row rectangle, and its placement inside the row comes from the
        /// StringFormat alone.
        /// </summary>
        private void DrawItems(MenuStripPresentationInfo presentationInfo, CustomMenuStrip menuStrip, Graphics graphics)
        {
            // LineLimit shows only lines that fit whole in the row rectangle. EllipsisCharacter
            // trims text that does not fit and ends it with an ellipsis.
            var format = new StringFormat(StringFormatFlags.LineLimit);
            format.Alignment = GetHorizontalTextAlignment(menuStrip);
            format.LineAlignment = GetVerticalTextAlignment(menuStrip);
            format.Trimming = StringTrimming.EllipsisCharacter;

            
            foreach (KeyValuePair<ToolStripMenuItem, Rectangle> itemLocation in presentationInfo.ItemsRegions)
            {
                var item = itemLocation.Key;
                var itemRegion = itemLocation.Value;

                // The highlight is drawn first so the check icon and text paint over it. The
                // rectangle read back from the dictionary is this row's itemRegion.
                if (menuStrip.MouseOverItem != null && item.Equals(menuStrip.MouseOverItem))
                {
                    var mouseOverItemRegion = presentationInfo.ItemsRegions[menuStrip.MouseOverItem];
                    graphics.DrawImage(Resources.DropDownMenu_SelectItemBackground, mouseOverItemRegion);
                }

                // Centers the icon vertically in the row. Example: row Top 10, Height 24 and icon
                // Height 12 give y = 10 + (24 - 12) / 2 = 16. The icon sits IconTextMargin pixels
                // right of the row's left edge.
                var checkLocation = new Rectangle(new Point(itemRegion.X + menuStrip.IconTextMargin, itemRegion.Top + (itemRegion.Height - menuStrip.CheckedIcon.Height) / 2), menuStrip.CheckedIcon.Size);
                // The selection is matched by Text, not by reference, so any row whose text equals
                // the selected item's text shows the check.
                if (menuStrip.ShowCheckedIcon && menuStrip.SelectedItem != null && item.Text == menuStrip.SelectedItem.Text)
                {
                    graphics.DrawImage(menuStrip.CheckedIcon, checkLocation);
                }

                var textLocation = itemRegion;

                // Disabled items keep their row and separator and only change text colour.
                var textBrush = item.Enabled ? m_TextBrush : m_TextDisableBrush;
                graphics.DrawString(item.Text, menuStrip.Font, textBrush, textLocation, format);

                // Only items that have their own drop-down items get the collapsed-panel mark.
                if (item.DropDownItems.Count > 0)
                {
                    var image = Resources.PanelCollapsedMark;
                    // The mark's left edge is 15 px inside the row's right edge, and it is
                    // centered vertically. Example: row Right 198 gives x = 183.
                    var arrowRect = new Rectangle(itemRegion.Right - 15, itemRegion.Top + (itemRegion.Height - image.Height) / 2, image.Width, image.Height);
                    graphics.DrawImage(Resources.PanelCollapsedMark, arrowRect);
                }

                // The index comes from the control's item order, not from the dictionary. Every
                // row except the last gets a separator along its bottom edge, in the gap that
                // SetItemsLocation leaves between rows.
                var itemIndex = menuStrip.Items.IndexOf(item);
                if (itemIndex < menuStrip.Items.Count - 1)
                {
                    var separatorLocation = new Rectangle(itemRegion.Left, itemRegion.Bottom, menuStrip.Width - 2 * menuStrip.BorderWidth, menuStrip.ItemSeparatorWidth);
                    graphics.DrawImage(Resources.DropDownMenu_Separator, separatorLocation);
                }
            }
        }

        /// <summary>
        /// Stacks rows from top to bottom at full inner width. Example: BorderWidth 2, a top arrow
        /// with ArrowHeight 8, ItemHeight 24, separator width 1 and three items give row tops of
        /// 10, 35 and 60. The last row ends at 84, with no separator gap after it.
        /// </summary>
        private void SetItemsLocation(MenuStripPresentationInfo presentationInfo, CustomMenuStrip menuStrip)
        {
            // Cleared first so rows from an earlier pass, or items since removed, do not stay in
            // the map.
            presentationInfo.ItemsRegions.Clear();

            // Rows start inside the left border. Their width is the control width minus both
            // borders.
            var itemLeft = menuStrip.BorderWidth;
            int itemTop;
            if (menuStrip.ShowArrow)
            {
                // Only a top arrow (TopRight or TopLeft) pushes the first row down by ArrowHeight.
                // A bottom arrow takes space below the rows instead.
                itemTop = menuStrip.ArrowLocation == ArrowLocation.TopRight || menuStrip.ArrowLocation == ArrowLocation.TopLeft ? menuStrip.ArrowHeight + menuStrip.BorderWidth : menuStrip.BorderWidth;
            }
            else
            {
                itemTop = menuStrip.BorderWidth;
            }

            // Each item is stored as a dictionary key. Setting the key through the indexer
            // overwrites any earlier entry for the same item rather than throwing.
            for (var i = 0; i < menuStrip.Items.Count; i++)
            {
                var itemLocation = new Rectangle();
                itemLocation.Location = new Point(itemLeft, itemTop);
                itemLocation.Width = menuStrip.Width - 2 * menuStrip.BorderWidth;
                itemLocation.Height = menuStrip.ItemHeight;
                var menuItem = menuStrip.Items[i] as ToolStripMenuItem;
                presentationInfo.ItemsRegions[menuItem] = itemLocation;

                // Advances to the next row. The separator gap is added only between rows, which is
                // the same condition DrawItems uses to decide where separators go.
                itemTop += itemLocation.Height;

                if (i < menuStrip.Items.Count - 1)
                {
                    itemTop += menuStrip.ItemSeparatorWidth;
                }
            }
        }

        /// <summary>
        /// Draws a framed panel with the arrow on the top edge near the right corner, then sets
        /// Region to the outline traced by the path. Pieces are corner, edge and center bitmaps
        /// stretched to their rectangles. When ShowArrow is set, the panel body starts ArrowHeight
        /// below the client top.
        /// </summary>
        private void DrawTopRightBackground(CustomMenuStrip menuStrip, Graphics graphics)
        {
            // Converted to RectangleF so the layout below can use fractional offsets such as half
            // the arrow width.
            var clientRect = (RectangleF)menuStrip.ClientRectangle;
            var clientWidth = clientRect.Width - 2 * menuStrip.BorderWidth;
            var clientHeight = clientRect.Height - 2 * menuStrip.BorderWidth;
            if (menuStrip.ShowArrow)
            {
                clientHeight -= menuStrip.ArrowHeight;
            }

            var left = clientRect.Left;
            // The arrow image spans from clientRect.Top down into the top border, so the body's
            // top edge moves down by ArrowHeight only when the arrow is shown.
            var top = menuStrip.ShowArrow ? clientRect.Top + menuStrip.ArrowHeight : clientRect.Top;

            const int arrowOffset = 5;
            // The long part of the top edge, before the arrow. Example: width 200, BorderWidth 2
            // and ArrowWidth 16 give clientWidth 196 and sideLineWidth 196 - 16 - 5 = 175. The
            // arrow then spans x 177 to 193, which leaves 5 px before the right border at 198.
            var sideLineWidth = clientWidth - menuStrip.ArrowWidth - arrowOffset;

            // The rectangles are laid out as a grid: three pieces across the top, with the arrow
            // slot splitting the top edge, then three middle pieces and three bottom pieces.
            var topLeftLocation = new RectangleF(left, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            // Widened by half a pixel so this edge piece reaches into the arrow slot that follows
            // it.
            var topCenterLeftLocation = new RectangleF(left + menuStrip.BorderWidth, top, sideLineWidth + 0.5f, menuStrip.BorderWidth);
            // Starts at clientRect.Top, not at top, and is ArrowHeight + BorderWidth tall, so it
            // covers the arrow tip and the border below it.
            var arrowLocation = new RectangleF(left + menuStrip.BorderWidth + sideLineWidth, clientRect.Top, menuStrip.ArrowWidth, menuStrip.ArrowHeight + menuStrip.BorderWidth);
            var topCenterRightLocation = new RectangleF(left + menuStrip.BorderWidth + menuStrip.ArrowWidth + sideLineWidth - 1, top, sideLineWidth + 1, menuStrip.BorderWidth);
            var topRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var midLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var midCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth, clientWidth, clientHeight);
            var midRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var bottomLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth + clientHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var bottomCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth + clientHeight, clientWidth, menuStrip.BorderWidth);
            var bottomRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth, menuStrip.BorderWidth, menuStrip.BorderWidth);

            // Each image is stretched to its rectangle by DrawImage. The images for the top and
            // bottom edges differ from the names of the rectangles: the top edge uses the BC_L
            // image and the bottom edge uses TC.
            graphics.DrawImage(Resources.DropDownMenu_TL, topLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_L, topCenterLeftLocation);

            // When the arrow is hidden, the same slot is filled with the edge image so the top
            // border stays continuous.
            if (menuStrip.ShowArrow)
            {
                graphics.DrawImage(Resources.DropDownMenu_Arrow_Top, arrowLocation);
            }
            else
            {
                graphics.DrawImage(Resources.DropDownMenu_BC_L, arrowLocation);
            }

            graphics.DrawImage(Resources.DropDownMenu_BC_L, topCenterRightLocation);

            // The top-right corner is drawn after the top-edge pieces, so it paints over any part
            // of them that reaches into the corner.
            graphics.DrawImage(Resources.DropDownMenu_TR, topRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_ML, midLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_MC, midCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_MR, midRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BL, bottomLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_TC, bottomCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_BR, bottomRightLocation);

            // The path runs along the body top to the arrow base, up to the tip at the client top,
            // back down, on to the right edge, down the side and across the bottom. CloseFigure
            // then joins the end back to the start.
            var path = new GraphicsPath();
            path.AddLine(clientRect.Left, top, clientRect.Left + menuStrip.BorderWidth + sideLineWidth, top);
            path.AddLine(clientRect.Left + menuStrip.BorderWidth + sideLineWidth, top, clientRect.Left + menuStrip.BorderWidth + sideLineWidth + menuStrip.ArrowWidth / 2.0f, clientRect.Top);
            path.AddLine(clientRect.Left + menuStrip.BorderWidth + sideLineWidth + menuStrip.ArrowWidth / 2.0f, clientRect.Top, clientRect.Left + menuStrip.BorderWidth + sideLineWidth + menuStrip.ArrowWidth - 1, top);
            path.AddLine(clientRect.Left + menuStrip.BorderWidth + sideLineWidth + menuStrip.ArrowWidth - 1, top, clientRect.Right, top);
            path.AddLine(clientRect.Right, top, clientRect.Right, clientRect.Height - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right, clientRect.Bottom, clientRect.Left, clientRect.Bottom);
            path.CloseFigure();

            // Setting Control.Region limits the visible and hit-testable window area to this
            // shape, so the area beside the arrow is not shown.
            menuStrip.Region = new Region(path);
        }

        /// <summary>
        /// Mirror of the top-right layout with the arrow on the bottom edge. The body starts at the
        /// client top and its bottom border sits ArrowHeight above the client bottom.
        /// </summary>
        private void DrawBottomRightBackground(CustomMenuStrip menuStrip, Graphics graphics)
        {
            var clientRect = (RectangleF)menuStrip.ClientRectangle;
            var clientWidth = clientRect.Width - 2 * menuStrip.BorderWidth;
            var clientHeight = clientRect.Height - 2 * menuStrip.BorderWidth;
            if (menuStrip.ShowArrow)
            {
                clientHeight -= menuStrip.ArrowHeight;
            }

            var left = clientRect.Left;
            // With the arrow at the bottom, nothing offsets the body from the top.
            var top = clientRect.Top;

            const int arrowOffset = 5;
            // Same split as the top variants. With width 200, BorderWidth 2 and ArrowWidth 16 the
            // long bottom segment is 175 px, the arrow takes x 177 to 193, and a 5 px short
            // segment follows.
            var sideLineWidth = clientWidth - menuStrip.ArrowWidth - arrowOffset;

            var topLeftLocation = new RectangleF(left, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var topCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top, clientWidth, menuStrip.BorderWidth);
            var topRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var midLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var midCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth, clientWidth, clientHeight);
            var midRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            // Every bottom-row piece is raised by ArrowHeight so the arrow image can extend below
            // the body's bottom border.
            var bottomLeftLocation = new RectangleF(left, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);
            // The long segment runs from the left border to the arrow.
            var bottomCenterLeftLocation = new RectangleF(left + menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, sideLineWidth, menuStrip.BorderWidth);
            var arrowLocation = new RectangleF(left + menuStrip.BorderWidth + sideLineWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.ArrowWidth, menuStrip.ArrowHeight + menuStrip.BorderWidth);
            // The short segment fills the arrowOffset gap between the arrow and the right border,
            // using the BC_S image.
            var bottomCenterRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth - arrowOffset, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, arrowOffset, menuStrip.BorderWidth);
            var bottomRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);

            graphics.DrawImage(Resources.DropDownMenu_TL, topLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_TC, topCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_TR, topRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_ML, midLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_MC, midCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_MR, midRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BL, bottomLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_L, bottomCenterLeftLocation);
            // The arrow image is ArrowHeight + BorderWidth tall, so it starts at the raised bottom
            // border and reaches the client bottom.
            graphics.DrawImage(Resources.DropDownMenu_Arrow, arrowLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_S, bottomCenterRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BR, bottomRightLocation);

            // The outline goes across the top, down the right side to the body bottom, left past
            // the short segment, down to the arrow tip at the client bottom, back up, and along to
            // the left edge. The -1 offsets on the two sloped lines widen the notch at the arrow
            // by one pixel.
            var path = new GraphicsPath();
            path.AddLine(clientRect.Left, clientRect.Top, clientRect.Right, clientRect.Top);
            path.AddLine(clientRect.Right, clientRect.Top, clientRect.Right, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Right - menuStrip.BorderWidth - arrowOffset, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - arrowOffset - 1, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Right - menuStrip.BorderWidth - arrowOffset - menuStrip.ArrowWidth / 2.0f - 1, clientRect.Bottom);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - arrowOffset - menuStrip.ArrowWidth / 2.0f, clientRect.Bottom, clientRect.Right - menuStrip.BorderWidth - arrowOffset - menuStrip.ArrowWidth, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - arrowOffset - menuStrip.ArrowWidth, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Left, clientRect.Bottom - menuStrip.ArrowHeight);
            path.CloseFigure();

            menuStrip.Region = new Region(path);
        }

        /// <summary>
        /// Same as the top-right layout, but the arrow sits near the left corner. The short BC_S
        /// segment comes before the arrow and the long BC_L segment comes after it.
        /// </summary>
        private void DrawTopLeftBackground(CustomMenuStrip menuStrip, Graphics graphics)
        {
            var clientRect = (RectangleF)menuStrip.ClientRectangle;
            var clientWidth = clientRect.Width - 2 * menuStrip.BorderWidth;
            var clientHeight = clientRect.Height - 2 * menuStrip.BorderWidth;
            if (menuStrip.ShowArrow)
            {
                clientHeight -= menuStrip.ArrowHeight;
            }

            var left = clientRect.Left;
            // As in the top-right variant, the body's top edge moves down by ArrowHeight only when
            // the arrow is shown.
            var top = menuStrip.ShowArrow ? clientRect.Top + menuStrip.ArrowHeight : clientRect.Top;

            const int arrowOffset = 5;
            var sideLineWidth = clientWidth - menuStrip.ArrowWidth - arrowOffset;

            var topLeftLocation = new RectangleF(left, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            // A fixed 5 px short edge piece between the top-left corner and the arrow. Example:
            // BorderWidth 2 puts the arrow at x 7.
            var topCenterLeftLocation = new RectangleF(left + menuStrip.BorderWidth, top, arrowOffset, menuStrip.BorderWidth);
            var arrowLocation = new RectangleF(left + menuStrip.BorderWidth + arrowOffset, clientRect.Top, menuStrip.ArrowWidth, menuStrip.ArrowHeight + menuStrip.BorderWidth);
            // Anchored to the right border: with width 200, BorderWidth 2 and sideLineWidth 175 it
            // starts at 23, which is exactly where a 16 px arrow starting at 7 ends.
            var topCenterRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth - sideLineWidth, top, sideLineWidth, menuStrip.BorderWidth);
            var topRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var midLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var midCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth, clientWidth, clientHeight);
            var midRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var bottomLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth + clientHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var bottomCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth + clientHeight, clientWidth, menuStrip.BorderWidth);
            var bottomRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth, menuStrip.BorderWidth, menuStrip.BorderWidth);

            graphics.DrawImage(Resources.DropDownMenu_TL, topLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_S, topCenterLeftLocation);

            if (menuStrip.ShowArrow)
            {
                graphics.DrawImage(Resources.DropDownMenu_Arrow_Top, arrowLocation);
            }
            else
            {
                graphics.DrawImage(Resources.DropDownMenu_BC_L, arrowLocation);
            }

            graphics.DrawImage(Resources.DropDownMenu_BC_L, topCenterRightLocation);

            graphics.DrawImage(Resources.DropDownMenu_TR, topRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_ML, midLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_MC, midCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_MR, midRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BL, bottomLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_TC, bottomCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_BR, bottomRightLocation);

            // Traces the top edge to the arrow, up to the tip and down the other slope, then
            // around the right side and the bottom. The result becomes the control's Region.
            var path = new GraphicsPath();
            path.AddLine(clientRect.Left, top, clientRect.Left + menuStrip.BorderWidth + arrowOffset, top);
            path.AddLine(clientRect.Left + menuStrip.BorderWidth + arrowOffset, top, clientRect.Left + menuStrip.BorderWidth + arrowOffset + menuStrip.ArrowWidth / 2.0f, clientRect.Top);
            path.AddLine(clientRect.Left + menuStrip.BorderWidth + arrowOffset + menuStrip.ArrowWidth / 2.0f, clientRect.Top, clientRect.Right - sideLineWidth - menuStrip.BorderWidth, top);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth, top, clientRect.Right, top);
            path.AddLine(clientRect.Right, top, clientRect.Right, clientRect.Height - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right, clientRect.Bottom, clientRect.Left, clientRect.Bottom);
            path.CloseFigure();

            menuStrip.Region = new Region(path);
        }

        /// <summary>
        /// Arrow near the bottom-left corner: a 5 px BC_S piece, then the arrow, then a long BC_L
        /// piece out to the right border, all raised by ArrowHeight above the client bottom.
        /// </summary>
        private void DrawBottomLeftBackground(CustomMenuStrip menuStrip, Graphics graphics)
        {
            var clientRect = (RectangleF)menuStrip.ClientRectangle;
            var clientWidth = clientRect.Width - 2 * menuStrip.BorderWidth;
            var clientHeight = clientRect.Height - 2 * menuStrip.BorderWidth;
            if (menuStrip.ShowArrow)
            {
                clientHeight -= menuStrip.ArrowHeight;
            }

            var left = clientRect.Left;
            var top = clientRect.Top;

            const int arrowOffset = 5;
            // Gives the long bottom segment its width. With width 200, BorderWidth 2 and
            // ArrowWidth 16 it is 175 px, starting at x 23 right after the arrow at x 7.
            var sideLineWidth = clientWidth - menuStrip.ArrowWidth - arrowOffset;

            var topLeftLocation = new RectangleF(left, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var topCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top, clientWidth, menuStrip.BorderWidth);
            var topRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var midLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var midCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth, clientWidth, clientHeight);
            var midRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            // Bottom-row pieces sit ArrowHeight above the client bottom so the arrow can hang
            // below the body.
            var bottomLeftLocation = new RectangleF(left, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var bottomCenterLeftLocation = new RectangleF(left + menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, arrowOffset, menuStrip.BorderWidth);
            var arrowLocation = new RectangleF(left + menuStrip.BorderWidth + arrowOffset, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.ArrowWidth, menuStrip.ArrowHeight + menuStrip.BorderWidth);
            // Right-anchored: it ends at the right border and its left end meets the arrow's right
            // end.
            var bottomCenterRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth - sideLineWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, sideLineWidth, menuStrip.BorderWidth);
            var bottomRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth - menuStrip.ArrowHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);

            graphics.DrawImage(Resources.DropDownMenu_TL, topLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_TC, topCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_TR, topRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_ML, midLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_MC, midCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_MR, midRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BL, bottomLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_S, bottomCenterLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_Arrow, arrowLocation);
            graphics.DrawImage(Resources.DropDownMenu_BC_L, bottomCenterRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BR, bottomRightLocation);

            // Goes across the top and down the right side to the body bottom. It then moves left
            // to the end of the long segment, dips to the arrow tip at the client bottom and rises
            // again before running on to the left edge. The -1 offsets widen the notch by one
            // pixel.
            var path = new GraphicsPath();
            path.AddLine(clientRect.Left, clientRect.Top, clientRect.Right, top);
            path.AddLine(clientRect.Right, clientRect.Top, clientRect.Right, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Right - menuStrip.BorderWidth - sideLineWidth, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - sideLineWidth - 1, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Right - menuStrip.BorderWidth - sideLineWidth - menuStrip.ArrowWidth / 2.0f - 1, clientRect.Bottom);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - sideLineWidth - menuStrip.ArrowWidth / 2.0f, clientRect.Bottom, clientRect.Right - menuStrip.BorderWidth - sideLineWidth - menuStrip.ArrowWidth, clientRect.Bottom - menuStrip.ArrowHeight);
            path.AddLine(clientRect.Right - menuStrip.BorderWidth - sideLineWidth - menuStrip.ArrowWidth, clientRect.Bottom - menuStrip.ArrowHeight, clientRect.Left, clientRect.Bottom - menuStrip.ArrowHeight);
            path.CloseFigure();

            menuStrip.Region = new Region(path);
        }

        /// <summary>
        /// Frames a CustomDropDown in the top-left-arrow layout. The arrow slot follows a 5 px
        /// short segment after the left border, and the slot is filled with the edge image when
        /// ShowArrow is off. This variant does not build an outline path or set Region.
        /// </summary>
        private void DrawBackground(CustomDropDown menuStrip, Graphics graphics)
        {
            var clientRect = (RectangleF)menuStrip.ClientRectangle;
            var clientWidth = clientRect.Width - 2 * menuStrip.BorderWidth;
            var clientHeight = clientRect.Height - 2 * menuStrip.BorderWidth;
            if (menuStrip.ShowArrow)
            {
                clientHeight -= menuStrip.ArrowHeight;
            }

            var left = clientRect.Left;
            var top = menuStrip.ShowArrow ? clientRect.Top + menuStrip.ArrowHeight : clientRect.Top;

            // Example: width 200, BorderWidth 2 and ArrowWidth 16 give sideLineWidth 175. The
            // arrow spans x 7 to 23 and the long segment covers the rest up to the right border.
            const int arrowOffset = 5;
            var sideLineWidth = clientWidth - menuStrip.ArrowWidth - arrowOffset;

            var topLeftLocation = new RectangleF(left, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            // Widened by half a pixel so the short piece reaches into the arrow slot.
            var topCenterLeftLocation = new RectangleF(left + menuStrip.BorderWidth, top, arrowOffset + 0.5f, menuStrip.BorderWidth);
            var arrowLocation = new RectangleF(left + menuStrip.BorderWidth + arrowOffset, clientRect.Top, menuStrip.ArrowWidth, menuStrip.ArrowHeight + menuStrip.BorderWidth);
            // Starts one pixel left of the arrow's right end and is one pixel wider, so it
            // overlaps the arrow slot instead of leaving a seam.
            var topCenterRightLocation = new RectangleF(left + menuStrip.BorderWidth + menuStrip.ArrowWidth + arrowOffset - 1, top, sideLineWidth + 1, menuStrip.BorderWidth);
            var topRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var midLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var midCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth, clientWidth, clientHeight);
            var midRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, top + menuStrip.BorderWidth, menuStrip.BorderWidth, clientHeight);
            var bottomLeftLocation = new RectangleF(left, top + menuStrip.BorderWidth + clientHeight, menuStrip.BorderWidth, menuStrip.BorderWidth);
            var bottomCenterLocation = new RectangleF(left + menuStrip.BorderWidth, top + menuStrip.BorderWidth + clientHeight, clientWidth, menuStrip.BorderWidth);
            var bottomRightLocation = new RectangleF(clientRect.Right - menuStrip.BorderWidth, clientRect.Bottom - menuStrip.BorderWidth, menuStrip.BorderWidth, menuStrip.BorderWidth);

            graphics.DrawImage(Resources.DropDownMenu_TL, topLeftLocation);

            graphics.DrawImage(Resources.DropDownMenu_BC_S, topCenterLeftLocation);

            if (menuStrip.ShowArrow)
            {
                graphics.DrawImage(Resources.DropDownMenu_Arrow_Top, arrowLocation);
            }
            else
            {
                graphics.DrawImage(Resources.DropDownMenu_BC_L, arrowLocation);
            }

            graphics.DrawImage(Resources.DropDownMenu_BC_L, topCenterRightLocation);

            graphics.DrawImage(Resources.DropDownMenu_TR, topRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_ML, midLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_MC, midCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_MR, midRightLocation);
            graphics.DrawImage(Resources.DropDownMenu_BL, bottomLeftLocation);
            graphics.DrawImage(Resources.DropDownMenu_TC, bottomCenterLocation);
            graphics.DrawImage(Resources.DropDownMenu_BR, bottomRightLocation);
        }

        /// <summary>
        /// Same row drawing as the CustomMenuStrip overload, except that no submenu mark is drawn.
        /// When TextAlignment is not MiddleCenter, text is moved to the right of the check-icon
        /// column.
        /// </summary>
        private void DrawItems(MenuStripPresentationInfo presentationInfo, CustomDropDown menuStrip, Graphics graphics)
        {
            var format = new StringFormat(StringFormatFlags.LineLimit);
            format.Alignment = GetHorizontalTextAlignment(menuStrip);
            format.LineAlignment = GetVerticalTextAlignment(menuStrip);
            format.Trimming = StringTrimming.EllipsisCharacter;



            foreach (KeyValuePair<ToolStripMenuItem, Rectangle> itemLocation in presentationInfo.ItemsRegions)
            {
                var item = itemLocation.Key;
                var itemRegion = itemLocation.Value;

                if (menuStrip.MouseOverItem != null && item.Equals(menuStrip.MouseOverItem))
                {
                    var mouseOverItemRegion = presentationInfo.ItemsRegions[menuStrip.MouseOverItem];
                    graphics.DrawImage(Resources.DropDownMenu_SelectItemBackground, mouseOverItemRegion);
                }

                // Computed for every row, whether the icon is drawn or not, so text is indented by
                // the same amount on each row.
                var checkLocation = new Rectangle(new Point(itemRegion.X + menuStrip.IconTextMargin, itemRegion.Top + (itemRegion.Height - menuStrip.CheckedIcon.Height) / 2), menuStrip.CheckedIcon.Size);
                if (menuStrip.ShowCheckedIcon && menuStrip.SelectedItem != null && item.Text == menuStrip.SelectedItem.Text)
                {
                    graphics.DrawImage(menuStrip.CheckedIcon, checkLocation);
                }

                // For any alignment other than MiddleCenter, text starts 3 px right of the icon.
                // Example: row X 2 and Width 196, IconTextMargin 6 and a 12 px icon put the icon
                // at 8 to 20. The text then starts at 23 with width 196 - 12 - 6 = 178.
                var textLocation = menuStrip.TextAlignment == ContentAlignment.MiddleCenter ? itemRegion : new Rectangle(checkLocation.Right + 3, itemRegion.Top, itemRegion.Width - checkLocation.Width - menuStrip.IconTextMargin, itemRegion.Height);

                var textBrush = item.Enabled ? m_TextBrush : m_TextDisableBrush;
                graphics.DrawString(item.Text, menuStrip.Font, textBrush, textLocation, format);

                // As in the menu-strip overload, the last item in control order gets no separator.
                var itemIndex = menuStrip.Items.IndexOf(item);
                if (itemIndex < menuStrip.Items.Count - 1)
                {
                    var separatorLocation = new Rectangle(itemRegion.Left, itemRegion.Bottom, menuStrip.Width - 2 * menuStrip.BorderWidth, menuStrip.ItemSeparatorWidth);
                    graphics.DrawImage(Resources.DropDownMenu_Separator, separatorLocation);
                }
            }
        }

        /// <summary>
        /// Same vertical stacking as the CustomMenuStrip overload. Any shown arrow counts as a top
        /// arrow, because a drop-down has no ArrowLocation here.
        /// </summary>
        private void SetItemsLocation(MenuStripPresentationInfo presentationInfo, CustomDropDown menuStrip)
        {
            presentationInfo.ItemsRegions.Clear();

            var itemLeft = menuStrip.BorderWidth;
            // Example: ShowArrow with ArrowHeight 8 and BorderWidth 2 puts the first row at 10.
            // Without the arrow it starts at 2.
            var itemTop = menuStrip.ShowArrow ? menuStrip.ArrowHeight + menuStrip.BorderWidth : menuStrip.BorderWidth;

            for (var i = 0; i < menuStrip.Items.Count; i++)
            {
                var itemLocation = new Rectangle();
                itemLocation.Location = new Point(itemLeft, itemTop);
                itemLocation.Width = menuStrip.Width - 2 * menuStrip.BorderWidth;
                itemLocation.Height = menuStrip.ItemHeight;
                var menuItem = menuStrip.Items[i] as ToolStripMenuItem;
                presentationInfo.ItemsRegions[menuItem] = itemLocation;

                itemTop += itemLocation.Height;

                if (i < menuStrip.Items.Count - 1)
                {
                    itemTop += menuStrip.ItemSeparatorWidth;
                }
            }
        }

        /// <summary>
        /// Maps the column part of TextAlignment (left, center or right) to Near, Center or Far for
        /// StringFormat.Alignment.
        /// </summary>
        private StringAlignment GetHorizontalTextAlignment(Control control)
        {
            var dirpMenu = control as CustomDropDown;
            var menuStrip = control as CustomMenuStrip;
            // CustomDropDown is tested first. Otherwise the control is read as a CustomMenuStrip,
            // which holds for both callers because Draw accepts only these two types.
            var itemTextAlignment = dirpMenu == null ? menuStrip.TextAlignment : dirpMenu.TextAlignment;
            switch (itemTextAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return StringAlignment.Near;

                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return StringAlignment.Center;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;

                // A value outside the nine ContentAlignment members falls back to centered text.
                default:
                    return StringAlignment.Center;
            }
        }

        /// <summary>
        /// Maps the row part of TextAlignment (top, middle or bottom) to Near, Center or Far for
        /// StringFormat.LineAlignment.
        /// </summary>
        private StringAlignment GetVerticalTextAlignment(Control control)
        {
            var dirpMenu = control as CustomDropDown;
            var menuStrip = control as CustomMenuStrip;
            var itemTextAlignment = dirpMenu == null ? menuStrip.TextAlignment : dirpMenu.TextAlignment;
            // Example: BottomLeft gives Far here and Near from the horizontal mapping, so text
            // sits at the bottom-left of its rectangle.
            switch (itemTextAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;

                // As with the horizontal mapping, values that are not recognised fall back to
                // Center.
                default:
                    return StringAlignment.Center;
            }
        }
        #endregion
    }
}
