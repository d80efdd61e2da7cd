/*
 * Models a rotatable rectangle on a scan preview: a center position, a width and height in pixels,
 * a rotation in degrees, and separately kept aspect values. Corners and hit tests move between
 * image coordinates and a local frame in which the rectangle is centered on the origin with
 * upright sides. AxisUtility does that mapping using OriginalPosition and RotateAngle. The static
 * methods convert to and from Frame by dividing or multiplying by dpi.
 */
namespace Inkjet.Scan.Retical
{
    using System;
    using System.Linq;

    using System.Drawing;
    using CommonControls.Utility;
    using Inkjet.Scanning;
    using Inkjet.Scan;

    public class Retical
    {
        private const int m_EdgeMargin = 3;
        private float m_Height;
        private PointF m_OriginalPosition;
        private float m_RotateAngle;
        private float m_Width;
        private float m_CurrentAspectWidth;    // 当前设置的矩阵规格值，可能比当前画出的frame规格大，此值保留下来为后面的crop做准备。
        private float m_CurrentAspectHeight;

        #region constructors
        public Retical()
        {
        }

        /// <summary>
        /// Copies all six values, the aspect width and height included.
        /// </summary>
        public Retical(Retical retical)
            : this(retical.OriginalPosition, retical.Width, retical.Height, retical.RotateAngle, retical.CurrentAspectWidth, retical.CurrentAspectHeight)
        {
        }

        public Retical(PointF originPosition, float width, float height, float rotateAngle, float aspectWidth, float aspectHeight)
        {
            m_OriginalPosition = originPosition;
            m_Width = width;
            m_Height = height;
            m_RotateAngle = rotateAngle;
            this.m_CurrentAspectWidth = aspectWidth;
            this.m_CurrentAspectHeight = aspectHeight;
        }
        #endregion

        public PointF OriginalPosition
        {
            get
            {
                return m_OriginalPosition;
            }
            set
            {
                m_OriginalPosition = value;
            }
        }

        public float RotateAngle
        {
            get
            {
                return m_RotateAngle;
            }
            set
            {
                m_RotateAngle = value;
            }
        }

        public float Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        public float Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }

        public SizeF Size
        {
            get
            {
                return new SizeF(Width, Height);
            }
        }

        public RectangleF Rectangle
        {
            get
            {
                // In the local frame, so a 200×100 reticle gives (-100, -50, 200, 100).
                return new RectangleF(-Width / 2.0f, -Height / 2.0f, Width, Height);
            }
        }

        public PointF LeftTopPoint
        {
            get
            {
                // The local corner goes through AxisUtility.UndoPointTransform with the center and
                // angle. This is the Undo counterpart of the DoPointTransform call that Contains
                // uses, and the other three corners work the same way.
                return AxisUtility.UndoPointTransform(new PointF(-Width / 2.0f, -Height / 2.0f), OriginalPosition, RotateAngle);
            }
        }

        public PointF LeftBottomPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(new PointF(-Width / 2.0f, Height / 2.0f), OriginalPosition, RotateAngle);
            }
        }

        public PointF RightTopPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(new PointF(Width / 2.0f, -Height / 2.0f), OriginalPosition, RotateAngle);
            }
        }

        public PointF RightBottomPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(new PointF(Width / 2.0f, Height / 2.0f), OriginalPosition, RotateAngle);
            }
        }
        // 当前规格宽度/设定值
        public float CurrentAspectWidth
        {
            get { return m_CurrentAspectWidth; }
            set
            {
                // Negative values are ignored and zero is accepted. The constructors bypass this
                // check and store any value.
                if (value < 0.0f)
                {
                    return;
                }

                m_CurrentAspectWidth = value;
            }
        }
        // 当前规格高度/设定值
        public float CurrentAspectHeight
        {
            get { return m_CurrentAspectHeight; }
            set
            {
                if (value < 0.0f)
                {
                    return;
                }

                m_CurrentAspectHeight = value;
            }
        }

        public bool Contains(PointF point, float zoomRatio)
        {
            // The point arrives in zoomed view coordinates and is scaled back first; at zoom 2, a
            // view point of (300, 200) is tested as (150, 100). The point is a struct copy, so the
            // caller's value is unchanged.
            point.X /= zoomRatio;
            point.Y /= zoomRatio;
            PointF convPoint = AxisUtility.DoPointTransform(point, OriginalPosition, RotateAngle);
            // RectangleF.Contains includes the left and top edges but excludes the right and
            // bottom ones.
            return Rectangle.Contains(convPoint);
        }

        /// <summary>
        /// Uses the rotated left-top corner, not the center, and divides position and size by dpi
        /// while keeping the angle; at 300 dpi, a width of 600 pixels becomes 2. Aspect values are
        /// not carried over.
        /// </summary>
        public static Frame Retical2Frame(Retical retical, double dpi)
        {
            Frame frame = new Frame();
            PointF leftTop = retical.LeftTopPoint;
            frame.Left = leftTop.X / dpi;
            frame.Top = leftTop.Y / dpi;
            frame.Width = retical.Width / dpi;
            frame.Height = retical.Height / dpi;
            frame.RotateAngle = retical.RotateAngle;
            return frame;
        }

        public static Retical Frame2Retical(Frame frame, double dpi)
        {
            Retical retical = new Retical();
            retical.RotateAngle = (float)frame.RotateAngle;
            retical.Width = (float)(frame.Width * dpi);
            retical.Height = (float)(frame.Height * dpi);
            double rotateAngle = AngleUtility.DegreeToRadius(retical.m_RotateAngle);
            // The center is rebuilt from the left-top corner by moving half the diagonal along the
            // direction atan(h/w) plus the rotation. For 400×300 at 0°, the angle is atan(0.75),
            // the diagonal is 500, and X and Y grow by 200 and 150. That puts the center at the
            // corner plus half the size. The aspect values stay 0.
            double positiveRotateAngle = Math.Atan(retical.Height * 1f / retical.Width) + rotateAngle;
            double hypotenuse = Math.Sqrt(retical.Height * retical.Height + retical.Width * retical.Width);
            PointF positiveOriginalPoint = new PointF((float)(frame.Left * dpi), (float)(frame.Top * dpi));
            positiveOriginalPoint.X += (float)(hypotenuse * Math.Cos(positiveRotateAngle) / 2);
            positiveOriginalPoint.Y += (float)(hypotenuse * Math.Sin(positiveRotateAngle) / 2);
            retical.OriginalPosition = positiveOriginalPoint;
            return retical;
        }

        public override bool Equals(object obj)
        {
            var another = obj as Retical;
            if (another == null)
            {
                return false;
            }

            // Floats are compared exactly, and the aspect values are not part of equality.
            // GetHashCode sums the hashes of the same four fields, so it stays consistent with
            // Equals.
            return (another.OriginalPosition == this.OriginalPosition && another.Width == this.Width && another.Height == this.Height && another.RotateAngle == this.RotateAngle);
        }

        public override int GetHashCode()
        {
            return this.OriginalPosition.GetHashCode() + this.Width.GetHashCode() + this.Height.GetHashCode() + this.RotateAngle.GetHashCode();
        }

        public override string ToString()
        {
            var str = string.Format("Retical: OriginalPosition: {0}, Width: {1}, Height: {2}, RotateAngle: {3}", OriginalPosition, Width, Height, RotateAngle);
            return str;
        }
    }
}
