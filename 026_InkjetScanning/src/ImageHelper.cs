/*
 * Converts and inspects image files with System.Drawing. The conversion methods load the source,
 * copy or redraw it into a new bitmap, set its resolution and save it as BMP, JPEG or TIFF in the
 * source's folder, returning the new path; any exception is logged through LoggerManager and
 * turned into a null return, so callers test for null. ChangeTiffDpi saves through the TIFF codec
 * found by GetEncoder, then hands the new file to WriteTiffResolution, which patches resolution
 * tags in with entries built by TiffEntry. ReadBitmapHeader and ReadImageHeader fill a BitmapInfo
 * from BMP header bytes or from the decoded image; they return null for unrecognised content but
 * let file errors propagate.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Scanning
{
    public class ImageHelper
    {
        private const byte FirstByteInBmpHeader = 0x42;  // Value in Bmp Header 'B'
        private const byte SecondByteInBmpHeader = 0x4D; // Value in Bmp Header 'M'
        /// <summary>
        /// 54 bytes covers the 14-byte file header plus a 40-byte info header; every field
        /// ReadBitmapHeader reads ends by offset 46, inside this span.
        /// </summary>
        private const int Bmp_Header_Length = 54;        // We include the BMP file header size in our determination

        /// <summary>
        /// BMP headers store resolution in pixels per meter, and dividing by this ratio gives dots
        /// per inch: 11811 pixels per meter / 39.3700787 ≈ 300 dpi.
        /// </summary>
        private const double Meter_To_Inches_Ratio = 39.3700787; // image size is in meter, 1 inch = 1/39.37007 meter; so inch=dot/dpi=dot/39.37

        /// <summary> 
        /// copy a bmp file to a new file, set the desired dpi 
        /// </summary>
        public static string AdjustBmpResolution(string path, float dpi)
        {
            string pathStr = "";
            try
            {
                // Redraws the source into a new 24-bit RGB bitmap of the same pixel size, tags it
                // with dpi and saves it as BMP under a random name in the source's folder; only
                // the resolution metadata changes, so 2550 pixels at 300 dpi describe 8.5 inches.
                using (Bitmap bitmap = new Bitmap(path))
                {
                    using (Bitmap wideBitMap = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
                    {
                        Graphics wideGph = Graphics.FromImage(wideBitMap);
                        // Passing the target width and height draws pixel for pixel, rather than
                        // at a size derived from the source's resolution.
                        wideGph.DrawImage(bitmap, 0, 0, wideBitMap.Width, wideBitMap.Height);
                        wideBitMap.SetResolution(dpi, dpi);
                        // GetRandomFileName already yields a name with its own random extension,
                        // and the source's extension is appended after it; the content is BMP
                        // whatever that extension is.
                        string newFileName = Path.GetRandomFileName() + Path.GetExtension(path);
                        pathStr = Path.Combine(Directory.GetParent(path).FullName, newFileName);
                        wideBitMap.Save(pathStr, ImageFormat.Bmp);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogCategory.ScanService, typeof(ImageHelper));
                return null;
            }
            return pathStr;
        }

        /// <summary>
        /// convert any format image to bmp
        /// </summary>
        public static string ImageConvert2Bmp(string path)
        {
            // The comparison ignores case, so a.BMP is also returned as given, without checking
            // that its content is a bitmap.
            if (string.Equals(Path.GetExtension(path), ".bmp", StringComparison.OrdinalIgnoreCase))
            {
                LoggerManager.Default.WriteLog("It's unnecessary to convert a bmp to bmp.", (int)LogCategory.ScanService,
                    LogCategory.ScanDevice, typeof(ImageHelper));
                return path;
            }

            StringBuilder newPath = null;

            try
            {
                // Image.FromStream needs its stream open for the image's lifetime, so the
                // FileStream's using block encloses all work on sourceBitmap.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (Image sourceBitmap = Image.FromStream(fs, false, false))
                    {
                        // Create a new empty Bitmap
                        using (Bitmap wideBitMap = new Bitmap(sourceBitmap.Width, sourceBitmap.Height, PixelFormat.Format24bppRgb))
                        {
                            // Draw the image into a wider bitmap
                            Graphics wideGph = Graphics.FromImage(wideBitMap);
                            wideGph.DrawImage(sourceBitmap, 0, 0, wideBitMap.Width, wideBitMap.Height);
                            newPath = new StringBuilder(path);
                            // Every occurrence of the extension text in the path is replaced, e.g.
                            // scan.png becomes scan.bmp in the same folder. A path with no
                            // extension gives an empty string from GetExtension, which
                            // StringBuilder.Replace rejects with ArgumentException, so the method
                            // logs and returns null.
                            newPath.Replace(Path.GetExtension(path),".bmp");
                            wideBitMap.Save(newPath.ToString(),ImageFormat.Bmp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogCategory.ScanService, typeof(ImageHelper));                
                return null;
            }

            // newPath is set here, since any exception before or during the save returns from the
            // catch.
            return newPath.ToString();
        }


        public static string ImageConvert2Jpeg(string path)
        {
            StringBuilder newPath = null;

            try
            {
                using (Bitmap bitmap = new Bitmap(path))
                {
                    using (Bitmap wideBitMap = new Bitmap(bitmap))
                    {
                        // The copy's resolution is set from the source, rounded to whole dots per
                        // inch, e.g. 299.9994 becomes 300.
                        wideBitMap.SetResolution((float)Math.Round(bitmap.HorizontalResolution), (float)Math.Round(bitmap.VerticalResolution));
                        // If no codec matches, GetEncoder returns null and the Save call fails
                        // into the catch, which returns null.
                        ImageCodecInfo jgpEncoder = GetEncoder(ImageFormat.Jpeg);
                        System.Drawing.Imaging.Encoder encoder1 = System.Drawing.Imaging.Encoder.Quality;
                        System.Drawing.Imaging.Encoder encoder2 = System.Drawing.Imaging.Encoder.ColorDepth;
                        EncoderParameters myEncoderParameters = new EncoderParameters(2);
                        // The JPEG quality parameter runs from 0 to 100, so 100 asks for the least
                        // lossy output; the color depth parameter asks for 24 bits per pixel.
                        EncoderParameter myEncoderParameter1 = new EncoderParameter(encoder1, 100L);
                        EncoderParameter myEncoderParameter2 = new EncoderParameter(encoder2, 24L);
                        myEncoderParameters.Param[0] = myEncoderParameter1;
                        myEncoderParameters.Param[1] = myEncoderParameter2;
                        newPath = new StringBuilder(path);
                        // The result sits beside the source with its extension replaced by .jpg,
                        // e.g. scan.bmp gives scan.jpg; a source already ending in .jpg maps to
                        // its own path, which bitmap still holds open, so that save fails and null
                        // is returned.
                        newPath.Replace(Path.GetExtension(path), ".jpg");
                        wideBitMap.Save(newPath.ToString(), jgpEncoder, myEncoderParameters);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogCategory.ScanService, typeof(ImageHelper));
                return null;
            }

            return newPath.ToString();
        }

        public static string ImageConvert2Tiff(string path)
        {
            StringBuilder newPath = null;

            try
            {
                using (Bitmap bitmap = new Bitmap(path))
                {
                    using (Bitmap wideBitMap = new Bitmap(bitmap))
                    {
                        // Same rounded resolution as in ImageConvert2Jpeg; the two encoder
                        // parameters match those ChangeTiffDpi uses.
                        wideBitMap.SetResolution((float)Math.Round(bitmap.HorizontalResolution), (float)Math.Round(bitmap.VerticalResolution));
                        ImageCodecInfo jgpEncoder = GetEncoder(ImageFormat.Tiff);
                        System.Drawing.Imaging.Encoder encoder1 = System.Drawing.Imaging.Encoder.ColorDepth;
                        System.Drawing.Imaging.Encoder encoder2 = System.Drawing.Imaging.Encoder.Compression;
                        EncoderParameters myEncoderParameters = new EncoderParameters(2);
                        EncoderParameter myEncoderParameter1 = new EncoderParameter(encoder1, 24L);
                        EncoderParameter myEncoderParameter2 = new EncoderParameter(encoder2, 6L);
                        myEncoderParameters.Param[0] = myEncoderParameter1;
                        myEncoderParameters.Param[1] = myEncoderParameter2;
                        newPath = new StringBuilder(path);
                        // A .tif source maps to its own path, still held open by bitmap, so that
                        // save fails and null is returned.
                        newPath.Replace(Path.GetExtension(path), ".tif");
                        wideBitMap.Save(newPath.ToString(), jgpEncoder, myEncoderParameters);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogCategory.ScanService, typeof(ImageHelper));
                return null;
            }

            return newPath.ToString();
        }

        /// <summary>
        /// read common information of bitmap file
        /// </summary>
        public static BitmapInfo ReadBitmapHeader(string path)
        {
            // FileMode.Open without an access argument opens for reading and writing, so a
            // read-only or locked file throws here, and nothing in this method catches it.
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                byte[] bmpHeader = new byte[Bmp_Header_Length];
                BinaryReader reader = new BinaryReader(stream);
                // Read can return fewer than 54 bytes for a short file; the rest of the array
                // stays zero, so a tiny file starting with BM yields zero fields rather than an
                // error.
                reader.Read(bmpHeader, 0, Bmp_Header_Length);
                // Only the two signature bytes are checked; the offsets below assume the 40-byte
                // info header layout and a little-endian machine, since BitConverter uses machine
                // byte order.
                if (bmpHeader[0] == FirstByteInBmpHeader && bmpHeader[1] == SecondByteInBmpHeader)
                {
                    StringBuilder builder = new StringBuilder();
                    // Offset 2 holds the file size in bytes, shown in megabytes, e.g. 3,145,728
                    // bytes shows as 3 MB.
                    builder.Append("Size ->>" + BitConverter.ToInt32(bmpHeader, 2) / 1024.0 / 1024.0 + " MB");
                    builder.Append(Environment.NewLine);
                    builder.Append("Image data offset ->>" + BitConverter.ToInt32(bmpHeader, 10));
                    builder.Append(Environment.NewLine);
                    builder.Append("Width in pixels ->>" + BitConverter.ToInt32(bmpHeader, 18));
                    builder.Append(Environment.NewLine);
                    builder.Append("Height in pixels ->>" + BitConverter.ToInt32(bmpHeader, 22));
                    builder.Append(Environment.NewLine);
                    builder.Append("Image Data in bytes ->>" + BitConverter.ToInt32(bmpHeader, 34));
                    builder.Append(Environment.NewLine);
                    // Offsets 38 and 42 hold horizontal and vertical pixels per meter, converted
                    // to dpi with Meter_To_Inches_Ratio.
                    builder.Append("Xdpi->>" + BitConverter.ToInt32(bmpHeader, 38) / Meter_To_Inches_Ratio);
                    builder.Append(Environment.NewLine);
                    builder.Append("Ydpi->>" + BitConverter.ToInt32(bmpHeader, 42) / Meter_To_Inches_Ratio);
                    builder.Append(Environment.NewLine);
                    builder.Append("Bits per pixel->>" + BitConverter.ToInt16(bmpHeader, 28));
                    LoggerManager.Default.WriteLog(builder.ToString(), (int)LogCategory.ScanService,
                                                   LogCategory.ScanDevice, typeof(ImageHelper));
                    // The same fields are read again in constructor order: width, height, x dpi, y
                    // dpi, bits per pixel, file size, data offset, data length. A negative height,
                    // which BMP uses for top-down rows, is passed through unchanged.
                    return new BitmapInfo(BitConverter.ToInt32(bmpHeader, 18), BitConverter.ToInt32(bmpHeader, 22),
                                          BitConverter.ToInt32(bmpHeader, 38) / Meter_To_Inches_Ratio,
                                          BitConverter.ToInt32(bmpHeader, 42) / Meter_To_Inches_Ratio,
                                          BitConverter.ToInt16(bmpHeader, 28),
                                          BitConverter.ToInt32(bmpHeader, 2),
                                          BitConverter.ToInt32(bmpHeader, 10),
                                          BitConverter.ToInt32(bmpHeader, 34));
                }
                else
                {
                    // Any first two bytes other than BM are logged as an error and give null.
                    LoggerManager.Default.WriteLog(path + " is not a bmp file", (int)LogCategory.ScanService, LogCategory.Error, typeof(ImageHelper));
                    return null;
                }
            }
        }


        /// <summary>
        /// read common information of image file
        /// </summary>
        public static BitmapInfo ReadImageHeader(string path)
        {            
            // Opened read-only here, unlike in ReadBitmapHeader, and the stream stays open while
            // the image is read.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (Image image = Image.FromStream(stream, false, false))
                {
                    int width = image.Width;
                    int height = image.Height;
                    float xdpi = image.HorizontalResolution;
                    float ydpi = image.VerticalResolution;
                    // Only 24-bit RGB is accepted; a 32-bit ARGB or 8-bit indexed image is logged
                    // as critical and yields null.
                    int bpp = (image.PixelFormat == PixelFormat.Format24bppRgb) ? 24 : 0;
                    if (bpp == 0)
                    {
                        LoggerManager.Default.WriteLog("PixelFormat not supported!",(int) LogCategory.ScanService,
                                                       LogCategory.Critical, typeof (ImageHelper));
                        return null;
                    }
                    // Size, data offset and data length are 0 because they come from BMP header
                    // bytes that are not read here.
                    return new BitmapInfo(width, height, xdpi, ydpi, bpp, 0, 0, 0);
                }
            }
        }


        public static string ChangeTiffDpi(string path, int dpi)
        {
            // Redraws the source into a 24-bit RGB bitmap of the same pixel size, sets dpi, saves
            // it as TIFF under a random name in the source's folder, then patches its resolution
            // tags; the source file is not written to.
            string newFileName = null;
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (Image image = Image.FromStream(stream, false, false))
                    {
                        // Create a new empty Bitmap
                        using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                        {
                            // Draw the image into a wider bitmap
                            Graphics gph = Graphics.FromImage(bitmap);
                            gph.DrawImage(image, 0, 0, image.Width, image.Height);
                            LoggerManager.Default.WriteLog("Change dpi to -->>" + dpi, (int)LogCategory.ScanService,
                                                           LogCategory.ScanDevice, typeof(ImageHelper));
                            // SetResolution takes floats, so dpi 300 becomes 300.0 on both axes;
                            // WriteTiffResolution later writes the same integer into the file if
                            // the saved TIFF reads back without a resolution.
                            bitmap.SetResolution(dpi, dpi);
                            ImageCodecInfo jgpEncoder = GetEncoder(System.Drawing.Imaging.ImageFormat.Tiff);
                            System.Drawing.Imaging.Encoder encs1 = System.Drawing.Imaging.Encoder.ColorDepth;
                            System.Drawing.Imaging.Encoder encs2 = System.Drawing.Imaging.Encoder.Compression;
                            EncoderParameters myEncoderParameters = new EncoderParameters(2);
                            EncoderParameter myEncoderParameter1 = new EncoderParameter(encs1, 24L);
                            EncoderParameter myEncoderParameter2 = new EncoderParameter(encs2, 6L);
                            myEncoderParameters.Param[0] = myEncoderParameter1;
                            myEncoderParameters.Param[1] = myEncoderParameter2;

                            // The source's extension is reused, so a .png source yields a file
                            // ending in .png whose content is TIFF.
                            newFileName = Path.Combine(Path.GetDirectoryName(path),
                                                       Path.GetRandomFileName() + Path.
                                                                                      GetExtension(path));
                            LoggerManager.Default.WriteLog("Src Image-->>" + path, (int)LogCategory.ScanService,
                                                           LogCategory.Error, typeof(ImageHelper));
                            LoggerManager.Default.WriteLog("Save to File Name-->>" + newFileName,
                                                           (int)LogCategory.ScanService,
                                                           LogCategory.Error, typeof(ImageHelper));
                            bitmap.Save(newFileName, jgpEncoder, myEncoderParameters);
                        }
                        // Runs after the saving bitmap's using block has ended and reopens the new
                        // file by path; if it throws, the catch logs and returns null even though
                        // the TIFF was already written.
                        WriteTiffResolution(newFileName, dpi);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogCategory.ScanService, typeof(ImageHelper));
                return null;
            }

            return newFileName;
        }

        /// <summary>
        /// Mono's GDI+ writes TIFFs without resolution tags: when the file reads back without one,
        /// its first directory is rewritten at the end of the file with XResolution, YResolution
        /// and ResolutionUnit (inch) added. Little-endian files only, as GDI+ writes them here.
        /// </summary>
        private static void WriteTiffResolution(string path, int dpi)
        {
            // Image.FromFile keeps the file locked until disposed, so this check finishes before
            // the file is reopened for writing; a positive resolution means nothing is changed.
            using (Image image = Image.FromFile(path))
            {
                if (image.HorizontalResolution > 0)
                {
                    return;
                }
            }
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
            {
                BinaryReader reader = new BinaryReader(stream);
                // The file must start with II, the little-endian byte order mark, followed by 42;
                // anything else, including big-endian MM files, is left as is. The second read
                // runs only when the first matched.
                if (reader.ReadUInt16() != 0x4949 || reader.ReadUInt16() != 42)
                {
                    return;
                }
                // Bytes 4 to 7 hold the offset of the first image directory.
                uint ifd = reader.ReadUInt32();
                stream.Position = ifd;
                int count = reader.ReadUInt16();
                // Keyed by tag, so entries are written back in ascending tag order as TIFF
                // requires, and existing 282, 283 or 296 entries are replaced instead of
                // duplicated.
                System.Collections.Generic.SortedDictionary<ushort, byte[]> entries = new System.Collections.Generic.SortedDictionary<ushort, byte[]>();
                for (int i = 0; i < count; i++)
                {
                    byte[] entry = reader.ReadBytes(12);
                    entries[BitConverter.ToUInt16(entry, 0)] = entry;
                }
                // The link to the next directory is kept, so later pages stay reachable from the
                // rewritten directory.
                uint next = reader.ReadUInt32();

                // New data starts at an even offset because TIFF offsets must be word-aligned: a
                // 1001-byte file gets 1002, a 1000-byte file stays at 1000.
                long end = (stream.Length + 1) & ~1L;
                // TIFF offsets are 32 bits, so the cast assumes the file is under 4 GB.
                uint rational = (uint)end;
                // Both resolutions are RATIONAL entries with count 1 whose value field points at
                // the single 8-byte rational written at end.
                entries[282] = TiffEntry(282, 5, 1, rational);
                entries[283] = TiffEntry(283, 5, 1, rational);
                // ResolutionUnit is a SHORT stored in the entry itself; TiffEntry writes 2 as
                // bytes 02 00 00 00, which puts it in the first two bytes as a little-endian SHORT
                // requires.
                entries[296] = TiffEntry(296, 3, 1, 2);
                BinaryWriter writer = new BinaryWriter(stream);
                stream.Position = end;
                // The rational is numerator dpi over denominator 1, e.g. 300/1.
                writer.Write((uint)dpi);
                writer.Write(1u);
                // The new directory follows the 8-byte rational at end + 8, which is also even.
                uint newIfd = (uint)stream.Position;
                // The count includes the added tags, e.g. 14 original entries with no resolution
                // tags become 17.
                writer.Write((ushort)entries.Count);
                foreach (byte[] entry in entries.Values)
                {
                    writer.Write(entry);
                }
                writer.Write(next);
                // Pointing the header at the new directory makes readers skip the old one, which
                // stays in the file unreferenced.
                stream.Position = 4;
                writer.Write(newIfd);
                writer.Flush();
            }
        }

        /// <summary>
        /// Builds one 12-byte directory entry: tag at 0, type at 2, count at 4 and the value or
        /// offset at 8, in BitConverter's machine byte order, which matches II files on
        /// little-endian machines.
        /// </summary>
        private static byte[] TiffEntry(ushort tag, ushort type, uint count, uint value)
        {
            byte[] entry = new byte[12];
            BitConverter.GetBytes(tag).CopyTo(entry, 0);
            BitConverter.GetBytes(type).CopyTo(entry, 2);
            BitConverter.GetBytes(count).CopyTo(entry, 4);
            BitConverter.GetBytes(value).CopyTo(entry, 8);
            return entry;
        }

        #region private function

        /// <summary>
        /// retrieve an ImageCodecInfo object to save a Bitmap object
        /// </summary>
        private static ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            // Scans the codecs from GetImageDecoders for one whose FormatID equals the format's
            // Guid and returns the first match, or null when none matches.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Read-only result of the header readers, with every value fixed by the constructor.
    /// Resolutions are in dots per inch; Size, ImageDataOffset and ImgDataLength are 0 when built
    /// by ReadImageHeader.
    /// </summary>
    public class BitmapInfo
    {
        private int m_WidthInPixels;
        private int m_HeightInPixels;
        private double m_XDpi;
        private double m_YDpi;
        private int m_BitsPerPixel;
        private long m_Size;
        private long m_ImageDataOffset;
        private long m_ImgDataLength;

        public BitmapInfo(int width, int height, double xdpi, double ydpi, int bpp, long size, long imgDataOffset,
                          long imgDataLength)
        {
            this.m_WidthInPixels = width;
            this.m_HeightInPixels = height;
            this.m_XDpi = xdpi;
            this.m_YDpi = ydpi;
            this.m_BitsPerPixel = bpp;
            this.m_Size = size;
            this.m_ImageDataOffset = imgDataOffset;
            this.m_ImgDataLength = imgDataLength;
        }

        public int Width
        {
            get { return this.m_WidthInPixels; }
        }

        public int Height 
        {
            get { return this.m_HeightInPixels; }
        }

        public double HorizontalResolution
        {
            get { return this.m_XDpi; }
        }

        public double VerticalResolution
        {
            get { return this.m_YDpi; }
        }

        public int BitsPerPixel
        {
            get { return this.m_BitsPerPixel; }
        }

        public long Size
        {
            get { return this.m_Size; }
        }

        public long ImageDataOffset
        {
            get { return this.m_ImageDataOffset; }
        }

        public long ImgDataLength
        {
            get { return this.m_ImgDataLength; }
        }

        
    }
}
