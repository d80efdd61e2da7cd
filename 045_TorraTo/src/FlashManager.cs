/*
 * Drives a firmware update for printers reached through an SDK: it finds online printers, reads
 * their firmware versions, and compares them with a version list downloaded from the web. For a
 * selected printer, FlashPrinterStart downloads the firmware files. When the download finishes, a
 * fixed chain runs: load the command row, set the working directory, check the file version, check
 * printer readiness and start the device monitor. After FlashPrinterConfirm,
 * OnMessageRequestComplete steps through the device monitor's replies and sends the next request
 * each time. Every failure goes through Error, which sets a shared flag that later steps check,
 * and a timer reports progress and raises a timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Data;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Configuration;
using TorraTo.Properties;
using Inkjet.Utilities;
using TorraTo.Statistics;

namespace TorraTo
{
    /// <summary>
    /// Owns the full update sequence for one selected printer at a time. Callers must call StartUp
    /// first and ShutDown last, and must wait for TaskProgress.INITIALIZED before starting a flash.
    /// </summary>
    public class FlashManager
    {
        #region DLL imports

        /// <summary>
        /// Reads the version stored in an upgrade file. A return of 0 means success, and the
        /// version arrives in the ref argument. GetRBNVersion loads a model-specific romtool.dll
        /// with LoadLibrary just before this call and frees it just after.
        /// </summary>
        [DllImport("romtool.dll", EntryPoint = "GetRomVersion")]
        static extern int GetRomVersion(string path, ref int version);
        
        #endregion
        #region Members

        /// <summary>
        /// Column names looked up in the command table row that LoadCommandSetData picks for the
        /// model. The *_COMMAND columns give the command text and the *_OPTIONS columns give the
        /// arguments appended after the file path.
        /// </summary>
        const string PRINTER_MODEL = "model";
        const string PRINTER_MODEL_DIR = "path";
        const string ENTER_UPGRADE_COMMAND = "enter";
        const string EXIT_UPGRADE_COMMAND = "exit";
        const string READ_COMMAND = "read";
        const string READ_OPTIONS = "read_options";
        const string WRITE_COMMAND = "write";
        const string WRITE_OPTIONS = "write_options";
        const string LOAD_COMMAND = "load";
        const string LOAD_OPTIONS = "load_options";
        const string FLASH_COMMAND = "flash";
        const string FLASH_OPTIONS = "flash_options";
        const string RESET_COMMAND = "reset";
        /// <summary>
        /// Timer period in milliseconds. m_Timer_Tick adds it to the elapsed time and also uses it
        /// to build the 60-tick timeout threshold.
        /// </summary>
        const int    PROGRESS_UPDATE_INTERVAL = 10000;
        const string RomToolFilename = "romtool.dll";

        readonly AiOPrinters m_AiOPrinters = new AiOPrinters();
        /// <summary>
        /// Keyed by printer name and rebuilt from scratch on every RefreshPrinterInfos. It holds
        /// only online printers whose firmware version could be read.
        /// </summary>
        readonly Dictionary<string, PrinterFWInfos> m_PrinterFWInfos = new Dictionary<string, PrinterFWInfos>();
        /// <summary>
        /// Set by FlashPrinterStart. Every later step looks the selected printer up by this name,
        /// so it stays empty, and CurrentSelectedPrinterInfos stays null, until a flash is started.
        /// </summary>
        private string m_CurrentSelectedPrinterName = string.Empty;
        /// <summary>
        /// Files that ShutDown deletes one by one, skipping any that no longer exist.
        /// </summary>
        readonly List<string> m_TempFiles = new List<string>();
        /// <summary>
        /// Working directory captured at construction. GetUpgradeFiles may change the process-wide
        /// current directory, and ShutDown restores it from this value.
        /// </summary>
        private string m_BackCurrentWorkingDir = string.Empty;

        bool m_ConnectedPrintersInitialized;
        /// <summary>
        /// Set by Error and never cleared within this class. After it is set, TaskProgressChange
        /// drops progress reports and the download-finished chain skips its remaining steps.
        /// </summary>
        bool m_ErrorExists;
        DeviceMonitor m_DeviceMonitor;
        MessageRequestCompleteEventHandler m_OnMessageRequestCompleteEvent;
        /// <summary>
        /// Row of the command table for the selected model. It is null until LoadCommandSetData
        /// finds a match, and the upgrade-mode, read, write, flash and reset requests all read
        /// their command text from it.
        /// </summary>
        DataRow m_CommandRow;
        System.Threading.Timer m_Timer;
        volatile bool m_bRunTimer; // switch timer's threadfunction's  running state(for sync with UI, for less waste, and for rigoress, no delay even in worst case)
        /// <summary>
        /// Milliseconds counted since the last StartTimer or StopTimer, compared against the
        /// timeout in m_Timer_Tick.
        /// </summary>
        int m_TimeInTask;
        /// <summary>
        /// Value reported by the ticking progress indicator. It climbs by one per tick and wraps
        /// from 100 back to 0.
        /// </summary>
        int m_OperationProgress;
        /// <summary>
        /// Last task state passed through TaskProgressChange or assigned directly by the confirm
        /// and cancel methods. FlashPrinterConfirm accepts the call only when this is
        /// FLASH_NEED_CONFIRM.
        /// </summary>
        TaskProgress m_TaskProgress;
        /// <summary>
        /// True from the start of a firmware download until ProgressFinished. While it is set, the
        /// timer's timeout does not raise an error, and ShutDown cancels the transfer.
        /// </summary>
        private bool m_IsDownloading = false;
        private WebDownloader m_Downloader;
        private string m_DownloadFolder = string.Empty;
        #endregion

        #region Events

        public event TaskProgressEventHandler EventTaskProgressChanged;
        public event ErrorEventHandler EventErrorOccur;
        public event StatusChangeEventHandler EventStatusChanged;
        public event OperationProgressEventHandler EventOperationProgress;
        public event DownloadProgressEvnetHandler EventDownloadProgress;

        #endregion

        #region Helpers

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(FlashManager), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(FlashManager), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(FlashManager), message, succ);
        }

        /// <summary>
        /// Every failure path funnels through here. It logs the error, latches m_ErrorExists, then
        /// notifies subscribers, so handlers already see ErrorExists as true.
        /// </summary>
        void Error(string message, ErrorType errorType, ErrorCode errorCode)
        {
            Log("Error, ErrorType(" + errorType + "), ErrorMessage(" + message + ")");

            m_ErrorExists = true;
            if (EventErrorOccur != null)
            {
                EventErrorOccur(message, errorType, errorCode);
            }
        }

        void OperationProgressChange(int progress)
        {
            Log("OperationProgressChange(" + progress + ")");

            if (EventOperationProgress != null)
            {
                EventOperationProgress(progress);
            }
        }

        /// <summary>
        /// Returns without recording or raising anything once an error has been latched. This keeps
        /// an earlier error from being overwritten by a later success state such as FLASH_STARTED.
        /// </summary>
        void TaskProgressChange(TaskProgress taskProgress)
        {
            if (ErrorExists)
            {
                return;
            }

            Log("TaskProgressChange(" + taskProgress + ")");

            m_TaskProgress = taskProgress;
            if (EventTaskProgressChanged != null)
            {
                EventTaskProgressChanged(taskProgress);
            }
        }

        /// <summary>
        /// Stops and then restarts the timer around the event, and both calls zero the elapsed
        /// time. Each status message therefore restarts the ten-minute timeout countdown and leaves
        /// the timer running, even if it was stopped before.
        /// </summary>
        void StatusChange(string message)
        {
            Log("StatusChange(" + message + ")");

            StopTimer();

            if (EventStatusChanged != null)
            {
                EventStatusChanged(message);
            }

            StartTimer();
        }

        void DownloadProgressChange(string message, int progress)
        {
            Log(string.Format("DownloadProgressChange(message:{0} progress:{1})", message, progress));

            if (EventDownloadProgress != null)
            {
                EventDownloadProgress(message, progress);
            }
        }

        /// <summary>
        /// Directory of this assembly. It is the base for the update-URL override file, the
        /// per-model command directories and the NvmAiO files used by Read and Write.
        /// </summary>
        static string AssemblyPath
        {
            get
            {
                return Path.GetDirectoryName(typeof(FlashManager).Assembly.Location);
            }
        }

        #endregion

        #region Properties

        public bool ErrorExists
        {
            get
            {
                return m_ErrorExists;
            }
        }

        public ICollection<PrinterFWInfos> PrinterFWInfos
        {
            get
            {
                return m_PrinterFWInfos.Values;
            }
        }

        /// <summary>
        /// Returns an empty string until the printer collection reports it is initialized, so
        /// callers need no null check before discovery finishes.
        /// </summary>
        public string CurrentPrinterName
        {
            get
            {
                if (!m_AiOPrinters.IsInitialized)
                {
                    return string.Empty;
                }

                return m_AiOPrinters.CurrentPrinter.PrinterName;
            }
        }

        /// <summary>
        /// Returns null when no flash has been started or when the selected printer dropped out of
        /// the last refresh. Callers such as FlashPrinterConfirm check for null, but the
        /// download-finished chain passes the result on as it is.
        /// </summary>
        public PrinterFWInfos CurrentSelectedPrinterInfos
        {
            get
            {
                if (m_PrinterFWInfos.ContainsKey(m_CurrentSelectedPrinterName))
                {
                    return m_PrinterFWInfos[m_CurrentSelectedPrinterName];
                }

                return null;
            }
        }

        #endregion

        #region Constructor

        public FlashManager()
        {
            m_BackCurrentWorkingDir = Directory.GetCurrentDirectory();
        }

        #endregion

        #region Timer

        /// <summary>
        /// Only arms the flag read by the thread-pool callback; the System.Threading.Timer itself
        /// keeps firing every interval and each firing is ignored while the flag is false.
        /// </summary>
        void StartTimer()
        {
            m_bRunTimer = true;
            m_TimeInTask = 0;
            Log("StartTimer");
        }

        void StopTimer()
        {
            m_bRunTimer = false;
            m_TimeInTask = 0;
            Log("StopTimer");
        }

        /// <summary>
        /// Reports SdkVersionNotCompatible when the SDK reports a version below 6, and
        /// SdkVersionCheckException when the query throws. Neither case throws to the caller;
        /// FlashPrinterStart goes on, and the latched error then blocks the download.
        /// </summary>
        void CheckSDKVersion(IAiOSDK sdk)
        {
            try
            {
                uint minSDK = 6;
                uint sdkVersion = sdk.GetSDKVersion();
                if (sdkVersion < minSDK)
                {
                    Error(string.Format(Resources.MinimumSDKVersion, minSDK, sdkVersion), ErrorType.APPLICATION, ErrorCode.SdkVersionNotCompatible);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Error(Resources.GetSDKVersionFailed, ErrorType.APPLICATION, ErrorCode.SdkVersionCheckException);
            }
        }

        #endregion

        #region Startup / Shutdown

        /// <summary>
        /// Must run before any other public method, because it sets the download folder, creates
        /// the timer and begins printer discovery that later ends in the Initialized event.
        /// </summary>
        public void StartUp()
        {
            Log("StartUp");

            m_DownloadFolder = DownloadFolderManager.Initalize();
            // Initialize elapsed time timer
            m_Timer = new System.Threading.Timer(
                obj =>
                    {
                        // The timer's state object is this instance, so the callback reads the
                        // flag through the instance it receives. It runs on a thread-pool thread,
                        // which is why m_bRunTimer is volatile.
                        if (obj is FlashManager)
                        {
                            FlashManager fm = obj as FlashManager;
                            if (fm.m_bRunTimer)
                            {
                                fm.m_Timer_Tick(obj, null);
                            }
                        }
                    },
                this,
                0,
                PROGRESS_UPDATE_INTERVAL);

            // Now connect to printers.
            m_AiOPrinters.Initialize(string.Empty); // initialize with all drivers
            m_AiOPrinters.Initialized += new EventHandler(m_ConnectedPrinters_Initialized);
            // Besides showing the message, this starts the timer, so printer discovery is covered
            // by the same ten-minute timeout as the flash itself.
            StatusChange(Resources.ConnectingToPrinterTakeFewMintues);
        }

        /// <summary>
        /// Runs when printer discovery completes. It marks discovery done so RefreshPrinterInfos
        /// stops returning early, builds the printer list and then announces INITIALIZED.
        /// </summary>
        void m_ConnectedPrinters_Initialized(object sender, EventArgs args)
        {
            m_ConnectedPrintersInitialized = true;
            RefreshPrinterInfos();
            TaskProgressChange(TaskProgress.INITIALIZED);
        }

        /// <summary>
        /// Runs every 10000 ms while the timer is armed. After 60 consecutive ticks with no
        /// StartTimer, StopTimer or StatusChange in between, the total reaches 600000 ms and a
        /// timeout error is raised, unless a download is in progress.
        /// </summary>
        void m_Timer_Tick(object sender, EventArgs e)
        {
            Log("Timer tick");

            m_TimeInTask += PROGRESS_UPDATE_INTERVAL;
            // The threshold is 10000 * 60 = 600000 ms. Because elapsed time keeps growing after
            // the first timeout, every later tick raises the error again until the timer is
            // stopped or restarted.
            if (m_TimeInTask >= PROGRESS_UPDATE_INTERVAL*60)
            {
                if (!m_IsDownloading)
                {
                    LoggerManager.Default.WriteLog(string.Format("Timer time out after {0} ms", m_TimeInTask),
                                                   LogCategory.Error,
                                                   LogCategory.None,
                                                   this);
                    Error(Resources.TimeOut, ErrorType.APPLICATION, ErrorCode.TimeOutError);
                }
            }							

            // Trace: 99 becomes 100 on one tick, and on the next tick 100 becomes 0, so the
            // reported value sweeps 0..100 and then starts over.
            if (m_OperationProgress < 100)
            {
                m_OperationProgress++;
            }
            else
            {
                m_OperationProgress = 0;
            }

            OperationProgressChange(m_OperationProgress);
        }

        /// <summary>
        /// The working directory is restored first so it is reset even if a later cleanup step
        /// throws. The download folder is cleared in finally, so that step runs on every path.
        /// </summary>
        public void ShutDown()
        {
            Log("ShutDown");
            Directory.SetCurrentDirectory(m_BackCurrentWorkingDir);
            try
            {
                if (m_Timer != null)
                {
                    m_Timer.Dispose();
                }
                if (m_Downloader != null)
                {
                    if (m_IsDownloading)
                    {
                        m_Downloader.CancelDownloadFiles();
                    }
                    // Handlers are detached after any cancel, so the finished and error callbacks
                    // cannot run the flash chain on a manager that is shutting down.
                    m_Downloader.ProgressChanged -= m_Downloader_ProgressChanged;
                    m_Downloader.ProgressFinished -= m_Downloader_ProgressFinished;
                    m_Downloader.Error -= m_Downloader_Error;
                }
                if (m_DeviceMonitor != null)
                {
                    m_DeviceMonitor.Stop();
                    // Fixed wait after stopping the device monitor. Temp files and the download
                    // folder are removed only after this pause.
                    Thread.Sleep(4000); // Wait for thread to end. 4 seconds should be enough. No need for DoEvents.
                }
                m_DeviceMonitor = null;

                foreach (string tempFile in m_TempFiles)
                {
                    if (File.Exists(tempFile))
                    {
                        // Each deletion has its own catch, so one locked file does not stop the
                        // remaining temp files from being removed.
                        try
                        {
                            File.Delete(tempFile);
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogCategory.Error, this);
                            Log(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Log(ex);
            }
            finally
            {
                DownloadFolderManager.ClearDownloadFolder();
            }
        }

        /// <summary>
        /// Re-calls initialization function on connected printers so we can get the latest info.
        /// </summary>
        public void RefreshPrinterInfos()
        {
            // Returns without touching the list until discovery has finished, so an early call
            // does not clear existing entries.
            if (!m_ConnectedPrintersInitialized)
            {
                return;
            }

            // Cleared up front, so a refresh that fails on the web check leaves no entries at all;
            // printers that went offline also disappear.
            m_PrinterFWInfos.Clear();

            // This first pass only decides whether any printer is online. The web version list is
            // fetched only in that case, and offline-only setups go straight to the ConnectedNone
            // error below.
            int onlinePrinterCount = 0;
            foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
            {
                if (printer.ConnectionStatus == Inkjet.Hardware.ConnectionStatus.Online)
                {
                    onlinePrinterCount++;
                }
            }

            // if network printer has been removed, need loop all the printers list
            if (onlinePrinterCount > 0)
            {
                // Each of these early returns leaves the dictionary empty and reports its own
                // error. The ConnectedNone error below is skipped because the method has already
                // returned.
                if (!InternetStatus.IsConnectedToInternet())
                {
                    Error(Resources.WebConnectionRequired, ErrorType.APPLICATION, ErrorCode.WebConnectionRequired);
                    return;
                }

                if (!GetWebVersions())
                {
                    return;
                }

                List<VersionInfo> versionList = ReadVersionDataFromXML();
                if (versionList == null)
                {
                    return;
                }

                StopTimer();

                // The count is rebuilt in this second pass over the same collection, so it again
                // reflects online printers.
                onlinePrinterCount = 0;
                foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
                {
                    if (printer.ConnectionStatus == Inkjet.Hardware.ConnectionStatus.Online)
                    {
                        onlinePrinterCount++;
                        PrinterFWInfos printerFWInfos = new PrinterFWInfos();
                        // The SDK is chosen by the printer's driver name and then pointed at this
                        // printer before any query, because later SDK calls act on the selected
                        // printer.
                        IAiOSDK sdk = SDKService.Select(printer.DriverName);
                        try
                        {
                            sdk.SelectPrinter(printer.PrinterName);
                            uint vmaj = 0, vmin = 0;
                            string ver = null;
                            sdk.GetFWVersion(out vmaj, out vmin, out ver);
                            printerFWInfos.PrinterName = printer.PrinterName;
                            printerFWInfos.ModelName = printer.ModelName;
                            printerFWInfos.SerialNumber = printer.SerialNumber;
                            printerFWInfos.MajorVersion = vmaj;
                            printerFWInfos.MinorVersion = vmin;
                            printerFWInfos.Version = ver;
                            printerFWInfos.GetFWSucc = true;
                            printerFWInfos.IsUSB = printer.ConnectionType == ConnectionType.USB;
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogCategory.Error, this);
                            Log(ex);
                            printerFWInfos.GetFWSucc = false;
                            // If the firmware version cannot be read, the printer is skipped
                            // entirely and never added to the dictionary; it still counts as
                            // online, so the ConnectedNone error is not raised for it.
                            continue;
                        }
                        // Example with the default format: major 3 and minor 45 give 3.45. For the
                        // six models in the second switch group the minor part is padded to six
                        // digits, giving 3.000045.
                        printerFWInfos.PaddedVersion = GetPaddedFWVersion(printerFWInfos.ModelName,
                                                                          printerFWInfos.MajorVersion,
                                                                          printerFWInfos.MinorVersion);
                        try
                        {
                            // Capabilities are refreshed before the RBN and firmware-upgrade
                            // capabilities are read. A failed refresh is only logged, and the
                            // reads below still run.
                            sdk.RefreshFWCapabilities();
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogCategory.Error, this);
                            Log(ex);
                        }

                        try
                        {
                            uint rbnVersion = 0;
                            // Any failure here marks the printer as having no RBN.
                            // GetCurrentVersion then matches it on model name alone.
                            sdk.GetCapRBNVer(out rbnVersion);
                            printerFWInfos.RBN = rbnVersion;
                            printerFWInfos.HasRBN = true;
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogCategory.Error, this);
                            Log(ex);
                            printerFWInfos.HasRBN = false;
                        }

                        bool supportDirectFWUpdate = false;
                        try
                        {
                            // A failed capability query counts as no direct update. The printer
                            // can then still be flashed through the command-based path, but only
                            // when it is connected over USB.
                            sdk.GetCapFWUpgrade(out supportDirectFWUpdate);
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, LogCategory.Error, this);
                            Log(ex);
                            supportDirectFWUpdate = false;
                        }
                        printerFWInfos.SupportDirectFWUpdate = supportDirectFWUpdate;
                        // May be null when the version list has no matching entry.
                        // FlashPrinterStart then reports UPDATE_NOTAVAILABLE instead of starting a
                        // download.
                        printerFWInfos.LatestWebVersionInfo = GetCurrentVersion(versionList, printerFWInfos.ModelName,
                                                                      printerFWInfos.HasRBN, printerFWInfos.RBN);
                        printerFWInfos.HasReleaseNotes = !string.IsNullOrEmpty(GetReleaseNotes(versionList, printerFWInfos.ModelName));
                        if (m_PrinterFWInfos.ContainsKey(printerFWInfos.PrinterName))
                        {
                            m_PrinterFWInfos[printerFWInfos.PrinterName] = printerFWInfos;
                        }
                        else
                        {
                            m_PrinterFWInfos.Add(printerFWInfos.PrinterName, printerFWInfos);
                        }
                    }
                }
            }

            // Raised only when the second pass found no online printer, or when the first pass
            // already found none.
            if (0 == onlinePrinterCount)
            {
                Error(string.Format(Resources.ConnectedNone, Environment.NewLine), ErrorType.APPLICATION, ErrorCode.NoPrintersConnected);
            }
        }
        /// <summary>
        /// Returns the version info based the printer model name, and RBN version if it's configured for the model.
        /// </summary>
        /// <param name="versionList">Printer version info list.</param>
        /// <param name="modelName">Printer model name to search version for.</param>
        /// <param name="rbnConfigured">Flag used to determine if we need search by RBN version for the given printer model.</param>
        /// <param name="rbnVersion">RBN version to search for the given printer model.</param>
        /// <returns>Returns the matched version info, if search goes wrong, returns null.</returns>
        static VersionInfo GetCurrentVersion(List<VersionInfo> versionList, string modelName, bool rbnConfigured, uint rbnVersion)
        {
            // Without an RBN, the first list entry for the model wins. With an RBN, the number is
            // turned into the character with that code and compared as a string: rbnVersion 65
            // becomes "A" and matches RBN_VERSION "A".
            if (!rbnConfigured)
            {
                return versionList.Find(v => v.PRINTER_MODEL == modelName);
            }
            return versionList.Find(
                v => v.PRINTER_MODEL == modelName && Convert.ToChar(rbnVersion).ToString() == v.RBN_VERSION);
        }

        /// <summary>
        /// Returns the release notes for a give printer model.
        /// </summary>
        /// <param name="versionList"></param>
        /// <param name="modelName"></param>
        /// <returns>Returns the release notes.</returns>
        static string GetReleaseNotes(List<VersionInfo> versionList, string modelName)
        {
            // Only the first entry for the model is checked. If its notes are empty the loop
            // stops, and an empty string is returned even when a later entry for the same model
            // has notes.
            foreach (VersionInfo version in versionList)
            {
                if (version.PRINTER_MODEL == modelName)
                {
                    if (!string.IsNullOrEmpty(version.NOTES))
                    {
                        return version.NOTES;
                    }
                    break;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Stops the timeout timer and sets m_IsDownloading, because a download can outlast the
        /// ten-minute limit. The rest of the flash sequence continues in the downloader's
        /// ProgressFinished handler, not here.
        /// </summary>
        void GetWebFirmwareFiles(PrinterFWInfos printerFWInfos)
        {
            try
            {
                Log("GetWebFirmwareFiles");

                if (InternetStatus.IsConnectedToInternet())
                {
                    m_IsDownloading = true;
                    StopTimer();
                    TaskProgressChange(TaskProgress.DOWNLOAD_STARTED);
                    m_Downloader = new WebDownloader();
                    m_Downloader.SavePath = m_DownloadFolder;
                    m_Downloader.ProgressChanged += m_Downloader_ProgressChanged;
                    m_Downloader.ProgressFinished += m_Downloader_ProgressFinished;
                    m_Downloader.Error += m_Downloader_Error;
                    // Starts both the command XML and the firmware binary into the download
                    // folder. Later steps expect the files UpdaterCommands.xml and mfp.rbn there.
                    m_Downloader.BeginDownloadFiles(printerFWInfos.LatestWebVersionInfo.XML_PATH, printerFWInfos.LatestWebVersionInfo.BINARY_PATH);
                }
                else
                {
                    LoggerManager.Default.WriteLog("IsConnectedToInternet = false", LogCategory.Error, LogCategory.Debug, this);
                    Error(Resources.WebDownloadFailure, ErrorType.APPLICATION, ErrorCode.WebDownloadFailure);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Error(Resources.WebDownloadFailure, ErrorType.APPLICATION, ErrorCode.WebDownloadFailure);
            }
        }

        /// <summary>
        /// Every downloader error is reported as WebDownloadFailure, and the downloader's own
        /// message goes only to the log.
        /// </summary>
        void m_Downloader_Error(object sender, ErrorEventArgs e)
        {
            LoggerManager.Default.WriteLog("Error message from WebDownloader: " + e.ErrorMessage,
                                           LogCategory.Warning, LogCategory.None, this);
            Error(Resources.WebDownloadFailure, ErrorType.APPLICATION, ErrorCode.WebDownloadFailure);
        }

        void m_Downloader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DownloadProgressChange(e.ProgressMessage, e.ProgressPercentage);
        }

        /// <summary>
        /// Runs the post-download steps in a fixed order. Each step runs only if no error has been
        /// latched, so the first failing step ends the chain and the device monitor is never
        /// started.
        /// </summary>
        void m_Downloader_ProgressFinished(object sender, EventArgs e)
        {
            m_IsDownloading = false;
            TaskProgressChange(TaskProgress.DOWNLOAD_FINISHED);
            try
            {
                // Download statistics are best-effort: a failure is logged and does not stop the
                // flash sequence.
                DataCollector collector = new DataCollector();
                collector.IncreaseFWDownloadedCount(1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
            }

            if (!m_ErrorExists)
            {
                // LoadCommandSetData must run before GetUpgradeFiles, because GetUpgradeFiles
                // reads the m_CommandRow that it sets.
                LoadCommandSetData(CurrentSelectedPrinterInfos);
            }
            if (!m_ErrorExists)
            {
                GetUpgradeFiles(CurrentSelectedPrinterInfos);
            }
            if (!m_ErrorExists)
            {
                CheckWebVersions(CurrentSelectedPrinterInfos);
            }
            if (!m_ErrorExists)
            {
                CheckPrinterReadiness(CurrentSelectedPrinterInfos);
            }
            if (!m_ErrorExists)
            {
                InitializeDeviceMonitor(CurrentSelectedPrinterInfos);
            }
        }

        /// <summary>
        /// Reads the version from the downloaded mfp.rbn and rejects the download when it differs
        /// from the version the printer info expects from the web list.
        /// </summary>
        void CheckWebVersions(PrinterFWInfos printerFWInfos)
        {
            Log("CheckWebVersions");

            string path = Path.Combine(m_DownloadFolder, "mfp.rbn");
            double webRBN = GetRBNVersion(path, printerFWInfos.ModelName);
            
            // if the file couldn't be loaded, an error will occur but not log that error here
            if (ErrorExists)
            {
                return;
            }

            // we know the file was successfully loaded now, so we can continue
            if (webRBN != printerFWInfos.LatestWebVersion)
            {
                Error(string.Format(Resources.VersionMismatch,
                    printerFWInfos.LatestWebVersionInfo.FW_VERSION, webRBN),
                    ErrorType.APPLICATION, ErrorCode.VerMismatchError);                    
            }
        }

        /// <summary>
        /// Looks in the downloaded UpdaterCommands.xml for the row whose model column equals the
        /// printer's model. When none matches, m_CommandRow stays null and GetUpgradeFiles reports
        /// the printer as unsupported.
        /// </summary>
        void LoadCommandSetData(PrinterFWInfos printerFWInfos)
        {
            Log("LoadCommandSetData");

            CommandSet newCommandSet = new CommandSet();

            string commandSetXMLPath = Path.Combine(m_DownloadFolder, "UpdaterCommands.xml");
            if (File.Exists(commandSetXMLPath))
            {
                newCommandSet.ReadXml(commandSetXMLPath);
            }
            else
            {
                LoggerManager.Default.WriteLog(string.Format("xml file not found, expected at " + commandSetXMLPath),
                    LogCategory.Error, LogCategory.None, null);
                Error(Resources.FileNotFound, ErrorType.APPLICATION, ErrorCode.FileNotFound);
                return;
            }

            // Reset before the scan so a row from an earlier printer cannot be reused.
            m_CommandRow = null;
            foreach (DataRow row in newCommandSet.CommandTable.Rows)
            {
                // The loop does not stop at the first match, so when several rows share a model,
                // the last one is kept.
                if ((string)row[PRINTER_MODEL] == printerFWInfos.ModelName)
                {
                    m_CommandRow = row;
                }
            }
        }
        /// <summary>
        /// Used for printers that support direct update. The device monitor must already exist,
        /// because its interface is dereferenced for logging before the request is sent.
        /// </summary>
        public void UpgradeFW(string printerName)
        {
            Log("************************");
            Log("PID " + m_DeviceMonitor.m_Interface.ProductID);
            Log("Serial " + m_DeviceMonitor.m_Interface.SerialNumber);
            Log("************************");
            string rbnFilePath = Path.Combine(m_DownloadFolder, "mfp.rbn");
            // Sends the request with the printer name and the downloaded mfp.rbn path; the reply
            // comes back through OnMessageRequestComplete under MessageType.UpgradeFW.
            MessageRequest request = new MessageRequest(MessageType.UpgradeFW, m_OnMessageRequestCompleteEvent,
                rbnFilePath, printerName);
            m_DeviceMonitor.ProcessRequest(request);
        }
        /// <summary>
        /// Downloads the firmware version list into fw_versions.xml, keeping any older copy aside
        /// under a backup name until the new download has succeeded.
        /// </summary>
        public bool GetWebVersions()
        {
            // store the old version until the task is finished
            var xmlFile = Path.Combine(m_DownloadFolder, "fw_versions.xml");
            var fileBackup = xmlFile + ".bak";
            int counter = 0;
            // Picks a backup name not already in use: .bak first, then .bak0, .bak1 and so on as
            // each one is found to exist.
            while (File.Exists(fileBackup))
            {
                fileBackup = xmlFile + ".bak" + counter++;
            }
            bool existingFile = false;
            try
            {
                if (InternetStatus.IsConnectedToInternet())
                {
                    var webClient = new WebClient();
                    // A fwupdateurl.txt beside the assembly, when present, overrides the URL from
                    // product configuration; its whole contents are parsed as the URI.
                    var confFile = Path.Combine(AssemblyPath, "fwupdateurl.txt");
                    var defaultUrl = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterUrl", string.Empty);
                    var uri = new Uri(defaultUrl);
                    if (File.Exists(confFile))
                    {
                        uri = new Uri(File.ReadAllText(confFile, Encoding.Default));
                    }
                    if (File.Exists(xmlFile))
                    {
                        // The old list is moved aside, not deleted, so the catch below can put it
                        // back if the download fails.
                        File.Move(xmlFile, fileBackup);
                        existingFile = true;
                    }
                    webClient.DownloadFile(uri, xmlFile);
                    if (existingFile)
                    {
                        File.Delete(fileBackup);
                    }
                    // use tempFiles to store names of any temp files created
                    // these get deleted at shutdown
                    m_TempFiles.Add(xmlFile);
                }
                else
                {
                    LoggerManager.Default.WriteLog("IsConnectedToInternet = false", LogCategory.Error,
                                                   LogCategory.Debug, this);
                    Error(Resources.WebConnectionRequired,
                          ErrorType.APPLICATION, ErrorCode.WebConnectionRequired);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Log(ex);
                try
                {
                    // Restores the old list only if this call moved it aside and the download did
                    // not leave a new file in its place.
                    if (existingFile && File.Exists(fileBackup) && !File.Exists(xmlFile))
                    {
                        File.Move(fileBackup, xmlFile); 
                    }
                }
                catch (Exception fileEx)
                {
                    LoggerManager.Write(fileEx, LogCategory.Error, this);
                    Log(fileEx);
                }
                Error(Resources.WebDownloadFailure,
                          ErrorType.APPLICATION, ErrorCode.WebDownloadFailure);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Turns the first table of fw_versions.xml into VersionInfo objects. It returns null and
        /// reports FileNotFound when the file is missing.
        /// </summary>
        public List<VersionInfo> ReadVersionDataFromXML()
        {
            DataSet dataSet = new DataSet();
            string pXmlPath = Path.Combine(m_DownloadFolder, "fw_versions.xml");
            if (File.Exists(pXmlPath))
            {
                dataSet.ReadXml(pXmlPath);
                List<VersionInfo> versionList = new List<VersionInfo>();
                VersionInfo versionInfo;
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    versionInfo = new VersionInfo();
                    versionInfo.PRINTER_MODEL = row["PRINTER_MODEL"].ToString();
                    // RBN_VERSION and RELEASE_NOTES are optional columns: a missing column throws,
                    // which is caught and logged, and the field keeps its default.
                    try
                    {
                        versionInfo.RBN_VERSION = row["RBN_VERSION"].ToString();
                    }
                    catch (Exception)
                    {
                        LoggerManager.Default.WriteLog("RBN_VERSION not configured for " + versionInfo.PRINTER_MODEL,
                                                       LogCategory.Warning, LogCategory.Warning, this);
                    }
                    // These columns are required. A missing one throws out of this method, because
                    // only the two optional columns have handlers.
                    versionInfo.FW_VERSION = row["FW_VERSION"].ToString();
                    versionInfo.BINARY_PATH = row["BINARY_PATH"].ToString();
                    versionInfo.XML_PATH = row["XML_PATH"].ToString();
                    versionInfo.TOOL_MIN_VERSION = row["TOOL_MIN_VERSION"].ToString();
                    try
                    {
                        versionInfo.NOTES = row["RELEASE_NOTES"].ToString();
                    }
                    catch (Exception)
                    {
                        LoggerManager.Default.WriteLog("RELEASE_NOTES not configured for " + versionInfo.PRINTER_MODEL,
                                                       LogCategory.Warning, LogCategory.Warning, this);
                    }


                    versionList.Add(versionInfo);
                }
                return versionList;
            }

            LoggerManager.Default.WriteLog(string.Format("XML file not found, expected at " + pXmlPath),
                LogCategory.Error, LogCategory.Debug, this);
            Error(Resources.FileNotFound, ErrorType.APPLICATION, ErrorCode.FileNotFound);
            return null;
        }

        /// <summary>
        /// Changes the process-wide current directory to the model's directory under the assembly
        /// path. Commands from the table may rely on it, and ShutDown restores the directory saved
        /// at construction.
        /// </summary>
        void GetUpgradeFiles(PrinterFWInfos printerFWInfos)
        {
            Log("GetUpgradeFiles");
            
            if (m_CommandRow == null)
            {
                Error(string.Format(Resources.PrinterNotSupported, printerFWInfos.ModelName),
                    ErrorType.APPLICATION, ErrorCode.UnsupportedPrinter);
                return;
            }

            string sDir = m_CommandRow[PRINTER_MODEL_DIR].ToString();
            string sTempDir = Path.Combine(AssemblyPath, sDir);
            // If the directory does not exist, the current directory is left unchanged and no
            // error is raised.
            if (Directory.Exists(sTempDir))
            {
                Directory.SetCurrentDirectory(sTempDir);
            }
        }

        #endregion

        #region RBN Reading

        /// <summary>
        /// Loads the romtool DLL for the model, asks it for the file's version and turns the
        /// integer into a comparable double. Every failure path raises an error and returns 0.
        /// </summary>
        public double GetRBNVersion(string path, string currentModel)
        {
            int verInt = 0;
            string hex;
            double version = 0;
            try
            {
                if (File.Exists(path))
                {
                    var handle = LoadRomTool(currentModel);
                    try
                    {
                        int result = GetRomVersion(path, ref verInt);

                        // Any nonzero result is reported as FileNotFound, whatever the native code
                        // returned.
                        if (result != 0)
                        {
                            LoggerManager.Default.WriteLog(
                                string.Format(
                                    "Unable to get upgrade file version, error was " + result),
                                LogCategory.Error, LogCategory.Debug, this);
                            Error(Resources.FileNotFound, ErrorType.APPLICATION, ErrorCode.FileNotFound);
                            return 0;
                        }

                        // Values below 2^24 (16777216) are read as a decimal fraction: verInt 1234
                        // becomes "0.1234", which is 0.1234.
                        if (verInt < Math.Pow(2, 24))
                        {
                            return Convert.ToDouble("0." + verInt, CultureInfo.InvariantCulture);
                        }

                        hex = verInt.ToString("X");

                        // Larger values are split into two hex digits of major and the rest of
                        // minor. For 0x1A000123 the hex is "1A000123", so major is 0x1A = 26 and
                        // minor is 0x000123 = 291, and these go to GetPaddedFWVersion. A
                        // seven-digit hex such as "1000000" is first padded to "01000000", giving
                        // major 1 and minor 0.
                        if (hex.Length > 1)
                        {
                            if (hex.Length < 8)
                            {
                                hex = "0" + hex;
                            }

                            string majorHex = hex.Substring(0, 2);
                            string minorHex = hex.Substring(2);

                            uint majorNumber = Convert.ToUInt32(majorHex, 16);
                            uint minorNumber = Convert.ToUInt32(minorHex, 16);

                            version = GetPaddedFWVersion(currentModel, majorNumber, minorNumber);
                        }

                        LoggerManager.Default.WriteLog(string.Format("RBN file version = " + version), LogCategory.Error, LogCategory.Debug, this);
                    }
                    finally
                    {
                        // The DLL handle is freed even when the early return for a nonzero result
                        // is taken.
                        UnloadRomTool(handle);
                    }
                }
                else 
                {
                    LoggerManager.Default.WriteLog(string.Format("RBN file not found for romtool comparison: " + path), 
                        LogCategory.Error, LogCategory.Warning, this);
                    Error(Resources.FileNotFound, ErrorType.APPLICATION, ErrorCode.FileNotFound);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Error(Resources.ErrorReadRBNVersion, ErrorType.APPLICATION, ErrorCode.RBNReadError);
            }
            return version;
        }

        /// <summary>
        /// Builds the version as text and parses it with the invariant culture, so the period is
        /// always the decimal separator. Because the value is a double, minor 5 and minor 50
        /// compare differently only when the minor part is padded.
        /// </summary>
        private static double GetPaddedFWVersion(string currentModel, uint majorNumber, uint minorNumber)
        {
            double paddedVersion;
            switch (currentModel)
            {
                case "VELNETO ESP-3 AiO":
                    // This model ignores the major number: minor 7 becomes "21.0007", which is
                    // 21.0007.
                    paddedVersion = Convert.ToDouble("21." + minorNumber.ToString("0000"), CultureInfo.InvariantCulture);
                    break;
                case "VELNETO 5100 AiO":
                case "VELNETO 5300 AiO":
                case "VELNETO 5500 AiO":
                case "VELNETO ESP 5 AiO":
                case "VELNETO ESP 7 AiO":
                case "VELNETO ESP 9 AiO":
                    paddedVersion = Convert.ToDouble(majorNumber + "." + minorNumber.ToString("000000"),
                                                     CultureInfo.InvariantCulture);
                    break;
                default:
                    // No padding here: major 2 with minor 5 gives 2.5, and minor 50 gives 2.5 too,
                    // since "2.50" parses to the same double.
                    paddedVersion = Convert.ToDouble(majorNumber + "." + minorNumber, CultureInfo.InvariantCulture);
                    break;
            }
            return paddedVersion;
        }

        /// <summary>
        /// Queries the printer's live status through the SDK. It fails with PrinterNotReady when an
        /// error number is set, or when the state is anything other than idle; the error check
        /// comes first.
        /// </summary>
        void CheckPrinterReadiness(PrinterFWInfos printerFWInfos)
        {
            Log("CheckPrinterReadiness");

            IPrinterStatus pStatus;
            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerFWInfos.PrinterName);
            sdk.SelectPrinter(printerFWInfos.PrinterName);
            sdk.GetStatus(out pStatus, ComSDK.TimeOut);
            if (pStatus.ErrNum != 0u)
            {
                LoggerManager.Write(
                    "Printer has some error, status is: " + (BRADERIA5000ErrorsEnum)pStatus.ErrNum,
                    LogCategory.Error, LogCategory.Warning, this);
                Error(string.Format(Resources.PrinterNotReadyError, printerFWInfos.ModelName, Environment.NewLine), 
                    ErrorType.APPLICATION, ErrorCode.PrinterNotReady);
                return;
            }
            if (pStatus.State != (uint)BRADERIA5000StatesEnum.kBRADERIA5000_StateIdle)
            {
                LoggerManager.Write(
                    "Printer is now busy, status is: " + (BRADERIA5000ErrorsEnum)pStatus.ErrNum,
                    LogCategory.Error, LogCategory.Warning, this);
                Error(string.Format(Resources.PrinterNotReadyBusy, printerFWInfos.ModelName, Environment.NewLine),
                    ErrorType.APPLICATION, ErrorCode.PrinterNotReady);
                return;
            }
        }

        #endregion

        #region Flash methods

        /// <summary>
        /// Starts the flash sequence for the selected printer.
        /// When an update is available and allowed, the web firmware files are downloaded.
        /// Once the download finishes, the command set is loaded, the upgrade files are located,
        /// the downloaded version is checked, the printer readiness is checked and the device monitor is started.
        /// </summary>
        /// <param name="printerName">The selected printer from the dialog.</param>
        public void FlashPrinterStart(string printerName)
        {
            // Nothing is reported to subscribers in this case; the call is only logged.
            if (!m_PrinterFWInfos.ContainsKey(printerName))
            {
                Log("No printer info:" + printerName, -1);
                return;
            }

            IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
            // Any SDK-version error is latched here but does not return. TaskProgressChange then
            // suppresses FLASH_STARTED, and the ErrorExists check below skips the download.
            CheckSDKVersion(sdk);
            
            m_CurrentSelectedPrinterName = printerName;
            IList<AiOPrinter> allPrinters = m_AiOPrinters.InstalledPrinters;
            foreach (AiOPrinter tp in allPrinters)
            {
                if (tp.PrinterName == printerName)
                {
                    // The printer collection's current printer is kept in step with the selection,
                    // because LoadRomTool reads its model name when it falls back to a family
                    // default path.
                    m_AiOPrinters.CurrentPrinter = tp;
                    break;
                }
            }
            sdk.SelectPrinter(m_CurrentSelectedPrinterName);
            var printerInfo = m_PrinterFWInfos[printerName];
            if (printerInfo.LatestWebVersionInfo == null)
            {
                LoggerManager.Default.WriteLog("No web version info for " + printerInfo.ModelName,
                    LogCategory.Error, LogCategory.Warning, this);
                TaskProgressChange(TaskProgress.UPDATE_NOTAVAILABLE);
                return;
            }
            var appVersion = new Version(Application.ProductVersion);
            var minAppVersion = new Version(printerInfo.LatestWebVersionInfo.TOOL_MIN_VERSION);
            Log("Printer's firmware version" + printerInfo.PaddedVersion + " Latest firmware version:" +
                printerInfo.LatestWebVersionInfo + "| Product version:" + appVersion + " Least product version to continue:" + minAppVersion);
            if (printerInfo.HasUpdate && appVersion >= minAppVersion)
            {
                // Only USB printers and printers with direct firmware update are accepted. Any
                // other printer gets PrinterNonUSB, and nothing is downloaded.
                if (printerInfo.IsUSB || printerInfo.SupportDirectFWUpdate)
                {
                    // The timer is armed before the download is requested, and GetWebFirmwareFiles
                    // stops it again once the download actually starts.
                    StartTimer();
                    TaskProgressChange(TaskProgress.FLASH_STARTED);
                    if (!ErrorExists)
                    {
                        GetWebFirmwareFiles(printerInfo);
                    }
                }
                else
                {
                    LoggerManager.Default.WriteLog(
                        "USB not detected for selected printer.",
                        LogCategory.Error, LogCategory.Debug, this);
                    Error(string.Format(Resources.USBNotDetected, printerName), ErrorType.APPLICATION,
                        ErrorCode.PrinterNonUSB);
                }
            }
            else
            {
                var noUpdateMessage = string.Format(
                    "No update available: printer has upddate:[{0}], current application version:[{1}] and required min version is:[{2}]", 
                    printerInfo.HasUpdate, appVersion, minAppVersion);
                LoggerManager.Default.WriteLog(noUpdateMessage,LogCategory.Error, LogCategory.Warning, this);
                TaskProgressChange(TaskProgress.UPDATE_NOTAVAILABLE);
            }
        }

        /// <summary>
        /// Confirms the flash attempt and starts flashing the selected printer.
        /// </summary>
        public void FlashPrinterConfirm()
        {
            // Accepts the call only after InitializeDeviceMonitor or a CONNECTED reply has set
            // FLASH_NEED_CONFIRM. A cancel, or a second confirm, changes the state, so later
            // confirms are refused.
            if (m_TaskProgress != TaskProgress.FLASH_NEED_CONFIRM)
            {
                Log("Wrong flash sequence", -1);
                return;
            }

            // These state changes write the field directly, so no task-progress event is raised
            // for FLASH_CONFIRMED or FLASH_FLASHING.
            m_TaskProgress = TaskProgress.FLASH_CONFIRMED;
            
            PrinterFWInfos printerInfo = CurrentSelectedPrinterInfos;
            if (printerInfo != null)
            {
                StartTimer();
                m_TaskProgress = TaskProgress.FLASH_FLASHING;
                // Direct-update printers get one UpgradeFW request. Others start the multi-step
                // command path through EnterUpgradeMode, which needs the m_CommandRow loaded
                // earlier.
                if (printerInfo.SupportDirectFWUpdate)
                {
                    UpgradeFW(printerInfo.PrinterName);
                }
                else
                {
                    EnterUpgradeMode();
                }
            }
            else
            {
                Log("No printer info:" + m_CurrentSelectedPrinterName, -1);
            }
        }

        /// <summary>
        /// Only records the cancel, so a later FlashPrinterConfirm is refused. It stops no request
        /// that the device monitor is already running.
        /// </summary>
        public void FlashPrinterCancel()
        {
            m_TaskProgress = TaskProgress.FLASH_CANCELED;
        }

        /// <summary>
        /// Start up the device monitor for listening to messages from a printer
        /// </summary>
        void InitializeDeviceMonitor(PrinterFWInfos printerFWInfos)
        {
            // Last step of the download-finished chain. It creates the reply handler and the
            // device monitor that every later request uses.
            Log("InitializeDeviceMonitor");
            Log("Executing assembly path is:" + Assembly.GetExecutingAssembly().Location);

            m_OnMessageRequestCompleteEvent =
                                             new MessageRequestCompleteEventHandler(OnMessageRequestComplete);
            m_DeviceMonitor = new
                DeviceMonitor(0, 0, printerFWInfos.SerialNumber, AssemblyPath);
            m_DeviceMonitor.Start(printerFWInfos.ModelName);
            // This restarts the timeout. For command-based printers the timer keeps running
            // through the connect attempt; for direct-update printers it is stopped below while
            // the user confirms.
            StatusChange(Resources.ConnectingToPrinterTakeFewMintues);

            // don't need to if we want to support direct update
            if (!printerFWInfos.SupportDirectFWUpdate)
            {
                m_DeviceMonitor.ConnectToDevice(m_OnMessageRequestCompleteEvent);        
                return;
            }
            
            // we set this here so we don't need to call update status
            StopTimer();
            TaskProgressChange(TaskProgress.FLASH_NEED_CONFIRM);
        }

        /// <summary>
        /// Moves the flash state machine forward. Each reply either reports status, raises an
        /// error, or sends the next request, whose reply comes back here. Command path:
        /// EnterUpgradeMode, optional ReadNVM, Flash, ReConnectToDevice, WriteNVM, ExitUpgradeMode,
        /// ResetDevice. Direct path: UpgradeFW.
        /// </summary>
        void OnMessageRequestComplete(MessageResponse messageResponse)
        {
            if (messageResponse.Response != null)
            {
                Log("OnMessageRequestComplete, Message(" + messageResponse.MessageRequest.Message + "), Response (" + messageResponse.Status + ")");
            }
            PrinterFWInfos printerInfo;

            // If the selected printer is no longer in the dictionary, the reply is dropped after
            // logging and the sequence does not move on.
            if (m_PrinterFWInfos.ContainsKey(m_CurrentSelectedPrinterName))
            {
                printerInfo = m_PrinterFWInfos[m_CurrentSelectedPrinterName];
            }
            else
            {
                Log("No printer info:" + m_CurrentSelectedPrinterName);
                return;
            }

            if (messageResponse.Response != null)
            {
                LoggerManager.Default.WriteLog(messageResponse.Response, LogCategory.Error, LogCategory.Warning, null);
            }
            switch (messageResponse.MessageRequest.Message)
            {
                #region ConnectToDevice

                case MessageType.ConnectToDevice:
                    if (messageResponse.Response != null)
                    {
                        Log(messageResponse.Response);
                    }

                    // TRYING replies only update the status text, and each one restarts the
                    // timeout; any status other than CONNECTED or TRYING is an error.
                    if (messageResponse.Status == ResponseStatus.CONNECTED)
                    {
                        StatusChange(Resources.ConnectedToPrinter);
                        StopTimer();
                        TaskProgressChange(TaskProgress.FLASH_NEED_CONFIRM);
                    }
                    else if (messageResponse.Status == ResponseStatus.TRYING)
                    {
                        StatusChange(Resources.AttemptingPrinterConnection);
                    }
                    else
                    {
                        Error(string.Format(Resources.ErrorWhileConnectingToPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion

                //Enter flasher mode

                #region EnterUpgradeMode

                case MessageType.EnterUpgradeMode:
                    if (messageResponse.Status == ResponseStatus.SUCCESS)
                    {
                        StatusChange(Resources.CopyingPrinterSettings);
                        // An empty read command skips saving the printer's settings and flashes
                        // right away; otherwise Read runs, and its reply triggers the flash.
                        if (this.m_CommandRow[READ_COMMAND].ToString() == String.Empty)
                        {
                            Flash();
                        }
                        else
                            Read();
                    }
                    else
                    {
                        Error(Resources.ErrorWhileFlashingPrinter, ErrorType.DEVICE_MONITOR,
                              ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion

                #region ReadNVM

                case MessageType.ReadNVM:
                    if (messageResponse.Status == ResponseStatus.NVMREAD)
                    {
                        StatusChange(Resources.LoadingPrinterFirmware);
                        Flash(); //sends message 'Flash' in state #2
                    }
                    else
                    {
                        Error(string.Format(Resources.ErrorWhileReadingPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion

                #region Flash

                case MessageType.Flash:
                    if (messageResponse.Status == ResponseStatus.FLASHED)
                    {
                        StatusChange(Resources.PrinterFlashedPreparing);
                        LoggerManager.Default.WriteLog("ReadAndFlashComplete", LogCategory.Error, LogCategory.Warning,
                                                       null);
                        // After flashing, the device monitor reconnects, and its CONNECTED reply
                        // continues the sequence in the ReConnectToDevice case.
                        m_DeviceMonitor.ReConnectToDevice(m_OnMessageRequestCompleteEvent);
                    }
                    else
                    {
                        Error(string.Format(Resources.ErrorWhileFlashingPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }
                    break;
                #endregion

                #region ReConnectToDevice

                case MessageType.ReConnectToDevice:
                    if (messageResponse.Status == ResponseStatus.CONNECTED)
                    {
                        StatusChange(Resources.PrinterFlashedRestoring);
                        TaskProgressChange(TaskProgress.FLASH_RECONNECTING);
                        // Command-based printers write back the settings saved by Read;
                        // direct-update printers go straight to leaving upgrade mode.
                        if (!printerInfo.SupportDirectFWUpdate)
                        {
                            Write(); //Write back to the printer. In either the winning or losing message
                        }
                        else
                        {
                            ExitUpgradeMode(); 
                        }
                    }
                    else if (messageResponse.Status == ResponseStatus.TRYING)
                    {
                        StatusChange(Resources.AttemptingPrinterReConnection);
                    }
                    else
                    {
                        Error(string.Format(Resources.ErrorWhileReconnectingToPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion

                #region WriteNVM

                case MessageType.WriteNVM:
                    if (messageResponse.Status == ResponseStatus.NVMWRITE)
                    {
                        // Blocks the reply thread for two seconds after the write-back and before
                        // the exit request is sent.
                        Thread.Sleep(2000);
                        ExitUpgradeMode();
                    }
                    else
                    {
                        Error(string.Format(Resources.ErrorWhileRestoringPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }

                    break;

                #endregion

                #region ExitUpgradeMode

                case MessageType.ExitUpgradeMode:
                    if (messageResponse.Status == ResponseStatus.SUCCESS)
                    {
                        //Send DeviceIOControl to reset the device before ending
                        ResetPrinter();
                    }
                    else
                    {
                        Error(Resources.ErrorWhileFlashingPrinter, ErrorType.DEVICE_MONITOR,
                              ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion

                #region ResetDevice

                case MessageType.ResetDevice:
                    if (messageResponse.Status == ResponseStatus.SUCCESS)
                    {
                        UpgradeComplete();
                    }
                    else
                    {
                        Error(Resources.ErrorWhileFlashingPrinter, ErrorType.DEVICE_MONITOR,
                              ErrorCode.MsgRequestCompleteError);
                    }
                    break;

                #endregion
                #region UpdateFW

                case MessageType.UpgradeFW:
                    // TRYING only refreshes the status, which also restarts the timeout. Any
                    // status other than TRYING, FAILED or FLASHED is ignored.
                    if (messageResponse.Status == ResponseStatus.TRYING)
                    {
                        StatusChange(Resources.LoadingPrinterFirmware);
                    }
                    else if (messageResponse.Status == ResponseStatus.FAILED)
                    {
                        Error(string.Format(Resources.ErrorWhileFlashingPrinter, messageResponse.Status),
                              ErrorType.DEVICE_MONITOR, ErrorCode.MsgRequestCompleteError);
                    }
                    else if (messageResponse.Status == ResponseStatus.FLASHED)
                    {
                        StatusChange(Resources.PrinterFlashedPreparing); 
                        UpgradeComplete();
                    }
                    break;
                #endregion

                // Replies of these kinds need no action here.
                case MessageType.Status:
                case MessageType.ReadNVMVerify:
                case MessageType.Load:
                case MessageType.Close:
                default:
                    break;
            }
        }
        /// <summary>
        /// Final step on both paths. It refreshes the SDK's capabilities so the next
        /// RefreshPrinterInfos sees the new firmware, stops the timeout and reports FLASH_COMPLETE.
        /// The statistics call is best-effort.
        /// </summary>
        void UpgradeComplete()
        {
            Log("UpgradeComplete");
            try
            {
                IAiOSDK sdk = SDKService.SelectUsingPrinterName(m_CurrentSelectedPrinterName);
                sdk.RefreshFWCapabilities();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
                Log(ex);
            }
            StopTimer();
            TaskProgressChange(TaskProgress.FLASH_COMPLETE);
            try
            {
                DataCollector collector = new DataCollector();
                collector.IncreaseFWInstalledCount(1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Picks the romtool.dll folder from the model name; "1050" or "2000" in the name selects
        /// that folder, and anything else uses "1000". If the DLL is missing there, it falls back
        /// to the default firmware path of the current printer's family under the startup path, and
        /// then returns the LoadLibrary handle.
        /// </summary>
        int LoadRomTool(string model)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string assemblyPath = Path.GetDirectoryName(currentAssembly.Location);
            string micPath = string.Empty;

            try
            {
                string romFolder = "1000";
                if (model.Contains("1000"))
                {
                    romFolder = "1000";
                }
                else if (model.Contains("1050"))
                {
                    romFolder = "1050";
                }
                else if (model.Contains("2000"))
                {
                    romFolder = "2000";
                }
                else
                {
                    // Names without a known number are only logged, and they keep the "1000"
                    // folder chosen above.
                    LoggerManager.Default.WriteLog(string.Format("Input model is valid :{0}", model), LogCategory.Error, LogCategory.None, this);
                }
                micPath = Path.Combine(Path.Combine(assemblyPath, romFolder), RomToolFilename);

                LoggerManager.Default.WriteLog(string.Format("RomTool Path: {0}", micPath), LogCategory.Warning, LogCategory.Warning, this);
                if (!File.Exists(micPath)) // if not then use the family's default firmware path
                {
                    LoggerManager.Default.WriteLog(string.Format("RomTool doesn't exist in path--{0}", micPath), LogCategory.Error, LogCategory.None, this);
                    string currentFWPath = string.Empty;
                    // This fallback uses the current printer's model, not the model argument;
                    // FlashPrinterStart sets the current printer before this can run.
                    FamilyMapElement mappedElement = ModelConfigurationHelper.GetFamilyConfigurationByModelName(m_AiOPrinters.CurrentPrinter.ModelName);
                    currentFWPath = mappedElement.DefaultFirmwareDLLPath;

                    micPath = Path.Combine(Path.Combine(Application.StartupPath, currentFWPath), RomToolFilename);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Try to make sure the room tool available failed", LogCategory.Error, this);
            }

            // A missing DLL is reported, but LoadLibrary is still called with the path, and its
            // handle is returned to the caller.
            if (!File.Exists(micPath))
            {
                Error(Resources.FileNotFound, ErrorType.APPLICATION, ErrorCode.FileNotFound);
            }

            return Win32.LoadLibrary(micPath);
        }

        bool UnloadRomTool(int handle)
        {
            return Win32.FreeLibrary(handle);
        }

        /// <summary>
        /// Sends the enter command taken from the command row. A SUCCESS reply leads to Read or
        /// Flash in OnMessageRequestComplete.
        /// </summary>
        public void EnterUpgradeMode()
        {
            string fileName = this.m_CommandRow[ENTER_UPGRADE_COMMAND].ToString();

            MessageRequest request =
                new MessageRequest(MessageType.EnterUpgradeMode,
                                   m_OnMessageRequestCompleteEvent, fileName, null);
            m_DeviceMonitor.ProcessRequest(request);
        }

        /// <summary>
        /// Reached after the write-back on the command path, or right after reconnecting on the
        /// direct path. A SUCCESS reply triggers ResetPrinter.
        /// </summary>
        void ExitUpgradeMode()
        {
            string fileName = this.m_CommandRow[EXIT_UPGRADE_COMMAND].ToString();

            MessageRequest request =
                new MessageRequest(MessageType.ExitUpgradeMode,
                                   m_OnMessageRequestCompleteEvent, fileName, null);
            m_DeviceMonitor.ProcessRequest(request);
        }

        /// <summary>
        /// Saves the printer's settings to NvmAiO.txt beside the assembly. Older NvmAiO* files,
        /// including any NvmAiO.bin, are deleted first, so Write cannot pick up an earlier
        /// session's data.
        /// </summary>
        void Read()
        {
            string filePath = String.Format("{0}\\NvmAiO.txt", AssemblyPath);
            string fileName;

            // remove any existing file
            DirectoryInfo di = new DirectoryInfo(AssemblyPath);
            FileInfo[] fis = di.GetFiles("NvmAiO*");
            foreach (FileInfo fi in fis)
            {
                if (File.Exists(fi.FullName))
                {
                    File.Delete(fi.FullName);
                }
            }

            // The command text is "<read command> \"<path>\" <read options>", with the path quoted
            // so spaces in the assembly directory stay in one argument.
            fileName = String.Format("{0} \"{1}\" {2}", 
                this.m_CommandRow[READ_COMMAND], filePath, 
                this.m_CommandRow[READ_OPTIONS]);
            {
                MessageRequest request =
                    new MessageRequest(MessageType.ReadNVM,
                                       m_OnMessageRequestCompleteEvent, fileName, null);
                m_DeviceMonitor.ProcessRequest(request);
            }
        }

        /// <summary>
        /// Writes saved settings back after the flash. It prefers NvmAiO.bin over NvmAiO.txt; if
        /// neither exists, or the write command is empty, the request is sent with an empty
        /// command.
        /// </summary>
        void Write()
        {
            // 1st time Upgrade. 2nd time recover from an upgrade attempt( power off)
            string filePath = String.Format("{0}\\NvmAiO.txt", AssemblyPath);
            string filePath2 = String.Format("{0}\\NvmAiO.bin", AssemblyPath);

            string fileName = string.Empty;
            if (File.Exists(filePath2))
                fileName = String.Format("{0} \"{1}\" {2}", this.m_CommandRow[WRITE_COMMAND],
                    filePath2, this.m_CommandRow[WRITE_OPTIONS]);
            else if (File.Exists(filePath))
                fileName = String.Format("{0} \"{1}\" {2}", this.m_CommandRow[WRITE_COMMAND],
                    filePath, this.m_CommandRow[WRITE_OPTIONS]);

            //if accidently clear out this field, then no need to write back.
            if (this.m_CommandRow[WRITE_COMMAND].Equals(string.Empty))
                fileName = string.Empty;

            MessageRequest request =
                new MessageRequest(MessageType.WriteNVM,
                                   m_OnMessageRequestCompleteEvent, fileName, null);
            m_DeviceMonitor.ProcessRequest(request);
        }

        /// <summary>
        /// Builds the flash command from the command row and the downloaded mfp.rbn. The device
        /// monitor must exist, since its interface is logged first.
        /// </summary>
        void Flash()
        {
            Log("************************");
            Log("PID " + m_DeviceMonitor.m_Interface.ProductID);
            Log("Serial " + m_DeviceMonitor.m_Interface.SerialNumber);
            Log("************************");
            
            string fileName;

            //Always flash with mfp now.
            string rbnFilePath = Path.Combine(m_DownloadFolder, "mfp.rbn");
            
            fileName = String.Format("{0} \"{1}\" {2}", 
                this.m_CommandRow[FLASH_COMMAND], rbnFilePath,
                this.m_CommandRow[FLASH_OPTIONS]);

            MessageRequest request =
                new MessageRequest(MessageType.Flash, m_OnMessageRequestCompleteEvent, fileName, null);

            m_DeviceMonitor.ProcessRequest(request);
        }

        /// <summary>
        /// Sends the reset command from the command row. A SUCCESS reply completes the upgrade, and
        /// any other status is reported as a flashing error.
        /// </summary>
        private void ResetPrinter()
        {
            string fileName = this.m_CommandRow[RESET_COMMAND].ToString();

            MessageRequest request =
                new MessageRequest(MessageType.ResetDevice,
                                   m_OnMessageRequestCompleteEvent, fileName, null);
            m_DeviceMonitor.ProcessRequest(request);
        }

        #endregion
    }
}
