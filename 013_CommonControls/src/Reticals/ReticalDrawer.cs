/*
 * Paints one retical as a dashed, rotated outline, with a round rotate handle above its top edge
 * and square resize handles on the midpoints of its edges. The detailed Draw scales the retical's
 * size and position by a zoom ratio, moves the graphics origin to that position and rotates it, so
 * the helpers draw around (0,0) in that local frame. The caller's transform is then restored. The
 * returned info carries the rotate handle's bounds divided by the zoom ratio, still in the
 * retical's local, rotated frame.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using CommonControls.Utility;

namespace CommonControls.Reticals
{
    /// <summary>
    /// White-bounded dashed rectangle
    /// </summary>
    internal class ReticalDrawer
    {
        /// <summary>
        /// Pen width for the outline and the handles; it is also subtracted from the outline
        /// rectangle's size.
        /// </summary>
        private const int BorderWidth = 1;
        private static readonly Color ActiveBorderColor = ColorUtility.ActiveBorderColor;
        private static readonly Color InactiveBorderColor = Color.LightGray;
        /// <summary>
        /// Handle sizes and offsets are in drawn units and are not multiplied by zoomRatio, so the
        /// handles stay the same size at any zoom.
        /// </summary>
        private const int ResizeHandleSize = 5;
        private const int RotateHandleSize = 7;
        private const int RotateButtonDistance = 20;

        public ReticalPresentationInfo Draw(Retical retical, Graphics graphics)
        {
            // A zoom of 1 leaves size and position unchanged.
            return Draw(retical, graphics, 1.0F);
        }

        public ReticalPresentationInfo Draw(Retical retical, Graphics graphics, float zoomRatio)
        {
            // Defaults to the active border color.
            return Draw(retical, graphics, zoomRatio, true);
        }

        public ReticalPresentationInfo Draw(Retical retical, Graphics graphics, float zoomRatio, bool isActive)
        {
            // The zoom is applied to a copy, so the caller's retical is not modified; the angle is
            // copied as is, because rotation does not depend on zoom. Example: width 50 at
            // position (10,20) with zoom 2 becomes width 100 at (20,40).
            Retical newRetical = new Retical();
            newRetical.Width = retical.Width * zoomRatio;
            newRetical.Height = retical.Height * zoomRatio;
            PointF original = retical.OriginalPosition;
            float x = original.X * zoomRatio;
            float y = original.Y * zoomRatio;
            newRetical.OriginalPosition = new PointF(x, y);
            newRetical.RotateAngle = retical.RotateAngle;

            // Saved so the translation and rotation below can be undone afterwards; otherwise
            // later drawing on this Graphics would inherit them.
            Matrix originalMatrix = graphics.Transform;

            // Origin to center of the reticals
            graphics.TranslateTransform(newRetical.OriginalPosition.X, newRetical.OriginalPosition.Y);

            // Rotate
            graphics.RotateTransform(newRetical.RotateAngle);

            // Draw rectangle
            DrawRectangle(newRetical, graphics, isActive);
            // Drawn after the outline so the handle paints over it; only this handle's region is
            // returned.
            ReticalPresentationInfo info = DrawRotateHandle(newRetical, graphics, zoomRatio, isActive);
            DrawResizeHandles(newRetical, graphics, isActive);

            graphics.Transform = originalMatrix;
            return info;
        }

        private void DrawRectangle(Retical retical, Graphics graphics, bool isActive)
        {
            Pen p;
            if (isActive)
            {
                p = new Pen(ActiveBorderColor, BorderWidth);
            }
            else
            {
                p = new Pen(InactiveBorderColor, BorderWidth);
            }

            p.DashCap = DashCap.Round;
            p.DashStyle = DashStyle.Custom;
            p.DashPattern = new float[] { 3f, 3f };
            p.Alignment = PenAlignment.Inset;
            // Coordinates are truncated to int, and BorderWidth is subtracted from the size, e.g.
            // a width of 100.7 becomes 99.
            Rectangle rect = new Rectangle((int)retical.Rectangle.X, (int)retical.Rectangle.Y, (int)retical.Rectangle.Width - BorderWidth, (int)retical.Rectangle.Height - BorderWidth);
            graphics.DrawRectangle(p, rect);
        }

        /// <summary>
        /// Draws a dashed stem rising 15 units from the top edge's midpoint and a filled circle
        /// above it, then returns the circle's bounds in unzoomed units.
        /// </summary>
        private ReticalPresentationInfo DrawRotateHandle(Retical retical, Graphics graphics, float zoomRatio, bool isActive)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
            Pen p;
            if (isActive)
            {
                p = new Pen(ActiveBorderColor, BorderWidth);
            }
            else
            {
                p = new Pen(InactiveBorderColor, BorderWidth);
            }

            p.DashCap = DashCap.Round;
            p.DashStyle = DashStyle.Custom;
            p.DashPattern = new float[] { 3f, 3f };

            // Half the size rounded up: 7/2 = 3, plus (7 - 6) = 4; for an even size the result is
            // exactly half.
            int x = RotateHandleSize / 2;
            x += RotateHandleSize - (x << 1);
            // Example: a scaled height of 100 gives a 7x7 box at (-4, -74).
            RectangleF rotateHandle = new RectangleF(-x, -x - RotateButtonDistance - retical.Rectangle.Height / 2f, RotateHandleSize, RotateHandleSize);
            graphics.DrawLine(p, 0f, -15.0f - retical.Rectangle.Height / 2f, 0f, -retical.Rectangle.Height / 2f);
            // A white disc one unit larger on every side gives the colored fill drawn next a white
            // rim.
            graphics.FillEllipse(Brushes.White, rotateHandle.X - 1, rotateHandle.Y - 1, rotateHandle.Width + 2, rotateHandle.Height + 2);
            graphics.FillEllipse(p.Brush, rotateHandle);
            graphics.SmoothingMode = originalSmoothingMode;
            
            ReticalPresentationInfo result = new ReticalPresentationInfo();
            // Example at zoom 2: (-4, -74, 7, 7) becomes (-2, -37, 3.5, 3.5).
            result.RotateButtonRegion = new RectangleF(rotateHandle.X / zoomRatio, rotateHandle.Y / zoomRatio, rotateHandle.Width / zoomRatio, rotateHandle.Height / zoomRatio);
            return result;
        }

        /// <summary>
        /// Draws 5x5 squares at the midpoints of the top, bottom, left and right edges of a Width x
        /// Height box centered on the local origin, each over a white 7x7 square.
        /// </summary>
        private void DrawResizeHandles(Retical retical, Graphics graphics, bool isActive)
        {
            Pen p;
            if (isActive)
            {
                p = new Pen(ActiveBorderColor, BorderWidth);
            }
            else
            {
                p = new Pen(InactiveBorderColor, BorderWidth);
            }

            p.DashCap = DashCap.Round;
            p.DashStyle = DashStyle.Dash;
            p.Alignment = PenAlignment.Inset;

            Pen p2 = new Pen(Color.White);
            p2.Alignment = PenAlignment.Inset;

            int x = ResizeHandleSize / 2;
            // Same rounding up as in the rotate handle: 5 gives 3.
            x += ResizeHandleSize - (x << 1);

            // Moves each handle half a unit toward the center; with a height of 100 the top handle
            // spans -52.5 to -47.5, centered on the edge at -50.
            float smallFix = 0.5f;
            RectangleF resizeHandle = new RectangleF(-x, -retical.Rectangle.Height / 2f - x + smallFix, ResizeHandleSize, ResizeHandleSize);
            graphics.FillRectangle(Brushes.White, resizeHandle.X - 1, resizeHandle.Y - 1, resizeHandle.Width + 2, resizeHandle.Height + 2);
            graphics.FillRectangle(p.Brush, resizeHandle);

            RectangleF resizeHandle2 = new RectangleF(-x, retical.Height / 2f - x - smallFix, ResizeHandleSize, ResizeHandleSize);
            graphics.FillRectangle(Brushes.White, resizeHandle2.X - 1, resizeHandle2.Y - 1, resizeHandle2.Width + 2, resizeHandle2.Height + 2);
            graphics.FillRectangle(p.Brush, resizeHandle2);

            RectangleF resizeHandle3 = new RectangleF(-retical.Rectangle.Width / 2f - x + smallFix, -x, ResizeHandleSize, ResizeHandleSize);
            graphics.FillRectangle(Brushes.White, resizeHandle3.X - 1, resizeHandle3.Y - 1, resizeHandle3.Width + 2, resizeHandle3.Height + 2);
            graphics.FillRectangle(p.Brush, resizeHandle3);

            RectangleF resizeHandle4 = new RectangleF(retical.Rectangle.Width / 2f - x - smallFix, -x, ResizeHandleSize, ResizeHandleSize);
            graphics.FillRectangle(Brushes.White, resizeHandle4.X - 1, resizeHandle4.Y - 1, resizeHandle4.Width + 2, resizeHandle4.Height + 2);
            graphics.FillRectangle(p.Brush, resizeHandle4);
        }
    }
}
