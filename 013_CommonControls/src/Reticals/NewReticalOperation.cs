/*
 * Resizes a retical while a new one is being dragged out. The rectangle between MouseDownPoint and
 * the current mouse position, both in zoomed view coordinates, is converted back to picture
 * coordinates and becomes the retical's centre, width and height. If any corner of the result
 * falls outside PictureBound, the earlier geometry is put back. The method returns true in every
 * case.
 */
namespace CommonControls.Reticals
{
    using System;
    using System.Drawing;

    using CommonControls.Utility;

    public class NewReticalOperation : ReticalOperation
    {
        #region ReticalOperation´úÂí

        public override bool Run(PointF srcMousePosition, PointF destMousePosition, float zoomRatio, Retical retical, ReticalOperationArguments arguments)
        {
            float width = retical.Width;
            float height = retical.Height;

            // Keeps the old centre and size so they can be restored if the new rectangle is
            // rejected.
            PointF originalPosition = retical.OriginalPosition;            

            RectangleF pictureBound = arguments.PictureBound;

            // Clamps the mouse to the picture bounds scaled into view coordinates. PointF is a
            // struct passed by value, so the caller's point is not changed.
            destMousePosition.X = Math.Max(pictureBound.Left * zoomRatio, destMousePosition.X);
            destMousePosition.X = Math.Min(pictureBound.Right * zoomRatio, destMousePosition.X);
            destMousePosition.Y = Math.Max(pictureBound.Top * zoomRatio, destMousePosition.Y);
            destMousePosition.Y = Math.Min(pictureBound.Bottom * zoomRatio, destMousePosition.Y);

            PointF mouseDownPoint = arguments.MouseDownPoint;

            // Example: at zoom 2, with MouseDownPoint (40,60) and the mouse at (100,20), left is
            // 20, top is 10, width is 30 and height is 20, so the centre is (35,20).
            float left = (destMousePosition.X < mouseDownPoint.X ? destMousePosition.X : mouseDownPoint.X);
            left /= zoomRatio;

            float top = (destMousePosition.Y < mouseDownPoint.Y ? destMousePosition.Y : mouseDownPoint.Y);
            top /= zoomRatio;

            float registerWidth = Math.Abs(destMousePosition.X - mouseDownPoint.X) / zoomRatio;
            float registerHeight = Math.Abs(destMousePosition.Y - mouseDownPoint.Y) / zoomRatio;

            // OriginalPosition holds the centre, so half the size is added to the top-left corner.
            retical.OriginalPosition = new PointF(left + registerWidth / 2f, top + registerHeight / 2f);
            retical.Width = registerWidth;
            retical.Height = registerHeight;

            // Each corner is checked against the unscaled picture bounds, and a single failure
            // restores all three saved values.
            if (!RectangleUtilities.Contains(pictureBound, retical.LeftTopPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.LeftBottomPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.RightTopPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.RightBottomPoint))
            {
                retical.OriginalPosition = originalPosition;
                retical.Width = width;
                retical.Height = height;
            }

            return true;
        }

        #endregion
    }
}
