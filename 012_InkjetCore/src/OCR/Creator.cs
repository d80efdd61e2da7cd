/*
 * Turns a list of image files into a PDF or an RTF document through the iDRS OCR engine, reached
 * through OCRUtils. Each public method checks its arguments, copies the list into a string array,
 * maps the quality setting to the engine's 0, 1 or 2 and reads the UI language. It then hands off
 * to a private helper that sets up the engine, runs the conversion and unloads the engine. Helpers
 * return 0 for success and -1 for failure, which the public methods turn into a bool. Exceptions
 * are logged and reported as false.
 */
using System;
using System.Collections;

namespace Inkjet.Core.OCR
{
    public class Creator
    {
        public static int FinishImages { get; set; }

        public bool CreatePDF(ArrayList fileList, string outputFile,
            OCRDefs.PdfQuality pdfQuality)
        {
            Diagnostics.Logging.LoggerManager.Write("Creator CreateRTF Start", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);

            // A null or empty list, or a null or empty output path, fails at once.
            if (fileList == null || fileList.Count <= 0 || outputFile == null ||
                outputFile == "")
            {
                return false;
            }
            int res;
            int ocrpdfquality;
            string[] list = null;
            try
            {
                // Every element must be a string; any other element makes ToArray throw, which is
                // reported as false.
                list = (string[])fileList.ToArray(typeof(string));
            }
            catch
            {
                if (list != null)
                    list = null;
                return false;
            }
            if (list == null || list.Length <= 0)
            {
                return false;
            }
            // Good maps to 0, Better to 1, and any other value to 2.
            switch (pdfQuality)
            {
                case OCRDefs.PdfQuality.Good:
                    ocrpdfquality = 0;
                    break;
                case OCRDefs.PdfQuality.Better:
                    ocrpdfquality = 1;
                    break;
                default:
                    ocrpdfquality = 2;
                    break;
            }
            try
            {
                // The OCR language is taken from the current UI language.
                int lanuage = OCRUtils.GetCurrentUILanguage();
                // Any exception from the language lookup, engine setup or conversion is logged and
                // turns into false.
                res = OCR2Pdf(list, list.Length, outputFile, ocrpdfquality, lanuage);
            }
            catch (Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex.ToString(), Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);
                return false;
            }
            list = null;
            Diagnostics.Logging.LoggerManager.Write("Creator CreateRTF End", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);

            return (res == 0);
        }

        private int OCR2Pdf(string[] fileList, int fileListSize, string outputFile,
            int pdfQuality, int lang)
        {
            Diagnostics.Logging.LoggerManager.Write("Creator OCR2Pdf Start", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);

            int ret = -1;
            // Setup is repeated on every call and undone by UnloadIDRS before a normal return.
            int setup = OCRUtils.SetupIDRS();
            if (setup == 0)
            {
                ret = 0;
            }
            // Success requires the engine to report ready and the conversion to return true;
            // anything else yields -1.
            if (OCRUtils.IsIDRSReady())
            {
                bool ok = OCRUtils.ExecuteOCRPDF(fileList, fileListSize, outputFile,
                            pdfQuality, lang);
                if (!ok)
                {
                    ret = -1;
                }
                else
                {
                    ret = 0;
                }
            }
            else
            {
                Diagnostics.Logging.LoggerManager.Write("iDRS is not correctly configured.", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);
                ret = -1;
            }
            OCRUtils.UnloadIDRS();

            Diagnostics.Logging.LoggerManager.Write("Creator OCR2Pdf End", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);

            return ret;
        }

        /// <summary>
        /// Performs the same checks, list conversion and quality mapping as CreatePDF, but produces
        /// an RTF file and writes no start or end log entries.
        /// </summary>
        public bool CreateRTF(ArrayList fileList, string outputFile,
            OCRDefs.PdfQuality pdfQuality)
        {
            if (fileList == null || fileList.Count <= 0 || outputFile == null ||
                outputFile == "")
            {
                return false;
            }
            int res = 0;
            int ocrpdfquality;
            string[] list = null;
            try
            {
                list = (string[])fileList.ToArray(typeof(string));
            }
            catch
            {
                if (list != null)
                    list = null;
                return false;
            }
            if (list == null || list.Length <= 0)
            {
                return false;
            }
            switch (pdfQuality)
            {
                case OCRDefs.PdfQuality.Good:
                    ocrpdfquality = 0;
                    break;
                case OCRDefs.PdfQuality.Better:
                    ocrpdfquality = 1;
                    break;
                default:
                    ocrpdfquality = 2;
                    break;
            }
            try
            {
                int lanuage = OCRUtils.GetCurrentUILanguage();
                res = OCR2Rtf(list, fileList.Count, outputFile, ocrpdfquality, lanuage);
            }
            catch (Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex.ToString(), Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);
                return false;
            }
            return (res == 0);
        }

        private int OCR2Rtf(string[] fileList, int fileListSize, string outputFile,
            int pdfQuality, int lang)
        {
            int ret = -1;
            // Uses the same setup, readiness check and unload sequence as OCR2Pdf, but calls the
            // RTF conversion.
            int setup = OCRUtils.SetupIDRS();
            if (setup == 0)
            {
                ret = 0;
            }
            if (OCRUtils.IsIDRSReady())
            {
                bool ok = OCRUtils.ExecuteOCRRTF(fileList, fileListSize, outputFile,
                            pdfQuality, lang);
                if (!ok)
                {
                    ret = -1;
                }
                else
                {
                    ret = 0;
                }
            }
            else
            {
                Diagnostics.Logging.LoggerManager.Write("iDRS is not correctly configured.", Diagnostics.Logging.LogPriority.Normal, Diagnostics.Logging.LogCategory.ApplicationManagement, this);
                ret = -1;
            }
            OCRUtils.UnloadIDRS();

            return ret;
        }
    }
}
