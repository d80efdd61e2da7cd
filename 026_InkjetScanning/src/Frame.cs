/*
 * Holds a mutable rectangle given by its left and top edges, width, height and rotation angle,
 * with value equality over all five fields. Equals and GetHashCode both read every field, so a
 * frame changed after being put in a hashed collection may no longer be found there.
 */
using System;

namespace Inkjet.Scanning
{
    public class Frame
    {
        private Double m_Left;
        private Double m_Top;
        private Double m_Width;
        private Double m_Height;
        private Double m_RotateAngle;

        public Frame()
        {
        }

        /// <summary>
        /// Copies the five values of another frame; a null argument fails with
        /// NullReferenceException when its Left is read.
        /// </summary>
        public Frame(Frame frame) : 
            this(frame.Left, frame.Top, frame.Width, frame.Height, frame.RotateAngle)
        {
        }

        public Frame(Double left, Double top, Double width, Double height, Double rotateAngle)
        {
            this.m_Left = left;
            this.m_Top = top;
            this.m_Width = width;
            this.m_Height = height;
            this.m_RotateAngle = rotateAngle;
        }

        public Double Left
        {
            get { return this.m_Left; }
            set { this.m_Left = value; }
        }

        public Double Top
        {
            get { return this.m_Top; }
            set { this.m_Top = value; }
        }

        public Double Width
        {
            get { return this.m_Width; }
            set { this.m_Width = value; }
        }

        public Double Height
        {
            get { return this.m_Height; }
            set { this.m_Height = value; }
        }

        public Double RotateAngle
        {
            get { return this.m_RotateAngle; }
            set { this.m_RotateAngle = value; }
        }

        public override bool Equals(object obj)
        {
            Frame frame = obj as Frame;
            if (frame == null)
            {
                return false;
            }
            // Exact double comparison: 0.1 + 0.2 and 0.3 differ, and a NaN in any field makes a
            // frame unequal even to itself.
            return (frame.Top == this.Top && frame.Left == this.Left && 
                    frame.Width == this.Width && frame.Height == this.Height && 
                    frame.RotateAngle == this.RotateAngle);
        }

        public override int GetHashCode()
        {
            // Summing the field hashes keeps equal frames hashing alike, but frames with values
            // swapped between fields, such as Left 1, Top 2 and Left 2, Top 1, also hash alike.
            return this.Top.GetHashCode() + this.Left.GetHashCode() + this.Width.GetHashCode() +
                   this.Height.GetHashCode() + this.RotateAngle.GetHashCode();
        }

        public override string ToString()
        {
            string rtnStr = string.Format("Retical: Left: {0}, Top: {1}, Width: {2}, Height: {3}, RotateAngle: {4}",
                this.Left, this.Top, this.Width, this.Height, this.RotateAngle);
            return rtnStr;
        }

    }
}
