using System;
using System.Drawing;

namespace CommonControls.Utility
{
    public static class RectangleUtilities
    {
        #region Resize a RectangleF or Rectangle

        /// <summary>
        /// Resize RectangleF.  
        /// When size increment is negative, resize smaller.
        /// Height and Width will be >= to zero.
        /// When size increment is positive, resize large.
        /// </summary>
        /// <param name="rectangle">A RectangleF to resize.</param>
        /// <param name="resizeSize">The amount of the resize.</param>
        /// <returns>Resized RectangleF.</returns>
        public static RectangleF ResizeRectangle(RectangleF rectangle, float resizeSize)
        {
            // resizeSize is added to each half-extent, so the rectangle grows by twice resizeSize
            // in each dimension around a fixed centre. Example: a 10x4 rectangle with resizeSize 1
            // becomes 12x6 on the same centre.
            float rectangleHeight = rectangle.Height / 2;
            float rectangleWidth = rectangle.Width / 2;
            PointF rectangleCenter = RectangleUtilities.GetRectangleCenter(rectangle);

            rectangleHeight += resizeSize;
            rectangleWidth += resizeSize;

            // A negative result is clamped to zero half-height, which collapses the rectangle onto
            // its centre line rather than flipping it.
            if (rectangleHeight < 0)
            {
                rectangleHeight = 0f;
            }
            if (rectangleWidth < 0)
            {
                rectangleWidth = 0f;
            }

            // Rebuilt from the centre, so the centre never moves even when a side is clamped to
            // zero.
            return new RectangleF(rectangleCenter.X - rectangleWidth, rectangleCenter.Y - rectangleHeight, (rectangleWidth * 2), (rectangleHeight * 2));
        }


        /// <summary>
        /// Resize Rectangle.  
        /// When size increment is negative, resize smaller.
        /// Height and Width will be >= to zero.
        /// When size increment is positive, resize large.
        /// </summary>
        /// <param name="rectangle">A Rectangle to resize.</param>
        /// <param name="resizeSize">The amount of the resize.</param>
        /// <returns>Resized Rectangle.</returns>
        public static Rectangle ResizeRectangle(Rectangle rectangle, int resizeSize)
        {
            // Each edge moves outward by resizeSize, so width and height change by twice
            // resizeSize while the centre stays put.
            int x = (rectangle.Left - resizeSize);
            int y = (rectangle.Top - resizeSize);
            int width = (rectangle.Width + (resizeSize * 2));
            int height = (rectangle.Height + (resizeSize * 2));

            // When shrinking past zero, x moves by half the negative width so the empty rectangle
            // sits near the old centre. Example: width 4 with resizeSize -3 gives x + 3, width -2,
            // so x shifts by -1 to x + 2, the old centre.
            if (width < 0)
            {
                // Integer division rounds toward zero, so an odd negative width leaves the result
                // off the exact centre by half a pixel.
                x += (width / 2);
                width = 0;
            }
            if (height < 0)
            {
                y += (height / 2);
                height = 0;
            }
            return new Rectangle(x, y, width, height);
        }

        #endregion Resize a RectangleF or Rectangle

        #region Determine Rectangle Relationship with a Point

        /// <summary>
        /// Get the center of a rectangle.
        /// </summary>
        /// <param name="rectangle">Rectangle whose center we will determine.</param>
        /// <returns>Point at the center of the Rectangle.</returns>
        public static PointF GetRectangleCenter(RectangleF rectangle)
        {
            //
            // Return a point in the center of the rectangle.
            // Remember that top and left can be negative.
            //
            return new PointF(rectangle.X + (rectangle.Width / 2), rectangle.Y + (rectangle.Height / 2));
        }


        /// <summary>
        /// Determines whether the specified rectangle contains the specified point.
        /// </summary>
        /// <param name="rectangle">The rectangle to check.</param>
        /// <param name="point">The point to check.</param>
        /// <returns>
        /// 	<c>true</c> if rectangle contains the specified point; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(RectangleF rectangle, PointF point)
        {
            // The 0.001 margin lets points that fall just outside an edge through float rounding
            // still count as contained; edges themselves are inclusive.
            bool hasHorizontalyRelationshp = point.Y >= rectangle.Top - 0.001f && //设置一点点误差值，不然判断不正确 
                point.Y <= rectangle.Bottom + 0.001f;
            bool hasVtilty = point.X >= rectangle.Left - 0.001f &&
                point.X <= rectangle.Right + 0.001f;

            return hasHorizontalyRelationshp && hasVtilty;
        }


        /// <summary>
        /// Determine if a point is inside rectangle.
        /// Return -1 if the point is outside the rectangle.
        /// Return 0 if the point is on the border of the rectangle.
        /// Return 1 if the point is inside the rectangle.
        /// </summary>
        /// <param name="rectangle">Rectangle against which to test the point.</param>
        /// <param name="point">Point to check if it is inside the rectangle.</param>
        /// <returns>
        /// Returns an integer.
        /// -1 if the point if the point is outside the rectangle.
        /// 0 if the point is on the border of the rectangle.
        /// 1 if the point is inside the rectangle.
        /// </returns>
        public static int PointRelationship(RectangleF rectangle, PointF point)
        {
            //
            // Determine if the point is on the border of the rectangle
            //
            bool isOnTop = (point.Y == rectangle.Top);
            // Exact float equality, so a point a rounding step off an edge is not treated as on
            // the border here.
            bool isOnBottom = (point.Y == rectangle.Bottom);
            bool isOnLeftSide = (point.X == rectangle.Left);
            bool isOnRightSide = (point.X == rectangle.Right);

            // The border test runs first, so a point lying on an edge within the rectangle's
            // extent along that edge returns 0.
            if (((isOnTop || isOnBottom) && point.X >= rectangle.Left && point.X <= rectangle.Right) ||
                ((isOnLeftSide || isOnRightSide) && point.Y >= rectangle.Top && point.Y <= rectangle.Bottom))
            {
                return 0;
            }

            //
            // Determine if the point is inside rectangle's horizontal range.
            // Determine if the point is inside rectangle's vertical  range.
            //
            bool hasHorizontalyRelationshp = (point.Y > rectangle.Top - 0.001f && //设置一点点误差值，不然判断不正确 
                                                point.Y < rectangle.Bottom + 0.001f);

            // The 0.001 margin means a point just outside an edge but not exactly on it still
            // returns 1 rather than -1.
            bool hasVtilty = (point.X > rectangle.Left  - 0.001f &&
                                                point.X < rectangle.Right + 0.001f);

            if (hasHorizontalyRelationshp == true)
            {
                if (hasVtilty == true)
                {
                    return 1;
                }
            }

            return -1;
        }

        #endregion Determine Rectangle Relationship with a Point

        #region Rectangle wrapper

        /// <summary>
        /// Centers the rectangle.
        /// </summary>
        /// <param name="wrapperRectangle">The wrapper rectangle.</param>
        /// <param name="targetSize">Size of the target.</param>
        /// <param name="scale">if set to <c>true</c> [scale].</param>
        /// <returns>Rectangle.</returns>
        public static Rectangle CenterPlaceRectangle(Rectangle wrapperRectangle, Size targetSize, bool scale)
        {
            // With scale set, the target is first fitted inside the wrapper keeping its aspect
            // ratio; without it, a larger target gets negative offsets and overhangs the wrapper.
            if (scale)
            {
                targetSize = ScaleSize(wrapperRectangle.Size, targetSize);
            }
            // Integer halving rounds toward zero, so an odd leftover puts the extra pixel on the
            // right or bottom.
            int left = wrapperRectangle.X + (wrapperRectangle.Width - targetSize.Width) / 2;
            int top = wrapperRectangle.Y + (wrapperRectangle.Height - targetSize.Height) / 2;

            return new Rectangle(left, top, targetSize.Width, targetSize.Height);
        }  
        
        public static Size ScaleSize(Size wrapperSize, Size targetSize)
        {
            // A zero target width or height gives an infinite or NaN ratio in double arithmetic,
            // with no exception thrown here.
            double wRatio = (double)wrapperSize.Width / (double)targetSize.Width;
            double hRatio = (double)wrapperSize.Height / (double)targetSize.Height;
            // The smaller ratio makes the target fit both dimensions. Example: wrapper 200x100,
            // target 50x50 gives ratios 4 and 2, so 100x100.
            double scaleRatio = Math.Min(wRatio, hRatio);

            //同样比例缩放

            int newWidth = (int)(targetSize.Width * scaleRatio);
            // The cast truncates, so the result may be a pixel smaller than an exact fit.
            int newHeight = (int)(targetSize.Height * scaleRatio);

            Size newSize = new Size(newWidth, newHeight);

            // A non-zero dimension is kept at least 1 pixel so a very thin target does not vanish
            // after truncation; a zero dimension stays zero.
            if (targetSize.Width != 0)
            {
                newSize.Width = Math.Max(newSize.Width, 1);
            }
            if (targetSize.Height != 0)
            {
                newSize.Height = Math.Max(newSize.Height, 1);
            }

            return newSize;
        }
        #endregion Rectangle wrapper
    }
}
