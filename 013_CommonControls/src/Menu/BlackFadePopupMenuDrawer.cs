/*
 * Paints a popup menu as a dark frame built from bitmap tiles, with a small triangular pointer on
 * one of its four corners, and then lays out and paints the menu's rows. Draw casts the control to
 * PopupMenu and picks one frame routine by ArrowLocation. Each frame routine builds the tile
 * rectangles, clips the control's window to an outline that includes the pointer, draws the skin
 * images, places the vertical scroll bar and returns the inner content rectangle. That rectangle
 * feeds SetItemsLocation, which rebuilds the row map held in the PopupMenuPresentationInfo on the
 * PresentationArgs. DrawItems then paints the highlight, check marks, text and separators from
 * that map alone, so layout must run before it in every pass.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommonControls.Properties;

namespace CommonControls.Menu
{
    /// <summary>
    /// Instances hold no fields; only static font and colour resources are shared. All per-menu
    /// layout lives in the PopupMenuPresentationInfo passed in through the arguments, so one drawer
    /// can serve any number of menus.
    /// </summary>
    public class BlackFadePopupMenuDrawer : IControlDrawer
    {
        protected const int BorderLineWidth = 2;
        protected const int ItemSeparatorWidth = 1;
        protected const int TextMargin = 13;
        /// <summary>
        /// Width and height of the pointer tile. Each frame routine subtracts ArrowHeight from the
        /// client height, so the body and the pointer together fill the control vertically.
        /// </summary>
        protected const int ArrowWidth = 16;
        protected const int ArrowHeight = 7;
        protected const int ArrowDistance = 9;
        private const int DropdownBorderWidth = 3;
        /// <summary>
        /// Width reserved on the right of the content area when ShowScroll is set. The scroll bar
        /// is sized to this width and placed at the content area's right edge.
        /// </summary>
        private const int VScrollWidth = 7;

        public static int TextLineHoriSpace = 12;
        public static int TextLineVertSpace = 12;

        /// <summary>
        /// Text colour for enabled items. Disabled items use ItemDisableColor, which DrawItems
        /// picks per row from the item's Enabled flag.
        /// </summary>
        protected static readonly Color ItemForeColor = Color.FromArgb(189, 188, 188);
        protected static readonly Color ItemDisableColor = Color.FromArgb(112, 112, 112);

        protected static readonly Font ItemFont;
        protected static readonly Brush ItemTextBrush = new SolidBrush(ItemForeColor);

        /// <summary>
        /// Runs once, before the class is first used. A 12-pixel Arial face is tried first; if
        /// creating it throws, the same pixel size is built from the family of Control.DefaultFont.
        /// Either way ItemFont is set whenever this constructor completes.
        /// </summary>
        static BlackFadePopupMenuDrawer()
        {
            try
            {
                ItemFont = new Font("Arial", 12, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                ItemFont = new Font(Control.DefaultFont.Name, 12, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Entry point for one paint pass; it throws ArgumentException for anything that is not a
        /// PopupMenu. The frame routine must run first: it returns the content rectangle that row
        /// layout starts from, and it repositions the scroll bar whose size DrawItems uses for
        /// clipping.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            var popupMenu = control as PopupMenu;
            if (popupMenu == null) throw new ArgumentException("Is not a PopupMenu", "control");

            Graphics graphics = args.Graphics;

            RectangleF rectangle;
            // BottomRight shares its branch with default, so any ArrowLocation value outside the
            // four named ones is drawn with the pointer at the bottom right.
            switch (popupMenu.ArrowLocation)
            {
                case ArrowLocation.TopLeft:
                    rectangle = this.DrawTopLeftMenu(popupMenu, graphics);
                    break;
                case ArrowLocation.TopRight:
                    rectangle = this.DrawTopRightMenu(popupMenu, graphics);
                    break;
                case ArrowLocation.BottomLeft:
                    rectangle = this.DrawBottomLeftMenu(popupMenu, graphics);
                    break;
                case ArrowLocation.BottomRight:
                default:
                    rectangle = this.DrawBottomRightMenu(popupMenu, graphics);
                    break;
            }

            // The presentation info is reused when the args slot already holds one. A new one is
            // created and stored back only when the slot is empty or holds another type, so
            // whoever keeps args can read the row map produced here.
            var presentationInfo = args.PresenatationInfo as PopupMenuPresentationInfo;
            if (presentationInfo == null)
            {
                presentationInfo = new PopupMenuPresentationInfo();
                args.PresenatationInfo = presentationInfo;
            }
            SetItemsLocation(popupMenu, graphics, rectangle, presentationInfo);

            this.DrawItems(popupMenu, graphics, presentationInfo);
        }

        /// <summary>
        /// Frame with the pointer on the top edge near the left corner; the body starts ArrowHeight
        /// pixels below the control's top, and the border tiles are 3 pixels thick. Example with a
        /// 120 x 100 client area: shuiping = 114, shuping = 87 and RightWidth = 93. The left top
        /// segment spans x 3 to 8.5, the pointer x 8 to 24 and y 0 to 10, the right segment x 23 to
        /// 117, and the top-right corner x 117 to 120. The segments overlap the pointer tile by
        /// half a pixel on the left and one pixel on the right.
        /// </summary>
        private RectangleF DrawTopLeftMenu(PopupMenu popupMenu, Graphics graphics)
        {
            // 根据逻辑图定义所有矩形范围
            RectangleF menuBound = popupMenu.ClientRectangle;
            float shuiping = menuBound.Width - 6;
            float shuping = menuBound.Height - 6 - ArrowHeight;
            float ArrowLeft = 5;
            float RightWidth = shuiping - ArrowWidth - ArrowLeft;

            RectangleF rectTL = new RectangleF(menuBound.Left, menuBound.Top + ArrowHeight, 3, 3);
            RectangleF rectLeftTopLine = new RectangleF(menuBound.Left + 3, menuBound.Top + ArrowHeight,
                ArrowLeft + 0.5f, 3);
            RectangleF rectRightArrow = new RectangleF(menuBound.Left + 3 + ArrowLeft, menuBound.Top,
                ArrowWidth, ArrowHeight + 3);
            RectangleF rectRightTopLine = new RectangleF(menuBound.Left + 3 + ArrowWidth + ArrowLeft - 1,
                menuBound.Top + ArrowHeight, RightWidth + 1, 3);
            RectangleF rectTR = new RectangleF(menuBound.Right - 3, menuBound.Top + ArrowHeight, 3, 3);
            RectangleF rectML = new RectangleF(menuBound.Left, menuBound.Top + 3 + ArrowHeight, 3, shuping);

            // With ShowScroll the content area gives up VScrollWidth pixels on the right, which is
            // where the scroll bar is placed below. Rows laid out from the returned rectangle get
            // this narrower width as well.
            float rectMCWidth = popupMenu.ShowScroll ? shuiping - VScrollWidth : shuiping;
            RectangleF rectMC = new RectangleF(menuBound.Left + 3, menuBound.Top + 3 + ArrowHeight, rectMCWidth, shuping);

            RectangleF rectMR = new RectangleF(menuBound.Right - 3, menuBound.Top + 3 + ArrowHeight, 3, shuping);
            RectangleF rectBL = new RectangleF(menuBound.Left, menuBound.Top + ArrowHeight + 3 + shuping, 3, 3);
            RectangleF rectBC = new RectangleF(menuBound.Left + 3, menuBound.Top + ArrowHeight + 3 + shuping,
                shuiping, shuping);
            RectangleF rectBR = new RectangleF(menuBound.Right - 3, menuBound.Bottom - 3, 3, 3);

            // Scroll bar rectangle: it starts at the content area's right edge and top and matches
            // the content height. In the 120-wide example with ShowScroll it sits at x 110.
            Rectangle rectVScroll = new Rectangle((int)rectMC.Right, (int)rectMC.Top, VScrollWidth, (int)shuping);
            // 菜单阴影边框

            GraphicsPath gp = new GraphicsPath();
            // Outline for the window region. It starts at the left end of the body's top, runs to
            // the pointer, climbs to the apex 8 pixels further in, descends the far side, crosses
            // to the right edge, goes down, and returns along the bottom. The literals 7, 8 and 16
            // equal ArrowHeight, half of ArrowWidth and ArrowWidth, so changing those constants
            // alone leaves this outline where it was.
            gp.AddLine(menuBound.Left, menuBound.Top + 7, menuBound.Left + 3 + ArrowLeft, menuBound.Top + 7);
            gp.AddLine(menuBound.Left + 3 + ArrowLeft, menuBound.Top + 7, menuBound.Left + 3 + ArrowLeft + 8, menuBound.Top);
            gp.AddLine(menuBound.Left + 3 + ArrowLeft + 8, menuBound.Top, menuBound.Left + 3 + ArrowLeft + 16, menuBound.Top + 7);
            // This segment starts at Left + 3 + RightWidth + 16, not at the pointer's far foot.
            // GraphicsPath joins consecutive lines within one figure, so the gap is bridged by a
            // straight line on the same row; in the example it runs from x 24 to x 112 at y 7.
            gp.AddLine(menuBound.Left + 3 + RightWidth + 16, menuBound.Top + 7, menuBound.Right, menuBound.Top + 7);
            // The right side ends at Height - 7 while the next segment begins at Bottom. The path
            // joins the two, so the right edge still reaches the bottom corner.
            gp.AddLine(menuBound.Right, menuBound.Top + 7, menuBound.Right, menuBound.Height - 7);
            gp.AddLine(menuBound.Right, menuBound.Bottom, menuBound.Left, menuBound.Bottom);
            gp.CloseFigure();

            // Assigning Region limits the control's window to this outline, so the areas beside
            // the pointer are neither painted nor hit. A new Region is created on every paint.
            popupMenu.Region = new Region(gp);

            // Corner tiles are drawn at 3 x 3, edge tiles are stretched along one axis, and the
            // centre tile is stretched to fill the content area. Where rectangles overlap, later
            // tiles cover the earlier ones.
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TL, rectTL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_S, rectLeftTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_Arrow_Top, rectRightArrow);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_L, rectRightTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TR, rectTR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_ML, rectML);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MC, rectMC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MR, rectMR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BL, rectBL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TC, rectBC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BR, rectBR);

            // The scroll bar is resized and moved on every paint, so its geometry follows the
            // current client size.
            popupMenu.VScrollBar.Size = new Size(VScrollWidth, (int)shuping);
            popupMenu.VScrollBar.Location = rectVScroll.Location;

            // The returned rectangle is the content area only; the border, pointer and scroll bar
            // all lie outside it.
            return rectMC;
        }

        /// <summary>
        /// Mirror of the top-left layout with the pointer near the right corner: LeftWidth takes
        /// the place of RightWidth, and the 5-pixel ArrowLeft gap moves to the right side. For a
        /// 120-wide client area LeftWidth = 93. The long segment spans x 3 to 96.5, the pointer x
        /// 96 to 112, and the short segment x 111 to 117.
        /// </summary>
        private RectangleF DrawTopRightMenu(PopupMenu popupMenu, Graphics graphics)
        {
            // 根据逻辑图定义所有矩形范围
            RectangleF menuBound = popupMenu.ClientRectangle;
            float shuiping = menuBound.Width - 6;
            float shuping = menuBound.Height - 6 - ArrowHeight;
            float ArrowLeft = 5;
            float LeftWidth = shuiping - ArrowWidth - ArrowLeft;

            RectangleF rectTL = new RectangleF(menuBound.Left, menuBound.Top + ArrowHeight, 3, 3);
            RectangleF rectLeftTopLine = new RectangleF(menuBound.Left + 3, menuBound.Top + ArrowHeight,
                LeftWidth + 0.5f, 3);
            RectangleF rectRightArrow = new RectangleF(menuBound.Left + 3 + LeftWidth, menuBound.Top,
                ArrowWidth, ArrowHeight + 3);
            RectangleF rectRightTopLine = new RectangleF(menuBound.Left + 3 + LeftWidth + ArrowWidth - 1,
                menuBound.Top + ArrowHeight, ArrowLeft + 1, 3);
            RectangleF rectTR = new RectangleF(menuBound.Right - 3, menuBound.Top + ArrowHeight, 3, 3);
            RectangleF rectML = new RectangleF(menuBound.Left, menuBound.Top + 3 + ArrowHeight, 3, shuping);

            float rectMCWidth = popupMenu.ShowScroll ? shuiping - VScrollWidth : shuiping;
            RectangleF rectMC = new RectangleF(menuBound.Left + 3, menuBound.Top + 3 + ArrowHeight, rectMCWidth, shuping);

            RectangleF rectMR = new RectangleF(menuBound.Right - 3, menuBound.Top + 3 + ArrowHeight, 3, shuping);
            RectangleF rectBL = new RectangleF(menuBound.Left, menuBound.Top + ArrowHeight + 3 + shuping, 3, 3);
            RectangleF rectBC = new RectangleF(menuBound.Left + 3, menuBound.Top + ArrowHeight + 3 + shuping,
                shuiping, shuping);
            RectangleF rectBR = new RectangleF(menuBound.Right - 3, menuBound.Bottom - 3, 3, 3);

            Rectangle rectVScroll = new Rectangle((int)rectMC.Right, (int)rectMC.Top, VScrollWidth, (int)shuping);
            // 菜单阴影边框

            GraphicsPath gp = new GraphicsPath();
            // Same outline shape as the top-left version, with the pointer feet at 3 + LeftWidth
            // and 3 + LeftWidth + 16, which is x 96 and 112 for a 120-wide menu.
            gp.AddLine(menuBound.Left, menuBound.Top + 7, menuBound.Left + 3 + LeftWidth, menuBound.Top + 7);
            gp.AddLine(menuBound.Left + 3 + LeftWidth, menuBound.Top + 7, menuBound.Left + 3 + LeftWidth + 8, menuBound.Top);
            gp.AddLine(menuBound.Left + 3 + LeftWidth + 8, menuBound.Top, menuBound.Left + 3 + LeftWidth + 16, menuBound.Top + 7);
            gp.AddLine(menuBound.Left + 3 + LeftWidth + 16, menuBound.Top + 7, menuBound.Right, menuBound.Top + 7);
            gp.AddLine(menuBound.Right, menuBound.Top + 7, menuBound.Right, menuBound.Height - 7);
            gp.AddLine(menuBound.Right, menuBound.Bottom, menuBound.Left, menuBound.Bottom);
            gp.CloseFigure();

            popupMenu.Region = new Region(gp);

            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TL, rectTL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_L, rectLeftTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_Arrow_Top, rectRightArrow);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_S, rectRightTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TR, rectTR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_ML, rectML);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MC, rectMC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MR, rectMR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BL, rectBL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TC, rectBC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BR, rectBR);

            popupMenu.VScrollBar.Size = new Size(VScrollWidth, (int)shuping);
            popupMenu.VScrollBar.Location = rectVScroll.Location;

            return rectMC;
        }

        /// <summary>
        /// Pointer on the bottom edge near the left corner, drawn with the downward
        /// DropDownMenu_Arrow image. The body starts at the top, and the bottom border row sits at
        /// Top + 3 + shuping, which is Bottom - 10, so the 10-pixel pointer tile there reaches
        /// exactly to Bottom. For 120 x 100 the bottom row is at y 90: short segment x 3 to 9,
        /// pointer x 8 to 24, long segment x 24 to 117.5, and corner at x 117.
        /// </summary>
        private RectangleF DrawBottomLeftMenu(PopupMenu popupMenu, Graphics graphics)
        {
            // 根据逻辑图定义所有矩形范围
            RectangleF menuBound = popupMenu.ClientRectangle;
            float shuiping = menuBound.Width - 6;
            float shuping = menuBound.Height - 6 - ArrowHeight;
            float ArrowLeft = 5;
            float RightWidth = shuiping - ArrowWidth - ArrowLeft;

            RectangleF rectTL = new RectangleF(menuBound.Left, menuBound.Top, 3, 3);
            RectangleF rectTopLine = new RectangleF(menuBound.Left + 3, menuBound.Top, shuiping, 3);
            RectangleF rectTR = new RectangleF(menuBound.Right - 3, menuBound.Top, 3, 3);
            RectangleF rectML = new RectangleF(menuBound.Left, menuBound.Top + 3, 3, shuping);

            float rectMCWidth = popupMenu.ShowScroll ? shuiping - VScrollWidth : shuiping;
            RectangleF rectMC = new RectangleF(menuBound.Left + 3, menuBound.Top + 3, rectMCWidth, shuping);

            RectangleF rectMR = new RectangleF(menuBound.Right - 3, menuBound.Top + 3, 3, shuping);
            RectangleF rectBL = new RectangleF(menuBound.Left, menuBound.Top + 3 + shuping, 3, 3);
            RectangleF rectBLL = new RectangleF(menuBound.Left + 3, menuBound.Top + 3 + shuping,
                ArrowLeft + 1, 3);
            RectangleF rectBLArrow = new RectangleF(menuBound.Left + 3 + ArrowLeft, menuBound.Top + 3 + shuping,
                ArrowWidth, ArrowHeight + 3);
            RectangleF rectBLR = new RectangleF(menuBound.Left + 3 + ArrowWidth + ArrowLeft, menuBound.Top + 3 + shuping,
                RightWidth + 0.5f, 3);
            // This corner is placed from the segment widths rather than from Right - 3. Both give
            // the same x, because RightWidth + ArrowWidth + ArrowLeft equals shuiping.
            RectangleF rectBR = new RectangleF(menuBound.Left + 3 + RightWidth + ArrowWidth + ArrowLeft,
                menuBound.Top + 3 + shuping, 3, 3);


            Rectangle rectVScroll = new Rectangle((int)rectMC.Right, (int)rectMC.Top, VScrollWidth, (int)shuping);
            // 菜单阴影边框

            GraphicsPath gp = new GraphicsPath();
            // The outline starts on the body's lower edge at Bottom - ArrowHeight and dips to the
            // pointer tip at Bottom, 8 pixels past the near foot. It then runs along the lower
            // edge, up the right side, and across the top before closing on the left.
            gp.AddLine(menuBound.Left, menuBound.Bottom - ArrowHeight, menuBound.Left + 3 + ArrowLeft, menuBound.Bottom - ArrowHeight);
            gp.AddLine(menuBound.Left + 3 + ArrowLeft, menuBound.Bottom - ArrowHeight, menuBound.Left + 3 + ArrowLeft + 8, menuBound.Bottom);
            gp.AddLine(menuBound.Left + 3 + ArrowLeft + 8, menuBound.Bottom, menuBound.Left + 3 + ArrowLeft + ArrowWidth,
                menuBound.Bottom - ArrowHeight);
            gp.AddLine(menuBound.Left + 3 + ArrowLeft + ArrowWidth, menuBound.Bottom - ArrowHeight, menuBound.Right,
                menuBound.Bottom - ArrowHeight);
            gp.AddLine(menuBound.Right, menuBound.Bottom - ArrowHeight, menuBound.Right, menuBound.Top);
            gp.AddLine(menuBound.Right, menuBound.Top, menuBound.Left, menuBound.Top);
            gp.CloseFigure();

            popupMenu.Region = new Region(gp);

            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TL, rectTL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TC, rectTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TR, rectTR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_ML, rectML);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MC, rectMC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MR, rectMR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BL, rectBL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_S, rectBLL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_Arrow, rectBLArrow);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_L, rectBLR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BR, rectBR);

            popupMenu.VScrollBar.Size = new Size(VScrollWidth, (int)shuping);
            popupMenu.VScrollBar.Location = rectVScroll.Location;

            return rectMC;
        }

        /// <summary>
        /// Bottom-edge pointer near the right corner: the long bottom segment comes first and the
        /// 6-pixel short one follows the pointer. For 120 x 100 the long segment spans x 3 to 96.5,
        /// the pointer x 96 to 112, the short segment x 111.5 to 117.5, and the corner sits at x
        /// 117.
        /// </summary>
        private RectangleF DrawBottomRightMenu(PopupMenu popupMenu, Graphics graphics)
        {
            // 根据逻辑图定义所有矩形范围
            RectangleF menuBound = popupMenu.ClientRectangle;
            float shuiping = menuBound.Width - 6;
            float shuping = menuBound.Height - 6 - ArrowHeight;
            float ArrowLeft = 5;
            float RightWidth = shuiping - ArrowWidth - ArrowLeft;

            RectangleF rectTL = new RectangleF(menuBound.Left, menuBound.Top, 3, 3);
            RectangleF rectTopLine = new RectangleF(menuBound.Left + 3, menuBound.Top, shuiping, 3);
            RectangleF rectTR = new RectangleF(menuBound.Right - 3, menuBound.Top, 3, 3);
            RectangleF rectML = new RectangleF(menuBound.Left, menuBound.Top + 3, 3, shuping);

            float rectMCWidth = popupMenu.ShowScroll ? shuiping - VScrollWidth : shuiping;
            RectangleF rectMC = new RectangleF(menuBound.Left + 3, menuBound.Top + 3, rectMCWidth, shuping);

            RectangleF rectMR = new RectangleF(menuBound.Right - 3, menuBound.Top + 3, 3, shuping);
            RectangleF rectBL = new RectangleF(menuBound.Left, menuBound.Top + 3 + shuping, 3, 3);
            RectangleF rectBLL = new RectangleF(menuBound.Left + 3, menuBound.Top + 3 + shuping,
                RightWidth + 0.5f, 3);
            RectangleF rectBLArrow = new RectangleF(menuBound.Left + 3 + RightWidth, menuBound.Top + 3 + shuping,
                ArrowWidth, ArrowHeight + 3);
            RectangleF rectBLR = new RectangleF(menuBound.Left + 3 + RightWidth + ArrowWidth - 0.5f, menuBound.Top + 3
                + shuping, ArrowLeft + 1, 3);
            RectangleF rectBR = new RectangleF(menuBound.Left + 3 + RightWidth + ArrowWidth + ArrowLeft,
                menuBound.Top + 3 + shuping, 3, 3);


            Rectangle rectVScroll = new Rectangle((int)rectMC.Right, (int)rectMC.Top, VScrollWidth, (int)shuping);
            // 菜单阴影边框

            GraphicsPath gp = new GraphicsPath();
            // Here the arrow starts 3 + RightWidth pixels from the left, which leaves the 5-pixel
            // ArrowLeft gap on the right side.
            gp.AddLine(menuBound.Left, menuBound.Bottom - ArrowHeight, menuBound.Left + 3 + RightWidth, menuBound.Bottom - ArrowHeight);
            // The apex is at 3 + RightWidth + 8 and the far foot at 3 + RightWidth + ArrowWidth,
            // which is x 104 and 112 for a 120-wide menu.
            gp.AddLine(menuBound.Left + 3 + RightWidth, menuBound.Bottom - ArrowHeight, menuBound.Left + 3 + RightWidth + 8, menuBound.Bottom);
            gp.AddLine(menuBound.Left + 3 + RightWidth + 8, menuBound.Bottom, menuBound.Left + 3 + RightWidth + ArrowWidth,
                menuBound.Bottom - ArrowHeight);
            gp.AddLine(menuBound.Left + 3 + RightWidth + ArrowWidth, menuBound.Bottom - ArrowHeight, menuBound.Right,
                menuBound.Bottom - ArrowHeight);
            gp.AddLine(menuBound.Right, menuBound.Bottom - ArrowHeight, menuBound.Right, menuBound.Top);
            gp.AddLine(menuBound.Right, menuBound.Top, menuBound.Left, menuBound.Top);
            gp.CloseFigure();

            popupMenu.Region = new Region(gp);

            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TL, rectTL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TC, rectTopLine);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_TR, rectTR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_ML, rectML);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MC, rectMC);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_MR, rectMR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BL, rectBL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_L, rectBLL);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_Arrow, rectBLArrow);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BC_S, rectBLR);
            graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_BR, rectBR);

            popupMenu.VScrollBar.Size = new Size(VScrollWidth, (int)shuping);
            popupMenu.VScrollBar.Location = rectVScroll.Location;

            return rectMC;
        }

        /// <summary>
        /// Paints rows only from the region map built by SetItemsLocation, so an item missing from
        /// that map is not shown. The clip and transform set here stay in place on the Graphics it
        /// was given.
        /// </summary>
        private void DrawItems(PopupMenu popupMenu, Graphics graphics, PopupMenuPresentationInfo presentationInfo)
        {
            if (popupMenu.ShowScroll)
            {
                // The scrolling path needs at least one item, since it looks up Items[0] in the
                // map. The clip starts one pixel below the first row's top, is as wide as the menu
                // minus 4 and the scroll bar width, and is as tall as the scroll bar. The
                // translation then moves every later draw up by the scroll value: with Value 40, a
                // row whose top is 50 is drawn at 10, while the clip set before the shift stays
                // put.
                Point point = presentationInfo.ItemsRegions[popupMenu.Items[0]].Location;
                graphics.SetClip(new Rectangle(point.X, point.Y + 1, popupMenu.Width - 4 - popupMenu.VScrollBar.Width,
                                               popupMenu.VScrollBar.Height));
                graphics.TranslateTransform(0, -popupMenu.VScrollBar.Value);
            }

            // The highlight is drawn before any text so the text lands on top of it. The
            // ContainsKey check skips a current item that has no laid-out row.
            if (popupMenu.CurrentItem != null && presentationInfo.ItemsRegions.ContainsKey(popupMenu.CurrentItem))
            {
                Rectangle rect = presentationInfo.ItemsRegions[popupMenu.CurrentItem];
                graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_SelectItemBackground, rect);
            }

            // LineLimit lays out only whole lines inside the row rectangle, and EllipsisCharacter
            // ends overflowing text with an ellipsis. Both alignments come from the overridable
            // mappers below.
            var format = new StringFormat(StringFormatFlags.LineLimit);
            format.Alignment = GetHorizontalTextAlignment(popupMenu);
            format.LineAlignment = GetVerticalTextAlignment(popupMenu);
            format.Trimming = StringTrimming.EllipsisCharacter;

            foreach (var itemRegion in presentationInfo.ItemsRegions)
            {
                var item = itemRegion.Key;
                Rectangle region = itemRegion.Value;

                // Text rectangle used when check marks are shown: it is moved right by the check
                // bitmap's width plus 2 and narrowed by the same amount. For a 16-wide bitmap in a
                // row at x 3 with width 114, this gives x 21 and width 96.
                Rectangle rect = new Rectangle(region.Left + popupMenu.CheckItemBitmap.Width + 2, region.Top, region.Width - popupMenu.CheckItemBitmap.Width - 2, region.Height);
                // The brush is built per row because its colour depends on that item's Enabled
                // state.
                Color textColor = item.Enabled ? ItemForeColor : ItemDisableColor;
                var textBrush = new SolidBrush(textColor);

                if (popupMenu.ShowChekcedIcon)
                {
                    // The check bitmap is drawn at its own size, 2 pixels in from the row's left
                    // edge; only smallRect's location is used.
                    if (item.Checked)
                    {
                        Rectangle smallRect = new Rectangle(region.Left + 2, region.Top, region.Width, region.Height);
                        graphics.DrawImage(popupMenu.CheckItemBitmap, smallRect.Location);
                    }
                }

                // With ShowChekcedIcon set, every row's text is indented, checked or not, so all
                // text lines up in one column. Otherwise the text uses the whole row.
                Rectangle finalRect = popupMenu.ShowChekcedIcon ? rect : region;
                graphics.DrawString(item.Text, ItemFont, textBrush, finalRect, format);

                // The last-item test uses the position in Items, not the order in which the map is
                // enumerated. The separator is one pixel high at the text rectangle's bottom,
                // which is the gap SetItemsLocation leaves between rows. It starts at the text's
                // left edge but keeps the full row width.
                int itemIndex = popupMenu.Items.IndexOf(item);
                if (popupMenu.ShowSeperateLine && itemIndex < popupMenu.Items.Count - 1)
                {
                    Rectangle seperatRect = new Rectangle(finalRect.Left, finalRect.Bottom, region.Width, 1);
                    graphics.DrawImage(CommonControls.Properties.Resources.DropDownMenu_Separator, seperatRect);
                }
            }
        }

        /// <summary>
        /// Stacks one fixed 19-pixel row per item down from the content rectangle's top-left, with
        /// a 1-pixel gap between rows for the separator and none after the last. Row height never
        /// depends on the item's text. Left and top are rounded, and the width is truncated; for a
        /// content top of 10.0 and three items, rows start at y 10, 30 and 50. The map is cleared
        /// first, so items removed since the last paint lose their rows. An item listed twice keeps
        /// only its later row, while y still advances for both entries.
        /// </summary>
        private static void SetItemsLocation(PopupMenu popupMenu, Graphics graphics, RectangleF rectangle,
                                             PopupMenuPresentationInfo presentationInfo)
        {
            presentationInfo.ItemsRegions.Clear();
            var menuRect = rectangle;

            var x = (int)Math.Round(menuRect.Left);
            var y = (int)Math.Round(menuRect.Top);
            var width = (int)menuRect.Width;

            for (int index = 0; index < popupMenu.Items.Count; index++)
            {
                var region = new Rectangle();
                region.Location = new Point(x, y);
                region.Width = width;
                region.Height = 19;

                presentationInfo.ItemsRegions[popupMenu.Items[index]] = region;

                y += region.Height;
                if (index < popupMenu.Items.Count - 1)
                {
                    y++; // separator line
                }
            }
        }

        /// <summary>
        /// Maps the menu's TextAlign to a horizontal StringAlignment. With RightToLeft.Yes the left
        /// and right groups swap between Near and Far, and the centre group stays Center; any other
        /// value falls back to Center. The method is virtual, so derived drawers can supply their
        /// own mapping.
        /// </summary>
        protected virtual StringAlignment GetHorizontalTextAlignment(PopupMenu menu)
        {
            switch (menu.TextAlign)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    return menu.RightToLeft == RightToLeft.Yes ? StringAlignment.Far : StringAlignment.Near;
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    return StringAlignment.Center;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    return menu.RightToLeft == RightToLeft.Yes ? StringAlignment.Near : StringAlignment.Far;
                default:
                    return StringAlignment.Center;
            }
        }

        /// <summary>
        /// Vertical counterpart: Top values map to Near, Middle to Center and Bottom to Far, with
        /// anything else giving Center. RightToLeft plays no part here.
        /// </summary>
        protected virtual StringAlignment GetVerticalTextAlignment(PopupMenu menuItem)
        {
            switch (menuItem.TextAlign)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Center;
            }
        }
    }
}
