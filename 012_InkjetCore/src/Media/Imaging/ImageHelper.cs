/*
 * Loads raster files into Bitmaps, resizes them to fit a box, thresholds them to 1bpp, and builds
 * thumbnails along with a zoom ratio. Files are decoded through Image.FromStream with color
 * management and validation off, then copied into a new Bitmap so the result does not depend on
 * the open stream. Scaling normally draws through Graphics. Indexed formats use the scaling Bitmap
 * constructor instead, because Graphics cannot target them. An OutOfMemoryException routes to
 * Split or ResizeUsingSpliting, which copy the source in horizontal bands through a strip bitmap
 * into the target. The thumbnail entry points validate the path with PreCheckFullNameValidation
 * first.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Inkjet.Core.Media.Imaging
{
    using Image = System.Drawing.Image;

    public static class ImageHelper
    {
        /// <summary>
        /// Box used by ReadThumbnailFromFile when a JPEG has no embedded thumbnail; it ignores any
        /// size the caller asked for.
        /// </summary>
        private static readonly Size m_DefThumbnilaSize = new Size(256, 256);
        #region Constant keys

        // Taken from http://msdn.microsoft.com/library/en-us/gdiplus/gdiplus/-gdiplus-constant-property-item-descriptions.asp
        private const Int32 m_ThumbnailDataId = 20507;
        //Constant 'PropertyTagThumbnailData'

        #endregion

        #region Summary
        /// Opening large images can lead to out of memory exceptions.
        /// Therefore some atempts are made at lowering the amount of data loaded, using image compression
        /// and / or down sampling.  See: Handling large images http://support.microsoft.com/kb/874418/en-gb
        #endregion

        public static Bitmap OpenBitmap(
            string localPath)
        {
            // These checks run before the file is opened, so a bad path fails with
            // ArgumentException or FileNotFoundException.
            if (String.IsNullOrEmpty(localPath))
                throw new ArgumentException("localPath is null or empty.", "localPath");
            if (!File.Exists(localPath))
                throw new FileNotFoundException("The local file does not exist.", localPath);
            using (FileStream fResource = File.OpenRead(localPath))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(fResource, false, false))
                {
                    // An Image read from a stream needs that stream for its whole lifetime, so the
                    // pixels are copied into a new Bitmap that outlives both usings; the source
                    // DPI is then reapplied to the copy.
                    Bitmap temp = new Bitmap(image);
                    temp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                    return temp;
                }
            }
        }

        /// <summary>
        /// Scales bitmap to fit inside newSize while keeping its aspect ratio, and overwrites
        /// newSize with the size actually produced. Example: a 4000x3000 bitmap with newSize
        /// 800x800 gives ratios 0.2 and 0.267; the smaller wins, so newSize comes back as 800x600.
        /// Smaller bitmaps are enlarged the same way.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bitmap, ref Size newSize)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");
            if (newSize.Width <= 0)
                throw new ArgumentException("The width of newSize is zero or negative.", "newSize");
            if (newSize.Height <= 0)
                throw new ArgumentException("The height of newSize is zero or negative.", "newSize");

            newSize = Resize(bitmap.Size, newSize);

            Bitmap resizedBitmap;
            // Graphics.FromImage throws for indexed formats, so indexed images go through the scaling
            // constructor instead. That constructor yields a 32bpp ARGB result, not indexed.
            if ((bitmap.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0)
            {
                resizedBitmap = new Bitmap(bitmap, newSize.Width, newSize.Height);
            }
            else
            {
                // The target keeps the source's pixel format, so the drawn copy has the same
                // layout as the original.
                resizedBitmap = new Bitmap(newSize.Width, newSize.Height, bitmap.PixelFormat);

                try
                {
                    using (Graphics graphic = Graphics.FromImage(resizedBitmap))
                        graphic.DrawImage(bitmap, 0, 0, newSize.Width, newSize.Height);
                }
                catch (OutOfMemoryException)
                {
                    // Retries by drawing the source in eight horizontal bands; the banded result
                    // replaces the bitmap allocated above.
                    resizedBitmap = ResizeUsingSpliting(bitmap, 8, newSize.Width, newSize.Height);
                }
            }

            return resizedBitmap;
        }

        /// <summary>
        /// Scales currentSize thus it fits into maxSize within the existing aspect ratio.
        /// </summary>
        /// <param name="currentSize"></param>
        /// <param name="maxSize">Indicates the maximum size that the result can tolerate.<para/>
        /// While its width or height is zero or negative, an empty size is returned.</param>
        /// <returns></returns>
        public static Size Resize(Size currentSize, Size maxSize)
        {
            // A non-positive box yields Size.Empty. currentSize is a divisor, so it is expected to
            // have positive sides.
            if (maxSize.Width <= 0 || maxSize.Height <= 0)
                return Size.Empty;

            double widthRatio = (double)(maxSize.Width) / (double)(currentSize.Width);
            double heightRatio = (double)(maxSize.Height) / (double)(currentSize.Height);

            //2. Limit the final size within maxSize
            Size newSize = new Size();
            // The smaller ratio is the one that fits both sides. Example: 1000x500 into 300x300
            // gives 0.3 and 0.6, so 0.3 wins and the result is 300x150. 100x50 into 300x300 gives
            // a ratio of 3 and scales up to 300x150.
            var ratio = Math.Min(widthRatio, heightRatio);

            // Math.Round uses banker's rounding here, so a product of exactly 2.5 becomes 2 and
            // 3.5 becomes 4.
            newSize.Width = (int)Math.Round(currentSize.Width * ratio);
            newSize.Height = (int)Math.Round(currentSize.Height * ratio);

            return newSize;
        }

        /// <summary>
        /// This function is checked for following pixel formats:
        /// System.Drawing.Imaging.PixelFormat.Format16bppArgb1555
        /// System.Drawing.Imaging.PixelFormat.Format32bppArgb
        /// System.Drawing.Imaging.PixelFormat.Format1bppIndexed
        /// System.Drawing.Imaging.PixelFormat.Format8bppIndexed
        /// System.Drawing.Imaging.PixelFormat.Format16bppGrayScale
        /// </summary>
        /// <param name="pixelformat"></param>
        /// <returns></returns>
        public static int ComponentsPerPixel(PixelFormat pixelformat)
        {
            // Returns bytes per pixel as the band-copy buffers count them; every format not
            // listed, including 24bpp RGB, falls to the default of 3.
            switch (pixelformat)
            {
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppRgb:
                    return 4;
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                    return 2;
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    return 1;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Converts the pixel format of bmp to black and white. 
        /// </summary>
        /// <param name="bitmap">This is source image file.</param>
        /// <returns>Returns a new bitmap of the source image file whose is indexed by 1 bit.</returns>
        public static Bitmap ConvertTo1BppIndexed(Bitmap bitmap)
        {
            // Thresholds each pixel to white or black by its HSL brightness. Bytes at index,
            // index+1 and index+2 are read as blue, green and red, which is the in-memory order of
            // these formats. Example: red 200, green 100, blue 50 gives (200+50)/2/255 ≈ 0.49,
            // which is not above 0.5, so that bit stays clear. Only bright pixels are written; all
            // others keep the new bitmap's initial bits.
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locked in its own format, so the raw bytes follow that format's stride and pixel
            // size.
            BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
            Bitmap newBitmap = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
            BitmapData newBitmapData = newBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
            int components = ComponentsPerPixel(bitmap.PixelFormat);
            for (int Y = 0; Y < bitmap.Height; Y++)
            {
                for (int X = 0; X < bitmap.Width; X++)
                {
                    // The row start comes from Stride rather than width times components, because
                    // rows are padded; components comes from ComponentsPerPixel.
                    int index = Y * bitmapData.Stride + X * components;
                    Color pixel = Color.FromArgb(
                        System.Runtime.InteropServices.Marshal.ReadByte(bitmapData.Scan0, index + 2),
                        System.Runtime.InteropServices.Marshal.ReadByte(bitmapData.Scan0, index + 1),
                        System.Runtime.InteropServices.Marshal.ReadByte(bitmapData.Scan0, index));

                    float brightness = pixel.GetBrightness();
                    if (brightness > 0.5f)
                        SetIndexedPixel(X, Y, newBitmapData, true);
                }
            }
            // Both locks are released before returning, so both bitmaps can be used again.
            newBitmap.UnlockBits(newBitmapData);
            bitmap.UnlockBits(bitmapData);
            return newBitmap;
        }

        #region Creating thumbnail section

        /// <summary>
        /// For .jpg and .jpeg names it first tries the embedded thumbnail, a path that ignores
        /// size. Any exception there falls back to CreateThumbnail scaled to size. All other
        /// supported formats go straight to CreateThumbnail.
        /// </summary>
        public static Bitmap LoadThumbnail(string fullName, Size size, out double zoomratio)
        {
            PreCheckFullNameValidation(fullName);
            // The extension test is case-insensitive; PreCheckFullNameValidation has already
            // rejected empty names and unsupported extensions.
            var isJpeg = fullName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) || fullName.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase);

            Bitmap result;
            if (isJpeg)
            {
                try
                {
                    result = ReadThumbnailFromFile(fullName, out zoomratio);
                }
                catch (Exception)
                {
                    result = CreateThumbnail(fullName, size, out zoomratio);
                }
            }
            else
                return CreateThumbnail(fullName, size, out zoomratio);

            return result;
        }

        /// <summary>
        /// Decodes the file and returns a scaled copy along with the ratio of thumbnail width to
        /// source width. It returns null when the decoded image is not a Bitmap.
        /// </summary>
        public static Bitmap CreateThumbnail(string fullName, Size size, out double zoomratio)
        {
            zoomratio = 1.0;
            PreCheckFullNameValidation(fullName);

            using (FileStream fResource = File.OpenRead(fullName))
            {
                using (Bitmap image = System.Drawing.Image.FromStream(fResource, false, false) as Bitmap)
                {
                    if (image == null)
                        return null;
                    try
                    {
                        // Images that already fit are copied at full size with a ratio of 1, so
                        // this overload never enlarges.
                        if (image.Height <= size.Height && image.Width <= size.Width)
                        {
                            zoomratio = 1.0;
                            return new Bitmap(image);
                        }
                        float thumbnailHeight = size.Height;
                        float thumbnailWidth = size.Width;
                        // Example: a 1600x1200 image with size 200x200 is landscape, so the height
                        // becomes 1200*200/1600 = 150, the width stays 200, and zoomratio is
                        // 200/1600 = 0.125.
                        CalcualateThumbnailDimentions(image.Width, image.Height, ref thumbnailWidth, ref thumbnailHeight);
                        zoomratio = (double)thumbnailWidth / image.Width;
                        // The casts truncate the float dimensions, so 149.9 becomes 149.
                        return new Bitmap(image, (int)thumbnailWidth, (int)thumbnailHeight);
                    }
                    catch (Exception e)
                    {
                        // Logs the failure, recomputes the target size from scratch, and redraws
                        // by copying the source in eight bands.
                        Inkjet.Diagnostics.Logging.LoggerManager.Write(e.ToString(), Inkjet.Diagnostics.Logging.LogSeverity.Warning, Inkjet.Diagnostics.Logging.LogCategory.Exception, typeof(ImageHelper));
                        // This fallback draws at the thumbnail size, and zoomratio is set to match.
                        float thumbnailHeight = size.Height;
                        float thumbnailWidth = size.Width;
                        if (image.Height <= size.Height && image.Width <= size.Width)
                        {
                            thumbnailWidth = image.Width;
                            thumbnailHeight = image.Height;
                        }
                        else
                            CalcualateThumbnailDimentions(image.Width, image.Height, ref thumbnailWidth, ref thumbnailHeight);
                        zoomratio = (double)thumbnailWidth / image.Width;
                        return Split(image, 8, (int)thumbnailWidth, (int)thumbnailHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the file overload, an image smaller than the box is scaled up: 100x50 with a
        /// 256x256 box becomes 256x128, with zoomRatio 2.56. The caller keeps ownership of image.
        /// </summary>
        public static Bitmap CreateThumbnail(Bitmap image, Size size, out double zoomRatio)
        {
            var uiSize = (SizeF)size;

            var thumbnailHeight = uiSize.Height;
            var thumbnailWidth = uiSize.Width;
            CalcualateThumbnailDimentions(image.Width, image.Height, ref thumbnailWidth, ref thumbnailHeight);
            zoomRatio = (double)thumbnailWidth / image.Width;

            PixelFormat pixelFormat = image.PixelFormat;
            Bitmap bmp;
            // Indexed images cannot be drawn onto with Graphics, so the scaling constructor
            // is used.
            if ((image.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0)
            {
                bmp = new Bitmap(image, (int)thumbnailWidth, (int)thumbnailHeight);
            }
            else
            {
                bmp = new Bitmap((int)thumbnailWidth, (int)thumbnailHeight, pixelFormat);

                try
                {
                    Graphics graph = Graphics.FromImage(bmp);
                    graph.DrawImage(image, 0, 0, (int)thumbnailWidth, (int)thumbnailHeight);
                    graph.Dispose();
                }
                catch (OutOfMemoryException)
                {
                    // Running out of memory while drawing falls back to banded copying at the same
                    // target size.
                    return Split(image, 8, (int)thumbnailWidth, (int)thumbnailHeight);
                }
            }

            return bmp;
        }

        /// <summary>
        /// 1bpp rows pack eight pixels per byte, with the leftmost pixel in the most significant
        /// bit. Example: x = 10 falls in byte 10&gt;&gt;3 = 1 of its row, with mask 0x80&gt;&gt;2 =
        /// 0x20. Reading the byte first keeps the other seven pixels intact.
        /// </summary>
        private static void SetIndexedPixel(int x, int y, BitmapData bitmapData, bool isBright)
        {
            int index = y * bitmapData.Stride + (x >> 3);
            byte mask = Marshal.ReadByte(bitmapData.Scan0, index);
            byte bTemp = (byte)(0x80 >> (x & 0x7));
            if (isBright)
                mask |= bTemp;
            else
                mask &= ((byte)(bTemp ^ 0xff));
            Marshal.WriteByte(bitmapData.Scan0, index, mask);
        }

        /// <summary>
        /// Resizes in splitCount horizontal bands, so only one band of raw pixels is held at a
        /// time. Each band is locked out of the source, copied through bitmapContent into the strip
        /// bmp, and drawn into the matching slice of the target through one shared Graphics.
        /// </summary>
        private static Bitmap ResizeUsingSpliting(Bitmap image, int splitCount, int width, int height)
        {
            PixelFormat pixelFormat = image.PixelFormat;

            // Band heights round to nearest. A 990-row source in 8 bands gives 123.75+0.5,
            // truncated to 124; a 300-row target gives 37.5+0.5, which is 38.
            int splitHeight = (int)((double)(image.Height) * 1.0 / splitCount + 0.5);
            int targetSplitHeight = (int)((double)(height) * 1.0 / splitCount + 0.5);

            Bitmap resizedBitmap = new Bitmap(width, height, pixelFormat);
            Graphics graph = Graphics.FromImage(resizedBitmap);
            // The buffer holds one full band of tightly packed pixels, using the bytes per pixel
            // from ComponentsPerPixel.
            int bytesLineCount = image.Width * splitHeight * ComponentsPerPixel(image.PixelFormat);

            byte[] bitmapContent = new byte[bytesLineCount];
            int tHightLine = 0;
            int hightLine = 0;

            Bitmap bmp = new Bitmap(image.Width, splitHeight, pixelFormat);

            try
            {
                for (int index = 0; index < splitCount; index++)
                {
                    // The last band is clipped to the rows left. With 990 rows and 124-row bands,
                    // seven bands use 868 rows, so the eighth locks 122.
                    int splitHi = Math.Min(splitHeight, image.Height - tHightLine);
                    Rectangle rec = new Rectangle(0, index * splitHeight, image.Width, splitHi);
                    BitmapData bitmapData = image.LockBits(rec, ImageLockMode.ReadWrite, pixelFormat);
                    try
                    {
                        IntPtr scan0 = bitmapData.Scan0;
                        // Copies the smaller of the buffer size and the locked byte count, since
                        // both the stride and a clipped last band change the number of locked
                        // bytes.
                        System.Runtime.InteropServices.Marshal.Copy(scan0, bitmapContent, 0, Math.Min(bytesLineCount, bitmapData.Stride * splitHi));
                    }
                    finally
                    {
                        // Unlocking in finally releases the source even when the copy throws.
                        image.UnlockBits(bitmapData);
                    }

                    Rectangle orgRec = new Rectangle(0, 0, image.Width, splitHeight);
                    BitmapData orgData = bmp.LockBits(orgRec, ImageLockMode.ReadWrite, bmp.PixelFormat);
                    try
                    {
                        IntPtr orgScan0 = orgData.Scan0;
                        System.Runtime.InteropServices.Marshal.Copy(bitmapContent, 0, orgScan0, bytesLineCount);
                    }
                    finally
                    {
                        bmp.UnlockBits(orgData);
                    }

                    int dstSplitHeight = Math.Min(targetSplitHeight, image.Height - hightLine);

                    Rectangle dstRect = new Rectangle(0, index * targetSplitHeight, width, dstSplitHeight);
                    // DrawImage scales the source-height strip into a target-height slice; this
                    // step is where the resize actually happens.
                    graph.DrawImage(bmp, dstRect);

                    tHightLine += splitHi;
                    hightLine += dstSplitHeight;
                }
            }
            catch (OutOfMemoryException)
            {
                bmp.Dispose();
                // On out of memory, the strip is released and the whole resize restarts with a
                // split count of twice the current band height; that new result is returned.
                return ResizeUsingSpliting(image, splitHeight * 2, width, height);
            }
            catch
            {
            }
            finally
            {
                bmp.Dispose();
                graph.Dispose();
                // Forces a collection after the strip and Graphics are disposed, so the large band
                // allocations are reclaimed before returning.
                GC.Collect();
            }
            return resizedBitmap;
        }

        /// <summary>
        /// Shared guard for the thumbnail paths. A null or empty name throws ArgumentNullException,
        /// a missing file throws FileNotFoundException, and an extension outside .jpg .jpeg .png
        /// .bmp .tif .tiff .gif throws NotSupportedException.
        /// </summary>
        private static void PreCheckFullNameValidation(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
                throw new ArgumentNullException("fullName");
            bool fileExist = File.Exists(fullName);
            if (!fileExist)
                throw new FileNotFoundException(fullName, fullName);

            //checking file extension. 
            string extension = System.IO.Path.GetExtension(fullName);
            // The extension is lowercased first, so PHOTO.JPG passes the list check.
            extension = extension.ToLower();
            if (extension != ".jpg" && extension != ".jpeg" && extension != ".png" && extension != ".bmp" && extension != ".tif" && extension != ".tiff" && extension != ".gif")
                throw new NotSupportedException(string.Format("The file format {0} is not supported", extension));
        }

        /// <summary>
        /// Calculated whether the Thumbnail should use the full width of image or height of image
        /// </summary>
        public static void CalcualateThumbnailDimentions(int originalWidth, int originalHeight, ref float thumbnailWidth, ref float thumbnailHeight)
        {
            // Chooses the fixed side by the source's orientation: portrait keeps thumbnailHeight
            // and derives the width, while landscape or square keeps thumbnailWidth. Example:
            // 600x800 into 256x256 gives width 600*256/800 = 192 and height 256.
            if (originalHeight > originalWidth)
                thumbnailWidth = originalWidth * thumbnailHeight / originalHeight;
            else
                thumbnailHeight = originalHeight * thumbnailWidth / originalWidth;

            // Each side is clamped to at least 1: a 5000x2 image into 100x100 computes a height of
            // 0.04, which becomes 1.
            thumbnailWidth = thumbnailWidth <= 1 ? 1 : thumbnailWidth;
            thumbnailHeight = thumbnailHeight <= 1 ? 1 : thumbnailHeight;
        }

        private static bool ImageContainsPropertyID(int[] imageProperties, int propertyToFind)
        {
            foreach (int id in imageProperties)
                if (id == propertyToFind)
                    return true;
            return false;
        }

        /// <summary>
        /// Decodes the JPEG's embedded thumbnail and copies it. Because the size passed in is the
        /// thumbnail's own, CalcualateThumbnailDimentions returns the same dimensions, so the copy
        /// is at native size and zoomRatio stays 1.0.
        /// </summary>
        private static Bitmap ReadThumbnailFromFile(string fullName, out double zoomRatio)
        {
            zoomRatio = 1.0;
            PreCheckFullNameValidation(fullName);

            using (FileStream fResource = File.OpenRead(fullName))
            {
                using (Image image = System.Drawing.Image.FromStream(fResource, false, false))
                {
                    if (ImageContainsPropertyID(image.PropertyIdList, m_ThumbnailDataId))
                    {
                        PropertyItem thumbnailData = image.GetPropertyItem(m_ThumbnailDataId);
                        byte[] imageBytes = thumbnailData.Value;

                        MemoryStream memoryStream = new MemoryStream(imageBytes.Length);
                        memoryStream.Write(imageBytes, 0, imageBytes.Length);

                        using (Image thumImage = System.Drawing.Image.FromStream(memoryStream, false, false))
                        {
                            float thumbnailHeight = thumImage.Height;
                            float thumbnailWidth = thumImage.Width;
                            CalcualateThumbnailDimentions(thumImage.Width, thumImage.Height, ref thumbnailWidth, ref thumbnailHeight);
                            return new Bitmap(thumImage, (int)thumbnailWidth, (int)thumbnailHeight);
                        }
                    }
                    else
                        return CreateThumbnail(image as Bitmap, m_DefThumbnilaSize, out zoomRatio);
                }
            }
        }

        /// <summary>
        /// Uses the same banded copy-and-draw as ResizeUsingSpliting, for the thumbnail paths.
        /// pData, temp_Image and graph fill the roles of the buffer, strip and shared Graphics.
        /// </summary>
        private static Bitmap Split(Bitmap image, int nSplitCount, int width, int height)
        {
            PixelFormat pixelFormat = image.PixelFormat;

            int nSplitHeight = (int)((double)(image.Height) * 1.0 / nSplitCount + 0.5);
            int nTargetSplitHeight = (int)((double)(height) * 1.0 / nSplitCount + 0.5);

            Bitmap newImage = new Bitmap(width, height, pixelFormat);
            Graphics graph = Graphics.FromImage(newImage);
            byte[] pData = null;
            int nSize = 0;
            nSize = image.Width * nSplitHeight * ComponentsPerPixel(image.PixelFormat);
            pData = new byte[nSize];

            int tHightLine = 0;
            int hightLine = 0;

            Bitmap temp_Image = new Bitmap(image.Width, nSplitHeight, pixelFormat);

            try
            {
                for (int i = 0; i < nSplitCount; i++)
                {
                    int nSplitHi = Math.Min(nSplitHeight, image.Height - tHightLine);
                    Rectangle rec = new Rectangle(0, i * nSplitHeight, image.Width, nSplitHi);
                    BitmapData bitmapData = image.LockBits(rec, ImageLockMode.ReadWrite, pixelFormat);
                    try
                    {
                        IntPtr scan0 = bitmapData.Scan0;
                        System.Runtime.InteropServices.Marshal.Copy(scan0, pData, 0, Math.Min(nSize, bitmapData.Stride * nSplitHi));
                        image.UnlockBits(bitmapData);
                    }
                    catch (Exception)
                    {
                        image.UnlockBits(bitmapData);
                        throw;
                    }


                    Rectangle orgRec = new Rectangle(0, 0, image.Width, nSplitHeight);
                    BitmapData orgData = temp_Image.LockBits(orgRec, ImageLockMode.ReadWrite, temp_Image.PixelFormat);
                    try
                    {
                        IntPtr orgScan0 = orgData.Scan0;
                        System.Runtime.InteropServices.Marshal.Copy(pData, 0, orgScan0, nSize);
                        temp_Image.UnlockBits(orgData);
                    }
                    catch (Exception)
                    {
                        image.UnlockBits(bitmapData);
                        throw;
                    }

                    int nTargetSplitHi = Math.Min(nTargetSplitHeight, image.Height - hightLine);

                    Rectangle dstRect = new Rectangle(0, i * nTargetSplitHeight, width, nTargetSplitHi);
                    // Each strip is drawn scaled into its slice of newImage, at i times the target
                    // band height.
                    graph.DrawImage(temp_Image, dstRect);

                    tHightLine += nSplitHi;
                    hightLine += nTargetSplitHi;
                }
            }
            catch (OutOfMemoryException)
            {
                temp_Image.Dispose();
                // Out of memory restarts the banding with a split count of twice the current band
                // height and returns that result.
                return Split(image, nSplitHeight * 2, width, height);
            }
            catch (Exception)
            {

            }
            finally
            {
                if (temp_Image != null)
                    temp_Image.Dispose();
                if (graph != null)
                    graph.Dispose();
                if (pData != null)
                    pData = null;
                // A collection is forced once the strip and Graphics are disposed.
                GC.Collect();
            }
            return newImage;
        }

        #endregion
    }
}
