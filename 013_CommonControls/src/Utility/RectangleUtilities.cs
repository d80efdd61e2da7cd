/*
 * Geometry helpers for rectangles and points. They grow or shrink a rectangle around its centre,
 * test where a point lies relative to a rectangle with a small tolerance, and centre a size inside
 * a wrapper, optionally scaled to fit with its aspect ratio kept.
 */
using System;
using System.Drawing;

namespace CommonControls.Utility
{
    /// <summary>
    /// 定义矩形相关的功能。
    /// </summary>
    public static class RectangleUtilities
    {
        /// <summary>
        /// 原区域加上或减去一定值，得到该新区域。
        /// </summary>
        public static RectangleF ResizeRectangle(RectangleF rectangle, float resizeSize)
        {
            // Works on half-extents about the centre, so every side moves by resizeSize. Shrinking
            // past zero collapses to the centre. For example, 10x4 at the origin with -3 becomes
            // (3, 2, 4, 0).
            float height = rectangle.Height / 2;
            float width = rectangle.Width / 2;
            PointF center = GetRectangleCenter(rectangle);

            height += resizeSize;
            width += resizeSize;

            if (height < 0)
            {
                height = 0;
            }

            if (width < 0)
            {
                width = 0;
            }

            return new RectangleF(center.X - width, center.Y - height, width * 2, height * 2);
        }

        /// <summary>
        /// 原区域加上或减去一定值，得到该新区域。
        /// </summary>
        public static Rectangle ResizeRectangle(this Rectangle rectangle, int resizeSize)
        {
            // Each side moves outward by resizeSize. A negative result size moves the edge by half
            // the deficit and sets the size to 0, landing at or near the centre. For example, (0,
            // 0, 4, 4) with -3 gives left 3 + (-2)/2 = 2 and width 0.
            int left = rectangle.Left - resizeSize;
            int top = rectangle.Top - resizeSize;
            int width = rectangle.Width + resizeSize * 2;
            int height = rectangle.Height + resizeSize * 2;
            if (width < 0)
            {
                left += width / 2;
                width = 0;
            }

            if (height < 0)
            {
                top += height / 2;
                height = 0;
            }

            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// 获取矩形重心点的坐标。
        /// </summary>
        public static PointF GetRectangleCenter(RectangleF rectangle)
        {
            return new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
        }

        /// <summary>
        /// 点是否包括在矩形内。
        /// </summary>
        public static bool Contains(RectangleF rectangle, PointF point)
        {
            // Edges are inclusive, with 0.001 of slack on every side.
            bool vertBox = (point.Y >= rectangle.Top - 0.001f) && (point.Y <= rectangle.Bottom + 0.001f);
            bool horiBox = (point.X >= rectangle.Left - 0.001f) && (point.X <= rectangle.Right + 0.001f);
            return vertBox && horiBox;
        }

        /// <summary>
        /// 判断点是否在矩形内。
        /// </summary>
        /// <returns>返回-1表示在其外部，返回0表示在其边界上，返回1表示在其内部。</returns>
        public static int PointRelationship(RectangleF rectangle, PointF point)
        {
            // An exact match with an edge line counts as a boundary point when the other
            // coordinate lies within the rectangle's extent along that edge.
            bool inRedundantTop = (point.Y == rectangle.Top);
            bool inRedundantBottom = (point.Y == rectangle.Bottom);
            bool inRedundantLeft = (point.X == rectangle.Left);
            bool inRedundantRight = (point.X == rectangle.Right);
            if (((inRedundantTop || inRedundantBottom) && point.X >= rectangle.Left && point.X <= rectangle.Right) ||
                ((inRedundantLeft || inRedundantRight) && point.Y >= rectangle.Top && point.Y <= rectangle.Bottom))
            {
                return 0;
            }

            // The boundary result only covers exact float equality. A point just past an edge but
            // within 0.001 falls in this widened interior and returns 1. For example, (10.0005, 5)
            // in (0, 0, 10, 10) returns 1.
            bool vertBox = (point.Y > rectangle.Top - 0.001f) && (point.Y < rectangle.Bottom + 0.001f);
            bool horiBox = (point.X > rectangle.Left - 0.001f) && (point.X < rectangle.Right + 0.001f);
            if (vertBox)
            {
                if (horiBox)
                {
                    return 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// 将目标矩形按要求居中放置在包容矩形上。
        /// </summary>
        public static Rectangle CenterPlaceRectangle(Rectangle wrapperRectangle, Size targetSize, bool scale)
        {
            // Without scaling, a target larger than the wrapper gets negative offsets and
            // overhangs evenly on both sides.
            if (scale)
            {
                targetSize = ScaleSize(wrapperRectangle.Size, targetSize);
            }

            int left = wrapperRectangle.X + (wrapperRectangle.Width - targetSize.Width) / 2;
            int top = wrapperRectangle.Y + (wrapperRectangle.Height - targetSize.Height) / 2;
            return new Rectangle(left, top, targetSize.Width, targetSize.Height);
        }

        /// <summary>
        /// 如果目标图片大小比它大，则用这个函数缩放到合适大小。
        /// </summary>
        public static Size ScaleSize(Size wrapperSize, Size targetSize)
        {
            // The smaller ratio fits both dimensions and keeps the aspect ratio. Smaller targets
            // are enlarged too. For example, wrapper 100x50 and target 200x200 give 0.5 and 0.25,
            // so 50x50. A non-zero dimension that truncates to 0 is raised to 1: 1000x1 into
            // 100x100 becomes 100x1.
            double heightScale = (double)wrapperSize.Width / targetSize.Width;
            double weightScale = (double)wrapperSize.Height / targetSize.Height;
            double scale = Math.Min(heightScale, weightScale);
            int width = (int)(targetSize.Width * scale);
            int height = (int)(targetSize.Height * scale);
            Size displayedSize = new Size(width, height);
            if (targetSize.Width != 0)
            {
                displayedSize.Width = Math.Max(displayedSize.Width, 1);
            }

            if (targetSize.Height != 0)
            {
                displayedSize.Height = Math.Max(displayedSize.Height, 1);
            }

            return displayedSize;
        }
    }
}
