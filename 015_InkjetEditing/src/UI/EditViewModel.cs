/*
 * Coordinates the edit page's state around the current Image. It wires the operation and preview
 * child models, exposes zoom and rotate commands, and keeps a cloned preview bitmap in step with
 * the image. Setting Image runs OnImageChanged, which enables the model, rebuilds the preview and
 * binds the edit document. It also moves text boxes between the image's children and the preview's
 * TextStore and chooses the enabled editing features. Zoom is held here as integer percent and on
 * the preview model as a fraction, and preview ZoomRatio changes flow back into CanZoomIn and
 * CanZoomOut. Edits reported by the operation model and rotations both end in RefreshPreviewImage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CommonControls;
using Inkjet.Core;
using System.Drawing.Drawing2D;
using Inkjet.Core.Media;
using Inkjet.Core.Settings;
using Inkjet.Editing.Filters;
using Inkjet.Editing.Filters.Rotation;
using Inkjet.Editing.Filters.Sharpening;
using Inkjet.Editing.Filters.RedEye;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Utilities;
using Inkjet.Core.Tray;
using Inkjet.Localization;
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using Inkjet.Editing.Winform.Properties;
using Inkjet.Editing.Winform;

namespace Inkjet.Editing.UI
{
    /// <summary>
    /// Summary description for EditViewModel.
    /// </summary>
    public class EditViewModel : ObservableObject
    {
        #region Fields

        private EditOperationViewModel m_OperationViewModel;
        private EditPreviewViewModel m_PreviewViewModel;

        /// <summary>
        /// Zoom limits in percent; their setters copy them to the preview model as fractions, so
        /// 300 becomes 3.0.
        /// </summary>
        private int m_MaxZoomRatio;
        private int m_MinZoomRatio;

        private bool m_CanZoomIn;
        private bool m_CanZoomOut;

        private IEditWorkspace m_EditWorkspace;
        private Inkjet.Core.Media.Image m_Image;

        private bool m_IsEnabled;
        /// <summary>
        /// Starts as an empty Bounds with a zero-size CurrentBounds, set in the constructor.
        /// </summary>
        private Bounds m_ICropBounds;
        private bool m_IsCropEnable;

        #endregion

        /// <summary>
        /// Order matters: child models first, because the zoom setters write to PreviewViewModel
        /// and PreviewZoomRatio reads it; commands before zoom ratios, because setting CanZoomIn or
        /// CanZoomOut calls RaiseCanExecuteChanged on commands that would otherwise still be null.
        /// </summary>
        public EditViewModel(EditOperationViewModel operationViewModel, EditPreviewViewModel previewViewModel)
        {
            InitializeChildModels(operationViewModel, previewViewModel);
            InitializeCommands();
            InitializeZoomRatios();

            InitializeEditWorkspace();

            ICropBounds = new Bounds();
            ICropBounds.CurrentBounds = new RectangleF(0, 0, 0, 0);
            IsCropEnable = false;
        }

        /// <summary>
        /// While cropping is on, rotate and zoom commands report that they cannot execute; each
        /// change raises CanExecuteChanged on all four so bound controls query them again.
        /// </summary>
        public bool IsCropEnable
        {
            get { return m_IsCropEnable; }
            set
            {
                if (m_IsCropEnable == value)
                    return;
                m_IsCropEnable = value;
                RaisePropertyChanged("IsCropEnable");

                // Refresh command status
                RotateLeftCommand.RaiseCanExecuteChanged();
                RotateRightCommand.RaiseCanExecuteChanged();
                ZoomInCommand.RaiseCanExecuteChanged();
                ZoomOutCommand.RaiseCanExecuteChanged();

            }
        }

        private void InitializeChildModels(EditOperationViewModel operationViewModel, EditPreviewViewModel previewViewModel)
        {
            m_OperationViewModel  = operationViewModel;
            // Parent links let the child models reach this model; ImageEdited drives preview
            // refreshes and the preview's PropertyChanged drives zoom state.
            m_OperationViewModel.Parent = this;
            m_OperationViewModel.ImageEdited += new EventHandler<ImageEditedEventArgs>(m_OperationViewModel_ImageEdited);

            m_PreviewViewModel = previewViewModel;
            m_PreviewViewModel.PropertyChanged += new PropertyChangedEventHandler(m_PreviewViewModel_PropertyChanged);
            m_PreviewViewModel.Parent = this;
        }

        private void InitializeEditWorkspace()
        {
            m_EditWorkspace = ServiceLocator.Current.GetService<IEditWorkspace>();
        }

        /// <summary>
        /// Initialize all the ZoomRatio
        /// </summary>
        private void InitializeZoomRatios()
        {
            // The default range is 100% to 300%; RefreshCanZoomProperties then derives the first
            // CanZoomIn and CanZoomOut from the preview's current ratio.
            MaxZoomRatio = 300;
            MinZoomRatio = 100;
            RefreshCanZoomProperties();
        }

        #region PreviewViewModel

        /// <summary>
        /// Gets Parent view model, which contains this view model
        /// </summary>
        public EditPreviewViewModel PreviewViewModel
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
                MessageId = "0")]
            get { return m_PreviewViewModel; }
        }

        #endregion

        #region OperationViewModel

        /// <summary>
        /// Gets OperationViewModel, which contains this view model
        /// </summary>
        public EditOperationViewModel OperationViewModel
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
                MessageId = "0")] 
            get { return m_OperationViewModel; }
        }

        #endregion

        #region IsEnabled

        /// <summary>
        /// Gets whether the EditViewModel is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }

            private set
            {
                if (m_IsEnabled == value)
                {
                    return;
                }

                m_IsEnabled = value;

                RaisePropertyChanged("IsEnabled");
            }
        }

        #endregion

        #region BorderBounds

        /// <summary>
        /// Gets or sets the Crop bounds
        /// Note: We would better introduce a Rectangle class to present the rectangle bounds.
        /// And we use Bounds currently
        /// </summary>
        public Bounds ICropBounds
        {
            get 
            { 
                return m_ICropBounds; 
            }

            set
            {
                if (m_ICropBounds == value)
                {
                    return;
                }

                m_ICropBounds = value;
                
                RaisePropertyChanged("ICropBounds");
            }
        }

        #endregion

        #region PreviewZoomRatio

        /// <summary>
        /// Gets or sets the ZoomRatio of the PreviewImage
        /// </summary>
        public int PreviewZoomRatio
        {
            get
            {
                // Fraction to whole percent with rounding: 1.254 gives 125. The setter does no
                // clamping; the zoom commands clamp before assigning.
                return (int)(Math.Round(PreviewViewModel.ZoomRatio * 100));
            }

            set
            {
                // Percent to fraction: 150 becomes 1.5.
                PreviewViewModel.ZoomRatio = value * 0.01;
            }
        }

        #endregion

        #region CanZoomIn

        /// <summary>
        /// Gets or sets Whether PreviewZoomRatio can be increased
        /// </summary>
        public bool CanZoomIn
        {
            get
            {
                return m_CanZoomIn;
            }
            set
            {
                // Firing unnecessary can cause infinite loops.
                if (m_CanZoomIn == value)
                    return;
                m_CanZoomIn = value;
                RaisePropertyChanged("CanZoomIn");

                // Can throw an exception if this is called from the ctor.
                ZoomInCommand.RaiseCanExecuteChanged();
            }
        }
        
        #endregion

        #region CanZoomOut

        /// <summary>
        /// Gets or sets Whether PreviewZoomRatio can be reduced
        /// </summary>
        public bool CanZoomOut
        {
            get
            {
                return m_CanZoomOut;
            }

            set
            {
                // Firing unnecessary can cause infinite loops.
                if (m_CanZoomOut == value)
                    return;
                m_CanZoomOut = value;
                RaisePropertyChanged("CanZoomOut");

                // Can throw an exception if this is called from the ctor.
                ZoomOutCommand.RaiseCanExecuteChanged();
            }
        }
        
        #endregion

        #region MaxZoomRatio

        /// <summary>
        /// Gets or sets MaxZoomRatio.
        /// </summary>
        public int MaxZoomRatio
        {
            get
            {
                return m_MaxZoomRatio;
            }
            set
            {
                if (m_MaxZoomRatio == value)
                {
                    return;
                }

                m_MaxZoomRatio = value;
                RaisePropertyChanged("MaxZoomRatio");

                if (PreviewViewModel != null)
                {
                    PreviewViewModel.MaxZoomRatio = MaxZoomRatio * 0.01;
                }
            }
        }

        #endregion

        #region MinZoomRatio

        /// <summary>
        /// Gets or sets MinZoomRatio.
        /// </summary>
        public int MinZoomRatio
        {
            get
            {
                return m_MinZoomRatio;
            }
            set
            {
                if (m_MinZoomRatio == value)
                {
                    return;
                }

                m_MinZoomRatio = value;
                RaisePropertyChanged("MinZoomRatio");

                if (PreviewViewModel != null)
                {
                    PreviewViewModel.MinZoomRatio = MinZoomRatio * 0.01;
                }
            }
        }

        #endregion

        #region RefreshPreview
        /// <summary>
        /// Raised by RotateTextBoxes after text box bounds are recomputed for a rotation and before
        /// the preview is refreshed.
        /// </summary>
        public event EventHandler<EventArgs> ImageRotated;
        /// <summary>
        /// Flipped on every Image change, so its value alternates; observers react to the Finalize
        /// change notice, not to the value.
        /// </summary>
        private bool m_Finalize;

        /// <summary>
        /// Gets and sets whether the Editview should be refreshed
        /// </summary>
        public bool Finalize
        {
            get
            {
                return m_Finalize;
            }

            private set
            {
                if (m_Finalize == value)
                {
                    return;
                }

                m_Finalize = value;


                RaisePropertyChanged("Finalize");
            }
        }

        #endregion

        #region Image
        public double OriginalRatio;

        /// <summary>
        /// Gets or sets the current working image
        /// Clear stored data, data should be be reset when data are switched
        /// </summary>
        public Inkjet.Core.Media.Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                if (m_Image == value)
                {
                    return;
                }

                // Finalize toggles before the field changes, and OnImageChanged runs before the
                // Image notice, so listeners to Image see preview and features already updated.
                Finalize = !Finalize;
                m_Image = value;

                OnImageChanged();

                RaisePropertyChanged("Image");
            }
        }
        #endregion

        #region EditingMediaElement
        private CompositeMediaElement m_EditingMediaElement;

        public CompositeMediaElement EditingMediaElement
        {
            get
            {
                return m_EditingMediaElement;
            }
            set
            {
                if (m_EditingMediaElement == value)
                {
                    return;
                }
                m_EditingMediaElement = value;
                RaisePropertyChanged("EditingMediaElement");
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Gets ZoomInCommand
        /// </summary>
        public DelegateCommand<object> ZoomInCommand { get; private set; }

        /// <summary>
        /// Gets ZoomOutCommand
        /// </summary>
        public DelegateCommand<object> ZoomOutCommand { get; private set; }

        /// <summary>
        /// Gets RotateLeftCommand
        /// </summary>
        public DelegateCommand<object> RotateLeftCommand { get; private set; }

        /// <summary>
        /// Gets RotateRightCommand
        /// </summary>
        public DelegateCommand<object> RotateRightCommand { get; private set; }

        /// <summary>
        /// Initialize commands
        /// </summary>
        private void InitializeCommands()
        {
            // Zoom commands can execute when CanZoomIn or CanZoomOut holds and cropping is off;
            // rotate commands depend on cropping alone.
            ZoomInCommand = new DelegateCommand<object>(ExecuteZoomIn, CanExecuteZoomIn);
            ZoomOutCommand = new DelegateCommand<object>(ExecuteZoomOut, CanExecuteZoomOut);
            RotateLeftCommand = new DelegateCommand<object>(ExecuteRotateLeft, CanExecuteRotateLeft);
            RotateRightCommand = new DelegateCommand<object>(ExecuteRotateRight, CanExecuteRotateRight);

        }

        #endregion

        #region Update CanZoomIn/CanZoomOut properties

        /// <summary>
        /// Refresh the CanZoomIn/CanZoomOut properties
        /// </summary>
        private void RefreshCanZoomProperties()
        {
            // The current ratio is clamped into [Min, Max] first: a preview at 80% with min 100
            // counts as 100, so CanZoomOut is false and CanZoomIn true; at 300% CanZoomIn becomes
            // false.
            int newZoomRatio = Math.Max(PreviewZoomRatio, MinZoomRatio);
            newZoomRatio = Math.Min(newZoomRatio, MaxZoomRatio);

            CanZoomIn = newZoomRatio < MaxZoomRatio;

            CanZoomOut = newZoomRatio > MinZoomRatio;
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Called when Image has changed
        /// </summary>
        public void OnImageChanged()
        {
            // Also called directly after a rotation, for the same image, to rebuild preview,
            // document binding and features.
            string imagePath=null;
            if (Image != null)
            {
                imagePath = Image.Path;
            }
            LoggerManager.Default.WriteLog("OnImageChanged to "+imagePath,LogSeverity.Information,LogCategory.Application,this);
            // Update EditViewModel.IsEnabled
            IsEnabled = Image != null;

            // Rendering a preview image
            RefreshPreviewImage(true);

            // Set EditDocument for EditOperationViewModel
            m_OperationViewModel.EditDocument = Image != null ? m_EditWorkspace.GetEditDocument(Image) : null;
            
            // m_TempImage holds the image shown before this change. When the new Image is null,
            // the TextStore is written back into that image's Children with the current crop
            // correction, then cleared, and the correction is reset to 1.
            if(m_TempImage != null && Image == null)
            {
                // Add the text box item to the medianode
                if (m_TempImage != null)
                {
                    m_TempImage.Children.Clear();
                }

                if (PreviewViewModel.TextStore != null)
                {
                    if (PreviewViewModel.TextStore.Count > 0)
                    {
                        foreach (TextBoxInfo info in PreviewViewModel.TextStore)
                        {
                            info.CropCorrection = OperationViewModel.cropCorrection;
                            m_TempImage.Children.Add(info);
                        }
                    }
                }
                
                PreviewViewModel.TextStore.Clear();

                OperationViewModel.cropCorrection = 1;
            }

            // A different non-null image has its children loaded into TextStore; each child is
            // cast to TextBoxInfo, so Children must hold only text boxes.
            if (Image != null && Image != m_TempImage)
            {
                // get the text boxes from the image's children and add them to textstore.
                if (Image.Children.Count > 0)
                {
                    foreach (MediaElement ele in Image.Children)
                    {
                        PreviewViewModel.TextStore.Add((TextBoxInfo)ele);
                    }
                }

                // The previous image's original bitmap is released only if it was never edited and
                // does not share its Bitmap with the new image.
                if (m_TempImage != null && !m_TempImage.IsEdited && m_TempImage.Bitmap != Image.Bitmap)
                {
                    m_TempImage.ReleaseOriginalBitmap();
                }
            }

            // Recorded after the comparisons above so the next change knows which image it is
            // leaving.
            m_TempImage = Image;

            if (Image == null)
            {
                return;
            }

            // Starts as Features.MAX, so a ColorType not matched below keeps that full value;
            // documents and photos use separate tables.
            Features layout = Features.MAX;
            if (Image.IsDocument)
            {
                // Documents: bitmapped drops red-eye, sharpening and auto-level from MAX; gray
                // also drops noise removal, deskew, sepia and both colour changes; colour is built
                // from Reserved with only crop, effects and flip panels.
                switch (Image.ColorType)
                {
                    case ColorType.BitMapped:
                        layout = Features.MAX;
                        layout &= ~Features.RemoveRedeye;
                        layout &= ~Features.Sharpen;
                        layout &= ~Features.AutoLevel;
                        break;
                    case ColorType.Gray:
                        layout = Features.MAX;
                        layout &= ~Features.RemoveRedeye;
                        layout &= ~Features.Sharpen;
                        layout &= ~Features.AutoLevel;
                        layout &= ~Features.NoiseRemoval;
                        layout &= ~Features.Deskew;
                        layout &= ~Features.SepiaPlus;
                        layout &= ~Features.ChangeColor40;
                        layout &= ~Features.ChangeColor;
                        break;
                    case ColorType.Color:
                        layout = Features.Reserved;
                        layout |= Features.CropPanel;
                        layout |= Features.EffectsPanel;
                        layout |= Features.FlipPanel;
                        break;
                }
            }
            else
            {
                // Photos: bitmapped is MAX without RedEye; gray and colour share one set built
                // from Reserved with sharpening, adjustments, brightness, contrast, light, crop,
                // flip, effects and noise.
                switch (Image.ColorType)
                {
                    case ColorType.BitMapped:
                        layout = Features.MAX;
                        layout &= ~Features.RedEye;
                        break;
                    case ColorType.Gray:
                    case ColorType.Color:
                        layout = Features.Reserved;
                        layout |= Features.SharpeningPanel;
                        layout |= Features.AdjustmentsPanel;
                        layout |= Features.BrightnessTrackbar;
                        layout |= Features.ContrastTrackbar;
                        layout |= Features.LightGroup;
                        layout |= Features.CropPanel;
                        layout |= Features.FlipPanel;
                        layout |= Features.EffectsPanel;
                        layout |= Features.NoisePanel;
                        break;
                }
            }

            OperationViewModel.EnabledFeature = layout;
        }

        /// <summary>
        /// resetLayout goes to the preview model: true when the image changes, false after a
        /// rotation, and the ImageEdited value after an edit.
        /// </summary>
        private void RefreshPreviewImage(bool resetLayout)
        {
            Cursor.Current = Cursors.WaitCursor;

            // An Image without a Bitmap is reported and removed from the tray, no preview is set,
            // and the cursor is restored on this path too.
            if (Image != null && Image.Bitmap == null)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                errorHandler.HandleError(this, ErrorCode.LoadPictureGenericFailed, Resources.ErrorMsgLoadPictureGenericFailed);

                IMediaElementTray mediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
                mediaElementTray.Remove(Image);

                Cursor.Current = Cursors.Default;
            }
            else
            {
                // Outside the AddText panel the preview clones the edited bitmap for an edited
                // image, else the original, and an edited image gets a new 128×128 thumbnail; with
                // AddText expanded the preview clones Image.Bitmap and an edited image's thumbnail
                // comes from the edited bitmap.
                if (OperationViewModel.ExpandedPanels != ExpandedPanel.AddText)
                {
                    SetBoundsForRender();

                    if (Image != null)
                    {
                        // The old preview copy is disposed before being replaced; since previews
                        // are clones, this never disposes the Image's own bitmaps.
                        DisposePreviewImage();

                        // assign correct preview bitmap based on whether image IsEdited or not
                        if (Image.IsEdited)
                        {
                            m_PreviewBitmap = Image.GetEditedBitmap().Clone() as Bitmap;
                        }
                        else
                        {
                            m_PreviewBitmap = Image.Bitmap.Clone() as Bitmap;
                        }

                        if (m_PreviewBitmap != null && Image.IsEdited)
                        {
                            double correction = 0;
                            Image.Thumbnail = Core.Media.Image.CreateThumbnail(new Size(128, 128), out correction, m_PreviewBitmap);
                        }

                    }

                    RecoverBoundsForRender();
                }
                else
                {
                    if (Image != null)
                    {
                        DisposePreviewImage();

                        // assign correct preview bitmap based on whether image IsEdited or not
                        if (Image.IsEdited)
                        {
                            m_PreviewBitmap = Image.Bitmap.Clone() as Bitmap;
                            double correction = 0;
                            Image.Thumbnail = Core.Media.Image.CreateThumbnail(new Size(128, 128), out correction, Image.GetEditedBitmap());
                        }
                        else
                        {
                            m_PreviewBitmap = Image.Bitmap.Clone() as Bitmap;
                            Image.Bitmap = null;
                        }
                    }
                }

                PreviewViewModel.SetBitmap(m_PreviewBitmap, resetLayout);

                Cursor.Current = Cursors.Default;

                GC.Collect();
            }
        }
        /// <summary>
        /// Rotate the image and textboxes on the Image
        /// </summary>
        /// <param name="angle"></param>
        private void RotateTextBoxes(int angle)
        {
            // Text box focus is cleared first. The first child, if a TextBoxInfo, serves as a
            // template: its cloned bounds become an origin-based rectangle over the whole image
            // with physical width and height swapped, with RotateAngle set to the negated angle,
            // and every TextBoxInfo child is recomputed against it.
            OperationViewModel.IsTextBoxFocused = false;

            if (Image.Children.Count > 0)
            {
                // With no children, or a first child that is not a TextBoxInfo, no bounds change,
                // but the event and refresh still run.
                if (Image.Children[0] as TextBoxInfo != null)
                {
                    Bounds fakeBounds = (Image.Children[0] as TextBoxInfo).TextBounds.Clone();

                    fakeBounds.Location = new PointF(0, 0);
                    fakeBounds.CurrentBounds = new RectangleF(new PointF(), new SizeF(Image.PhysicalDimension.Height, Image.PhysicalDimension.Width));
                    fakeBounds.ActualMaxBounds = fakeBounds.CurrentBounds;
                    fakeBounds.MaxBounds = fakeBounds.ActualMaxBounds;
                    fakeBounds.RotateAngle = -angle;

                    //  Update all the other TextBoxes
                    foreach (MediaElement ele in Image.Children)
                    {
                        if (ele is TextBoxInfo)
                        {
                            OperationViewModel.GetNewBoundsForTextBox(fakeBounds, (ele as TextBoxInfo).TextBounds, angle);
                        }
                    }
                }
            }

            FireImageRotatedEvent();

            // false keeps the preview's current layout instead of resetting it.
            RefreshPreviewImage(false);
        }

        /// <summary>
        /// Preview ViewModel property changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void m_PreviewViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ZoomRatio matters; it is re-raised as PreviewZoomRatio so percent bindings
            // update, then the zoom limits are re-evaluated.
            if (e.PropertyName != "ZoomRatio")
            {
                return;
            }

            RaisePropertyChanged("PreviewZoomRatio");
            RefreshCanZoomProperties();
        }

        /// <summary>
        /// Called when edit operation finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void m_OperationViewModel_ImageEdited(object sender, ImageEditedEventArgs args)
        {
            RefreshPreviewImage(args.ResetLayout);
        }

        private void FireImageRotatedEvent()
        {
            // Copied to a local so the delegate checked for null is the one invoked.
            EventHandler<EventArgs> handler = ImageRotated;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region Command hooks

        private bool CanExecuteRotateLeft(object param)
        {
            return !IsCropEnable;
        }

        /// <summary>
        /// Execute rotate left
        /// </summary>
        /// <param name="param"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "param")]
        private void ExecuteRotateLeft(object param)
        {
            // The -90 filter is applied to the edit document and face data is cleared;
            // OnImageChanged then rebuilds state for the rotated image, and the text boxes follow
            // with the same angle.
            m_OperationViewModel.EditDocument.Apply(new RotationFilter(-90));
            m_OperationViewModel.EditData.ClearFaceData();
            OnImageChanged();

            RotateTextBoxes(-90);
        }

        private bool CanExecuteRotateRight(object param)
        {
            return !IsCropEnable;
        }

        /// <summary>
        /// Execute rotate right
        /// </summary>
        /// <param name="param"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "param")]
        private void ExecuteRotateRight(object param)
        {
            // Same sequence as rotate left, with +90.
            m_OperationViewModel.EditDocument.Apply(new RotationFilter(+90));
            m_OperationViewModel.EditData.ClearFaceData();
            OnImageChanged();

            RotateTextBoxes(+90);
        }

        private bool CanExecuteZoomIn(object param)
        {
            return CanZoomIn && !IsCropEnable;
        }

        /// <summary>
        /// Execute ZoomIn with Step50 
        /// </summary>
        /// <param name="param"></param>
        private void ExecuteZoomIn(object param)
        {
            // Steps up by 50 percentage points, capped at the maximum: 280 becomes min(300, 330) =
            // 300.
            PreviewZoomRatio = Math.Min(MaxZoomRatio, PreviewZoomRatio + 50);
        }

        private bool CanExecuteZoomOut(object param)
        {
            return CanZoomOut && !IsCropEnable;
        }

        /// <summary>
        /// Execute ZoomOut with Step50
        /// </summary>
        /// <param name="param"></param>
        private void ExecuteZoomOut(object param)
        {
            // Steps down by 50, floored at the minimum: 120 becomes max(100, 70) = 100.
            PreviewZoomRatio = Math.Max(MinZoomRatio, PreviewZoomRatio - 50);
        }

        #endregion

        #region Preview & Overview

        /// <summary>
        /// Preview copy owned by this model; replaced in RefreshPreviewImage and SetPreviewImage,
        /// released in DisposePreviewImage.
        /// </summary>
        private Bitmap m_PreviewBitmap;
        /// <summary>
        /// The image shown before the latest OnImageChanged; used to hand text boxes back and to
        /// release its bitmap when images switch.
        /// </summary>
        private Inkjet.Core.Media.Image m_TempImage;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public void SetPreviewImage()
        {
            // A cached preview is reused; a clone is made only when none exists and an Image is
            // set, and the layout is always reset.
            if (m_PreviewBitmap == null && Image != null)
            {
                // assign correct preview bitmap based on whether image IsEdited or not
                if (Image.IsEdited)
                {
                    m_PreviewBitmap = Image.GetEditedBitmap().Clone() as Bitmap;
                }
                else
                {
                    m_PreviewBitmap = Image.Bitmap.Clone() as Bitmap;
                }
            }

            PreviewViewModel.SetBitmap(m_PreviewBitmap, true);
        }

        public void DisposePreviewImage()
        {
            if (m_PreviewBitmap != null)
            {
                m_PreviewBitmap.Dispose();
                m_PreviewBitmap = null;

                // Collect, wait for finalizers, collect again, so objects released by finalizers
                // in the first pass are reclaimed in the second.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
        #endregion

        private void SetBoundsForRender()
        {
        }

        private void RecoverBoundsForRender()
        {
        }
    }
}
