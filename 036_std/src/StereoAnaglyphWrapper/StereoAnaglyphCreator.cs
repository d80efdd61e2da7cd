using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace StereoAnaglyphWrapper
{
    /// <summary>
    /// The stereo engine that ThreeDPrinting.StereoAnaglyph calls, in C# (the shipped one is
    /// C++/CLI; only its compiler output is in CSGeneratedFile1.g.cs, left out of the build).
    /// </summary>
    public class StereoAnaglyphCreator
    {
        /// <summary>
        /// Tag id of the EXIF DateTimeOriginal property, the capture time.
        /// </summary>
        private static int DATE_TIME_ORIGINAL_EXIF = 36867;

        /// <summary>
        /// True when both pictures carry EXIF DateTimeOriginal and the times lie at most
        /// thresholdSec seconds apart.
        /// </summary>
        public static bool IsTemporalCandidatePair(Bitmap leftImage, Bitmap rightImage, int thresholdSec)
        {
            DateTime? left = GetDateTimeOriginal(leftImage);
            DateTime? right = GetDateTimeOriginal(rightImage);
            // A missing or unparsable time on either picture means no pair, whatever the
            // threshold.
            if (left == null || right == null)
            {
                return false;
            }
            // Times three seconds apart are a pair for a thresholdSec of 3 or more. A negative
            // threshold never matches.
            return AbsoluteTimeDifference(left.Value, right.Value) <= thresholdSec;
        }

        /// <summary>
        /// Searches the shift of the right picture against the left one (within the seeded
        /// offsets, at most a quarter of the picture) with the least mean gray difference;
        /// a pair when that difference is at most spatialThreshold.
        /// </summary>
        public static bool IsSpatialCandidatePair(Bitmap leftImage, Bitmap rightImage, int spatialThreshold, ref int horizontalOffset, ref int verticalOffset, ref float avgSpatialDiff)
        {
            // All matching runs on 64x64 gray thumbnails, whatever the picture size or aspect.
            const int size = 64;
            // On entry the ref offsets cap the search in full-size pixels; on exit they hold the
            // shift found. A seed of 400 on a 1600-wide picture allows 100 pixels either way.
            // Seeds above the size are capped at a quarter of it, and a seed of 0 tests only the
            // zero shift.
            int maxH = Math.Min(horizontalOffset, leftImage.Width) / 4;
            int maxV = Math.Min(verticalOffset, leftImage.Height) / 4;
            float scaleX = (float)leftImage.Width / size;
            float scaleY = (float)leftImage.Height / size;
            byte[] left = GrayThumbnail(leftImage, size);
            byte[] right = GrayThumbnail(rightImage, size);
            // Converted to thumbnail cells and rounded up: 100 pixels at scale 25 (1600 / 64)
            // gives 4 cells either way.
            int rangeH = (int)Math.Ceiling(maxH / scaleX);
            int rangeV = (int)Math.Ceiling(maxV / scaleY);

            float best = float.MaxValue;
            int bestH = 0, bestV = 0;
            for (int dy = -rangeV; dy <= rangeV; dy++)
            {
                for (int dx = -rangeH; dx <= rangeH; dx++)
                {
                    long sum = 0;
                    int count = 0;
                    // These bounds keep (x + dx, y + dy) inside the thumbnail. Only the overlap is
                    // compared, so larger shifts compare fewer pixels.
                    for (int y = Math.Max(0, -dy); y < Math.Min(size, size - dy); y++)
                    {
                        for (int x = Math.Max(0, -dx); x < Math.Min(size, size - dx); x++)
                        {
                            sum += Math.Abs(left[y * size + x] - right[(y + dy) * size + x + dx]);
                            count++;
                        }
                    }
                    if (count == 0)
                    {
                        continue;
                    }
                    float diff = (float)sum / count;
                    // Ties go to the smaller shift, so identical pictures settle on 0,0 rather
                    // than on the first offset scanned.
                    if (diff < best || (diff == best && Math.Abs(dx) + Math.Abs(dy) < Math.Abs(bestH) + Math.Abs(bestV)))
                    {
                        best = diff;
                        bestH = dx;
                        bestV = dy;
                    }
                }
            }
            // Back to full-size pixels: 3 cells at scale 25 gives 75. Results are whole cells
            // scaled up, so precision is one cell.
            horizontalOffset = (int)Math.Round(bestH * scaleX);
            verticalOffset = (int)Math.Round(bestV * scaleY);
            // Mean absolute gray difference, from 0 to 255. If no offset was scanned, best stays
            // at float.MaxValue and the pair is rejected.
            avgSpatialDiff = best;
            return best <= spatialThreshold;
        }

        /// <summary>
        /// Red from the left picture, green and blue from the right one shifted by the offsets
        /// (inkType is accepted for the print ink; the red/cyan pair is the same for all).
        /// </summary>
        public static Bitmap CreateStereoAnaglyph(Bitmap leftImage, Bitmap rightImage, int horizontalOffset, int verticalOffset, int inkType)
        {
            int width = leftImage.Width;
            int height = leftImage.Height;
            int[] left = ReadPixels(leftImage);
            int[] right = ReadPixels(rightImage);
            int rightWidth = rightImage.Width;
            int rightHeight = rightImage.Height;
            int[] result = new int[width * height];
            for (int y = 0; y < height; y++)
            {
                // Shifted coordinates are clamped to the right picture's edges, so edge pixels
                // repeat instead of reads going outside; the two pictures may differ in size.
                int ry = Math.Min(Math.Max(y + verticalOffset, 0), rightHeight - 1);
                for (int x = 0; x < width; x++)
                {
                    int rx = Math.Min(Math.Max(x + horizontalOffset, 0), rightWidth - 1);
                    int l = left[y * width + x];
                    int r = right[ry * rightWidth + rx];
                    // Opaque alpha, red from the left pixel, green and blue from the right. Left
                    // 0xFF102030 with right 0xFF405060 gives 0xFF105060.
                    result[y * width + x] = unchecked((int)0xFF000000) | (l & 0xFF0000) | (r & 0xFFFF);
                }
            }
            Bitmap anaglyph = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = anaglyph.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
            {
                // Copied row by row because Stride may be wider than width * 4 bytes.
                Marshal.Copy(result, y * width, data.Scan0 + y * data.Stride, width);
            }
            anaglyph.UnlockBits(data);
            return anaglyph;
        }

        private static int AbsoluteTimeDifference(DateTime tm1, DateTime tm2)
        {
            // The parsed times carry whole seconds, so the cast loses no fraction.
            return Math.Abs((int)(tm1 - tm2).TotalSeconds);
        }

        private static DateTime? GetDateTimeOriginal(Bitmap image)
        {
            if (Array.IndexOf(image.PropertyIdList, DATE_TIME_ORIGINAL_EXIF) < 0)
            {
                return null;
            }
            // EXIF ASCII values end in a NUL and may be padded with spaces; trimming both lets the
            // exact format below parse.
            string text = Encoding.ASCII.GetString(image.GetPropertyItem(DATE_TIME_ORIGINAL_EXIF).Value).TrimEnd('\0', ' ');
            DateTime time;
            // EXIF separates the date parts with colons too. Any other layout yields null.
            if (DateTime.TryParseExact(text, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            return null;
        }

        private static int[] ReadPixels(Bitmap image)
        {
            int[] pixels = new int[image.Width * image.Height];
            // Redrawing into a 32bpp ARGB copy makes any source format readable as one int per
            // pixel. The explicit width and height keep the source resolution from rescaling the
            // drawing.
            using (Bitmap copy = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(copy))
                {
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                BitmapData data = copy.LockBits(new Rectangle(0, 0, copy.Width, copy.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < copy.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * copy.Width, copy.Width);
                }
                copy.UnlockBits(data);
            }
            return pixels;
        }

        private static byte[] GrayThumbnail(Bitmap image, int size)
        {
            byte[] gray = new byte[size * size];
            // Rescales to size x size, stretching pictures that are not square.
            using (Bitmap small = new Bitmap(image, new Size(size, size)))
            {
                int[] pixels = ReadPixels(small);
                for (int i = 0; i < pixels.Length; i++)
                {
                    int p = pixels[i];
                    // Weights in thousandths sum to 1000, so white stays 255 and pure red gives
                    // 255 * 299 / 1000 = 76.
                    gray[i] = (byte)((((p >> 16) & 0xFF) * 299 + ((p >> 8) & 0xFF) * 587 + (p & 0xFF) * 114) / 1000);
                }
            }
            return gray;
        }
    }
}
