/*
 * Paints a selection frame for a Bounds: a border rectangle, a rotate handle on a short stem above
 * the top edge, and resize handles on the edges, plus the corners in the round style. Both shorter
 * Draw overloads pass through to the five-argument one. That overload builds a zoomed, translated
 * and rotated transform, paints the rectangle, the rotate handle and the resize handles in that
 * order, then restores the caller's transform. All handle geometry is computed around the local
 * origin at the bounds' OriginalPosition, and the rotate handle's rectangle in that local frame is
 * returned for hit testing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CommonControls.Utility;
using Inkjet.Core.Media;

namespace Inkjet.Editing
{
    /// <summary>
    /// Draws the frame, the rotate handle and the resize handles of a <see cref="Bounds"/>.
    /// </summary>
    class BoundsDrawer
    {
        /// <summary>
        /// Pen width of the frame and the stem in local units, so on screen it grows with the zoom
        /// scale.
        /// </summary>
        private const int BorderWidth = 1;
        private const int ResizeHandleSize = 5;
        private const int RotateHandleSize = 7;
        /// <summary>
        /// Offset of the rotate handle above the top edge of the bounds; the handle box starts
        /// halfSize further up.
        /// </summary>
        private const int RotateButtonDistance = 20;

        private static readonly Color ActiveBorderColor = ColorUtility.ActiveBorderColor;
        private static readonly Color InactiveBorderColor = Color.LightGray;

        /// <summary>
        /// The look of the bounds.
        /// </summary>
        public enum BoundsStyle
        {
            /// <summary>
            /// Neither handle branch matches this value, so it gets a solid frame, a solid-style
            /// rotate handle and no resize handles.
            /// </summary>
            Invalid = 0,
            /// <summary>
            /// Dashed frame and stem, square resize handles at the four edge midpoints, and a white
            /// ring round the rotate handle.
            /// </summary>
            DashBounds_RectangleHandle = 1,
            /// <summary>
            /// Solid frame, eight round resize handles at the edge midpoints and corners, and no
            /// white ring round the rotate handle.
            /// </summary>
            SolidBounds_RoundHandle = 2,
        }

        public BoundsDrawer()
        { }

        /// <summary>
        /// Draws at zoom 1 with the active, dashed look.
        /// </summary>
        public BoundsPresentationInfo Draw(Bounds bounds, Graphics graphics)
        {
            return Draw(bounds, graphics, 1f);
        }

        /// <summary>
        /// Zoomed variant that is always active and dashed.
        /// </summary>
        public BoundsPresentationInfo Draw(Bounds bounds, Graphics graphics, float zoomRatio)
        {
            BoundsStyle style = BoundsStyle.DashBounds_RectangleHandle;
            return Draw(bounds, graphics, zoomRatio, true, style);
        }

        public BoundsPresentationInfo Draw(Bounds bounds, Graphics graphics, float zoomRatio, bool isActive, BoundsStyle boundsStyle)
        {
            // Saved so the caller's transform is back in place after the handles; every painter
            // below relies on the transform built here.
            Matrix originalMatrix = graphics.Transform;

            // Each call prepends, so a local point is rotated by RotateAngle, then moved to
            // OriginalPosition, then scaled by zoomRatio; OriginalPosition, the rectangle and
            // handle sizes are therefore in unzoomed units and the handles grow with zoom.
            graphics.ScaleTransform(zoomRatio, zoomRatio);
            graphics.TranslateTransform(bounds.OriginalPosition.X, bounds.OriginalPosition.Y);
            graphics.RotateTransform((float)bounds.RotateAngle);

            DrawRectangle(bounds, graphics, isActive, boundsStyle);
            // Only the rotate handle yields presentation data; the resize handles are painted
            // after it, so the top one covers the foot of the stem.
            BoundsPresentationInfo presentationInfo = DrawRotateHandle(bounds, graphics, zoomRatio, isActive, boundsStyle);
            DrawResizeHandles(bounds, graphics, isActive, boundsStyle);

            graphics.Transform = originalMatrix;
            return presentationInfo;
        }

        private static Pen CreateBorderPen(bool isActive)
        {
            if (isActive)
                return new Pen(ActiveBorderColor, BorderWidth);
            return new Pen(InactiveBorderColor, BorderWidth);
        }

        private void DrawRectangle(Bounds bounds, Graphics graphics, bool isActive, BoundsStyle boundsStyle)
        {
            Pen borderPen = CreateBorderPen(isActive);
            // Dash pattern entries are multiples of the pen width, so {3, 3} gives 3-unit dashes
            // and 3-unit gaps at width 1.
            if (boundsStyle == BoundsStyle.DashBounds_RectangleHandle)
            {
                borderPen.DashCap = DashCap.Round;
                borderPen.DashStyle = DashStyle.Custom;
                borderPen.DashPattern = new float[] { 3f, 3f };
            }
            // Inset keeps the 1-unit line inside the rectangle rather than straddling its edge.
            borderPen.Alignment = PenAlignment.Inset;

            RectangleF rect = bounds.Rectangle;
            // Coordinates are truncated and the size shortened by one, so a rectangle (-50, -25,
            // 100, 50) becomes (-50, -25, 99, 49) and the frame spans 100 by 50 pixels instead of
            // one more each way.
            Rectangle borderRect = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width - 1, (int)rect.Height - 1);
            graphics.DrawRectangle(borderPen, borderRect);
        }

        private BoundsPresentationInfo DrawRotateHandle(Bounds bounds, Graphics graphics, float zoomRatio, bool isActive, BoundsStyle boundsStyle)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;

            Pen handlePen = CreateBorderPen(isActive);
            if (boundsStyle == BoundsStyle.DashBounds_RectangleHandle)
            {
                handlePen.DashCap = DashCap.Round;
                handlePen.DashStyle = DashStyle.Custom;
                handlePen.DashPattern = new float[] { 3f, 3f };
            }

            // Rounds half the size up: 7 / 2 = 3, plus 7 - 6 = 1, gives 4; an even size such as 6
            // would give 3.
            int halfSize = RotateHandleSize / 2;
            halfSize += RotateHandleSize - halfSize * 2;

            float halfHeight = bounds.Rectangle.Height / 2f;
            // With a height of 100 the box is (-4, -74, 7, 7), spanning y -74 to -67 and roughly
            // centred on x = 0.
            RectangleF handleRect = new RectangleF(-halfSize, -halfSize - RotateButtonDistance - halfHeight, RotateHandleSize, RotateHandleSize);

            // Stem runs 15 units up from the top edge; for a height of 100, from y -50 to -65.
            graphics.DrawLine(handlePen, 0f, -15f - halfHeight, 0f, -halfHeight);

            // In the dashed style a white disc one unit larger is painted first to ring the
            // handle; in the solid style that disc uses the pen colour, so the handle just appears
            // two units wider.
            Brush outlineBrush = handlePen.Brush;
            if (boundsStyle == BoundsStyle.DashBounds_RectangleHandle)
                outlineBrush = Brushes.White;

            graphics.FillEllipse(outlineBrush, handleRect.X - 1f, handleRect.Y - 1f, handleRect.Width + 2f, handleRect.Height + 2f);
            graphics.FillEllipse(handlePen.Brush, handleRect);

            graphics.SmoothingMode = originalSmoothingMode;

            BoundsPresentationInfo presentationInfo = new BoundsPresentationInfo();
            // Region is relative to OriginalPosition, unrotated and before zoom, so a hit test
            // must map the mouse point into that frame first.
            presentationInfo.RotateButtonRegion = handleRect;
            return presentationInfo;
        }

        private void DrawResizeHandles(Bounds bounds, Graphics graphics, bool isActive, BoundsStyle boundsStyle)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;

            Pen handlePen = CreateBorderPen(isActive);
            handlePen.DashCap = DashCap.Round;
            handlePen.DashStyle = DashStyle.Dash;
            handlePen.Alignment = PenAlignment.Inset;

            // Size 5 rounds up to 3 the same way as the rotate handle.
            int halfSize = ResizeHandleSize / 2;
            halfSize += ResizeHandleSize - halfSize * 2;
            float inset = 0.5f;

            // Each value is the top or left of a handle box, offset so the box centres on the
            // frame line. With height 50: top = -25 - 3 + 0.5 = -27.5, giving a box from -27.5 to
            // -22.5 centred on -25; bottom = 25 - 3 - 0.5 = 21.5, centred on 24, where the frame's
            // bottom line lies after being drawn one unit short.
            float top = -bounds.Rectangle.Height / 2f - halfSize + inset;
            float bottom = bounds.Height / 2f - halfSize - inset;
            float left = -bounds.Rectangle.Width / 2f - halfSize + inset;
            float right = bounds.Rectangle.Width / 2f - halfSize - inset;

            if (boundsStyle == BoundsStyle.DashBounds_RectangleHandle)
            {
                float size = ResizeHandleSize;
                FillRectangleHandle(graphics, handlePen.Brush, new RectangleF(-halfSize, top, size, size));
                FillRectangleHandle(graphics, handlePen.Brush, new RectangleF(-halfSize, bottom, size, size));
                FillRectangleHandle(graphics, handlePen.Brush, new RectangleF(left, -halfSize, size, size));
                FillRectangleHandle(graphics, handlePen.Brush, new RectangleF(right, -halfSize, size, size));
            }
            else if (boundsStyle == BoundsStyle.SolidBounds_RoundHandle)
            {
                // Round handles are 6 units, one more than ResizeHandleSize, while positions still
                // use halfSize 3, so their centres sit half a unit further right and down.
                float size = 6f;
                Brush outlineBrush = Brushes.White;
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(-halfSize, top, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(-halfSize, bottom, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(left, -halfSize, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(right, -halfSize, size, size));
                // Corner handles combine the edge offsets; the dashed style has none.
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(left, top, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(right, top, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(left, bottom, size, size));
                FillEllipseHandle(graphics, outlineBrush, handlePen.Brush, new RectangleF(right, bottom, size, size));
            }

            graphics.SmoothingMode = originalSmoothingMode;
        }

        private static void FillRectangleHandle(Graphics graphics, Brush brush, RectangleF handleRect)
        {
            // Layering matters: a white box one unit larger on each side goes first, so the
            // coloured handle ends up inside a 1-unit white frame.
            graphics.FillRectangle(Brushes.White, handleRect.X - 1f, handleRect.Y - 1f, handleRect.Width + 2f, handleRect.Height + 2f);
            graphics.FillRectangle(brush, handleRect);
        }

        private static void FillEllipseHandle(Graphics graphics, Brush outlineBrush, Brush brush, RectangleF handleRect)
        {
            // Same layering with ellipses, using the passed outline brush for the ring.
            graphics.FillEllipse(outlineBrush, handleRect.X - 1f, handleRect.Y - 1f, handleRect.Width + 2f, handleRect.Height + 2f);
            graphics.FillEllipse(brush, handleRect);
        }
    }
}
