/*
 * Keeps usage counters in an XML diagnostics file and records which jobs, sizes, edits and formats
 * were used. Each StatisticsDataType value maps to a field name through a static table that the
 * static constructor fills. Most public methods follow one cycle: call ObtainMutex, call
 * OpenDataFile, change one or more field nodes through IncreaseFieldValue, call SaveDataFile, and
 * call ReleaseMutex in a finally block. InitializeDataDocument seeds a blank document from an
 * embedded XML resource. DumpError keeps a rolling list of the ten most recent error codes in a
 * single field. The job-level methods turn one job's settings into several counter updates that
 * are saved together.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;

using System.Xml;

using Inkjet.Configuration;
using Inkjet.Statistics;
using Inkjet.Scanning;
using Inkjet.Printing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.DeviceSettings;

namespace Inkjet.Core.Statistics
{
    /// <summary>
    /// Builds on XmlDataCollector, which supplies the file, mutex and field-node access. This class
    /// adds the enum-to-key mapping and the rules that decide which counters each kind of job
    /// touches.
    /// </summary>
    public class DataCollector : XmlDataCollector
    {
        #region Constructor
        /// <summary>
        /// Constant - Default data collector data file path
        /// </summary>
        public static readonly string DefaultDataCollectionFilePath = Path.Combine(
            Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty)),
            "Diagnostics\\" + ProductConfigService.Instance.GetStringValue("ProductName", string.Empty).Replace(" ", "") + "DiagnosticsData.xml");

        /// <summary>
        /// Initializes the static data of the DataCollector class.
        /// </summary>
        static DataCollector()
        {
            // Static field initializers run before this body even when they appear later in the
            // class. The StatisticsDataKeys dictionary therefore already exists here, and every
            // key is in place before any instance can look one up.
            InitializeStatisticsDataKeys();
        }

        /// <summary>
        /// Constructs a DataCollector instance.
        /// </summary>
        public DataCollector()
            : base(DefaultDataCollectionFilePath)
        {
        }

        /// <summary>
        /// Constructs a DataCollector instance.
        /// </summary>
        public DataCollector(string dataCollectionFilePath)
            : base(dataCollectionFilePath)
        {
        }
        #endregion
        #region Member variables
        /// <summary>
        /// Maps the StatisticsDataType enum value to the HC statistics data keys.
        /// </summary>
        private static readonly Dictionary<StatisticsDataType, String> StatisticsDataKeys = new Dictionary<StatisticsDataType, String>();

        /// <summary>
        /// Initializes the StatisticsDataKeys static member.
        /// </summary>
        private static void InitializeStatisticsDataKeys()
        {
            #region Copy
            // Assigning through the indexer means a repeated enum value would overwrite its
            // earlier key rather than throw. An enum value with no entry in this table makes
            // DumpDataField, IncreateDataField and the enum overload of IncreaseFieldValue throw
            // ArgumentException.
            StatisticsDataKeys[StatisticsDataType.AllSizePhotoCopies] = "NUM_CP_HC";
            StatisticsDataKeys[StatisticsDataType.Copies8pt5x11] = "NUM_CP_85_11";
            StatisticsDataKeys[StatisticsDataType.Copies8x10] = "NUM_CP_8_10";
            StatisticsDataKeys[StatisticsDataType.Copies5x7] = "NUM_CP_5_7";
            StatisticsDataKeys[StatisticsDataType.Copies4x6] = "NUM_CP_4_6";
            StatisticsDataKeys[StatisticsDataType.CopiesLessThan4x6] = "NUM_CP_SMALL";
            StatisticsDataKeys[StatisticsDataType.BorderlessCopies] = "NUM_CP_NO_BDR";
            StatisticsDataKeys[StatisticsDataType.AllSizeBlackWhiteCopies] = "NUM_CP_BW";
            #endregion
            #region Scan
            // Photo scan keys are filled by DumpScanJob from scan mode and scan type. Document
            // scan keys are filled by the same method in its Document branch.
            StatisticsDataKeys[StatisticsDataType.ColorPhotoScans] = "NUM_CLR_PHOTO_SCN_HC";
            StatisticsDataKeys[StatisticsDataType.BlackWhitePhotoScans] = "NUM_BW_PHOTO_SCN_HC";
            StatisticsDataKeys[StatisticsDataType.MultiImageScans] = "NUM_MI_SCN";
            StatisticsDataKeys[StatisticsDataType.ColorDocumentScans] = "NUM_CLR_DOC_SCN_HC";
            StatisticsDataKeys[StatisticsDataType.GrayscaleDocumentScans] = "NUM_GRY_DOC_SCN_HC";
            StatisticsDataKeys[StatisticsDataType.BlackWhiteDocumentScans] = "NUM_BW_DOC_SCN_HC";
            StatisticsDataKeys[StatisticsDataType.OCRConversions] = "NUM_OCR";
            #endregion

            #region Copy edit
            // Copy-edit keys are raised by one per print job from the scanner-printer source in
            // DumpPrintJob. The scan-edit keys below are raised the same way for the ScanDevice
            // source.
            StatisticsDataKeys[StatisticsDataType.CopyWithKPT] = "NUM_KPT_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithColorRestoration] = "NUM_CLR_RES_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithRedeyeFix] = "NUM_REFIX_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithSegmentation] = "NUM_SEG_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithPaperSaver] = "NUM_PPR_SVR_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithBrightnessAdjustment] = "NUM_BRT_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithConstrastAdjustment] = "NUM_CNT_HC_CP";
            StatisticsDataKeys[StatisticsDataType.CopyWithSaturationAdjustment] = "NUM_SAT_HC_CP";
            #endregion
            #region Scan edit
            // The DPI keys are buckets that DumpScanJob picks from the scan resolution, and only
            // in Photo mode.
            StatisticsDataKeys[StatisticsDataType.PhotoScanLE200Dpi] = "NUM_PHOTO_SCN_200";
            StatisticsDataKeys[StatisticsDataType.PhotoScan300Dpi] = "NUM_PHOTO_SCN_300";
            StatisticsDataKeys[StatisticsDataType.PhotoScan600Dpi] = "NUM_PHOTO_SCN_600";
            StatisticsDataKeys[StatisticsDataType.PhotoScanGE1200Dpi] = "NUM_PHOTO_SCN_1200";
            StatisticsDataKeys[StatisticsDataType.ScanWithKPT] = "NUM_KPT_HC_SCN";
            StatisticsDataKeys[StatisticsDataType.ScanWithColorRestoration] = "NUM_CLR_RES_HC_SCN";
            StatisticsDataKeys[StatisticsDataType.ScanWithRedeyeFix] = "NUM_REFIX_HC_SCN";
            StatisticsDataKeys[StatisticsDataType.ScanWithBrightnessAdjustment] = "NUM_BRT_HC_SCN";
            StatisticsDataKeys[StatisticsDataType.ScanWithConstrastAdjustment] = "NUM_CNT_HC_SCN";
            StatisticsDataKeys[StatisticsDataType.ScanWithSaturationAdjustment] = "NUM_SAT_HC_SCN";
            #endregion
            #region Save
            // Save keys are chosen by DumpSendToJob from the picture format and the JPEG quality.
            StatisticsDataKeys[StatisticsDataType.NormalJpegSaved] = "NUM_PCT_JPG_NML";
            StatisticsDataKeys[StatisticsDataType.HighJpegSaved] = "NUM_PCT_JPG_HI";
            StatisticsDataKeys[StatisticsDataType.MaxJpegSaved] = "NUM_PCT_JPG_MAX";
            StatisticsDataKeys[StatisticsDataType.LowJpegSaved] = "NUM_PCT_JPG_LO";
            StatisticsDataKeys[StatisticsDataType.OtherFormatSaved] = "NUM_PCT_OTHER";
            #endregion

            // No method in this class targets these entries directly. They are reachable only
            // through DumpDataField and IncreateDataField.
            StatisticsDataKeys[StatisticsDataType.OrderClickedInMain] = "NUM_CONS_HC_MENU";
            StatisticsDataKeys[StatisticsDataType.DynamicLinkSupportCenterClicked] = "NUM_LINKS_SC";
            StatisticsDataKeys[StatisticsDataType.UserInitDiagDataUploads] = "NUM_DIAG_UPLDS";
            StatisticsDataKeys[StatisticsDataType.InkOrderButtonClicked] = "NUM_ORDER_BTN_PRESSES";
            StatisticsDataKeys[StatisticsDataType.ResourceCenterOpened] = "NUM_RC";
            StatisticsDataKeys[StatisticsDataType.ScansSentToOtherApp] = "NUM_HC_SCN_OTHER";

            #region 3D
            // HC3DSamplePrint is stored as a plain value by DumpPrint3DSampleImage, not added to.
            // The other 3D keys are counters.
            StatisticsDataKeys[StatisticsDataType.HC3DSamplePrint] = "SW_HC_SAMPLE_PRINT";
            StatisticsDataKeys[StatisticsDataType.Num3D4x6] = "NUM_3D_4_6";
            StatisticsDataKeys[StatisticsDataType.Num3DLTRA4] = "NUM_3D_LTR_A4";
            StatisticsDataKeys[StatisticsDataType.Num3DOther] = "NUM_3D_OTHER";
            StatisticsDataKeys[StatisticsDataType.Num3DImageCreateSucceed] = "NUM_3D_IMAGE_CREATE_SUCCEED";
            StatisticsDataKeys[StatisticsDataType.Num3DImageCreateFail] = "NUM_3D_IMAGE_CREATE_FAIL";
            #endregion

            #region Video
            // Video keys are raised in DumpPrintJob for the VideoDevice source and are bucketed by
            // paper size, not print size.
            StatisticsDataKeys[StatisticsDataType.VideoCopies4x6] = "NUM_VIDEO_4_6";
            StatisticsDataKeys[StatisticsDataType.VideoCopiesA4] = "NUM_VIDEO_LTR_A4";
            StatisticsDataKeys[StatisticsDataType.VideoCopiesOther] = "NUM_VIDEO_OTHER";
            StatisticsDataKeys[StatisticsDataType.VideoFrameCaptured] = "NUM_VIDEO_FRAME_CAPTURES";
            #endregion
        }
      
        /// <summary>
        /// initialize a blank diagnosis data document.
        /// </summary>
        /// <param name="dataDocument"></param>
        protected override void InitializeDataDocument(XmlDocument dataDocument)
        {
            // GetType returns the runtime type, so a subclass defined in another assembly would
            // search that assembly's resources instead of this one's.
            Type t = this.GetType();
            Assembly assembly = t.Assembly;

            string resourceName = string.Empty;
            string[] names = assembly.GetManifestResourceNames();
            // Matches by substring because manifest resource names normally carry a namespace
            // prefix. The first name containing the text wins.
            foreach (string name in names)
            {
                if (name.Contains("HCDataFile.xml"))
                {
                    resourceName = name;
                    break;
                }
            }

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                try
                {
                    // When no stream is found, the method logs an error and leaves the passed
                    // document unchanged.
                    if (stream != null)
                    {
                        dataDocument.Load(stream);
                    }
                    else
                    {
                        LoggerManager.Write("Fail to get the embed resource of HCDataFile.xml.",
                            LogLevel.Error, LogCategory.DataException, this);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    // A failure in Load is logged and not rethrown, so the caller carries on with
                    // whatever document it passed in.
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }
        }

        #endregion

        #region Customized Functions
        /// <summary>
        /// Dump specified field to data collection file.
        /// </summary>
        /// <param name="dataType">data type.</param>
        /// <param name="value">value need to be dumped.</param>
        public void DumpDataField(StatisticsDataType dataType, int value)
        {
            string fieldName;

            // TryGetValue leaves fieldName null when the type has no key, and the IsNullOrEmpty
            // test turns that into an ArgumentException.
            StatisticsDataKeys.TryGetValue(dataType, out fieldName);
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("Unsupported data type.", "dataType");
            }

            // Hands the value as text to the base overload, which stores it in place of the old
            // value instead of adding to it. For example, passing 5 leaves the field reading "5"
            // whatever it held before.
            this.DumpDataField(fieldName, value.ToString());
        }

        /// <summary>
        /// Increase specified field in data collection file.
        /// </summary>
        /// <param name="dataType">data type.</param>
        /// <param name="increasement">value need to be added.</param>
        public void IncreateDataField(StatisticsDataType dataType, int increasement)
        {
            string fieldName;

            // Validates the type before taking the mutex, so an unsupported type throws without
            // touching the file.
            StatisticsDataKeys.TryGetValue(dataType, out fieldName);
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("Unsupported data type.", "dataType");
            }

            try
            {
                // Holding the mutex across open, change and save stops another holder from saving
                // between this read and this write, which would lose one of the two increments.
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                this.IncreaseFieldValue(document, fieldName, increasement);

                SaveDataFile(document);
            }
            finally
            {
                // Runs even when opening, changing or saving the file throws, so a failure never
                // leaves the mutex held by this method.
                this.ReleaseMutex();
            }
        }

        /// <summary>
        /// Dump error into data file.
        /// </summary>
        /// <param name="errorCode"></param>
        public void DumpError(int errorCode)
        {
            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // HC_ERRORS holds a comma-separated list of ten error codes. An empty entry or "0"
                // marks a free slot.
                XmlNode node = this.GetDataFieldValueNode(document, "HC_ERRORS");

                string value = node.InnerText;

                // Splitting into at most eleven parts and copying them into an eleven-slot array
                // leaves one slot beyond the ten that are kept. Shorter text leaves trailing null
                // slots, and these count as free. Empty node text splits into one empty part, so
                // the new code lands in slot 0.
                string[] values = value.Split(new char[] { ',' }, 11);

                string[] errors = new string[11];

                Array.Copy(values, errors, values.Length);

                int index = 0;
                bool processed = false;
                // The first free slot receives errorCode, and every later free slot is normalised
                // to "0". Entries are trimmed before the comparison, so " 0" also counts as free.
                // For example, with "5,7,0,0,0,0,0,0,0,0" and error 9, the slots become 5,7,9
                // followed by seven zeros and a trailing "0" in slot 10.
                for (int i = 0; i < errors.Length; i++)
                {
                    if (string.IsNullOrEmpty(errors[i]) || errors[i].Trim() == "0")
                    {
                        if (processed)
                        {
                            errors[i] = "0";
                        }
                        else
                        {
                            errors[i] = errorCode.ToString();
                            // Slot 10 is reached only when the first ten slots all hold codes.
                            // Starting the output at index 1 then drops the oldest code and
                            // appends the new one.
                            index = (i == 10) ? 1 : 0;
                            processed = true;
                        }
                    }
                }

                // Writes the ten slots errors[index] through errors[index + 9]. When the list is
                // full, for example "1,2,3,4,5,6,7,8,9,10" with error 11, the result is
                // "2,3,4,5,6,7,8,9,10,11".
                StringBuilder builder = new StringBuilder(errors[index]);

                for (int i = 1; i < 10; i++)
                {
                    builder.Append(',');
                    builder.Append(errors[index + i]);
                }

                node.InnerText = builder.ToString();

                this.SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }

        #region 3D
        public void DumpPrint3DSampleImage(int printType)
        {
            // Zero passes this check; only negative values are rejected.
            if (printType < 0)
            {
                throw new ArgumentException("Should be a positive number.", "printType");
            }

            try
            {
                this.ObtainMutex();

                // Stores printType as the field value through DumpDataField, replacing the earlier
                // value instead of adding to it.
                this.DumpDataField(StatisticsDataType.HC3DSamplePrint, printType);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }
        public void DumpCreate3DImageJob(int succeedImageNum, int failImageNum)
        {
            if (succeedImageNum < 0)
            {
                throw new ArgumentException("Should be a positive number.", "succeedImageNum");
            }
            if (failImageNum < 0)
            {
                throw new ArgumentException("Should be a positive number.", "failImageNum");
            }

            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // Both counters are changed on one opened document and saved once, so the file
                // receives them together.
                this.IncreaseFieldValue(document, StatisticsDataType.Num3DImageCreateSucceed, succeedImageNum);
                this.IncreaseFieldValue(document, StatisticsDataType.Num3DImageCreateFail, failImageNum);

                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }
        public void Dump3DPrintJob(PictureSource pictureSource, DocumentSettings printProfile, int printPictureCount)
        {
            if (printProfile == null)
            {
                throw new ArgumentNullException("printProfile");
            }
            if (printPictureCount <= 0)
            {
                throw new ArgumentException("Should be a positive number.", "printPictureCount");
            }

            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // The print size, not the paper size, decides the 3D bucket. Letter and A4 share
                // one key, and every size other than those and 4x6 falls to Num3DOther.
                PrintSizeEnum printSize = PaperPrintSizes.PrintActualSizeToSizeEnum(printProfile.PrintSize);

                switch (printSize)
                {
                    case PrintSizeEnum.Letter:
                    case PrintSizeEnum.A4:
                        // Adds pictures times copies. For example, 3 pictures at 2 copies add 6 to
                        // Num3DLTRA4.
                        IncreaseFieldValue(document, StatisticsDataType.Num3DLTRA4, printPictureCount * printProfile.Copies);
                        break;
                    case PrintSizeEnum.Size4x6:
                        IncreaseFieldValue(document, StatisticsDataType.Num3D4x6, printPictureCount * printProfile.Copies);
                        break;
                    default:
                        IncreaseFieldValue(document, StatisticsDataType.Num3DOther, printPictureCount * printProfile.Copies);
                        break;
                }

                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }
        public void Dump3DSamplePrintJob(bool is3DImage)
        {
            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // A 3D image counts toward the 3D 4x6 counter, and any other image counts as an
                // ordinary 4x6 copy. Each call adds exactly one.
                if (is3DImage)
                {
                    this.IncreaseFieldValue(document, StatisticsDataType.Num3D4x6, 1);
                }
                else
                {
                    this.IncreaseFieldValue(document, StatisticsDataType.Copies4x6, 1);
                }
                

                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }
        #endregion


        /// <summary>
        /// Dump print job to data file.
        /// </summary>
        /// <param name="pictureSource"></param>
        /// <param name="contentType"></param>
        /// <param name="colorType"></param>
        /// <param name="printProfile"></param>
        /// <param name="imageEditParameter"></param>
        /// <param name="printPictureCount"></param>
        public void DumpPrintJob(PictureSource pictureSource, PictureContentType contentType, PrintColorType colorType, DocumentSettings printProfile, ImageEditParameter imageEditParameter, int printPictureCount, int printPageCount,bool isSegmentation)
        {
            if (printProfile == null)
            {
                throw new ArgumentNullException("printProfile");
            }
            if (imageEditParameter == null)
            {
                throw new ArgumentNullException("imageEditParameter");
            }

            if (printPictureCount <= 0)
            {
                throw new ArgumentException("Should be a positive number.", "printPictureCount");
            }


            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();
              
                // Both sizes are converted up front. The scanner-printer branch buckets by print
                // size, while the video branch buckets by paper size.
                PrintSizeEnum printSize = PaperPrintSizes.PrintActualSizeToSizeEnum(printProfile.PrintSize);
                PrintSizeEnum paperSize = PaperPrintSizes.PrintActualSizeToSizeEnum(printProfile.PaperSize);

                // Only three sources change counters. Any other source still opens the file and
                // saves it back unchanged.
                if (pictureSource == PictureSource.Hp480Printer)
                {
                    if (contentType == PictureContentType.Photo)
                    {
                        // Counters in this branch add the profile's Copies once per job, cast to
                        // int, and do not multiply by printPictureCount.
                        this.IncreaseFieldValue(document, StatisticsDataType.AllSizePhotoCopies, (int)printProfile.Copies);
                    }

                    if (!printProfile.AddBorder)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.BorderlessCopies, (int)printProfile.Copies);
                    }

                    // Black-and-white copies are counted for Photo or Document content. Any other
                    // content type is not counted here, even when printed in black and white.
                    if ((contentType == PictureContentType.Photo && colorType == PrintColorType.BlackAndWhite) ||
                        contentType == PictureContentType.Document && colorType == PrintColorType.BlackAndWhite)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.AllSizeBlackWhiteCopies, (int)printProfile.Copies);
                    }

                    // There is no default case, so print sizes other than the five listed update
                    // no size counter. Size L is counted under Copies8x10, and Size4x5 under
                    // CopiesLessThan4x6.
                    switch (printSize)
                    {
                        case PrintSizeEnum.Letter:
                            this.IncreaseFieldValue(document, StatisticsDataType.Copies8pt5x11, (int)printProfile.Copies);
                            break;
                        case PrintSizeEnum.L:
                            this.IncreaseFieldValue(document, StatisticsDataType.Copies8x10, (int)printProfile.Copies);
                            break;
                        case PrintSizeEnum.Size5x7:
                            this.IncreaseFieldValue(document, StatisticsDataType.Copies5x7, (int)printProfile.Copies);
                            break;
                        case PrintSizeEnum.Size4x6:
                            this.IncreaseFieldValue(document, StatisticsDataType.Copies4x6, (int)printProfile.Copies);
                            break;
                        case PrintSizeEnum.Size4x5:
                            this.IncreaseFieldValue(document, StatisticsDataType.CopiesLessThan4x6, (int)printProfile.Copies);
                            break;
                    }

                    // Each edit flag adds one per job, regardless of how many copies or pictures
                    // the job prints.
                    if (imageEditParameter.VelnetoPerfectTouch)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithKPT, 1);
                    }
                    if (imageEditParameter.RedEyeFix)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithRedeyeFix, 1);
                    }
                    if (imageEditParameter.ColorRestoration)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithColorRestoration, 1);
                    }
                    if (imageEditParameter.BrightnessAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithBrightnessAdjustment, 1);
                    }
                    if (imageEditParameter.ContrastAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithConstrastAdjustment, 1);
                    }
                    if (imageEditParameter.SaturationAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithSaturationAdjustment, 1);
                    }
                    if(isSegmentation)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithSegmentation, 1);
                    }
                    if (printProfile.OptimizedForCutting)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.CopyWithPaperSaver, 1);
                    }
                }
                else if (pictureSource == PictureSource.ScanDevice)
                {
                    // Scan-source print jobs record only their edit flags. Size, border and color
                    // counters are left alone.
                    if (imageEditParameter.VelnetoPerfectTouch)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithKPT, 1);
                    }
                    if (imageEditParameter.RedEyeFix)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithRedeyeFix, 1);
                    }
                    if (imageEditParameter.ColorRestoration)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithColorRestoration, 1);
                    }
                    if (imageEditParameter.BrightnessAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithBrightnessAdjustment, 1);
                    }
                    if (imageEditParameter.ContrastAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithConstrastAdjustment, 1);
                    }
                    if (imageEditParameter.SaturationAdjusted)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.ScanWithSaturationAdjustment, 1);
                    }
                }
                else if (pictureSource == PictureSource.VideoDevice)
                {
                    // Letter and A4 paper both go to VideoCopiesA4. For example, 4 pictures at 3
                    // copies on A4 add 12 to that key, and any size other than those and 4x6 goes
                    // to VideoCopiesOther.
                    switch (paperSize)
                    {
                        case PrintSizeEnum.Letter:
                        case PrintSizeEnum.A4:
                            this.IncreaseFieldValue(document, StatisticsDataType.VideoCopiesA4, printPictureCount * printProfile.Copies);
                            break;
                        case PrintSizeEnum.Size4x6:
                            this.IncreaseFieldValue(document, StatisticsDataType.VideoCopies4x6, printPictureCount * printProfile.Copies);
                            break;
                        default:
                            this.IncreaseFieldValue(document, StatisticsDataType.VideoCopiesOther, printPictureCount * printProfile.Copies);
                            break;
                    }
                }
                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }

        /// <summary>
        /// Dump scan job to data file.
        /// </summary>
        /// <param name="scanJobSettings"></param>
        /// <param name="isCopy"></param>
        /// <param name="scannedPictureCount"></param>
        public void DumpScanJob(ScanJobSettings scanJobSettings, bool isCopy, int scannedPictureCount)
        {
            if (scanJobSettings == null)
            {
                throw new ArgumentNullException("scanJobSettings");
            }

            if (scannedPictureCount <= 0)
            {
                throw new ArgumentException("Should be a positive number.", "scannedPictureCount");
            }

            // Copy scans return after validation but before the mutex, so the file is not opened
            // for them.
            if (isCopy)
            {
                return;
            }

            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // Each scan job adds one to the matching counters, whatever scannedPictureCount
                // is.
                if (scanJobSettings.ScanMode == ScanMode.Photo)
                {
                    // Only Color and Grayscale are counted in Photo mode. Any other scan type adds
                    // nothing to the type counters.
                    switch (scanJobSettings.ScanType)
                    {
                        case ScanType.Color:
                            this.IncreaseFieldValue(document, StatisticsDataType.ColorPhotoScans, 1);
                            break;
                        case ScanType.Grayscale:
                            this.IncreaseFieldValue(document, StatisticsDataType.BlackWhitePhotoScans, 1);
                            break;
                    }

                    // The buckets are ≤200, exactly 300, exactly 600 and ≥1200. A resolution such
                    // as 400 or 800 matches none of them and adds nothing.
                    if (scanJobSettings.Resolution <= 200)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.PhotoScanLE200Dpi, 1);
                    }
                    else if (scanJobSettings.Resolution == 300)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.PhotoScan300Dpi, 1);
                    }
                    else if (scanJobSettings.Resolution == 600)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.PhotoScan600Dpi, 1);
                    }
                    else if (scanJobSettings.Resolution >= 1200)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.PhotoScanGE1200Dpi, 1);
                    }

                    // Multiple-picture detection is counted on its own, separate from the type and
                    // resolution counters.
                    if (scanJobSettings.DetectMultiplePictures)
                    {
                        this.IncreaseFieldValue(document, StatisticsDataType.MultiImageScans, 1);
                    }
                }
                else if (scanJobSettings.ScanMode == ScanMode.Document)
                {
                    // Scan modes other than Photo and Document change nothing, although the file
                    // is still saved.
                    switch (scanJobSettings.ScanType)
                    {
                        case ScanType.Color:
                            this.IncreaseFieldValue(document, StatisticsDataType.ColorDocumentScans, 1);
                            break;
                        case ScanType.Grayscale:
                            this.IncreaseFieldValue(document, StatisticsDataType.GrayscaleDocumentScans, 1);
                            break;
                        case ScanType.BlackWhite:
                            this.IncreaseFieldValue(document, StatisticsDataType.BlackWhiteDocumentScans, 1);
                            break;
                    }
                }
                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }

        /// <summary>
        /// Dump send to job to data file.
        /// </summary>
        /// <param name="pictureSource"></param>
        /// <param name="sendToType"></param>
        /// <param name="imageSaveParameter"></param>
        /// <param name="pictureCount"></param>
        public void DumpSendToJob(PictureSource pictureSource, SendToAppEnum sendToType, ImageSaveParameter imageSaveParameter, int pictureCount)
        {
            if (imageSaveParameter == null)
            {
                throw new ArgumentNullException("imageSaveParameter");
            }

            if (pictureCount <= 0)
            {
                throw new ArgumentException("Should be a positive number.", "pictureCount");
            }

            try
            {
                this.ObtainMutex();

                XmlDocument document = this.OpenDataFile();

                // The OCR check comes before the switch, so a pdf or rtf format counts as an OCR
                // conversion for every send type. A pdf saved through Save therefore also adds to
                // OtherFormatSaved. A null PictureFormat throws here, inside the try, so the mutex
                // is still released.
                bool isOcr = IsOcr(imageSaveParameter.PictureFormat);

                if (isOcr)
                {
                    this.IncreaseFieldValue(document, StatisticsDataType.OCRConversions, 1);
                }

                switch (sendToType)
                {
                    case SendToAppEnum.Save:
                        bool isJpeg = IsJpeg(imageSaveParameter.PictureFormat);
                        if (isJpeg)
                        {
                            int quality = imageSaveParameter.Quality;
                            // Quality thresholds: 75 and above go to Max, 50–74 to High, 25–49 to
                            // Normal, and below 25 to Low. For example, quality 60 with 4 pictures
                            // adds 4 to HighJpegSaved.
                            if (quality >= 75)
                            {
                                this.IncreaseFieldValue(document, StatisticsDataType.MaxJpegSaved, pictureCount);
                            }
                            else if (quality >= 50)
                            {
                                this.IncreaseFieldValue(document, StatisticsDataType.HighJpegSaved, pictureCount);
                            }
                            else if (quality >= 25)
                            {
                                this.IncreaseFieldValue(document, StatisticsDataType.NormalJpegSaved, pictureCount);
                            }
                            else
                            {
                                this.IncreaseFieldValue(document, StatisticsDataType.LowJpegSaved, pictureCount);
                            }
                        }
                        else
                        {
                            // A non-JPEG save adds one per job, while a JPEG save adds
                            // pictureCount.
                            this.IncreaseFieldValue(document, StatisticsDataType.OtherFormatSaved, 1);
                        }

                        break;

                    case SendToAppEnum.SendToAppNoPreview:
                        // Only scan-source pictures are counted as sent to another app. Send types
                        // without a case here record nothing beyond the OCR check above.
                        if (pictureSource == PictureSource.ScanDevice)
                        {
                            this.IncreaseFieldValue(document, StatisticsDataType.ScansSentToOtherApp, 1);
                        }
                        break;
                }

                SaveDataFile(document);
            }
            finally
            {
                this.ReleaseMutex();
            }
        }
        #endregion

        #region Helper functions
        private void IncreaseFieldValue(XmlDocument document, StatisticsDataType dataType, int increasement)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            // Checks for the key before indexing, so an unmapped type raises ArgumentException
            // naming dataType.
            if (!StatisticsDataKeys.ContainsKey(dataType))
            {
                throw new ArgumentException("Is not supported.", "dataType");
            }

            this.IncreaseFieldValue(document, StatisticsDataKeys[dataType], increasement);
        }

        /// <summary>
        /// Increase field value by specified increasement.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="fieldName"></param>
        /// <param name="increasement"></param>
        private void IncreaseFieldValue(XmlDocument document, string fieldName, int increasement)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Uses the base class to find the value node for the named field in the opened
            // document.
            XmlNode node = this.GetDataFieldValueNode(document, fieldName);

            int originalValue;

            // When the text is not a valid int, TryParse leaves originalValue at 0. Empty or
            // non-numeric text plus 3 therefore becomes "3", while "12" plus 2 becomes "14". A
            // negative increasement lowers the value, and nothing here clamps it.
            int.TryParse(node.InnerText, out originalValue);

            originalValue += increasement;

            node.InnerText = originalValue.ToString();
        }

        /// <summary>
        /// If the specified format is OCR.
        /// </summary>
        /// <param name="pictureFormat"></param>
        /// <returns></returns>
        private static bool IsOcr(string pictureFormat)
        {
            if (pictureFormat == null)
            {
                throw new ArgumentNullException("pictureFormat");
            }

            // Matches the bare extension exactly after lowercasing, so "PDF" counts as OCR but
            // ".pdf" does not.
            switch (pictureFormat.ToLower())
            {
                case "pdf":
                case "rtf":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the given file extension is for Jpeg, supporting both "jpg" and "jpeg".
        /// </summary>
        /// <param name="pictureFormat">File extension to check, case insensitive.</param>
        /// <returns></returns>
        private static bool IsJpeg(string pictureFormat)
        {
            if (pictureFormat == null)
            {
                throw new ArgumentNullException("pictureFormat");
            }
            // Lowercases the format, so "JPG" and "Jpeg" match. A leading dot or any other text
            // makes the method return false.
            pictureFormat = pictureFormat.ToLower();

            return (pictureFormat == "jpg" || pictureFormat == "jpeg");
        }
        #endregion
    }
}
