/*
 * Holds a two-dimensional value in a single-precision PointF while exposing X and Y as doubles, so
 * every value written is rounded to float. Equality compares those stored floats, and AngleBetween
 * gives the signed angle in degrees from one vector to another.
 */
namespace Inkjet.Core.Media
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Stores two-dimensional data.
    /// </summary>
    public class Vector
    {
        #region Member Variables

        /// <summary>
        /// Stores the vector.
        /// </summary>
        private PointF m_Vector = new PointF();
        #endregion


        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Vector()
        {
            this.m_Vector.X = 0;
            this.m_Vector.Y = 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="x">Double type value.</param>
        /// <param name="y">Double type value.</param>
        public Vector(double x, double y)
        {
            this.m_Vector.X = (float)x;
            this.m_Vector.Y = (float)y;

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p">Another point.</param>
        public Vector(PointF p)
        {
            this.m_Vector.X = p.X;
            this.m_Vector.Y = p.Y;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="v">Another vector.</param>
        public Vector(Vector v)
        {
            this.m_Vector.X = v.m_Vector.X;
            this.m_Vector.Y = v.m_Vector.Y;
        }

        #endregion         


        public static bool operator == (Vector left, Vector right)
        {
            // Two null references are equal, and a null is never equal to a non-null vector.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return ReferenceEquals(left, right);
            return left.X == right.X && left.Y == right.Y;
        }

        public static bool operator != (Vector left, Vector right)
        {
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return !ReferenceEquals(left, right);
            return left.X != right.X || left.Y != right.Y;
        }

        public override bool Equals(object obj)
        {
            bool ret = false;
            Type t = this.GetType();
            // The runtime types must match exactly, so a subclass instance never equals a plain
            // Vector with the same coordinates.
            if (obj != null && obj.GetType() == t && (obj as Vector).X == this.X && (obj as Vector).Y == this.Y)
            {
                ret = true;
            }
            return ret;
        }

        public override int GetHashCode()
        {
            // The hash comes from the stored floats, the same values equality compares.
            return m_Vector.GetHashCode();
        }

        #region Public Properties

        /// <summary>
        /// Get or set the value of x.
        /// </summary>
        public double X
        {
            get { return this.m_Vector.X; }
            // Narrowing to float means a value such as 0.1 reads back as about 0.10000000149.
            set { this.m_Vector.X = (float)value; }
        }

        /// <summary>
        /// Get or set the value of y.
        /// </summary>
        public double Y
        {
            get { return this.m_Vector.Y; }
            set { this.m_Vector.Y = (float)value; }
        }

        #endregion

        #region Public Static Methods
        /// <summary>
        /// Both inputs are normalized, then Acos of their dot product gives the magnitude. For
        /// va=(1,0) and vb=(0,1): dot 0, Acos gives π/2, the cross term is 1, so the result is 90;
        /// swapping the inputs gives -90.
        /// </summary>
        public static double AngleBetween(Vector va, Vector vb)
        {
            double angle;
            double l;
            double dotProduct;
            double cosTheta;

            // Working on copies leaves the caller's vectors unchanged.
            Vector rva = new Vector(va);
            Vector rvb = new Vector(vb);

            // A zero-length vector divides 0 by 0, giving NaN, which flows through to a NaN
            // result.
            l = Math.Sqrt(rva.X * rva.X + rva.Y * rva.Y);
            rva.X = rva.X / l;
            rva.Y = rva.Y / l;

            l = Math.Sqrt(rvb.X * rvb.X + rvb.Y * rvb.Y);
            rvb.X = rvb.X / l;
            rvb.Y = rvb.Y / l;

            dotProduct = rva.X * rvb.X + rva.Y * rvb.Y;

            // The tolerance catches dot products that float rounding leaves at or just past ±1,
            // where Acos would return NaN.
            if (Math.Abs(dotProduct - 1.0) <= 0.000001)
            {
                cosTheta = 0;
            }
            else if (Math.Abs(dotProduct + 1) <= 0.000001)
            {
                // The variable holds radians here, so π becomes 180 degrees below.
                cosTheta = Math.PI;
            }
            else
            {
                cosTheta = Math.Acos(dotProduct);
                // The sign of the 2D cross product marks a clockwise turn from va to vb as a
                // negative angle.
                double sign = rva.X * rvb.Y - rvb.X * rva.Y;

                if (sign < 0)
                {
                    cosTheta = -cosTheta;
                }

            }

            angle = cosTheta * 180 / Math.PI;

            return angle;
        }
        #endregion
    }
}
