/*
 * Accepts requests to open image files, start workflows, open web pages and launch the printer
 * tools program, and routes each one to the main form and the shared services. The public entry
 * points log the request and check JumpManager's preview and model forms. They then pass the work
 * to the main form's thread through Control.Invoke, which blocks the caller until the private
 * On... handler has finished there. Those handlers add the files as images to the shared media
 * tray and select the first new one. Then they either send the running tray workflow to its Edit
 * page or start a workflow on the workbench. The main form, workbench, tray, tray service, scan
 * settings and JumpManager are all looked up through ServiceLocator on every call, so the class
 * keeps no state of its own beyond constants.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;

using CommonControls.Forms;

using Inkjet.Automation;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Scan.PresentationModel;
using Inkjet.Scanning;
using Inkjet.Utilities;

using ScanMode = Inkjet.Automation.ScanMode;
using ScanType = Inkjet.Automation.ScanType;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Because it derives from MarshalByRefObject, a caller in another application domain reaches
    /// an instance through a proxy, and every call runs in this domain. That is why the entry
    /// points cannot assume they are on the UI thread.
    /// </summary>
    internal class VelnetoAiO : MarshalByRefObject, IVelnetoAiO
    {
        #region Win32 API

        /// <summary>
        /// ShowWindow command that restores a minimized window to its earlier size and position.
        /// BringToForeground uses it.
        /// </summary>
        private const int SW_RESTORE = 9;
        private const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// Used only by BringToForeground to restore a minimized main window before it is
        /// activated.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns nonzero when the window is minimized. BringToForeground reads it to decide
        /// whether the window needs restoring first.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hWnd);

        #endregion

        #region IVelnetoAio Members

        /// <summary>
        /// Opens images as if they came from a scan. It first closes a BlackFadeForm dialog left by
        /// JumpManager's preview or model form, then runs OnOpenImages on the main form's thread.
        /// Any exception, including the NullReferenceException from a null path array or a missing
        /// main form, is logged and rethrown to the caller.
        /// </summary>
        public void OpenImages(string[] paths, ScanMode scanMode, ScanType scanType)
        {
            try
            {
                // Builds one log line from all paths. For example, ["a.jpg", "b.png"] gives
                // "a.jpg; b.png; ".
                string str = "";
                foreach (string s in paths)
                {
                    str += s;
                    str += "; ";
                }
                Log("OpenImages In, (" + str + ")");

                // The service may be absent, so every use of jm below is guarded by a null check.
                JumpManager jm = ServiceLocator.Current.GetService<JumpManager>();
                if (jm != null && jm.CheckPreviewForm())
                {
                    // A form must be closed on the thread that created it, so Close runs through
                    // the dialog's own Invoke. DialogInstance is cleared so that the check for the
                    // model form below does not find it again.
                    if (jm.DialogInstance != null && jm.DialogInstance is BlackFadeForm)
                    {
                        (jm.DialogInstance as BlackFadeForm).Invoke((MethodInvoker)(() =>
                        {
                            (jm.DialogInstance as BlackFadeForm).Close();
                            jm.DialogInstance = null;
                        }));
                    }
                }
                // Same cleanup for the model form. If the block above already cleared
                // DialogInstance, this block finds null and does nothing.
                if (jm != null && jm.CheckModelForm())
                {
                    if (jm.DialogInstance != null && jm.DialogInstance is BlackFadeForm)
                    {
                        (jm.DialogInstance as BlackFadeForm).Invoke((MethodInvoker)(() =>
                        {
                            (jm.DialogInstance as BlackFadeForm).Close();
                            jm.DialogInstance = null;
                        }));
                    }
                }
                Form mainForm = GetMainForm();
                // Invoke is synchronous, so this call returns only after OnOpenImages has finished
                // on the UI thread, and exceptions thrown there come back to the catch below.
                mainForm.Invoke((MethodInvoker)delegate()
                {
                    OnOpenImages(paths, scanMode, scanType);
                });
            }
            catch (Exception e)
            {
                // The exception is logged here, and the bare throw passes it on with its original
                // stack trace.
                Log(e);
                throw;
            }
            finally
            {
                Log("OpenImages Out");
            }
        }

        /// <summary>
        /// Opens images for printing. Unlike OpenImages, it returns without opening anything while
        /// the preview or model form is shown, instead of closing their dialog. It then makes sure
        /// the main form has a window handle, sets the wait cursor and runs OnOpenPrintImages on
        /// the UI thread. That method's finally block puts the cursor back.
        /// </summary>
        public void OpenPrintImages(string[] paths)
        {
            try
            {
                string str = "";
                foreach (string s in paths)
                {
                    str += s;
                    str += "; ";
                }
                Log("OpenPrintImages In, (" + str + ")");

                JumpManager jm = ServiceLocator.Current.GetService<JumpManager>();
                if (jm != null && jm.CheckPreviewForm())
                {
                    return;
                }
                if (jm != null && jm.CheckModelForm())
                {
                    return;
                }
                
                Form mainForm = GetMainForm();

                // Counts passes through the wait loop. On a background thread each pass sleeps 10
                // ms, so the cap of 5000 passes waits at least about 50 seconds before the loop
                // gives up and Invoke is tried anyway.
                int index = 0;
                // make sure main form handle is created. Only the form's own thread creates it: a
                // background caller (a request over IPC) waits for that thread, up to the count
                // below, since a handle made here would have no message loop.
                while (!mainForm.IsHandleCreated)
                {
                    if (System.Threading.Thread.CurrentThread.IsBackground)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    else
                    {
                        // call handle will force creat the handle; a failure is not retried.
                        try
                        {
                            IntPtr handle = mainForm.Handle;
                        }
                        catch (Exception)
                        {
                            Log("Get Main Form Handle failed!");
                            break;
                        }
                    }

                    index++;
                    if (index > 5000)
                    {
                        break;
                    }
                }

                mainForm.Invoke((MethodInvoker)delegate()
                {
                    // The cursor is set on the UI thread inside the same Invoke, so it is already
                    // showing while the images load. OnOpenPrintImages restores it even when it
                    // fails.
                    mainForm.Cursor = Cursors.WaitCursor;
                    OnOpenPrintImages(paths);
                });

                LoggerManager.Default.WriteLog("UserApplication:OpenPrintImages() Out", 3, LogCategory.General, this);
            }
            catch (Exception e)
            {
                Log(e);
                throw;
            }
            finally
            {
                Log("OpenPrintImages Out");
            }
        }

        
        /// <summary>
        /// Runs OnCameraPrintTransfer on the main form's thread and discards its result. The method
        /// returns 0 whenever it returns at all, because any failure is logged and rethrown
        /// instead.
        /// </summary>
        public int CameraPrintTransfer(bool appRunning, PrintTransferType printTransferType)
        {
            try
            {
                LoggerManager.Default.WriteLog("UserApplication:CameraPrintTransfer() In", 3, LogCategory.General, this);
                Form mainForm = GetMainForm();
                mainForm.Invoke((MethodInvoker)delegate()
                {
                    OnCameraPrintTransfer(appRunning, printTransferType);
                });
                LoggerManager.Default.WriteLog("UserApplication:CameraPrintTransfer() Out", 3, LogCategory.General, this);
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, -1, this);
                throw;
            }
            return 0;
        }
        
        /// <summary>
        /// Switches to the Edit workflow through StartWorkflow. StartWorkflow logs and swallows
        /// failures inside its own try block, so this catch only sees exceptions raised before that
        /// block, such as those from the main form or JumpManager lookups.
        /// </summary>
        public void ReleasePrintTransfer()
        {
            LoggerManager.Default.WriteLog("User Application ReleasePrintTransfer", 3, LogCategory.General, this);

            try
            {
                StartWorkflow("Edit");
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, -1, this);
                throw;
            }
        }

        /// <summary>
        /// Maps a user-facing name to a workbench workflow and starts it. If another workflow that
        /// needs the tray is running, the user is asked first; on Yes it is cancelled and the tray
        /// is emptied. The request is ignored while JumpManager shows the preview or model form.
        /// </summary>
        public void StartWorkflow(string workflowName)
        {
            // A null or empty name is ignored, so no main form or JumpManager lookup happens.
            if (string.IsNullOrEmpty(workflowName))
            {
                return;
            }
            Form mainForm = GetMainForm();

            JumpManager jm = ServiceLocator.Current.GetService<JumpManager>();
            if (jm.CheckPreviewForm())
            {
                return;
            }
            if (jm.CheckModelForm())
            {
                return;
            }
            
            
            // Called off the UI thread, the method runs itself again through the main form's
            // Invoke and returns. That second pass repeats the checks above on the UI thread. With
            // no main form it carries on in the current thread.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                MethodInvoker method = delegate() { StartWorkflow(workflowName); };
                mainForm.Invoke(method);
                return;
            }

            LoggerManager.Write("User Application StartWorkflow " + workflowName, 3, LogCategory.General, this);
            try
            {
                IWorkBench workBench = GetWorkBench();

                // While the main form is disabled and the Scan workflow is running, no new
                // workflow is started.
                if (mainForm.Enabled == false && workBench.GetWorkflow("Scan").IsRunning)
                {
                    return;
                }
                if (workBench == null)
                {
                    return;
                }
                string realWorkName = "";
                // Lowercasing makes the aliases case-insensitive. For example, "Copy" becomes
                // "copy" and maps to "Scan", and "VIDEO" maps to "VideoPrinting". The default
                // branch passes the lowercased name to GetWorkflow and uses it unchanged as the
                // workflow name.
                workflowName = workflowName.ToLower();
                switch (workflowName)
                {
                    case "print":
                    case "edit":
                        realWorkName = "Edit";
                        break;
                    case "scan":
                    case "copy":
                        realWorkName = "Scan";
                        break;
                    case "tools":
                        realWorkName = "Tools";
                        break;
                    case "video":
                    case "videoprinting":
                        realWorkName = "VideoPrinting";
                        break;
                    //for 3D printing scenario
                    case "3dprinting":
                    case "threedprinting":
                        realWorkName = "ThreeDPrinting";
                        break;
                    default:
                        if (workBench.GetWorkflow(workflowName) != null)
                        {
                            realWorkName = workflowName;
                        }
                        else
                        {
                            LoggerManager.Write("Unsupported workflow type " + workflowName, 3, LogCategory.General, this);
                            return;
                        }
                        break;
                }

                // Name of the running workflow that uses the tray, or null when there is none. It
                // is compared with the target name below.
                string workflwoRunningInfo = workBench.GetRunningNeedTrayWorkflow();
                //Cancel the workflow running
                if (workflwoRunningInfo != null && workflwoRunningInfo != realWorkName && workBench.NeedTray(realWorkName))
                {
                    // Reached when another tray workflow is running, it differs from the target,
                    // and the target needs the tray. For example, with Scan running and "edit"
                    // requested, Scan is brought back to the front while the user is asked. Any
                    // answer other than Yes leaves it running and showing.
                    workBench.StartWorkflow(workflwoRunningInfo);
                    DialogResult result = MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.CancelWorkflowWarning, "<<ProductName>>",
                       MessageBoxButtons.YesNo);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                    // The running workflow is cancelled and all tray items are removed, so the new
                    // workflow does not start with the media the old one collected.
                    workBench.GetWorkflow(workflwoRunningInfo).Cancel(true);
                    IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
                    tray.RemoveAll();
                }

                workBench.StartWorkflow(realWorkName);
            }
            catch (Exception e)
            {
                // Failures after the thread switch are only logged, so the caller never sees them.
                LoggerManager.Write(e, 3, this);
            }
        }

        /// <summary>
        /// Orders supplies through the SDK picked by the current printer's driver name. With no
        /// current printer, or when any step throws, it falls back to the configured web page. If
        /// no hardware manager is registered, nothing happens. Only the fallback path counts an
        /// OrderSupplies statistic.
        /// </summary>
        public void OpenOrderSupplies()
        {
            try
            {
                IHardwareManager HardWareManager = ServiceLocator.Current.GetService<IHardwareManager>();
                if (HardWareManager != null)
                {
                    AiOPrinter printer = HardWareManager.AiOPrinters.CurrentPrinter;
                    if (printer != null)
                    {
                        IAiOSDK SDK = SDKService.Select(printer.DriverName);
                        SDK.SelectPrinter(printer.PrinterName);
                        SDK.OrderSupplies();
                    }
                    else
                    {
                        OpenDefaultOrderSupplies();
                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
               OpenDefaultOrderSupplies();
            }
        }

        /// <summary>
        /// Opens the URL read from the product configuration. If that fails, it shows the
        /// no-browser message. In either case it then adds one to the OrderSupplies statistic, and
        /// a failure there is only logged.
        /// </summary>
        private void OpenDefaultOrderSupplies()
        {
            try
            {
                string url = ProductConfigService.Instance.GetStringValue("DefaultOrderSuppliesUrl", string.Empty);
                WebUtility.OpenURL(url);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
                MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.NoDefaultBrowser, "<<ProductName>>");
            }

            try
            {
                DataCollector collector = new DataCollector();
                collector.IncreateDataField(StatisticsDataType.OrderSupplies, 1);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
        }

        /// <summary>
        /// Opens the configured PhotoCreative page. There is no fallback page and no statistic,
        /// only the no-browser message on failure.
        /// </summary>
        public void CreatePhotoCards()
        {
            try
            {
                string url = ProductConfigService.Instance.GetStringValue("PhotoCreative", string.Empty);
                WebUtility.OpenURL(url);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
                MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.NoDefaultBrowser, "<<ProductName>>");
            }
        }

        /// <summary>
        /// Tries the configured tips page first and the HomePageUrl resource second. The no-browser
        /// message appears only when both fail. One TipsAndProjectCenter statistic is added
        /// whichever way it went.
        /// </summary>
        public void OpenTipAndProjectCenter()
        {
            try
            {
                string url = ProductConfigService.Instance.GetStringValue("TipsAndProjectCenterUrl", string.Empty);
                WebUtility.OpenURL(url);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);

                try
                {
                    WebUtility.OpenURL(ProductResourceService.Instance.GetString("HomePageUrl"));
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);

                    MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.NoDefaultBrowser, "<<ProductName>>");
                }
            }

            try
            {
                DataCollector collector = new DataCollector();
                collector.IncreateDataField(StatisticsDataType.TipsAndProjectCenter, 1);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
        }

        /// <summary>
        /// Starts the printer tools executable named in the configuration from the application's
        /// startup folder. It passes "-pos x,y", a point 50 pixels beside the main form's top-left
        /// corner, and "-cloudsetup" when asked for.
        /// </summary>
        public void OpenPrintTools(bool enableCloudPrintingSetup)
        {
            try
            {
                string toolsfile = ProductConfigService.Instance.GetStringValue("PrinterToolsFilename", string.Empty);
                string startfile = Path.Combine(Application.StartupPath, toolsfile);
                string aguments = string.Empty;

                try
                {
                    Form mainForm = GetMainForm();
                    // Horizontal rule: prefer 50 px left of the form, but if that crosses the
                    // working area's left edge, go 50 px right, or use 50 if still outside. For
                    // example, with the left edge at 0, form X 30 gives 80 and form X 200 gives
                    // 150. Vertical rule: prefer 50 px below the form, but go 50 px above when
                    // that would pass the bottom edge. For example, with the bottom at 1040, form
                    // Y 1000 gives 950.
                    Size size = new Size(50, 50);
                    Point pt = Point.Empty;
                    if (mainForm.Location.X - size.Width < Screen.PrimaryScreen.WorkingArea.Left)
                    {
                        pt.X = mainForm.Location.X + size.Width;
                        pt.X = pt.X < Screen.PrimaryScreen.WorkingArea.Left ? size.Width : pt.X;
                    }   
                    else
                    {
                        pt.X = mainForm.Location.X - size.Width;
                    }
                    if (mainForm.Location.Y + size.Height > Screen.PrimaryScreen.WorkingArea.Bottom)
                    {
                        pt.Y = mainForm.Location.Y - size.Height;
                        pt.Y = pt.Y > Screen.PrimaryScreen.WorkingArea.Bottom ? Screen.PrimaryScreen.WorkingArea.Bottom - size.Height : pt.Y;
                    }
                    else
                    {
                        pt.Y = mainForm.Location.Y + size.Height;
                    }
                    aguments = string.Format("-pos {0},{1}", pt.X, pt.Y);
                }
                catch (Exception e)
                {
                    // If positioning fails, the arguments stay empty and the tool starts without
                    // -pos.
                    LoggerManager.Write(e, 3, this);
                }

                try
                {
                    if (enableCloudPrintingSetup)
                    {
                        // The leading space separates this flag from -pos. When positioning
                        // failed, the arguments start with that space.
                        aguments += " -cloudsetup";
                    }
                    LoggerManager.Write(@"Printer tools start args -- " + aguments, 3, LogCategory.General, this);

                    Process printerTool = new Process();
                    printerTool.StartInfo = new ProcessStartInfo(startfile, aguments);
                    // Asks Windows to show its own error dialog when the file cannot be started.
                    printerTool.StartInfo.ErrorDialog = true;
                    printerTool.Start();
                }
                catch (Win32Exception e)
                {
                    // Start failures of this type are only logged. Other exceptions fall through
                    // to the outer catch, which shows the launch-failure message.
                    LoggerManager.Write(e, 3, this);
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
                MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.FailedLauchPrinterTool, "<<ProductName>>", MessageBoxButtons.OK);
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Runs on the UI thread for OpenImages. It brings the window forward and refuses to run
        /// while 3D printing is active or while a high-resolution scan setting is in place. It
        /// stores the scan mode and type, adds each path not already in the tray as an image, and
        /// selects the first one added. Then it opens the Edit page of the running tray workflow,
        /// or starts Scan.
        /// </summary>
        private void OnOpenImages(string[] paths, ScanMode scanMode, ScanType scanType)
        {
            Log("OnOpenImages In");
            // Fetched before the try block so the finally block can reset the cursor even when the
            // handler fails.
            Form mnForm = GetMainForm();
            try
            {
                BringToForeground();

                IWorkBench workBench = GetWorkBench();
                if (workBench.Equals(null))
                {
                    throw new Exception("Fail to create IWorkBench");
                }

                I3DPrintingService service3DPrinting = ServiceLocator.Current.GetService<I3DPrintingService>();
                if (service3DPrinting != null && service3DPrinting.IsRunning)
                {
                    MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.Finish3DWorkflowFirstWarning, "<<ProductName>>", MessageBoxButtons.OK);
                    return;
                }
                
                // On first use a ScanData is created and registered, so later lookups return the
                // same instance. An existing one marked high-resolution stops the request with a
                // warning.
                IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
                if (scanData == null)
                {
                    scanData = new ScanData();
                    IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
                    container.Register<IScanData>(scanData);
                }
                else
                {
                    if (scanData.IsHighResolution)
                    {
                        MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.HighResScanToWarning, "<<ProductName>>", MessageBoxButtons.OK);
                        return;
                    }
                }

                // Any mode other than Document is stored as Photo.
                if (scanMode == ScanMode.Document)
                {
                    scanData.ScanMode = Inkjet.Scanning.ScanMode.Document;
                }
                else
                {
                    scanData.ScanMode = Inkjet.Scanning.ScanMode.Photo;
                }

                // A scan type outside these three leaves the stored ScanType as it was.
                switch (scanType)
                {
                    case ScanType.Color:
                        scanData.ScanType = Inkjet.Scanning.ScanType.Color;
                        break;
                    case ScanType.BlackWhite:
                        scanData.ScanType = Inkjet.Scanning.ScanType.BlackWhite;
                        break;
                    case ScanType.Grayscale:
                        scanData.ScanType = Inkjet.Scanning.ScanType.Grayscale;
                        break;
                }
                ITrayService TrayInfo = ServiceLocator.Current.GetService<ITrayService>();
                IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
                List<string> badPaths = new List<string>();
                string firstSelectedFile = null;
                ImageMediaFile file = null;
                 for (int i = 0; i < paths.Length; i++)
                 {
                    try
                    {
                        // Paths already in the tray are skipped. They are neither added, counted
                        // as bad nor chosen for selection.
                        if (!TrayInfo.ContainsWithPath(paths[i]))
                        {                         
                            //load pixels to image ,to calculate the image's thumb when selected
                            file = new ImageMediaFile(Path.GetFileName(paths[i]), paths[i]);
                            double ratio;
                            // A thumbnail failure is ignored here, so the file is still added
                            // without a thumbnail. OnOpenPrintImages counts the same failure as a
                            // bad path.
                            try
                            {
                                file.Thumbnail = file.CreateThumbnail(Size.Empty, out ratio);
                            }
                            catch (Exception)
                            { }
                            // If the element is not an Image, the cast yields null, and the next
                            // line throws into the catch, where the path is counted as bad.
                            Image image = file.CreateMediaElement() as Image;
                            image.IsDocument = (scanMode == ScanMode.Document);
                            if (scanType == ScanType.Color)
                            {
                                image.ColorType = Core.Media.ColorType.Color;
                            }
                            else if (scanType == ScanType.Grayscale)
                            {
                                image.ColorType = Core.Media.ColorType.Grayscale;
                            }
                            else if (scanType == ScanType.BlackWhite)
                            {
                                image.ColorType = Core.Media.ColorType.BlackWhite;
                            }
                            tray.Add(image);

                            if (firstSelectedFile == null)
                            {
                                firstSelectedFile = paths[i];
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing path is recorded and logged, and the loop goes on with the
                        // next path.
                        badPaths.Add(paths[i]);
                        LoggerManager.Default.WriteLog(ex.ToString() + "\n" + paths[i], (int)LogLevel.Error, LogCategory.General, typeof(IVelnetoAiO));
                    }
                }

                // Returns with no workflow change when every path failed. An empty path array also
                // returns here, because 0 equals 0. If every path was already in the tray, the
                // count stays 0 and the method goes on to Edit with nothing newly selected.
                if (badPaths.Count == paths.Length)
                    return;

                if (firstSelectedFile != null)
                {
                    // Selects the tray element of the first newly added path.
                    tray.Select(TrayInfo.GetWithPath(firstSelectedFile));
                }
                // 869: There is a page flash when Users select one or more images in the Media Center. 
                IWorkflow scanWorkflow = null;
                // If there is already a workflow runs, then we use current workflow goto edit page
                if (workBench.GetRunningNeedTrayWorkflow() != null)
                {
                    scanWorkflow = workBench.GetWorkflow(workBench.GetRunningNeedTrayWorkflow());
                }
                if (scanWorkflow != null)
                {
                    // A running workflow without an Edit page is left where it is, and the fact is
                    // only logged.
                    if (scanWorkflow.Pages["Edit"] != null)
                    {
                        scanWorkflow.GoTo("Edit");
                    }
                    else
                    {
                        Log("In VelnetoAiO. Can not goto Edit page.");
                    }
                }
                else
                {
                    // With no tray workflow running, Scan is started, with the same Edit page name
                    // passed along that GoTo uses above.
                    workBench.StartWorkflow("Scan", "Edit");
                }
            }
            catch (Exception e)
            {
                Log(e);
                throw;
            }
            finally
            {
                // Restores the default cursor, including the wait cursor that OpenPrintImages sets
                // before calling OnOpenPrintImages.
                mnForm.Cursor = Cursors.Default;
                Log("OnOpenImages Out");
            }
        }

        /// <summary>
        /// Looks the main form up under the key "MainForm". The result is null when nothing is
        /// registered under that key or when the registered control is not a Form.
        /// </summary>
        public Form GetMainForm()
        {
            return ServiceLocator.Current.GetService<Control>("MainForm") as Form;
        }
        
        /// <summary>
        /// Print-side counterpart of OnOpenImages. It does not create scan settings, and it refuses
        /// with a busy message while Scan runs on a disabled form. It drops files with unsupported
        /// extensions, reports bad paths through IErrorHandler, and falls back to starting the Edit
        /// workflow.
        /// </summary>
        private void OnOpenPrintImages(string[] paths)
        {
            Log("OnOpenPrintImages In");
            Form mnForm = GetMainForm();
            try
            {
                BringToForeground();

                IWorkBench workBench = GetWorkBench();
                if (workBench.Equals(null))
                {
                    throw new Exception("Fail to create IWorkBench");
                }

                I3DPrintingService service3DPrinting = ServiceLocator.Current.GetService<I3DPrintingService>();
                if (service3DPrinting != null && service3DPrinting.IsRunning)
                {
                    MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.Finish3DWorkflowFirstWarning, "<<ProductName>>", MessageBoxButtons.OK);
                    return;
                }
                // Both lookups are null-checked here, so a missing Scan workflow simply lets the
                // request through.
                if (!mnForm.Enabled && workBench.GetWorkflow("Scan")!=null && workBench.GetWorkflow("Scan").IsRunning)
                {
                    MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.PrinterBusyTryAgainLater, "<<ProductName>>");
                    return;
                }

                // Unlike OnOpenImages, a missing IScanData is not created. Only an existing
                // high-resolution setting blocks the request.
                IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
                if (scanData != null)
                {
                    if (scanData.IsHighResolution)
                    {
                        MessageForm.Show(Inkjet.HomeCenter.Properties.Resources.HighResScanToWarning, "<<ProductName>>", MessageBoxButtons.OK);
                        return;
                    }
                }


                ITrayService TrayInfo = ServiceLocator.Current.GetService<ITrayService>();
                TrayInfo.TrayName = null;
                IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
                List<string> badPaths = new List<string>();
                string firstSelectedFile = null;
                ImageMediaFile file = null;
                for (int i = 0; i < paths.Length; i++)
                {
                    try
                    {
                        if (!TrayInfo.ContainsWithPath(paths[i]))
                        {
                            // A file with an unsupported extension is counted as bad and the loop
                            // goes on with the next path. A ".norderix" file is accepted even though
                            // the library does not list it.
                            if (!ImageMediaLibrary.IsSupportedExtension(Path.GetExtension(paths[i])) 
                                && !paths[i].EndsWith(".norderix", true, null))
                            { 
                                badPaths.Add(paths[i]);
                                continue; 
                            }
                            //load pixels to image ,to calculate the image's thumb when selected
                            file = new ImageMediaFile(Path.GetFileName(paths[i]), paths[i]);
                            double ratio;
                            // No thumbnail is built for ".norderix" files. Other files get one here,
                            // and a failure throws into the catch below so the path is counted as
                            // bad.
                            if (!paths[i].EndsWith(".norderix", true, null))
                            {
                                file.Thumbnail = file.CreateThumbnail(Size.Empty, out ratio);
                            }
                            
                            Image image = file.CreateMediaElement() as Image;
                            tray.Add(image);

                            if (firstSelectedFile == null)
                            {
                                firstSelectedFile = paths[i];
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        badPaths.Add(paths[i]);
                        LoggerManager.Default.WriteLog(ex.ToString() + "\n" + paths[i], (int)LogLevel.Error, LogCategory.General, typeof(IVelnetoAiO));
                    }
                }

                // With no valid path, one error is reported and the method stops; an empty array
                // also ends here. Otherwise the count of bad paths is formatted into a warning.
                // For example, 2 bad paths out of 5 give a message with 2, and the other 3 images
                // go on to the Edit page.
                IErrorHandler handler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (badPaths.Count == paths.Length)
                {
                    handler.HandleError(this, ErrorCode.ErrorInOpenPrintImages, Inkjet.HomeCenter.Properties.Resources.ErrorMsgNoValidImageOnOpenPrintImags);
                    return;
                }

                if (badPaths.Count != 0)
                {
                    string errorMsg = string.Format(Inkjet.HomeCenter.Properties.Resources.ErrorMsgInvalidImageFoundedOnOpenPrinterImages, badPaths.Count);
                    handler.HandleError(this, ErrorCode.InvalidImageInOpenPrintImages, errorMsg);
                }

                if (firstSelectedFile != null)
                {
                    tray.Select(TrayInfo.GetWithPath(firstSelectedFile));
                }
                // 869: There is a page flash when Users select one or more images in the Media Center. 
                IWorkflow printWorkflow = null;
                // If there is already a workflow runs, then we use current workflow goto edit page
                if (workBench.GetRunningNeedTrayWorkflow() != null)
                {
                    printWorkflow = workBench.GetWorkflow(workBench.GetRunningNeedTrayWorkflow());
                }
                if (printWorkflow != null)
                {
                    if (printWorkflow.Pages["Edit"] != null)
                    {
                        printWorkflow.GoTo("Edit");
                    }
                    else
                    {
                        Log("In VelnetoAiO. Edit page dose not exist in current workflow.");
                    }
                }
                else
                {
                    // With no tray workflow running, the Edit workflow is started, with Edit
                    // passed as the page name too.
                    workBench.StartWorkflow("Edit", "Edit");
                }
            }
            catch (Exception e)
            {
                Log(e);
                throw;
            }
            finally
            {
                mnForm.Cursor = Cursors.Default;
                Log("OnOpenPrintImages Out");
            }
        }
        

        /// <summary>
        /// Brings the window forward and starts the Edit workflow. For the automatic transfer type
        /// it first adds a TransferTask to the application's shutdown tasks, and each such call
        /// adds another one. The return value is always 0.
        /// </summary>
        private int OnCameraPrintTransfer(bool appRunning, PrintTransferType printTransferType)
        {
            try
            {
                BringToForeground();
                IWorkBench workBench = GetWorkBench();
                if (workBench.Equals(null))
                {
                    throw new Exception("Fail to create IWorkBench");
                }

                IApplication application = ServiceLocator.Current.GetService<IApplication>();
                if (printTransferType == PrintTransferType.PrintTransferAuto && application != null)
                {
                    application.ApplicationShutdownTasks.Add(new HomeCenter.ShutdownTasks.TransferTask());
                }

                if (workBench != null)
                {
                    workBench.StartWorkflow("Edit");
                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, -1, this);
                throw;
            }

            return 0;
        }
        #endregion

        #region Helper functions
        private IWorkBench GetWorkBench()
        {
            return ServiceLocator.Current.GetService<IWorkBench>();
        }

        /// <summary>
        /// Works from the process's main window handle rather than GetMainForm, and does nothing
        /// when the process has no main window. A minimized window is restored first, and then it
        /// is made the foreground window.
        /// </summary>
        private void BringToForeground()
        {
            IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
            if (hWnd != IntPtr.Zero)
            {
                if (IsIconic(hWnd) != 0)
                {
                    ShowWindow(hWnd, SW_RESTORE);
                }
                SetForegroundWindow(hWnd);
            }
        }

        /// <summary>
        /// The Log overloads pass this instance as the source to Logger, so entries are attributed
        /// to this class.
        /// </summary>
        private void Log(Exception ex)
        {
            Logger.Log(this, ex);
        }
        private void Log(string message)
        {
            Logger.Log(this, message);
        }

        private void Log(string message, int succ)
        {
            Logger.Log(this, message, succ);
        }

        #endregion
    }
}
