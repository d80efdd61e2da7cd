/*
 * Cuts a rotated rectangle out of a bitmap into a new upright bitmap of the rectangle's size. The
 * rectangle is given by its center point, a rotation in degrees, and a width and height in pixels.
 * CropImage centers and counter-rotates a graphics transform on the output. GetWrapperRectangle
 * supplies the axis-aligned source box around the rotated rectangle, which is drawn through that
 * transform.
 */
namespace Inkjet.Scan.Retical
{
    using System;
    using System.Drawing;
    using Inkjet.Core.Media.Imaging;
    using Inkjet.Core;
    using Inkjet.Core.Media;

    using System.Drawing.Imaging;

    public class Crop
    {
        private PointF m_OriginalPoint;
        private float m_RotateAngle;
        private float m_Width;
        private float m_Height;

        public Crop(PointF orginalPoint, float rotateAngle, float width, float height)
        {
            m_OriginalPoint = orginalPoint;
            m_RotateAngle = rotateAngle;
            m_Width = width;
            m_Height = height;
        }

        public PointF Point
        {
            get
            {
                return m_OriginalPoint;
            }
        }

        public float RotateAngle
        {
            get
            {
                return m_RotateAngle;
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

        public Bitmap ApplyDuplicate(Bitmap image)
        {
            // Returns a new bitmap owned by the caller. The source bitmap is left unchanged.
            return CropImage(image, Point, RotateAngle, Width, Height);
        }

        public Bitmap ApplyDuplicate(BitmapData imageData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        //method for cropping a predefined area on an image at a specific orientation
        private Bitmap CropImage(Bitmap srcImage, PointF originalPoint, float rotateAngle, float width, float height)
        {
            // Maps any angle into the range 0 to 360, negatives included; for example, -30 gives
            // ((-30 % 360) + 360) % 360 = 330.
            rotateAngle = (rotateAngle % 360 + 360) % 360;

            // The float size is truncated, so a width of 100.7 produces 100 columns.
            Bitmap image = new Bitmap((int)width, (int)height, PixelFormat.Format24bppRgb);
            Graphics graph = Graphics.FromImage(image);

            // The origin moves to the output's center and the drawing is rotated by the negative
            // angle, so the tilted source region comes out upright.
            graph.TranslateTransform(width / 2, height / 2);
            graph.RotateTransform(-rotateAngle);

            RectangleF wrapperRect = GetWrapperRectangle(originalPoint, rotateAngle, width, height);

            // The whole bounding box is drawn centered on the origin at its own size. The parts
            // outside the rotated rectangle fall outside the output bitmap.
            graph.DrawImage(srcImage, new RectangleF(-wrapperRect.Width / 2, -wrapperRect.Height / 2, wrapperRect.Width, wrapperRect.Height), wrapperRect, GraphicsUnit.Pixel);

            graph.ResetTransform();
            graph.Dispose();

            // A 1-bit source gets a 1-bit result. The intermediate 24-bit bitmap is disposed after
            // the conversion.
            if (srcImage.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                var oldBitmap = image;

                image = ImageHelper.ConvertTo1BppIndexed(image);
                oldBitmap.Dispose();
            }

            return image;
        }
        /// <summary>
        /// Computes the bounding box of a width × height rectangle rotated by the angle, centered
        /// on the point. The box repeats every 180 degrees, and from 90 to 180 degrees the sides
        /// swap and 90 is subtracted. For 100×50 at 30°, the width is 100·cos30 + 50·sin30 ≈ 111.6
        /// and the height is 100·sin30 + 50·cos30 ≈ 93.3. At 120° the same rectangle gives about
        /// 93.3 × 111.6.
        /// </summary>
        private RectangleF GetWrapperRectangle(PointF originalPoint, float rotateAngle, float width, float height)
        {
            // normalize the rotate angle to within 180 degrees
            rotateAngle = rotateAngle % 180;

            float tmpWidth;
            float tmpHeight;

            // the the angle is less than 90 degrees
            if (rotateAngle < 90)
            {
                tmpWidth = width;
                tmpHeight = height;
            }
            else
            {
                rotateAngle -= 90;
                tmpWidth = height;
                tmpHeight = width;
            }

            float wrapperWidth = (float)(tmpWidth * Math.Cos(rotateAngle * Math.PI / 180) + tmpHeight * Math.Sin(rotateAngle * Math.PI / 180));
            float wrapperHeight = (float)(tmpWidth * Math.Sin(rotateAngle * Math.PI / 180) + tmpHeight * Math.Cos(rotateAngle * Math.PI / 180));

            return new RectangleF(originalPoint.X - wrapperWidth / 2, originalPoint.Y - wrapperHeight / 2, wrapperWidth, wrapperHeight);
        }
    }
}
