using System;
using System.Collections;
using System.IO;
using Inkjet.Destination.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Diagnostics;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;
using System.Collections.Generic;
using Image = Inkjet.Core.Media.Image;

namespace AiOHostService.SendTo
{
    /// <summary>
    /// Save image files to file system
    /// </summary>
    public class SaveToFileAction : AbstractDestinationAction
    {
        /// <summary>
        /// 259 characters: the classic 260-character MAX_PATH limit less the terminating null.
        /// </summary>
        private const uint MaxFullPathLength = 259;

        [DllImport( "ExifInfo.dll" )]
        private static extern int OpenExifHandle(string fileName, bool readOnly, out int handle);
        [DllImport("ExifInfo.dll")]
        private static extern int CloseExifHandle(int handle);
        [DllImport("ExifInfo.dll")]
        private static extern int AddExifInfoString(int handle,int tagLocation,int tagNumber,string info);
        [DllImport("ExifInfo.dll")]
        private static extern int AddExifInfoRational(int handle,int tagLocation,int tagNumber,float info);
        [DllImport("ExifInfo.dll")]
        private static extern int GetExifInfoString(int handle, int tagLocation, int tagNumber, System.Text.StringBuilder info, ref uint infoBufLen);
        [DllImport("ExifInfo.dll")]
        private static extern int AddJfifInfo(int handle, ushort xDensity, ushort yDensity, ushort thumbnailWidth, ushort thumbnailHeight);
        [DllImport("ExifInfo.dll")]
        private static extern int AddThumbnail(int handle, ushort width, ushort height, byte numChannels, byte precision, IntPtr pData, uint dataLen, bool compress);
        [DllImport("ExifInfo.dll")]
        private static extern int WriteInfo(int handle);

        public string Folder
        {
            set;
            get;
        }

        public string FileName
        {
            set;
            get;
        }

        public ImageFormat ImageFormat
        {
            set;
            get;
        }

        public OCRType OCRType
        {
            set;
            get;
        }

        public bool CombineMultiplePages
        {
            set;
            get;
        }

        public int Compression
        {
            set;
            get;
        }

        public int Resolution
        {
            set;
            get;
        }

        public Bitmap DocumentGraphic
        {
            set;
            get;
        }

        #region <Implement of abstract class has equal method>
        /// <summary>
        /// This overload takes List and is not an override, so Execute, which calls through IList,
        /// never reaches it, and the folder and name validation does not run there.
        /// </summary>
        protected virtual void PrepareExecute(List<Image> images)
        {
            base.PrepareExecute(images);
            FileOperator.ValidateSaveFilePathAndName(Folder, FileName, 3);
        }

        protected override void ExecuteIntenal(IList<Image> images)
        {
            // With OCR, pages are first saved as temporary JPEGs and then converted; without it
            // they are saved straight to the destination.
            bool isToOCR = (OCRType != OCRType.NoOCR);
            //Saving to temp files if use OCR function
            ArrayList kdfFiles = new ArrayList();

            GetImageBitmapException exception = new GetImageBitmapException();

            for (int i = 0; i < images.Count; i++)
            {
                images[i].Sent = false;

                string fileName = Folder + "\\" + FileName + "." + FileOperator.GetExtension(ImageFormat);

                // With several pages, the page index is passed so that each page gets its own
                // available name.
                string newFileName = FileOperator.GetAvailableFileName(fileName, ImageFormat,
                                                             (images.Count > 1), i);
                if (newFileName.Length > MaxFullPathLength)
                {
                    throw new ExceptionFullPathTooLong();
                }

                string sentImageFile;
                // GetTempFileName creates a zero-byte file on every pass, including the non-OCR
                // path where it is not used or registered for deletion.
                string tempFileName = Path.GetTempFileName();
                try
                {
                    if (isToOCR)
                    {
                        // Inside this branch isToOCR is always true, so the target is always the
                        // temp file, and the format is forced to JPEG for the OCR engine.
                        sentImageFile = FileOperator.SaveToFile(isToOCR ? tempFileName : newFileName,
                                images[i], ImageFormat.Jpeg, !(OCRType == OCRType.NoOCR),
                                Compression, (images.Count > 1), i + 1);
                    }
                    else
                    {
                        sentImageFile = FileOperator.SaveToFile(isToOCR ? tempFileName : newFileName,
                                images[i], ImageFormat, !(OCRType == OCRType.NoOCR),
                                Compression, (images.Count > 1), i + 1);
                    }

                    #region <Generate Jpeg with exif with openexif.dll>
                    // EXIF is added only when the chosen format is JPEG; in OCR mode the temp file
                    // is also JPEG, but then this test uses the destination format.
                    if (ImageFormat == ImageFormat.Jpeg)
                    {
                        bool isNewScanedFile = false;
                        // Source files ending in "norderix" are fresh scans, and get new EXIF dates
                        // instead of dates copied from a source JPEG.
                        if (!string.IsNullOrEmpty(images[i].FullName) &&
                                              images[i].FullName.ToLower().EndsWith("norderix"))
                        {
                            isNewScanedFile = true;
                        }
                        Bitmap workingBitmap = images[i].GetEditedBitmap();
                        try
                        {
                            if (workingBitmap != null)
                            {
                                AddExifInfoToJpegWithOpenExif(images[i].GetThumbnail(), sentImageFile,
                                    (int)workingBitmap.HorizontalResolution, (int)workingBitmap.VerticalResolution,
                                    images[i].DateTaken, images[i].FullName, isNewScanedFile);
                            }
                        }
                        finally
                        {
                            // The edited bitmap is released only if one was returned.
                            if (workingBitmap != null)
                            {
                                images[i].ReleaseEditedBitmap();
                            }
                        }

                    }
                    #endregion
                }
                catch (GetImageBitmapException ex)
                {
                    // A page that fails to render is recorded and skipped, so the other pages are
                    // still saved; all failures are thrown together after the loop.
                    exception.Compose(ex);
                    continue;
                }

                if (isToOCR)// Record temp files for OCR
                {
                    kdfFiles.Add(sentImageFile);
                    RegisterTempFile(sentImageFile);
                }
                else// Saved directly
                {
                    // SaveToFile may return a path other than the one asked for; the result is
                    // then copied to the target name.
                    if (sentImageFile != newFileName)
                    {
                        File.Copy(sentImageFile, newFileName);
                    }
                    images[i].Sent = true;
                }
            }

            // Thrown before OCR starts, so one failed page prevents any OCR output, even though
            // the other pages' temp files exist.
            if (exception.FailedImages.Count > 0)
            {
                throw exception;
            }

            if (isToOCR)
            {
                string ofdFile = Folder + "\\" + FileName + "." + FileOperator.GetOCRFileExtension(OCRType);
                string availableOcrFileName = ofdFile;
                // Combined mode writes one OCR document for all pages; otherwise each page gets
                // its own document, with an index-suffixed name.
                if (CombineMultiplePages)
                {
                    if (File.Exists(ofdFile))
                    {
                        availableOcrFileName = FileOperator.GetAvailableFileName(ofdFile, null, false, 0);
                        if (availableOcrFileName.Length > MaxFullPathLength)
                        {
                            throw new ExceptionFullPathTooLong();
                        }
                    }

                    if (!string.IsNullOrEmpty(availableOcrFileName))
                    {
                        string tempFileName = Path.GetTempFileName();
                        // OCR output goes to a temp file first and is then copied; File.Copy
                        // throws if the target already exists.
                        SendTo.SendToOCR(kdfFiles, tempFileName, OCRType);
                        File.Copy(tempFileName, availableOcrFileName);

                        foreach (Image img in images)
                        {
                            img.Sent = true;
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < images.Count; i++)
                    {
                        availableOcrFileName = FileOperator.GetAvailableFileName(ofdFile, null,
                                                                 (images.Count > 1), i);
                        if (availableOcrFileName.Length > MaxFullPathLength)
                        {
                            throw new ExceptionFullPathTooLong();
                        }

                        ArrayList tempStringContainer =
                                            new ArrayList(1);

                        // kdfFiles[i] lines up with images[i] only because any failed page has
                        // already caused a throw above.
                        tempStringContainer.Add(kdfFiles[i]);
                        if (!string.IsNullOrEmpty(availableOcrFileName))
                        {
                            string tempFileName = Path.GetTempFileName();
                            SendTo.SendToOCR(tempStringContainer, tempFileName, OCRType);
                            File.Copy(tempFileName, availableOcrFileName);
                            images[i].Sent = true;
                        }
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Prepare thumbnail data
        /// </summary>
        /// <param name="thumbnail"></param>
        /// <param name="numChannels"></param>
        /// <returns></returns>
        private byte[] PrepareThumbnailImageData(Bitmap thumbnail, out byte numChannels)
        {
            byte[] pThumbnailData = null;
            numChannels = 0;

            switch (thumbnail.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:

                    // Alpha formats are reduced to 3 RGB channels as well; alpha is dropped.
                    numChannels = 3;

                    pThumbnailData = new byte[thumbnail.Width * thumbnail.Height * numChannels];

                    // Pixels are packed row by row as R,G,B, e.g. a 2×1 image gives R0 G0 B0 R1 G1
                    // B1 (6 bytes). GetPixel is slow but the thumbnail is at most 160×120.
                    for (int i = 0, max = thumbnail.Width * thumbnail.Height; i < max; i++)
                    {
                        int x = i % thumbnail.Width;
                        int y = i / thumbnail.Width;
                        Color pixel = thumbnail.GetPixel(x, y);

                        pThumbnailData[i * 3] = pixel.R;
                        pThumbnailData[i * 3 + 1] = pixel.G;
                        pThumbnailData[i * 3 + 2] = pixel.B;
                    }
                    break;

                default:
                    // Other pixel formats (indexed, grayscale, 16-bit) return null, and the caller
                    // then adds no thumbnail.
                    return null;
            }

            return pThumbnailData;
        }

        /// <summary>
        /// Get thumbnail for exif file, the max width should be less than 120, the max height should be less than 160.
        /// </summary>
        /// <param name="thumbnail"></param>
        /// <returns></returns>
        private Bitmap GetThumbnailForExif(Bitmap thumbnail)
        {
            // A zero dimension would divide by zero in the scaling below, so such a bitmap is
            // returned as is.
            if (thumbnail.Width == 0 || thumbnail.Height == 0)
            {
                return thumbnail;
            }

            bool isVertical = thumbnail.Width < thumbnail.Height;
            // Portrait thumbnails must fit in 120×160 and landscape ones in 160×120; a square
            // counts as landscape.
            if ((isVertical && thumbnail.Width <= 120 && thumbnail.Height <= 160) || (!isVertical && thumbnail.Width <= 160 && thumbnail.Height <= 120))
            {
                return thumbnail;
            }

            int desireWidth, desireHeight;
            PixelFormat pxFormat = thumbnail.PixelFormat;
            if (isVertical)
            {
                // Scale so that one side hits its limit. E.g. 600×1000 portrait: width at height
                // 160 is 96 ≤ 120, giving 96×160.
                int preferredWidth = (int)(thumbnail.Width * (160f / thumbnail.Height));
                int preferredHeight = (int)(thumbnail.Height * (120f / thumbnail.Width));
                if (preferredWidth > 120)
                {
                    desireWidth = 120;
                    desireHeight = preferredHeight;
                }
                else
                {
                    desireWidth = preferredWidth;
                    desireHeight = 160;
                }
            }
            else
            {
                // E.g. 1000×400 landscape: width at height 120 is 300 > 160, so the width is
                // capped and the height is 400·160/1000 = 64, giving 160×64.
                int preferredWidth = (int)(thumbnail.Width * (120f / thumbnail.Height));
                int preferredHeight = (int)(thumbnail.Height * (160f / thumbnail.Width));

                if (preferredWidth > 160)
                {
                    desireWidth = 160;
                    desireHeight = preferredHeight;
                }
                else
                {
                    desireWidth = preferredWidth;
                    desireHeight = 120;
                }
            }

            // The new bitmap keeps the source pixel format; Graphics.FromImage throws for indexed
            // formats.
            Bitmap ret = new Bitmap(desireWidth, desireHeight, pxFormat);

            using (Graphics g = Graphics.FromImage(ret))
            {
                g.DrawImage(thumbnail, new RectangleF(0, 0, desireWidth, desireHeight), new RectangleF(0, 0, thumbnail.Width, thumbnail.Height),
                     GraphicsUnit.Pixel);
            }

            return ret;
        }

        /// <summary>
        /// Get company name
        /// </summary>
        /// <returns></returns>
        private string GetCompanyName()
        {
            System.Reflection.Assembly oAssembly;
            oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (Attribute.IsDefined(oAssembly, typeof(System.Reflection.AssemblyCompanyAttribute)))
            {
                System.Reflection.AssemblyCompanyAttribute oCompanyAttrib;
                oCompanyAttrib =
                    (System.Reflection.AssemblyCompanyAttribute)Attribute.GetCustomAttribute
                            (oAssembly, typeof(System.Reflection.AssemblyCompanyAttribute));
                return oCompanyAttrib.Company;
            }
            return null;
        }

        /// <summary>
        /// Get Prssget namae
        /// </summary>
        /// <returns></returns>
        private string GetProductName()
        {
            System.Reflection.Assembly oAssembly;
            oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (Attribute.IsDefined(oAssembly, typeof(System.Reflection.AssemblyProductAttribute)))
            {
                System.Reflection.AssemblyProductAttribute oProductAttrib;
                oProductAttrib =
                    (System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute
                            (oAssembly, typeof(System.Reflection.AssemblyProductAttribute));
                return oProductAttrib.Product;
            }
            return null;
        }
        /// <summary>
        /// Add exif information to jpeg file
        /// </summary>
        /// <param name="thumbnail"></param>
        /// <param name="fullPath"></param>
        /// <param name="xResolution"></param>
        /// <param name="yResolution"></param>
        /// <param name="dateTimeOriginal"></param>
        /// <param name="originalPath"></param>
        /// <param name="isNewScanedFile"></param>
        private void AddExifInfoToJpegWithOpenExif(Bitmap thumbnail, string fullPath, int xResolution,
            int yResolution, DateTime dateTimeOriginal, string originalPath, bool isNewScanedFile)
        {
            // Only existing files ending in lowercase ".jpg" or ".jpeg" are processed; the OCR
            // temp files (.tmp) are skipped here.
            if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath) ||
                  !(fullPath.EndsWith(".jpg") | fullPath.EndsWith(".jpeg")))
            {
                return;
            }

            try
            {
                #region <Get certain tags' data from original image>
                int retVal, hExif;
                // Buffers of 1024 characters for EXIF date strings; the capacity is passed as the
                // buffer length.
                StringBuilder oldDataTimeOri = new StringBuilder(1024);
                StringBuilder oldDataTimeDigi = new StringBuilder(1024);
                if (!string.IsNullOrEmpty(originalPath))
                {
                    if (originalPath.ToLower().EndsWith("jpg") ||
                         originalPath.ToLower().EndsWith("jpeg"))
                    {
                        hExif = 0;
                        try
                        {
                            // Tag 0x9003 is DateTimeOriginal and 0x9004 is DateTimeDigitized, both
                            // in the EXIF sub-IFD (location 1). They are read so that a copied
                            // JPEG keeps its dates.
                            retVal = OpenExifHandle(originalPath, true, out hExif);
                            if (retVal != 0)
                            {
                                LoggerManager.Default.WriteLog(string.
                                     Concat("OpenExifHandle failed(", retVal, ")"), 3, LogCategory.Error, this);
                            }
                            else
                            {
                                uint capacity;
                                capacity = (uint)(oldDataTimeOri.Capacity);
                                GetExifInfoString(hExif, 1, 0x9003, oldDataTimeOri, ref capacity);
                                capacity = (uint)(oldDataTimeDigi.Capacity);
                                GetExifInfoString(hExif, 1, 0x9004, oldDataTimeDigi, ref capacity);
                            }
                        }
                        finally
                        {
                            if (hExif != 0)
                            {
                                CloseExifHandle(hExif);
                            }
                        }
                    }
                }
                #endregion

                #region <Bitmap tags' process>
                int hFile;
                retVal = OpenExifHandle(fullPath, false, out hFile);
                if (retVal != 0)
                {
                    LoggerManager.Default.WriteLog(string.
                        Concat("OpenExifHandle failed(", retVal, ")"), 3, LogCategory.Error, this);
                    // When the handle cannot be opened, the file is left without EXIF and no error
                    // reaches the caller.
                    return;
                }

                //Create the thumbail for exif
                Bitmap thumbnailBitmap = GetThumbnailForExif(thumbnail);
                // Casting to ushort wraps values above 65535; thumbnail sizes are at most 160.
                AddJfifInfo(hFile, (ushort)xResolution,
                                   (ushort)yResolution,
                                   (ushort)thumbnailBitmap.Width,
                                   (ushort)thumbnailBitmap.Height);

                byte channels;
                byte[] thumbnailData =
                    PrepareThumbnailImageData(thumbnailBitmap, out channels);

                if (thumbnailData != null)
                {
                    //Pin the managed memory
                    IntPtr pThumbnailData = Marshal.AllocHGlobal(thumbnailData.Length);
                    try
                    {
                        Marshal.Copy(thumbnailData, 0, pThumbnailData, thumbnailData.Length);
                        AddThumbnail(hFile, (ushort)thumbnailBitmap.Width,
                                            (ushort)thumbnailBitmap.Height,
                                            channels,
                                            8,
                                            pThumbnailData,
                                            (uint)thumbnailData.Length,
                                            true);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pThumbnailData);
                    }
                }

                if (isNewScanedFile)
                {
                    AddExifInfoString(hFile, 1, 0x9003,
                        Inkjet.Core.Media.Imaging.ExifConvert.ToExifDateTime(dateTimeOriginal));
                    AddExifInfoString(hFile, 1, 0x9004,
                        (ExifConvert.ToExifDateTime(DateTime.Now)));
                }
                else//Copy
                {

                    // A copied date is kept only when its length equals that of a freshly
                    // formatted EXIF date, which filters out empty or malformed values.
                    if (oldDataTimeOri.Length == (ExifConvert.ToExifDateTime(DateTime.Now)).Length)
                    {
                        AddExifInfoString(hFile, 1, 0x9003, oldDataTimeOri.ToString());
                    }

                    if (oldDataTimeDigi.Length == (ExifConvert.ToExifDateTime(DateTime.Now)).Length)
                    {
                        AddExifInfoString(hFile, 1, 0x9004, oldDataTimeDigi.ToString());
                    }

                }

                // 0x011A/0x011B are XResolution/YResolution in IFD0 (location 0).
                AddExifInfoRational(hFile, 0, 0x011A, (float)xResolution);
                AddExifInfoRational(hFile, 0, 0x011B, (float)yResolution);

                // 0x010F Make, 0x0131 Software and 0x0132 DateTime come from the assembly
                // attributes and the current time; the attribute lookups may return null.
                AddExifInfoString(hFile, 0, 0x010F, GetCompanyName());
                AddExifInfoString(hFile, 0, 0x0131, GetProductName());
                AddExifInfoString(hFile, 0, 0x0132, (ExifConvert.ToExifDateTime(DateTime.Now)));

                retVal = WriteInfo(hFile);
                if (retVal != 0)
                {
                    LoggerManager.Default.WriteLog(string.
                        Concat("WriteInfo failed(", retVal, ")"), 3, LogCategory.Error, this);
                    // On a WriteInfo failure this returns before CloseExifHandle, so the handle
                    // stays open.
                    return;
                }

                CloseExifHandle(hFile);
                #endregion
            }
            catch (Exception ex)
            {
                // EXIF errors are logged and swallowed, so a saved image without metadata still
                // counts as sent.
                LoggerManager.Default.WriteException(ex, 3, this);
            }
        }
    }
}
