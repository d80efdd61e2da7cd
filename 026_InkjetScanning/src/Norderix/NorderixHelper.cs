/*
 * Rewrites scanned pixel data in place inside a memory-mapped file, turning three-byte pixels into
 * grey or pure black and white depending on the scan type. It also appends the XML image header
 * and an 8-byte start offset to a file of raw pixel rows. One conversion entry point maps the
 * whole file, and the other maps granularity-aligned strips of rows. Both pass a pointer and a row
 * count to the same per-pixel routines, and unmap each view in a finally block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Scanning.Norderix
{
    public class NorderixHelper
    {
        /// <summary>
        /// Scan types other than Gray and ColorDetails leave the pixels unchanged but still return
        /// true. A false result means an exception was logged.
        /// </summary>
        public static bool ConvertNorderixImage(ImageInformation imageInformation, MemoryMap memoryMap,
                                           ScanJobSettings scanSettings)
        {
            IntPtr memory = IntPtr.Zero;
            bool success;

            try
            {
                memory = memoryMap.MapViewEntireFile();
                var bitmapBegin = new IntPtr(memory.ToInt64());

                if (scanSettings.ScanType == ScanType.Gray)
                {
                    ConvertToGrayScale(bitmapBegin, imageInformation.Width, imageInformation.Height,
                                       imageInformation.Stride);
                }
                else if (scanSettings.ScanType == ScanType.ColorDetails)
                {
                    ConvertToBlackAndWhite(bitmapBegin, imageInformation.Width, imageInformation.Height,
                                           imageInformation.Stride);
                }

                success = true;
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, (int)LogLevel.Normal, typeof(NorderixHelper));
                success = false;
            }
            finally
            {
                // The zero check covers a failure inside MapViewEntireFile itself, when there is
                // no view to unmap.
                if (memory != IntPtr.Zero)
                {
                    memoryMap.UnmapView(memory);
                }
            }

            return success;
        }

        /// <summary>
        /// Converts in strips. After a failure it restarts from row 0 with one more strip, so rows
        /// already converted are converted again; a failure with one-row strips ends the method.
        /// An image with Height 0 does nothing.
        /// </summary>
        public static void ConvertNorderixImageInPiece(ImageInformation imageInformation,
                                                  MemoryMap memoryMap,
                                                  ScanJobSettings scanSettings)
        {
            int parsedRowCount = 0;
            int splitCount = 1;
            while (parsedRowCount < imageInformation.Height)
            {
                // Adding 0.9 before truncating usually rounds the strip height up so the strips
                // cover the image. For example, Height 1000 with 3 strips gives 334, 334 and 332
                // rows, with the last strip clamped by the Math.Min below.
                int stripeHeight = (int)(imageInformation.Height / (double)splitCount + 0.9);
                for (int i = 0; i < splitCount; i++)
                {
                    int rows = Math.Min(imageInformation.Height - parsedRowCount, stripeHeight);

                    uint offset = (uint)(parsedRowCount * imageInformation.Stride);
                    uint count = (uint)(rows * imageInformation.Stride);

                    // View offsets must be a multiple of the allocation granularity, so the offset
                    // is rounded down and the count is grown by the same amount. With a
                    // granularity of 65536 and an offset of 100000, the view starts at 65536 and
                    // the pixels begin 34464 bytes into it.
                    uint innerOffset = offset % MemoryMap.AllocationGranularity;

                    offset -= innerOffset;
                    count += innerOffset;

                    IntPtr memory = IntPtr.Zero;

                    try
                    {
                        memory = memoryMap.MapViewPartOfFile(offset, count);
                        var bitmapBegin = new IntPtr(memory.ToInt64() + innerOffset);

                        if (scanSettings.ScanType == ScanType.Gray)
                        {
                            ConvertToGrayScale(bitmapBegin, imageInformation.Width, rows,
                                               imageInformation.Stride);
                        }
                        else if (scanSettings.ScanType == ScanType.ColorDetails)
                        {
                            ConvertToBlackAndWhite(bitmapBegin, imageInformation.Width, rows,
                                                   imageInformation.Stride);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerManager.Write(e, (int)LogLevel.Normal, typeof(NorderixHelper));
                        if (stripeHeight <= 1)
                        {
                            return;
                        }
                        parsedRowCount = 0;
                        break;
                    }
                    finally
                    {
                        if (memory != IntPtr.Zero)
                        {
                            memoryMap.UnmapView(memory);
                        }
                    }

                    parsedRowCount += rows;
                }
                // This runs after both a completed pass and a failed one, so each retry uses a
                // smaller strip height.
                splitCount++;
            }
        }

        public static unsafe void AppendImageInformation(string path, ImageInformation imageInformation)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new ArgumentException(string.Format("Invalid path : {0}", path), "path");
            }

            if (imageInformation == null)
            {
                throw new ArgumentNullException("imageInformation");
            }

            var fileStream = new FileStream(path, FileMode.Open);
            fileStream.Seek(0, SeekOrigin.End);
            long end = fileStream.Length;
            // At this point the file must hold only pixel rows, because its whole length divided
            // by Height becomes the stride. For example, 3,000,000 bytes over 1000 rows gives
            // 3000. A Height of 0 throws DivideByZeroException.
            imageInformation.Stride = (int)end / imageInformation.Height;


            var serializer = new XmlSerializer(typeof(ImageInformation));
            serializer.Serialize(fileStream, imageInformation);

            // The length before appending, which is where the XML begins, becomes the file's last
            // 8 bytes in the machine's byte order. LoadImageInformation in NorderixImageFile reads
            // this trailer to find the header.
            var bytes = new byte[8];
            var ptrBytes = new IntPtr(&end);

            Marshal.Copy(ptrBytes, bytes, 0, 8);

            fileStream.Write(bytes, 0, 8);
            fileStream.Flush();
            fileStream.Close();
        }

        /// <summary>
        /// Reads and writes through the same address, so each pixel is overwritten right after it
        /// is read. Rows start Stride bytes apart, so row padding is never touched, and every pixel
        /// is taken as three bytes.
        /// </summary>
        private static unsafe void ConvertToBlackAndWhite(IntPtr bitmapScan0, int width, int height, int stride)
        {
            if (bitmapScan0 == IntPtr.Zero)
                return;

            var startPtr = (byte*)bitmapScan0.ToPointer();

            for (int y = 0; y < height; ++y)
            {
                byte* lineBegin = startPtr + (stride * y);
                byte* afterConvertLineBegin = lineBegin;

                for (int x = 0; x < width; ++x)
                {
                    // The first, second and third bytes are weighted by 0.0721, 0.7154 and 0.2125,
                    // which sum to 1, so the result stays within 0 to 255. For example, a pixel of
                    // 0, 255, 0 gives 182, which is above 127 and so becomes 255.
                    int grayScale = (byte)(*lineBegin * 0.0721 + *(lineBegin + 1) * 0.7154 +
                                           *(lineBegin + 2) * 0.2125);

                    byte bwgray = (byte)(grayScale > 127 ? 255 : 0);

                    *afterConvertLineBegin = bwgray;
                    *(afterConvertLineBegin + 1) = bwgray;
                    *(afterConvertLineBegin + 2) = bwgray;

                    lineBegin = lineBegin + 3;
                    afterConvertLineBegin += 3;
                }
            }
        }

        /// <summary>
        /// Uses the same traversal and weights as ConvertToBlackAndWhite, but writes the grey level
        /// itself to all three bytes instead of thresholding it.
        /// </summary>
        private static unsafe void ConvertToGrayScale(IntPtr bitmapScan0, int width, int height, int stride)
        {
            if (bitmapScan0 == IntPtr.Zero)
                return;

            var startPtr = (byte*)bitmapScan0.ToPointer();

            for (int y = 0; y < height; ++y)
            {
                byte* lineBegin = startPtr + (stride * y);
                byte* afterConvertLineBegin = lineBegin;

                for (int x = 0; x < width; ++x)
                {
                    int grayScale = (byte)(*lineBegin * 0.0721 + *(lineBegin + 1) * 0.7154 +
                                           *(lineBegin + 2) * 0.2125);
                    byte grayScaleAdjuested = (byte)Math.Min(255, grayScale);

                    *afterConvertLineBegin = grayScaleAdjuested;
                    *(afterConvertLineBegin + 1) = grayScaleAdjuested;
                    *(afterConvertLineBegin + 2) = grayScaleAdjuested;
                    lineBegin = lineBegin + 3;
                    afterConvertLineBegin += 3;
                }
            }
        }
    }
}
