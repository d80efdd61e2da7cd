/*
 * Scales an image so that it fits a 4:3 box whose width is the given thumbnail width, keeping the
 * source aspect ratio. It draws the image onto a new 32-bit ARGB bitmap with a transparent
 * background. The caller's source image is disposed and must not be used afterwards.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace CommonControls
{
    /// <summary>
    /// Converting an Image to thumbnail.
    /// </summary>
    public class ConvertImageToThumbnail
    {

        /// <summary>
        /// Convert an image to thumbnail.
        /// </summary>
        /// <param name="image">Original image.</param>
        /// <param name="_thumbnailWidth">Thumbnail width.</param>
        /// <returns>Thumbnail image.</returns>
        public static Bitmap ToThumbnailImages(Image image, int _thumbnailWidth)
        {
            int newWidth = _thumbnailWidth;
            // Integer division comes first: a width of 160 gives 160/4*3 = 120, and a width of 161
            // gives 40*3 = 120.
            int newHeight = _thumbnailWidth / 4 * 3;

            int sourceWidth = image.Width;
            int sourceHeight = image.Height;

            // Wider-than-4:3 sources fit the width; for example, 800x400 at width 160 becomes
            // 160x80. Taller sources fit the height, so 300x600 becomes 60x120.
            if ((double)sourceWidth / (double)sourceHeight >= 4.0f / 3)
            {
                newHeight = sourceHeight * newWidth / sourceWidth;
            }
            else
            {
                newWidth = sourceWidth * newHeight / sourceHeight;
            }

            // Returns null when a side rounds down to 0, for example a 1000x2 source at width 100.
            if (newWidth < 1 || newHeight < 1)
            {
                return null;
            }

            Bitmap outputImage = new Bitmap (newWidth, newHeight, 
                                             PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(outputImage);
            g.Clear(Color.Transparent);
            g.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight));
            // The source image passed in is disposed here, so it is owned by this call.
            image.Dispose();
            g.Dispose();
            return outputImage;
        }
    }
}
