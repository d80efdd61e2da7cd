/*
 * Serves as the remotable worker object of the helper process: callers reach it over IPC remoting
 * and ask it to rescale an image to a target resolution, attach files to a MAPI mail, or build PDF
 * or RTF files through the OCR Creator. Each long-running entry point clears Program.CanShutDown
 * for its whole duration and sets it back in a finally block, so the idle timer in Program cannot
 * exit mid-job. Save records its own thread in m_ThreadWorking and starts a watcher thread that
 * blocks on a named event. Setting that event, or calling ForceStop, aborts the work and quits the
 * application. Progress from the interpolation library is scaled across a batch of images and
 * pushed, only when it rises, to a remote IAiOHelper found at a fixed IPC channel.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Diagnostics;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;
using Inkjet.Diagnostics.Logging;
using HighResolutionInterplate;

using System.Net;
using System.Net.Sockets;
using System.IO;
using Inkjet.Core.OCR;

namespace Inkjet.HelperProcess
{
    public class AiOHelper : MarshalByRefObject, IAiOHelper, IDisposable
    {
        #region Variables
        /// <summary>
        /// Thread that entered Save; the watcher thread and ForceStop abort it to stop a running
        /// job.
        /// </summary>
        private Thread m_ThreadWorking;
        /// <summary>
        /// Watcher started by Save; Save aborts it in its finally block once the job has ended.
        /// </summary>
        private Thread m_ThreadWaitForceStopSignal;
        /// <summary>
        /// STA thread that runs the MAPI send; ForceStop aborts it if it is still alive.
        /// </summary>
        private Thread threadEmail;
        /// <summary>
        /// Named event opened by the watcher thread; setting it wakes the watcher, and both Save
        /// and the watcher close and null it during cleanup.
        /// </summary>
        private EventWaitHandle m_EventContinueWork = null;
        /// <summary>
        /// IPC port name that GetRemoteObject uses to reach the object that receives progress.
        /// </summary>
        private const String          ProgressChannelName   = "5F2BB6B5-C6AB-465d-800E-1F7FDC559E49" ;
        private Socket m_NotificationSocket      = null;
        /// <summary>
        /// Save stores the caller's progress port here; the socket is closed by
        /// CloseProgressSocket, Dispose and ForceStop.
        /// </summary>
        private UInt16 m_NotificationPort        = 0;

        // progress report variables
        private int m_CurrentImageIndex = 0;
        /// <summary>
        /// Set by Save and read by CalculateWholeProgress to map one image's progress onto the
        /// whole batch; index 0 covers the first 100/allCount percent.
        /// </summary>
        private int m_AllImagesCount = 0;

        /// <summary>
        /// MAPI is initialized and uninitialized inside the same STA thread in SendEmail, which is
        /// the thread that then uses the Mapi object.
        /// </summary>
        [DllImport("MAPI32.DLL")]
        static extern int MAPIInitialize(IntPtr lpMapiInit);

        [DllImport("MAPI32.DLL")]
        static extern void MAPIUninitialize();

        #region Event
        /// <summary>
        /// Raised by RunHelperTimeout, which Program's idle timer calls through remoting just
        /// before the process exits.
        /// </summary>
        public event EventHandler HelperTimeoutEvent;
        /// <summary>
        /// Raised by RunHelperMemoryout; handlers receive null for both sender and arguments.
        /// </summary>
        public event EventHandler HelperMemoryoutEvent;
        #endregion

        #endregion

        #region Logging
        public static void Log(System.Exception ex)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(AiOHelper), ex);
        }

        public static void Log(String message)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(AiOHelper), message);
        }

        /// <summary>
        /// Forwards a status code with the message; this file passes -1 to mark failures.
        /// </summary>
        public static void Log(String message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(AiOHelper), message, succ);
        }
        #endregion

            
        #region Methods

        /// <summary>
        /// The null check keeps a call with no subscribers from throwing; handlers get null sender
        /// and null arguments.
        /// </summary>
        public void RunHelperTimeout()
        {
            if (HelperTimeoutEvent != null)
                HelperTimeoutEvent(null, null);
        }

        public void RunHelperMemoryout()
        {
            if (HelperMemoryoutEvent != null)
                HelperMemoryoutEvent(null, null);
        }

        /// <summary>
        /// Highest progress value sent so far; being static it is shared by every AiOHelper in the
        /// process, and SendProgress drops any value not above it.
        /// </summary>
        private static int m_LastProgress = 0;
        /// <summary>
        /// Proxy to the progress receiver, set by GetRemoteObject; while it is null SendProgress
        /// sends nothing.
        /// </summary>
        private IAiOHelper m_RemotingObject = null;

        /// <summary>
        /// This instance never handles progress itself: the call throws, and progress flows outward
        /// through m_RemotingObject instead.
        /// </summary>
        public int ChangeProgress(int progress)
        {
            throw new Exception("Should not get here");
        }

        private bool GetRemoteObject()
        {
            try
            {
                Log("GetRemoteObject In");
                String protocolType = String.Format("ipc://{0}/{1}",
                        ProgressChannelName, typeof(IAiOHelper).Name);

                this.m_RemotingObject = Activator.GetObject(typeof(IAiOHelper),
                    protocolType)  as IAiOHelper;

                if(this.m_RemotingObject==null)
                    Log("Can't get progress remote object", -1);
                else
                    Log("Get progress remote object succ");
                return (m_RemotingObject != null);

            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                Log("GetRemoteObject Out");
            }

            // Reached only when the try block threw, since the try returns on every other path.
            return false;
        }

        /// <summary>
        /// Rescales one image and returns 0 on success or -1 when the library reports failure;
        /// exceptions are logged and rethrown after cleanup. The finally block detaches the
        /// progress handler, restores CanShutDown, deletes the cache file and, on failure, the
        /// partial output, then stops the watcher thread.
        /// </summary>
        public int Save(String srcFilePath, String cacheFilePath,
            String targetFilePath, int desResolution,
            HighResolutionInterplate.HRInterplate.ImageFormatType imageFormat,
            int quality, int allImagesCount, int currentImageIndex,
            UInt16 progressPort, String eventNameContinueWork)
        {
            Log("Save In");
            Log(String.Format("Params are(SrcPath{0},CachePath{1},DesPath{2}, Resolution{3},ImageFormat{4},Quality{5},AllImagesCount{6}, ProgressPort{7})",
                srcFilePath, cacheFilePath, targetFilePath, desResolution, imageFormat, quality, allImagesCount, progressPort));

            int retVal = 0;
            
            try
            {
                // set up thread
                m_ThreadWorking = Thread.CurrentThread;
                m_NotificationPort = progressPort;

                // set up progress report vars
                m_CurrentImageIndex = currentImageIndex;
                m_AllImagesCount = allImagesCount;

                // Holds off the idle-exit timer in Program until the finally block sets this back.
                Program.CanShutDown = false;

                // open remote object
                GetRemoteObject();

                // The watcher waits on the caller's named event; if that event fires it aborts
                // this thread and exits the application.
                m_ThreadWaitForceStopSignal = new Thread(() =>
                {
                    WaitForceStopSignal(eventNameContinueWork);
                });

                m_ThreadWaitForceStopSignal.Start();

                #region Thread 1 ReadRAWImageInfo
                // The source's width, height and resolutions read here decide which branch runs
                // below.
                HighResolutionInterplate.ImageInformation imageInfo = HRInterplate.ReadRAWImageInfo(srcFilePath);
                #endregion

                #region Thread 2 Interplate

                HighResolutionInterplate.HRInterplate hrInterplate = new HighResolutionInterplate.HRInterplate();
                // OnProgress is a static event, so each call to Save adds one handler; the finally
                // block removes it so handlers do not pile up across calls.
                HighResolutionInterplate.HRInterplate.OnProgress += new HRInterplate.OnProgressReporter(HRInterplate_OnProgress);

                // A ratio of exactly 1 means the target matches the source's horizontal
                // resolution, so the file is saved in the new format without resampling; only the
                // X resolution is compared here.
                if ((desResolution / (float)imageInfo.XResolution) == 1)
                {
                    Log("Calling hrInterplate.SaveNorderixAs ...");
                    if (hrInterplate.SaveNorderixAs(srcFilePath,
                        targetFilePath, imageFormat, quality))
                    {
                        retVal = 0;
                    }
                    else
                    {
                        retVal = -1;
                    }
                    Log("Calling hrInterplate.SaveNorderixAs complete");
                }
                else
                {
                    Log("Calling hrInterplate.RawImageInpter2 ...");


                    Log("Calling hrInterplate.RawImageInpter2 ...");
                    // Scales each axis by its own resolution ratio with bicubic interpolation; for
                    // example width 1000 at 300 dpi with a target of 600 gives 1000 * 2.0 = 2000
                    // pixels, and the int cast drops any fraction.
                    if (hrInterplate.RawImageInpter2(srcFilePath,
                        HighResolutionInterplate.HRInterplate.InterpolationMethod.Bicubic,
                        (int)(imageInfo.Width * (desResolution /( float)imageInfo.XResolution)),
                        (int)(imageInfo.Height * (desResolution /(float)imageInfo.YResolution)),
                        targetFilePath, imageFormat, quality))
                    {
                        retVal = 0;
                    }
                    else
                    {
                        retVal = -1;
                    }
                    Log("Calling hrInterplate.RawImageInpter2 complete");
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                Log(ex);
                retVal = -1;
                // retVal is set to -1 before rethrowing so the finally block also deletes any
                // partial output.
                throw;
            }
            finally
            {
                // A new delegate over the same method and target compares equal, so this removes
                // the handler that was added above.
                HighResolutionInterplate.HRInterplate.OnProgress -= new HRInterplate.OnProgressReporter(HRInterplate_OnProgress);

                Program.CanShutDown = true;

                CloseProgressSocket();

                // clean cache
                CleanPossibleTrashFile(cacheFilePath);

                if (retVal != 0)
                {
                    // delete possible saved result after error occured
                    CleanPossibleTrashFile(GetInterpolationSavedTargetPath(targetFilePath, imageFormat));
                }

                // Nulling the field lets ForceStop skip Set once the job is over; any error from
                // Close is ignored.
                try
                {
                    if (m_EventContinueWork != null)
                    {
                        m_EventContinueWork.Close();
                        m_EventContinueWork = null;
                    }
                }
                catch { }

                // Abort raises ThreadAbortException in the watcher, which logs it as normal
                // completion.
                m_ThreadWaitForceStopSignal.Abort();

                Log(String.Format("Save Out, return({0})", retVal));
            }

            return retVal;
        }

        /// <summary>
        /// base64Paths holds UTF-16 text of file paths separated by semicolons; each path that
        /// exists becomes an attachment, and the mail compose window is shown. Returns the value
        /// from SendMailPopup, or 2 when an exception occurs in either thread. The caller blocks
        /// until the STA thread ends.
        /// </summary>
        public int SendEmail(string base64Paths)
        {
            Log(String.Format("SendEmail In, base64Paths({0})", base64Paths));
            try
            {
                Program.CanShutDown = false;

                int threadRet = 0;

                /*note Dim mapi As New MAPIHelper() may cause a exception that
                 * Ole Initialize fail, because of that it is initialized in non-STA thread
                 * so need a STA thread to call mapi.*/

                ThreadStart threadProc = delegate
                {
                    try
                    {
                        MAPIInitialize(IntPtr.Zero);

                        #region Convert base 64 to string
                        UnicodeEncoding encoder = new UnicodeEncoding();
                        // Decoded with UnicodeEncoding, which is little-endian UTF-16, so the
                        // sender must encode the same way; a malformed base64 string throws and
                        // yields 2.
                        byte[] bUnicodeBytes = Convert.FromBase64String(base64Paths);
                        String paths = encoder.GetString(bUnicodeBytes);
                        #endregion

                        #region Add path
                        // Empty entries fail File.Exists and are skipped, so a trailing semicolon
                        // has no effect.
                        String[] ps = paths.Split(';');


                        Mapi mapi = new Mapi();

                        foreach (String path in ps)
                        {
                            if (System.IO.File.Exists(path))
                            {
                                mapi.AddAttachment(path);
                            }
                        }
                        #endregion

                        #region Send e-mail
                        threadRet = mapi.SendMailPopup("", "");
                        #endregion


                    }
                    catch (System.Exception ex)
                    {
                        Log(ex); ;
                        threadRet = 2;
                    }
                    finally
                    {
                        MAPIUninitialize();
                    }
                };

                threadEmail = new Thread(threadProc);
                // Apartment state can only be set before Start.
                threadEmail.SetApartmentState(ApartmentState.STA);
                threadEmail.Start();
                // Join makes threadRet final before it is returned.
                threadEmail.Join();

                return threadRet;
            }
            catch (System.Exception ex)
            {
                Log(ex); ;
                return 2;
            }
            finally
            {
                Program.CanShutDown = true;
                Log("SendEmail Out");
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Appends the extension for the format to the target path, e.g. "C:\out\img" with
        /// imgRAWJPG gives "C:\out\img.jpeg"; imgRAWKDC and any unlisted value leave the path
        /// unchanged. Save uses the result to delete the output after a failure.
        /// </summary>
        private static string GetInterpolationSavedTargetPath(String filePath, HighResolutionInterplate.HRInterplate.ImageFormatType type)
        {
            string ext = String.Empty;
            switch (type)
            {
                case HighResolutionInterplate.HRInterplate.ImageFormatType.imgRAWBMP:
                    ext=".bmp";
                    break;
                
                case HighResolutionInterplate.HRInterplate.ImageFormatType.imgRAWJPG:
                    ext=".jpeg";
                    break;

                case HighResolutionInterplate.HRInterplate.ImageFormatType.imgRAWPNG:
                    ext=".png";
                    break;

                case HighResolutionInterplate.HRInterplate.ImageFormatType.imgRAWTIF:
                    ext=".tiff";
                    break;

                case HighResolutionInterplate.HRInterplate.ImageFormatType.imgRAWKDC:
                    break;
            }
            return filePath + ext;
        }

        /// <summary>
        /// Logs instead of throwing, so it can run inside Save's finally block without hiding the
        /// original exception.
        /// </summary>
        private void CleanPossibleTrashFile(String filePath)
        {
            try
            {
                if (File.Exists(filePath))
                    System.IO.File.Delete(filePath);
            }
            catch (System.Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Maps one image's 0–100 progress into the batch range: with currentIndex 1, allCount 4
        /// and currentProgress 50, perStep is 0.25 and the result is 0.25*50 + 0.25*1*100 = 37.5,
        /// truncated to 37.
        /// </summary>
        private static int CalculateWholeProgress(int currentIndex, int allCount, int currentProgress)
        {
            float perStep = (float)1 / allCount;
            return (int)(perStep * currentProgress + perStep * currentIndex * 100);
        }

        /// <summary>
        /// Called by the library with progress for the current image; the value is converted to
        /// batch progress before it is sent.
        /// </summary>
        private void HRInterplate_OnProgress(int nProgress)
        {
            int wholesProgress = CalculateWholeProgress(this.m_CurrentImageIndex,
                m_AllImagesCount, nProgress);

            SendProgress(wholesProgress);
        }

        /// <summary>
        /// Creates a datagram socket bound to loopback on a port chosen by the system; failures are
        /// logged and leave the field as it was.
        /// </summary>
        private void PrepareProgressSocket()
        {
            try
            {
                m_NotificationSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP);
                m_NotificationSocket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            }
            catch (System.Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Demands unmanaged-code permission from callers. In order, it wakes the watcher, aborts
        /// the working, watcher and email threads, closes the socket, then asks the process main
        /// window to close; an exception at any step silently skips the rest.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]  
        public void ForceStop()
        {
            try
            {
                #region Set event to continue work and let it abort itself
                if (m_EventContinueWork != null)
                {
                    m_EventContinueWork.Set();
                }
                #endregion

                if (m_ThreadWorking != null && m_ThreadWorking.IsAlive)
                    m_ThreadWorking.Abort();

                if (m_ThreadWaitForceStopSignal != null
                    && m_ThreadWaitForceStopSignal.IsAlive)
                {
                    m_ThreadWaitForceStopSignal.Abort();
                }

                if (m_NotificationSocket != null)
                    m_NotificationSocket.Close();

                if (threadEmail != null && threadEmail.IsAlive)
                    threadEmail.Abort();
                
                // CloseMainWindow only posts a close request; Close releases this Process object
                // and does not end the process.
                Process p = Process.GetCurrentProcess();
                p.CloseMainWindow();
                p.Close();
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Returns the count kept in Creator.FinishImages, for callers that poll OCR progress.
        /// </summary>
        public int GetOCRProgress()
        {
            return Inkjet.Core.OCR.Creator.FinishImages;
        }

        /// <summary>
        /// Releases only the notification socket; threads and the event are handled by Save and
        /// ForceStop.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_NotificationSocket != null)
                {
                    m_NotificationSocket.Close();
                    m_NotificationSocket = null;
                }
            }
            catch (System.Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Wait force stop signal from eventNameContinueWork,
        /// if signal can be fetched, then close itself and abort other thread works.
        /// </summary>
        /// <param name="eventNameContinueWork">Name of event object</param>
        private void WaitForceStopSignal(String eventNameContinueWork)
        {
            try
            {
                // With no event name there is nothing to wait on, so this job cannot be stopped
                // through an event.
                if (String.IsNullOrEmpty(eventNameContinueWork))
                {
                    Log("WaitForceStopSignal, empty event name, don't wait force stop signal.");
                    return;
                }

                Log("WaitForceStopSignal wait ... : " + eventNameContinueWork);

                // OpenExisting throws if no event has this name; the general catch below then
                // exits the application.
                m_EventContinueWork = EventWaitHandle.OpenExisting(eventNameContinueWork);

                // Blocks until the event is set or Save aborts this thread.
                m_EventContinueWork.WaitOne();

                if (m_ThreadWorking != null)
                {
                    Log("WaitForceStopSignal abort working thread...");
                    m_ThreadWorking.Abort();
                }
                Log("WaitForceStopSignal quit application ...");
                // Application.Exit ends the message loop in Main, whose finally block unregisters
                // the channels.
                Application.Exit();
            }
            catch (ThreadAbortException)
            {
                // Expected path after a finished job; the runtime rethrows the abort at the end of
                // this catch, but the finally block still runs first.
                Log("WaitForceStopSignal aborted by worker thread, work complete");
            }
            catch (System.Exception ex)
            {
                Log(ex);
                Log("WaitForceStopSignal quit application ...");
                Application.Exit();
            }
            finally
            {
                // Save's finally block may also close this event; errors from either close are
                // swallowed.
                try
                {
                    if (m_EventContinueWork != null)
                    {
                        m_EventContinueWork.Close();
                    }
                }
                catch { }

                m_EventContinueWork = null;
            }
        }

        #region Progress report func

        private void CloseProgressSocket()
        {
            try
            {
                if (m_NotificationSocket != null)
                {
                    m_NotificationSocket.Close();
                    m_NotificationSocket = null;
                }
            }
            catch (System.Exception ex)
            {
                Log(ex);
            }
        }
        
        /// <summary>
        /// Sends only increases: with m_LastProgress at 40, calls with 38 or 40 are dropped, while
        /// 41 is stored and sent. Only values up to 3 or from 97 are logged, marking start and end
        /// without logging every step.
        /// </summary>
        private void SendProgress(int nProgress)
        {
            if (nProgress > m_LastProgress)
            {
                m_LastProgress = nProgress;
                if (m_LastProgress <= 3 || m_LastProgress >= 97)
                    Log("Progress :" + nProgress);

                try
                {
                    if (this.m_RemotingObject != null)
                    {
                        // A failed remote call is logged and does not stop the job.
                        this.m_RemotingObject.ChangeProgress(m_LastProgress);
                    }
                }
                catch (System.Exception ex)
                {
                    Log(ex);
                }
            }
        }
        #endregion
        #endregion
        
        /// <summary>
        /// Runs Creator.CreatePDF on a new STA thread and blocks until it ends; ret is captured by
        /// the delegate and read only after Join. Returns false when either thread throws, and
        /// CanShutDown stays false for the whole call so the idle timer cannot exit mid-build.
        /// </summary>
        public bool CreatePDF(ArrayList fileList, string outputFile, Inkjet.Core.OCR.OCRDefs.PdfQuality pdfQuality)
        {
            Inkjet.Diagnostics.Logging.LoggerManager.Write("AiOHelper CreatePDF Start",
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
            Program.CanShutDown = false;
            try
            {
                bool ret = false;
                
                #region 執行緒設定
               
                ThreadStart threadProc = delegate
                {
                    try
                    {
                        Creator c = new Creator();
                        ret = c.CreatePDF(fileList, outputFile, pdfQuality);
                    }
                    catch (System.Exception ex)
                    {
                        Inkjet.Diagnostics.Logging.LoggerManager.Write(ex.ToString(),
                          3,
                          Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                          this);
                        ret = false;
                    }
                    return;
                };

                try
                {
                    Thread t = new Thread(threadProc);
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                    t.Join();
                    return ret;
                }
                catch (System.Exception ex)
                {
                    Inkjet.Diagnostics.Logging.LoggerManager.Write(ex.ToString(),
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
                    return false;
                }
                #endregion
                
            }
            finally
            {
                Program.CanShutDown = true;
                Inkjet.Diagnostics.Logging.LoggerManager.Write("AiOHelper CreatePDF End",
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
            }
        }

        /// <summary>
        /// Uses the same threading, logging and shutdown handling as CreatePDF, but calls
        /// Creator.CreateRTF with the same quality setting.
        /// </summary>
        public bool CreateRTF(ArrayList fileList, string outputFile, Inkjet.Core.OCR.OCRDefs.PdfQuality pdfQuality)
        {
            Inkjet.Diagnostics.Logging.LoggerManager.Write("AiOHelper CreateRTF Start",
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
            Program.CanShutDown = false;
            try
            {
                bool ret = false;

                #region 執行緒設定

                ThreadStart threadProc = delegate
                {
                    try
                    {
                        Creator c = new Creator();
                        ret = c.CreateRTF(fileList, outputFile, pdfQuality);
                    }
                    catch (System.Exception ex)
                    {
                        Inkjet.Diagnostics.Logging.LoggerManager.Write(ex.ToString(),
                          3,
                          Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                          this);
                        ret = false;
                    }
                    return;
                };

                try
                {
                    Thread t = new Thread(threadProc);
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                    t.Join();
                    return ret;
                }
                catch (System.Exception ex)
                {
                    Inkjet.Diagnostics.Logging.LoggerManager.Write(ex.ToString(),
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
                    return false;
                }
                #endregion

            }
            finally
            {
                Program.CanShutDown = true;
                Inkjet.Diagnostics.Logging.LoggerManager.Write("AiOHelper CreateRTF End",
                      3,
                      Inkjet.Diagnostics.Logging.LogCategory.DEBUG,
                      this);
            }
        }
    }
}
