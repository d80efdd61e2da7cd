/*
 * Runs one scan-to job per call through a WIA interface created for that call. Scan wins a
 * non-blocking mutex and maps the destination index to a destination value. The context-building
 * overload of GetScanToParameters then gathers the caller's options, the stored scan settings and
 * the device's driver id or IP into one ScanToContext. A destination object and a fresh
 * WIAInterface form a single task that RunTasks executes. The finally block clears the list and
 * releases the mutex only when this call holds it, and a call that finds the mutex held elsewhere
 * returns -6 without waiting.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Drawing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.DeviceSettings;
using Inkjet.Scanning;
using Inkjet.Utilities;
using System.Windows.Forms;
using System.Drawing.Imaging;
using ScanTo = Inkjet.Automation.ScanTo;
using ScanType = Inkjet.Automation.ScanType;
using ScanMode = Inkjet.Automation.ScanMode;
using ScanSource = Inkjet.Automation.ScanSource;

namespace AiOHostService.Scan
{
    internal class WIAScanToManager : BaseScanToManager
    {
        #region Fields
        /// <summary>
        /// Holds at most one task per call, because Scan adds one and its finally block clears the
        /// list when that call held the lock.
        /// </summary>
        private IList<ScanToTask> m_ScanToTasks = new List<ScanToTask>();
        private readonly Object m_SyncObject = new Object();
        /// <summary>
        /// Owned by this instance. A Mutex has thread affinity, so
        /// UnLock must run on the thread that won it.
        /// </summary>
        private System.Threading.Mutex m_SyncMutex = new System.Threading.Mutex();
        #endregion

        #region De-Construction

        /// <summary>
        /// The finalizer passes false, yet still closes this instance's mutex.
        /// </summary>
        ~WIAScanToManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// The mutex is closed whether or not disposing is true. After that, Lock only returns
        /// false, because the null access is caught, and each later Scan on this instance returns -6.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an explicit dispose suppresses the finalizer, which would otherwise run
                // Dispose again.
                GC.SuppressFinalize(this);
            }
            //dispose all managed and unknown resources here.
            if (m_SyncMutex != null)
            {
                m_SyncMutex.Close();
                m_SyncMutex = null;
            }
        }
        #endregion

        #region Thread 
        private bool Lock()
        {
            try
            {
                // With a zero timeout this returns at once: true when the mutex is free or already
                // owned by this thread, and false when another thread owns it. An abandoned mutex
                // or a field set to null by Dispose raises an exception, which also becomes false.
                return m_SyncMutex.WaitOne(0, false);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when the current thread does not own the mutex. The finally block in Scan
        /// calls it only after Lock succeeded.
        /// </summary>
        private bool UnLock()
        {
            try
            {
                
                // Mutex ownership is counted, so each successful Lock on a thread needs one
                // release here before another thread can acquire it.
                m_SyncMutex.ReleaseMutex();
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        #endregion

        #region Generate Scan Setting
        /// <summary>
        /// Copies the caller's options into a ScanToParameters. The later assignment turns a null
        /// deviceID into an empty string, replacing the first one.
        /// </summary>
        private ScanToParameters GetScanToParameters(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint appIndex)
        {
            Logger.Log("GetScanToParameters in");
            ScanToParameters scanToParameters = new ScanToParameters();
            scanToParameters.deviceID = deviceID;
            scanToParameters.scanTo = scanTo;
            scanToParameters.scanType = scanType;
            scanToParameters.scanMode = scanMode;
            scanToParameters.index = appIndex;

            scanToParameters.deviceID = deviceID ?? string.Empty;

            return scanToParameters;
        }

        /// <summary>
        /// Builds job settings from the caller's options and the stored settings. Example: Picture
        /// mode with ScanType.Automatic and a stored PictureScanAs of Gray gives a Picture job at
        /// PictureResolution, scanned BlackWhite, with DetectMultiplePictures taken from
        /// PictureAutoDetect. Any mode other than Picture becomes Document.
        /// </summary>
        private ScanJobSettings GetScanJobSettings(ScanSettingsToFile scanSettings, ScanType scanType, ScanMode scanMode, ScanSource scanSource)
        {
            Logger.Log("GetScanJobSettings in");
            ScanJobSettings scanJobSettings = new ScanJobSettings();

            // Duplex is flagged only for AdfDuplex. Auto and any source not named here fall to the
            // automatic paper source.
            scanJobSettings.AdfDuplex = scanSource == ScanSource.AdfDuplex ? true : false;
            if (scanSource == ScanSource.AdfDuplex)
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

                // A ScanType outside these three cases leaves ScanType as ScanJobSettings
                // initialised it.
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
            return scanJobSettings;
        }

        /// <summary>
        /// This overload assembles the full ScanToContext in order: parameters first, then stored
        /// settings, then job settings derived from them, and finally the OCR reset and device
        /// addressing, applied to those same objects.
        /// </summary>
        private ScanToContext GetScanToParameters(string deviceID, 
                                                  ScanTo scanTo, 
                                                  ScanType scanType, 
                                                  ScanMode scanMode, 
                                                  ScanSource scanSource, 
                                                  uint appIndex)
        {
            ScanToParameters scanToParameters = GetScanToParameters(deviceID, scanTo, scanType, scanMode, appIndex);

            // The returned settings object is changed below when OCR is missing, so the context
            // carries the adjusted values.
            ScanSettingsToFile scanSettings = DeviceSettings.GetScanSettings(true);

            ScanJobSettings scanJobSettings = GetScanJobSettings(scanSettings, scanType, scanMode, scanSource);

            bool hasOCRInstalled = Installed.Ocr();

            // When OCR is not installed, a Document job that requests OCR is reset to no OCR and
            // an automatic file type. Picture jobs are left as stored.
            if ((hasOCRInstalled == false) &&
                (scanJobSettings.ScanMode == Inkjet.Scanning.ScanMode.Document) &&
                (scanSettings.DocumentOcrType != OCRType.NoOCR))
            {
                scanSettings.DocumentOcrType = OCRType.NoOCR;
                scanSettings.DocumentFileType = FileFormatDocEnum.Auto;
            }
            var driverId = "";
            var deviceIp = "";

            // Both lookups run on every call. A non-empty USB driver id wins, the network IP is
            // used only when no driver id was found, and when both are empty the job settings get
            // neither.
            Inkjet.Utilities.DeviceIdUtility.GetDriverIdFromUSBPrinterDeviceId(deviceID, out driverId);

            Inkjet.Utilities.DeviceIdUtility.GetDeviceIPFromNetworkPrinterDeviceId(deviceID, out deviceIp);
            if (driverId != "")
            {
                Log(string.Format("Do Scan, driverId is({0})", driverId));
                scanJobSettings.DriverID = driverId;
            }
            else if (deviceIp != "")
            {
                Log(string.Format("Do Scan, deviceIP is({0})", deviceIp));
                scanJobSettings.DeviceIP = deviceIp;
            }

            var scanToContext = new ScanToContext
            {
                ScanToParameters = scanToParameters,
                ScanSettings = scanSettings,
                ScanJobSettings = scanJobSettings
            };


            return scanToContext;
        }
        #endregion

        #region Interface
        public override int Scan(string deviceID, 
                                 ScanTo scanTo, 
                                 ScanType scanType, 
                                 ScanMode scanMode,
                                 uint appIndex)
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
            // Tracks whether this call won the mutex, because the busy return below happens inside
            // the try and the finally block still runs.
            bool locked = false;
            try
            {
                Log("Scan() In, param is (" + deviceID + "," + scanTo + "," + scanType + "," + scanMode + "," + scanSource + ","  + appIndex + ")");
                if (!(locked = Lock()))
                {
                    Log("ScanManager is busy, return directly");
                    return -6;
                }

                int result = 0;

                ScanTo actualScanTo;
                string actualApp;
                // A non-zero translation code returns at once, and the finally block then clears
                // the list and unlocks, because the lock is held.
                result = TranslateScanToIndexToEnum(deviceID, scanTo, appIndex, out actualScanTo, out actualApp);
                if (result != 0)
                {
                    return result;
                }

                // The context is built from the raw scanTo, while actualScanTo picks the
                // destination object below.
                var context = GetScanToParameters(deviceID, scanTo, scanType, scanMode, scanSource, appIndex);

                IScanToDestination scanToInterface;
                // An unrecognised actualScanTo returns -8 before any task is queued.
                if ((result = CreateInterfaceFromEnum(actualScanTo, appIndex, out scanToInterface)) != 0)
                {
                    return result;
                }
                // A new WIAInterface is created for each call and handed only to this call's task.
                WIAInterface wiaInterface = new WIAInterface();

                m_ScanToTasks.Add(new ScanToTask(wiaInterface, scanToInterface, context));
                result = RunTasks();
                return result;
            }
            finally
            {
                if (locked)
                {
                    // Skipped when the lock was not won, so a busy caller neither empties the list
                    // of the call that holds the lock nor tries to release a mutex it does not
                    // own.
                    m_ScanToTasks.Clear();
                    UnLock();
                }
                Log("Scan() Out");
            }
        }

        private int RunTasks()
        {
            Log("RunTasks() in");
            // Runs pending tasks in list order, skips any marked Complete, and returns the first
            // non-zero code. A result of 0 means all pending tasks succeeded.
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
        /// Values not listed fall back to Colored. ColorPicture maps to Colored.
        /// </summary>
        private static Inkjet.Scanning.ScanType ConvertScanSettingTypeToScaningType(ScanAs scanAs)
        {
            // Only Gray and GrayscalePicture move the result away from its Colored start, to
            // BlackWhite.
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
            // Maps File, HomeCenter and OtherProgram to new destination objects. Any other value
            // leaves the out value null and returns -8, so callers must check the code before
            // using it.
            Logger.Log("CreateInterfaceFromEnum in");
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
    }
}
