using System;

namespace Inkjet.Core.OCR
{
    /// <summary>
    /// RTF 파일 형식으로 변환하기
    /// </summary>
    public class EditableRTF
    {
        public delegate void OutOfMemoryHandler();

        /// <summary>
        /// Static, so one handler list serves every instance; handlers stay attached until removed.
        /// </summary>
        public static event OutOfMemoryHandler EventOutOfMemory;

        /// <summary>
        /// An exception from a handler is logged, not rethrown.
        /// </summary>
        public static void OnOutOfMemory()
        {
            try
            {
                if (EventOutOfMemory != null)
                {
                    EventOutOfMemory();
                }
            }
            catch (Exception e)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write(e.ToString(), 3, Inkjet.Diagnostics.Logging.LogCategory.Information, typeof(EditableRTF));
            }
        }

        /// <param name="fileList">입력파일 목록</param>
        /// <param name="fileListSize">입력파일 개수</param>
        /// <param name="outputFile">출력 파일</param>
        /// <param name="pdfQuality">0~2</param>
        public EditableRTF(string[] fileList, int fileListSize, string outputFile, int pdfQuality, int lang)
        {
            // fileListSize is not kept; the page count comes from fileList.Length.
            _fileList = fileList;
            _outputFile = outputFile;
            _pdfQuality = pdfQuality;
            _iLanguage = lang;

            // Defaults are set after the arguments and do not touch the argument fields.
            IntitializeParameters();
        }

        /// <summary>
        /// 실행진입점
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {
            Inkjet.Diagnostics.Logging.LoggerManager.Write("EditableRTF Run Start", 3, Inkjet.Diagnostics.Logging.LogCategory.Information, this);

            bool bResult = false;
            IDRSNET.OCRContext ctx = null;

            try
            {
                // The context is built from the language code and disposed once the reader has
                // been given its OCR parameters.
                ctx = new IDRSNET.OCRContext(_iLanguage);
                _myReader = new IDRSNET.Reader();
                // Binarization gets the fixed-threshold flag inverted, so with the defaults it is
                // asked for the adaptive path with threshold 128.
                _myReader.SetOCRParameters(ctx);

                /// 이진화 Passing
                //메모리 읽는 파일의 Depth가 8Bit는 0: None, 1: use Adaptive algorithm, 2: Global, Threshold used in the range form 0 to 255. 128: 밝기의 50% 
                //메모리 읽는 파일의 Depth가 24Bit는 0: Both, 1: Convert to bitonal, 2: Only Smooth
                _myReader.SetBinarizationParameters(_bSmoothColorImage, _bKeepBitonal, (_bUseFixedThreshold == false), _ucThreshold);
                // Orientation detection and page rotation are both on by default.
                _myReader.SetOrientationDetectionParameters(_bDetectTextOrientation, _bRotatePage);
                // The image processor and output parameters are created here and used by
                // CreateDocument, so Run must come first.
                _myImgProcessor = new IDRSNET.ImgProcessor();
                _myOutputParameters = new IDRSNET.FormatLite.EditableRTFOutputParameters();
                ctx.Dispose();

                bResult = true;
            }
            catch (IDRSNET.IDRSException x)
            {
                // Disposes whatever setup created before the failure; the engine error code is
                // logged with the exception.
                if (ctx != null)
                    ctx.Dispose();
                if (_myReader != null)
                    _myReader.Dispose();
                if (_myImgProcessor != null)
                    _myImgProcessor.Dispose();
                if (_myOutputParameters != null)
                    _myOutputParameters.Dispose();

                Inkjet.Diagnostics.Logging.LoggerManager.Write(x.ToString(), 3, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);
                Inkjet.Diagnostics.Logging.LoggerManager.Write("OCR error code is " + x.IDRSErrorCode, 3, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);

                bResult = false;
            }

            // Conversion runs outside this try and catches its own engine errors.
            if (bResult == true)
            {
                bResult = CreateDocument();
            }

            Inkjet.Diagnostics.Logging.LoggerManager.Write("EditableRTF Run End", 3, Inkjet.Diagnostics.Logging.LogCategory.Information, this);

            return bResult;
        }

        /// <summary>
        /// 기본 설정값 설정하기
        /// </summary>
        private void IntitializeParameters()
        {
            // Defaults: deskew on, adaptive threshold at 128, orientation detection and page
            // rotation on.
            _bDeskew = true;
            _bUseFixedThreshold = false;
            _bKeepBitonal = false;
            _bSmoothColorImage = false;
            _bDetectTextOrientation = true;
            _bRotatePage = true;
            _ucThreshold = 128;
            _ucTextType = 0;
            _ucTextDirection = 0;
            _ucTextSpacing = 2;
            _ucWorkDepth = 100;
            _iCharactersPerInch = 0;
            _sRecognitionEnvName = "";
        }

        /// <summary>
        /// 실제 문서변환 실행
        /// </summary>
        /// <returns></returns>
        private bool CreateDocument()
        {
            Inkjet.Diagnostics.Logging.LoggerManager.Write("EditableRTF CreateDocument Start", 3, Inkjet.Diagnostics.Logging.LogCategory.Information, this);
            bool bResult = false;

            IDRSNET.Page page = null;
            IDRSNET.PageCollection pages = null;
            IDRSNET.FormatLite.FormatLite fl = null;

            try
            {
                pages = new IDRSNET.PageCollection();

                // One page per entry in fileList, in order; an empty array still reaches Format
                // with no pages.
                for (int i = 0; i < _fileList.Length; i++)
                {
                    string sSourceImage = _fileList[i];

                    page = new IDRSNET.Page();
                    page.LoadSourceImage(sSourceImage);

                    // Deskewing happens before ReadFmt so recognition works on the straightened
                    // image.
                    if (_bDeskew == true)
                        _myImgProcessor.Deskew(page);

                    _myReader.ReadFmt(page);
                    pages.Add(page);
                    // FinishImages goes up by one only after a page has been read and added.
                    Creator.FinishImages++;

                    // The logged page index is zero-based.
                    Inkjet.Diagnostics.Logging.LoggerManager.Write("EditableRTF CreateDocument is processing page of " + i, 3, Inkjet.Diagnostics.Logging.LogCategory.Information, this);
                }

                string sTargetFileName = _outputFile;

                fl = new IDRSNET.FormatLite.FormatLite();
                // The output file is written only after every page has been read; an engine error
                // on any page means Format is never reached.
                fl.Format(sTargetFileName, _myOutputParameters, pages);

                fl.Dispose();
                fl = null;
                foreach (IDRSNET.Page readPage in pages)
                    readPage.Dispose();
                page = null;
                pages.Clear();
                pages = null;
                _myReader.Dispose();
                _myReader = null;
                _myImgProcessor.Dispose();
                _myImgProcessor = null;
                _myOutputParameters.Dispose();
                _myOutputParameters = null;

                bResult = true;
            }
            catch (IDRSNET.IDRSException x)
            {
                if (_myReader != null)
                    _myReader.Dispose();
                if (_myImgProcessor != null)
                    _myImgProcessor.Dispose();
                if (_myOutputParameters != null)
                    _myOutputParameters.Dispose();
                if (page != null)
                    page.Dispose();
                if (pages != null)
                {
                    pages.Clear();
                    pages = null;
                }
                if (fl != null)
                    fl.Dispose();

                Inkjet.Diagnostics.Logging.LoggerManager.Write(x.ToString(), 3, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);
                Inkjet.Diagnostics.Logging.LoggerManager.Write("OCR error code is " + x.IDRSErrorCode, 3, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);

                // Only error code 1206 raises the out-of-memory event; other codes are only
                // logged.
                if (x.IDRSErrorCode == 1206)
                    OnOutOfMemory();

                bResult = false;
            }

            Inkjet.Diagnostics.Logging.LoggerManager.Write("EditableRTF CreateDocument End with result of " + bResult, 3, Inkjet.Diagnostics.Logging.LogCategory.Information, this);

            return bResult;
        }

        // Page Processor
        private IDRSNET.Reader _myReader;
        /// <summary>
        /// Set by Run and used by CreateDocument.
        /// </summary>
        private IDRSNET.ImgProcessor _myImgProcessor;
        private IDRSNET.FormatLite.EditableRTFOutputParameters _myOutputParameters;

        //-----------------------Image Processing Parameters
        /// <summary>
        /// Determines whether deskew operations are performed as part
        //of the preparation for recognition.
        /// </summary>
        private bool _bDeskew;


        /// <summary>
        /// Determines whether a fixed threshold valu is used to convert
        // 24-bit RGB images to black and white. This setting also controls
        // the application of the autothreshold process if the source pages
        // are 8-bit grayscale images.
        /// </summary>
        private bool _bUseFixedThreshold;

        /// <summary>
        // Determines whether color and grayscale source images are converted to
        // black-and-white images. If true, conversion is performed. If false,
        // images are treated as 24-bit RGB images.
        /// </summary>
        private bool _bKeepBitonal;


        private bool _bSmoothColorImage;

        /// <summary>
        /// Determines whether the initial recognition phase should attempt
        //to determine if the page orientation is rotated. An incorrect result
        //may result in poor recognition, so you should not use this option
        //with batches of homogenous pages.
        /// </summary>
        private bool _bDetectTextOrientation;

        /// <summary>
        // Determines whether the recognition system should perform actual
        // rotation of the text image. This transformation may improve recognition
        // results and reduce the time taken for subsequent stages for certain
        // types of documents. Set this setting to true either when source images are
        // rotated by 90, 180, or 270 degrees.
        /// </summary>
        private bool _bRotatePage;

        /// <summary>
        /// A byte, so 0 to 255; it is passed to binarization on every run.
        /// </summary>
        private byte _ucThreshold;

        //--------------------------recognition -----
        /// <summary>
        /// Defines the primary language used to conduct OCR On the text in the input
        ///images. This setting is used by the morphological (logical) analyzer to
        ///dictate the rules to apply when looking for breaks between words, for
        ///numbers, dates, times and other miss cellaneous conventions. The language
        ///setting also defines the default character sets to load when building,
        ///checking, and recognizing words.
        /// </summary>
        private int _iLanguage;

        /// <summary>
        // Determines what type of text is being recognized in the input images. This
        // setting is used to apply certain rules and provide hints to the OCR
        // engine.
        /// </summary>
        private byte _ucTextType;
        private byte _ucTextDirection;

        /// <summary>
        // Hints at the text spacing ( or pitch ) used by the text. This setting
        // provides a hint, but is not used to apply certain rules. For example, a
        // value of monospaced can direct the logical analyzer to suppress certain
        // (incorrect) findings of superscript characters.
        /// </summary>
        private byte _ucTextSpacing;

        //--------------, Resource parameter
        /// <summary>
        // Defines the amount of working queue memory to use when OCR'ing word of
        // the document. This setting controls the maximum number of words that the
        // OCR process holds in memory for deferred processing. The OCR process
        // requires memory to store potential characters and feature vectors and a
        // memory queue where words wait on hold for enough context to be resolved
        // before they are finalized. The OCR'ing of a word may have to be delayed
        // when Recognition encounters an ambiguous or uncertain set of characters
        // from the OCR process.
        //
        // With a larger workDepth value more pages of text is stored in memory. In
        // order to take advantage of this additional memory, however, you must
        // increase the value of the recDepth parameter.
        /// </summary>
        private byte _ucWorkDepth;

        //------------output parameter
        /// <summary>
        /// Defines the input image character resolution in characters-per-inch.
        //Tells the recognition (OCR) engine to use the characters-per-inch setting.
        //A value of 0 indicates that the character size is to be estimated based on
        // the image's dots-per-inch size and expected average height. This
        //is necessary for some forms of OCR.
        //
        //Controls spatial analysis, character models, and recognition from images.
        //Sets the characters-per-inch range for recognition.
        /// </summary>
        private int _iCharactersPerInch; //권장 8~50

        //------recognition environment name
        private string _sRecognitionEnvName;

        private string[] _fileList;

        string _outputFile;
        int _pdfQuality;
    }
}
