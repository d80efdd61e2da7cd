using System;
using System.Drawing;
using System.IO;

namespace Inkjet.Core.Media.Imaging
{
    using Image = System.Drawing.Image;

    public class ExifConvert
    {
        public static DateTime ToDateTime(string exifDateTime)
        {
            if (exifDateTime == null)
                return DateTime.MinValue;

            // Only the exact 19-character form is parsed; null and any other length give
            // DateTime.MinValue. The space at index 10 is dropped, date colons become dashes, and
            // "T" joins the two parts. Text of the right length that does not parse also gives
            // MinValue.
            if (exifDateTime.Length == 19)//yyyy:MM:dd HH:mm:ss
            {
                string datePart = exifDateTime.Substring(0, 10);
                string timePart = exifDateTime.Substring(11, 8);

                datePart = datePart.Replace(":", "-");
                DateTime dt = DateTime.MinValue;
                try
                {
                    dt = DateTime.Parse(datePart + "T" + timePart);
                }
                catch (Exception)
                {
                    //just to avoid any exception.
                    //it's a invalid format
                    //invalid forman sample: 0000:00:0 0:00:00 (val char[])
                }
                return dt;
            }

            return DateTime.MinValue;  //invalid format
        }

        public static string ToExifDateTime(DateTime dt)
        {
            // In a custom format, ':' is the culture's time separator, so the output matches the
            // EXIF form only where that separator is a colon.
            string date = dt.ToString("yyyy:MM:dd HH:mm:ss");
            return date;
        }

        public static Image ToThumbnail(string base64string)
        {
            // The stream is left open, since Image.FromStream needs it for the image's lifetime.
            // Invalid base64 throws FormatException.
            Stream MStream = new MemoryStream(Convert.FromBase64String(base64string));
            Image myImage = Image.FromStream(MStream);
            return myImage;
        }

        public static string ToBase64(Image image)
        {
            MemoryStream MStream = new MemoryStream();

            // convert th thumbnail to a memory stream
            image.Save(MStream, System.Drawing.Imaging.ImageFormat.Jpeg);

            // convert the memorystream to a byte array and then return it in
            // Base 64 string format
            return Convert.ToBase64String(MStream.ToArray());
        }
    }
}
