/*
 * Holds the settings and results of a scan as an observable object: scan mode and type,
 * resolutions, the chosen paper size, frames and scanned images. Setters skip equal values and
 * raise change notifications. Changing ScanMode also flips the option visibility flags and
 * re-notifies the mode-dependent properties so bound views read them again. Document and picture
 * modes keep separate resolution lists and current values, so switching mode keeps both choices.
 * In picture mode the offered and current resolutions are capped by the MaxInterpolativeResolution
 * of the model found through CurrentPrinter's driver name, with a settings value used when no
 * model is found.
 */
namespace Inkjet.Scan.PresentationModel
{
    using System;
    using System.Collections.Generic;

    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Hardware;
    using Inkjet.Configuration.AiO;
    using Inkjet.Scanning;
    using Inkjet.Localization;
    using Inkjet.Printing;
    using Inkjet.Scan.Properties;

    public class ScanData : ObservableObject, IDisposable, IScanData
    {
        /// <summary>
        /// Used by the CurrentResolution getter in picture mode when there is no printer, no model
        /// configuration, or the stored picture value is above the model's cap.
        /// </summary>
        private const string DefaultResolution4Pic = "300";
        private const string DefaultResolution4Doc = "200";
        /// <summary>
        /// Both lists are filled from ScanManager in the constructor. The document list is returned
        /// as is, and the picture list is only the base that GetPicResolutionList filters.
        /// </summary>
        private List<int> m_DocResolutions = new List<int>();
        private List<int> m_PicResolutions = new List<int>();
        /// <summary>
        /// Per-mode current resolutions. They survive mode switches and are what the
        /// CurrentResolution setter writes.
        /// </summary>
        private int m_CurrentResolution4Doc = 200;
        private int m_CurrentResolution4Pic = 300;
        private AiOPrinter m_CurrentPrinter;

        private ScanMode m_ScanMode;

        private ScanType m_ScanType = ScanType.AutoDetection;
        private bool m_IsCombineVisible = true;
        private bool m_IsPerfectPageVisible;

        private bool m_IsGrayscaleVisible;
        private bool m_IsCombineChecked;
        private bool m_IsPerfectPageChecked = true;
        /// <summary>
        /// A cache written only by the CurrentResolution getter. It stays empty until that getter
        /// first runs, and ScanResolution and IsHighResolution read it.
        /// </summary>
        private string m_CurrentResolution = string.Empty;

        /// <summary>
        /// Index 0 holds the freeform entry and the print size names follow, so SizeSelectIndex
        /// indexes into this list.
        /// </summary>
        private List<string> m_SizeList = new List<string>();

        private int m_SizeSelectIndex;
        private List<Frame> m_Frames = new List<Frame>();

        private List<string> m_ImagePathList = new List<string>();
        private IList<MediaElement> m_ScanImageList = new List<MediaElement>();
        private IList<MediaFile> m_ScanImageFile = new List<MediaFile>();
        private bool m_IsRaw;

        public ScanData()
        {
            // AddRange copies the elements into this instance's own lists, so replacing or
            // filtering them here leaves the ScanManager lists untouched.
            m_DocResolutions.AddRange(ScanManager.Resolutions4Doc);
            m_PicResolutions.AddRange(ScanManager.Resolutions4Pic);
            // This makes the freeform entry index 0, and because m_SizeSelectIndex starts at 0 a
            // new instance selects freeform.
            SizeList.Add(Properties.Resources.FreeformFrameSize);
            IList<Item> plist = PaperPrintSizes.GetAllPossiblePrintSizes();
            foreach (Item m in plist)
            { 
                var v = m.FriendlyName;
                SizeList.Add(v);
            }

            IsDuplexADF = false;
        }

        #region properties of current scan data
        public AiOPrinter CurrentPrinter 
        {
            get
            {
                return m_CurrentPrinter;
            }
            set
            {
                if (m_CurrentPrinter == value)
                {
                    return;
                }
                m_CurrentPrinter = value;
                RaisePropertyChanged("CurrentPrinter");
                // The picture resolution cap depends on the printer's model, so Resolutions is
                // re-notified whenever the printer changes.
                RaisePropertyChanged("Resolutions");
            }
        }

        public ScanMode ScanMode
        {
            get
            {
                return m_ScanMode;
            }
            set
            {
                if (m_ScanMode == value)
                {
                    return;
                }
                m_ScanMode = value;
                RaisePropertyChanged("ScanMode");

                // The combine option shows only in picture mode; perfect page and grayscale show
                // only outside picture mode.
                IsCombineVisible = (m_ScanMode == ScanMode.Picture);
                IsPerfectPageVisible = !IsCombineVisible;
                IsGrayscaleVisible = !IsCombineVisible;
                // Resolutions and CurrentResolution both branch on the mode, so views must read
                // them again after a switch.
                RaisePropertyChanged("Resolutions");
                RaisePropertyChanged("CurrentResolution");
                RaisePropertyChanged("SizeSelectIndex");
            }
        }

        public ScanType ScanType
        {
            get
            {
                return m_ScanType;
            }
            set
            {
                if (m_ScanType == value)
                {
                    return;
                }
                m_ScanType = value;
                RaisePropertyChanged("ScanType");
            }
        }

        public bool IsGrayscaleVisible
        {
            get
            {
                return m_IsGrayscaleVisible;
            }
            set
            {
                if (m_IsGrayscaleVisible == value)
                {
                    return;
                }
                m_IsGrayscaleVisible = value;
                RaisePropertyChanged("IsGrayscaleVisible");
            }
        }

        public bool IsPerfectPageVisible
        {
            get
            {
                return m_IsPerfectPageVisible;
            }
            set
            {
                if (m_IsPerfectPageVisible == value)
                {
                    return;
                }
                m_IsPerfectPageVisible = value;
                RaisePropertyChanged("IsPerfectPageVisible");
            }
        }

        public bool IsCombineVisible
        {
            get
            {
                return m_IsCombineVisible;
            }
            set
            {
                if (m_IsCombineVisible == value)
                {
                    return;
                }
                m_IsCombineVisible = value;
                RaisePropertyChanged("IsCombineVisible");
            }
        }

        public bool IsCombineChecked
        {
            get
            {
                return m_IsCombineChecked;
            }
            set
            {
                if (m_IsCombineChecked == value)
                {
                    return;
                }
                m_IsCombineChecked = value;
                RaisePropertyChanged("IsCombineChecked");
            }
        }

        public bool IsPerfectPageChecked
        {
            get
            {
                return m_IsPerfectPageChecked;
            }
            set
            {
                if (m_IsPerfectPageChecked == value)
                {
                    return;
                }
                m_IsPerfectPageChecked = value;
                RaisePropertyChanged("IsPerfectPageChecked");
            }
        }

        /// <summary>
        /// In document mode this returns the stored list itself, so edits by the caller change it.
        /// In picture mode it builds a new filtered list on every read.
        /// </summary>
        public List<int> Resolutions
        {
            get
            {
                if (ScanMode.Document == m_ScanMode)
                {
                    return m_DocResolutions;
                }
                else
                {
                    List<int> piclist = new List<int>();
                    if (m_CurrentPrinter != null)
                    {
                        var driverName = m_CurrentPrinter.DriverName;
                        var modelname = Hardware.ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName).Name;
                        Inkjet.Configuration.AiO.ModelMapElement modelconfig = Hardware.ModelConfigurationHelper.GetModelConfiguration(modelname);
                        if (modelconfig != null)
                        {
                            piclist = GetPicResolutionList(modelconfig.MaxInterpolativeResolution);
                        }
                    }
                    // The list is empty when there is no printer, no model configuration, or no
                    // picture resolution at or under the cap. The settings maximum is then used.
                    // For example, picture resolutions 75, 150, 300, 600 and 1200 with a maximum
                    // of 600 give 75, 150, 300 and 600.
                    if (piclist.Count == 0)
                    {
                        piclist = GetPicResolutionList(Inkjet.Scan.Properties.Settings.Default.MaxDefaultResolution);
                    }
                    return piclist;
                }
            }
            set
            {
                // The value goes into the current mode's slot. In picture mode it becomes the base
                // list that later reads filter.
                if (ScanMode.Document == m_ScanMode)
                {
                    m_DocResolutions = value;
                }
                else
                {
                    m_PicResolutions = value;
                }

                RaisePropertyChanged("Resolutions");
                RaisePropertyChanged("CurrentResolution");
            }
        }

        public string CurrentResolution
        {
            // Each read recomputes the value and stores it in m_CurrentResolution. In picture mode
            // a stored 1200 with a model cap of 600 shows "300", while m_CurrentResolution4Pic
            // still holds 1200.
            get
            {
                if (m_ScanMode == ScanMode.Picture)
                {
                    if (m_CurrentPrinter != null)
                    {
                        var driverName = m_CurrentPrinter.DriverName;
                        var modelname = Hardware.ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName).Name;
                        Inkjet.Configuration.AiO.ModelMapElement modelconfig = Hardware.ModelConfigurationHelper.GetModelConfiguration(modelname);
                        if (modelconfig != null && m_CurrentResolution4Pic <= modelconfig.MaxInterpolativeResolution)
                        {
                            m_CurrentResolution = m_CurrentResolution4Pic.ToString();
                        }
                        else
                        {
                            m_CurrentResolution = DefaultResolution4Pic;
                        }
                    }
                    else
                    {
                        m_CurrentResolution = DefaultResolution4Pic;
                    }
                }
                else
                {
                    m_CurrentResolution = m_CurrentResolution4Doc.ToString();
                }
                return m_CurrentResolution;
            }
            set
            {
                // The comparison is against the displayed value from the getter, so assigning what
                // is already shown does nothing. Non-numeric text makes int.Parse throw a
                // FormatException.
                if (CurrentResolution == value || string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (m_ScanMode == ScanMode.Picture)
                {
                    m_CurrentResolution4Pic = int.Parse(value);
                }
                else
                {
                    m_CurrentResolution4Doc = int.Parse(value);
                }

                RaisePropertyChanged("CurrentResolution");
            }
        }

        public List<Frame> Frames
        {
            get
            {
                return m_Frames;
            }
            set
            {
                // Only a new list reference triggers a notification. In-place edits to the list do
                // not, and OnFramesChanges raises the notification for that case.
                if (value == m_Frames)
                {
                    return;
                }
                m_Frames = value;
                RaisePropertyChanged("Frames");
            }
        }

        public List<string> ScanImagePathList
        {
            get
            {
                return m_ImagePathList;
            }
            set
            {
                // Unlike most setters here, this one notifies even when the same list is assigned
                // again. ScanImageFileList behaves the same way.
                m_ImagePathList = value;
                RaisePropertyChanged("ScanImagePathList");
            }
        }

        public IList<MediaElement> ScanImageList
        {
            get
            {
                return m_ScanImageList;
            }

            set
            {
                if (m_ScanImageList == value)
                {
                    return;
                }

                m_ScanImageList = value;
                RaisePropertyChanged("ScanImageList");
            }
        }

        public IList<MediaFile> ScanImageFileList
        {
            get
            {
                return m_ScanImageFile;
            }

            set
            {
                m_ScanImageFile = value;
                RaisePropertyChanged("ScanImageFileList");
            }
        }

        public int SizeSelectIndex
        {
            get
            {
                return m_SizeSelectIndex;
            }
            set
            {
                // Values outside the range 0 to SizeList.Count - 1 are ignored without error; for
                // example, -1 or Count leaves the selection unchanged.
                if (value == m_SizeSelectIndex || value >= SizeList.Count || value < 0)
                {
                    return;
                }

                m_SizeSelectIndex = value;
                RaisePropertyChanged("SizeSelectIndex");
            }
        }

        public List<string> SizeList
        {
            get
            {
                return m_SizeList;
            }
            private set
            {
                if (m_SizeList == value)
                {
                    return;
                }
                m_SizeList = value;
                RaisePropertyChanged("SizeList");

                // An index that no longer fits is reset to 0; for example, index 5 with a new
                // 3-item list becomes 0. If the new list is empty, the range check in
                // SizeSelectIndex rejects the reset and the old index remains.
                if (m_SizeList.Count <= m_SizeSelectIndex)
                {
                    SizeSelectIndex = 0;
                }
            }
        }

        public int ScanResolution
        {
            get
            {
                // This reads the cache from the last CurrentResolution read, so after a mode
                // change it can show the old mode's value until CurrentResolution is read again.
                // Before any read, it falls back to the stored per-mode value.
                if (m_CurrentResolution != string.Empty)
                {
                    var resolution = int.Parse(m_CurrentResolution);
                    return resolution;
                }
                else if (m_ScanMode == ScanMode.Picture)
                {
                    return m_CurrentResolution4Pic;
                }
                else
                {
                    return m_CurrentResolution4Doc;
                }
            }
        }

        public bool IsHighResolution
        {
            get
            {
                // Calling the CurrentResolution getter refreshes m_CurrentResolution before it is
                // parsed and compared with the threshold setting.
                if (CurrentResolution != string.Empty)
                {
                    var resolution = int.Parse(m_CurrentResolution);

                    return resolution >= Settings.Default.HighResolutionScanThreshold;
                }
                return false;
            }
        }

        public bool IsDuplexADF { get; set; }
        #endregion

        /// <summary>
        /// Raises notifications for the printer and the resolution properties that depend on it
        /// without changing any state, so views read them again.
        /// </summary>
        public void OnPrinterListChange()
        {
            RaisePropertyChanged("CurrentPrinter");
            RaisePropertyChanged("Resolutions");
            RaisePropertyChanged("CurrentResolution");
        }

        public void OnFramesChanges()
        {
            RaisePropertyChanged("Frames");
        }
        /// <summary>
        /// Keeps the order of m_PicResolutions and keeps values at or under the maximum, limit
        /// included. A null or empty base list gives an empty result.
        /// </summary>
        private List<int> GetPicResolutionList(int maxInterpolativeResolution)
        {
            List<int> stdreslist = new List<int>();
            if (m_PicResolutions != null && m_PicResolutions.Count > 0)
            {
                foreach (var v in m_PicResolutions)
                {
                    if (v <= maxInterpolativeResolution)
                    {
                        stdreslist.Add(v);
                    }
                }
            }
            return stdreslist;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);// 抑制该对象上的任何下一个终结操作
        }
        /// <summary>
        /// Only records the isDisposed flag. No field is released on either the Dispose or the
        /// finalizer path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // 决定是否要释放托管或是非托管资源
            if (!isDisposed)
            {
                isDisposed = true;
            }
        }
        private bool isDisposed = false;
        /// <summary>
        /// Runs only if Dispose() has not already suppressed finalization.
        /// </summary>
        ~ScanData()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Copies the settings field by field. The image list and the resolution list are shared by
        /// reference, while Frames are copied into the clone's own list. Resolutions is assigned
        /// before ScanMode, so it lands in the slot of the clone's initial mode. The visibility
        /// flags are set after ScanMode, so they overwrite the values the ScanMode setter derived.
        /// </summary>
        private ScanData PrivateClone()
        {
            ScanData scanDataClone = new ScanData();
            scanDataClone.CurrentPrinter = CurrentPrinter;
            scanDataClone.Resolutions = Resolutions;
            scanDataClone.ScanMode = ScanMode;
            scanDataClone.ScanImageList = ScanImageList;
            scanDataClone.ScanType = ScanType;
            scanDataClone.CurrentPrinter = CurrentPrinter;
            scanDataClone.CurrentResolution = CurrentResolution;
            scanDataClone.SizeSelectIndex = SizeSelectIndex;
            scanDataClone.Frames.AddRange(Frames);
            scanDataClone.IsCombineChecked = IsCombineChecked;
            scanDataClone.IsCombineVisible = IsCombineVisible;
            scanDataClone.IsGrayscaleVisible = IsGrayscaleVisible;
            scanDataClone.IsPerfectPageChecked = IsPerfectPageChecked;
            scanDataClone.IsPerfectPageVisible = IsPerfectPageVisible;
            return scanDataClone;
        }

        public ScanData GetDefaultScanData()
        {
            ScanData scanDataClone = new ScanData();
            // Set while the clone is still in its initial mode, and only when that mode matches
            // this instance's, so a copy of the list lands in the same mode's slot before ScanMode
            // is set to picture.
            if (scanDataClone.ScanMode == ScanMode)
            {
                scanDataClone.Resolutions = new List<int>(Resolutions);
            }
            // Setting picture mode flips the visibility flags. The explicit assignments below then
            // reassert the defaults whatever that produced.
            scanDataClone.ScanMode = ScanMode.Picture;
            scanDataClone.ScanType = ScanType.AutoDetection;
            // The printer is set before the resolution so that the setter's comparison uses the
            // clone's capped picture value.
            scanDataClone.CurrentPrinter = CurrentPrinter;
            // This instance's displayed value goes into the clone's picture slot. For example,
            // document mode at 200 meets the clone's shown "300", differs from it, and is stored
            // as the picture resolution 200.
            scanDataClone.CurrentResolution = CurrentResolution;
            // The clone builds the same SizeList in its constructor, so the copied index stays in
            // range.
            scanDataClone.SizeSelectIndex = SizeSelectIndex;
            scanDataClone.IsCombineChecked = false;
            scanDataClone.IsCombineVisible = true;
            scanDataClone.IsGrayscaleVisible = false;
            scanDataClone.IsPerfectPageChecked = true;
            scanDataClone.IsPerfectPageVisible = false;
            return scanDataClone;
        }
    }
}
