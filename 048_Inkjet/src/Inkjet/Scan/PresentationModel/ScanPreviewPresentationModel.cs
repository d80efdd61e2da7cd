/*
 * Adds a preview step to the Scan page model. DoPreviewScanCommand runs a preview ScanManager. On
 * completion it caches the frames in ScanData, replaces the previous preview files and builds
 * per-frame files. ExecuteScanCommand either raises the high-resolution event or starts the full
 * scan through DoExcuteScanCommand, which finishes in the inherited completion handler. Cancel and
 * high-resolution decisions are passed to event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning;

namespace Inkjet.Scan.PresentationModel
{
    /// <summary>
    /// the presentuation model of the Scan page which in 'ScanPreview' workflow.
    /// </summary>
    public class ScanPreviewPresentationModel : ScanPresentationModel
    {
        #region  -- Properties --

        public delegate void HightResolutionEventHandler(object sender, BoolFlagEventArgs e);
        public event HightResolutionEventHandler m_HightResolutionEventHandler;

        //the call back method to cancel the scan preview
        public event EventHandler m_CancelScanEventHandler;

        //show number of the images
        public string ImageCountString
        {
            get
            {
                // The plural resource is used only for more than one frame. Zero and one share the
                // singular format, and the count is passed in both cases.
                if (m_ScanData.Frames.Count > 1)
                {
                    return string.Format(Inkjet.Scan.Properties.Resources.ImagesFoundLabel, m_ScanData.Frames.Count);
                }
                else
                {
                    return string.Format(Inkjet.Scan.Properties.Resources.ImageFoundLabel, m_ScanData.Frames.Count);
                }
            }
        }

        #endregion

        #region  -- Constructor --

        public ScanPreviewPresentationModel(ScanData scanData)
        {
            // Goes through the ScanData setter, so this model and the caller share one ScanData
            // instance.
            this.ScanData = scanData;
        }
        #endregion

        #region Methods

        //should call this method on the UI thread. Invoke cross-thread.
        public void ExecutePreviewScanCommand()
        {
            try
            {
                var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                // The form is disabled here and again inside DoPreviewScanCommand. That method
                // re-enables it when Initialize fails.
                mainForm.Enabled = false;
                DoPreviewScanCommand();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void ExecuteFixScanCommand()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            // Returns without navigating when no workbench is registered.
            if (workBench == null) return;
            IWorkflow workflow = workBench.GetWorkflow("Scan");
            LocateCommand fixScanCommand = new LocateCommand("FixScan");
            fixScanCommand.Execute(workflow);
        }

        public void ExecuteCancelScanCommand()
        {
            // The event is raised directly, so a subscriber must be attached first or a
            // NullReferenceException follows.
            m_CancelScanEventHandler(this, new EventArgs());
        }

        public override void ExecuteScanCommand()
        {
            try
            {
                // For high-resolution data no scan starts here. The event is raised with a false
                // flag, and starting the scan is left to its subscriber, for example through
                // DoExcuteScanCommand.
                if (this.ScanData.IsHighResolution == true)
                {
                    m_HightResolutionEventHandler(this, new BoolFlagEventArgs(false));
                }
                else
                {
                    this.DoExcuteScanCommand();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void DoCancelScanCommand()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow workflow = workBench.GetWorkflow("Scan");
            // Cancels the whole "Scan" workflow.
            workflow.Cancel();
        }

        public void DoPreviewScanCommand()
        {
            LoggerManager.Default.WriteLog(
                "Execute preview...", 3, LogCategory.Media, this);

            // Passing true and calling Preview below sets this apart from the full scan, which
            // passes false and calls Scan.
            m_ScanManager = new ScanManager(true);

            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            IntPtr hwndOwner = current.MainWindowHandle;

            if (m_ScanManager.Initialize(m_ScanData, hwndOwner))
            {
                var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                mainForm.Enabled = false;
                m_ScanManager.ScanCompleteEvent += new EventHandler<BoolFlagEventArgs>(m_ScanManager_PreviewScanCompleteEvent);
                m_ScanManager.Preview();
            }
            else
            {
                var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                mainForm.Enabled = true;
            }
        }

        /// <summary>
        /// Unlike the base ExecuteScanCommand, this keeps Frames as the last preview cached them
        /// and only resets the size choice. Completion arrives in the inherited
        /// m_ScanManager_ScanCompleteEvent.
        /// </summary>
        public void DoExcuteScanCommand()
        {
            this.ScanData.SizeSelectIndex = 0;
            m_ScanManager = new ScanManager(false);

            LoggerManager.Default.WriteLog(
                "Execute scan...", 3, LogCategory.Media, this);

            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            IntPtr hwndOwner = current.MainWindowHandle;

            if (m_ScanManager.Initialize(m_ScanData, hwndOwner))
            {
                var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                mainForm.Enabled = false;
                m_ScanManager.ScanCompleteEvent += new EventHandler<BoolFlagEventArgs>(m_ScanManager_ScanCompleteEvent);
                m_ScanManager.Scan();
            }
        }

        private void m_ScanManager_PreviewScanCompleteEvent(object sender, BoolFlagEventArgs e)
        {
            // The handler detaches itself and re-enables the main form before checking the flag. A
            // failed preview therefore leaves the earlier frames, files and images in place.
            m_ScanManager.ScanCompleteEvent -= new EventHandler<BoolFlagEventArgs>(m_ScanManager_PreviewScanCompleteEvent);

            var mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
            mainForm.Enabled = true;

            if (!e.Flag)
            {
                return;
            }

            m_ScanData.Frames.Clear();
            // Frames are replaced rather than appended, so ScanData holds only the latest
            // preview's frames.
            m_ScanData.Frames.AddRange(m_ScanManager.Frames); //cache the frames of the current page

            IList<MediaElement> kImageList = this.GetKImageList(m_ScanManager.Images);
            SetImageTag(kImageList);

            // The previous preview's files are deleted and the list emptied. The new image list is
            // assigned at the end.
            ScanUtility.DeleteFile(m_ScanData.ScanImageList, this);

            m_ScanData.ScanImageList.Clear();

            // Without WIA, every frame is cropped from the first image. With WIA and several
            // images, files are rebuilt only for black-and-white duplex ADF scans whose image and
            // frame counts match, pairing image i with frame i. Otherwise ScanImageFileList keeps
            // its earlier value. For example, two pages with two frames give two files, one per
            // page.
            if (!ScanJobManager.UsingWIA)
            {
                this.m_ScanData.ScanImageFileList = this.GetImageList(m_ScanManager.Images, m_ScanManager.Frames);
            }
            else
            {
                if (m_ScanManager.Images.Count > 1)
                {
                    if (this.m_ScanData.ScanMode == ScanMode.BlackWhite && this.m_ScanData.IsDuplexADF
                        && m_ScanManager.Images.Count == m_ScanManager.Frames.Count)
                    {
                        List<MediaFile> imageFileList = new List<MediaFile>();
                        int count = m_ScanManager.Images.Count;
                        for (int i = 0; i < count; i++)
                        {
                            List<string> imageList = new List<string>();
                            List<Frame> frameList = new List<Frame>();
                            imageList.Add(m_ScanManager.Images[i]);
                            frameList.Add(m_ScanManager.Frames[i]);
                            imageFileList.AddRange(this.GetImageList(imageList, frameList));
                        }
                        this.m_ScanData.ScanImageFileList = imageFileList;
                    }
                }
                else
                {
                    this.m_ScanData.ScanImageFileList = this.GetImageList(m_ScanManager.Images, m_ScanManager.Frames);
                }
            }

            m_ScanData.ScanImageList = kImageList;
        }

        private IList<MediaFile> m_ScanMediaList = new List<MediaFile>();
        public IList<MediaFile> MediaCollection
        {
            get { return m_ScanMediaList; }
        }

        public void Dispose()
        {
            // Passing false means the base Dispose(bool) leaves ScanData untouched.
            Dispose(false);
        }

        #endregion
    }
}
