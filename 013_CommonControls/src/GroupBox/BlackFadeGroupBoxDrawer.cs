/*
 * Draws a group box with a nearly square outline, a header strip filled with an image resource,
 * and its title. Draw accepts only a CustomGroupBox. It then calls SetBoxRegion, which builds the
 * outline path and also assigns it as the control's Region, so the clipping and the drawn border
 * share one shape. DrawBackground then strokes that path, paints the header image and title, and
 * fills a one-pixel rule under the header.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CommonControls.GroupBox
{
    public class BlackFadeGroupBoxDrawer : IControlDrawer
    {
        #region Rendering

        private static readonly Color BorderColor = Color.FromArgb(92, 92, 92);
        private static readonly Brush BoderBrush = new SolidBrush(BorderColor);
        private static readonly Pen BoderPen = new Pen(BorderColor, 2);

        private const int BorderWidth = 1;
        private const int HeaderHeight = 25;

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            var groupBox = control as CustomGroupBox;
            if (groupBox == null)
            {
                // Any other control type is rejected with an exception rather than drawn as a
                // plain box.
                throw new ArgumentException("Is not a CustomGroupBox", "control");
            }
            var graphics = args.Graphics;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // SetBoxRegion also sets groupBox.Region, so the control is clipped again to its
            // current size on every Draw call.
            GraphicsPath GraphicsPath = SetBoxRegion(groupBox);
            DrawBackground(groupBox, graphics, GraphicsPath); 
        }

       
        /// <summary>
        /// The title origin is fixed at (10, 7) from the control's corner, whatever HeaderHeight or
        /// the font size is.
        /// </summary>
        private readonly Point TextStartPoint = new Point(10, 7);


        private  void DrawBackground(CustomGroupBox groupBox, Graphics graphics, GraphicsPath graphicsPath)
        {
             
            graphics.DrawPath(BoderPen, graphicsPath);
             
            // The header spans the width inside the border; for a Width of 200 it is x=1, y=1,
            // w=198, h=25.
            var headerRect = new Rectangle(BorderWidth, BorderWidth, groupBox.Width - (2 * BorderWidth), HeaderHeight);
            graphics.DrawImage(Properties.Resources.Splitbutton_MC,headerRect);
            graphics.DrawString(groupBox.Title, groupBox.Font, new SolidBrush(groupBox.ForeColor), TextStartPoint);

            // The rule is one pixel tall and starts at the header's bottom edge; with the numbers
            // above it covers row 26.
            var borderRect = new Rectangle(headerRect.Left, headerRect.Bottom, headerRect.Width, BorderWidth);
            graphics.FillRectangle(BoderBrush, borderRect);
        }

        /// <summary>
        /// The corner arcs are only 1 or 2 pixels across, so the shape is close to a rectangle; the
        /// right and bottom edges run at Width and Height.
        /// </summary>
        private static GraphicsPath SetBoxRegion(CustomGroupBox groupBox)
        {
            var graphicsPath = new GraphicsPath();

            // Top-left corner:
            graphicsPath.AddArc(0, 0, 1, 1, 180, 90);

            // Line from top-left to top-right:
            graphicsPath.AddLine(1, 0, groupBox.Width - 2, 0);

            // Top-right corner:
            graphicsPath.AddArc(groupBox.Width - 1 - 2, 0, 2, 2, -90, 90);

            // Line from top-right to bottom-right:
            graphicsPath.AddLine(groupBox.Width, 1, groupBox.Width, groupBox.Height - 1);

            // Bottom-right corner:
            graphicsPath.AddArc(groupBox.Width - 1 - 2, groupBox.Height - 1 - 2, 2, 2, 0, 90);

            // Line from bottom-right to bottom-left:
            graphicsPath.AddLine(groupBox.Width - 1, groupBox.Height, 1, groupBox.Height);

            // Bottom-left corner:
            graphicsPath.AddArc(0, groupBox.Height - 1 - 2, 2, 2, 90, 90);

            graphicsPath.CloseFigure();

            // Assigning Region makes the control clip painting and mouse hits to this outline.
            groupBox.Region = new Region(graphicsPath);

            return graphicsPath;
        }

        #endregion
    }
}
