/*
 * Applies image edits from the editing panels. Each change to the bound EditData starts a worker
 * thread that turns the changed property into one filter, applies it to the IEditDocument and
 * raises ImageEdited. m_SuspendPropertyChangeEditing and a lock on this instance let one edit run
 * at a time; the last change arriving meanwhile is kept in m_PendingChange and replayed. The reset
 * commands write defaults to EditData with that flag set, then apply a list of filters in one
 * call. Crop saves the crop bounds, mode flags and text box rectangles for undo crop to restore.
 * Parent must be set before EditDocument, because switching EditData writes crop settings through
 * Parent.
 */
namespace Inkjet.Editing.UI
{
    using Inkjet.Editing.Filters;
    using Inkjet.Editing.Filters.FacialRetouch;
    using Inkjet.Editing.Filters.Crop;
    using Inkjet.Editing.Filters.Effect;
    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Core.Navigation;
    using Inkjet.Core.Workflow;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Editing.Filters.Adjustment;
    using Inkjet.Editing.Filters.ColorRestoration;
    using Inkjet.Editing.Filters.RedEye;
    using Inkjet.Editing.Filters.Rotation;
    using Inkjet.Editing.Filters.Sharpening;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;

    /// <summary>
    /// The setters here pass their property name to RaisePropertyChanged as a literal string, so
    /// renaming a property means changing that string too.
    /// </summary>
    public class EditOperationViewModel : ObservableObject
    {
        /// <summary>
        /// The EditData whose PropertyChanged drives the edits; the EditData setter moves the
        /// handler from the old object to the new one.
        /// </summary>
        private EditData m_EditData;
        private IEditDocument m_EditDocument;
        private bool m_SelectFaceFailed;
        private bool m_IsAdjustmentsResetable;
        private bool m_IsEffectsResetable;
        /// <summary>
        /// Starts true, so the first FixSizeCrop = true in OnEditDataSwitched only writes
        /// Parent.ICropBounds.IsAspectRatioFixed and then returns, with no crop side effects.
        /// </summary>
        private bool m_FixSizeCrop = true;
        private CropSizeEnum m_SelectedCropSize;
        private bool m_FreeSizeCrop;
        /// <summary>
        /// True while an edit or a reset runs. EditData_PropertyChanged and
        /// PerformPropertyChangedEditing read it to hold a change back instead of starting another
        /// edit.
        /// </summary>
        private bool m_SuspendPropertyChangeEditing;
        /// <summary>
        /// Holds at most one change: each new one overwrites the last. It is read and cleared
        /// atomically with Interlocked.Exchange when an edit ends.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventArgs m_PendingChange;
        private bool m_IsCropUndoable;
        private bool m_IsCropDoable;

        private ExpandedPanel m_ExpandedPanel;
        /// <summary>
        /// Backs SuspendOperation, which the reset commands check before they start.
        /// </summary>
        private bool m_SuspendOperation;
        private bool m_IsTextBoxFocused;
        private bool m_UndoCropEnable;
        private bool m_CustomRetouchLevelEnable = false;
        private Features m_EnabledFeature;
        /// <summary>
        /// Snapshot taken by SaveTempBoundsInfo just before a crop and read by ExecuteUndoCrop.
        /// CleanTempInfoForCrop replaces it with an empty Bounds when the crop overlay is hidden by
        /// a panel switch.
        /// </summary>
        private Bounds tempBounds;
        private bool tempFixSizeCrop;
        private bool tempFreeSizeCrop;
        
        /// <summary>
        /// ExecuteUndoCrop copies tempCropCorrection back into this field.
        /// </summary>
        public double cropCorrection = 1;
        /// <summary>
        /// One rectangle per text box child, in the order the children are enumerated, recorded
        /// before a crop moves them. Undo matches them to children by index.
        /// </summary>
        List<System.Drawing.RectangleF> tempTextStore = new List<System.Drawing.RectangleF>();
        double tempCropCorrection = 1;
     
        public EditOperationViewModel()
        {
            // Both crop flags already hold false, so these setters return before they reach
            // CropCommand or UndoCropCommand, which stay null until InitializeCommands runs.
            // Setting either to true here would throw.
            IsCropUndoable = false;
            IsCropDoable = false;
            InitializeCommands();
            EnabledFeature = Features.MAX;
            
        }

        /// <summary>
        /// Rotation and custom retouch get no can-execute predicate, so they are always enabled.
        /// The others read a flag whose setter calls RaiseCanExecuteChanged, so the UI re-queries
        /// the command when the flag changes.
        /// </summary>
        private void InitializeCommands()
        {
            ResetAdjustmentsCommand = new DelegateCommand<object>(ExecuteResetAdjustments, CanResetAdjustments);
            ResetEffectsCommand = new DelegateCommand<object>(ExecuteResetEffects, CanResetEffects);
            RotateLeftCommand = new DelegateCommand<object>(ExecuteRotateLeft);
            RotateRightCommand = new DelegateCommand<object>(ExecuteRotateRight);
            CropCommand = new DelegateCommand<object>(ExecuteCrop, CanExecuteDoCrop);
            UndoCropCommand = new DelegateCommand<object>(ExecuteUndoCrop, CanExecuteUndoCrop);
            CustomRetouchCommand = new DelegateCommand<object>(ExecuteCustomRetouch);
        }

        /// <summary>
        /// True while an edit or reset runs. ExecuteResetAdjustments and ExecuteResetEffects do
        /// nothing while it is set. It is raised only on a real change.
        /// </summary>
        public bool SuspendOperation
        {
            get { return m_SuspendOperation; }
            set
            {
                if (value != m_SuspendOperation)
                {
                    m_SuspendOperation = value;
                    this.RaisePropertyChanged("SuspendOperation");
                }
            }
        }

        /// <summary>
        /// A different document replaces EditData with that document's EditData, or null. That
        /// moves the PropertyChanged handler and resets face selection, crop mode and reset flags
        /// through OnEditDataSwitched before "EditDocument" is raised.
        /// </summary>
        public IEditDocument EditDocument
        {
            get { return m_EditDocument; }
            set
            {
                if (m_EditDocument == value)
                {
                    return;
                }

                m_EditDocument = value;

                EditData = m_EditDocument != null ? m_EditDocument.EditData : null;

                this.RaisePropertyChanged("EditDocument");
            }
        }

        /// <summary>
        /// The EditData that the latest switch replaced; null until EditData has changed at least
        /// once from a non-null value.
        /// </summary>
        public EditData LastEditData
        {
            get;
            set;
        }

        /// <summary>
        /// Setting the same object again does nothing. Otherwise the handler is removed from the
        /// old object before it is added to the new one, so changes to an EditData no longer shown
        /// start no edits.
        /// </summary>
        public EditData EditData
        {
            get { return m_EditData; }
            private set
            {
                if (m_EditData == value)
                {
                    return;
                }

                if (m_EditData != null)
                {
                    m_EditData.PropertyChanged -= EditData_PropertyChanged;
                }

                // Captured before the field is overwritten; afterwards the old object would be
                // lost.
                LastEditData = m_EditData;
                m_EditData = value;

                if (m_EditData != null)
                {
                    m_EditData.PropertyChanged += EditData_PropertyChanged;
                }

                this.RaisePropertyChanged("EditData");

                // Runs after "EditData" is raised, so listeners see the new data before the crop
                // and reset properties it triggers change.
                OnEditDataSwitched();
            }
        }

        public EditViewModel Parent { get; set; }

        public bool SelectFaceFailed
        {
            get { return m_SelectFaceFailed; }
            set
            {
                if (m_SelectFaceFailed == value)
                {
                    return;
                }

                m_SelectFaceFailed = value;
                this.RaisePropertyChanged("SelectFaceFailed");
            }
        }

        public bool IsAdjustmentsResetable
        {
            get { return m_IsAdjustmentsResetable; }
            private set
            {
                if (m_IsAdjustmentsResetable == value)
                {
                    return;
                }

                m_IsAdjustmentsResetable = value;
                this.RaisePropertyChanged("IsAdjustmentsResetable");
                ResetAdjustmentsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsEffectsResetable
        {
            get { return m_IsEffectsResetable; }
            private set
            {
                if (m_IsEffectsResetable == value)
                {
                    return;
                }

                m_IsEffectsResetable = value;
                this.RaisePropertyChanged("IsEffectsResetable");
                ResetEffectsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// IsAspectRatioFixed is written even when the value is unchanged, so the crop overlay
        /// always follows this setter. Turning the mode on clears FreeSizeCrop, shows the crop and
        /// enables the crop command. Turning it off changes nothing else, so both modes can end up
        /// off, as after ExecuteCrop. m_FixSizeCrop is stored before FreeSizeCrop is set, so the
        /// re-entrant call from that setter sees the new value and stops.
        /// </summary>
        public bool FixSizeCrop
        {
            get { return m_FixSizeCrop; }
            set
            {
                Parent.ICropBounds.IsAspectRatioFixed = value;

                if (m_FixSizeCrop == value)
                {
                    return;
                }

                m_FixSizeCrop = value;
                this.RaisePropertyChanged("FixSizeCrop");

                if (m_FixSizeCrop)
                {
                    FreeSizeCrop = !value;
                    Parent.PreviewViewModel.CropVisible = true;
                    IsCropDoable = true;
                    SetAspectBounds();
                }
            }
        }

        /// <summary>
        /// No equality check: each write raises the change and, in fixed-size mode, recomputes the
        /// aspect bounds. ExpandedPanels sets it before FixSizeCrop, so that recompute uses
        /// whatever mode was active.
        /// </summary>
        public CropSizeEnum SelectedCropSize
        {
            get { return m_SelectedCropSize; }
            set
            {
                m_SelectedCropSize = value;

                if (FixSizeCrop)
                {
                    SetAspectBounds();
                }

                this.RaisePropertyChanged("SelectedCropSize");
            }
        }

        /// <summary>
        /// Traced from the state ExecuteCrop leaves (both modes off): setting true calls
        /// SetFreeBounds, stores true, unfixes the aspect ratio, then calls FixSizeCrop = false,
        /// which only rewrites IsAspectRatioFixed and returns. SetFreeBounds runs only when both
        /// modes were off before this change.
        /// </summary>
        public bool FreeSizeCrop
        {
            get { return m_FreeSizeCrop; }
            set
            {
                if (m_FreeSizeCrop == value)
                {
                    return;
                }

                // Reads the properties before m_FreeSizeCrop is updated, so this tests the state
                // before the change.
                if (!FreeSizeCrop && !FixSizeCrop)
                {
                    SetFreeBounds();
                }

                m_FreeSizeCrop = value;
                Parent.ICropBounds.IsAspectRatioFixed = !m_FreeSizeCrop;
                this.RaisePropertyChanged("FreeSizeCrop");

                if (m_FreeSizeCrop)
                {
                    FixSizeCrop = !value;
                    Parent.PreviewViewModel.CropVisible = true;
                    IsCropDoable = true;
                }
            }
        }

        /// <summary>
        /// Private set, so only crop mode changes and crop or undo change it. Each change
        /// re-queries CropCommand.
        /// </summary>
        public bool IsCropDoable
        {
            get { return m_IsCropDoable; }
            private set
            {
                if (m_IsCropDoable == value)
                {
                    return;
                }

                m_IsCropDoable = value;
                this.RaisePropertyChanged("IsCropDoable");
                CropCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set true by a crop; cleared by undo crop and by either rotation. Each change re-queries
        /// UndoCropCommand.
        /// </summary>
        public bool IsCropUndoable
        {
            get { return m_IsCropUndoable; }
            private set
            {
                if (m_IsCropUndoable == value)
                {
                    return;
                }

                m_IsCropUndoable = value;
                this.RaisePropertyChanged("IsCropUndoable");
                UndoCropCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Losing focus rebuilds Parent.Image.Thumbnail at 128 by 128 from the edited bitmap, if
        /// there is one; the rotation the call returns is discarded. Gaining focus marks the image
        /// as not sent and reads Parent.Image without a null check, so an image must be loaded
        /// then.
        /// </summary>
        public bool IsTextBoxFocused
        {
            get { return m_IsTextBoxFocused; }
            set
            {
                if (m_IsTextBoxFocused == value)
                {
                    return;
                }

                m_IsTextBoxFocused = value;
                this.RaisePropertyChanged("IsTextBoxFocused");

                if (!m_IsTextBoxFocused)
                {
                    System.Drawing.Bitmap image = (Parent.Image != null) ? Parent.Image.GetEditedBitmap() : null;

                    if (image != null)
                    {
                        double Rotation = 0;

                        Parent.Image.Thumbnail = Inkjet.Core.Media.Image.CreateThumbnail(new System.Drawing.Size(128, 128), out Rotation, image);
                    }
                }
                else
                {
                    Parent.Image.Sent = false;
                }
            }
        }

        /// <summary>
        /// Set true after a crop and cleared on every panel switch.
        /// </summary>
        public bool UndoCropEnable
        {
            get { return m_UndoCropEnable; }
            set
            {
                if (m_UndoCropEnable != value)
                {
                    m_UndoCropEnable = value;
                    this.RaisePropertyChanged("UndoCropEnable");
                }
            }
        }
        /// <summary>
        /// Cleared on every panel switch; nothing else in this class sets it.
        /// </summary>
        public bool CustomRetouchLevelEnable
        {
            get { return m_CustomRetouchLevelEnable; }
            set
            {
                if (m_CustomRetouchLevelEnable != value)
                {
                    m_CustomRetouchLevelEnable = value;
                    this.RaisePropertyChanged("CustomRetouchLevelEnable");
                }
            }

        }

        /// <summary>
        /// Ignored while EditData is null, and the requested panel is not stored then. Leaving the
        /// custom facial retouch panel resets the selected face. Opening Crop selects 4x6,
        /// fixed-size mode, a zoom of 100 and an enabled crop. Any other panel turns
        /// Parent.IsCropEnable off.
        /// </summary>
        public ExpandedPanel ExpandedPanels
        {
            get { return m_ExpandedPanel; }
            set
            {
                if (m_ExpandedPanel != value)
                {
                    if (this.EditData == null)
                    {
                        return;
                    }

                    if (m_ExpandedPanel == ExpandedPanel.CustomFacialRetouch)
                    {
                        EditData.ResetSelectedFace();
                    }

                    SetCropBounds(value);

                    if (value == ExpandedPanel.Crop)
                    {
                        // Crop size is set before FixSizeCrop, so if fixed mode is already on, the
                        // 4x6 aspect bounds are computed once here. If it is off, FixSizeCrop =
                        // true computes them.
                        SelectedCropSize = CropSizeEnum.kCS_4x6;
                        FixSizeCrop = true;
                        FreeSizeCrop = false;

                        Parent.PreviewZoomRatio = 100;

                        Parent.PreviewViewModel.CropVisible = true;


                        IsCropDoable = true;

                        Parent.IsCropEnable = true;
                    }
                    else
                    {
                        Parent.IsCropEnable = false;
                    }

                    // True only when exactly one of the old and new panels is AddText, meaning the
                    // text panel is being opened or closed. It must be computed before
                    // m_ExpandedPanel is overwritten below.
                    bool isTextBoxPanel = ((m_ExpandedPanel == ExpandedPanel.AddText) && (value != ExpandedPanel.AddText))
                        || ((m_ExpandedPanel != ExpandedPanel.AddText) && (value == ExpandedPanel.AddText));

                    m_ExpandedPanel = value;
                    this.RaisePropertyChanged("ExpandedPanels");

                    // Whatever the crop branch above did, the overlay and text boxes end up
                    // visible only for their own panels.
                    Parent.PreviewViewModel.CropVisible = m_ExpandedPanel == ExpandedPanel.Crop;
                    Parent.PreviewViewModel.TextBoxVisible = m_ExpandedPanel == ExpandedPanel.AddText;
                    // Any panel other than Crop throws away the undo-crop snapshot. After that,
                    // undo crop restores children from an empty list and an empty Bounds.
                    if (!Parent.PreviewViewModel.CropVisible)
                    {
                        CleanTempInfoForCrop();
                    }
                    if (isTextBoxPanel)
                    {
                        CopyTextStoreToImage();
                        Parent.OnImageChanged();
                    }
                    UndoCropEnable = false;
                    CustomRetouchLevelEnable = false;
                }
            }
        }

        public Features EnabledFeature
        {
            get
            {
                return m_EnabledFeature;
            }
            set
            {
                if (m_EnabledFeature == value)
                    return;

                m_EnabledFeature = value;
                this.RaisePropertyChanged("EnabledFeature");
            }
        }

        public DelegateCommand<Object> RotateLeftCommand { get; private set; }

        public DelegateCommand<Object> RotateRightCommand { get; private set; }

        public DelegateCommand<Object> ResetAdjustmentsCommand { get; private set; }

        public DelegateCommand<Object> ResetEffectsCommand { get; private set; }

        public DelegateCommand<Object> ShowCropAdornerCommand { get; private set; }

        public DelegateCommand<Object> CropCommand { get; private set; }

        public DelegateCommand<Object> UndoCropCommand { get; private set; }

        public DelegateCommand<Object> CustomRetouchCommand { get; private set; }

        /// <summary>
        /// Raised after each applied edit, on the thread that applied it. The argument is true
        /// after rotation, crop and undo crop, and false after adjustments, effects and resets.
        /// </summary>
        public event EventHandler<ImageEditedEventArgs> ImageEdited;

        /// <summary>
        /// FixSizeCrop is set before SelectedCropSize so the size change recomputes aspect bounds.
        /// FreeSizeCrop = false then leaves fixed mode as the only one on.
        /// UpdateResetableProperties makes the reset commands reflect the new data, or turns them
        /// off when it is null.
        /// </summary>
        private void OnEditDataSwitched()
        {
            SelectFaceFailed = false;

            FixSizeCrop = true;
            SelectedCropSize = CropSizeEnum.kCS_4x6;
            FreeSizeCrop = false;

            UpdateResetableProperties();
        }

        /// <summary>
        /// Adjustments count as resettable when Velneto Perfect Touch is on or any of the nine
        /// numeric values is nonzero; for example, Brightness 5 with all else 0 gives true. Effects
        /// count when the image is mirrored or flipped, or has a color effect. This runs on every
        /// EditData change, including ones that map to no filter.
        /// </summary>
        private void UpdateResetableProperties()
        {
            if (this.EditData == null)
            {
                IsAdjustmentsResetable = false;
                IsEffectsResetable = false;
                return;
            }
            IsAdjustmentsResetable = this.EditData.VelnetoPerfectTouch || this.EditData.Brightness != 0 || this.EditData.Exposure != 0
                                    || this.EditData.Contrast != 0 || this.EditData.Saturation != 0 || this.EditData.Noise != 0
                                    || this.EditData.WhiteBalance != 0 || this.EditData.Shadows != 0 || this.EditData.Midtones != 0
                                    || this.EditData.Highlights != 0;
            IsEffectsResetable = this.EditData.Mirrored || this.EditData.Flipped || this.EditData.ColorEffect != ColorEffect.None;
        }

        /// <summary>
        /// Runs on a worker thread started by EditData_PropertyChanged, or again on the same thread
        /// to replay a pending change. The property name picks one filter, built from the values
        /// EditData holds now, not the ones in the event. An unknown name builds no filter, but the
        /// suspend flags are still set and cleared.
        /// </summary>
        private void PerformPropertyChangedEditing(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Checked before the lock, so a second thread returns at once and leaves its change to
            // be replayed rather than blocking.
            if (m_SuspendPropertyChangeEditing)
            {
                m_PendingChange = e;
                return;
            }

            // Only one edit runs at a time on this instance. A property change that arrives while
            // an edit holds the flag returns early instead of waiting; it is kept and applied once
            // that edit ends.
            lock (this)
            {
                // Cleared on entry so that a change already being handled here is not replayed
                // when the edit ends.
                m_PendingChange = null;
                m_SuspendPropertyChangeEditing = true;
                // Set before the switch so that writes to EditData made inside the edit (resetting
                // Velneto Perfect Touch, copying filter results back) do not start another
                // editing thread through EditData_PropertyChanged.
                SuspendOperation = true;

                try
                {
                    IEditFilter filter = null;

                    switch (e.PropertyName)
                    {
                        case "VelnetoPerfectTouch":
                            // With Perfect Touch on, the filter runs the automatic correction from
                            // the current tone values. The values it ends with are copied back
                            // into EditData after Apply.
                            KptOperation operation = this.EditData.VelnetoPerfectTouch ? KptOperation.AutoColorCorrection : KptOperation.None;

                            filter = new AdjustImageFilter(
                                        operation,
                                        this.EditData.Shadows,
                                        this.EditData.Midtones,
                                        this.EditData.Highlights);
                            break;

                        case "Shadows":
                        case "Midtones":
                        case "Highlights":
                            // Any manual tone change turns Perfect Touch off. The filter is then
                            // built with KptOperation.None so the automatic correction is not
                            // applied again.
                            this.EditData.VelnetoPerfectTouch = false;
                         
                            filter = new AdjustImageFilter(
                                        KptOperation.None,
                                        this.EditData.Shadows,
                                        this.EditData.Midtones,
                                        this.EditData.Highlights);
                            break;

                        case "AutoFacialRetouch":
                            // Face data is refreshed from the document's bitmap first. Every face
                            // then gets kDefaultLevel; for example, three entries in
                            // CustomFacialRetouchLevel give three default levels.
                            this.EditData.GetFaceData(EditDocument.Image.Bitmap);
                            var defaultLevels = new int[EditData.CustomFacialRetouchLevel.Length];
                            for (int i = 0; i < defaultLevels.Length; i++)
                            {
                                defaultLevels[i] = (int)(FacialRetouchLevel.kDefaultLevel);
                            }

                            filter = new FacialRetouchFilter(
                                this.EditData.AutoFacialRetouch,
                                defaultLevels);
                            break;

                        case "SelectedRetouchLevel":
                            // A custom level turns auto retouch off first, so the filter is built
                            // with false and the per-face levels copied from EditData.
                            this.EditData.AutoFacialRetouch = false;
                            var customLevels = new int[EditData.CustomFacialRetouchLevel.Length];
                            for (int i = 0; i < customLevels.Length; i++)
                            {
                                customLevels[i] = (int)(EditData.CustomFacialRetouchLevel[i]);
                            }
                            filter = new FacialRetouchFilter(
                                this.EditData.AutoFacialRetouch,
                                customLevels);
                            break;

                        case "RedEye":
                            filter = new RedEyeFilter(this.EditData.RedEye);
                            break;

                        case "ColorRestoration":
                            filter = new ColorRestorationFilter(this.EditData.ColorRestoration);
                            break;

                        case "SharpeningLevel":
                            filter = new SharpeningFilter(this.EditData.SharpeningLevel);
                            break;

                        case "Brightness":
                            filter = new AdjustBrightnessFilter(this.EditData.Brightness);
                            break;

                        case "Contrast":
                            filter = new AdjustContrastFilter(this.EditData.Contrast);
                            break;

                        case "Saturation":
                            filter = new AdjustSaturationFilter(this.EditData.Saturation);
                            break;

                        case "Noise":
                            filter = new AdjustNoiseFilter(this.EditData.Noise);
                            break;

                        case "WhiteBalance":
                            filter = new AdjustWhiteBalanceFilter(this.EditData.WhiteBalance);
                            break;

                        case "Exposure":
                            filter = new AdjustExposureFilter(this.EditData.Exposure);
                            break;

                        case "Mirrored":
                            filter = new MirrorFilter(this.EditData.Mirrored);
                            break;

                        case "Flipped":
                            filter = new FlipFilter(this.EditData.Flipped);
                            break;

                        case "ColorEffect":
                            filter = new ColorEffectFilter(this.EditData.ColorEffect);
                            break;

                        default:
                            break;
                    }

                    // For the time the filter is applied, every enabled navigation command is
                    // disabled and remembered. Only those are re-enabled afterwards, so if Back
                    // was enabled and Next was not, only Back comes back on, even after a failed
                    // apply.
                    if (filter != null)
                    {
                        INavigationService navigationService = ServiceLocator.Current.GetService<INavigationService>();

                        List<NavigateCommand> commandsChangedFromEnabled = new List<NavigateCommand>();

                        foreach (NavigateCommand command in navigationService.Commands)
                        {
                            if (command.Enabled)
                            {
                                commandsChangedFromEnabled.Add(command);
                                command.Enabled = false;
                            }
                        }

                        try
                        {
                            m_EditDocument.Apply(filter);

                            FireImageEditedEvent(false);

                            // Post-apply writes happen while the suspend flag is still set and
                            // this thread holds the lock, so they start no new edit.
                            if (e.PropertyName == "VelnetoPerfectTouch")
                            {
                                AdjustImageFilter adjustImageFilter = (AdjustImageFilter)filter;

                                EditData.Shadows = adjustImageFilter.Shadows;
                                EditData.Midtones = adjustImageFilter.Midtones;
                                EditData.Highlights = adjustImageFilter.Highlights;
                            }
                            else if (e.PropertyName == "SelectedRetouchLevel")
                            {
                                EditData.ResetSelectedFace();
                            }
                            else if (e.PropertyName == "AutoFacialRetouch")
                            {
                                // Auto retouch on applies the default facial retouch to EditData;
                                // turning it off calls ResumeFacialRetouch on EditData.
                                if (EditData.AutoFacialRetouch)
                                {
                                    EditData.SetDefaultFacialRetouch();
                                }
                                else
                                {
                                    EditData.ResumeFacialRetouch();
                                }                                
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure inside Apply or the write-backs is logged under
                            // DebugInformation, and the navigation commands are still restored.
                            LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, LogCategory.DebugInformation, this);
                        }
                        finally
                        {
                            foreach (NavigateCommand command in navigationService.Commands)
                            {
                                if (commandsChangedFromEnabled.Contains(command))
                                {
                                    command.Enabled = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures while the filter is built, such as reading face data. These
                    // are logged under Exception.
                    LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, LogCategory.Exception, this);
                }
                finally
                {
                    // Cleared before the pending change is read below, so the replay is not itself
                    // held back.
                    m_SuspendPropertyChangeEditing = false;
                    SuspendOperation = false;
                }
            }

            // The last change kept while this edit ran is applied now, with the values EditData
            // holds then.
            System.ComponentModel.PropertyChangedEventArgs pending = Interlocked.Exchange(ref m_PendingChange, null);
            if (pending != null)
            {
                // The replay runs on this same thread after the lock is released and re-reads
                // EditData. A chain of changes therefore ends once nothing new arrived during the
                // last edit.
                PerformPropertyChangedEditing(pending);
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call does not leave a null to invoke.
        /// </summary>
        private void FireImageEditedEvent(bool resetLayout)
        {
            EventHandler<ImageEditedEventArgs> handler = ImageEdited;
            if (handler != null)
            {
                handler(this, new ImageEditedEventArgs(resetLayout));
            }
        }

        /// <summary>
        /// The reset flags are updated before anything else, so the reset buttons follow every
        /// change, even one that is held back.
        /// </summary>
        private void EditData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateResetableProperties();

            if (m_SuspendPropertyChangeEditing)
            {
                // Writes made by the running edit itself (it holds the lock) are dropped; the last
                // change from elsewhere is kept for when that edit ends.
                if (!Monitor.IsEntered(this))
                {
                    m_PendingChange = e;
                }
                return;
            }

            // Held only while the thread is created and started, so an edit thread that has
            // entered PerformPropertyChangedEditing cannot be inside this block at the same
            // moment.
            lock (this)
            {
                // A new thread is started for each change. Changes that arrive while one is
                // running are not queued: only the last of them is kept by the flag checks.
                new Thread(() =>
                    {
                        PerformPropertyChangedEditing(e);
                    }).Start();
            }
        }

        private bool CanResetAdjustments(Object param)
        {
            return IsAdjustmentsResetable;
        }

        /// <summary>
        /// Does nothing while another edit or reset is running; otherwise the reset runs on its own
        /// thread.
        /// </summary>
        private void ExecuteResetAdjustments(Object param)
        {

            if (SuspendOperation == false)
            {
                new Thread(() =>
                {
                    ResetAdjustmentsThread();
                }).Start();
            }

        }

        /// <summary>
        /// The suspend flag is set before the ten writes to EditData, so EditData_PropertyChanged
        /// returns for each write instead of starting ten edit threads. The image is then reset by
        /// one Apply call with seven filters. The last filter, with KptOperation.None and zero tone
        /// values, covers Perfect Touch and the shadow, midtone and highlight values.
        /// </summary>
        private void ResetAdjustmentsThread()
        {
            m_SuspendPropertyChangeEditing = true;
            SuspendOperation = true;

            // As in the effects reset, an exception is logged and the flags are still cleared.
            try
            {
                this.EditData.VelnetoPerfectTouch = false;
                this.EditData.Brightness = 0;
                this.EditData.Contrast = 0;
                this.EditData.Exposure = 0;
                this.EditData.Saturation = 0;
                this.EditData.Noise = 0;
                this.EditData.WhiteBalance = 0;
                this.EditData.Shadows = 0;
                this.EditData.Midtones = 0;
                this.EditData.Highlights = 0;

                List<IEditFilter> filters = new List<IEditFilter>();

                filters.Add(new AdjustBrightnessFilter(0));
                filters.Add(new AdjustContrastFilter(0));
                filters.Add(new AdjustExposureFilter(0));
                filters.Add(new AdjustSaturationFilter(0));
                filters.Add(new AdjustNoiseFilter(0));
                filters.Add(new AdjustWhiteBalanceFilter(0));
                filters.Add(new AdjustImageFilter(KptOperation.None, 0, 0, 0));

                m_EditDocument.Apply(filters);

                FireImageEditedEvent(false);

                // The writes above have already let UpdateResetableProperties compute the same
                // value; this assignment runs only once Apply has succeeded.
                IsAdjustmentsResetable = false;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, LogCategory.Exception, this);
            }
            finally
            {
                m_SuspendPropertyChangeEditing = false;
                SuspendOperation = false;
            }
            // Runs after the flags are cleared, whether or not the reset succeeded.
            ResetAdjustmentsCommand.RaiseCanExecuteChanged();
        }

        private bool CanResetEffects(Object param)
        {
            return IsEffectsResetable;
        }

        /// <summary>
        /// As with adjustments: ignored while SuspendOperation is true; otherwise runs on a new
        /// thread.
        /// </summary>
        private void ExecuteResetEffects(Object param)
        {
            if (SuspendOperation == false)
            {
                new Thread(() =>
                {
                    ResetEffectsThread();
                }).Start();
            }
        }

        /// <summary>
        /// Clears mirror, flip and color effect in EditData with edits held back, then applies the
        /// three matching filters in one Apply call.
        /// </summary>
        private void ResetEffectsThread()
        {
            m_SuspendPropertyChangeEditing = true;
            SuspendOperation = true;

            try
            {
                this.EditData.Mirrored = false;
                this.EditData.Flipped = false;
                this.EditData.ColorEffect = ColorEffect.None;

                List<IEditFilter> filters = new List<IEditFilter>();

                filters.Add(new MirrorFilter(false));
                filters.Add(new FlipFilter(false));
                filters.Add(new ColorEffectFilter(ColorEffect.None));

                m_EditDocument.Apply(filters);
                FireImageEditedEvent(false);

                IsEffectsResetable = false;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, LogCategory.Exception, this);
            }
            finally
            {
                m_SuspendPropertyChangeEditing = false;
                SuspendOperation = false;
            }
            ResetEffectsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rotates by -90 degrees on the calling thread, without the suspend flags. Undo crop is
        /// disabled after a rotation, and ImageEdited is raised with true.
        /// </summary>
        private void ExecuteRotateLeft(Object param)
        {
            RotationFilter node = new RotationFilter(-90);
            m_EditDocument.Apply(node);
            IsCropUndoable = false;

            FireImageEditedEvent(true);
        }

        /// <summary>
        /// The same as rotate left, with +90 degrees.
        /// </summary>
        private void ExecuteRotateRight(Object param)
        {
            RotationFilter node = new RotationFilter(90);
            m_EditDocument.Apply(node);
            IsCropUndoable = false;

            FireImageEditedEvent(true);
        }

        /// <summary>
        /// Does nothing without a Parent or crop bounds. The snapshot is taken before Apply, so
        /// undo can restore the crop overlay and mode flags from before the crop.
        /// </summary>
        private void ExecuteCrop(Object obj)
        {
            var boundsInfo = Parent != null ? Parent.ICropBounds : null;
            if (boundsInfo == null)
            {
                return;
            }

                SaveTempBoundsInfo(boundsInfo);

                // Crop bounds are scaled by OperationRatio into image coordinates. For example,
                // Left 10, Width 100 and a ratio of 2 give a center X of (10 + 50) × 2 = 120 and a
                // crop width of 200.
                var cropCenterTemp = new PointF((float)((boundsInfo.CurrentBounds.Left + boundsInfo.CurrentBounds.Width * 0.5f) * boundsInfo.OperationRatio),
                                          (float)((boundsInfo.CurrentBounds.Top + boundsInfo.CurrentBounds.Height * 0.5f) * boundsInfo.OperationRatio));
                // cropWidth and cropHeight may not be int, because we need to rotate it, if the value if int, after rotate it, it will be less. ex: before (1.1)0 * (1.1)90, after 1 * 1
                CropFilter cropFilter = new CropFilter(cropCenterTemp, (float)boundsInfo.RotateAngle,
                                (float)(boundsInfo.CurrentBounds.Width * boundsInfo.OperationRatio), (float)(boundsInfo.CurrentBounds.Height * boundsInfo.OperationRatio));
                m_EditDocument.Apply(cropFilter);

                // Parent.Image must be a CompositeMediaElement whose children are TextBoxInfo.
                // Each child's rectangle is stored before GetNewBoundsForTextBox overwrites it,
                // keeping the order undo relies on.
                if (((CompositeMediaElement)Parent.Image).Children != null)
                {
                    tempTextStore.Clear();
                    foreach (TextBoxInfo item in ((CompositeMediaElement)Parent.Image).Children)
                    {
                        tempTextStore.Add(new System.Drawing.RectangleF(item.TextBounds.CurrentBounds.Left, item.TextBounds.CurrentBounds.Top, item.TextBounds.CurrentBounds.Width, item.TextBounds.CurrentBounds.Height));
                        GetNewBoundsForTextBox(boundsInfo, item.TextBounds);
                    }
                }

                // After a crop, cropping again is off and undo is on. The overlay is hidden and
                // both crop modes are off, so choosing free size next goes through SetFreeBounds.
                IsCropUndoable = true;
                IsCropDoable = false;

                FireImageEditedEvent(true);
                UndoCropEnable = true;
                Parent.PreviewViewModel.CropVisible = false;
                FixSizeCrop = false;
                FreeSizeCrop = false;
        }


        /// <summary>
        /// Turns a text box's OriginalPosition into coordinates whose origin is the crop's render
        /// left-top corner. The crop's left edge, from left-top to left-bottom, is the reference
        /// direction. The box keeps its distance from the corner and is turned by its angle to that
        /// edge, taken as degrees, plus 90. For example, left-top (10,20), left-bottom (10,120) and
        /// a box at (10,80) give an angle of 0 and a length of 60, so the new center is (0,60). The
        /// rectangle is then placed with that point as its center.
        /// </summary>
        public void GetNewBoundsForTextBox(Bounds CropBoxBounds, Bounds TextBoxBounds)
        {
            {
                Vector cropLTVector = new Vector();
                Vector textBoxLTVector = new Vector();

                var cropLeftTop = CropBoxBounds.RenderLeftTop;
                var cropLeftBottom = CropBoxBounds.RenderLeftBottom;

                cropLTVector.X = cropLeftBottom.X - cropLeftTop.X;
                cropLTVector.Y = cropLeftBottom.Y - cropLeftTop.Y;

                textBoxLTVector.X = TextBoxBounds.OriginalPosition.X - cropLeftTop.X;
                textBoxLTVector.Y = TextBoxBounds.OriginalPosition.Y - cropLeftTop.Y;

                double rotateAngle = Vector.AngleBetween(cropLTVector, textBoxLTVector);
                double textBoxLength = Math.Sqrt(textBoxLTVector.X * textBoxLTVector.X + textBoxLTVector.Y * textBoxLTVector.Y);

                double newX = Math.Cos((rotateAngle + 90) / 180 * Math.PI) * textBoxLength;
                double newY = Math.Sin((rotateAngle + 90) / 180 * Math.PI) * textBoxLength;

                TextBoxBounds.CurrentBounds = new System.Drawing.RectangleF((float)(newX - TextBoxBounds.CurrentBounds.Width / 2), (float)(newY - TextBoxBounds.CurrentBounds.Height / 2),
                                                    TextBoxBounds.CurrentBounds.Width, TextBoxBounds.CurrentBounds.Height);

                // The crop's rotation is subtracted from the text box angle; ExecuteUndoCrop adds
                // tempBounds.RotateAngle back.
                TextBoxBounds.RotateAngle -= CropBoxBounds.RotateAngle;
            }
        }

        /// <summary>
        /// Swaps the crop's render corners for fixed ones while the mapping runs. A positive angle
        /// uses (0, Height) and (Width, Height), a negative one uses (Width, 0) and (0, 0), and
        /// zero keeps the real corners. The originals are put back afterwards, so the crop bounds
        /// are unchanged.
        /// </summary>
        public void GetNewBoundsForTextBox(Bounds CropBoxBounds, Bounds TextBoxBounds, double rotateAngle)
        {
            var cropLeftTop = CropBoxBounds.RenderLeftTop;
            var cropLeftBottom = CropBoxBounds.RenderLeftBottom;

            if (rotateAngle > 0)
            {
                CropBoxBounds.RenderLeftTop = new PointF(0, CropBoxBounds.Height);
                CropBoxBounds.RenderLeftBottom = new PointF(CropBoxBounds.Width, CropBoxBounds.Height);
             
            }
            else if (rotateAngle < 0)
            {
                CropBoxBounds.RenderLeftTop = new PointF(CropBoxBounds.Width, 0);
                CropBoxBounds.RenderLeftBottom = new PointF(0, 0);
            }
            GetNewBoundsForTextBox(CropBoxBounds, TextBoxBounds);

            CropBoxBounds.RenderLeftTop = cropLeftTop;
            CropBoxBounds.RenderLeftBottom = cropLeftBottom;
        }

        private bool CanExecuteUndoCrop(Object param)
        {
            return IsCropUndoable;
        }

        private bool CanExecuteDoCrop(Object param)
        {
            return IsCropDoable;
        }

        /// <summary>
        /// Undoes through the document, then restores the crop mode flags and the correction saved
        /// at the last crop. The mode setters run in the same order as in ExpandedPanels, fixed
        /// before free.
        /// </summary>
        private void ExecuteUndoCrop(Object param)
        {
                m_EditDocument.Undo();

                IsCropUndoable = false;
                IsCropDoable = true;

                FixSizeCrop = tempFixSizeCrop;
                FreeSizeCrop = tempFreeSizeCrop;
                cropCorrection = tempCropCorrection;
                int i = 0;

                {
                    // Children are matched to stored rectangles by position. Children beyond the
                    // stored count are placed back with GetUndoBoundsForTextBox; with two stored
                    // and three children, only the third is computed. Every child gets the crop
                    // rotation added back.
                    if (((CompositeMediaElement)Parent.Image).Children != null)
                    {
                        foreach (TextBoxInfo item in ((CompositeMediaElement)Parent.Image).Children)
                        {
                            if (i <= tempTextStore.Count - 1)
                            {
                                item.TextBounds.CurrentBounds = new System.Drawing.RectangleF(tempTextStore[i].Left, tempTextStore[i].Top, tempTextStore[i].Width, tempTextStore[i].Height);
                            }
                            else
                            {
                                GetUndoBoundsForTextBox(tempBounds, item.TextBounds);
                            }
                            item.TextBounds.RotateAngle += tempBounds.RotateAngle;

                            i++;
                        }
                    }
                }

                FireImageEditedEvent(true);
                Parent.PreviewViewModel.CropVisible = true;
                var boundsInfo = Parent != null ? Parent.ICropBounds : null;
                if (boundsInfo == null)
                {
                    return;
                }
                // A clone is stored, so moving the overlay later leaves the snapshot unchanged.
                // The max bounds are then set to the full size of the document's current bitmap.
                Parent.ICropBounds = tempBounds.Clone();
                
                Parent.ICropBounds.MaxBounds = new RectangleF(0, 0, m_EditDocument.Image.Bitmap.Width, m_EditDocument.Image.Bitmap.Height);
                Parent.ICropBounds.ActualMaxBounds = new RectangleF(0, 0, m_EditDocument.Image.Bitmap.Width, m_EditDocument.Image.Bitmap.Height);
        }

        /// <summary>
        /// Called when the crop overlay is hidden by a panel switch. It drops the stored text
        /// rectangles and replaces the saved bounds with an empty Bounds.
        /// </summary>
        private void CleanTempInfoForCrop()
        {
            tempTextStore.Clear();
            tempBounds = new Bounds();
        }
        
        /// <summary>
        /// Reverses GetNewBoundsForTextBox's placement: OriginalPosition is treated as an offset
        /// from the crop's render left-top and added back, and the box is centered on the result.
        /// For example, corner (10,20), offset (50,40) and size 30 by 10 give a center of (60,60)
        /// and a left-top of (45,55). The width and height of the current rectangle are kept, and
        /// the max bounds cover the whole bitmap.
        /// </summary>
        private void GetUndoBoundsForTextBox(Bounds CropBoxBounds, Bounds TextBoxBounds)
        {
            {
                var cropLeftTop = CropBoxBounds.RenderLeftTop;
                var textBoxLTVector = TextBoxBounds.OriginalPosition;
                Vector textBoxLVector = new Vector();

                textBoxLVector.X = cropLeftTop.X + textBoxLTVector.X;
                textBoxLVector.Y = cropLeftTop.Y + textBoxLTVector.Y;

                PointF newPt = new PointF((float)(textBoxLVector.X - TextBoxBounds.Width / 2), (float)(textBoxLVector.Y - TextBoxBounds.Height / 2));

                TextBoxBounds.CurrentBounds = new System.Drawing.RectangleF(newPt.X, newPt.Y,
                                                    TextBoxBounds.CurrentBounds.Width, TextBoxBounds.CurrentBounds.Height);

                TextBoxBounds.MaxBounds = new RectangleF(0, 0, m_EditDocument.Image.Bitmap.Width, m_EditDocument.Image.Bitmap.Height);
                TextBoxBounds.ActualMaxBounds = new RectangleF(0, 0, m_EditDocument.Image.Bitmap.Width, m_EditDocument.Image.Bitmap.Height);

            }
        }

        /// <summary>
        /// The parameter must be a boxed PointF, or the unboxing cast throws. Face data is
        /// refreshed first so the click is tested against the current image. SelectFace returns -1
        /// when no face is at the point, which sets SelectFaceFailed. Clicking the face already
        /// selected deselects it, and clicking another face keeps the new selection.
        /// </summary>
        private void ExecuteCustomRetouch(Object param)
        {
            var selectPoint = (PointF)param;
            this.EditData.GetFaceData(EditDocument.Image.Bitmap);// to refresh face data.
            int previousFace = this.EditData.SelectedFace;
            int selectedFace = this.EditData.SelectFace(selectPoint);
            if (selectedFace == -1)
            {
                SelectFaceFailed = true;
            }
            else if (selectedFace == previousFace)
            {
                SelectFaceFailed = false;
                this.EditData.ResetSelectedFace();
            }
            else
            {
                SelectFaceFailed = false;
            }
        }

        private void SetCropBounds(ExpandedPanel e)
        {

        }

        private void SetAspectBounds()
        {

        }

        /// <summary>
        /// Clones the bounds so later overlay changes do not alter the snapshot. It also records
        /// the crop mode flags before ExecuteCrop turns both off.
        /// </summary>
        private void SaveTempBoundsInfo(Bounds boundsInfo)
        {
            tempBounds = boundsInfo.Clone();
            tempFixSizeCrop = FixSizeCrop;
            tempFreeSizeCrop = FreeSizeCrop;
        }

        private void SetFreeBounds()
        {

        }

        private void CopyTextStoreToImage()
        {

        }
    }
}
