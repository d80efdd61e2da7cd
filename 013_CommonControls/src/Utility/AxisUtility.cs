/*
 * Converts points into a coordinate frame that is moved to a given centre and rotated by an angle,
 * and back again; UndoPointTransform inverts DoPointTransform for the same centre and angle.
 */
using System;
using System.Drawing;

namespace CommonControls.Utility
{
    /// <summary>
    /// 绕任意轴旋转点的坐标变换；在一个坐标系中，讨论绕这个坐标系以外的点
    /// (axisCenter)旋转后的坐标变换,将原始坐标系称为Before坐标、变换后的坐标
    /// 系称为After坐标系;After坐标系中的点成other坐标系中的点，after坐标系和
    /// other坐标系之间是平移变换,注意平移变换带来的原地不动的旋转；
    /// 所以可以得出
    /// after = Before * A * B
    /// 其中A是after坐标系和other坐标系之间平移(重心落在axisCenter)变换矩阵;B是
    /// other坐标系和Before坐标系之间yudao的moban
    /// </summary>
    public static class AxisUtility
    {
        /// <summary>
        /// 我们已经知道before坐标中一个点point和旋转轴中心点，在after坐标系中
        /// 求出这个一个点的新的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <param name="axisCenter">绕哪一个点进行坐标变换</param>
        /// <param name="angle">变换的度数</param>
        /// <returns></returns>
        public static PointF DoPointTransform(PointF point, PointF axisCenter, float angle)
        {
            // The result is the point's offset from axisCenter, rotated by the angle: x' = dx cos
            // + dy sin and y' = -dx sin + dy cos. Point (1,0), centre (0,0) and angle 90 give
            // (0,-1).
            double radian = AngleUtility.DegreeToRadius(angle);

            Single x = (Single)(point.X * Math.Cos(radian) + point.Y * Math.Sin(radian) - axisCenter.X * Math.Cos(radian) - axisCenter.Y * Math.Sin(radian));
            Single y = (Single)(-point.X * Math.Sin(radian) + point.Y * Math.Cos(radian) + axisCenter.X * Math.Sin(radian) - axisCenter.Y * Math.Cos(radian));
            return new PointF(x, y);
        }

        public static PointF UndoPointTransform(PointF point, PointF axisCenter, float angle)
        {
            // Transforming the origin gives the rotated negative centre. Subtracting it from the
            // point and rotating by the negative angle undoes both steps, so (0,-1) with centre
            // (0,0) and angle 90 returns (1,0).
            PointF originPoint = DoPointTransform(new PointF(0, 0), axisCenter, angle);

            double radian = AngleUtility.DegreeToRadius(angle);
            Single x = (Single)(point.X * Math.Cos(-radian) + point.Y * Math.Sin(-radian) - originPoint.X * Math.Cos(-radian) - originPoint.Y * Math.Sin(-radian));
            Single y = (Single)(-point.X * Math.Sin(-radian) + point.Y * Math.Cos(radian) + originPoint.X * Math.Sin(-radian) - originPoint.Y * Math.Cos(-radian));
            return new PointF(x, y);
        }
    }
}
