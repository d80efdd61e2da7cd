/*
 * Moves points between an outer coordinate system and a frame centred on axisCenter and turned by
 * angle. AngleUtility.DegreeToRadius converts the angle before the trigonometry.
 * UndoPointTransform reverses DoPointTransform.
 */
using System;
using System.Drawing;

namespace CommonControls.Utility
{
    public static class AxisUtility
    {
        #region Coordinate Transform

        public static PointF DoPointTransform(PointF point, PointF axisCenter, float angle)
        {
            ////////////计算值////////////////////
            //偏角点的坐标值
            double d_angle = AngleUtility.DegreeToRadius(angle);


            // Shifts the point so axisCenter becomes the origin, then turns it the opposite way to
            // angle. For example, with angle 90, center (0,0) and point (1,0), the result is
            // (0,-1).
            float P1X = (float)(point.X * Math.Cos(d_angle) + point.Y * Math.Sin(d_angle) - axisCenter.X * Math.Cos(d_angle) - axisCenter.Y * Math.Sin(d_angle));
            float P1Y = (float)(-point.X * Math.Sin(d_angle) + point.Y * Math.Cos(d_angle) + axisCenter.X * Math.Sin(d_angle) - axisCenter.Y * Math.Cos(d_angle));
            PointF P1 = new PointF(P1X, P1Y);

            return P1;
        }

        public static PointF UndoPointTransform(PointF point, PointF axisCenter, float angle)
        {
            ////////////计算值////////////////////
            //计算反参考点到原点的坐标值
            PointF p_orinpoint = AxisUtility.DoPointTransform(new PointF(0.0f, 0.0f), axisCenter, angle);
            //偏角点的坐标值
            double d_angle = AngleUtility.DegreeToRadius(angle);

            float P2X = (float)(point.X * Math.Cos(-d_angle) + point.Y * Math.Sin(-d_angle) - p_orinpoint.X * Math.Cos(-d_angle) - p_orinpoint.Y * Math.Sin(-d_angle));
            float P2Y = (float)(-point.X * Math.Sin(-d_angle) + point.Y * Math.Cos(-d_angle) + p_orinpoint.X * Math.Sin(-d_angle) - p_orinpoint.Y * Math.Cos(-d_angle));

            PointF P2 = new PointF(P2X, P2Y);

            return P2;
        }

        #endregion Coordinate Transform
    }
}
