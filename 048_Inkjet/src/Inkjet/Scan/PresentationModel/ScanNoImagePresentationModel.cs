/*
 * Backs the scan page shown before any image exists: it keeps the scan data's current printer in
 * step with the hardware manager's printer collection and runs a preview scan. The constructor
 * subscribes one handler to three printer events and copies the current printer into the scan
 * data. That handler moves to the dispatcher thread, copies the printer again and raises change
 * notifications for the printer-bound properties. ExecutePreviewScanCommand disables the main form
 * and starts a preview; the completion handler re-enables it, stores frames, images and media
 * files in the scan data and moves to the ScanPreview page. Dispose removes the three event
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Inkjet.Core;
using Inkjet.Core.Events;
using Inkjet.Core.Media;
using Inkjet.Hardware;
using Inkjet.Scan;
using Inkjet.Scan.Properties;
using Inkjet.Scanning;
using System.Windows.Forms;

namespace Inkjet.Scan.PresentationModel
{
    /// <summary>
    /// ScanNoImagePresentationModel.cs
    /// </summary>
    public class ScanNoImagePresentationModel : ScanPresentationModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Printer collection from the hardware manager; stays null when the service locator or
        /// hardware manager is unavailable, and then no printer events are subscribed.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Reused buffer that InstalledPrinters refills on every read, so a list returned earlier
        /// changes on the next read.
        /// </summary>
        private List<string> m_InstalledPrinters;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanNoImagePresentationModel"/> class.
        /// </summary>
        /// <param name="scanData">The scan data.</param>
        public ScanNoImagePresentationModel(ScanData scanData)
        {
            // Without a locator the printer wiring is skipped, and CurrentPrinter in the scan data
            // keeps whatever value it came with.
            if (ServiceLocator.Current != null)
            {
                IHardwareManager manager = ServiceLocator.Current.GetService<IHardwareManager>();
                if (manager != null)
                {
                    m_AiOPrinters = manager.AiOPrinters;
                    // One handler serves all three events; its (object, EventArgs) signature is
                    // accepted for the generic handlers because delegate parameters are
                    // contravariant.
                    m_AiOPrinters.PrinterListChanged += new EventHandler<Hardware.PrinterListChangedEventArgs>(m_AiOPrinters_CurrentPrinterChanged);
                    m_AiOPrinters.CurrentPrinterChanged += new EventHandler(m_AiOPrinters_CurrentPrinterChanged);
                    m_AiOPrinters.PrinterPropertyChanged += new EventHandler<Inkjet.Hardware.PrinterPropertyChangedEventArgs>(m_AiOPrinters_CurrentPrinterChanged);
                    // The printer is copied before ScanData is assigned below, so the page starts
                    // with the collection's current printer.
                    scanData.CurrentPrinter = m_AiOPrinters.CurrentPrinter;
                }
            }
            this.ScanData = scanData;
            m_ScanTypeImage = Resources.ColorPhoto;

            m_InstalledPrinters = new List<string>();
        }

        #endregion

        #region Event

        /// <summary>
        /// Handles the CurrentPrinterChanged event of the m_AiOPrinters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void m_AiOPrinters_CurrentPrinterChanged(object sender, EventArgs e)
        {
            // Off the dispatcher thread the handler reposts itself with the same arguments and
            // returns, so the scan data update and the notifications below run only on the
            // dispatcher thread.
            DispatcherProxy dispacher = DispatcherProxy.CreateDispatcher();
            if (dispacher != null && !dispacher.CheckAccess())
            {
                dispacher.BeginInvoke(new EventHandler(m_AiOPrinters_CurrentPrinterChanged), new object[] { sender, e });
                return;
            }
            if (m_AiOPrinters != null)
            {
                m_ScanData.CurrentPrinter = m_AiOPrinters.CurrentPrinter;
            }
            // Notifies the printer-bound properties so bindings read them again; reading
            // InstalledPrinters then rebuilds its name list.
            this.RaisePropertyChanged("AiOPrinters");
            this.RaisePropertyChanged("IsPrinterInstalled");
            this.RaisePropertyChanged("InstalledPrinters");
            this.RaisePropertyChanged("SelectedPrinterName");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the AiOPrinters.
        /// </summary>
        /// <value>The AiOPrinters.</value>
        public AiOPrinters AiOPrinters
        {
            get { return m_AiOPrinters; }
            private set
            {
                // The equality check skips the notifications and the printer-list callback when
                // the same collection is assigned again.
                if (m_AiOPrinters == value)
                {
                    return;
                }
                m_AiOPrinters = value;
                this.RaisePropertyChanged("AiOPrinters");
                this.RaisePropertyChanged("IsPrinterInstalled");
                this.RaisePropertyChanged("InstalledPrinters");
                m_ScanData.OnPrinterListChange();
            }
        }

        /// <summary>
        /// Gets the all printers' name.
        /// </summary>
        /// <value>The installed printers.</value>
        public List<string> InstalledPrinters
        {
            get
            {
                // The list is rebuilt from the collection on every read, in the collection's
                // order; with no collection it comes back empty.
                m_InstalledPrinters.Clear();
                if (m_AiOPrinters != null)
                {
                    foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
                    {
                        m_InstalledPrinters.Add(printer.PrinterName);
                    }
                }
                return m_InstalledPrinters;
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected printer.
        /// </summary>
        /// <value>The name of the selected printer.</value>
        public string SelectedPrinterName
        {
            get
            {
                if (m_ScanData.CurrentPrinter == null)
                {
                    return string.Empty;
                }
                return m_ScanData.CurrentPrinter.PrinterName;
            }
            set
            {
                // Nothing changes when there is no current printer or the name already matches; a
                // name that matches no installed printer also changes nothing.
                if (m_ScanData.CurrentPrinter == null || m_ScanData.CurrentPrinter.PrinterName == value)
                {
                    return;
                }
                foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
                {
                    if (printer.PrinterName == value)
                    {
                        // The printer becomes current on this model's collection and on the
                        // manager's; if the collection raises CurrentPrinterChanged, the shared
                        // handler copies it into the scan data.
                        m_AiOPrinters.CurrentPrinter = printer;
                        IHardwareManager manager = ServiceLocator.Current.GetService<IHardwareManager>();
                        manager.AiOPrinters.CurrentPrinter = printer;
                        // The loop stops at the first printer with a matching name, so only that
                        // one is selected.
                        this.RaisePropertyChanged("SelectedPrinterName");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the no installed text.
        /// </summary>
        /// <value>The no installed text.</value>
        public string NoInstalledText
        {
            get
            {
                return Resources.PrinterNotInstalled;
            }
        }

       /// <summary>
        /// Gets a value indicating whether this instance is print installed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is printer installed; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrinterInstalled
        {
            get
            {
                // True when at least one printer is installed: a count of 1 gives true and a count
                // of 0 gives false.
                return m_AiOPrinters.InstalledPrinters.Count >= 1;
            }
        }

        /// <summary>
        /// Gets the image count.
        /// </summary>
        /// <value>The image count.</value>
        public int PreviewImageCount
        {
            get
            {
                // Constant zero for this page.
                return 0;
            }
        }

        #endregion

        #region Methods
        
        public void ExecutePreviewScanCommand()
        {
            // Old frames are cleared before initialization, so none remain even if initialization
            // fails.
            m_ScanData.Frames.Clear();
            m_ScanManager = new ScanManager(true);
            Process currentProcess = Process.GetCurrentProcess();
            // The process's main window handle goes to the scan manager; if Initialize returns
            // false nothing else happens and the main form stays enabled.
            IntPtr hWnd = currentProcess.MainWindowHandle;
            if (m_ScanManager.Initialize(m_ScanData, hWnd))
            {
                Form mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
                // The main window stays disabled until the preview ends.
                mainForm.Enabled = false;
                // The handler is subscribed before Preview starts so the completion is not missed;
                // it removes itself, so the subscription lasts for one preview.
                m_ScanManager.ScanCompleteEvent += new EventHandler<BoolFlagEventArgs>(m_ScanManager_PreviewScanCompleteEvent);
                m_ScanManager.Preview();
                
            }
        }

        private void m_ScanManager_PreviewScanCompleteEvent(object sender, BoolFlagEventArgs e)
        {
            // The handler unsubscribes and re-enables the main form before checking the result, so
            // the window is usable again whether or not the preview succeeded.
            m_ScanManager.ScanCompleteEvent -= m_ScanManager_PreviewScanCompleteEvent;
            Form mainForm = ServiceLocator.Current.GetService<Control>("MainForm") as Form;
            mainForm.Enabled = true;
            // A false flag leaves the scan data as it was and stays on this page.
            if (!e.Flag)
            {
                return;
            }
            m_ScanData.Frames.Clear();
            m_ScanData.Frames.AddRange(m_ScanManager.Frames);
            var imageList = GetKImageList(m_ScanManager.Images);
            SetImageTag(imageList);
            // Without WIA, one media file list is built from all images and frames together.
            if (!ScanJobManager.UsingWIA)
            {
                m_ScanData.ScanImageFileList = GetImageList(m_ScanManager.Images, m_ScanManager.Frames);
            }
            else
            {
                // With WIA and at most one image the list is built the same way. With several
                // images it is built only for black-and-white duplex ADF scans whose image and
                // frame counts match; otherwise ScanImageFileList keeps its earlier value.
                if (m_ScanManager.Images.Count > 1)
                {
                    if (m_ScanData.ScanMode == ScanMode.BackAndWhite && m_ScanData.IsDuplexADF)
                    {
                        if (m_ScanManager.Images.Count == m_ScanManager.Frames.Count)
                        {

                            List<MediaFile> files = new List<MediaFile>();
                            int count = m_ScanManager.Images.Count;
                            // Each image is paired with the frame at the same index and converted
                            // alone; for example, 4 images and 4 frames make four one-item calls
                            // whose results are appended in order.
                            for (int index = 0; index < count; index++)
                            {
                                List<string> subImages = new List<string>();
                                List<Frame> subFrames = new List<Frame>();
                                subImages.Add(m_ScanManager.Images[index]);
                                subFrames.Add(m_ScanManager.Frames[index]);
                                IList<MediaFile> subMediaFile = GetImageList(subImages, subFrames);
                                files.AddRange(subMediaFile);
                            }
                            m_ScanData.ScanImageFileList = files;
                        }
                    }
                }
                else
                {
                    m_ScanData.ScanImageFileList = GetImageList(m_ScanManager.Images, m_ScanManager.Frames);
                }
            }
            // The image and path lists are stored on every successful preview, whichever branch
            // set the file list, before moving to the ScanPreview page.
            m_ScanData.ScanImageList = imageList;
            m_ScanData.ScanImagePathList = m_ScanManager.Images;
            this.GoNext("ScanPreview");
        }      

        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool isDisposed;
        protected override void Dispose(bool disposing)
        {
            // The isDisposed flag makes repeated calls do nothing.
            if (!isDisposed)
            {
                if (disposing)
                {
                    if (m_AiOPrinters != null)
                    {
                        // Removal works with new delegate instances because delegates compare
                        // equal by target and method.
                        m_AiOPrinters.PrinterListChanged -= new EventHandler<PrinterListChangedEventArgs>(m_AiOPrinters_CurrentPrinterChanged);
                        m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(m_AiOPrinters_CurrentPrinterChanged);
                        m_AiOPrinters.PrinterPropertyChanged -= new EventHandler<PrinterPropertyChangedEventArgs>(m_AiOPrinters_CurrentPrinterChanged);
                    }                    
                    // The base class is disposed only on the explicit Dispose path; the finalizer
                    // path only marks this object as disposed.
                    base.Dispose(disposing);
                }
                isDisposed = true;
            }
        }

        ~ScanNoImagePresentationModel()
        {
            Dispose(false);
        }

        #endregion
    }
}
