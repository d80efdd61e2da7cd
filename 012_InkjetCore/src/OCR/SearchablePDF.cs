/*
 * Turns a list of image files into one searchable PDF through the IDRSNET OCR library. The
 * constructor stores the inputs and sets default recognition options. Run then builds the reader,
 * image processor and output parameters, and only if that succeeds calls CreateDocument.
 * CreateDocument loads, deskews and reads each image in turn and writes all pages to the output
 * file. The engine objects live in fields shared by both steps and are disposed either by Run
 * after success or by the catch blocks after an IDRSException. Subscribers to the static
 * EventOutOfMemory are notified from CreateDocument on one specific engine error code.
 */
using System;
using Inkjet.Diagnostics.Logging;
using IDRSNET;
using IDRSNET.FormatLite;
using System.IO;
using System.Collections.Generic;

namespace Inkjet.Core.OCR
{
    public class SearchablePDF
    {
        #region Event OutOfMemory
        public delegate void OutOfMemoryHandler();
        public static event OutOfMemoryHandler EventOutOfMemory;

        /// <summary>
        /// Exceptions thrown by subscribers are caught and logged at debug level, so they never
        /// escape into the CreateDocument catch block that raises this event.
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
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogType.Debug, LogCategory.Normal, typeof(SearchablePDF));
            }
        }
        #endregion

        private IDRSNET.Reader _myReader;
        private IDRSNET.ImgProcessor _myImgProcessor;
        private SearchablePDFOutputParameters _myOutputParameters;

        bool _bDeskew;
        bool _bUseFixedThreshold;
        bool _bKeepBitonal;
        bool _bSmoothColorImage;
        bool _bDetectTextOrientation;
        bool _bRotatePage;
        byte _ucThreshold;
        int _iLanguage;
        byte _ucTextType;
        byte _ucTextDirection;
        byte _ucTextSpacing;
        byte _ucWorkDepth;
        int _iCharactersPerInch;
        string _sRecognitionEnvName;

        private string[] _fileList;
        private string _outputFile;
        private int _pdfQuality;

        /// <summary>
        /// lang is the language later given to OCRContext in Run; every other recognition option
        /// comes from IntitializeParameters.
        /// </summary>
        public SearchablePDF(string[] fileList, int fileListSize, string outputFile, int pdfQuality, int lang)
        {
            _fileList = fileList;
            _outputFile = outputFile;
            _pdfQuality = pdfQuality;
            _iLanguage = lang;
            IntitializeParameters();
        }


        public bool Run()
        {
            LoggerManager.Write("SearchablePDF Run Start", LogType.Debug, LogCategory.Normal, this);
            bool result = false;
            OCRContext ocrContext = null;
            try
            {
                // The context is handed to the reader first and disposed right after setup, before
                // any page is read.
                ocrContext = new OCRContext(_iLanguage);
                _myReader = new Reader();
                _myReader.SetOCRParameters(ocrContext);
                // The third argument is the inverse of _bUseFixedThreshold, so with the defaults
                // it is true while 128 is still passed as the threshold.
                _myReader.SetBinarizationParameters(_bSmoothColorImage, _bKeepBitonal, !_bUseFixedThreshold, _ucThreshold);
                _myReader.SetOrientationDetectionParameters(_bDetectTextOrientation, _bRotatePage);
                _myImgProcessor = new ImgProcessor();
                _myOutputParameters = new SearchablePDFOutputParameters();
                ocrContext.Dispose();
                result = true;
            }
            catch (IDRSException IDRSEx)
            {
                // Any engine object created before the failure is disposed, with null checks for
                // the ones not yet reached. result stays false, so CreateDocument is never called.
                if (ocrContext != null)
                {
                    ocrContext.Dispose();
                }

                if (_myReader != null)
                {
                    _myReader.Dispose();
                }

                if (_myImgProcessor != null)
                {
                    _myImgProcessor.Dispose();
                }

                if (_myOutputParameters != null)
                {
                    _myOutputParameters.Dispose();
                }
                LoggerManager.Write(IDRSEx.ToString(), LogType.Debug, LogCategory.All, this);
                LoggerManager.Write("OCR error code is " + IDRSEx.IDRSErrorCode, LogType.Debug, LogCategory.All, this);
                result = false;
            }
            // Disposal after a successful document happens here; when CreateDocument fails, its
            // own catch block has already disposed the engine objects.
            if (result)
            {
                result = CreateDocument();
                if (result)
                {
                    _myReader.Dispose();
                    _myImgProcessor.Dispose();
                    _myOutputParameters.Dispose();
                }
            }
            LoggerManager.Write("SearchablePDF Run End", LogType.Debug, LogCategory.Normal, this);
            return result;
        }


        private void IntitializeParameters()
        {
            _bDeskew = _bDetectTextOrientation = _bRotatePage = true;
            _bUseFixedThreshold = _bKeepBitonal = false;
            _bSmoothColorImage = false;
            _ucThreshold = 128;
            _ucTextType = 0;
            _ucTextDirection = 0;
            _ucTextSpacing = 2;
            _ucWorkDepth = 100;
            _iCharactersPerInch = 0;
            _sRecognitionEnvName = "";
        }
        bool CreateDocument()
        {
            LoggerManager.Write("SearchablePDF CreateDocument Start", LogType.Debug, LogCategory.Normal, this);
            bool result = false;
            Page page = null;
            PageCollection pageCollection = null;
            FormatLite formatLite = null;
            // Every page is recorded before its image loads, so the success path can dispose each
            // page once the PDF has been written.
            List<Page> loadedPages = new List<Page>();
            try
            {
                pageCollection = new PageCollection();
                string sPageName;
                // Files are handled in list order and added to the collection in that order; an
                // empty list hands Format an empty collection.
                for (int k = 0; k < _fileList.Length; k++)
                {
                    sPageName = _fileList[k];
                    page = new Page();
                    loadedPages.Add(page);
                    page.LoadSourceImage(sPageName);
                    // IntitializeParameters sets _bDeskew to true and nothing else changes it, so
                    // every page is deskewed before recognition.
                    if (_bDeskew)
                    {
                        _myImgProcessor.Deskew(page);
                    }
                    _myReader.ReadFmt(page);
                    pageCollection.Add(page);
                    // The counter rises once per page read, before the PDF is written, so it also
                    // counts pages of a document whose formatting later fails.
                    Creator.FinishImages++;
                    LoggerManager.Write("SearchablePDF CreateDocument is processing page of " + k, LogType.Debug, LogCategory.Normal, this);
                }
                sPageName = _outputFile;
                formatLite = new FormatLite();
                formatLite.Format(sPageName, _myOutputParameters, pageCollection);
                result = true;
                // The formatter is disposed and the collection cleared before the pages themselves
                // are disposed.
                formatLite.Dispose();
                pageCollection.Clear();
                pageCollection = null;
                foreach (Page loadedPage in loadedPages)
                {
                    loadedPage.Dispose();
                }
            }
            catch (IDRSException IDRSEx)
            {
                if (_myReader != null)
                {
                    _myReader.Dispose();
                }

                if (_myImgProcessor != null)
                {
                    _myImgProcessor.Dispose();
                }

                if (_myOutputParameters != null)
                {
                    _myOutputParameters.Dispose();
                }

                if (page != null)
                {
                    page.Dispose();
                }

                if (pageCollection != null)
                {
                    pageCollection.Clear();
                    pageCollection = null;
                }

                if (formatLite != null)
                {
                    formatLite.Dispose();
                }
                LoggerManager.Write(IDRSEx.ToString(), LogType.Debug, LogCategory.All, this);
                LoggerManager.Write("OCR error code is " + IDRSEx.IDRSErrorCode, LogType.Debug, LogCategory.All, this);
                // Error code 1206 alone raises EventOutOfMemory; every IDRSException, that one
                // included, is logged with its code and yields false.
                if (IDRSEx.IDRSErrorCode == 1206)
                {
                    OnOutOfMemory();
                }
                result = false;
            }
            LoggerManager.Write("SearchablePDF CreateDocument End with result of " + result, LogType.Debug, LogCategory.Normal, this);
            return result;
        }


        /// <summary>
        /// Appends a timestamped entry to AiOlog.txt in the process's current directory, creating
        /// the file if it does not exist.
        /// </summary>
        public static void WriteLog(String readme)
        {
            String logName = "AiOlog.txt";
            StreamWriter swiss = new StreamWriter(logName, true);
            swiss.Write("\r\n[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]:\t" + readme + "\r\n");
            swiss.Close();
        }
    }
}
