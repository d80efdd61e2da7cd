namespace CommonControls.Reticals
{
    #region using directives
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Utility;
    #endregion

    /// <summary>
    /// Retical is a rectangle showing a selected area.
    /// </summary>
    public class Retical
    {
        #region Fields
        /// <summary>
        /// the convinient area to catch the edge of the retical.
        /// </summary>
        private const int m_EdgeMargin = 3;

        /// <summary>
        /// the height of the retical.
        /// </summary>
        private float m_Height;

        /// <summary>
        /// the original position.
        /// </summary>
        private PointF m_OriginalPosition;

        /// <summary>
        /// the rotate angle of the retical.
        /// </summary>
        private float m_RotateAngle;

        /// <summary>
        /// the width of the retical.
        /// </summary>
        private float m_Width;

        /// <summary>
        /// Width of the retical at the aspect.
        /// </summary>
        private float m_CurrentAspectWidth;

        /// <summary>
        /// Height of the retical at the aspect.
        /// </summary>
        private float m_CurrentAspectHeight;
        #endregion

        #region Constructors

        /// <summary>
        /// A default retical has zero size, zero angle and its centre at the origin.
        /// </summary>
        public Retical()
        {
        }

        /// <summary>
        /// Construct a retical with a retical.
        /// </summary>
        /// <param name="retical">the retical to copy.</param>
        public Retical(Retical retical) : this(retical.OriginalPosition,
            retical.Width, retical.Height, retical.RotateAngle,
            retical.CurrentAspectWidth, retical.CurrentAspectHeight)
        {
        }

        /// <summary>
        /// Construct a retical with some paramter.
        /// </summary>
        /// <param name="originPosition">the original position.</param>
        /// <param name="width">the width.</param>
        /// <param name="height">the height.</param>
        /// <param name="rotateAngle">the rotate angle.</param>
        /// <param name="aspectWidth">the width at the aspect.</param>
        /// <param name="aspectHeight">the height at the aspect.</param>
        public Retical(PointF originPosition, float width, float height,
            float rotateAngle, float aspectWidth, float aspectHeight)
        {
            m_OriginalPosition = originPosition;
            m_Width = width;
            m_Height = height;
            m_RotateAngle = rotateAngle;
            m_CurrentAspectWidth = aspectWidth;
            m_CurrentAspectHeight = aspectHeight;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets the original position.
        /// </summary>
        public PointF OriginalPosition
        {
            get { return m_OriginalPosition; }
            set { m_OriginalPosition = value; }
        }

        /// <summary>
        /// Gets or sets the rotate angle.
        /// </summary>
        public float RotateAngle
        {
            get { return m_RotateAngle; }
            set { m_RotateAngle = value; }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public float Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public float Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// Gets the size of the retical.
        /// </summary>
        public SizeF Size
        {
            get { return new SizeF(Width, Height); }
        }

        /// <summary>
        /// Gets the rectangle that represents the retical.
        /// </summary>
        public RectangleF Rectangle
        {
            // The rectangle is centred on the origin in the retical's own frame; for Width 10 and
            // Height 4 it spans -5..5 by -2..2.
            get { return new RectangleF(-Width / 2.0F, -Height / 2.0F, Width, Height); }
        }

        /// <summary>
        /// Gets the left top point of the retical.
        /// </summary>
        public PointF LeftTopPoint
        {
            get
            {
                // A local corner is mapped back to outer coordinates through the centre and angle,
                // so corners follow the rotation.
                return AxisUtility.UndoPointTransform(
                    new PointF(-Width / 2.0F, -Height / 2.0F), OriginalPosition, RotateAngle);
            }
        }

        /// <summary>
        /// Gets the left bottom point of the retical.
        /// </summary>
        public PointF LeftBottomPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(
                    new PointF(-Width / 2.0F, Height / 2.0F), OriginalPosition, RotateAngle);
            }
        }

        /// <summary>
        /// Gets the right top point of the retical.
        /// </summary>
        public PointF RightTopPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(
                    new PointF(Width / 2.0F, -Height / 2.0F), OriginalPosition, RotateAngle);
            }
        }

        /// <summary>
        /// Gets the right bottom point of the retical.
        /// </summary>
        public PointF RightBottomPoint
        {
            get
            {
                return AxisUtility.UndoPointTransform(
                    new PointF(Width / 2.0F, Height / 2.0F), OriginalPosition, RotateAngle);
            }
        }

        /// <summary>
        /// Gets or sets the width of the retical at the aspect.
        /// </summary>
        public float CurrentAspectWidth
        {
            get { return m_CurrentAspectWidth; }
            set
            {
                // Negative aspect values are ignored without notice and the old value stays; the
                // constructor does not apply this check.
                if (value < 0)
                {
                    return;
                }
                m_CurrentAspectWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the retical at the aspect.
        /// </summary>
        public float CurrentAspectHeight
        {
            get { return m_CurrentAspectHeight; }
            set
            {
                if (value < 0)
                {
                    return;
                }
                m_CurrentAspectHeight = value;
            }
        }
        #endregion

        #region public method

        /// <summary>
        /// returns a value indicate whether the point with zoom ratio in the zoom retical.
        /// </summary>
        /// <param name="point">the point to test.</param>
        /// <param name="zoomRatio">the zoom ratio.</param>
        /// <returns>true if the point is inside the retical.</returns>
        public bool Contains(PointF point, float zoomRatio)
        {
            // The point comes in zoomed display coordinates and is divided back to retical
            // coordinates first; a zoomRatio of zero gives infinities or NaN.
            point.X /= zoomRatio;
            point.Y /= zoomRatio;
            // The point is moved into the retical's unrotated frame, so the test below is a plain
            // axis-aligned check.
            var transformedPoint = AxisUtility.DoPointTransform(point,
                OriginalPosition, RotateAngle);
            return Rectangle.Contains(transformedPoint);
        }

        /// <summary>
        /// Gets the relation between the given point and the retical with a zoom ratio.
        /// </summary>
        /// <param name="point">the point to test.</param>
        /// <param name="zoomRatio">the zoom ratio.</param>
        /// <returns>the relation between the point and the retical.</returns>
        public ReticalPointRelation GetPointRelation(PointF point, float zoomRatio)
        {
            point.X /= zoomRatio;
            point.Y /= zoomRatio;
            var transformedPoint = AxisUtility.DoPointTransform(point,
                OriginalPosition, RotateAngle);
            // The margin of 3 display pixels is scaled, so the grab band stays 3 pixels on screen;
            // at zoom 2 it is 1.5 units.
            float edgeMargin = m_EdgeMargin / zoomRatio;
            // inside
            RectangleF zoomOutRect = RectangleUtilities.ResizeRectangle(
                Rectangle, (-edgeMargin));
            // The inner rectangle is the retical shrunk by the margin; a point inside it is away
            // from every edge.
            if (zoomOutRect.Contains(transformedPoint))
            {
                return ReticalPointRelation.Inside;
            }
            // outside
            RectangleF zoomInRect = RectangleUtilities.ResizeRectangle(
                Rectangle, (edgeMargin));
            // A point beyond the margin on the outside misses the grab band entirely.
            if (!zoomInRect.Contains(transformedPoint))
            {
                return ReticalPointRelation.OutSide;
            }
            // on the edge
            // if the width and height of the retical are too small, only adjust the width.
            if ((Width <= 6.0F) && (Height <= 6.0F))
            {
                return ReticalPointRelation.LeftEdge;
            }
            bool isTop = Math.Abs(transformedPoint.Y - Rectangle.Top) <= edgeMargin;
            bool isBottom = Math.Abs(transformedPoint.Y - Rectangle.Bottom) <= edgeMargin;
            bool isLeft = Math.Abs(transformedPoint.X - Rectangle.Left) <= edgeMargin;
            bool isRight = Math.Abs(transformedPoint.X - Rectangle.Right) <= edgeMargin;

            if (isTop)
            {
                if (isLeft)
                {
                    // Near a corner of a narrow retical only the top or bottom edge is returned,
                    // so a drag cannot flip the width.
                    if (Width < 6.0F)
                    {
                        return ReticalPointRelation.TopEdge;
                    }
                    if (Height < 6.0F)
                    {
                        return ReticalPointRelation.LeftEdge;
                    }
                    return ReticalPointRelation.TopLeft;
                }
                if (isRight)
                {
                    if (Width < 6.0F)
                    {
                        return ReticalPointRelation.TopEdge;
                    }
                    if (Height < 6.0F)
                    {
                        return ReticalPointRelation.RightEdge;
                    }
                    return ReticalPointRelation.TopRight;
                }
                return ReticalPointRelation.TopEdge;
            }
            if (isBottom)
            {
                if (isLeft)
                {
                    if (Width < 6.0F)
                    {
                        return ReticalPointRelation.BottomEdge;
                    }
                    if (Height < 6.0F)
                    {
                        return ReticalPointRelation.LeftEdge;
                    }
                    return ReticalPointRelation.BottomLeft;
                }
                if (isRight)
                {
                    if (Width < 6.0F)
                    {
                        return ReticalPointRelation.BottomEdge;
                    }
                    if (Height < 6.0F)
                    {
                        return ReticalPointRelation.RightEdge;
                    }
                    return ReticalPointRelation.BottomRight;
                }
                return ReticalPointRelation.BottomEdge;
            }
            if (isLeft)
            {
                return ReticalPointRelation.LeftEdge;
            }
            if (isRight)
            {
                return ReticalPointRelation.RightEdge;
            }
            // Only reachable when the point is in the band but no single edge is within the
            // margin, which the band tests above should rule out.
            return ReticalPointRelation.Undefined;
        }

        /// <summary>
        /// Convert the retical to frame.
        /// </summary>
        /// <param name="retical">the retical to convert.</param>
        /// <param name="dpi">the resolution in dots per inch.</param>
        /// <returns>the frame.</returns>
        public static Inkjet.Scanning.Frame Retical2Frame(Retical retical, double dpi)
        {
            var frame = new Inkjet.Scanning.Frame();
            var tl = retical.LeftTopPoint;
            // The frame is given in inches: retical units are divided by dpi, so 300 units at 300
            // dpi give 1.0.
            frame.Left = tl.X / dpi;
            frame.Top = tl.Y / dpi;
            frame.Width = retical.Width / dpi;
            frame.Height = retical.Height / dpi;
            // The angle is copied as is, in the same degree unit that Frame2Retical converts from.
            frame.RotateAngle = retical.RotateAngle;
            return frame;
        }

        /// <summary>
        /// Convert frame to reticl.
        /// </summary>
        /// <param name="frame">the frame to convert.</param>
        /// <param name="dpi">the resolution in dots per inch.</param>
        /// <returns>the retical.</returns>
        public static Retical Frame2Retical(Inkjet.Scanning.Frame frame, double dpi)
        {
            var retical = new Retical();
            retical.RotateAngle = (float)frame.RotateAngle;
            retical.Width = (float)(frame.Width * dpi);
            retical.Height = (float)(frame.Height * dpi);
            // The conversion below turns the frame's top-left corner back into the retical centre,
            // the reverse of Retical2Frame.
            double angle = AngleUtility.DegreeToRadius(retical.m_RotateAngle);
            // to calculate the angle for the desired center.
            double angle2 = Math.Atan((double)(retical.Height / retical.Width)) + angle;
            //radius
            double radius = Math.Sqrt(retical.Height * (double)retical.Height + retical.Width * (double)retical.Width);
            var lt = new PointF((float)(frame.Left * dpi), (float)(frame.Top * dpi));
            lt.X += (float)(radius * Math.Cos(angle2) / 2);
            lt.Y += (float)(radius * Math.Sin(angle2) / 2);
            retical.OriginalPosition = lt;
            return retical;
        }
        #endregion

        #region override methods
        /// <summary>
        /// Compare the equal of the specific object with the retical. 
        /// Returns a value indicated whether they are equal.
        /// </summary>
        /// <returns>true if the retical equals the object.</returns>
        public override bool Equals(object obj)
        {
            var retical = obj as Retical;
            if (retical == null)
            {
                return false;
            }

            // Equality ignores the aspect width and height, so two reticals differing only there
            // compare equal.
            return retical.OriginalPosition == OriginalPosition &&
                retical.Width == Width &&
                retical.Height == Height &&
                retical.RotateAngle == RotateAngle;
        }

        /// <summary>
        /// Gets the hash code of the retical.
        /// </summary>
        /// <returns>the hash code.</returns>
        public override int GetHashCode()
        {
            // Adding base.GetHashCode makes the hash depend on the instance, so equal reticals
            // usually get different hash codes.
            return OriginalPosition.GetHashCode() + Width.GetHashCode() +
                Height.GetHashCode() + RotateAngle.GetHashCode() + base.GetHashCode();
        }

        /// <summary>
        /// Gets the string presents the retical.
        /// </summary>
        /// <returns>the string.</returns>
        public override string ToString()
        {
            var s = string.Format("Retical: OriginalPosition: {0},"
                + " Width: {1}, Height: {2}, RotateAngle: {3}",
                OriginalPosition, Width, Height, RotateAngle);
            return s;
        }
        #endregion
    }
}
