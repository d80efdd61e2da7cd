/*
 * Edits the crop frames placed on a previewed scan image, then starts the scan that uses them.
 * Frames are kept in ScanData in inches and turned into pixel Bounds through the image's
 * horizontal resolution whenever the view needs geometry. A copy of the frames, resolution,
 * selection and zoom is taken at construction so ExecuteRevertOriginalCommand can restore them.
 * The delete, rotate and selection commands change ScanData, raise events, and set a change flag.
 * That flag only starts recording once the constructor has finished. ExecuteScanCommand either
 * hands off to high-resolution subscribers or runs a ScanManager scan with the main form disabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using CommonControls.Utility;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Printing;
using Inkjet.Scan.Properties;
using Inkjet.Scanning;

namespace Inkjet.Scan.PresentationModel
{
    public class ScanFixPresentationModel : ScanPresentationModel
    {
        private EventHandler m_FramesChanged;

        private EventHandler m_FrameSelectIndexChanged;

        /// <summary>
        /// ExecuteScanCommand invokes this directly when ScanData.IsHighResolution is set, so a
        /// handler must be attached before a high-resolution scan is requested.
        /// </summary>
        private EventHandler m_HightResolution;

        /// <summary>
        /// ExecuteCancelScanCommand invokes this directly, so a handler must be attached before
        /// that command runs.
        /// </summary>
        private EventHandler m_CancelScan;

        /// <summary>
        /// Index 0 is the freeform entry and the print sizes follow in GetAllPossiblePrintSizes
        /// order; GetFrameSize depends on this offset of one.
        /// </summary>
        private List<string> m_SizeList;
        /// <summary>
        /// Starts at 1; SetBoundsAspectRatio divides 50 by it to get the minimum margin in image
        /// pixels.
        /// </summary>
        private float m_ZoomRatio;
        private int m_DisplayZoomMax;
        private int m_DisplayZoomMin;
        private List<int> m_DocResolutions;
        private List<int> m_PicResolutions;
        /// <summary>
        /// The same list instance is cleared and refilled on every BoundsList read.
        /// </summary>
        public List<Bounds> m_BoundList;
        /// <summary>
        /// Handed to the ScanManager before a scan and replaced by the manager's list once
        /// Initialize succeeds.
        /// </summary>
        private List<Frame> m_Frames;
        public ScanData BackupScanData;
        private int m_BackupSelectSizeIndex;
        private int m_BackupSelectFrameIndex;
        private float m_BackupDisplayZoom;
        /// <summary>
        /// Read by CanRevertChanges; ChangeReverState ignores writes until m_HasLoaded is true.
        /// </summary>
        private bool m_IsChangesMade;
        private bool m_HasLoaded;
        private int m_SizeSelectIndex;
        private int m_SelelctFrameIndex;
        private double m_DisplayZoomRatio;
        private bool m_IsFixedAspecRatio;
        /// <summary>
        /// Loaded lazily by FixImage; methods that need pixel geometry return early or report false
        /// while it is null.
        /// </summary>
        private Bitmap m_Image;
        private int m_CurrentResolution;

        public ScanFixPresentationModel(ScanData scanData)
        {
            m_SizeList = new List<string>();
            m_ZoomRatio = 1;
            m_DisplayZoomMax = 5;
            m_DisplayZoomMin = 1;
            m_DocResolutions = new List<int>();
            m_PicResolutions = new List<int>();
            m_BoundList = new List<Bounds>();
            m_Frames = new List<Frame>();
            m_HasLoaded = false;
            ScanData = scanData;
            // Runs after m_ZoomRatio is set and before any index changes, so the backup records
            // size index 0, frame index 0 and zoom 1.
            BackupFixData(ScanData);
            m_ScanManager = new ScanManager(false);
            // Both lists are rebuilt in step so that SizeList and ScanData.SizeList share the same
            // indices, with the freeform entry at 0.
            SizeList.Clear();
            ScanData.SizeList.Clear();
            SizeList.Add(Resources.FreeformFrameSize);
            ScanData.SizeList.Add(Resources.FreeformFrameSize);

            IList<Item> allPossiblePrintSizes = PaperPrintSizes.GetAllPossiblePrintSizes();
            foreach (Item item in allPossiblePrintSizes)
            {
                string friendlyName = item.FriendlyName;
                SizeList.Add(friendlyName);
                ScanData.SizeList.Add(friendlyName);
            }
            InitResolutionsList();
            // From here on, setters that call ChangeReverState begin to mark the model as changed.
            m_HasLoaded = true;
        }

        public List<int> DocResolutionList => m_DocResolutions;

        public List<int> PumaPicResolutionList => m_PicResolutions;

        public List<Frame> Frames
        {
            get => m_Frames;
            set => m_Frames = value;
        }

        /// <summary>
        /// Stores only into this model's field, not into ScanData.CurrentResolution, and notifies
        /// under the name CurrentResolution rather than this property's own spelling.
        /// </summary>
        public int CurrentResolutin
        {
            get => m_CurrentResolution;
            set
            {
                m_CurrentResolution = value;
                RaisePropertyChanged("CurrentResolution");
            }
        }

        /// <summary>
        /// Copies the values into this model's own lists. The constructor calls it once, so the
        /// lists hold no duplicates.
        /// </summary>
        private void InitResolutionsList()
        {
            m_PicResolutions.AddRange(ScanManager.Resolutions4Pic);
            m_DocResolutions.AddRange(ScanManager.Resolutions4Doc);
        }

        /// <summary>
        /// Copies each Frame into a new list, so in-place edits to a Frame, such as the swap in
        /// ExecuteRotateFrameCommand, do not show up in the backup.
        /// </summary>
        private void BackupFixData(ScanData scanData)
        {
            // Only the perfect-page flag, the frames and the resolution are copied from scanData;
            // ReverFixData restores nothing else of ScanData.
            BackupScanData = new ScanData();
            BackupScanData.IsPerfectPageChecked = scanData.IsPerfectPageChecked;
            foreach (Frame frame in scanData.Frames)
            {
                BackupScanData.Frames.Add(new Frame(frame));
            }
            BackupScanData.CurrentResolution = scanData.CurrentResolution;
            // The selection indices and zoom come from this model, not from scanData.
            m_BackupSelectSizeIndex = SizeSelectIndex;
            m_BackupSelectFrameIndex = SelelctFrameIndex;
            m_BackupDisplayZoom = ZoomRatio;
        }

        /// <summary>
        /// Copies the backup frames again so later edits cannot reach the backup, which allows
        /// repeated reverts. Frames are restored before the frame index because the
        /// SelelctFrameIndex setter rejects indices at or past the current frame count.
        /// </summary>
        private void ReverFixData()
        {
            m_ScanData.IsPerfectPageChecked = BackupScanData.IsPerfectPageChecked;
            m_ScanData.Frames.Clear();
            foreach (Frame frame in BackupScanData.Frames)
            {
                m_ScanData.Frames.Add(new Frame(frame));
            }
            RaiseFramesChangedEvent();
            m_ScanData.CurrentResolution = BackupScanData.CurrentResolution;
            SelelctFrameIndex = m_BackupSelectFrameIndex;
            SizeSelectIndex = m_BackupSelectSizeIndex;
            ZoomRatio = m_BackupDisplayZoom;
        }

        private bool CanAddFrame()
        {
            // Caps the frame count at the manager's MaxFrameNumber.
            return m_ScanData.Frames.Count < m_ScanManager.MaxFrameNumber;
        }

        private bool CanDeleteFrame()
        {
            // Keeps at least one frame.
            return m_ScanData.Frames.Count > 1;
        }

        /// <summary>
        /// Converts the selected frame to pixels and swaps its width and height. It then reports
        /// true only if all four corners of that rotated box pass RectangleUtilities.Contains
        /// against the image rectangle.
        /// </summary>
        private bool CanRotateFrame()
        {
            if (m_Image == null)
            {
                return false;
            }
            RectangleF imageBounds = new RectangleF(PointF.Empty, m_Image.Size);
            Frame item = m_ScanData.Frames[m_SelelctFrameIndex];
            Bounds bounds = Frame2Bounds(item, m_Image.HorizontalResolution);
            float width = bounds.Width;
            bounds.Width = bounds.Height;
            bounds.Height = width;
            bool containsLeftTop = RectangleUtilities.Contains(imageBounds, bounds.LeftTop);
            bool containsLeftBottom = RectangleUtilities.Contains(imageBounds, bounds.LeftBottom);
            bool containsRightTop = RectangleUtilities.Contains(imageBounds, bounds.RightTop);
            bool containsRightBottom = RectangleUtilities.Contains(imageBounds, bounds.RightBottom);
            return containsLeftTop && containsLeftBottom && containsRightTop && containsRightBottom;
        }

        private bool CanRevertChanges()
        {
            return m_IsChangesMade;
        }

        public SizeF GetFrameSize(out bool fixAspectRatio)
        {
            // A non-zero index names a preset size; SizeList index 3, for example, reads
            // allPossiblePrintSizes[2].
            if (m_SizeSelectIndex != 0)
            {
                fixAspectRatio = true;
                IList<Item> allPossiblePrintSizes = PaperPrintSizes.GetAllPossiblePrintSizes();
                PrintSizeEnum value = (PrintSizeEnum)allPossiblePrintSizes[m_SizeSelectIndex - 1].Value;
                return PaperPrintSizes.PrintSizeEnumToActualSize(value);
            }
            // For freeform, the default size is Letter in Color mode and PumaGallery8x10 in any
            // other mode.
            fixAspectRatio = false;
            if (m_ScanData.ScanMode == ScanMode.Color)
            {
                return PaperPrintSizes.PrintSizeEnumToActualSize(PrintSizeEnum.Letter);
            }
            return PaperPrintSizes.PrintSizeEnumToActualSize(PrintSizeEnum.PumaGallery8x10);
        }

        private void ChangeReverState(bool hasChange)
        {
            if (m_HasLoaded)
            {
                m_IsChangesMade = hasChange;
            }
        }

        /// <summary>
        /// Centers the largest width:height box that fits the image, shrunk by one pixel. Example:
        /// image 1200x900 and size 8x10 give ratios 90 and 150, so the box is 719x899 and the top
        /// margin is 0.5. With zoom 1 the minimum margin is 50, so shrink = min(49.5/8, 49.5/10) =
        /// 4.95 and the size becomes 679.4x849.5. Only width and height change in that step, and
        /// only the vertical margin is tested.
        /// </summary>
        private void SetBoundsAspectRatio(Bounds bounds, float width, float height)
        {
            if (m_Image == null)
            {
                return;
            }
            bounds.OriginalPosition = new PointF(m_Image.Width / 2f, m_Image.Height / 2f);
            bounds.RotateAngle = 0;
            float heightRatio = (float)m_Image.Height / height;
            float widthRatio = (float)m_Image.Width / width;
            float ratio = heightRatio < widthRatio ? heightRatio : widthRatio;
            bounds.Width = width * ratio - 1f;
            bounds.Height = height * ratio - 1f;
            bounds.LeftTop = new PointF((m_Image.Width - bounds.Width) / 2f, (m_Image.Height - bounds.Height) / 2f);
            float topMargin = (m_Image.Height - bounds.Height) / 2f;
            float minMargin = 50f / m_ZoomRatio;
            if (topMargin < (double)minMargin)
            {
                float shrink = Math.Min((minMargin - topMargin) / width, (minMargin - topMargin) / height);
                float widthShrink = width * shrink;
                float heightShrink = height * shrink;
                bounds.Width = Math.Max(0f, bounds.Width - widthShrink);
                bounds.Height = Math.Max(0f, bounds.Height - heightShrink);
            }
        }

        private void AddBounds(Bounds bounds)
        {
            if (m_Image == null)
            {
                return;
            }
            // Stores the new frame in inches and selects it, which raises FrameSelectIndexChanged
            // through the setter.
            Frame item = Bound2Frame(bounds, m_Image.HorizontalResolution);
            m_ScanData.Frames.Add(item);
            SelelctFrameIndex = m_ScanData.Frames.Count - 1;
        }

        /// <summary>
        /// Divides pixels by dpi to get inches; at 300 dpi, a LeftTop of (600,300) and a width of
        /// 1500 become Left 2, Top 1 and Width 5.
        /// </summary>
        private Frame Bound2Frame(Bounds bounds, double dpi)
        {
            Frame frame = new Frame();
            PointF leftTop = bounds.LeftTop;
            frame.Left = leftTop.X / dpi;
            frame.Top = leftTop.Y / dpi;
            frame.Width = bounds.Width / dpi;
            frame.Height = bounds.Height / dpi;
            frame.RotateAngle = bounds.RotateAngle;
            return frame;
        }

        /// <summary>
        /// Scales the frame to pixels and walks half the diagonal from Left/Top, turned by
        /// RotateAngle, to find the center; LeftTop is the center minus half the size. Example at
        /// 300 dpi, angle 0, Left 1, Top 1, 2x1 inches: 600x300 pixels, center (600,450), LeftTop
        /// (300,300).
        /// </summary>
        private Bounds Frame2Bounds(Frame frame, double dpi)
        {
            Bounds bounds = new Bounds();
            bounds.RotateAngle = (float)frame.RotateAngle;
            bounds.Width = (float)(frame.Width * dpi);
            bounds.Height = (float)(frame.Height * dpi);
            double angle = AngleUtility.DegreeToRadius((float)bounds.RotateAngle);
            double diagonalAngle = Math.Atan(bounds.Height / bounds.Width) + angle;
            double diagonal = Math.Sqrt(bounds.Height * bounds.Height + bounds.Width * bounds.Width);
            PointF pt = new PointF((float)(frame.Left * dpi), (float)(frame.Top * dpi));
            pt.X += (float)(diagonal * Math.Cos(diagonalAngle) / 2.0);
            pt.Y += (float)(diagonal * Math.Sin(diagonalAngle) / 2.0);
            bounds.OriginalPosition = pt;
            bounds.LeftTop = new PointF(pt.X - bounds.Width / 2f, pt.Y - bounds.Height / 2f);
            return bounds;
        }

        public void ExecuteDeleteFrameCommand()
        {
            try
            {
                // Any exception here, such as an index out of range, is logged and swallowed; the
                // change flag is still set below.
                m_ScanData.Frames.RemoveAt(m_SelelctFrameIndex);
                // Selects the last remaining frame. When that index equals the old one (deleting
                // index 1 of 3 leaves index 1), the setter raises nothing. The explicit call below
                // covers that case, so the event may fire twice when the index does change.
                SelelctFrameIndex = m_ScanData.Frames.Count - 1;
                ScanData.OnFramesChanges();
                OnFrameSelectIndexChange();
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, 3, this);
            }
            ChangeReverState(true);
        }

        /// <summary>
        /// Swaps width and height in place. The backup list holds its own copies, so it keeps the
        /// original values.
        /// </summary>
        public void ExecuteRotateFrameCommand()
        {
            // RotateAngle is left untouched; only the stored width and height trade places.
            Frame frame = m_ScanData.Frames[m_SelelctFrameIndex];
            double height = frame.Height;
            m_ScanData.Frames[m_SelelctFrameIndex].Height = frame.Width;
            m_ScanData.Frames[m_SelelctFrameIndex].Width = height;
            ScanData.OnFramesChanges();
            ChangeReverState(true);
        }

        public void ExecuteRevertOriginalCommand()
        {
            // ReverFixData's setters each set the change flag, so the flag is cleared only after
            // they run.
            ReverFixData();
            ChangeReverState(false);
        }

        /// <summary>
        /// Picks the smaller ratio so the whole image fits the display area. An 800x600 area with a
        /// 1600x1000 image gives 0.5 and 0.6, so 0.5 is kept. m_Image must already be loaded.
        /// </summary>
        public void UpdateImageSizeInfo(double width, double height)
        {
            float heightRatio = (float)height / m_Image.Height;
            float widthRatio = (float)width / m_Image.Width;
            double displayZoomRatio = heightRatio < widthRatio ? heightRatio : widthRatio;
            m_DisplayZoomRatio = displayZoomRatio;
        }

        public void OnFrameSelectIndexChange()
        {
            RaiseFrameSelectIndexChangeEvent();
        }

        public Bitmap FixImage
        {
            get
            {
                // Loads the first scanned image once; later reads return the cached bitmap until
                // the setter replaces it.
                if (m_Image == null && ScanData.ScanImageList.Count > 0)
                {
                    Inkjet.Core.Media.Image image = (Inkjet.Core.Media.Image)ScanData.ScanImageList[0];
                    m_Image = image.GetOriginBitmap();
                }
                return m_Image;
            }
            set => m_Image = value;
        }

        public int SizeSelectIndex
        {
            get => m_SizeSelectIndex;
            set
            {
                // Out-of-range values are ignored silently. There is no equality check, so
                // re-setting the same index still marks a change.
                if (value >= SizeList.Count || value < 0)
                {
                    return;
                }
                m_SizeSelectIndex = value;
                RaisePropertyChanged("SizeSelectIndex");
                // IsFixedAspecRatio is derived from this index, so its listeners are notified here
                // as well.
                RaisePropertyChanged("IsFixedAspecRatio");
                ChangeReverState(true);
            }
        }

        public List<string> SizeList
        {
            get => m_SizeList;
            private set
            {
                if (m_SizeList == value)
                {
                    return;
                }
                m_SizeList = value;
                RaisePropertyChanged("SizeList");
                // A shorter list resets the selection to the freeform entry.
                if (m_SizeList.Count <= m_SizeSelectIndex)
                {
                    SizeSelectIndex = 0;
                }
            }
        }

        public int SelelctFrameIndex
        {
            get => m_SelelctFrameIndex;
            set
            {
                // Checks the range against ScanData.Frames, so the frames must already be in place
                // before an index is assigned.
                if (value == m_SelelctFrameIndex || value < 0 || value >= m_ScanData.Frames.Count)
                {
                    return;
                }
                m_SelelctFrameIndex = value;
                OnFrameSelectIndexChange();
                ChangeReverState(true);
            }
        }

        public float ZoomRatio
        {
            get => m_ZoomRatio;
            set
            {
                // An exact float comparison decides whether anything is raised.
                if (m_ZoomRatio != value)
                {
                    m_ZoomRatio = value;
                    RaisePropertyChanged("ZoomRatio");
                    ChangeReverState(true);
                }
            }
        }

        public bool IsFixedAspecRatio
        {
            // The getter reads SizeSelectIndex, so the value stored by the setter does not come
            // back from it.
            get => SizeSelectIndex != 0;
            set
            {
                if (m_IsFixedAspecRatio != value)
                {
                    m_IsFixedAspecRatio = value;
                    RaisePropertyChanged("IsFixedAspecRatio");
                }
            }
        }

        public int DisplayZoomMax => m_DisplayZoomMax;

        public int DisplayZoomMin => m_DisplayZoomMin;

        public List<Bounds> BoundsList
        {
            get
            {
                // Callers that keep the returned list see it change on the next read; with no
                // image it comes back empty.
                m_BoundList.Clear();
                if (m_Image == null)
                {
                    return m_BoundList;
                }
                foreach (Frame frame in ScanData.Frames)
                {
                    m_BoundList.Add(Frame2Bounds(frame, m_Image.HorizontalResolution));
                }
                return m_BoundList;
            }
        }

        public double DisplayZoomRatio => m_DisplayZoomRatio;

        public event EventHandler FramesChanged
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose a delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_FramesChanged = (EventHandler)Delegate.Combine(m_FramesChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_FramesChanged = (EventHandler)Delegate.Remove(m_FramesChanged, value);
            }
        }

        public event EventHandler FrameSelectIndexChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_FrameSelectIndexChanged = (EventHandler)Delegate.Combine(m_FrameSelectIndexChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_FrameSelectIndexChanged = (EventHandler)Delegate.Remove(m_FrameSelectIndexChanged, value);
            }
        }

        public event EventHandler HightResolutionEventHandler
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_HightResolution = (EventHandler)Delegate.Combine(m_HightResolution, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_HightResolution = (EventHandler)Delegate.Remove(m_HightResolution, value);
            }
        }

        public event EventHandler CancelScanEventHandler
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_CancelScan = (EventHandler)Delegate.Combine(m_CancelScan, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_CancelScan = (EventHandler)Delegate.Remove(m_CancelScan, value);
            }
        }

        public void RaiseFramesChangedEvent()
        {
            // Copying to a local first means a handler removed after the null check cannot make
            // the call fail.
            EventHandler eventHandler = m_FramesChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public void RaiseFrameSelectIndexChangeEvent()
        {
            EventHandler eventHandler = m_FrameSelectIndexChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public void ExecuteCancelScanCommand()
        {
            m_CancelScan(this, new EventArgs());
        }

        public override void ExecuteScanCommand()
        {
            // On the high-resolution path no scan starts here; only the subscribers of
            // HightResolutionEventHandler run.
            if (ScanData.IsHighResolution)
            {
                m_HightResolution(this, new EventArgs());
            }
            else
            {
                DoExcuteScanCommand();
            }
        }

        public void DoCancelScanCommand()
        {
            // Cancels the workflow registered under the name Scan through the service locator.
            IWorkBench service = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow workflow = service.GetWorkflow("Scan");
            workflow.Cancel();
        }

        public void DoExcuteScanCommand()
        {
            // Resets the ScanData size index to 0 and builds a fresh manager each time, seeded
            // with the current frames.
            ScanData.SizeSelectIndex = 0;
            m_ScanManager = new ScanManager(false);
            m_ScanManager.Frames = m_Frames;
            Process currentProcess = Process.GetCurrentProcess();
            IntPtr mainWindowHandle = currentProcess.MainWindowHandle;
            LoggerManager.Default.WriteLog("Execute scan...", 3, 
				LogCategory.General, this);
            // The process main window handle is passed to Initialize. If Initialize returns false,
            // nothing further happens and the form stays enabled.
            if (m_ScanManager.Initialize(m_ScanData, mainWindowHandle))
            {
                object mainControl = ServiceLocator.Current.GetService<System.Windows.Forms.Control>(
					"MainForm");
                // The "MainForm" service is cast with as, so it must be a Form for the next line
                // to work.
                System.Windows.Forms.Form form = mainControl as System.Windows.Forms.Form;
                form.Enabled = false;
                // Adopts the manager's frame list, which may differ from the one passed in. The
                // completion handler is attached before Scan starts.
                m_Frames = m_ScanManager.Frames;
                m_ScanManager.ScanCompleteEvent += m_ScanManager_ScanCompleteEvent;
                m_ScanManager.Scan();
            }
        }

        public void Dispose()
        {
            // Forwards to the inherited Dispose(bool) overload with false.
            Dispose(false);
        }
    }
}
