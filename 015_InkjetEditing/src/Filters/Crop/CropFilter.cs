/*
 * Cuts a rotated rectangle out of a bitmap and draws it upright into a new 24-bit bitmap of Width
 * by Height, which replaces the caller's bitmap. The rectangle is centred on OriginalPoint and
 * turned by Angle degrees. GetWrapperRectangle finds the axis-aligned box that encloses the
 * rotated region in source pixels. CropImage then draws that box centred on the output, with the
 * surface rotated back by the angle so the region lands straight. A 1-bit indexed source is turned
 * back into a 1-bit bitmap through ImageHelper.
 */
using System;

using System.Drawing;

using Inkjet.Editing.MIVONO;
using Inkjet.Localization;
using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.Editing.Filters.Crop
{

    public class CropFilter : IEditFilter
    {
        public CropFilter(PointF orginalPoint, float angle, float width, float height)
        {
            OriginalPoint = orginalPoint;
            Angle = angle;
            Width = width;
            Height = height;
        }

        public PointF OriginalPoint
        {
            get;
            private set;
        }

        public float Angle
        {
            get;
            private set;
        }

        public float Width
        {
            get;
            private set;
        }

        public float Height
        {
            get;
            private set;
        }

        /// <summary>
        /// Replaces the caller's reference with the cropped bitmap and returns true on every path,
        /// and the input bitmap is not disposed here.
        /// </summary>
        public bool Apply(ref Bitmap image)
        {
            Bitmap newImage = CropImage(image, OriginalPoint, Angle, Width, Height);
            image = newImage;
            return true;
        }

        private Bitmap CropImage(Bitmap srcImage, PointF originalPoint, float rotateAngle, float width, float height)
        {
            // Brings any angle, including negative ones, into the range 0 to below 360, e.g. -30
            // gives (-30 + 360) % 360 = 330.
            rotateAngle = (rotateAngle % 360 + 360) % 360;//=>(0 to 360)
            // The float size is truncated, so a width of 100.7 gives 100 pixels.
            Bitmap outImage = new Bitmap((int)width, (int)height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            outImage.SetResolution(srcImage.HorizontalResolution, srcImage.VerticalResolution);
            Graphics g = Graphics.FromImage(outImage);
            // The origin moves to the output centre and the negated rotation undoes the region's
            // tilt around that centre.
            g.TranslateTransform(width / 2, height / 2);
            g.RotateTransform(-rotateAngle);

            RectangleF wrapRect = GetWrapperRectangle(originalPoint, rotateAngle, width, height);
            // The whole box is drawn centred on the origin, and only the rotated region itself
            // falls inside the output, so the box's corners are clipped away.
            g.DrawImage(srcImage, new RectangleF(-wrapRect.Width / 2, -wrapRect.Height / 2, wrapRect.Width, wrapRect.Height), wrapRect, GraphicsUnit.Pixel);
            g.ResetTransform();
            g.Dispose();

            if (srcImage.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                Bitmap temp = outImage;
                outImage = ImageHelper.ConvertTo1BppIndexed(outImage);
                temp.Dispose();
            }
           
            return outImage;
        }

        private RectangleF GetWrapperRectangle(PointF originalPoint, float rotateAngle, float width, float height)
        {
            // Angles a and a + 180 give the same box, so only 0 to below 180 matters; 90 or more
            // swaps width and height and subtracts 90.
            rotateAngle %= 180; //(0 to <180)
            float w, h;
            if (rotateAngle < 90)
            {
                w = width;
                h = height;
            }
            else//  90 <= a. need convert to [0, 90)
            {
                rotateAngle -= 90;
                w = height;
                h = width;
            }

            // For width 100 and height 50 at 30 degrees, wrapW = 100·0.866 + 50·0.5 ≈ 111.6 and
            // wrapH = 100·0.5 + 50·0.866 ≈ 93.3.
            float wrapW = (float)(w * Math.Cos(rotateAngle * Math.PI / 180) +
                        h * Math.Sin(rotateAngle * Math.PI / 180));
            float wrapH = (float)(w * Math.Sin(rotateAngle * Math.PI / 180) +
                        h * Math.Cos(rotateAngle * Math.PI / 180));

            return new RectangleF(originalPoint.X - wrapW / 2, originalPoint.Y - wrapH / 2, wrapW, wrapH);
        }
    }
}
