/*
 * A mutable value holder for a frame given by its left and top position, width, height and
 * rotation angle. It has value-based equality, a matching hash code and a readable text form.
 */
using System;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// 表示取景器的尺寸类型。
    /// </summary>
    public class Frame 
    {
        private Double m_Left;

        private Double m_Top;

        private Double m_Width;

        private Double m_Height;

        private Double m_RotateAngle;

        /// <summary>
        /// Leaves all five values at 0.
        /// </summary>
        public Frame()
        {
        }
     
        /// <summary>
        /// Copies all five values from another frame; passing null throws NullReferenceException
        /// when its Left is read.
        /// </summary>
        public Frame(Frame frame)
            : this(frame.Left, frame.Top, frame.Width, frame.Height, frame.RotateAngle)
        {
        }

        public Frame(Double left, Double top, Double width, Double height, Double rotateAngle)
        {
            m_Left = left;
            m_Top = top;
            m_Width = width;
            m_Height = height;
            m_RotateAngle = rotateAngle;
        }

        public Double Left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        public Double Top
        {
            get { return m_Top; }
            set { m_Top = value; }
        }

        public Double Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public Double Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public Double RotateAngle
        {
            get { return m_RotateAngle; }
            set { m_RotateAngle = value; }
        }

        public override bool Equals(object obj)
        {
            Frame value = obj as Frame;
            if (value == null)
            {
                return false;
            }

            // Compares every component with exact floating-point equality, so frames that differ
            // by any rounding error are unequal. A null or non-Frame argument gives false.
            return value.Top == Top && value.Left == Left && value.Width == Width &&
                value.Height == Height && value.RotateAngle == RotateAngle;
        }

        public override int GetHashCode()
        {
            // Sums the component hashes, so frames with equal components get equal hashes. Because
            // the properties are settable, a frame's hash changes whenever any component changes.
            return Top.GetHashCode() + Left.GetHashCode() + Width.GetHashCode() + 
                Height.GetHashCode() + RotateAngle.GetHashCode();
        }

        public override string ToString()
        {
            string tips = String.Format("Retical: Left: {0}, Top: {1}, Width: {2}, Height: {3}, RotateAngle: {4}",
                Left, Top, Width, Height, RotateAngle);
            return tips;
        }
    }
}
