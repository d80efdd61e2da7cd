/*
 * Runs a per-user host process that takes scan, transfer and statistics requests from other
 * processes over .NET Remoting on an IPC channel. Run claims a single-instance mutex, registers
 * the channel and a singleton remote wrapper, signals a named event and then blocks in the message
 * loop of MainThreadForm. The remote wrapper forwards each call to the instance held in Default.
 * Around each call, the instance counts it in m_RefCount and refreshes m_TimeStart, which the
 * idle-exit check reads. Transfers either start AiOTransfer.exe on the drive that WMI finds for a
 * USB mass-storage device, or acquire from a WIA camera. Some of them first launch Home Center and
 * call into its automation object.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Xml;
using System.IO;
using System.Diagnostics;

using System.Management;

using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Ipc;

using Inkjet.Localization;
using Inkjet.Configuration;
using Inkjet.Statistics;
using Inkjet.Utilities;
using Inkjet.Utilities.WIA;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Automation;

using AiOHostService.Scan;
using AiOHostService.Statistics;


namespace AiOHostService
{
    /// <summary>
    /// Implements both scan interfaces directly and also serves as the target that
    /// AiOHostServiceApplicationRemote forwards to. The constructor publishes the instance through
    /// Default, so the last instance constructed is the one that remote callers reach.
    /// </summary>
    public class AiOHostService : IScanTo, IScanTo3, IDisposable
    {
        #region data members

        /// <summary>
        /// Read once by the remote wrapper's constructor, so an instance must exist before the
        /// first remote call arrives; otherwise every forwarded call logs and returns -1.
        /// </summary>
        private static AiOHostService m_DefaultInstance = null;

        /// <summary>
        /// Guards m_RefCount and the m_TimeStart updates made in AddReference, ReleaseReference and
        /// IsInServicing, since remoting calls can run at the same time.
        /// </summary>
        readonly private object m_SynchObject = new object();

        /// <summary>
        /// Does the actual work behind both OnScanTo overloads; its result is cast to int and
        /// returned to the caller.
        /// </summary>
        private readonly ScanToManager m_ScanToManager = new ScanToManager();

        /// <summary>
        /// Maps a device serial number to the root directory found for it. Entries are never
        /// removed, and an empty result is cached too, so the first lookup per serial holds for the
        /// life of the process. The 10 is only an initial capacity.
        /// </summary>
        private Dictionary<string, string> DirDriveLetters = new Dictionary<string, string>(10);

        /// <summary>
        /// Non-null only after SetIsFirstInstance succeeds; Dispose releases and closes it.
        /// </summary>
        private Mutex m_ApplicationMutex = null;
        /// <summary>
        /// Created and registered in StartAutomation; Dispose unregisters it and sets it to null.
        /// </summary>
        private IpcChannel m_IpcChannel = null;
        /// <summary>
        /// Number of entry-point calls in progress; a value above zero counts as servicing and
        /// blocks the idle exit.
        /// </summary>
        private int m_RefCount = 0;
        /// <summary>
        /// Time of the last activity: set when Run enters the loop and on every AddReference and
        /// ReleaseReference. NeedExit measures idle time from this value.
        /// </summary>
        private DateTime m_TimeStart;

        #endregion


        #region DllImport

        /// <summary>
        /// Changes the directory Windows searches for DLLs loaded after the call; returns false on
        /// failure.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// The Unicode entry point is named exactly, so the marshalled strings and the
        /// StringBuilder are UTF-16; the nSize argument counts characters.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "ExpandEnvironmentStringsW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern uint ExpandEnvironmentStrings(string lpSrc, StringBuilder lpDst, int nSize);

        [DllImport("StartWiaMgr.dll")]
        public static extern int StartWiaMgr(int osVersion, string strPath);
        #endregion

        #region Properties

        /// <summary>
        /// Null until the first instance is constructed; CheckNeedExit calls through it without a
        /// null check.
        /// </summary>
        public static AiOHostService Default
        {
            get
            {
                return m_DefaultInstance;
            }
        }

        #endregion

        #region constructor

        public AiOHostService()
        {
            m_DefaultInstance = this;
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// The order matters. The exception handler is attached first so any UI-thread failure ends
        /// the loop. The instance checks come before any channel exists, and the event fires only
        /// once automation is registered. Application.Run blocks until Release, CheckNeedExit or
        /// the exception handler calls Application.Exit.
        /// </summary>
        public void Run()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            // An early return leaves no channel registered and no mutex held, so this process
            // simply ends.
            if (!this.IsFirstInstance())
            {
                Log("Not the first AiOHostService", -1);
                return;
            }
            if (!this.SetIsFirstInstance())
            {
                Log("Set as the first AiOHostService fail", -1);
                return;
            }

            // Runs before the channel and any later native loads, because SetDllDirectory only
            // affects DLLs loaded after it.
            SetDllLoadingDirectory();

            // Removes *.norderix and *.succeed files left in the scan temporary directory, so a
            // new run does not find stale results.
            CleanTrashFile();
            StartAutomation();

            Log("StartAutomation completed", 0);

            // Signalled only after StartAutomation, so the channel is already listening by the
            // time anything waiting on this event resumes.
            IpcUtilities.FireWindowsEvent(IpcUtilities.SyncEvent_AiOHostService);

            Log("FireWindowsEvent completed", 0);

            // Restarts the idle clock, so the 120-second timeout in NeedExit counts from the
            // moment the loop starts.
            m_TimeStart = DateTime.Now;
            Log("AiOHostService running ...", 0);

            // Forces the form's handle to be created before the loop starts.
            MainThreadForm.Instance.CreateControl();
            Application.Run(MainThreadForm.Instance);

            Log("AiOHostService quiting", 0);
        }

        /// <summary>
        /// Expands %SystemRoot% into a 512-character buffer, for example to C:\Windows, and makes
        /// that the DLL search directory. A failure is only logged, and startup continues.
        /// </summary>
        private void SetDllLoadingDirectory()
        {
            const string SYSTEM_DIRECTORY_ENVIRONMENT_VARIABLE = "%SystemRoot%";
            StringBuilder sb = new StringBuilder(512);
            ExpandEnvironmentStrings(
                SYSTEM_DIRECTORY_ENVIRONMENT_VARIABLE, sb, sb.Capacity);

            bool ret = SetDllDirectory(sb.ToString());
            if (ret == false)
            {
                string message = @"SetDllDirectory(""" + sb.ToString() + @""") failed.";
                // Logged at level 3 to every category except Program.
                LoggerManager.Write(message
                    , 3
                    , LogCategory.All & ~LogCategory.Program
                    , this);
            }
        }

        /// <summary>
        /// Answers only whether another host is already running; claiming the instance is a
        /// separate step in SetIsFirstInstance.
        /// </summary>
        public bool IsFirstInstance()
        {
            return !IpcUtilities.IsAiOHostServiceRunning();
        }

        /// <summary>
        /// Goes through the same cleanup as the IDisposable path, with finalization suppressed.
        /// </summary>
        public void ShutDown()
        {
            Log("ShutDown In");
            this.Dispose(true);
            Log("ShutDown Out");
        }

        /// <summary>
        /// Reaches the same cleanup when Dispose was never called explicitly.
        /// </summary>
        ~AiOHostService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Both the explicit and the finalizer paths release the channel and the mutex. Each field
        /// is set to null after release, so a second call skips what is already gone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Log("Dispose In");

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            if (m_IpcChannel != null)
            {
                ChannelServices.UnregisterChannel(m_IpcChannel);
                m_IpcChannel = null;
            }

            if (m_ApplicationMutex != null)
            {
                // The mutex is released before it is closed, so another host process can acquire
                // it afterwards.
                m_ApplicationMutex.ReleaseMutex();
                m_ApplicationMutex.Close();
                m_ApplicationMutex = null;
            }

            Log("Dispose Out");
        }

        /// <summary>
        /// Returns full paths of *.norderix files followed by *.succeed files. If the directory
        /// does not exist, the list is empty rather than an error.
        /// </summary>
        public List<string> GetExistedTemporaryFile(String path)
        {
            List<string> existedTempFiles = new List<string>();
            if (Directory.Exists(path))
            {
                string[] temporaryList = Directory.GetFiles(path, "*.norderix");
                existedTempFiles.AddRange(temporaryList);
                temporaryList = Directory.GetFiles(path, "*.succeed");
                existedTempFiles.AddRange(temporaryList);
            }
            return existedTempFiles;
        }

        /// <summary>
        /// Each file is deleted independently: a failure is logged, and the loop goes on to the
        /// next file.
        /// </summary>
        private void CleanTrashFile()
        {
            List<string> existedTempFiles = GetExistedTemporaryFile(BaseScanToManager.ScanTemporaryDirectory);
            foreach (string existedTempFile in existedTempFiles)
            {
                try
                {
                    File.Delete(existedTempFile);
                }
                catch (Exception exception)
                {
                    Log(exception);
                    
                }
            }
        }



        #endregion

        #region Shared Methods

        /// <summary>
        /// If Home Center is not running, it is launched with -ForScanTo and this call blocks on
        /// the Standard sync event. Launch failures throw out of this method uncaught. Once Home
        /// Center is running, a remoting proxy is built from the URL; otherwise the result is null.
        /// </summary>
        private static IVelnetoAiO GetUserApplicationInterface()
        {
            //Make sure the user application is running in the foreground
            if (IpcUtilities.IsHomeCenterRunning() == false)
            {
                LaunchForeGroundHomeCenter(true
                    , "-ForScanTo"
                    , IpcUtilities.SyncEvent_Standard);
            }

            if (IpcUtilities.IsHomeCenterRunning())
            {
                try
                {
                    string urlString = "ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                        IpcUtilities.GetUserName() + "/" + IpcUtilities.UserApplicationAutomationObjectName;
                    return ((IVelnetoAiO)Activator.GetObject(typeof(IVelnetoAiO), urlString));
                }
                catch (Exception exception)
                {
                    Log(exception);

                    // Tries again once with the identical URL; if that also throws, the method
                    // falls through to return null.
                    try
                    {
                        string urlString = "ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                        IpcUtilities.GetUserName() + "/" + IpcUtilities.UserApplicationAutomationObjectName;
                        return ((IVelnetoAiO)Activator.GetObject(typeof(IVelnetoAiO), urlString));
                    }
                    catch (Exception e)
                    {
                        Log(e);
                    }
                }
                
            }
            else
            {
                Log("Foreground homecenter is not running", -1);
            }

            return null;
        }
        #endregion

        #region Private Event Handling

        /// <summary>
        /// Any unhandled UI-thread exception is logged and then ends the message loop, so Run
        /// returns and the process quits.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs args)
        {
            Log(args.Exception);

            //need to exit the app now.
            Log("Exiting App from Application_ThreadException", 1);
            Application.Exit();
        }

        #endregion

        #region IDispose Members

        /// <summary>
        /// Explicit interface implementation, so a using block or a cast to IDisposable runs the
        /// full cleanup.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// Counts a call as in progress and refreshes the idle clock.
        /// </summary>
        public void AddReference()
        {
            lock (m_SynchObject)
            {
                m_RefCount++;
                m_TimeStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Also refreshes the idle clock, so the idle countdown starts from the end of the last
        /// call.
        /// </summary>
        public void ReleaseReference()
        {
            lock (m_SynchObject)
            {
                m_RefCount--;
                m_TimeStart = DateTime.Now;
            }
        }

        public bool IsInServicing()
        {
            bool isInTransfer = false;
            lock (m_SynchObject)
            {
                isInTransfer = (m_RefCount > 0);
            }
            return isInTransfer;
        }

        /// <summary>
        /// Returns true only when no call is in progress and more than 120 seconds have passed
        /// since the last activity. For example, a release at 10:00:00 checked at 10:02:01 gives
        /// 121 seconds and returns true; exactly 120 seconds returns false.
        /// </summary>
        public bool NeedExit()
        {
            if (!this.IsInServicing())
            {
                if ((DateTime.Now - m_TimeStart).TotalSeconds > 120)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Exits only when the service itself is idle and MainThreadForm reports no work in
        /// progress; Application.Exit then lets Run return.
        /// </summary>
        public static void CheckNeedExit()
        {
            if (Default.NeedExit() && !MainThreadForm.Instance.IsInServicing())
            {
                Log("Shut down AiOHostService ...");

                //need to exit the app now.
                Log("Exiting App from CheckNeedExit", 1);
                Application.Exit();
            }
        }
        
        #endregion

        #region IScanTo Members

        /// <summary>
        /// Not reference-counted, so a Test call does not delay the idle exit.
        /// </summary>
        public int Test(int param)
        {
            // Each entry point sets the current thread's UI culture first, so resources used
            // during the call follow Localization's culture.
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            try
            {
                Log("Test In", 0);
                Log("Test Out", 0);
                return 0;
            }
            catch (Exception exception)
            {
                Log("Test", exception);
                return -1;
            }
        }

        /// <summary>
        /// AddReference comes before the try and ReleaseReference sits in the finally block, so the
        /// count always returns to its prior value even when the scan throws. An exception is
        /// logged and becomes -1.
        /// </summary>
        public int OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, ScanSource scanSource, uint index)
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();
            
            Log("OnScanTo() In, param is (" + deviceID + "," + 
                scanTo.ToString() + "," + scanType.ToString() + "," + scanMode.ToString() + "," + scanSource.ToString() + "," + index + ")", 0);

            try
            {
                return (int)m_ScanToManager.Scan(deviceID, scanTo, scanType, scanMode, scanSource, index);
            }
            catch (Exception exception)
            {
                Log("OnScanTo", exception);
                return -1;
            }
            finally
            {
                ReleaseReference();
                Log("OnScanTo Out", 0);
            }
        }

        /// <summary>
        /// Same counting and error handling as the overload with a scan source; only the
        /// ScanToManager overload called differs.
        /// </summary>
        public int OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint index)
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();

            Log("OnScanTo() In, param is (" + deviceID + "," +
                scanTo.ToString() + "," + scanType.ToString() + "," + scanMode.ToString() + "," + index + ")", 0);

            try
            {
                return (int)m_ScanToManager.Scan(deviceID, scanTo, scanType, scanMode, index);
            }
            catch (Exception exception)
            {
                Log("OnScanTo", exception);
                return -1;
            }
            finally
            {
                ReleaseReference();
                Log("OnScanTo Out", 0);
            }
        }


        /// <summary>
        /// Always returns 0 with an empty array; the call is still counted as activity.
        /// </summary>
        public int GetScanToList(out string[] appList)
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();
            
            appList = new string[0];

            try
            {
                Log("GetScanToList In", 0);
                return 0;
            }
            catch (Exception exception)
            {
                Log("GetScanToList", exception);
                return -1001;
            }
            finally
            {
                ReleaseReference();
                Log("GetScanToList Out", 0);
            }
        }

        /// <summary>
        /// Results: -15 when the device id maps to no model, -14 when DoTransfer cannot read a
        /// serial number, -1 on any exception, and otherwise rc. rc stays 0 when the dialog is
        /// cancelled or the camera print path is taken. The early return inside the try still runs
        /// the finally block.
        /// </summary>
        public int OnTransfer(string deviceID)
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();

            int rc = 0;

            try
            {
                Log("OnTransfer() In deviceID(" + deviceID + ")", 0);

                // The model list is assigned on every call, right before GetModel, so the lookup
                // runs against the current configuration list.
                DeviceIdUtility.ModelList = ModelConfigurationService.Instance.MapElementList;
                Inkjet.Configuration.AiO.ModelMapElement model = DeviceIdUtility.GetModel(deviceID);
                if (model != null)
                {
                    string strAppName = string.Empty;
                    string strVersion = string.Empty;
                    // Only the returned flag is used; the name and version filled in by ref are
                    // ignored.
                    bool bHasHomeCenter = Installed.HomeCenter(ref strAppName, ref strVersion);

                    if (bHasHomeCenter == false)
                    {
                        //we would be here if we're running while Home Center is not installed.
                        rc = DoTransfer(deviceID);
                    }
                    else
                    {
                        // When the model has its own transfer button, the transfer starts directly
                        // and no dialog is shown.
                        if (model.TransferButton == true)
                        {
                            rc = DoTransfer(deviceID);
                        }
                        else
                        {
                            // The dialog starts with PrintTransfer selected. If the user confirms
                            // with that choice, neither branch below runs and 0 is returned.
                            PrintTransferForm PrintTransferDlg = new PrintTransferForm();
                            PrintTransferDlg.PrintTransferResult = PrintTransferType.PrintTransfer;
                            if (Window.ShowDialog(PrintTransferDlg) == DialogResult.OK)
                            {
                                if (PrintTransferDlg.PrintTransferResult == PrintTransferType.PhotoTransfer || PrintTransferDlg.PrintTransferResult == PrintTransferType.SaveTransfer)
                                {
                                    // May launch Home Center and wait up to 150 seconds; a null
                                    // proxy is skipped without any error code.
                                    IVelnetoAiO proxy = GetUserApplicationInterface();
                                    if (proxy != null)
                                    {
                                        proxy.CameraPrintTransfer(false, PrintTransferDlg.PrintTransferResult);
                                    }
                                }
                                else if (PrintTransferDlg.PrintTransferResult == PrintTransferType.WiaTransfer)
                                {
                                    rc = DoTransfer(deviceID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //not a valid device id
                    Log("Can't get transfer button infos from device id", -1);
                    return -15;
                }
                return rc;
            }
            catch (Exception exception)
            {
                Log("OnTransfer", exception);
                return -1;
            }
            finally
            {
                ReleaseReference();
                Log("OnTransfer Out", 0);
            }
        }

        /// <summary>
        /// Reads the serial number from the USB printer device id. Mass-storage devices go to
        /// AiOTransfer.exe on the device's root directory, and other devices go to WIA camera
        /// acquisition. It returns 0 once the transfer has been started and does not wait for it to
        /// finish.
        /// </summary>
        private int DoTransfer(string deviceID)
        {
            bool bIsMSD = false;

            string serialNumber;
            if (DeviceIdUtility.GetSerialNumberFromUSBPrinterDeviceId(deviceID, out serialNumber))
            {
                bIsMSD = DeviceIdUtility.IsMassStorageDevice(serialNumber);
            }
            else
            {
                Log("Can't get serial number from device id", -1);
                return -14;
            }

            if (bIsMSD)
            {
                // May be an empty string when WMI finds no logical disk; that value is still
                // passed on to StartWiaTransfer.
                string rootPath = GetRootDirOfMSDWithSN(serialNumber);
                LoggerManager.Write(string.Format("start wia of dir({0})", rootPath), 3, LogCategory.Wia, this);
                OperatingSystem osInfo = Environment.OSVersion;
                // The OS major version becomes the first command-line argument of AiOTransfer.exe.
                StartWiaTransfer(osInfo.Version.Major, rootPath);
            }
            else
            {
                string title = ProductResourceService.Instance.GetString("PhotoTransferTitle");
                if (!WiaUtilites.AcquireFromCamera(title, Properties.Resources.TransferStartButtonText))
                {
                    // OnTransfer catches this exception and returns -1.
                    throw new Exception("No Wia camera found to transfer from. Device disconnected?");
                }
            }

            return 0;
        }


        /// <summary>
        /// Starts AiOTransfer.exe with the OS major version and the escaped root path as arguments.
        /// Any failure is only logged and not rethrown, so DoTransfer still returns 0.
        /// </summary>
        private void StartWiaTransfer(int osVersion, string path)
        {
            try
            {
                Process[] proceLists = Process.GetProcessesByName("AiOTransfer.exe");
                Process wiaProce = new Process();
                // The root ends in a backslash ("E:\"): Mono splits a command line as a shell does, where
                // a lone backslash escapes, so it goes doubled (Windows reads "E:\\" as the same root).
                string arguments = osVersion.ToString() + " " + path.Replace("\\", "\\\\");
                // Beside the host, where Windows finds it first; Mono looks a bare name up in PATH only.
                ProcessStartInfo procInfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, "AiOTransfer.exe"));
                procInfo.Arguments = arguments;
                // With shell execute off, the full path built from the startup directory is
                // started directly as an executable.
                procInfo.UseShellExecute = false;
                wiaProce.StartInfo = procInfo;
                Logger.Log("Start AiOTransfer.exe");
                Logger.Log("Parameter is " + arguments);
                // No process handle is kept and there is no wait, so the transfer runs on its own
                // after this returns.
                wiaProce.Start();
            }
            catch (Exception)
            {
                Logger.Log("Fail to lanuch AiOTransfer");
                LoggerManager.Default.WriteLog("Fail to lanuch AiOTransfer", 1, LogCategory.Program, this);
            }
        }


        /// <summary>
        /// Only logs and returns 0, but the call still counts as activity for the idle clock.
        /// </summary>
        public int OnCameraEvent(CameraEvent eventCode)
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();

            try
            {
                Log("OnCameraEvent In", 0);

                Log("OnCameraEvent Out", 0);
                return 0;
            }
            catch (Exception exception)
            {
                Log("OnCameraEvent", exception);
                return -1;
            }
            finally
            {
                ReleaseReference();
            }
        }

        /// <summary>
        /// Application.Exit only asks the message loop to end, so this call returns 0 before Run
        /// logs that it is quitting.
        /// </summary>
        public int Release()
        {
            try
            {
                Log("Release In", 0);

                //need to exit the app now.
                Log("Exiting App from Release", 1);
                Application.Exit();

                Log("Release Out", 0);

                return 0;
            }
            catch (Exception exception)
            {
                Log("Release", exception);
                return -1;
            }
        }

        /// <summary>
        /// Only logs; it does not change any state.
        /// </summary>
        public int OnStart(string serviceArgs)
        {
            try
            {
                Log("OnStart In", 0);

                Log("OnStart Out", 0);

                return 0;
            }
            catch (Exception exception)
            {
                Log("OnStart", exception);
                return -1;
            }
        }

        /// <summary>
        /// Only logs; it does not change any state.
        /// </summary>
        public int OnStop()
        {
            try
            {
                Log("OnStop In", 0);

                Log("OnStop Out", 0);

                return 0;
            }
            catch (Exception exception)
            {
                Log("OnStop", exception);
                return -1;
            }
        }

        #endregion

        #region IScanTo3 Members

        /// <summary>
        /// Runs the reminder synchronously inside the reference count, so the idle exit waits until
        /// the reminder is done.
        /// </summary>
        public int RemindStatisticsSettings()
        {
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

            AddReference();

            try
            {
                Log("RemindStatisticsSettings In", 0);
                StatisticsReminder remind = new StatisticsReminder();
                remind.Remind();
                return 0;
            }
            catch (Exception ex)
            {
                Log("RemindStatisticsSettings", ex);
                return -1;
            }
            finally
            {
                Log("RemindStatisticsSettings Out", 0);
                this.ReleaseReference();
            }
        }

        /// <summary>
        /// Log-only; it is not counted as activity.
        /// </summary>
        public int OnSessionChange(int lSession_Change, int lParam)
        {
            Log("OnSessionChange() In", 0);

            Log("OnSessionChange() Out", 0);

            return 0;
        }

        /// <summary>
        /// Log-only; it is not counted as activity.
        /// </summary>
        public int OnPowerChange(uint param)
        {
            Log("OnPowerChange() In", 0);

            Log("OnPowerChange() Out", 0);

            return 0;
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// Success means a non-null mutex was returned, which Dispose later releases.
        /// </summary>
        private bool SetIsFirstInstance()
        {
            m_ApplicationMutex = IpcUtilities.SetAiOHostServiceRunning();

            return m_ApplicationMutex != null;
        }

        public void StartAutomation()
        {
            //
            // Create and register the local service channel  over IPC channel
            //
            IDictionary props = new Hashtable();
            props["portName"] = IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.GetUserName();

            props["authorizedGroup"] = Localization.GetEveryoneValueForMachine();

            props["exclusiveAddressUse"] = false;

            //Allow serialization on the back-channel.
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();

            //Allow processing of formatter information in the reply.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            m_IpcChannel = new IpcChannel(props, clientProvider, serverProvider);

            ChannelServices.RegisterChannel(m_IpcChannel, false);

            // Singleton mode means remoting creates one wrapper, through its private constructor,
            // on the first call, and all clients share it.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(AiOHostServiceApplicationRemote), IpcUtilities.HostServiceApplicationAutomationBaseObjectName, WellKnownObjectMode.Singleton);
        }

        #endregion
       
        #region Static methods

        /// <summary>
        /// Marshalled by reference, so callers get a proxy and every call runs in this process.
        /// Each member forwards to the captured instance, or logs and returns -1 when none was set.
        /// OnPowerChange and OnSessionChange answer here without forwarding.
        /// </summary>
        private class AiOHostServiceApplicationRemote : MarshalByRefObject, IScanTo, IScanTo3
        {
            private readonly AiOHostService m_Application;

            private AiOHostServiceApplicationRemote()
            {
                // Captured once; an instance constructed later is never seen by this wrapper.
                m_Application = AiOHostService.Default;
            }

            #region IScanTo Members

            public int OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint index)
            {
                if (m_Application != null)
                {
                    return m_Application.OnScanTo(deviceID, scanTo, scanType, scanMode, index);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, ScanSource scanSource, uint index)
            {
                if (m_Application != null)
                {
                    return m_Application.OnScanTo(deviceID, scanTo, scanType, scanMode, scanSource, index);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            /// <summary>
            /// Answers 0 locally and does not reach the host instance.
            /// </summary>
            public int OnPowerChange(uint evt)
            {
                //	Called when the system is about to change power state.
                return 0;
            }

            public int GetScanToList(out string[] appList)
            {
                // The out parameter is set before the null check, because every return path must
                // assign it.
                appList = new string[0];
                if (m_Application != null)
                {
                    return m_Application.GetScanToList(out appList);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int OnTransfer(string deviceID)
            {
                if (m_Application != null)
                {
                    return m_Application.OnTransfer(deviceID);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int Release()
            {
                if (m_Application != null)
                {
                    return m_Application.Release();
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int OnCameraEvent(CameraEvent eventCode)
            {
                if (m_Application != null)
                {
                    return m_Application.OnCameraEvent(eventCode);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int OnStart(string serviceArgs)
            {
                if (m_Application != null)
                {
                    return m_Application.OnStart(serviceArgs);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int OnStop()
            {
                if (m_Application != null)
                {
                    return m_Application.OnStop();
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            public int Test(int param)
            {
                if (m_Application != null)
                {
                    return m_Application.Test(param);
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            #endregion

            #region IScanTo3 Members

            public int RemindStatisticsSettings()
            {
                if (m_Application != null)
                {
                    return m_Application.RemindStatisticsSettings();
                }

                LoggerManager.Default.WriteLog("Service Application Object has't been set on me", 3, LogCategory.All, this);
                return -1;
            }

            /// <summary>
            /// Answers locally through the static logger; it does not need a host instance.
            /// </summary>
            public int OnSessionChange(int lSession_Change, int lParam)
            {
                AiOHostService.Log("OnSessionChange() In", 0);

                AiOHostService.Log("OnSessionChange() Out", 0);

                return 0;
            }

            #endregion
        }


        /// <summary>
        /// The sync event is opened or created before Home Center starts, so a signal sent during
        /// startup is not lost: an auto-reset event stays set until a waiter takes it. A newly
        /// created event grants the machine's Everyone value Modify and Synchronize. A missing
        /// install key or executable, or no signal within 150000 ms, throws ApplicationException.
        /// </summary>
        private static void LaunchForeGroundHomeCenter(bool waitForHomeCenter, string arguments, string syncEventName)
        {
            EventWaitHandle syncEvent = null;

            if (waitForHomeCenter)
            {
                try
                {
                    // SyncEvent created by standard mode home center.
                    syncEvent = EventWaitHandle.OpenExisting(syncEventName);
                }
                catch
                {
                    EventWaitHandleSecurity syncEventSecurity = new EventWaitHandleSecurity();

                    // grant all users synchronize access to the sync event
                    EventWaitHandleAccessRule everyoneRule = new EventWaitHandleAccessRule(Localization.GetEveryoneValueForMachine(),
                        EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
                    syncEventSecurity.AddAccessRule(everyoneRule);

                    bool createdNew;

                    // Auto-reset: one successful wait clears the signal again.
                    syncEvent = new EventWaitHandle(false, EventResetMode.AutoReset, syncEventName, out createdNew, syncEventSecurity);
                    syncEvent.SetAccessControl(syncEventSecurity);
                }
            }

            RegistryKey key = Registry.LocalMachine;

            // The registry subkey under HKLM comes from product configuration; a missing key takes
            // the else branch and throws.
            string registryPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", String.Empty);

            key = key.OpenSubKey(registryPath);

            if (key != null)
            {
                // If InstallDir is absent, this is null and Path.Combine throws before the
                // existence check.
                string installDir = key.GetValue("InstallDir") as string;
                string appId = ProductConfigService.Instance.GetStringValue("HomeCenterFilename", String.Empty);
                string strHomeCenterPath = Path.Combine(installDir, appId);
                if (!File.Exists(strHomeCenterPath))
                {
                    Log("Can't get AiOHomeCenter information from registry", -1);
                    throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
                }
 
                LaunchProcessPrivate(strHomeCenterPath, arguments);
                Log(string.Format("Launching homecenter({0} {1}) ...", strHomeCenterPath, arguments), 0);
            }
            else
            {
                Log("Can't get AiOHomeCenter information from registry", -1);
                throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
            }

            if (waitForHomeCenter)
            {
                // Give it some time to launch
                if (!syncEvent.WaitOne(150000, false)) // 2.5 minutes
                {
                    throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
                }
                syncEvent.Close();
            }
        }

        /// <summary>
        /// Starts the executable directly with the given arguments. On failure it logs and
        /// rethrows, so the caller sees the launch failure.
        /// </summary>
        private static void LaunchProcessPrivate(string appPath, string arguments)
        {
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo(appPath);
                processStartInfo.Arguments = arguments;
                processStartInfo.UseShellExecute = false;
                Process process = new Process();
                process.StartInfo = processStartInfo;
                process.Start();
            }
            catch (Exception ex)
            {
                Log("LaunchProcessPrivate", ex);
                throw;
            }
        }

        #endregion
       
        #region Utilty methods

        /// <summary>
        /// Callers pass 0 for progress, -1 for failures and 1 before exiting the loop; all
        /// overloads tag entries with this type.
        /// </summary>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(AiOHostService), message, succ);
        }

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(AiOHostService), ex);
        }

        public static void Log(string message, Exception ex)
        {
            Logger.Log(typeof(AiOHostService), ex, message);
        }


        public static void Log(string message)
        {
            Logger.Log(typeof(AiOHostService), message);
        }

        /// <summary>
        /// Sets the text of the first element matching /root/&lt;name&gt;, for example /root/Mode
        /// for "Mode", and returns false when there is none. A null name is turned into an empty
        /// name.
        /// </summary>
        private static bool UpdateNode(XmlDocument xmlDocument, string name, string value)
        {
            if (name == null)
            {
                name = string.Empty;
            }

            XmlElement root = xmlDocument.DocumentElement;
            string xpath = string.Format("/root/{0}", name);
            XmlNode child = root.SelectSingleNode(xpath);
            if (child != null)
            {
                child.InnerText = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a root element named root when the document has none, matching the path
        /// UpdateNode searches. It appends a new child even if one with the same name already
        /// exists.
        /// </summary>
        private static void CreateNode(XmlDocument xmlDocument, string name, string value)
        {
            XmlNode rootNode = xmlDocument.DocumentElement;
            if (rootNode == null)
            {
                rootNode = xmlDocument.CreateElement("root");
                xmlDocument.AppendChild(rootNode);
            }

            XmlElement config = xmlDocument.CreateElement(name);
            config.InnerText = value;
            rootNode.AppendChild(config);
        }
        #endregion

        /// <summary>
        /// Adds a FullControl Allow rule for the World SID to the ACL of the stream's file. It
        /// returns false, after logging, when the change is denied or fails.
        /// </summary>
        private static bool AddWriteAccessToFileStream(FileStream fileStream)
        {
            try
            {
                SecurityIdentifier szSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                FileSystemAccessRule everyoneRule = new FileSystemAccessRule(szSid, FileSystemRights.FullControl, AccessControlType.Allow);

                FileSecurity fs = fileStream.GetAccessControl();
                fs.AddAccessRule(everyoneRule);
                File.SetAccessControl(fileStream.Name, fs);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                Log("No permission to give FullControl access", -1);
                return false;
            }
            catch (Exception exception)
            {
                Log(exception);
                return false;
            } 
        }

        /// <summary>
        /// A null serial throws. Otherwise the first result for each serial is served from
        /// DirDriveLetters, and only a miss runs the WMI query.
        /// </summary>
        public string GetRootDirOfMSDWithSN(string serialId)
        {
            if (serialId == null)
            {
                throw new Exception("Failed to get serial id.");
            }

            if (this.DirDriveLetters != null && DirDriveLetters.ContainsKey(serialId))
            {
                return DirDriveLetters[serialId];
            }

            string mediaDir = GetRootDirOfMSD(serialId);
            DirDriveLetters.Add(serialId, mediaDir);
            return mediaDir;

        }

        /// <summary>
        /// Follows WMI associations: USB disk drives whose PNPDeviceID contains the serial, then
        /// their partitions, then the logical disks on them. The first match is returned as a root,
        /// for example Name E: gives E:\. With no match the result is an empty string.
        /// </summary>
        private string GetRootDirOfMSD(string serialId)
        {
            if (serialId == null)
            {
                throw new Exception("Failed to get serial id.");
            }

            string rootPath = String.Empty;
            string driveLetter;
            foreach (ManagementObject drive in new ManagementObjectSearcher("select * from Win32_DiskDrive where InterfaceType='USB'").Get())
            {
                // A substring match: the first USB drive whose id contains the serial is used.
                if (drive["PNPDeviceID"].ToString().Contains(serialId))
                {
                    foreach (ManagementObject partition in new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskDrive.DeviceID='" + drive["DeviceID"] + "'} " +
            "WHERE AssocClass = Win32_DiskDriveToDiskPartition").Get())
                    {
                        foreach (ManagementObject disk in new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} " +
                        "WHERE AssocClass = Win32_LogicalDiskToPartition").Get())
                        {
                            // Returns at the first logical disk found, so a device with several
                            // partitions yields only one root.
                            driveLetter = disk["Name"] + "\\";
                            return driveLetter;
                        }
                    }
                }
            }

            return rootPath;
        }

    }
}
