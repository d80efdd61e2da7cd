/*
 * Provides static helpers for sending scanned files onward. They launch an executable with a file
 * argument, open an image full-screen through rundll32 and a viewer module, and convert a file
 * list to PDF or RTF through the OCR Creator. Failures surface as exceptions: a missing executable
 * or module raises ExceptionApplicationNotExist or ArgumentException, and a failed launch in
 * ApplicationOpenFile raises ExceptionApplicationOpenFail. A failed conversion deletes any partial
 * output and throws Exceptions with the save-to-file message. The enums name destination kinds and
 * e-mail result codes, and the Log overloads tag entries with SendTo.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics; // called ProcessStartInfo;
using System.Windows.Forms;
using System.Net.Mail;

using Inkjet.Scanning;
using Inkjet.DeviceSettings;

using Error = Inkjet.Diagnostics.ErrorManager;

using Inkjet.Destination.IO;
using AiOHostService.Properties;
using Inkjet.Diagnostics;
using Inkjet.Utilities;
using Inkjet.Core.OCR;


namespace AiOHostService.SendTo
{
    #region SendTo

    public class SendTo
    {
        public enum SendToType
        {
            File,

            Printer,
                        
            Email,
                        
            Application,

            EasyShare
        }

        public enum EmailErrorCode
        {
            Success,

            MapiError,

            SendFail

        }

        public static void Log(Exception ex)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(SendTo), ex);
        }

        public static void Log(string message)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(SendTo), message);
        }

        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(SendTo), message, succ);
        }

        public static void ApplicationOpenFile(string application, string path)
        {
            if (File.Exists(application))
            {
                Process processToExecute = null;
                try
                {
                    processToExecute = new Process();
                    ProcessStartInfo info = new ProcessStartInfo(application);
                    // The path is quoted so a path containing spaces arrives as a single argument;
                    // C:\Scans\My Scan.jpg becomes "C:\Scans\My Scan.jpg". With UseShellExecute
                    // off, the application must be an executable file that is started directly.
                    info.Arguments = string.Format("\"{0}\"", path);
                    info.UseShellExecute = false;
                    processToExecute.StartInfo = info;
                    processToExecute.EnableRaisingEvents = false;
                    processToExecute.Start();
                }
                catch
                {
                    // Any exception from building or starting the process is replaced by
                    // ExceptionApplicationOpenFail, after a best-effort Close whose own errors are
                    // ignored.
                    if (processToExecute != null)
                    {
                        try
                        {
                            processToExecute.Close();
                        }
                        catch
                        {

                        }
                    }
                    
                    throw new ExceptionApplicationOpenFail();
                }
            }
            else
            {
                throw new ExceptionApplicationNotExist();
            }
        }

        public static void PictureAndFaxViewerOpenFile(string modulePath, string imagePath)
        {
            string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string rundllPath = systemPath + @"\rundll32.exe";
            if (File.Exists(rundllPath) && File.Exists(modulePath))
            {
                ProcessStartInfo info = new ProcessStartInfo(rundllPath);
                string param = @"ImageView_Fullscreen";
                // For module M and image P, the arguments become "M",ImageView_Fullscreen P, which
                // rundll32 reads as a module, an exported entry point and its argument string.
                info.Arguments = string.Format("\"{0}\",{1} {2}", modulePath, param, imagePath);
                info.UseShellExecute = false;
                Process process = new Process();
                process.StartInfo = info;
                process.Start();
            }
            else
            {
                throw new ArgumentException("no such application or module");
            }
        }

        public static void PhotoGalleryOpenFile(string path)
        {
            string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string rundllPath = systemPath + @"\rundll32.exe";

            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string photogFilePath = programFiles + @"\Windows Photo Gallery\WindowsPhotoGallery.exe";

            // Availability is checked on the gallery executable, while the viewer DLL beside it is
            // the module rundll32 loads.
            if (File.Exists(rundllPath) && File.Exists(photogFilePath))
            {
                string moduleName = programFiles + @"\Windows Photo Gallery\PhotoViewer.dll";
                string param = @"ImageView_Fullscreen";

                ProcessStartInfo info = new ProcessStartInfo(rundllPath);
                info.Arguments = string.Format("\"{0}\",{1} {2}", moduleName, param, path);
                info.UseShellExecute = false;
                Process process = new Process();
                process.StartInfo = info;
                process.Start();
            }
            else
            {
                throw new ArgumentException("no such application or module");
            }
        }

        public static void SendToOCR(ArrayList fileList, string saveFilePath, OCRType ocrType)
        {
            // An empty file list or a missing target path returns without creating anything or
            // throwing.
            if (fileList.Count == 0 || string.IsNullOrEmpty(saveFilePath))
            {
                return;
            }

            Creator converter = new Creator();

            if (null == converter)
            {
                throw new ApplicationException("new Creator fail");
            }
            bool bSucceed = false;

            // Only Pdf, at medium quality, and MicrosoftWord, as RTF at high quality, are handled.
            // Any other type leaves bSucceed false and ends in the failure branch below.
            if (ocrType == OCRType.Pdf)
            {
                bSucceed = converter.CreatePDF(fileList, saveFilePath, OCRDefs.PdfQuality.Medium);
            }
            else if (ocrType == OCRType.MicrosoftWord)
            {
                bSucceed = converter.CreateRTF(fileList, saveFilePath, OCRDefs.PdfQuality.High);
            }

            //the module of OCR can't be read-only or can't be saved as pdf file.
            if (!bSucceed || !File.Exists(saveFilePath))
            {
                // Both the return value and the file's existence are checked, so a reported
                // success with no file still counts as a failure. The delete removes any partial
                // output, and its own error is ignored.
                try
                {
                    File.Delete(saveFilePath);
                }
                catch
                {
                    //Ignore, the error is reported below.
                }

                throw new Exceptions(null, global::AiOHostService.Properties.Resources.ErrorMsgSaveToFileFailed, ErrorCode.DestinationIsFolder);
            }
        }
        
    }
    #endregion
}
