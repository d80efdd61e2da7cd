using System;
using System.Collections;

namespace Inkjet.HelperProcess
{
    /// <summary>
    /// The remoting interface of the helper process (Helper.exe): e-mail through MAPI, OCR to
    /// PDF/RTF, high-resolution save of raw scans, and the progress and lifetime calls around them.
    /// </summary>
    public interface IAiOHelper
    {
        int SendEmail(string base64Paths);

        bool CreatePDF(ArrayList fileList, string outputFile, Inkjet.Core.OCR.OCRDefs.PdfQuality pdfQuality);

        bool CreateRTF(ArrayList fileList, string outputFile, Inkjet.Core.OCR.OCRDefs.PdfQuality pdfQuality);

        int GetOCRProgress();

        int Save(String srcFilePath, String cacheFilePath, String targetFilePath, int desResolution,
            HighResolutionInterplate.HRInterplate.ImageFormatType imageFormat, int quality,
            int allImagesCount, int currentImageIndex, UInt16 progressPort, String eventNameContinueWork);

        void ForceStop();

        int ChangeProgress(int progress);

        void RunHelperTimeout();

        void RunHelperMemoryout();
    }
}
