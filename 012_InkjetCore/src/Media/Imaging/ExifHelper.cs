/*
 * Reads the date a photo was taken and its pixel dimensions. Date lookups go through a native EXIF
 * library by handle: OpenExif returns a handle, ReadStringProperty or ReadDateTimeProperty read a
 * tag from it, and CloseExif must release it, which GetDateTaken does in a finally block.
 * GetDateTaken falls back to the file's last write time when the file is not .jpg/.jpeg or no EXIF
 * date can be read. GetDimensions tries a hand-written JPEG header scan, then Image.FromFile, then
 * Image.FromStream over a Bitmap copy. It logs each failure and returns Size.Empty if all three
 * fail.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Media.Imaging
{
    using Image = System.Drawing.Image;

    public static class ExifHelper
    {
        // Extern method declaration
        [DllImport("ExifInfo.dll")]
        private static extern int OpenExifHandle(string fileName, bool readOnly, out int handle);

        /// <summary>
        /// Releases a handle obtained from OpenExifHandle; CloseExif treats any nonzero return as
        /// failure.
        /// </summary>
        [DllImport("ExifInfo.dll")]
        private static extern int CloseExifHandle(int handle);

        /// <summary>
        /// Copies a tag's text into the caller's StringBuilder, with infoBufLen set from the
        /// builder's capacity by ReadStringProperty; zero means success.
        /// </summary>
        [DllImport("ExifInfo.dll")]
        private static extern int GetExifInfoString(int handle, int tagLocation, 
                                                    int tagNumber, StringBuilder info, ref uint infoBufLen);

        /// <summary>
        /// Open exifHandle to get info.
        /// </summary>
        public static int OpenExif(string filePath)
        {
            // Validates before the native call, so bad paths surface as a managed
            // ArgumentException or FileNotFoundException rather than a native error code.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty.", "filePath");
            }

            if (!System.IO.File.Exists(filePath))
            {
                throw new FileNotFoundException("The target file does not exist.", filePath);
            }

            int exifHandle;
            // The handle is opened read-only, and any nonzero result is wrapped in a
            // Win32Exception carrying that code, so callers never receive a handle from a failed
            // open.
            int hr = OpenExifHandle(filePath, true, out exifHandle);
            if (hr != 0)
            {
                throw new Win32Exception(hr, "OpenExifHandle returns " + hr);
            }

            return exifHandle;
        }

        /// <summary>
        /// Each handle from OpenExif needs exactly one call here; a nonzero native result throws,
        /// which GetDateTaken catches and logs.
        /// </summary>
        public static void CloseExif(int handle)
        {
            int hr = CloseExifHandle(handle);
            if (hr != 0)
            {
                throw new Win32Exception(hr, "CloseExifHandle returns " + hr);
            }
        }
    
        /// <summary>
        /// Read particular exif info property which should be a dateTime property.
        /// </summary>
        /// <param name="handle">handle to selected picture</param>
        /// <exception cref="Win32Exception">When this method failed.</exception>
        public static DateTime ReadDateTimeProperty(int handle, int propertyId)
        {
            // Failures propagate: a native error throws Win32Exception, and text that is not a
            // space-separated date and time makes ParseExifDateString throw.
            string dateTaken = ReadStringProperty(handle, propertyId);
            DateTime dt = ParseExifDateString(dateTaken);
            return dt;
        }

        /// <summary>
        /// Read particular exif info property.
        /// </summary>
        /// <param name="handle">handle to selected picture</param>
        /// <exception cref="Win32Exception">When this method failed.</exception>
        public static string ReadStringProperty(int handle, int propertyId)
        {
            // A fixed 512-character buffer whose capacity is passed by reference as the length;
            // the updated length is not read back, so the result is whatever text the native call
            // wrote.
            StringBuilder info = new StringBuilder(512);
            uint buflen = (uint)info.Capacity;
            int hr = GetExifInfoString(handle, 1, propertyId, info, ref buflen);
            if (hr != 0)
            {
                throw new Win32Exception(hr, "GetExifInfoString returns " + hr);
            }
            return info.ToString();
        }

        /// <summary>
        /// Gets picture taken date. If get fail then returns File last write datetime.
        /// </summary>
        /// <param name="filePath">Full path contains file name</param>
        public static DateTime GetDateTaken(string filePath)
        {
            // DateTime.Now is returned only if EXIF gives no date and File.GetLastWriteTime
            // throws.
            DateTime dt = DateTime.Now;
            bool getDateTakenFromExif = false;

            // A null path makes IsJpeg throw, because this check sits outside any try block.
            if (IsJpeg(filePath))
            {
                // if picture is in format of .jpg then first method is to invoke exifinfo.
                int exifHandle = 0;
                try
                {
                    // Every exception on the EXIF path is swallowed by the empty catch, including
                    // a missing file, a native error or an unparsable date. getDateTakenFromExif
                    // then stays false, so the file time is used.
                    exifHandle = OpenExif(filePath);
                    //If exifHandle equals zero then there is no target exif.
                    if (exifHandle != 0)
                    {
                        dt = ReadDateTimeProperty(exifHandle, ExifProperty.DateTaken);
                        getDateTakenFromExif = true;
                    }
                }
                catch
                {
                }
                finally
                {
                    // exifHandle stays 0 when OpenExif threw, so close is attempted only for a
                    // handle that was opened; a close failure is logged and does not change the
                    // returned date.
                    if (exifHandle != 0)
                    {
                        try
                        {
                            CloseExif(exifHandle);
                        }
                        catch (Exception exc)
                        {
                            LoggerManager.Write(exc.ToString(), LogPriority.Low, LogCategory.Warning, typeof(ExifHelper));
                        }
                    }
                }

            }

            // Reached for non-JPEG files and for any JPEG whose EXIF date could not be read.
            if (!getDateTakenFromExif)
            {
                // Use try-catch to avoid error.        
                try
                {
                    // get LastWriteTime property
                    dt = File.GetLastWriteTime(filePath);
                }
                catch (Exception exc)
                {
                    LoggerManager.Write(exc.ToString(), LogPriority.Low, LogCategory.Warning, typeof(ExifHelper));
                }
            }

            return dt;
        }

        private static bool IsJpeg(string filePath)
        {
            // The lowercased extension is compared, so .JPG and .Jpeg also count; the file content
            // is not inspected.
            string extension = Path.GetExtension(filePath).ToLower();
            switch (extension)
            {
                case ".jpg":
                case ".jpeg":
                    return true;
            }
            return false;
        }

        public static Size GetDimensions(string filePath)
        {
            // Size.Empty (0 x 0) is the result when all three strategies fail.
            System.Drawing.Size size = Size.Empty;

            // use Image.FromFile
            bool result1 = true;
            try
            {
                int width = 0, height = 0;
                // The header scan runs first for JPEGs. If it finds no size it returns false and
                // control falls through to Image.FromFile. An exception from it skips
                // Image.FromFile and goes straight to the stream fallback.
                if (IsJpeg(filePath) && GetJpegDimension(filePath, out width, out height))
                {
                    size.Width = width;
                    size.Height = height;
                    return size;
                }
                using (Image i = Image.FromFile(filePath))
                {
                    Size oSizeTemp = i.Size;
                    // Both this path and the fallback below store the image height in Width and
                    // the width in Height.
                    size.Width  = oSizeTemp.Height;
                    size.Height = i.Size.Width;
                    return size;
                }
            }
            catch (Exception)
            {
                // result1 is cleared only here, so the second method runs only after an exception
                // in the first.
                result1 = false;
                LoggerManager.Write("GetDimensions method 1 fail...", LogPriority.Low, LogCategory.Warning, typeof(ExifHelper));
            }

            // backup using File.Open 
            if (!result1)
            {
                try
                {
                    // Opens with validateImageData false and copies into a new Bitmap, so files
                    // Image.FromFile rejected may still yield a size; the using blocks dispose all
                    // three objects.
                    using (FileStream fs = File.OpenRead(filePath))
                    using (Image i = Image.FromStream(fs, false, false))
                    using (Bitmap b = new Bitmap(i))
                    {
                        // Copies the source resolution onto the Bitmap; this does not change the
                        // pixel size read below.
                        b.SetResolution(i.HorizontalResolution, i.VerticalResolution);
                        size.Width = b.Height;
                        size.Height = b.Width;
                        return size;
                    }
                }
                catch (Exception)
                {
                    LoggerManager.Write("GetDimensions method 2 fail and picture resolution can not read out...", LogPriority.Low, LogCategory.Warning, typeof(ExifHelper));
                }
            }

            return size;
        }

        /// <summary>
        /// Walks JPEG segments from the start of the file. Each pass reads a marker byte pair,
        /// works out the segment's payload length, then either reads the size from it or skips its
        /// bytes. Returns true once a size is found and false at the end-of-image marker.
        /// </summary>
        private static bool GetJpegDimension(string fileName, out int width, out int height)
        {
            width = height = 0;

            bool found = false;
            bool eof = false;

            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);
            while (!found && !eof)
            {
                // read 0xFF and the type
                reader.ReadByte();
                byte type = reader.ReadByte();

                // get length
                int len = 0;
                switch (type)
                {
                    // start and end of the image
                    case 0xD8:
                    case 0xD9: len = 0; break;
                    // restart interval
                    case 0xDD: len = 2; break;
                    default:
                        {
                            int lenHi = reader.ReadByte();
                            int lenLo = reader.ReadByte();
                            // The stored length counts its own two bytes, so they are subtracted:
                            // lenHi 0x00 and lenLo 0x11 give 17 - 2 = 15 payload bytes.
                            len = (lenHi << 8 | lenLo) - 2; break;
                        }
                }

                // 217 is the same end-of-image marker as 0xD9 above; its length is 0, so the loop
                // ends after this pass.
                if (type == 217)  // EOF
                    eof = true;

                // read the data
                if (len > 0)
                {
                    // Payloads of other segments are read and discarded, which moves the reader to
                    // the next marker.
                    byte[] data = reader.ReadBytes(len);
                    if (type == 0xC0)
                    {
                        // Sizes are big-endian 16-bit values at payload offsets 1-2 and 3-4: bytes
                        // 0x01 and 0xE0 give 480.
                        width = (int)(data[1] << 8 | data[2]);
                        height = (int)(data[3] << 8 | data[4]);
                        found = true;
                    }
                }
            }

            // Reached only when the loop ends normally; a truncated file makes ReadByte throw
            // EndOfStreamException before this point.
            reader.Close();
            stream.Close();
            return found;
        }

        /// <summary>
        /// Splits on spaces and turns the date part's colons into dashes, so 'yyyy:MM:dd HH:mm:ss'
        /// becomes 'yyyy-MM-dd HH:mm:ss'. Parts after the second are ignored, and a string with no
        /// space throws IndexOutOfRangeException.
        /// </summary>
        private static DateTime ParseExifDateString(string dateString)
        {
            // to get Date-taken property.
            // Convert first.
            String[] datetimePair = dateString.Split(new char[] { ' ' });
            String datepart = datetimePair[0].Replace(':', '-');
            dateString = String.Format("{0} {1}", datepart, datetimePair[1]);

            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read, such as an all-zero date.
            DateTime exifTime = DateTime.Parse(dateString);

            return exifTime;
        }

    }

    /// <summary>
    /// ExifUtils
    /// </summary>
    public class ExifProperty
    {
        /// <summary>
        /// The date/time the picture was taken.        
        /// </summary>
        public const int DateTaken = 0x9003;

        /// <summary>
        /// The thumbnail data.
        /// </summary>
        public const int ThumbnailData = 0x501B;
    }
}
