using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using HighResolutionInterplate;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;
using Inkjet.HelperProcess;
using Inkjet.IO;
using Inkjet.Localization;
using Inkjet.Utilities;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.Destination.IO
{
    /// <summary>
    /// File names, formats and the writing of pictures for the destination actions.
    /// </summary>
    public static class FileOperator
    {
        // Maximum length of a full path (MAX_PATH without its terminating null).
        private const int MaxFullPathLength = 259;

        #region Names and formats

        /// <summary>
        /// The file extension of an image format, without the period.
        /// </summary>
        public static string GetExtension(ImageFormat format)
        {
            if (ImageFormat.Bmp.Equals(format)) return "bmp";
            if (ImageFormat.Png.Equals(format)) return "png";
            if (ImageFormat.Tiff.Equals(format)) return "tif";
            if (ImageFormat.Gif.Equals(format)) return "gif";
            return "jpg";
        }

        /// <summary>
        /// The file extension of an OCR output, without the period.
        /// </summary>
        public static string GetOCRFileExtension(OCRType ocrType)
        {
            switch (ocrType)
            {
                case OCRType.PDF: return "pdf";
                case OCRType.RTF: return "rtf";
                case OCRType.PlainText: return "txt";
                case OCRType.HTML: return "htm";
                default: return "jpg";
            }
        }

        /// <summary>
        /// A name in the folder of filePath that no file holds yet. One page of several gets its
        /// page number (index + 1) after the base name; a taken name gets the next free number.
        /// The extension of format replaces the one of filePath when format is given.
        /// </summary>
        public static string GetAvailableFileName(string filePath, ImageFormat format, bool multiplePages, int index)
        {
            string folder = Path.GetDirectoryName(filePath);
            string baseName = Path.GetFileNameWithoutExtension(filePath);
            string extension = format != null ? "." + GetExtension(format) : Path.GetExtension(filePath);

            int number = multiplePages ? index + 1 : 0;
            string candidate = number == 0 ? Path.Combine(folder, baseName + extension) : Path.Combine(folder, baseName + "_" + number + extension);
            while (File.Exists(candidate))
            {
                number++;
                candidate = Path.Combine(folder, baseName + "_" + number + extension);
            }
            return candidate;
        }

        /// <summary>
        /// Whether two paths name the same file.
        /// </summary>
        public static bool IsSameFilePath(string filePath1, string filePath2)
        {
            return Essentials.Package.FileOperator.IsSameFilePath(filePath1, filePath2);
        }

        /// <summary>
        /// The formats offered for saving: pictures as images; documents also as searchable PDF
        /// and RTF when the OCR engine is installed. defaultIndex is JPEG for pictures and the
        /// first entry for documents.
        /// </summary>
        public static IList<Item> SetupImageFormatItems(bool isPictureMode, out int defaultIndex)
        {
            List<ImageFormatItem> formats = new List<ImageFormatItem>();
            if (isPictureMode)
            {
                formats.Add(new ImageFormatItem("JPEG", ImageFormat.Jpeg));
                formats.Add(new ImageFormatItem("PNG", ImageFormat.Png));
                formats.Add(new ImageFormatItem("BMP", ImageFormat.Bmp));
                formats.Add(new ImageFormatItem("TIFF", ImageFormat.Tiff));
            }
            else
            {
                if (Installed.Ocr())
                {
                    formats.Add(new ImageFormatItem("PDF", ImageFormat.Jpeg, OCRType.PDF));
                    formats.Add(new ImageFormatItem("RTF", ImageFormat.Jpeg, OCRType.RTF));
                }
                formats.Add(new ImageFormatItem("JPEG", ImageFormat.Jpeg));
                formats.Add(new ImageFormatItem("TIFF", ImageFormat.Tiff));
            }
            defaultIndex = 0;

            List<Item> items = new List<Item>();
            foreach (ImageFormatItem format in formats)
            {
                items.Add(new Item { Value = format, FriendlyName = format.ToString() });
            }
            return items;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Throws when the folder is missing or read-only, the name is not a valid file name, or
        /// the full path with an extension of extLen characters is too long.
        /// </summary>
        public static bool ValidateSaveFilePathAndName(string folder, string fileName, int extLen)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                throw new ExceptionInvalidFolderPath();
            }
            if ((new DirectoryInfo(folder).Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                throw new ExceptionFolderIsReadonly();
            }
            if (string.IsNullOrEmpty(fileName) || fileName.Trim().Length == 0 || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ExceptionInvalidFileName();
            }
            if (folder.Length + 1 + fileName.Length + 1 + extLen > MaxFullPathLength)
            {
                throw new ExceptionFullPathTooLong();
            }
            return true;
        }

        /// <summary>
        /// The same checks for an output file (an extension of three characters).
        /// </summary>
        public static bool ValidateSaveFilePathAndName(string folder, string fileName, SaveToFilePurpose purpose)
        {
            return ValidateSaveFilePathAndName(folder, fileName, 3);
        }

        #endregion

        #region Saving

        /// <summary>
        /// Writes the picture (with its edits) to filePath in the given format, JPEG at the given
        /// quality. When a file with content holds filePath, the next free name for the page is
        /// used (an empty one, such as a fresh temporary file, is written over). Returns the path
        /// written.
        /// </summary>
        public static string SaveToFile(string filePath, Image image, ImageFormat format, bool forOcr,
            int compression, bool multiplePages, int pageNumber)
        {
            string target = File.Exists(filePath) && new FileInfo(filePath).Length > 0
                ? GetAvailableFileName(filePath, null, multiplePages, pageNumber - 1) : filePath;

            Bitmap bitmap = image.GetEditedBitmap();
            if (bitmap == null)
            {
                throw new FileNotFoundException(image.Path);
            }
            try
            {
                if (ImageFormat.Jpeg.Equals(format))
                {
                    ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(0, Math.Min(100, compression)));
                    bitmap.Save(target, codec, parameters);
                }
                else
                {
                    bitmap.Save(target, format);
                }
            }
            finally
            {
                if (bitmap != image.Bitmap)
                {
                    bitmap.Dispose();
                }
            }
            return target;
        }

        /// <summary>
        /// A raw scan at or above the high-resolution threshold is converted to the resolution
        /// asked for by Helper.exe (033's upscaling), reporting progress on progressPort; any other
        /// picture is saved as above.
        /// </summary>
        public static string SaveToFile(string filePath, Image image, ImageFormat format, bool forOcr,
            int compression, bool multiplePages, int pageNumber, int threshold, int resolution,
            int imageIndex, int imageCount, ushort progressPort, string eventNameContinueWork)
        {
            if (image.Resolution < threshold || !File.Exists(image.Path) || !image.Path.EndsWith("norderix", StringComparison.OrdinalIgnoreCase))
            {
                return SaveToFile(filePath, image, format, forOcr, compression, multiplePages, pageNumber);
            }

            string target = File.Exists(filePath) && new FileInfo(filePath).Length > 0
                ? GetAvailableFileName(filePath, null, multiplePages, pageNumber - 1) : filePath;
            HRInterplate.ImageFormatType type = ImageFormat.Bmp.Equals(format) ? HRInterplate.ImageFormatType.imgRAWBMP
                : ImageFormat.Png.Equals(format) ? HRInterplate.ImageFormatType.imgRAWPNG
                : ImageFormat.Tiff.Equals(format) ? HRInterplate.ImageFormatType.imgRAWTIF
                : HRInterplate.ImageFormatType.imgRAWJPG;

            string channelName = Guid.NewGuid().ToString();
            string remoteObjectName = Guid.NewGuid().ToString();
            string helperPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Inkjet.IO.Properties.Settings.Default.InterpolationProcess);
            Process helper = Process.Start(helperPath, channelName + " " + remoteObjectName + " " + Guid.NewGuid().ToString());
            SaveToFileAction.ChannelName = channelName;
            SaveToFileAction.RemoteObjectName = remoteObjectName;
            try
            {
                IAiOHelper remote = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + channelName + "/" + remoteObjectName);
                SendTo.WaitHelperStarted(null, remote);
                string cachePath = Path.GetTempFileName();
                int result = remote.Save(image.Path, cachePath, target, resolution, type, compression,
                    imageCount, imageIndex, progressPort, eventNameContinueWork);
                File.Delete(cachePath);
                LoggerManager.Write("High-resolution save returned " + result, 3, LogCategory.General, typeof(FileOperator));
                if (result != 0)
                {
                    throw new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgSaveToFileFailed, Inkjet.Diagnostics.ErrorCode.SaveToFileFailed);
                }
            }
            finally
            {
                SaveToFileAction.ChannelName = null;
                SaveToFileAction.RemoteObjectName = null;
                if (!helper.HasExited)
                {
                    helper.Kill();
                    helper.WaitForExit(5000);
                }
            }
            return target;
        }

        #endregion
    }
}
