/*
 * Bridges GDI+ bitmaps, a native image header (KImage) and the IPLApiClass processing API.
 * LockBitmapToTImage builds a header in unmanaged memory that points into the bitmap's own locked
 * pixels and records the lock in bitmapDic. UnlockBitmapToTImage must later be called with the
 * same pair to pull the palette back and free the header. The Copy methods instead memcpy between
 * an existing header buffer and a bitmap after checking size, channels and type. ApplySunset and
 * the ImageToInterleaved/InterleavedToIamge pair stage pixels in the static Planar buffer, so
 * their calls must not overlap.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Inkjet.Editing.Filters;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Editing.MIVONO
{
    public sealed class IPLHelper
    {
        public const int DipSuccess = 0;

        /// <summary>
        /// Unlocks a bitmap locked by LockBitmapToTImage, copies the palette back and frees the TImage header.
        /// </summary>
        /// <param name="bitmap">The locked bitmap.</param>
        /// <param name="timage">The TImage header created for the bitmap.</param>
        public static void UnlockBitmapToTImage(Bitmap bitmap, IntPtr timage)
        {
            // Throws KeyNotFoundException if the bitmap was not locked through LockBitmapToTImage,
            // since the BitmapData is kept only in bitmapDic.
            BitmapData bmpData = bitmapDic[bitmap];
            bitmap.UnlockBits(bmpData);
            bitmapDic.Remove(bitmap);
            // Only indexed formats carry a palette. The native side may have changed it, so its
            // 32-bit ARGB entries are read back from Pal.pPalette at 4-byte steps.
            if(bitmap.PixelFormat == PixelFormat.Format8bppIndexed ||
                bitmap.PixelFormat == PixelFormat.Format1bppIndexed||
                bitmap.PixelFormat == PixelFormat.Format4bppIndexed)
            {
                KImage img =(KImage) Marshal.PtrToStructure(timage, typeof(KImage));
                ColorPalette cp = bitmap.Palette;
                for (int i = 0; i < img.Pal.PalEntries; i++)
                {
                    int argb = Marshal.ReadInt32(img.Pal.pPalette, i * 4);
                    cp.Entries[i] = Color.FromArgb(argb);
                }
                // Bitmap.Palette hands out a copy, so the edited palette must be assigned back to
                // take effect.
                bitmap.Palette = cp;
            }
            // Frees only the header allocated in LockBitmapToTImage. The pixel memory belongs to
            // the bitmap and was handed back by UnlockBits above, so the header pointer must not
            // be used after this.
            Marshal.FreeHGlobal(timage);
        }

        public static IPLApiClass IPLClass = new IPLApiClass();

        /// <summary>
        /// Builds a KImage whose pImageData points straight into the bitmap's locked pixels, so
        /// native edits through the returned pointer change the bitmap itself. The bitmap stays
        /// locked until UnlockBitmapToTImage is called. On any exception it writes the exception to
        /// the console and returns IntPtr.Zero, which callers must check.
        /// </summary>
        public static unsafe IntPtr LockBitmapToTImage(Bitmap bitmap)
        {
            try
            {
                KImage image = new KImage();
                image.width = bitmap.Width;
                image.height = bitmap.Height;
                GetChannelsFromBitmap(bitmap, ref image.channels, ref image.depth);
                image.imageType = (int)GetImageTypeFromBitmap(bitmap);
                // Rounds the row up to whole 32-bit words, in bytes: width 10 at depth 24 gives
                // (240 + 31) / 32 * 4 = 32. The value is replaced by the real stride once the bits
                // are locked.
                image.widthStep = (image.depth * image.width + 31) / 32 * 4;
                // imageSize is taken from this computed width step, not from the locked stride
                // assigned below.
                image.imageSize = image.widthStep * image.height;
                BitmapData bmpData = bitmap.LockBits(
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.ReadWrite, bitmap.PixelFormat);
                image.pImageData = (byte *)bmpData.Scan0.ToPointer();
                image.widthStep = bmpData.Stride;
                // Records the lock so UnlockBitmapToTImage can find the BitmapData; Dictionary.Add
                // throws if the bitmap is already a key.
                bitmapDic.Add(bitmap, bmpData);

                // The header lives in unmanaged memory so native code can read it. The caller owns
                // it until UnlockBitmapToTImage frees it.
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(image));
                Marshal.StructureToPtr(image, ptr, true);
                // Fewer than 3 channels means one of the 1, 4 or 8 bpp indexed formats, the only
                // ones whose palette is handed to the native image.
                if (image.channels < 3)
                {
                    InitPalette(bitmap.Palette, ptr);
                }
                return ptr;
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Flattens the palette into R, G, B byte triples in entry order, dropping alpha, and
        /// passes the entry count and the array to IPLApiClass.InitImagePalette for the header at
        /// pImage. For example, 256 entries give a 768-byte array.
        /// </summary>
        public static void InitPalette(ColorPalette cp, IntPtr pImage)
        {
            byte[] cpArray = new byte[cp.Entries.Length*3];
            for (int i = 0; i < cp.Entries.Length; i++)
            {
                cpArray[i * 3] = cp.Entries[i].R;
                cpArray[i * 3 + 1] = cp.Entries[i].G;
                cpArray[i * 3 + 2] = cp.Entries[i].B;
            }
            IPLApiClass.InitImagePalette(pImage, cp.Entries.Length, cpArray);
        }

        //pImage -> bitmap
        public static unsafe Bitmap CreateBitmapfromTImage(IntPtr pImage)
        {
            try
            {
                // Allocates a new bitmap matching the header's size and depth and copies height *
                // widthStep bytes from the native buffer, so widthStep must equal the new bitmap's
                // stride for rows to line up. Any exception, including an unsupported depth,
                // yields null.
                KImage image = (KImage)Marshal.PtrToStructure(pImage, typeof(KImage));
                PixelFormat PixelFormat = GetPixelFormatFromTImage(ref image);

                IntPtr srcPTR = (IntPtr)image.pImageData;
                Bitmap dist = new Bitmap(image.width, image.height, PixelFormat);

                BitmapData distData = dist.LockBits(new Rectangle(0, 0, image.width, image.height),
                    ImageLockMode.ReadWrite, dist.PixelFormat);

                Win32.memcpy(distData.Scan0, srcPTR, image.height * image.widthStep);
                dist.UnlockBits(distData);
                // Only 8 bpp palettes are copied from the native palette; a new 1 or 4 bpp bitmap
                // keeps its default palette.
                if (PixelFormat == PixelFormat.Format8bppIndexed)
                {
                    ColorPalette cp = dist.Palette;
                    for (int i = 0; i < image.Pal.PalEntries; i++)
                    {
                        int argb = Marshal.ReadInt32(image.Pal.pPalette, i * 4);
                        cp.Entries[i] = Color.FromArgb(argb);
                    }
                    dist.Palette = cp;
                }
                return dist;
            }
            catch (Exception)
            {
            }
            return null;
        }

        //bitmap->pImage
        public static unsafe void CopyBitmap2TImage(IntPtr pdestImage, Bitmap srcBitmap)
        {
            try
            {
                // Copies a bitmap's pixels into the buffer of an existing header instead of
                // allocating one. Width, height, channel count and image type must all match or it
                // throws. These checks run before locking, so a mismatch leaves the bitmap
                // untouched.
                KImage tImg = (KImage)Marshal.PtrToStructure(pdestImage, typeof(KImage));
                PixelFormat pixelFormat = GetPixelFormatFromTImage(ref tImg);
                IntPtr destPtr = (IntPtr)tImg.pImageData;

                if (tImg.width != srcBitmap.Width || tImg.height != srcBitmap.Height)
                {
                    throw new Exception("Image size not match");
                }

                int channel = 0;
                int depth = 0;
                GetChannelsFromBitmap(srcBitmap, ref channel, ref depth);
                if (channel != tImg.channels)
                {
                    throw new Exception("Image channels not match");
                }

                int imageType = (int)GetImageTypeFromBitmap(srcBitmap);
                if (imageType != tImg.imageType)
                {
                    throw new Exception("Image type not match");
                }

                // The byte count uses the header's widthStep, so widthStep times height must not
                // exceed the bitmap's locked data.
                BitmapData srcData = srcBitmap.LockBits(new Rectangle(0, 0, tImg.width, tImg.height),
                    ImageLockMode.ReadWrite, srcBitmap.PixelFormat);

                //Copy bitmap image 2 timge
                Win32.memcpy(destPtr, srcData.Scan0, tImg.height * tImg.widthStep);
                srcBitmap.UnlockBits(srcData);
                // For 8 bpp, the bitmap's palette is written into the native palette as 32-bit
                // ARGB values, one per entry up to PalEntries.
                if (pixelFormat == PixelFormat.Format8bppIndexed)
                {
                    ColorPalette cp = srcBitmap.Palette;
                    for (int i = 0; i < tImg.Pal.PalEntries; i++)
                    {
                        Marshal.WriteInt32(tImg.Pal.pPalette, i * 4, cp.Entries[i].ToArgb());
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        //pImage -> bitmap
        public unsafe static void CopyTImage2Bitmap(Bitmap destBitmap, IntPtr psrcImage)
        {
            try
            {
                // Mirror of CopyBitmap2TImage: the same size, channel and type checks run against
                // the destination bitmap. The native buffer is then copied over the bitmap's
                // pixels and, for 8 bpp, the native palette replaces the bitmap's.
                KImage sourImg = (KImage)Marshal.PtrToStructure(psrcImage, typeof(KImage));
                PixelFormat pixelFormat = GetPixelFormatFromTImage(ref sourImg);
                IntPtr sourcePtr = (IntPtr)sourImg.pImageData;
                if (sourImg.width != destBitmap.Width || sourImg.height != destBitmap.Height)
                {
                    throw new Exception("Image size not match");
                }
                int channel = 0, depth = 0;
                GetChannelsFromBitmap(destBitmap, ref channel, ref depth);
                if (channel != sourImg.channels)
                {
                    throw new Exception("Image channels not match");
                }
                int imageType = (int)GetImageTypeFromBitmap(destBitmap);
                if (imageType != sourImg.imageType)
                {
                    throw new Exception("Image type not match");
                }
                BitmapData destData = destBitmap.LockBits(new Rectangle(0, 0, sourImg.width, sourImg.height),
                    ImageLockMode.ReadWrite, destBitmap.PixelFormat);
                //Copy timage 2 bitmap image
                Win32.memcpy(destData.Scan0, sourcePtr, sourImg.height * sourImg.widthStep);
                destBitmap.UnlockBits(destData);
                if (pixelFormat == PixelFormat.Format8bppIndexed)
                {
                    ColorPalette cp = destBitmap.Palette;
                    for (int i = 0; i < sourImg.Pal.PalEntries; i++)
                    {
                        int argb = Marshal.ReadInt32(sourImg.Pal.pPalette, i * 4);
                        cp.Entries[i] = Color.FromArgb(argb);
                    }
                    destBitmap.Palette = cp;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps header depth to a GDI+ format. Depth 32 becomes 32bppArgb, and any depth other than
        /// 1, 4, 8, 24 or 32 throws.
        /// </summary>
        private static PixelFormat GetPixelFormatFromTImage(ref KImage image)
        {
            switch (image.depth)
            {
                case 1:
                    {
                        return PixelFormat.Format1bppIndexed;
                    }
                case 4:
                    {
                        return PixelFormat.Format4bppIndexed;
                    }
                case 8:
                    {
                        return PixelFormat.Format8bppIndexed;
                    }
                case 24:
                    {
                        return PixelFormat.Format24bppRgb;
                    }
                case 32:
                    {
                        return PixelFormat.Format32bppArgb;
                    }
            }
            throw new Exception("Error, Please Support This Format Image!");
        }

        /// <summary>
        /// Reports bits per pixel and channel count. Indexed formats count as one channel and both
        /// 32 bpp formats as four, so a 32bppRgb bitmap passes the channel check against a header
        /// built from a 32bppArgb bitmap.
        /// </summary>
        private static void GetChannelsFromBitmap(
            Bitmap image, ref int channel, ref int depth)
        {
            switch (image.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    depth = 1;
                    channel = 1;
                    return;
                case PixelFormat.Format4bppIndexed:
                    depth = 4;
                    channel = 1;
                    return;
                case PixelFormat.Format8bppIndexed:
                    depth = 8;
                    channel = 1;
                    return;
                case PixelFormat.Format24bppRgb:
                    depth = 24;
                    channel = 3;
                    return;
                case PixelFormat.Format32bppArgb:
                    depth = 32;
                    channel = 4;
                    return;
                case PixelFormat.Format32bppRgb:{
                    depth = 32;
                    channel = 4;
                    return;
                }
                default:
                    throw new Exception("Error, Please Support This Format Image!");
            }
        }

        /// <summary>
        /// Every format with 8-bit samples maps to Byte and 48 bpp RGB to Short; any other format
        /// throws.
        /// </summary>
        private static ImageType GetImageTypeFromBitmap(Bitmap image)
        {
            switch (image.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    return ImageType.Byte;
                case PixelFormat.Format24bppRgb:
                    return ImageType.Byte;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppArgb:
                    return ImageType.Byte;
                case PixelFormat.Format48bppRgb:
                    return ImageType.Short;
                default:
                    throw new Exception("Error, Please Support This Format Image!");
            }
        }

        /// <summary>
        /// Forwards to IPLApiClass unchanged and returns its result. bytepPlanarImage is the first
        /// byte of the pixel buffer, passed by reference so the callee receives its address.
        /// </summary>
        public static int AutoAdjustImage(
            ref byte bytepPlanarImage,
            int lChannels,
            int lHeight,
            int lWidth,
            ref double dpExposure,
            ref double dpShadow,
            ref double dpHighlight,
            int lLowContrast,
            int lFlareSwitch,
            ref double dpFlarePct)
        {
            return IPLApiClass.AutoAdjustImage(ref bytepPlanarImage,
                lChannels,
                lHeight,
                lWidth,
                ref dpExposure,
                ref dpShadow,
                ref dpHighlight,
                lLowContrast,
                lFlareSwitch,
                ref dpFlarePct);
        }

        /// <summary>
        /// Same pass-through as AutoAdjustImage; lpPairsFound is passed by reference so the callee
        /// can report a count back.
        /// </summary>
        public static int RemoveRedEye(
            ref byte bytepPlanarImage,
            int lChannels,
            int lHeight,
            int lWidth,
            ref int lpPairsFound)
        {
            return IPLApiClass.RemoveRedEye(ref bytepPlanarImage,
                lChannels,
                lHeight,
                lWidth,
                ref lpPairsFound);
        }

        /// <summary>
        /// Same pass-through pattern, with only the buffer and its dimensions.
        /// </summary>
        public static int RestoreColors(
            ref byte bytepPlanarImage,
            int lChannels,
            int lHeight,
            int lWidth)
        {
                return IPLApiClass.RestoreColors(ref bytepPlanarImage,
                lChannels,
                lHeight,
                lWidth);
        }

        /// <summary>
        /// Same pass-through pattern, adding the sharpen level and resolution arguments.
        /// </summary>
        public static int SharpenImage(
            ref byte bytepPlanarImage,
            int lChannels,
            int lHeight,
            int lWidth,
            int lSharpenLevel,
            int lResolution)
        {
            return IPLApiClass.SharpenImage(
                ref bytepPlanarImage,
                lChannels,
                lHeight,
                lWidth,
                lSharpenLevel,
                lResolution);
        }

        /// <summary>
        /// Unlike the other wrappers it takes no channel count; retouchLevel is passed by reference
        /// so the callee can write it back.
        /// </summary>
        public static int FacialRetouch(
        ref byte bytepPlanarImage,
        int lHeight,
        int lWidth,
        Boolean oneTouch,
        ref int retouchLevel)
        {
            return IPLApiClass.FacialRetouch(ref bytepPlanarImage,
                lHeight,
                lWidth,
                oneTouch,
                ref retouchLevel);
        }

        /// <summary>
        /// Buffer-level form used by the Bitmap overload below; it returns the native result
        /// directly.
        /// </summary>
        public static int ApplySunset(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, int warmcool,int sat)
        {
            return IPLApiClass.ApplySunset(ref bytepPlanarImage,
                lChannels,
                lHeight,
                lWidth,
                warmcool,
                sat);
        }

        /// <summary>
        /// Shared static staging buffer for ApplySunset and the
        /// ImageToInterleaved/InterleavedToIamge pair. Because it is static, overlapping calls on
        /// different images overwrite each other's data.
        /// </summary>
        public static byte[] Planar = null;

        /// <summary>
        /// Converts to 24 bpp first if needed, replacing the caller's bitmap through ref. It then
        /// copies the pixels into Planar, runs the native effect on them and writes the result
        /// back. SetResolution buckets the resolution for the effect, and the saved horizontal
        /// value is restored on both axes afterwards. The method returns 0 whatever the native call
        /// reports.
        /// </summary>
        public static unsafe int ApplySunset(ref Bitmap image, int warmcool, int sat)
        {
            if (image.PixelFormat != PixelFormat.Format24bppRgb)
                image = ImageHelper.Convert24bpp(image);
            float res = image.HorizontalResolution;
            SetResolution(image);
            int channel = ImageHelper.ComponentsPerPixel(image);

            #region Convert the image from interleave to planar
            // One byte per channel per pixel with no row padding: 10 x 4 pixels at 3 channels give
            // 120 bytes.
            int size = image.Size.Width * image.Size.Height * channel;
            Planar = new byte[size];
            Rectangle rect = new Rectangle(0, 0, image.Size.Width, image.Size.Height);
            BitmapData destBitmapdata = image.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* newptr = (byte*)destBitmapdata.Scan0;
            byte* pBuf = newptr;
            // Same as the GDI+ 24 bpp stride: width 10 gives (240 + 31) / 32 * 4 = 32 bytes, of
            // which only the first 30 are pixels.
            int Stride = (image.Width * 24 + 31) / 32 * 4;
            byte[] pixels = new byte[Stride];
            for (int y = 0; y < image.Height; y++)
            {
                pBuf = (byte*)(newptr + y * Stride);
                // Copies only the pixel bytes of each row, so Planar rows lie back to back without
                // padding and keep the bitmap's byte order.
                Marshal.Copy(new System.IntPtr(pBuf), pixels, 0, image.Width * 3);
                for (int x = 0; x < (image.Width * 3); x++)
                    Planar[y * image.Width * 3 + x] = pixels[x];
               
            }
            image.UnlockBits(destBitmapdata);
            #endregion

            // Passing Planar[0] by ref gives the native call the start of the whole buffer.
            IPLApiClass.ApplySunset(ref Planar[0], channel, image.Height, image.Width, warmcool, sat);

            #region Convert the image from planar to interleave

            Rectangle rect1 = new Rectangle(0, 0, image.Size.Width, image.Size.Height);
            BitmapData destBitmapdata1 = image.LockBits(rect1, ImageLockMode.ReadWrite, image.PixelFormat);
            byte* newptr1 = (byte*)destBitmapdata1.Scan0;
            byte* pBuf1 = newptr1;
            int Stride1 = (image.Width* 24 + 31) / 32 * 4;
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < (image.Width  * 3); x++)
                    *pBuf1++ = Planar[y * image.Width *3 + x];
                // After writing width * 3 bytes, jumps to the next row start so the padding bytes
                // are skipped.
                pBuf1 = (byte *)(newptr1 + (y + 1) * Stride1); 
            }
            image.UnlockBits(destBitmapdata1);
            #endregion
            // Planar is left null once the method returns.
            Planar = null;
            image.SetResolution(res, res);
            return 0;
        }

        /// <summary>
        /// Fills Planar with three bytes per pixel in swapped order, dropping row padding: bitmap
        /// bytes 10, 20, 30 for one pixel become 30, 20, 10. The array is sized with
        /// ComponentsPerPixel, but exactly three bytes are read per pixel.
        /// </summary>
        public static unsafe void ImageToInterleaved(Bitmap image)
        {
            
            int channels = ImageHelper.ComponentsPerPixel(image);
            int size, pos;
            size = image.Size.Width * image.Size.Height * channels;
            Planar = new byte[size];
            
            pos = 0;
            Rectangle rect = new Rectangle(0, 0, image.Size.Width, image.Size.Height);
            BitmapData destBitmapdata = image.LockBits(rect, ImageLockMode.ReadWrite, image.PixelFormat);
            byte* newptr = (byte*)destBitmapdata.Scan0;
            for (int y = 0; y < destBitmapdata.Height; y++)
            {
                byte* pBuf = (byte*)(newptr + destBitmapdata.Stride * y);
                for (int x = 0; x < destBitmapdata.Width; x++)
                {
                    Planar[pos++] = *(pBuf + 2);
                    pBuf++;
                    Planar[pos++] = *(pBuf);
                    pBuf++;
                    Planar[pos++] = *(pBuf - 2);
                    pBuf++;
                }
            }
            image.UnlockBits(destBitmapdata);
        }

        /// <summary>
        /// Inverse of ImageToInterleaved: reads three Planar bytes per pixel from the start and
        /// writes them back in reversed order. Planar must already hold data for an image of the
        /// same dimensions.
        /// </summary>
        public unsafe static void InterleavedToIamge(Bitmap image)
        {
            Rectangle rect = new Rectangle(0, 0, image.Size.Width, image.Size.Height);
            BitmapData destBitmapdata = image.LockBits(rect, ImageLockMode.ReadWrite, image.PixelFormat);
            byte* newptr = (byte*)destBitmapdata.Scan0;
            int pos = 0;
            for (int y = 0; y < destBitmapdata.Height; y++)
            {
                byte* pBuf = (byte*)(newptr + destBitmapdata.Stride * y);
                for (int x = 0; x < destBitmapdata.Width; x++)
                {
                    *pBuf++ = Planar[pos + 2];
                    *pBuf++ = Planar[pos + 1];
                    *pBuf++ = Planar[pos];
                    pos += 3;
                }
            }
            image.UnlockBits(destBitmapdata);
        }

        /// <summary>
        /// Snaps both axes to 150, 300, 600 or 1200 dpi based on the horizontal value. Each
        /// boundary falls in the lower band: 225 gives 150, 450 gives 300, 900 gives 600, and 1000
        /// gives 1200.
        /// </summary>
        public static void SetResolution(Bitmap image)
        {
            try
            {
                if (image.HorizontalResolution <= 225)
                {
                    image.SetResolution(150, 150);
                }
                else if (image.HorizontalResolution >= 225 && image.HorizontalResolution <= 450)
                {
                    image.SetResolution(300, 300);
                }
                else if (image.HorizontalResolution >= 450 && image.HorizontalResolution <= 900)
                {
                    image.SetResolution(600, 600);
                }
                else if (image.HorizontalResolution >= 900)
                {
                    image.SetResolution(1200, 1200);
                }
                else
                {
                    // Reached only when no comparison holds, as for a NaN resolution.
                    image.SetResolution(150, 150);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the bitmap keeps its earlier
                // resolution.
                LoggerManager.Default.WriteException(ex, LogLevel.Error, typeof(IPLHelper));
            }
        }

        /// <summary>
        /// Copies the pixels through the BitmapData overload while the source is locked read-only.
        /// For indexed formats it then copies the palette entries, since a new bitmap starts with
        /// its own default palette.
        /// </summary>
        public static Bitmap Clone(Bitmap source)
        {
            BitmapData bitmapData = source.LockBits(
                new Rectangle(0, 0, source.Width, source.Height),
                ImageLockMode.ReadOnly, source.PixelFormat);

            Bitmap clone = Clone(bitmapData);
            source.UnlockBits(bitmapData);

            if (source.PixelFormat == PixelFormat.Format1bppIndexed
                || source.PixelFormat == PixelFormat.Format4bppIndexed
                || source.PixelFormat == PixelFormat.Format8bppIndexed
                || source.PixelFormat == PixelFormat.Indexed)
            {
                ColorPalette cpSource = source.Palette;
                ColorPalette cpDest = clone.Palette;
                int length = cpSource.Entries.Length;
                for (int i = 0; i < length; i++)
                {
                    cpDest.Entries[i] = cpSource.Entries[i];
                }
                clone.Palette = cpDest;
            }
            return clone;
        }

        /// <summary>
        /// Creates a bitmap with the source's size and format and copies height * Stride bytes from
        /// the source Scan0. This relies on a new bitmap of equal width and format having the same
        /// stride, and the caller must keep the source locked during the copy.
        /// </summary>
        public static Bitmap Clone(BitmapData sourceData)
        {
            int width = sourceData.Width;
            int height = sourceData.Height;
            Bitmap clone = new Bitmap(width, height, sourceData.PixelFormat);
            
            BitmapData cloneData = clone.LockBits(new Rectangle(0, 0, width, height),
                                            ImageLockMode.ReadWrite, clone.PixelFormat);
            Win32.memcpy(cloneData.Scan0, sourceData.Scan0, height * sourceData.Stride);
            clone.UnlockBits(cloneData);
            return clone;
        }

        /// <summary>
        /// Maps each bitmap currently locked by LockBitmapToTImage to its BitmapData;
        /// UnlockBitmapToTImage removes the entry. It is static, so every caller shares it.
        /// </summary>
        public static Dictionary<Bitmap, BitmapData> bitmapDic =
            new Dictionary<Bitmap, BitmapData>();
    }
}
