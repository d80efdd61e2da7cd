/*
 * Paints a split button by stretching resource image slices over a grid of rectangles. Draw checks
 * that the control is a SplitButton and builds a three-row by five-column grid over its client
 * area. It clips the control to a rounded region, then paints, in order, the background for the
 * current state, the dropdown arrow, the centred text, the base class opacity layer and, when
 * focused, a yellow rounded outline. The grid order from InitializeBackgroundRectangles is the
 * index order that the background methods and DrawArrow depend on: 0–4 is the top border row, 5–9
 * the middle row and 10–14 the bottom row. Each row runs left to right as left edge, body, split,
 * arrow and right edge.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using CommonControls.Properties;

namespace CommonControls.Button
{
    /// <summary>
    /// Stateless apart from constants, so one instance can paint any number of split buttons.
    /// </summary>
    internal class BlackFadeSplitButtonDrawer : CustomButtonDrawer
    {
        /// <summary>
        /// Pixel size the dropdown arrow image is drawn at. ArrowWidth is also the width of the
        /// arrow cell in the top and bottom rows, and it is taken out of the text area.
        /// </summary>
        protected const int ArrowWidth = 7;
        protected const int ArrowHeight = 6;
        protected const int ArrowRightMargin = 12;
        protected static readonly Color ForeColor = Color.FromArgb(189, 188, 188);

        protected const int TextLeftMargin = 7;

        /// <summary>
        /// Thickness of the border slices and diameter of the region's corner arcs. SplitWidth is
        /// subtracted when centerWidth is computed, while the split column is laid out
        /// ButtonBorderWidth wide, so the top and bottom rows fill the full width only while the
        /// two values are equal.
        /// </summary>
        protected const int ButtonBorderWidth = 4;
        protected const int SplitWidth = 4;
        

        public override void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only SplitButton is accepted; any other control, or null, ends in the
            // ArgumentException below.
            var splitButton = control as SplitButton;

            if (null == splitButton)
            {
                throw new System.ArgumentException("Is not a SplitButton", "control");
            }

            var clientRectangle = splitButton.ClientRectangle;
            // The rectangle list must be built before any drawing, because the background and the
            // arrow both index into it.
            var rectangles = InitializeBackgroundRectangles(clientRectangle);
            // The region is rebuilt on every paint from the current Width and Height, so the
            // rounded clip follows a resize once the control repaints.
            SetButtonRegion(splitButton);

            var g = args.Graphics;
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            
            // Order matters: the arrow and text are drawn over the background slices, and the
            // opacity and focus layers go over everything.
            DrawBackground(splitButton, g, rectangles);
            // Index 8 is the middle-row arrow cell, so the arrow is centred in the area to the
            // right of the split.
            DrawArrow(rectangles[8], g);
            DrawText(splitButton, g);
            DrawOpacity(splitButton, g);

            DrawFocusEffect(g, splitButton);

        }

        protected virtual void DrawArrow(Rectangle rectangle, Graphics graphics)
        {
            // Centres the arrow in the cell and then moves it down 1 pixel. For a 7x22 cell at
            // (89,4): x = 89 + (7-7)/2 = 89 and y = 4 + (22-6)/2 + 1 = 13.
            var arrowPoint = new Point(rectangle.Left + (rectangle.Width - ArrowWidth) / 2, rectangle.Top + (rectangle.Height - ArrowHeight) / 2 + 1);
            
            var arrowRect = new Rectangle(arrowPoint.X, arrowPoint.Y, ArrowWidth, ArrowHeight);
            graphics.DrawImage(Resources.DropdownArrow, arrowRect);
        }


        protected override void DrawText(CustomButton button, Graphics graphics)
        {
            var foreBrush = GetTextBrush(button);
            // The text area starts at the control's left edge and excludes both borders and the
            // arrow width. For a 100-pixel-wide button it is 100 - 8 - 7 = 85 wide.
            var textRegion = new Rectangle(0, 0, button.Width - ButtonBorderWidth * 2 - ArrowWidth, button.Height);
            var textSize = graphics.MeasureString(button.Text, button.Font);
            // Centres the measured string in that area. With text measuring 40x14 on a 100x30
            // button, the point is ((85-40)/2, (30-14)/2) = (22.5, 8).
            var textPoint = new PointF((textRegion.Width - textSize.Width) / 2, (textRegion.Height - textSize.Height) / 2);

            graphics.DrawString(button.Text, button.Font, foreBrush, textPoint);
        }

        protected void DrawBackground(CustomButton button, Graphics graphics, IList<Rectangle> rectangles)
        {
            // None and Normal share the normal images, and MouseOver and MouseDown share the
            // selected ones. Any other state leaves the background unpainted.
            switch (button.State)
            {
                case ButtonState.None:
                case ButtonState.Normal:
                    DrawNormalBackground(graphics, rectangles);
                    break;

                case ButtonState.MouseOver:
                case ButtonState.MouseDown:
                    DrawSelectedBackground(graphics, rectangles);
                    break;

                case ButtonState.Disabled:
                    DrawDisableBackground(graphics, rectangles);
                    break;

                default:
                    break;
            }
        }

        private IList<Rectangle> InitializeBackgroundRectangles(Rectangle rectangle)
        {
            var left = rectangle.X;
            var top = rectangle.Y;
            // The body column takes whatever width is left after two borders, the split and the
            // arrow. For a 100x30 client area, centerWidth = 100 - 8 - 4 - 7 = 81 and
            // heightWithoutBorder = 30 - 8 = 22.
            var centerWidth = rectangle.Width - ButtonBorderWidth * 2 - SplitWidth - ArrowWidth;
            var heightWithoutBorder = rectangle.Height - ButtonBorderWidth * 2;
            
            // With the 100x30 example, the columns start at x = 0, 4, 85, 89 and 96 with widths 4,
            // 81, 4, 7 and 4. The rows start at y = 0, 4 and 26 with heights 4, 22 and 4. The
            // middle arrow cell width is computed as 100 - 8 - 81 - 4 = 7.
            return new List<Rectangle>
            {
                new Rectangle(left, top, ButtonBorderWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth, top, centerWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth + centerWidth, top, ButtonBorderWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth + centerWidth + ButtonBorderWidth, top, ArrowWidth, ButtonBorderWidth),
                new Rectangle(rectangle.Right - ButtonBorderWidth, top, ButtonBorderWidth, ButtonBorderWidth),
                new Rectangle(left, top + ButtonBorderWidth, ButtonBorderWidth, heightWithoutBorder),
                new Rectangle(left + ButtonBorderWidth, top + ButtonBorderWidth, centerWidth, heightWithoutBorder),
                new Rectangle(left + ButtonBorderWidth + centerWidth, top + ButtonBorderWidth, ButtonBorderWidth, heightWithoutBorder),
                new Rectangle(left + ButtonBorderWidth + centerWidth + ButtonBorderWidth, top + ButtonBorderWidth, rectangle.Width - ButtonBorderWidth * 2 - centerWidth - ButtonBorderWidth, heightWithoutBorder),
                new Rectangle(rectangle.Right - ButtonBorderWidth, top + ButtonBorderWidth, ButtonBorderWidth, heightWithoutBorder),
                new Rectangle(left, top + ButtonBorderWidth + heightWithoutBorder, ButtonBorderWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth, top + ButtonBorderWidth + heightWithoutBorder, centerWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth + centerWidth, top + ButtonBorderWidth + heightWithoutBorder, ButtonBorderWidth, ButtonBorderWidth),
                new Rectangle(left + ButtonBorderWidth + centerWidth + ButtonBorderWidth, top + ButtonBorderWidth + heightWithoutBorder, ArrowWidth, ButtonBorderWidth),
                new Rectangle(rectangle.Right - ButtonBorderWidth, top + ButtonBorderWidth + heightWithoutBorder, ButtonBorderWidth, ButtonBorderWidth)
            };
        }

        /// <summary>
        /// Each resource image is stretched into the rectangle at the same index. A slice image
        /// therefore only needs to look right when scaled to its cell, not to match the cell size
        /// exactly.
        /// </summary>
        private void DrawNormalBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            graphics.DrawImage(Resources.Splitbutton_TL, rectangles[0]);
            graphics.DrawImage(Resources.Splitbutton_TC, rectangles[1]);
            graphics.DrawImage(Resources.Splitbutton_TSplit, rectangles[2]);
            graphics.DrawImage(Resources.Splitbutton_TArrow, rectangles[3]);
            graphics.DrawImage(Resources.Splitbutton_TR, rectangles[4]);

            graphics.DrawImage(Resources.Splitbutton_ML, rectangles[5]);
            graphics.DrawImage(Resources.Splitbutton_MC, rectangles[6]);
            graphics.DrawImage(Resources.Splitbutton_MSplit, rectangles[7]);
            graphics.DrawImage(Resources.Splitbutton_MArrow, rectangles[8]);
            graphics.DrawImage(Resources.Splitbutton_MR, rectangles[9]);

            graphics.DrawImage(Resources.Splitbutton_BL, rectangles[10]);
            graphics.DrawImage(Resources.Splitbutton_BC, rectangles[11]);
            graphics.DrawImage(Resources.Splitbutton_BSplit, rectangles[12]);
            graphics.DrawImage(Resources.Splitbutton_BArrow, rectangles[13]);
            graphics.DrawImage(Resources.Splitbutton_BR, rectangles[14]);
        }

        private void DrawSelectedBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            graphics.DrawImage(Resources.SplitbuttonSl_Tl, rectangles[0]);
            graphics.DrawImage(Resources.SplitbuttonSl_TC, rectangles[1]);
            graphics.DrawImage(Resources.SplitbuttonSl_TSplit, rectangles[2]);
            graphics.DrawImage(Resources.SplitbuttonSl_TArrow, rectangles[3]);
            graphics.DrawImage(Resources.SplitbuttonSl_TR, rectangles[4]);

            graphics.DrawImage(Resources.SplitbuttonSl_ML, rectangles[5]);
            graphics.DrawImage(Resources.SplitbuttonSl_MC, rectangles[6]);
            graphics.DrawImage(Resources.SplitbuttonSl_MSplit, rectangles[7]);
            graphics.DrawImage(Resources.SplitbuttonSl_MArrow, rectangles[8]);
            graphics.DrawImage(Resources.SplitbuttonSl_MR, rectangles[9]);

            graphics.DrawImage(Resources.SplitbuttonSl_BL, rectangles[10]);
            graphics.DrawImage(Resources.SplitbuttonSl_BC, rectangles[11]);
            graphics.DrawImage(Resources.SplitbuttonSl_BSplit, rectangles[12]);
            graphics.DrawImage(Resources.SplitbuttonSl_BArrow, rectangles[13]);
            graphics.DrawImage(Resources.SplitbuttonSl_BR, rectangles[14]);
        }

        private void DrawDisableBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            // The disabled state reuses the normal slices; only later layers, such as the text
            // brush and opacity, can make it look different.
            DrawNormalBackground(graphics, rectangles);
        }

        private void SetButtonRegion(SplitButton button)
        {
            // Traces a rounded rectangle with corner arcs of diameter ButtonBorderWidth, starting
            // top-left and going clockwise. Each AddLine joins the end of one arc to the start of
            // the next.
            var buttonGraphicsPath = new GraphicsPath();

            buttonGraphicsPath.AddArc(0, 0, ButtonBorderWidth, ButtonBorderWidth, 180, 90);
            buttonGraphicsPath.AddLine(ButtonBorderWidth / 2, 0, button.Width - ButtonBorderWidth, 0);
            buttonGraphicsPath.AddArc(button.Width - ButtonBorderWidth - ButtonBorderWidth / 2, 0, ButtonBorderWidth, ButtonBorderWidth, -90, 90);

            buttonGraphicsPath.AddLine(button.Width - 1, ButtonBorderWidth / 2, button.Width - ButtonBorderWidth / 2, button.Height - ButtonBorderWidth);
            buttonGraphicsPath.AddArc(button.Width - ButtonBorderWidth - ButtonBorderWidth / 2, button.Height - ButtonBorderWidth - ButtonBorderWidth / 2, ButtonBorderWidth, ButtonBorderWidth, 0, 90);
            buttonGraphicsPath.AddLine(button.Width - ButtonBorderWidth, button.Height - 1, ButtonBorderWidth / 2, button.Height - ButtonBorderWidth / 2);
            buttonGraphicsPath.AddArc(0, button.Height - ButtonBorderWidth - ButtonBorderWidth / 2, ButtonBorderWidth, ButtonBorderWidth, 90, 90);

            // libgdiplus (Mono) makes an empty region of an open figure; GDI+ closes it itself.
            buttonGraphicsPath.CloseFigure();
            // Assigning Region clips both painting and mouse hit testing to this outline, so the
            // corner pixels outside the arcs become transparent to clicks.
            button.Region = new Region(buttonGraphicsPath);
        }

        private static void DrawFocusEffect(Graphics graphics, SplitButton button)
        {
            // Nothing is drawn unless the button has focus, and then the outline goes on top of
            // everything painted before it.
            if (button.Focused)
            {
                var focusePath = new GraphicsPath();
                // The focus outline uses 8-pixel corner arcs on a box inset to Width-2 by
                // Height-2. Consecutive AddArc calls in one figure are joined by straight lines,
                // so four arcs give the full rounded border.
                int arcWidth = 8;
                int arcRight = button.Width - 2;
                int arcBottom = button.Height - 2;


                focusePath.AddArc(0, 0, arcWidth, arcWidth, 180, 90);
                focusePath.AddArc(arcRight - arcWidth, 0, arcWidth, arcWidth, -90, 90);
                focusePath.AddArc(arcRight - arcWidth, arcBottom - arcWidth, arcWidth, arcWidth, 0, 90);
                focusePath.AddArc(0, arcBottom - arcWidth, arcWidth, arcWidth, 90, 90);
                focusePath.CloseFigure();

                graphics.DrawPath(CustomButtonDrawer.YellowSelectedBorderPen, focusePath);
            }

        }
    }
}
