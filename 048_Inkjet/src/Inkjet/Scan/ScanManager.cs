using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scan.PresentationModel;
using Inkjet.Scanning;

namespace Inkjet.Scan
{
    /// <summary>
    /// Runs one preview or scan of the scan workflow on the machine's scan job (WIA or TWAIN) and
    /// reports its end through ScanCompleteEvent. Each run uses a new manager.
    /// </summary>
    public class ScanManager
    {
        #region Members

        /// <summary>Resolutions offered for documents and for pictures (dpi).</summary>
        public static readonly int[] Resolutions4Doc = new int[] { 75, 150, 200, 300, 600 };
        public static readonly int[] Resolutions4Pic = new int[] { 75, 150, 300, 600, 1200, 2400 };

        /// <summary>
        /// This limit is reported until a scan job exists.
        /// </summary>
        private const int m_DefaultMaxFrames = 11;

        private readonly bool m_IsPreview;
        private IScanJob m_ScanJob;
        private List<Inkjet.Scanning.Frame> m_Frames = new List<Inkjet.Scanning.Frame>();

        public event EventHandler<BoolFlagEventArgs> ScanCompleteEvent;

        #endregion

        public ScanManager(bool isPreview)
        {
            m_IsPreview = isPreview;
        }

        #region Properties

        /// <summary>
        /// The home center's folder for scanned pages: %TEMP%\&lt;HomeCenterFilename&gt;.&lt;version&gt;,
        /// the folder the host service cleans up.
        /// </summary>
        public static string TransferPath
        {
            get
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                string name = ProductConfigService.Instance.GetStringValue("HomeCenterFilename", string.Empty);
                string version = (entryAssembly != null && !string.IsNullOrEmpty(entryAssembly.Location))
                    ? FileVersionInfo.GetVersionInfo(entryAssembly.Location).FileVersion
                    : "1.0.0.0";
                string path = Path.Combine(Path.GetTempPath(), name + "." + version);
                // The folder is created on every read where it is missing. A failure to create it
                // throws to the caller.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public List<string> Images
        {
            // Before Initialize this gives a new empty list on each read.
            get { return (m_ScanJob == null) ? new List<string>() : m_ScanJob.Images; }
        }

        public List<Inkjet.Scanning.Frame> Frames
        {
            get { return (m_ScanJob == null) ? m_Frames : m_ScanJob.Frames; }
            set
            {
                // Frames set before Initialize are kept, and a preview's Initialize uses them.
                m_Frames = value;
                if (m_ScanJob != null)
                {
                    m_ScanJob.Frames = value;
                }
            }
        }

        public int MaxFrameNumber
        {
            get { return (m_ScanJob == null) ? m_DefaultMaxFrames : m_ScanJob.MaxFrames; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the scanner of the chosen printer with the page's settings; false when it can't be used.
        /// </summary>
        public bool Initialize(ScanData scanData, IntPtr ownerWindow)
        {
            try
            {
                // Each Initialize makes a new scan job.
                m_ScanJob = ScanJobManager.Default.CreateScanJob(false);
                string printerName = (scanData.CurrentPrinter == null) ? null : scanData.CurrentPrinter.PrinterName;
                if (!m_ScanJob.Initialize(ownerWindow, printerName))
                {
                    return false;
                }

                ScanJobSettings settings = new ScanJobSettings();
                settings.ScanMode = scanData.ScanMode;
                settings.ScanType = scanData.ScanType;
                settings.Resolution = scanData.ScanResolution;
                // Several pictures are detected only in picture mode, and only when combining is
                // unchecked.
                settings.DetectMultiplePictures = (scanData.ScanMode == ScanMode.Picture) && !scanData.IsCombineChecked;
                settings.PerfectPage = scanData.IsPerfectPageChecked;
                settings.AdfDuplex = scanData.IsDuplexADF;
                // Duplex ADF forces the double-sided feeder; otherwise the source is automatic.
                settings.PaperSource = scanData.IsDuplexADF ? ScanSource.ADFDoubleSided : ScanSource.Automatic;
                settings.PrinterName = printerName;
                m_ScanJob.ScanSettings = settings;
                m_ScanJob.TransferPath = TransferPath;
                // A scan crops the frames the preview found or the user set; a preview finds them anew.
                m_ScanJob.Frames = m_IsPreview ? m_Frames : new List<Inkjet.Scanning.Frame>(scanData.Frames);
                m_ScanJob.ScanEvent += new EventHandler<ScanEventArgs>(ScanJob_ScanEvent);
                return true;
            }
            catch (ScanException ex)
            {
                // Only a ScanException turns into false; any other exception reaches the caller.
                LoggerManager.Default.WriteException(ex, LogLevel.Info, this);
                return false;
            }
        }

        public void Preview()
        {
            // The filter is added before the run starts. ScanJob_ScanEvent removes it when the run
            // ends.
            Application.AddMessageFilter(m_ScanJob);
            m_ScanJob.Preview();
        }

        public void Scan()
        {
            Application.AddMessageFilter(m_ScanJob);
            m_ScanJob.Scan();
        }

        private void ScanJob_ScanEvent(object sender, ScanEventArgs e)
        {
            bool succeeded;
            switch (e.EventType)
            {
                case ScanEventType.ScanComplete:
                    succeeded = true;
                    break;
                case ScanEventType.Cancel:
                case ScanEventType.Error:
                case ScanEventType.Failure:
                case ScanEventType.WIAShowError:
                    LoggerManager.Default.WriteLog("Scan ended: " + e.EventType + " " + e.ErrorType + " " + e.Message, LogLevel.Info, LogCategory.Scanning, this);
                    succeeded = false;
                    break;
                default:
                    // Other event types leave the filter in place and raise nothing.
                    return;
            }

            // The filter is removed before ScanCompleteEvent is raised, so a handler can start a
            // new run.
            Application.RemoveMessageFilter(m_ScanJob);
            if (ScanCompleteEvent != null)
            {
                ScanCompleteEvent(this, new BoolFlagEventArgs(succeeded));
            }
        }

        #endregion
    }
}
