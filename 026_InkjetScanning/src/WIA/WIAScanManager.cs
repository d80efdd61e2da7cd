/*
 * Picks one scanner from those a ScannerManager enumerates, copies job settings and an optional
 * region onto it, runs a scan, and reports the result through the WIAScanCompleted event.
 * Assigning ScanSettings selects the scanner by matching identifiers. Scan then clears old .tif
 * files in the target folder, applies the settings through SetScannerSetting, scales the region by
 * the resolution and calls the scanner. A failed or throwing COM scan goes through HandleError,
 * which maps the manager's last error code into the status, error type and message fields that
 * Scan reads when it raises the event.
 */
namespace Inkjet.Scanning.WIA
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.IO;
    using InkjetWiaLib;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// WIAScanManager
    /// </summary>
    public class WIAScanManager
    {
        /// <summary>
        /// Enumerates the attached scanners and holds the last error. The constructor, the lookups,
        /// HandleError and SetWIAWindowHandle all use this one instance.
        /// </summary>
        ScannerManager manager = null;
        private ScanJobSettings m_ScanSetting;
        /// <summary>
        /// Backing delegate for WIAScanCompleted. Scan invokes it once per call, after the outcome
        /// is known.
        /// </summary>
        private event EventHandler<ScanEventArgs> m_WIAScanCompleted;
        private string m_TempPath;
        /// <summary>
        /// These result fields are written by Scan and HandleError and read at the end of Scan to
        /// build the event arguments.
        /// </summary>
        private ScanErrorType m_ErrorType;
        private ScanEventType m_ScanStatus;
        /// <summary>
        /// Set true just before the scanner call. It goes back to false on success, in HandleError,
        /// or on any other exception.
        /// </summary>
        private bool m_IsScanning;
        private bool m_IsPreview;
        private string m_ErrorMsg;

        /// <summary>
        /// WIAScanManager
        /// </summary>
        public WIAScanManager()
        {
            manager = new ScannerManager();
            m_ScanSetting = new ScanJobSettings();

            // Defaults to the first enumerated scanner. Assigning ScanSettings with any identifier
            // set replaces this choice.
            if (manager.GetScannerCount() > 0)
            {
                CurrentScanner = manager.GetScannerAt(0);
            }
            else
            {
                CurrentScanner = null;
            }

            // With no region, Scan sends zero offsets and sizes to the scanner.
            ScanRegion = null;
        }

        public Scanner CurrentScanner { get; set; }

        public ScanRegion ScanRegion { get; set; }

        public ScanJobSettings ScanSettings
        {
            get
            {
                return m_ScanSetting;
            }
            set
            {
                LoggerManager.Default.WriteLog("Get settings", LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                var sign = value;
                Scanner tempScanner = null;

                //find current scanner.
                if (sign.DriverID != null || sign.DeviceIP != null || sign.SerialNum != null || sign.PrinterName != null)
                {
                    // Each lookup runs only if its identifier is set
                    // and no earlier lookup found a scanner. The order is driver ID, serial
                    // number, IP, then name. A null identifier is skipped.
                    if (sign.DriverID != null && tempScanner == null)
                    {
                        LoggerManager.Default.WriteLog("Find scanner by DriverID -->>" + sign.DriverID, LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                        // IDs longer than four characters are cut to their last four, so
                        // "DRV-0042" becomes "0042". Shorter IDs are passed whole, and
                        // GetScannerByDriverIDNumber cuts each scanner's ID the same way before
                        // comparing.
                        tempScanner = GetScannerByDriverIDNumber(sign.DriverID.Length > 4 ? GetDriverIDNumber(sign.DriverID) : sign.DriverID);
                    }
                    if (sign.SerialNum != null && tempScanner == null)
                    {
                        LoggerManager.Default.WriteLog("Find scanner by SerialNum -->>" + sign.SerialNum, LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                        tempScanner = GetScannerBySerialNum(sign.SerialNum);
                    }
                    if (sign.DeviceIP != null && tempScanner == null)
                    {
                        LoggerManager.Default.WriteLog("Find scanner by DeviceIP -->>" + sign.DeviceIP, LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                        tempScanner = GetScannerByDeviceIP(sign.DeviceIP);
                    }
                    if (sign.PrinterName != null && tempScanner == null)
                    {
                        LoggerManager.Default.WriteLog("Find scanner by PrinterName -->>" + sign.PrinterName, LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                        tempScanner = GetScannerByName(sign.PrinterName);
                    }

                    // This replaces the scanner picked in the constructor, or by an earlier
                    // assignment, even with null. It happens before the settings are stored.
                    CurrentScanner = tempScanner;
                }

                // The settings are stored whether or not a scanner was found. A null
                // CurrentScanner only surfaces when Scan is called.
                m_ScanSetting = value;
            }
        }

        /// <summary>
        /// WIAScanCompleted
        /// </summary>
        public event EventHandler<ScanEventArgs> WIAScanCompleted
        {
            add
            {
                // Explicit accessors wrap the private delegate so that Scan can invoke it
                // directly.
                m_WIAScanCompleted += value;
            }
            remove
            {
                m_WIAScanCompleted -= value;
            }
        }

        public void Scan(string path, bool isPreview)
        {
            // This runs before the scanner check, so old .tif files are deleted even when Scan
            // then throws for a missing scanner.
            ClearScanTempFiles(path);

            // Status and error type are reset on each call so a previous result can't reach this
            // event. HandleError overwrites them on failure.
            m_ScanStatus = ScanEventType.Start;
            m_ErrorType = ScanErrorType.NONE;
            m_IsPreview = isPreview;

            LoggerManager.Default.WriteLog("Scan preparing..", LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
            if (CurrentScanner == null)
            {
                string message = "Can not find scanner.";
                throw new ScanException(message, ScanErrorType.TwainSourceNotExist);
            }

            // Settings go onto the scanner first. The region below is scaled by the same
            // m_ScanSetting.Resolution.
            SetScannerSetting();

            m_TempPath = path;

            if (ScanRegion != null)
            {
                // Each edge is multiplied by the resolution and truncated by the int cast. For
                // example, Left 1.5 at resolution 200 gives XOffset 300, and Top 0.333 at 300
                // gives 99.9, which becomes 99.
                CurrentScanner.XOffset = (int)(ScanRegion.Left * m_ScanSetting.Resolution);
                CurrentScanner.YOffset = (int)(ScanRegion.Top * m_ScanSetting.Resolution);
                CurrentScanner.Width = (int)(ScanRegion.Width * m_ScanSetting.Resolution);
                CurrentScanner.Height = (int)(ScanRegion.Height * m_ScanSetting.Resolution);
            }
            else
            {
                CurrentScanner.XOffset = 0;
                CurrentScanner.YOffset = 0;
                CurrentScanner.Width = 0;
                CurrentScanner.Height = 0;
            }

            try
            {
                LoggerManager.Default.WriteLog("Scan begining..", LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                m_IsScanning = true;
                // A false result is a failure reported by the driver. Like a COMException, it is
                // turned into status and error fields by HandleError.
                bool scanResult = CurrentScanner.Scan(path, isPreview);
                if (scanResult)
                {
                    m_IsScanning = false;
                    m_ScanStatus = ScanEventType.ScanComplete;
                    LoggerManager.Default.WriteLog("WiaScanManager scan success.", LoggerIndex.DEFAULT, LogCategory.Information, this);
                }
                else
                {
                    HandleError();
                    LoggerManager.Default.WriteLog("WiaScanManager scan failed.", LoggerIndex.DEFAULT, LogCategory.Information, this);
                }
                LoggerManager.Default.WriteLog("Scan end..", LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
            }
            catch (COMException err)
            {
                LoggerManager.Default.WriteLog("Scan error.. \n" + err.Message, LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                HandleError();
            }
            catch (Exception ex)
            {
                // Any other exception ends the scan as Failure without reading the manager's error
                // code, so m_ErrorType stays NONE.
                LoggerManager.Default.WriteException(ex, LoggerIndex.DEFAULT, this);
                m_ScanStatus = ScanEventType.Failure;
                m_IsScanning = false;
            }

            // Only WIAShowError carries the driver message saved by HandleError. Cancel,
            // ScanComplete and Failure reach the last branch with an empty message and no error
            // type.
            if (m_ScanStatus == ScanEventType.Error && m_ErrorType != ScanErrorType.NONE)
            {
                m_WIAScanCompleted(this, new ScanEventArgs(m_ScanStatus, "", m_ErrorType));
            }
            else if (m_ScanStatus == ScanEventType.WIAShowError)
            {
                m_WIAScanCompleted(this, new ScanEventArgs(m_ScanStatus, m_ErrorMsg, m_ErrorType));
            }
            else
            {
                m_WIAScanCompleted(this, new ScanEventArgs(m_ScanStatus, ""));
            }
        }

        /// <summary>
        /// set handle for wia serames.
        /// </summary>
        /// <param name="handle"></param>
        public void SetWIAWindowHandle(IntPtr handle)
        {
            // The IntPtr is converted to long for the manager call, which keeps its full value in
            // both 32-bit and 64-bit processes.
            manager.SetParentHanle((long)handle);
        }

        public void ClearScanTempFiles(string path)
        {
            try
            {
                // A missing folder is not an error; nothing is deleted.
                if (Directory.Exists(path))
                {
                    DirectoryInfo directory = new DirectoryInfo(path);

                    foreach (FileInfo file in directory.GetFiles())
                    {
                        // Only files directly in the folder with the exact extension ".tif" are
                        // removed. The comparison is case-sensitive, so ".TIF" and ".tiff" files
                        // stay.
                        if (file.Extension == ".tif")
                        {
                            file.Delete();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any exception stops the loop and leaves the remaining files in place. It is
                // logged rather than thrown, so Scan carries on.
                LoggerManager.Default.WriteException(err, LoggerIndex.DEFAULT, this);
                LoggerManager.Default.WriteLog("Fail to clear scan temp folder.", LoggerIndex.DEFAULT, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Get driver id number by driverID
        /// </summary>
        /// <param name="driverID"></param>
        /// <returns></returns>
        private string GetDriverIDNumber(string driverID)
        {
            string driverIDNumber = "";
            // Only strings longer than four characters give their last four; anything of four or
            // fewer, including "", gives "". A scanner whose DriverID has four or fewer characters
            // can therefore only match an empty search value.
            if (driverID != "" && driverID.Length > 4)
            {
                driverIDNumber = driverID.Substring(driverID.Length - 4);
            }
            return driverIDNumber;
        }

        /// <summary>
        /// Get current scanner by driver id number.
        /// </summary>
        /// <param name="driverIDNumber"></param>
        /// <returns></returns>
        private Scanner GetScannerByDriverIDNumber(string driverIDNumber)
        {
            Scanner scanner = null;

            // Linear search in the manager's index order. The first scanner whose shortened ID
            // equals the argument wins, and null is returned when none does.
            for (int index = 0; index < manager.GetScannerCount(); index++)
            {
                LoggerManager.Default.WriteLog(string.Format("Scanner[{0}].DriverID-->>{1}", index, manager.GetScannerAt(index).DriverID), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);

                if (GetDriverIDNumber(manager.GetScannerAt(index).DriverID) == driverIDNumber)
                {
                    scanner = manager.GetScannerAt(index);
                    break;
                }
            }

            if (scanner == null)
            {
                LoggerManager.Default.WriteLog("Fail to get current scanner by driver id number.", LoggerIndex.DEFAULT, LogCategory.Error, this);
            }

            return scanner;
        }
        /// <summary>
        /// Get current scanner by serial number
        /// </summary>
        /// <param name="serialNum"></param>
        /// <returns></returns>
        private Scanner GetScannerBySerialNum(string serialNum)
        {
            Scanner scanner = null;

            for (int index = 0; index < manager.GetScannerCount(); index++)
            {
                LoggerManager.Default.WriteLog(string.Format("Scanner[{0}].SerialNumber-->>{1}", index, manager.GetScannerAt(index).SerialNumber), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);

                // Exact, case-sensitive string equality. The setter only calls this when SerialNum
                // is non-null.
                if (manager.GetScannerAt(index).SerialNumber == serialNum)
                {
                    scanner = manager.GetScannerAt(index);
                    break;
                }
            }

            if (scanner == null)
            {
                LoggerManager.Default.WriteLog("Fail to get current scanner by serialNum -> " + serialNum, LoggerIndex.DEFAULT, LogCategory.Error, this);
            }

            return scanner;
        }

        /// <summary>
        /// Get current scanner by device ip
        /// </summary>
        /// <param name="deviceIP"></param>
        /// <returns></returns>
        private Scanner GetScannerByDeviceIP(string deviceIP)
        {
            Scanner scanner = null;

            for (int index = 0; index < manager.GetScannerCount(); index++)
            {
                LoggerManager.Default.WriteLog(string.Format("Scanner[{0}].ip-->>{1}", index, manager.GetScannerAt(index).HostName), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);

                // The IP is compared as text against each scanner's HostName, so only identical
                // strings match.
                if (manager.GetScannerAt(index).HostName == deviceIP)
                {
                    scanner = manager.GetScannerAt(index);
                    break;
                }
            }

            if (scanner == null)
            {
                LoggerManager.Default.WriteLog("Fail to get current scanner by device ip.", LoggerIndex.DEFAULT, LogCategory.Error, this);
            }

            return scanner;
        }

        /// <summary>
        /// Get current scanner by printer name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Scanner GetScannerByName(string name)
        {
            Scanner scanner = null;

            for (int index = 0; index < manager.GetScannerCount(); index++)
            {
                LoggerManager.Default.WriteLog(string.Format("Scanner[{0}].Name-->>{1}", index, manager.GetScannerAt(index).Name), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);

                // Same first-match search, on the scanner's Name.
                if (manager.GetScannerAt(index).Name == name)
                {
                    scanner = manager.GetScannerAt(index);
                    break;
                }
            }

            if (scanner == null)
            {
                LoggerManager.Default.WriteLog("Fail to get current scanner by printerName.", LoggerIndex.DEFAULT, LogCategory.Error, this);
            }

            return scanner;
        }

        /// <summary>
        /// Set current scanner setting
        /// </summary>
        private void SetScannerSetting()
        {
            // Missing settings throw. A missing scanner just skips the copy, though Scan has
            // already rejected that case.
            if (m_ScanSetting == null)
            {
                throw new InvalidOperationException("Please set ScanSettings first.");
            }
            if (CurrentScanner == null)
            {
                return;
            }
            switch (m_ScanSetting.PaperSource)
            {
                // Automatic derives the source from the mode. Documents use duplex when AdfDuplex
                // is set, whatever SADFSupported says, then the feeder if supported, else the
                // flatbed. Pictures use the flatbed, and any other mode leaves the scanner's
                // source unchanged.
                case ScanSource.Automatic:
                    if (m_ScanSetting.ScanMode == ScanMode.Document)
                    {
                        if (m_ScanSetting.AdfDuplex)
                        {
                            CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_DUP;
                        }
                        else if (CurrentScanner.SADFSupported)
                        {
                            CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_FEEDER;
                        }
                        else
                        {
                            CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_FLATEN;
                        }
                    }
                    else if (m_ScanSetting.ScanMode == ScanMode.Picture)
                    {
                        CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_FLATEN;
                    }
                    break;

                case ScanSource.Platen:
                    CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_FLATEN;
                    break;

                case ScanSource.ADFSingleSided:
                    CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_FEEDER;
                    break;

                case ScanSource.ADFDoubleSided:
                    CurrentScanner.SCANSRCTYPE = SCANSRCTYPE.SST_DUP;
                    break;
            }

            // None of these switches has a default, so an unlisted value leaves the scanner's
            // previous setting in place.
            switch (m_ScanSetting.ScanMode)
            {
                case ScanMode.Document:
                    CurrentScanner.SCANCONTENTTYPE = SCANCONTENTTYPE.SCT_DOCUMENT;
                    break;
                case ScanMode.Picture:
                    CurrentScanner.SCANCONTENTTYPE = SCANCONTENTTYPE.SCT_PHOTO;
                    break;
            }

            switch (m_ScanSetting.ScanType)
            {
                case ScanType.BlackAndWhite:
                    CurrentScanner.SCANCOLORMODE = SCANCOLORMODE.SCM_BLACKANDWHITE;
                    break;
                case ScanType.Gray:
                    CurrentScanner.SCANCOLORMODE = SCANCOLORMODE.SCM_GRAY;
                    break;
                case ScanType.Color:
                    CurrentScanner.SCANCOLORMODE = SCANCOLORMODE.SCM_COLOR;
                    break;
            }

            CurrentScanner.Resolution = m_ScanSetting.Resolution;
        }

        /// <summary>
        /// Handle wia error code, and remind user with different info.
        /// </summary>
        private void HandleError()
        {
            m_IsScanning = false;
            WIA_ERROR_CODE errorCode = 0;
            string errorMsg = "";

            // Reads the code and text the manager recorded for its last operation. Scan reads the
            // fields set below once this returns.
            errorCode = manager.GetLastErrorCode();
            errorMsg = manager.GetLastErrorInfo();
            LoggerManager.Default.WriteLog(string.Format("Wia scan error code ->>{0}", errorCode), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
            LoggerManager.Default.WriteLog(string.Format("Wia scan error msg ->>{0}", errorMsg), LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
            switch ((long)errorCode)
            {
                // Cancel sets only the status. m_ErrorType stays NONE and m_ErrorMsg keeps its old
                // value, which Scan does not send for Cancel.
                case 1007L:
                    // cancel scan
                    LoggerManager.Default.WriteLog("Scan canceled.", LoggerIndex.DEFAULT, LogCategory.Diagnostic, this);
                    m_ScanStatus = ScanEventType.Cancel;
                    break;

                case -2145320954L:
                    // busy
                    m_ErrorType = ScanErrorType.WIAScannerIsBusy;
                    m_ScanStatus = ScanEventType.WIAShowError;
                    m_ErrorMsg = errorMsg;
                    break;

                case -2145320958L:
                    // paper jam
                    m_ErrorType = ScanErrorType.WIAScannerJamPaper;
                    m_ScanStatus = ScanEventType.WIAShowError;
                    m_ErrorMsg = errorMsg;
                    break;

                // Maps to WIALowMemory. Every code other than cancel ends as WIAShowError, with
                // the driver text kept in m_ErrorMsg.
                case 1008L:
                    m_ErrorType = ScanErrorType.WIALowMemory;
                    m_ScanStatus = ScanEventType.WIAShowError;
                    m_ErrorMsg = errorMsg;
                    break;

                // Any unlisted code falls back to WIAGeneralError.
                default:
                    m_ErrorType = ScanErrorType.WIAGeneralError;
                    m_ScanStatus = ScanEventType.WIAShowError;
                    m_ErrorMsg = errorMsg;
                    break;
            }
        }
    }
}
