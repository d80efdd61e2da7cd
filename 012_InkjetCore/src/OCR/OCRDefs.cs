/*
 * Holds fixed configuration values for the OCR module as constants, plus a PDF quality enumeration
 * with several alias names.
 */
namespace Inkjet.Core.OCR
{
    /// <summary>
    /// This class encapsulates all the constant definitions...
    /// </summary>
    public class OCRDefs
    {
        #region Constants
        public const string OCR_LICENSE = "idrskdk_ocr.lic";
        public const string OCR_INSTALLATIONPATH = "\\IDRSKDK_PLUS\\";
        public const int OCR_LICENSETYPE = 2;
        public const string IRIS_DRS = "IRIS_DRS_010017041998";
        public const string IRIS_IMAGE_FILE = "IRIS_IMAGE_FILE_010017042009";
        public const string IRIS_IMAGE_FILE_JPEG = "IRIS_IMAGE_FILE_JPEG_010017032009";
        public const string IRIS_PREPRO = "IRIS_PREPRO_010024022001";
        public const string IRIS_FMT_LITE = "IRIS_FMT_LITE_010021122012";
        public const string IRIS_FMT_LITE_EDITABLE_RTF = "IRIS_FMT_LITE_EDITABLE_RTF_010021122010";
        public const string IRIS_FMT_LITE_SEARCHABLE_PDF = "IRIS_FMT_LITE_SEARCHABLE_PDF_010024122009";
        #endregion
        #region Enumerations

        /// <summary>
        /// Only three distinct values exist: Good is 0, Better is 1 and Best is 2. Normal, Medium,
        /// High and HIGH are aliases of these. For example, PdfQuality.High == PdfQuality.Best, and
        /// converting 2 back to a name may give Best, HIGH or High.
        /// </summary>
        public enum PdfQuality
        {
            /// <summary>Good quality/size ratio (fast)</summary>
            Good,
            /// <summary>Better quality/size ratio (slow)</summary>
            Better,
            /// <summary>Best quality/size ratio (slow)</summary>
            Best,
            HIGH = Best,
            /// <summary>The default: good quality/size ratio (fast)</summary>
            Normal = Good,
            Medium = Better,
            High = Best
        };

        #endregion
    }
}
