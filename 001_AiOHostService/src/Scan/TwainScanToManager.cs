/*
 * Runs one scan-to job per call through a TWAIN interface. Scan takes a non-blocking mutex and
 * turns the destination index into a destination value. It then builds scan parameters and job
 * settings from the caller's options and the stored scan settings, picks a destination object,
 * queues one task and runs it. The single TwainInterface is shared by every task this instance
 * creates. A concurrent caller gets -6 at once instead of waiting, and once the lock is won the
 * finally block clears the task list and releases the mutex on every path.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Xsl;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Configuration.AiO;
using Inkjet.DeviceSettings;


using Inkjet.Scanning;
using Inkjet.Utilities;
using ScanTo = Inkjet.Automation.ScanTo;
using ScanType = Inkjet.Automation.ScanType;
using ScanMode = Inkjet.Automation.ScanMode;
using ScanSource = Inkjet.Automation.ScanSource;

namespace AiOHostService.Scan
{
    internal class TwainScanToManager : BaseScanToManager
    {
        #region Fields
        /// <summary>
        /// Created once with the instance and handed to every ScanToTask, so all scans by this
        /// manager go through the same TWAIN object.
        /// </summary>
        private TwainInterface m_TwainInterface = new TwainInterface();
        /// <summary>
        /// Filled with one task inside Scan and emptied in its finally block, so RunTasks sees only
        /// the task of the current call.
        /// </summary>
        private IList<ScanToTask> m_ScanToTasks = new List<ScanToTask>();
        private readonly Object m_SyncObject = new Object();
        /// <summary>
        /// Owned by this instance. A Mutex has thread affinity, so release must happen
        /// on the thread that acquired it.
        /// </summary>
        private System.Threading.Mutex m_SyncMutex = new System.Threading.Mutex();
        #endregion

        #region De-Construction

        ~TwainScanToManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// This instance's mutex is closed even from the finalizer. After that, each Scan call
        /// on this instance returns -6.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Suppressing finalization here stops the finalizer from running Dispose a second
                // time after an explicit dispose.
                GC.SuppressFinalize(this);
            }
            //dispose all managed and unknown resources here.
            if (m_SyncMutex != null)
            {
                m_SyncMutex.Close();
                // Setting the field to null makes a repeated Dispose skip Close, and makes a later
                // Lock throw, which Lock catches and turns into false.
                m_SyncMutex = null;
            }
        }
        #endregion

        #region Thread
        private bool Lock()
        {
            try
            {
                // With a zero timeout the call never waits. It returns true when the mutex is free
                // or already held by this same thread, and false when another thread holds it.
                // Exceptions, such as the one raised after Dispose has set the field to null, also
                // give false.
                return m_SyncMutex.WaitOne(0, false);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fails and returns false when this thread does not own the mutex.
        /// </summary>
        private bool UnLock()
        {
            try
            {

                // A Mutex counts nested acquisitions, so each successful Lock needs one matching
                // release here before another thread can win it.
                m_SyncMutex.ReleaseMutex();
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion

        #region Logger

        /// <summary>
        /// Logs under the ScanToManager type rather than this class, so entries from this manager
        /// share that category.
        /// </summary>
        public static void Log(System.Exception ex)
        {
            Logger.Log(typeof(ScanToManager), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(ScanToManager), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(ScanToManager), message, succ);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Passes ScanSource.Auto, which the full overload maps to the automatic paper source.
        /// </summary>
        public override int Scan(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint appIndex)
        {
            return Scan(deviceID, scanTo, scanType, scanMode, ScanSource.Auto, appIndex);
        }

        public override int Scan(string deviceID,
                                    ScanTo scanTo,
                                    ScanType scanType,
                                    ScanMode scanMode,
                                    ScanSource scanSource,
                                    uint appIndex)
        {
            Log("Scan() In, param is (" + deviceID + "," + scanTo + "," + scanType + "," + scanMode + ","  + scanSource + ","  + appIndex + ")");
            // Lock is called outside the try, so a busy return of -6 skips the finally block and
            // never releases a mutex this thread does not hold.
            if (!Lock())
            {
                Log("ScanManager is busy, return directly");
                return -6;
            }
            try
            {
                int result = 0;

                ScanTo actualScanTo;
                string actualApp;
                // Any non-zero code from the index translation is returned unchanged. On success,
                // actualScanTo selects the destination object further down.
                result = TranslateScanToIndexToEnum(deviceID, scanTo, appIndex, out actualScanTo, out actualApp);
                if (result != 0)
                {
                    return result;
                }

                ScanToParameters scanToParameters = new ScanToParameters();
                scanToParameters.deviceID = deviceID;
                scanToParameters.scanTo = scanTo;
                scanToParameters.scanType = scanType;
                scanToParameters.scanMode = scanMode;
                scanToParameters.index = appIndex;
                

                // A null deviceID is stored as an empty string, replacing the value set above.
                scanToParameters.deviceID = deviceID ?? string.Empty;

                // The stored scan settings supply resolution, Scan-As defaults and OCR options,
                // and this object is changed below when OCR is missing.
                ScanSettingsToFile scanSettings = DeviceSettings.GetScanSettings(false);

                ScanJobSettings scanJobSettings = new ScanJobSettings();

                // Duplex is flagged only for AdfDuplex. Auto and any source other than the three
                // named ones fall to the automatic paper source.
                scanJobSettings.AdfDuplex = scanSource == ScanSource.AdfDuplex ? true : false;
                if(scanSource == ScanSource.AdfDuplex)
                {
                    scanJobSettings.PaperSource = Inkjet.Scanning.ScanSource.Duplex;
                }
                else if (scanSource == ScanSource.ADF)
                {
                    scanJobSettings.PaperSource = Inkjet.Scanning.ScanSource.AutomaticDocumentFeeder;
                }
                else if (scanSource == ScanSource.Platen)
                {
                    scanJobSettings.PaperSource = Inkjet.Scanning.ScanSource.Platen;
                }
                else
                {
                    scanJobSettings.PaperSource = Inkjet.Scanning.ScanSource.Auto;
                }

                // Picture mode takes auto-detection and resolution from the picture settings, and
                // every other mode is treated as Document with multi-picture detection off.
                // Automatic uses the stored Scan-As default, while a ScanType outside the three
                // cases leaves ScanType unset by this method.
                if (scanMode == ScanMode.Picture)
                {
                    scanJobSettings.ScanMode = Inkjet.Scanning.ScanMode.Picture;
                    scanJobSettings.DetectMultiplePictures = scanSettings.PictureAutoDetect;
                    scanJobSettings.Resolution = scanSettings.PictureResolution;

                    switch (scanType)
                    {
                        case ScanType.Automatic:
                            scanJobSettings.ScanType = ConvertScanSettingTypeToScaningType(scanSettings.PictureScanAs);
                            break;
                        case ScanType.Colored:
                            scanJobSettings.ScanType = Inkjet.Scanning.ScanType.Colored;
                            break;
                        case ScanType.BlackWhite:
                            scanJobSettings.ScanType = Inkjet.Scanning.ScanType.BlackWhite;
                            break;
                    }
                }
                else
                {
                    scanJobSettings.ScanMode = Inkjet.Scanning.ScanMode.Document;
                    scanJobSettings.DetectMultiplePictures = false;
                    scanJobSettings.Resolution = scanSettings.DocumentResolution;

                    switch (scanType)
                    {
                        case ScanType.Automatic:
                            scanJobSettings.ScanType = ConvertScanSettingTypeToScaningType(scanSettings.DocumentScanAs);
                            break;
                        case ScanType.Colored:
                            scanJobSettings.ScanType = Inkjet.Scanning.ScanType.Colored;
                            break;
                        case ScanType.BlackWhite:
                            scanJobSettings.ScanType = Inkjet.Scanning.ScanType.BlackWhite;
                            break;
                    }
                }

                bool hasOCRInstalled = Installed.Ocr();

                // When OCR is not installed, a Document job that asks for OCR is reset to no OCR
                // with an automatic file type, so the settings in the context carry no OCR
                // request. Picture jobs keep their stored OCR settings.
                if ((hasOCRInstalled == false) &&
                    (scanJobSettings.ScanMode == Inkjet.Scanning.ScanMode.Document) &&
                    (scanSettings.DocumentOcrType != OCRType.NoOCR))
                {
                    scanSettings.DocumentOcrType = OCRType.NoOCR;
                    scanSettings.DocumentFileType = FileFormatDocEnum.Auto;
                }

                ScanToContext context = new ScanToContext();
                context.ScanToParameters = scanToParameters;
                context.ScanSettings = scanSettings;
                context.ScanJobSettings = scanJobSettings;
       
                IScanToDestination scanToInterface;
                // The destination is chosen from actualScanTo, not the raw scanTo, and an unknown
                // value returns -8 before any task is queued.
                if ((result = CreateInterfaceFromEnum(actualScanTo, appIndex, out scanToInterface)) != 0)
                {
                    return result;
                }

                m_ScanToTasks.Add(new ScanToTask(m_TwainInterface, scanToInterface, context));
                result = RunTasks();
                return result;
            }
            finally
            {
                // Clearing here drops the finished or failed task, so the next call starts with an
                // empty list.
                m_ScanToTasks.Clear();
                UnLock();
                Log("Scan() Out");
            }
        }

        private int RunTasks()
        {
            Log("RunTasks() in");
            // Runs the queued tasks in order, skips any already marked Complete, and returns the
            // first non-zero code. A result of 0 means every pending task succeeded. With one task
            // per Scan call, the result is that task's own Run result.
            foreach (ScanToTask scanToTask in m_ScanToTasks)
            {
                if (!scanToTask.Complete)
                {
                    int res;
                    if ((res = scanToTask.Run()) != 0)
                    {
                        return res;

                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Values not listed stay Colored. ColorPicture maps to Colored.
        /// </summary>
        private static Inkjet.Scanning.ScanType ConvertScanSettingTypeToScaningType(ScanAs scanAs)
        {
            // Because the result starts at Colored, only the two grayscale values, Gray and
            // GrayscalePicture, change it to BlackWhite.
            Inkjet.Scanning.ScanType scanType = Inkjet.Scanning.ScanType.Colored;

            switch (scanAs)
            {
                case ScanAs.Gray:
                    scanType = Inkjet.Scanning.ScanType.BlackWhite;
                    break;
                case ScanAs.GrayscalePicture:
                    scanType = Inkjet.Scanning.ScanType.BlackWhite;
                    break;
                case ScanAs.Color:
                    scanType = Inkjet.Scanning.ScanType.Colored;
                    break;
                case ScanAs.Auto:
                    scanType = Inkjet.Scanning.ScanType.Colored;
                    break;
                case ScanAs.ColorPicture:
                    scanType = Inkjet.Scanning.ScanType.Colored;
                    break;
            }
            return scanType;
        }
        #endregion

        #region ScanToManager Common

        private static int CreateInterfaceFromEnum(ScanTo scanTo, uint appIndex, out IScanToDestination scanToInterface)
        {
            // The out value stays null on the -8 path, so callers must check the return code
            // before using it.
            scanToInterface = null;
            switch (scanTo)
            {
                case ScanTo.File:
                    {
                        scanToInterface = new ScanToFile();
                        break;
                    }
                case ScanTo.HomeCenter:
                    {
                        scanToInterface = new ScanToHomeCenter();
                        break;
                    }
                case ScanTo.OtherProgram:
                    {
                        scanToInterface = new ScanToOtherProgram();
                        break;
                    }
                default:
                    {
                        return -8;
                    }
            }
            return 0;
        }
        #endregion

        #region CheckConnectedModel
        /// <summary>
        /// Looks up the connected model's family in the new-settings list first, so a family found
        /// in both lists counts as new. A null model is matched as an empty family name. A family
        /// in neither list throws ArgumentException instead of returning a value.
        /// </summary>
        private static bool IsConnectedPrinterNewModel(ModelMapElement modelConfiguration)
        {
            global::AiOHostService.Properties.Settings settings = global::AiOHostService.Properties.Settings.Default;
            StringCollection newFamilyList = settings.NewSettingsFamilyList;
            string family = (modelConfiguration != null) ? modelConfiguration.Family : string.Empty;

            foreach (string item in newFamilyList)
            {
                if (item == family)
                {
                    return true;
                }
            }

            StringCollection oldFamilyList = settings.OldSettingsFamilyList;

            foreach (string item in oldFamilyList)
            {
                if (item == family)
                {
                    return false;
                }
            }

            throw new ArgumentException("Current conected printer family is not supported.");
        }
        #endregion
    }
}
