/*
 * Runs a final scan from the Scan page and turns the scanned files into tray images.
 * ExecuteScanCommand builds a ScanManager from the shared ScanData, disables the main form and
 * waits for ScanCompleteEvent. The completion handler re-enables the form, wraps each scanned path
 * as a tagged image, adds the images to the tray, records the job and moves the "Scan" workflow to
 * the next page. GetImageList crops frames out of a scanned image into new files. Dispose(true)
 * disposes ScanData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Scan.Retical;
using Inkjet.Scanning;
using Inkjet.Scan.Properties;
using Frame = Inkjet.Scanning.Frame;

namespace Inkjet.Scan.PresentationModel
{
    /// <summary>
    /// The presentation model of the Scan page.
    /// </summary>
    public class ScanPresentationModel : ObservableObject
    {
        #region  -- Properties --

        /// <summary>
        /// the scan data, it store all the scan properties.
        /// </summary>
        protected ScanData m_ScanData = null;

        /// <summary>
        /// store the scan manager instance.
        /// </summary>
        protected ScanManager m_ScanManager = null;

        /// <summary>
        /// Gets or sets ScanData.
        /// </summary>
        public ScanData ScanData
        {
            get
            {
                return m_ScanData;
            }

            set
            {
                // Assigning the same instance does nothing. Assigning a different instance
                // replaces the field and does not dispose the old one.
                if (value == m_ScanData)
                {
                    return;
                }

                m_ScanData = value;
            }
        }

        /// <summary>
        /// an image which indicates the current scan type.
        /// </summary>
        protected System.Drawing.Image m_ScanTypeImage;

        /// <summary>
        /// Gets the scantype image.
        /// </summary>
        public System.Drawing.Image ScanTypeImage
        {
            get
            {
                // The image depends on both ScanType and ScanMode. For example, Document_300dpi in
                // Color mode yields BlackWhitePhoto, and in any other mode GrayScaleDocument. For
                // any other ScanType the last computed image is returned, which stays null until
                // one of these branches has run.
                if (m_ScanData.ScanType == ScanType.Photo_300dpi)
                {
                    // photo mode
                    m_ScanTypeImage = m_ScanData.ScanMode == ScanMode.Color
                        ? Resources.ColorPhoto : Resources.ColorDocument;
                }
                else if (m_ScanData.ScanType == ScanType.Document_300dpi)
                {
                    // document mode
                    m_ScanTypeImage = m_ScanData.ScanMode == ScanMode.Color
                        ? Resources.BlackWhitePhoto : Resources.GrayScaleDocument;
                }
                else if (m_ScanData.ScanType == ScanType.Text_300dpi)
                {
                    m_ScanTypeImage = m_ScanData.ScanMode == ScanMode.Color
                        ? Resources.BlackWhitePhoto : Resources.GrayScaleDocument;
                }

                return m_ScanTypeImage;
            }
        }
        #endregion

        // Methods

        public virtual void ExecuteScanCommand()
        {
            // Drops frames cached by an earlier preview and resets the size choice to its first
            // entry before m_ScanData is handed to the new ScanManager.
            m_ScanData.Frames.Clear();
            this.ScanData.SizeSelectIndex = 0;

            // The preview path passes true and calls Preview. This path passes false and calls
            // Scan.
            m_ScanManager = new ScanManager(false);

            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            IntPtr hwndOwner = current.MainWindowHandle;

            LoggerManager.Default.WriteLog(
               "Execute scan...", 3, LogCategory.Media, this);

            // If Initialize fails, nothing is disabled or subscribed and the UI is left as it was.
            if (m_ScanManager.Initialize(m_ScanData, hwndOwner))
            {
                var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                mainForm.Enabled = false;
                // The handler is attached before Scan is called, so a completion raised during
                // that call is not missed. The main form stays disabled until the handler
                // re-enables it.
                m_ScanManager.ScanCompleteEvent += new EventHandler<BoolFlagEventArgs>(m_ScanManager_ScanCompleteEvent);
                m_ScanManager.Scan();
            }
        }

        public void ExecuteBackCommand()
        {
            GoNext("ScanPreview");
        }

        /// <summary>
        /// Writes one new file per frame, all cut from the first path only; any further paths are
        /// ignored. An empty path list gives an empty result. One path with three frames writes
        /// three files to ScanManager.TransferPath.
        /// </summary>
        public IList<MediaFile> GetImageList(IList<string> imagePathList, List<Frame> framelist)
        {
            List<MediaFile> imageList = new List<MediaFile>(imagePathList.Count);

            if (imagePathList.Count > 0)
            {
                string path = imagePathList[0];
                FileInfo currentFileInfo = new FileInfo(path);

                Inkjet.Core.Media.Image image = new Core.Media.Image(currentFileInfo.Name, currentFileInfo.FullName, (Bitmap)null, TwainImageSource.Instance);
                image.DateTaken = DateTime.Now;

                Bitmap scanBmp = image.Bitmap;

                foreach (Frame frame in framelist)
                {
                    // The frame is converted using the bitmap's horizontal DPI. Its position,
                    // angle and size then drive a crop into the separate bitmap tmp_bmp.
                    Retical.Retical retical = Retical.Retical.Frame2Retical(frame, scanBmp.HorizontalResolution);
                    Crop retical_crop = new Crop(retical.OriginalPosition, retical.RotateAngle, retical.Width, retical.Height);
                    Bitmap tmp_bmp = retical_crop.ApplyDuplicate(scanBmp);

                    string sTransferPath = ScanManager.TransferPath;
                    string sFileName;
                    string sImagePath;

                    // Random names are drawn until one is not already present in the transfer
                    // folder, so the loop does not pick an existing file.
                    do
                    {
                        sFileName = Path.GetRandomFileName() + ".jpg";
                        sImagePath = System.IO.Path.Combine(sTransferPath, sFileName);
                    }
                    while (File.Exists(sImagePath));

                    tmp_bmp.Save(sImagePath);

                    ImageMediaFile fileMediaData = new ImageMediaFile(
                            Path.GetFileName(sImagePath), sImagePath);
                    imageList.Add(fileMediaData);
                }
            }

            return imageList;
        }

        public void m_ScanManager_ScanCompleteEvent(object sender, BoolFlagEventArgs e)
        {
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method. The form is re-enabled before Flag is checked, so a failed scan still
            // hands the UI back.
            m_ScanManager.ScanCompleteEvent -= new EventHandler<BoolFlagEventArgs>(m_ScanManager_ScanCompleteEvent);

            LoggerManager.Default.WriteLog(
               "Scan completed...", 3, LogCategory.Media, this);

            var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
            mainForm.Enabled = true;

            if (!e.Flag)
            {
                LoggerManager.Default.WriteLog(
                   "Scan flag return false...", 3, LogCategory.Media, this);

                return;
            }

            IList<MediaElement> kImageList = this.GetKImageList(m_ScanManager.Images);
            SetImageTag(kImageList);

            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            tray.AddRange(kImageList);

            if (kImageList != null && kImageList.Count > 0)
            {
                // The first new image is selected only when the scan produced at least one.
                tray.Select(kImageList[0]);
            }

            DataCollector dataCollector = new DataCollector();
            dataCollector.DumpScanJob(
                this.GetScanJobSettings(m_ScanData),
                false,
                m_ScanManager.Images.Count);

            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow workflow = workBench.GetWorkflow("Scan");

            string resolution = m_ScanData.CurrentResolution;
            // CurrentResolution must parse as an integer; otherwise Int32.Parse throws, outside
            // any try. For example, with a threshold of 600, "600" marks the Edit page as part of
            // a sub-flow and goes to Finish, while "300" goes to Edit.
            int res = Int32.Parse(resolution);
            workflow.Pages["Edit"].IsInSubFlow = res >= Properties.Settings.Default.HighResolutionScanThreshold;

            if (res >= Properties.Settings.Default.HighResolutionScanThreshold)
            {
                LoggerManager.Default.WriteLog(
                    "To enter Finish workflow...", 3, LogCategory.Media, this);

                GoNext("Finish");                
            }
            else
            {
                GoNext("Edit");
            }
        }

        /// <summary>
        /// Moves the "Scan" workflow to the named page. Any exception is logged and swallowed, so
        /// callers cannot tell whether navigation happened.
        /// </summary>
        public void GoNext(string workflowName)
        {
            try
            {
                IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
                IWorkflow workflow = workBench.GetWorkflow("Scan");
                LocateCommand nextCommand = new LocateCommand(workflowName);
                nextCommand.Execute(workflow);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 3, LogCategory.Media, this);
            }
        }

        private ScanJobSettings GetScanJobSettings(ScanData scanData)
        {
            ScanJobSettings settings = new ScanJobSettings();
            // Multiple-picture detection is on only when combining is off.
            settings.DetectMultiplePictures = !scanData.IsCombineChecked;
            settings.IsPuma2400Raw = false;
            settings.PerfectPage = scanData.IsPerfectPageChecked;
            settings.ScanMode = scanData.ScanMode;

            settings.ScanType = scanData.ScanType;

            // Text in Color mode is recorded as Document_300dpi. Every other combination keeps the
            // chosen ScanType.
            if (scanData.ScanMode == ScanMode.Color && scanData.ScanType == ScanType.Text_300dpi)
            {
                settings.ScanType = ScanType.Document_300dpi;
            }

            settings.Resolution = Int32.Parse(scanData.CurrentResolution);

            return settings;
        }

        /// <summary>
        /// Gives every image the same tags. IsDocument is true only in BlackWhite mode. ColorType
        /// is GrayScale for Document_300dpi, BlackWhite for Text_300dpi and Color otherwise.
        /// IsEdited is set to true. Each element is cast to Core.Media.Image, so any other
        /// MediaElement type throws InvalidCastException.
        /// </summary>
        protected void SetImageTag(IEnumerable<MediaElement> kImages)
        {
            bool isDoc = false;

            ScanMode scanMode = m_ScanData.ScanMode;

            // if it's black&white mode, we treat it as a doc
            if (scanMode == ScanMode.BlackWhite)
            {
                isDoc = true;
            }

            ColorType colorType = ColorType.Color;
            if (m_ScanData.ScanType == ScanType.Document_300dpi) // it's gray image
            {
                colorType = ColorType.GrayScale;
            }

            if (m_ScanData.ScanType == ScanType.Text_300dpi)
            {
                colorType = ColorType.BlackWhite;
            }

            foreach (Core.Media.Image image in kImages)
            {
                image.IsDocument = isDoc;
                image.ColorType = colorType;
                image.IsEdited = true;
            }
        }

        /// <summary>
        /// Creates one image per path, stamped with the parsed scan resolution; "300" gives each
        /// image a Resolution of 300. DateTaken comes from the device clock when it can be read.
        /// </summary>
        protected IList<MediaElement> GetKImageList(List<string> imagePathList)
        {
            List<MediaElement> imageList = new List<MediaElement>(imagePathList.Count);

            string sFileName_Resolution = m_ScanData.CurrentResolution;
            int fileResolution = Int32.Parse(sFileName_Resolution);

            foreach (string path in imagePathList)
            {
                string imagePath = path;
                FileInfo imageInfo = new FileInfo(imagePath);

                ImageMediaFile mediaFile = new ImageMediaFile(
                        Path.GetFileName(path), path);

                if (mediaFile != null)
                {
                    Core.Media.Image createdImage = mediaFile.CreateMediaElement() as Core.Media.Image;

                    //Set create date from device
                    try
                    {
                        // The printer named in ScanData is looked up again for every path. Seconds
                        // are never read from the device, so second stays 0. Any failure here,
                        // including an invalid date, falls back to the local clock.
                        IAiOSDK aiosdk = SDKService.SelectUsingPrinterName(ScanData.CurrentPrinter.PrinterName);
                        UInt32 year = 0;
                        UInt32 month = 0;
                        UInt32 day = 0;
                        UInt32 hour = 0;
                        UInt32 minute = 0;
                        UInt32 second = 0;
                        aiosdk.GetDeviceTime(out year, out month, out day, out hour, out minute);

                        createdImage.DateTaken = new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Default.WriteException(ex, 1, this);
                        LoggerManager.Write("Fail to get the time from device when set pictures' time.", 3, LogCategory.Media, this);
                        createdImage.DateTaken = DateTime.Now;
                    }

                    createdImage.Resolution = fileResolution;

                    imageList.Add(createdImage);
                }
            }

            return imageList;
        }

        /// <summary>
        /// Clean up the managed resources.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only a true isDisposing releases ScanData. After that the field is null, and members
            // that read it would throw NullReferenceException.
            if (isDisposing && m_ScanData != null)
            {
                m_ScanData.Dispose();
                m_ScanData = null;
            }
        }

    }
}
