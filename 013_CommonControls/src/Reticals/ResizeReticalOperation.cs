/*
 * Resizes a rotatable retical by dragging one of its four edges. Run maps both mouse positions
 * from zoomed view coordinates into picture coordinates and turns the drag into the retical's own
 * rotated axes. It then hands the offset along the matching axis to the helper for the edge named
 * in arguments.HookedBorder. Each helper keeps the opposite edge fixed, sets a new center, width
 * and height, and swaps HookedBorder when the drag crosses that edge. Run then checks the result
 * against the picture bound and the minimum size, and restores the saved geometry if the check
 * fails.
 */
using System;
using System.Drawing;
using CommonControls.Utility;

namespace CommonControls.Reticals
{
    public class ResizeReticalOperation : ReticalOperation
    {
        /// <summary>
        /// 改变图形大小
        /// </summary>
        /// <param name="srcMousePosition"> 鼠标指针原始位置 </param>
        /// <param name="destMousePosition"> 鼠标指针目标位置 </param>
        /// <param name="zoomRatio"> 图形比例 </param>
        /// <param name="retical"> 图形数据 </param>
        /// <returns></returns>
        public override bool Run(
            PointF srcMousePosition,
            PointF destMousePosition,
            float zoomRatio,
            Retical retical,
            ReticalOperationArguments arguments)
        {
            RectangleF pictureBound = arguments.PictureBound;

            // Dividing by the zoom ratio maps view coordinates to picture coordinates; at zoom 2 a
            // mouse at (100, 40) becomes (50, 20).
            srcMousePosition.X /= (float)zoomRatio;
            srcMousePosition.Y /= (float)zoomRatio;
            destMousePosition.X /= (float)zoomRatio;
            destMousePosition.Y /= (float)zoomRatio;

            // When neither point lies in the picture the drag is ignored, yet true is returned and
            // the retical stays as it was.
            if (!pictureBound.Contains(srcMousePosition) && !pictureBound.Contains(destMousePosition))
            {
                return true;
            }

            float xOffset = destMousePosition.X - srcMousePosition.X;
            float yOffset = destMousePosition.Y - srcMousePosition.Y;
            float rotateRadius = AngleUtility.DegreeToRadius(retical.RotateAngle);

            // These rotate the drag offset back by the retical's angle, so xActOffset runs along
            // its width and yActOffset along its height; if the converted angle is π/2, a drag of
            // (0, 10) gives xActOffset 10 and yActOffset 0.
            float xActOffset = (float)(xOffset * Math.Cos(rotateRadius) + yOffset * Math.Sin(rotateRadius));
            float yActOffset = (float)(yOffset * Math.Cos(rotateRadius) - xOffset * Math.Sin(rotateRadius));


            // Width, height and center are saved here so that a rejected resize can be rolled back
            // below.
            float origWidth = retical.Width;
            float origHeight = retical.Height;
            PointF origOrigPos = retical.OriginalPosition;
            // Hooked values other than the four edges leave the retical unchanged, and the checks
            // below then judge the untouched geometry.
            switch (arguments.HookedBorder)
            {
                case ReticalPointRelation.TopEdge:
                    TopEdgeLockedResize(retical, rotateRadius, arguments, yActOffset);
                    break;
                case ReticalPointRelation.BottomEdge:
                    BottomEdgeLockResize(retical, rotateRadius, arguments, yActOffset);
                    break;
                case ReticalPointRelation.LeftEdge:
                    LeftEdgeLockedResize(retical, rotateRadius, arguments, xActOffset);
                    break;
                case ReticalPointRelation.RightEdge:
                    RightEdgeLockedResize(retical, rotateRadius, arguments, xActOffset);
                    break;
            }

            bool isInvalid = !RectangleUtilities.Contains(pictureBound, retical.LeftTopPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.LeftBottomPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.RightTopPoint) ||
                !RectangleUtilities.Contains(pictureBound, retical.RightBottomPoint);

            SizeF minimumSize = arguments.ResizeMinimumSize;
            bool isInsuffient = retical.Width < minimumSize.Width ||
                retical.Height < minimumSize.Height;
            // Growth in either dimension counts as overflow, so a retical already below the
            // minimum can still be enlarged; with a 10 by 10 minimum, shrinking width 12 to 8 is
            // rejected while growing width 5 to 7 is kept.
            bool isOverflow = retical.Width > origWidth || retical.Height > origHeight;

            //
            // If any corner leaves the picture bound, the size operation should be cancelled.
            // If width or height is not sufficient(smaller than minimum width and height), and it is not overflow( it lefts smaller),
            // the size operation should be cancelled as well.
            //
            if (isInvalid || (isInsuffient && (!isOverflow)))
            {
                retical.OriginalPosition = origOrigPos;
                retical.Width = origWidth;
                retical.Height = origHeight;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drags the right edge while the left edge stays fixed at LeftTopPoint: the new right-top
        /// corner lies newWidth along the rotated width axis, and the center is the midpoint
        /// between it and the left-bottom corner.
        /// </summary>
        private static void RightEdgeLockedResize(Retical retical, float rotateRadius, ReticalOperationArguments arguments, float xActOffset)
        {
            float height = 0;
            PointF originalPoint = retical.LeftTopPoint;
            if (arguments.LockAspectRatio)
            {
                // With the aspect ratio locked the height changes in proportion; for a 4:3 aspect,
                // a width change of 8 adds 6 to the height.
                height = xActOffset / retical.CurrentAspectWidth * retical.CurrentAspectHeight;
            }

            float newWidth = retical.Width + xActOffset;
            float newHeight = retical.Height + height;

            PointF orgLT = GetLocation(originalPoint, newWidth, (float)DegreeToRadians(retical.RotateAngle));
            PointF orgLB = retical.LeftBottomPoint;
            if (arguments.LockAspectRatio)
            {
                // A locked aspect also changes the height, so the left-bottom corner is recomputed
                // a quarter turn from the width axis.
                orgLB = GetLocation(originalPoint, Math.Abs(newHeight), (float)(DegreeToRadians(retical.RotateAngle) + Math.PI/2));
            }

            //Calculate center point during 
            retical.OriginalPosition = new PointF((orgLT.X + orgLB.X) / 2, (orgLT.Y + orgLB.Y) / 2);
            retical.Width = Math.Abs(newWidth);
            retical.Height = Math.Abs(newHeight);
            // A negative width means the drag passed the fixed left edge; Math.Abs keeps the size
            // positive, the signed corner puts the center on the far side, and the hook moves to
            // the left edge so later drags continue from there.
            if (newWidth < 0)
            {
                arguments.HookedBorder = ReticalPointRelation.LeftEdge;
            }
        }

        /// <summary>
        /// Mirror of the right-edge case: RightTopPoint stays fixed, the new left-top corner lies
        /// newWidth back along angle plus π, and the offset is subtracted because dragging left
        /// grows the retical.
        /// </summary>
        private static void LeftEdgeLockedResize(Retical retical, float rotateRadius, ReticalOperationArguments arguments, float xActOffset)
        {
            float height = 0;
            PointF originalPoint = retical.RightTopPoint;
            if (arguments.LockAspectRatio)
            {
                height = xActOffset / retical.CurrentAspectWidth * retical.CurrentAspectHeight;
            }

            float newWidth = retical.Width - xActOffset;
            float newHeight = retical.Height - height;

            PointF orgLT = GetLocation(originalPoint, newWidth, (float)(DegreeToRadians(retical.RotateAngle) + Math.PI));
            PointF orgLB = retical.RightBottomPoint;
            if (arguments.LockAspectRatio)
            {
                orgLB = GetLocation(originalPoint, Math.Abs(newHeight), (float)(DegreeToRadians(retical.RotateAngle) + Math.PI / 2));
            }
            //Calculate center point during 
            retical.OriginalPosition = new PointF((orgLB.X + orgLT.X) / 2, (orgLB.Y + orgLT.Y) / 2);
            retical.Width = Math.Abs(newWidth);
            retical.Height = Math.Abs(newHeight);
            if (newWidth < 0)
            {
                arguments.HookedBorder = ReticalPointRelation.RightEdge;
            }
        }

        /// <summary>
        /// Drags the bottom edge with the top edge fixed at LeftTopPoint; the new left-bottom
        /// corner lies newHeight along angle plus π/2, which points down the screen at angle 0
        /// because GDI+ y grows downward.
        /// </summary>
        private static void BottomEdgeLockResize(Retical retical, float rotateRadius, ReticalOperationArguments arguments, float yActOffset)
        {
            float width = 0;
            PointF originalPoint = retical.LeftTopPoint;
            if (arguments.LockAspectRatio)
            {
                width = yActOffset / retical.CurrentAspectHeight * retical.CurrentAspectWidth;
            }
            float newWidth = retical.Width + width;
            float newHeight = retical.Height + yActOffset;

            PointF orgRT = retical.RightTopPoint;
            if (arguments.LockAspectRatio)
            {
                orgRT = GetLocation(originalPoint, Math.Abs(newWidth), (float)(DegreeToRadians(retical.RotateAngle)));
            }
            PointF orgLB = GetLocation(originalPoint, newHeight, (float)(DegreeToRadians(retical.RotateAngle) + Math.PI / 2));

            retical.OriginalPosition = new PointF((orgLB.X + orgRT.X) / 2, (orgLB.Y + orgRT.Y) / 2);
            retical.Width = Math.Abs(newWidth);
            retical.Height = Math.Abs(newHeight);
            // Crossing the fixed top edge makes newHeight negative, so the hook moves to the top
            // edge.
            if (newHeight < 0)
            {
                arguments.HookedBorder = ReticalPointRelation.TopEdge;
            }
        }
        /// <summary>
        /// Mirror of the bottom-edge case: LeftBottomPoint stays fixed, the new left-top corner
        /// lies newHeight along angle minus π/2, and the center is its midpoint with the
        /// right-bottom corner.
        /// </summary>
        private static void TopEdgeLockedResize(Retical retical, float rotateRadius, ReticalOperationArguments arguments, float yActOffset)
        {
            float width = 0;
            PointF originalPoint = retical.LeftBottomPoint;
            if (arguments.LockAspectRatio)
            {
                width = yActOffset / retical.CurrentAspectHeight * retical.CurrentAspectWidth;
            }
            float newWidth = retical.Width - width;
            float newHeight = retical.Height - yActOffset;

            PointF orgRB = retical.RightBottomPoint;
            if (arguments.LockAspectRatio)
            {
                orgRB = GetLocation(originalPoint, Math.Abs(newWidth), (float)(DegreeToRadians(retical.RotateAngle)));
            }
            PointF orgLT = GetLocation(originalPoint, newHeight, (float)(DegreeToRadians(retical.RotateAngle) - Math.PI / 2));

            retical.OriginalPosition = new PointF((orgLT.X + orgRB.X) / 2, (orgLT.Y + orgRB.Y) / 2);
            retical.Width = Math.Abs(newWidth);
            retical.Height = Math.Abs(newHeight);
            if (newHeight < 0)
            {
                arguments.HookedBorder = ReticalPointRelation.BottomEdge;
            }
        }

        /// <summary>
        /// Returns the point that lies length units from original in direction angle (radians);
        /// from (10, 10) with length 5 and angle 0 it gives (15, 10), and a negative length points
        /// the opposite way.
        /// </summary>
        private static PointF GetLocation(PointF original, float length, float angle)
        {
            if (length == 0)
            {
                return new PointF(original.X, original.Y);
            }
            float x = original.X + (float)(length * Math.Cos(angle));
            float y = original.Y + (float)(length * Math.Sin(angle));
            return new PointF(x, y);
        }

        private static double DegreeToRadians(double degree)
        {
            return degree / 180.0 * Math.PI;
        }
    }
}
