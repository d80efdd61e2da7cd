using CommonControls.Utility;
using System;
using System.Drawing;

namespace CommonControls.Reticals
{
    /// <summary>
    /// handle mouse event to overlay picture.
    /// </summary>
    public class RotateReticalOperation : ReticalOperation
    {
        /// <summary>
        /// Snap tolerance in degrees: angles within 3 degrees of 0, 90, 180 or -90 are pulled onto
        /// that right angle.
        /// </summary>
        static readonly int m_RotateStickyDegree = 3;

        /// <summary>
        /// run the rotate operation.
        /// </summary>
        /// <param name="retical">retical to rotate.</param>
        /// <param name="srcMousePosition">source.</param>
        /// <param name="destMousePosition">dest.</param>
        /// <param name="zoomRatio">zoom ratio of picture ber actual scale.</param>
        /// <returns>bool.
        /// true: run the rotate operation, but maybe some values exceed the bound so that these values is limited to bound.
        /// false: can't run the operation, because retical can be out of picture control bound.</returns>
        public override bool Run(PointF srcMousePosition, PointF destMousePosition, float zoomRatio, Retical retical, ReticalOperationArguments arguments)
        {
            // Mouse points arrive in zoomed picture pixels; dividing by zoomRatio brings them to
            // actual scale, so zoomRatio must not be zero.
            srcMousePosition.X /= zoomRatio;
            srcMousePosition.Y /= zoomRatio;
            destMousePosition.X /= zoomRatio;
            destMousePosition.Y /= zoomRatio;

            // Makes the destination relative to the retical origin, so the angle below is measured
            // around that origin.
            destMousePosition.X -= retical.OriginalPosition.X;
            destMousePosition.Y -= retical.OriginalPosition.Y;

            // Y is negated because screen Y grows downward; a point straight above the origin
            // gives tangent 0 and angle 0, so the angle is measured clockwise from up.
            double tangent = destMousePosition.X / (-destMousePosition.Y);
            float rotateAngle = AngleUtility.RadiusToDegree((float)Math.Atan(tangent));
            // Atan only covers -90 to 90; a point below the origin needs 180 added, and Y of zero
            // would divide by zero, so it is set to +90 or -90 by the sign of X.
            if (destMousePosition.Y > 0)
                rotateAngle += 180;
            else if (destMousePosition.Y == 0)
                rotateAngle = 90 * Math.Sign(destMousePosition.X);


            // 调整到center.
            PointF point = arguments.RotateButtonCenter;
            // The rotate button sits at an angle of its own around the origin; subtracting it
            // makes the retical angle 0 when the mouse lies on the button's resting direction.
            tangent = point.X / (-point.Y);
            float userRotateAngle = AngleUtility.RadiusToDegree((float)Math.Atan(tangent));
            rotateAngle -= userRotateAngle;
            // Normalized before snapping so the sticky ranges compare against [-180, 180); for
            // example 185 becomes -175 and falls in the 180 snap.
            rotateAngle = (float)GetSimpleAngle(rotateAngle);
            if (Math.Abs(rotateAngle) < m_RotateStickyDegree)
            {
                rotateAngle = 0;
            }
            else if (rotateAngle < 90 + m_RotateStickyDegree && rotateAngle > 90 - m_RotateStickyDegree)
            {
                rotateAngle = 90;
            }
            else if (rotateAngle < -180 + m_RotateStickyDegree || rotateAngle > 180 - m_RotateStickyDegree)
            {
                // Both ends of the range snap to 180, which is later wrapped to -180 by
                // GetSimpleAngle.
                rotateAngle = 180;
            }
            else if (rotateAngle < -90 + m_RotateStickyDegree && rotateAngle > -90 - m_RotateStickyDegree)
            {
                rotateAngle = -90;
            }

            return Run(retical, rotateAngle, arguments.PictureBound, arguments.RotateAngleLowerBound, arguments.RotateAngleUpperBound);
        }

        /// <summary>
        /// run the rotate operation.
        /// </summary>
        /// <param name="retical">retical to rotate.</param>
        /// <param name="rotateAngle">angle.</param>
        /// <param name="pictureBound">picture lower bound.</param>
        /// <param name="rotateAngleLowerBound">relect rotation lower bound.</param>
        /// <param name="rotateAngleUpperBound">relect rotation upper bound.</param>
        /// <returns>bool. 
        /// true: run the rotate operation, but maybe some values exceed the bound so that these values is limited to bound.
        /// false: can't run the operation, because retical can be out of picture control bound.</returns>
        public bool Run(Retical retical, float rotateAngle, RectangleF pictureBound, double rotateAngleLowerBound, double rotateAngleUpperBound)
        {
            // Angle and size are saved so a rejected rotation leaves the retical unchanged.
            float preservedRotateAngle = retical.RotateAngle;
            float preservedWidth = retical.Width;
            float preservedHeight = retical.Height;
            if (rotateAngleLowerBound > rotateAngleUpperBound)
                throw new ArgumentException("rotateAngleLowerBound should not be greater than rotateAngleUpperBound.");

            // The angle is normalized first and then clamped, so the bounds are compared in the
            // [-180, 180) range.
            retical.RotateAngle = (float)GetSimpleAngle(rotateAngle);
            retical.RotateAngle = (float)Math.Max(retical.RotateAngle, rotateAngleLowerBound);
            retical.RotateAngle = (float)Math.Min(retical.RotateAngle, rotateAngleUpperBound);

            RectangleF bound = pictureBound;

            // Valid only when all four rotated corners stay inside the picture bound.
            bool valid = RectangleUtilities.Contains(bound, retical.LeftTopPoint)
                && RectangleUtilities.Contains(bound, retical.LeftBottomPoint)
                && RectangleUtilities.Contains(bound, retical.RightTopPoint)
                && RectangleUtilities.Contains(bound, retical.RightBottomPoint);
            if (!valid)
            {
                retical.RotateAngle = preservedRotateAngle;
                retical.Width = preservedWidth;
                retical.Height = preservedHeight;
            }

            return valid;
        }

        /// <summary>
        /// check whether retical can rotate in specified angle.
        /// </summary>
        public static bool CanRotate(Retical retical, float rotateAngle, RectangleF pictureBound)
        {
            // A scratch copy is rotated so the check never changes the caller's retical.
            Retical tempRetical = new Retical();
            tempRetical.OriginalPosition = retical.OriginalPosition;
            tempRetical.Width = retical.Width;
            tempRetical.Height = retical.Height;
            tempRetical.RotateAngle = rotateAngle;

            RectangleF bound = pictureBound;
            return bound.Contains(tempRetical.LeftTopPoint)
                && bound.Contains(tempRetical.LeftBottomPoint)
                && bound.Contains(tempRetical.RightTopPoint)
                && bound.Contains(tempRetical.RightBottomPoint);
        }

        /// <summary>
        /// get simple angle.
        /// </summary>
        /// <param name="angle">source angle.</param>
        /// <returns>simple angle within the bound [-180, 180).</returns>
        static double GetSimpleAngle(double angle)
        {
            // Adding 360 before the second modulo maps negative input into [0, 360); for example
            // -370 gives -10, then 350, then -10.
            double simpleAngle = (angle % 360 + 360) % 360;
            if (simpleAngle >= 180)
                simpleAngle -= 360;
            return simpleAngle;
        }
    }
}
