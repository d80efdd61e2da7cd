using System.Drawing.Imaging;
using Inkjet.Automation;
using Inkjet.DeviceSettings;


namespace AiOHostService.Scan
{
    /// <summary>
    /// ScanToDestination base class. To be derived by specific type's classes.
    /// </summary>
    public abstract class BaseScanToDestination : IScanToDestination
    {
        #region <ToPublicProperties>
        /// <summary>
        /// Property : SendToContext
        /// </summary>
        public abstract ISendToContext SendToContext
        {
            get;
            set;
        }
        #endregion

        #region <ToPublicMethods>
        /// <summary>
        /// ScanTo process method.
        /// </summary>
        /// <returns></returns>
        public abstract int SendTo();
        #endregion

        #region <ToPublicEnums>
        /// <summary>
        /// Jpeg compression quantity
        /// </summary>
        public enum JpegQuality
        {
            /// <summary>
            /// Low
            /// </summary>
            Low = 40,
            /// <summary>
            /// Medium
            /// </summary>
            Medium = 75,
            /// <summary>
            /// High
            /// </summary>
            High = 90,
            /// <summary>
            /// Maximum
            /// </summary>
            Maximum = 100
        }
        #endregion

        #region <ToPrivateMethods>
        /// <summary>
        /// Transfers scan settings into image format
        /// </summary>
        /// <param name="scanSettings"></param>
        /// <returns></returns>
        static private ImageFormat GetScanSettingDocumentFormat(ScanSettingsToFile scanSettings)
        {
            // Unknown document file types fall back to JPEG, and all three TIFF variants map to
            // the same ImageFormat.Tiff, so any distinction between them is lost here.
            switch (scanSettings.DocumentFileType)
            {
                case FileFormatDocEnum.fformatJpeg:
                    return ImageFormat.Jpeg;
                case FileFormatDocEnum.fformatTiff:
                    return ImageFormat.Tiff;
                case FileFormatDocEnum.fformatTiff1:
                    return ImageFormat.Tiff;
                case FileFormatDocEnum.fformatTiff2:
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// Transfers scan settings into image format
        /// </summary>
        /// <param name="scanSettings"></param>
        /// <returns></returns>
        static private ImageFormat GetScanSettingPictureFormat(ScanSettingsToFile scanSettings)
        {
            // Unknown picture file types fall back to JPEG rather than throwing.
            switch (scanSettings.PictureFileType)
            {
                case FileFormatPicEnum.pformatJpeg:
                    return ImageFormat.Jpeg;

                case FileFormatPicEnum.pformatBmp:
                    return ImageFormat.Bmp;

                case FileFormatPicEnum.pformatTiff:
                    return ImageFormat.Tiff;

                default:
                    return ImageFormat.Jpeg;
            }
        }
        #endregion

        #region <ProtectedMethods>
        /// <summary>
        /// Extracts image format, resolution, oucality, OCRType from scan settings
        /// </summary>
        /// <param name="scanMode"></param>
        /// <param name="scanSettingsToFile"></param>
        /// <param name="imageFormat"></param>
        /// <param name="quality"></param>
        /// <param name="ocrType"></param>
        /// <param name="resolution"></param>
        protected static void GetImageParametersFromSettings(ScanMode scanMode, ScanSettingsToFile scanSettingsToFile,
            out ImageFormat imageFormat, out int quality, out OCRType ocrType, out int resolution)
        {
            ScanSettingsToFile settings = scanSettingsToFile;

            // Any mode other than Picture is treated as a document scan, so new modes take the
            // document settings path.
            if ( scanMode == ScanMode.Picture )
            {
                imageFormat = GetScanSettingPictureFormat(settings);

                // Picture quality maps to a JPEG quality percentage: Low 40, Medium 75, High 90,
                // Maximum 100; unknown values get 100.
                switch (settings.PictureQuality)
                {
                    case ScanPictureQualityEnum.picQualityLow:
                        quality = (int)JpegQuality.Low;
                        break;
                    case ScanPictureQualityEnum.picQualityMedium:
                        quality = (int)JpegQuality.Medium;
                        break;
                    case ScanPictureQualityEnum.picQualityHigh:
                        quality = (int)JpegQuality.High;
                        break;
                    case ScanPictureQualityEnum.picQualityMaximum:
                        quality = (int)JpegQuality.Maximum;
                        break;
                    default:
                        quality = (int)JpegQuality.Maximum;
                        break;
                }

                resolution = settings.PictureResolution;
                // Picture scans never run OCR, whatever the document OCR setting holds.
                ocrType = OCRType.NoOCR;
            }
            else
            {
                imageFormat = GetScanSettingDocumentFormat(settings);
                // Document quality uses the same 40/75/90/100 scale; the "best quality, smallest
                // size" option is mapped to 100, as is any unknown value.
                switch (settings.DocumentQuality)
                {
                    case ScanDocQualityEnum.docQualityLowestFileSize:
                        quality = (int)JpegQuality.Low;
                        break;
                    case ScanDocQualityEnum.docQualityGoodCompression:
                        quality = (int)JpegQuality.Medium;
                        break;
                    case ScanDocQualityEnum.docQualityBestImageQuality:
                        quality = (int)JpegQuality.High;
                        break;
                    case ScanDocQualityEnum.docQualityBestImageQualitySmallestFileSize:
                        quality = (int)JpegQuality.Maximum;
                        break;
                    default:
                        quality = (int)JpegQuality.Maximum;
                        break;
                }

                resolution = settings.DocumentResolution;
                ocrType = settings.DocumentOcrType;
            }
        }
        #endregion
    }
}
