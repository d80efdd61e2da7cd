using Inkjet;
using Inkjet.Configuration;
using Inkjet.Core.Media;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.HelperProcess;
using Inkjet.Localization;
using Inkjet.Printing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using Inkjet.Core.OCR;
using System.Windows.Forms;

namespace Inkjet.Destination.IO
{
    public class SendTo
    {
        #region external method
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize")]
        static extern int MAPIInitialize(IntPtr lpMapiInit);
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIUninitialize")]
        static extern void MAPIUninitialize();
        /// <summary>
        /// Strings are marshalled as ANSI, and the session handle comes back through the ref
        /// parameter.
        /// </summary>
        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        public static extern UInt32 MAPILogon(IntPtr ulUIParam, String lpszProfileName, String lpszPassword, UInt32 flFlags, UInt32 ulReserved, ref IntPtr lplhSession);
        #endregion
        #region log
        /// <summary>
        /// All three Log overloads tag each entry with SendTo as its source type.
        /// </summary>
        public static void Log(System.Exception ex)
        {
            Logger.Log(typeof(SendTo), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(SendTo), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(SendTo), message, succ);
        }
        #endregion
        #region application
        /// <summary>
        /// Starts application directly, without the shell, passing path in quotes as its only
        /// argument. For example, C:\My Scans\a.jpg arrives as one argument and is not split at the
        /// space. The started process is not waited for.
        /// </summary>
        public static void ApplicationOpenFile(string application, string path)
        {
            // A missing executable becomes ExceptionApplicationNotExist, and a failure to start
            // becomes ExceptionApplicationOpenFail. The underlying exception is not kept.
            if (File.Exists(application))
            {
                Process p = null;
                try
                {
                    p = new Process();
                    ProcessStartInfo prstartinfo = new ProcessStartInfo(application);
                    prstartinfo.Arguments = string.Format("\"{0}\"", path);
                    prstartinfo.UseShellExecute = false;
                    p.StartInfo = prstartinfo;
                    p.EnableRaisingEvents = false;
                    p.Start();
                }
                catch
                {
                    // Releases the Process object's resources if the failure came after it was
                    // created.
                    if (p != null)
                    {
                        try { p.Close(); }
                        catch { }
                    }
                    SaveToFileAction.ThreadException = new ExceptionApplicationOpenFail();
                    throw SaveToFileAction.ThreadException;
                }
            }
            else
            {
                SaveToFileAction.ThreadException = new ExceptionApplicationNotExist();
                throw SaveToFileAction.ThreadException;
            }
        }
        #endregion

        public enum SendToType
        {
            File = 0,
            Printer = 1,
            Email = 2,
            Application = 3,
            EasyShare = 4
        }

        #region Picture and Fax viewer
        /// <summary>
        /// Runs the ImageView_Fullscreen entry point of modulePath through rundll32 from the system
        /// directory. For example, module C:\m.dll and image C:\a.jpg give the arguments
        /// "C:\m.dll",ImageView_Fullscreen C:\a.jpg. Only the module path is quoted.
        /// </summary>
        public static void PictureAndFaxViewerOpenFile(String modulePath, String imagePath)
        {
            String systemDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
            String rundll32 = systemDirectory + @"\rundll32.exe";
            // Both rundll32 and the module must exist. Otherwise an ArgumentException is stored
            // and thrown, and nothing is started.
            if (File.Exists(rundll32) && File.Exists(modulePath))
            {
                ProcessStartInfo psi = new ProcessStartInfo(rundll32);
                String cmd = string.Format("ImageView_Fullscreen");
                psi.Arguments = string.Format("\"{0}\",{1} {2}", modulePath, cmd, imagePath);
                psi.UseShellExecute = false;

                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
            }
            else
            {
                SaveToFileAction.ThreadException = new ArgumentException("no such application or module");
                throw SaveToFileAction.ThreadException;
            }
        }
        #endregion

        #region Photo Gallery
        /// <summary>
        /// Uses the same rundll32 launch as PictureAndFaxViewerOpenFile, but the module is fixed to
        /// PhotoViewer.dll in the Windows Photo Gallery folder under Program Files. The check looks
        /// for WindowsPhotoGallery.exe before that DLL is used.
        /// </summary>
        public static void PhotoGalleryOpenFile(String path)
        {
            String systemDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
            String rundll32 = systemDirectory + @"\rundll32.exe";

            String programFileDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            String photoGalleryOnOs = programFileDirectory + @"\Windows Photo Gallery\WindowsPhotoGallery.exe";

            if (File.Exists(rundll32) && File.Exists(photoGalleryOnOs)) //xp and win7 there's the existing of Microsoft Windows Photo Gallery
            {
                String modulePath = programFileDirectory + @"\Windows Photo Gallery\PhotoViewer.dll";
                String cmd = "ImageView_Fullscreen";
                ProcessStartInfo psi = new ProcessStartInfo(rundll32);
                psi.Arguments = string.Format("\"{0}\",{1} {2}", modulePath, cmd, path);
                psi.UseShellExecute = false;

                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
            }
            else
            {
                SaveToFileAction.ThreadException = new ArgumentException("no such application or module");
                throw SaveToFileAction.ThreadException;
            }
        }
        #endregion

        /// <summary>
        /// This struct is copied into unmanaged memory and passed to MAPIInitialize as two unsigned
        /// 32-bit fields, in declaration order.
        /// </summary>
        private struct InitMapi
        {
            public uint ulVersion;
            public uint ulFlags;
        }

        #region Send Email
        /// <summary>
        /// Returns a handle to the named event: it opens the event if it already exists and creates
        /// it otherwise. A newly created event starts non-signaled and auto-resets, so each Set
        /// releases one WaitOne. The access rule grants Modify and Synchronize to the identity from
        /// GetEveryoneValueForMachine.
        /// </summary>
        private static EventWaitHandle CreateEventWaitHandle(string eventObjectName)
        {

            EventWaitHandle ewh = null;
            try
            {
                // OpenExisting throws when no event of that name exists yet. Any exception here
                // leads to creating the event.
                ewh = EventWaitHandle.OpenExisting(eventObjectName);
            }
            catch 
            { 

                // Create named entry if does not exist
                EventWaitHandleAccessRule accRule = new EventWaitHandleAccessRule(
                    Localization.Localization.GetEveryoneValueForMachine(),
                    EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
                    AccessControlType.Allow
                );

                EventWaitHandleSecurity secSettings = new EventWaitHandleSecurity();
                secSettings.AddAccessRule(accRule);
                bool createdNew;
                ewh = new EventWaitHandle(
                    false,										// Non-signaled
                    EventResetMode.AutoReset,
                    eventObjectName,		// Event name
                    out createdNew,								// Created new flag
                    secSettings									// Security settings
                    );

                // Applies the same rules to an existing object as well. When createdNew is false,
                // the constructor's security argument has no effect. (Mono keeps no access rules
                // on events: there the event stays as created.)
                try { ewh.SetAccessControl(secSettings); } catch (PlatformNotSupportedException) { }
            }
            return ewh;
        }

        /// <summary>
        /// Blocking: Send email through the helper process
        /// </summary>
        public static int SendEmail(string imagePaths, IList<Image> images)
        {
            // Delegates to SendEmail_ThroughHelper_Asynch. It therefore blocks until the helper
            // work ends and reports failures as a return code, not as an exception.
            return SendEmail_ThroughHelper_Asynch(imagePaths, images);
        }

        /// <summary>
        /// Non-blocking: Send email by sendMailPopup
        /// </summary>
        public static int SendEmail_Asynch(string imagePaths, IList<Image> images)
        {
            // Initializes MAPI on the calling thread, then sends on a new STA thread that makes
            // its own MAPIInitialize call. Each thread pairs its initialization with its own
            // MAPIUninitialize.
            InitMapi initMapi;
            int ret = 0;
            Log("SendEmail In");
            initMapi = new InitMapi();
            initMapi.ulVersion = 0;
            initMapi.ulFlags = 1;
            // The struct is copied into unmanaged memory for the native call and freed as soon as
            // the call returns.
            IntPtr initMapiPtr =
                Marshal.AllocHGlobal(Marshal.SizeOf(typeof(InitMapi)));
            Marshal.StructureToPtr(initMapi, initMapiPtr, false);

            ret = MAPIInitialize(initMapiPtr);
            Log("MAPIInitialize Result 1:" + ret);
            Marshal.FreeHGlobal(initMapiPtr);
            ThreadStart ts = new ThreadStart(
                () =>
                {
                    try
                    {
                        InitMapi threadInitMapi;
                        threadInitMapi = new InitMapi();
                        threadInitMapi.ulVersion = 0;
                        threadInitMapi.ulFlags = 1;
                        IntPtr threadInitMapiPtr =
                            Marshal.AllocHGlobal(Marshal.SizeOf(typeof(InitMapi)));
                        Marshal.StructureToPtr(threadInitMapi, threadInitMapiPtr, false);

                        ret = MAPIInitialize(threadInitMapiPtr);
                        Log("MAPIInitialize Result 2:" + ret);
                        Marshal.FreeHGlobal(threadInitMapiPtr);

                        // imagePaths is a list separated by semicolons. Entries that are not
                        // existing files are skipped, including empty entries. For example,
                        // "a.jpg;;b.jpg" attaches a.jpg and b.jpg if both exist.
                        string[] paths = imagePaths.Split(';');
                        Mapi mapi = new Mapi();
                        foreach (string path in paths)
                        {
                            if (File.Exists(path))
                            {
                                mapi.AddAttachment(path);
                            }
                        }
                        ret = mapi.SendMailPopup("", "");
                        Log("MAPISendMail Result:" + ret);
                    }
                    catch (Exceptions ex)
                    {
                        // An Exceptions instance gives its own ErrorCode as the result. Any other
                        // exception maps to EmailErrorCode.SendFail (2).
                        Log(ex);
                        ret = (int)ex.ErrorCode;
                    }
                    catch (System.Exception ex)
                    {
                        Log(ex);
                        ret = (int)SendTo.EmailErrorCode.SendFail;
                    }
                    finally
                    {
                        MAPIUninitialize();
                    }
                }
            );
            Thread t = new Thread(ts);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Waits at most one second. ret is shared with the lambda, so the caller returns
            // whatever ret holds at that moment, which may still be the first MAPIInitialize
            // result.
            t.Join(1000);
            // Pairs with the MAPIInitialize made on this thread. The worker thread calls its own
            // MAPIUninitialize in its finally block.
            MAPIUninitialize();
            Log("SendEmail Out, ret:" + ret);
            //sendMailPopup will invoke popup before the sending operation finished. So it's meangless to return ret value.
            return ret;
        }

        /// <summary>
        /// Blocking: Send email by sendMailPopup
        /// </summary>
        public static int SendEmail_Sync(string imagePaths, IList<Image> images)
        {
            // Gathers attachments the same way as SendEmail_Asynch, but on the calling thread and
            // with a null initialization pointer. Returns the SendMailPopup result or an error
            // code.
            int ret = 0;
            Log("SendEmail In");
            ret = MAPIInitialize(IntPtr.Zero);
            Log("MAPIInitialize Result 1:" + ret);

            try
            {
                string[] paths = imagePaths.Split(';');
                Mapi mapi = new Mapi();
                foreach (string path in paths)
                {
                    if (File.Exists(path))
                    {
                        mapi.AddAttachment(path);
                    }
                }
                ret = mapi.SendMailPopup("", "");
                Log("MAPISendMail Result:" + ret);
            }
            catch (Exceptions ex)
            {
                Log(ex);
                ret = (int)ex.ErrorCode;
            }
            catch (System.Exception ex)
            {
                Log(ex);
                ret = (int)SendTo.EmailErrorCode.SendFail;
            }
            // Reached after success and after a handled failure alike, because both catch blocks
            // swallow the exception.
            MAPIUninitialize();
            Log("SendEmail Out, ret:" + ret);
            return ret;
        }

        /// <summary>
        /// Blocking: Send email through the helper process on an STA thread
        /// </summary>
        public static int SendEmail_ThroughHelper_Asynch(string imagePaths, IList<Image> images)
        {
            // Runs SendEmail_ThroughHelper_Synch on a new STA thread and joins it with no timeout.
            // The worker's exceptions become return codes: an Exceptions instance gives its
            // ErrorCode, and anything else gives SendFail.
            int ret = 0;
            Log("SendEmail In");
            ThreadStart ts = new ThreadStart(
                () =>
                {
                    try
                    {
                        ret = SendEmail_ThroughHelper_Synch(imagePaths, images);
                    }
                    catch (Exceptions ex)
                    {
                        Log(ex);
                        ret = (int)ex.ErrorCode;
                    }
                    catch (System.Exception ex)
                    {
                        Log(ex);
                        ret = (int)EmailErrorCode.SendFail;
                    }
                }
            );
            Thread t = new Thread(ts);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            MAPIUninitialize();
            Log("SendEmail Out, ret:" + ret);
            return ret;
        }

        /// <summary>
        /// Blocking: Send email through the helper process
        /// </summary>
        public static int SendEmail_ThroughHelper_Synch(string imagePaths, IList<Image> images)
        {
            // Null or empty input returns success without starting the helper.
            if (string.IsNullOrEmpty(imagePaths))
            { return 0; }
            // The path list is sent as base64 of its UTF-16 little-endian bytes. The buffer size
            // ceil(bytes/3)*4 is the exact base64 length: for example, "a;b" is 6 bytes, which
            // gives 8 characters.
            UnicodeEncoding encoding = new UnicodeEncoding();
            byte[] sourceBytes = encoding.GetBytes(imagePaths);
            char[] charData = new char[(int)Math.Ceiling(sourceBytes.Length / 3.0) * 4];
            Convert.ToBase64CharArray(sourceBytes, 0, sourceBytes.Length, charData, 0);

            string data = new string(charData, 0, charData.Length);

            // Fresh GUIDs give each helper launch its own channel, object and event names, so
            // separate runs do not share them.
            string channelName = Guid.NewGuid().ToString();
            string remoteObjectName = Guid.NewGuid().ToString();
            string eventObjectName = Guid.NewGuid().ToString();
            SaveToFileAction.ChannelName = channelName;
            SaveToFileAction.RemoteObjectName = remoteObjectName;
            // The three names are passed as arguments separated by spaces. GUID strings contain no
            // spaces, so each name stays a separate argument.
            string arguments = channelName + " " + remoteObjectName + " " + eventObjectName;
            string helperpath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Inkjet.IO.Properties.Settings.Default.InterpolationProcess);
            // The helper starts before the event handle is obtained. CreateEventWaitHandle opens
            // the event if it already exists and creates it otherwise.
            Process pid = Process.Start(helperpath, arguments);
            EventWaitHandle ewh = CreateEventWaitHandle(eventObjectName);
            // Activator.GetObject only builds a proxy. Nothing connects until the first remote
            // call.
            IAiOHelper objahelp = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + channelName + "/" + remoteObjectName);
            if (ewh != null)
            {
                // If the helper neither signals nor answers in time, the handle is closed and a
                // send failure is thrown before SendEmail is called.
                if (!WaitHelperStarted(ewh, objahelp))
                {
                    ewh.Close();
                    SaveToFileAction.ThreadException = new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgSendEmailMapiFail, ErrorCode.SendEmailFailed);
                    throw SaveToFileAction.ThreadException;
                }
                ewh.Close();
            }
            
            // Blocks until the helper returns. A non-zero result is turned into a failure below,
            // after the helper has been stopped.
            int int32 = objahelp.SendEmail(data);
            SaveToFileAction.ChannelName = channelName;
            SaveToFileAction.RemoteObjectName = remoteObjectName;
            if (pid != null)//maybe value was null if helper was exist.!!!!!!
            {
                LoggerManager.Write("SendEmail finish, but Helper.exe still exists. Now to kill Helper.exe", 3, LogCategory.Window, typeof(SendTo));
                // The helper is killed and given up to 5 seconds to exit, whether the send
                // succeeded or not.
                pid.Kill();
                pid.WaitForExit(5000);
            }
            if (int32 != 0)
            {
                SaveToFileAction.ThreadException = new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgSendEmailMapiFail, ErrorCode.SendEmailFailed);
                throw SaveToFileAction.ThreadException;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Waits up to 150 s until the helper sets the start event or answers over IPC (a named
        /// event is not shared between processes under Mono, so the answer is what ends the wait
        /// there).
        /// </summary>
        internal static bool WaitHelperStarted(EventWaitHandle ewh, IAiOHelper helper)
        {
            // 600 rounds of 250 ms make the 150 s limit. With an event, WaitOne provides the
            // pause. Without one, the Sleep after a failed probe does.
            for (int waited = 0; waited < 150000; waited += 250)
            {
                if (ewh != null && ewh.WaitOne(250, false))
                {
                    return true;
                }
                try
                {
                    // Any successful remote call shows the helper has registered its object, and
                    // the progress value is ignored. Only a RemotingException counts as not ready
                    // yet; other exceptions from the probe reach the caller.
                    helper.GetOCRProgress();
                    return true;
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    if (ewh == null) Thread.Sleep(250);
                }
            }
            return false;
        }

        #region Save OCR
        /// <summary>
        /// Starts the helper, waits for it, asks it to build a PDF or RTF from fileList at
        /// saveFilePath, then kills it and returns the helper's success flag. Here the event is
        /// created before the helper starts, and the helper calls below are made whatever the wait
        /// returns.
        /// </summary>
        public static bool SaveOCR(ArrayList fileList, String saveFilePath, OCRType ocrType)
        {
            #region Save to file by Helper.exe
            bool result = false;
            System.Diagnostics.Process pid = null;

            string channelName = Guid.NewGuid().ToString();
            string remoteObjectName = Guid.NewGuid().ToString();
            string eventObjectName = Guid.NewGuid().ToString();
            EventWaitHandle ewh = CreateEventWaitHandle(eventObjectName);
            string arguments = channelName + " " + remoteObjectName + " " + eventObjectName;
            string helperpath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Inkjet.IO.Properties.Settings.Default.InterpolationProcess);
            pid = Process.Start(helperpath, arguments);

            SaveToFileAction.ChannelName = channelName;
            SaveToFileAction.RemoteObjectName = remoteObjectName;
            IAiOHelper objahelp = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + channelName + "/" + remoteObjectName);
            if (ewh != null)
            {
                WaitHelperStarted(ewh, objahelp);
                ewh.Close();
            }
            // Both formats are requested at PdfQuality.HIGH. Any other OCRType leaves result
            // false.
            if (ocrType == OCRType.PDF)
                result = objahelp.CreatePDF(fileList, saveFilePath, OCRDefs.PdfQuality.HIGH);
            else if (ocrType == OCRType.RTF)
                result = objahelp.CreateRTF(fileList, saveFilePath, OCRDefs.PdfQuality.HIGH);

            LoggerManager.Write("SaveOCR return: " + result, 3, LogCategory.Window, typeof(SendTo));

            // The published names are cleared here, once the helper work is over.
            SaveToFileAction.ChannelName = null;
            SaveToFileAction.RemoteObjectName = null;
            if (pid != null)
            {
                LoggerManager.Write("SaveOCR finish, but Helper.exe still exists. Now to kill Helper.exe", 3, LogCategory.Window, typeof(SendTo));
                pid.Kill();
                pid.WaitForExit(5000);
            }
            return result;
            #endregion
           
        }

        /// <summary>
        /// Runs SaveOCR on an STA worker thread and blocks until it finishes. It then requires both
        /// a true result and an existing output file; otherwise it deletes any partial file and
        /// throws SaveToFileFailed. An empty list or empty path returns without doing anything.
        /// </summary>
        public static void SendToOCR(ArrayList fileList, String saveFilePath, OCRType ocrType)
        {
            if (fileList.Count == 0 || String.IsNullOrEmpty(saveFilePath))
            {
                return;
            }

            bool ret = false;
            ManualResetEvent mre = new ManualResetEvent(false);
            // ret is captured by the lambda and assigned before mre.Set, so the read after WaitOne
            // sees the final value.
            ThreadStart myThreadDelegate = new ThreadStart(() =>
            {
                bool bMre = false;
                try
                {
                    ret = SaveOCR(fileList, saveFilePath, ocrType);
                    bMre = true;
                    mre.Set();
                }
                catch (System.Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Window, typeof(SendTo));
                    // bMre prevents a second Set when the exception came from mre.Set itself. A
                    // failure in SaveOCR leaves ret false and still releases the waiting caller.
                    if (!bMre)
                    {
                        mre.Set();
                    }
                }
            }
            );

            // Create the thread object.  This does not start the thread.
            Thread workerThread = new Thread(myThreadDelegate);
            workerThread.SetApartmentState(ApartmentState.STA);
            // Start the worker thread.
            workerThread.Start();

            // Waits with no timeout, so a helper call that never returns keeps the caller waiting.
            mre.WaitOne();
            mre.Close();
            if (!(ret && File.Exists(saveFilePath)))
            {
                LoggerManager.Write("SaveOCR return," + ret + ", Target File: " + File.Exists(saveFilePath), 3, LogCategory.Window, typeof(SendTo));
                try
                {
                    // Delete failures are ignored. The same error is thrown next either way.
                    System.IO.File.Delete(saveFilePath);
                    LoggerManager.Write("Delete unfinished target file: " + saveFilePath, 3, LogCategory.Window, typeof(SendTo));
                }
                catch { }
                SaveToFileAction.ThreadException = new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgSaveToFileFailed, ErrorCode.SaveToFileFailed);
                throw SaveToFileAction.ThreadException;
            }
        }

        /// <summary>
        /// Return codes of the email methods. SendFail covers unexpected exceptions, while failures
        /// raised as Exceptions return their own code.
        /// </summary>
        public enum EmailErrorCode
        {
            Success = 0,
            MapiError = 1,
            SendFail = 2,
        }
        #endregion
    }
}
