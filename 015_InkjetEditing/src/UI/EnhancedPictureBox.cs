/*
 * Shows an image scaled to fit the control, then enlarged by a user zoom ratio from 1 to
 * MaxZoomRatio, and lets the user pan it with a left-button drag or with two scroll bars. A crop
 * panel and a text panel sit on top as child controls. GetImageDisplaySize computes the fit scale,
 * and UpdateImageDisplaySize turns it into a zoomed size and a centred, unpanned rectangle.
 * SetCenterOffset clamps the pan offset that OnPaint and ImageLeftTop add to that rectangle, and
 * UpdateControls passes the combined scale and the image position to both panels. Scroll values
 * and the pan offset are kept as inverses of each other, and two suspend flags stop the resulting
 * updates from feeding back into each other or repainting midway.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Editing.UI
{
    public class EnhancedPictureBox : Control
    {
        /// <summary>
        /// Upper bound for ZoomRatio; the ZoomRatio setter silently ignores values above this or
        /// below 1.
        /// </summary>
        private const int MaxZoomRatio = 5;

        /// <summary>
        /// Covers the whole control and is visible only while EnableCrop is true. Its coordinates
        /// are display pixels, so CropOriginalPosition converts through m_PictureZoomRatio in both
        /// directions.
        /// </summary>
        private readonly CropPanel m_CropPanel = new CropPanel();

        /// <summary>
        /// Layered over the image with the crop panel. It stays visible by default, and EnableText
        /// only switches its input on and off.
        /// </summary>
        private readonly TextPanel m_TextPanel = new TextPanel();

        private readonly CommonControls.Scroll.HScrollBar m_HScrollBar = new CommonControls.Scroll.HScrollBar();
        private readonly CommonControls.Scroll.VScrollBar m_VScrollBar = new CommonControls.Scroll.VScrollBar();

        private bool m_EnableCrop;
        private bool m_EnableText;
        /// <summary>
        /// Only referenced, not owned: Dispose does not dispose it.
        /// </summary>
        private System.Drawing.Image m_Image;
        /// <summary>
        /// Image size fitted inside the control at zoom 1, keeping its aspect ratio.
        /// </summary>
        private Size m_UnZoomedDisplaySize;
        /// <summary>
        /// m_UnZoomedDisplaySize times ZoomRatio, rounded; this is the size OnPaint draws at and
        /// the scroll bars' Maximum.
        /// </summary>
        private Size m_ZoomedDisplaySize;
        /// <summary>
        /// Where the zoomed image would sit if centred on the control with no pan; ImageLeftTop and
        /// SetCenterOffset add m_PictureCenterOffset to it.
        /// </summary>
        private Rectangle m_ImageDisplayRectangleBeforeMove;
        /// <summary>
        /// Kept in unzoomed units and pushed to the crop panel only by UpdateMinimumCropSize.
        /// </summary>
        private SizeF m_MinimumCropSize;
        /// <summary>
        /// Last mouse position seen during a drag; it is updated on every move, so each move pans
        /// only by the latest delta.
        /// </summary>
        private Point m_OriginalMouseLocation;
        /// <summary>
        /// Scale from image pixels to displayed pixels at zoom 1, per axis. Width and height can
        /// differ slightly because the display size is rounded.
        /// </summary>
        private SizeF m_PictureZoomRatio = new SizeF(1.0f, 1.0f);
        /// <summary>
        /// Pan of the image centre away from the control centre. It is forced to empty at zoom 1 or
        /// with no image, and otherwise clamped by SetCenterOffset.
        /// </summary>
        private Size m_PictureCenterOffset;
        /// <summary>
        /// Zoom before the last change; UpdateZoom divides by it to rescale the pan offset.
        /// </summary>
        private float m_PreviousZoomRatio = 1;
        /// <summary>
        /// While true, RefreshUi and OnPaint return at once, so multi-step updates don't repaint
        /// half-finished state.
        /// </summary>
        private bool m_SuspendUiRefresh;
        /// <summary>
        /// While true, the scroll bar ValueChanged handlers do nothing, so setting scroll values
        /// from code doesn't recompute the pan offset.
        /// </summary>
        private bool m_SuspendScrollBarEvents;
        private float m_ZoomRatio = 1;

        /// <summary>
        /// Order matters here: InitializeComponent sets the default Size before InitializeCropPanel
        /// copies it to both panels. The scroll bars are added last, which puts them below the
        /// panels in z-order until UpdateControls brings them to the front.
        /// </summary>
        public EnhancedPictureBox()
        {
            InitializeComponent();
            SetControlStyles();
            InitializeCropPanel();

            m_TextPanel.AutoScroll = true;
            InitializeScrollBars();
            
            DoubleBuffered = true;
        }

        #region Overriden Properties

        /// <summary>
        /// Re-exposed only to make AutoSize visible in the designer; it adds no behaviour of its
        /// own.
        /// </summary>
        [Browsable(true)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        #endregion Overriden Properties

        #region Public Crop Properties

        /// <summary>
        /// Assigning the current value does nothing. A change raises EnableCropChanged before
        /// RefreshUi runs UpdateCrop, so handlers run while the crop panel still has its old
        /// visibility.
        /// </summary>
        [Description("Represents whether to show the crop panel.")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool EnableCrop
        {
            get
            {
                return m_EnableCrop;
            }
            set
            {
                if (m_EnableCrop == value)
                {
                    return;
                }
                m_EnableCrop = value;
                FireEnableCropChangedEvent();
                RefreshUi();
            }
        }

        #endregion Public Crop Properties

        #region Public Text Properties

        /// <summary>
        /// Enables or disables the text panel's input; the panel's visibility is controlled
        /// separately by ShowTextPanel.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Represents whether to edit the text boxes.")]
        public bool EnableText
        {
            get
            {
                return m_EnableText;
            }
            set
            {
                if (m_EnableText == value)
                {
                    return;
                }
                m_EnableText = value;
                m_TextPanel.Enabled = m_EnableText;
                RefreshUi();
            }
        }

        /// <summary>
        /// Passes straight through to the text panel's visibility without calling RefreshUi.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Represents whether to show the text panel.")]
        public bool ShowTextPanel
        {
            get
            {
                return m_TextPanel.Visible;
            }
            set
            {   
                m_TextPanel.Visible = value;
            }
        }
 
        #endregion Public Text Properties

        /// <summary>
        /// The setter ignores values outside 1 to MaxZoomRatio. Because &amp;&amp; binds tighter
        /// than ||, it also ignores every change while crop is enabled and the current zoom is 1.
        /// An accepted value gives both panels the combined scale, e.g. fit 0.5 times zoom 2 = 1.0.
        /// It then recomputes sizes, rescales the pan offset, syncs crop visibility and repaints,
        /// and only then raises ZoomRatioChanged.
        /// </summary>
        [Description("Represents the zoom ratio of the image.")]
        [DefaultValue(1)]
        [Category("Behavior")]
        public float ZoomRatio
        {
            get
            {
                return m_ZoomRatio;
            }
            set
            {
                if (m_EnableCrop && m_ZoomRatio == 1 ||
                    value < 1 ||
                    value > MaxZoomRatio)
                {
                    return;
                }

                if (m_ZoomRatio == value)
                {
                    return;
                }
                
                // UpdateZoom needs the old ratio to scale the existing pan offset proportionally.
                m_PreviousZoomRatio = m_ZoomRatio;
                m_ZoomRatio = value;

                m_CropPanel.ZoomRatio = m_PictureZoomRatio.Width*m_ZoomRatio;
                m_TextPanel.ZoomRatio = m_PictureZoomRatio.Width*m_ZoomRatio;
                UpdateImageDisplaySize();
                UpdateZoom();
                UpdateCrop();
                RefreshUi();

                FireZoomRatioChangedEvent();
            }
        }

        /// <summary>
        /// Setting the image recomputes the fit and gives the text panel the zoom-1 scale. Scroll
        /// bars are then rebuilt with their events suspended, and the existing offset is re-clamped
        /// against the new image. With null, UpdateImageDisplaySize returns early, the scroll bars
        /// hide and SetCenterOffset resets the offset to empty.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("Represents the image displayed in the picture box.")]
        public System.Drawing.Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
                UpdateImageDisplaySize();
                
                if (m_TextPanel != null)
                {
                    m_TextPanel.InitialZoomRatio = m_PictureZoomRatio.Width;
                }

                // Scroll values change below; without this flag their handlers would overwrite the
                // offset being clamped.
                m_SuspendScrollBarEvents = true;
                UpdateScrollBarProperties();
                SetCenterOffset(m_PictureCenterOffset);
                UpdateScrollValue();
                m_SuspendScrollBarEvents = false;
                RefreshUi();
            }
        }

        #region Crop Members

        /// <summary>
        /// Converts between image pixels and crop-panel display pixels using only the fit scale,
        /// e.g. fit 0.5 and panel position (100,40) give (200,80). When crop is disabled the getter
        /// returns (0,0) and the setter is ignored.
        /// </summary>
        [Browsable(false)]
        public PointF CropOriginalPosition
        {
            get
            {
                if (m_EnableCrop)
                {
                    PointF currentOriginalPosition = m_CropPanel.OriginalPosition;
                    return new PointF(currentOriginalPosition.X / m_PictureZoomRatio.Width,
                                      currentOriginalPosition.Y / m_PictureZoomRatio.Height);
                }
                return Point.Empty;
            }
            set
            {
                if (!m_EnableCrop)
                {
                    return;
                }

                m_CropPanel.OriginalPosition = new PointF(value.X*m_PictureZoomRatio.Width,
                                                          value.Y*m_PictureZoomRatio.Height);
                RefreshUi();
            }
        }

        /// <summary>
        /// Passed through unchanged; reads 0 and ignores writes while crop is disabled.
        /// </summary>
        [Browsable(false)]
        public float CropRotateAngle
        {
            get
            {
                if (!m_EnableCrop)
                {
                    return 0.0f;
                }
                return m_CropPanel.RotateAngle;
            }
            set
            {
                if (!m_EnableCrop)
                {
                    return;
                }
                
                m_CropPanel.RotateAngle = value;
                RefreshUi();
            }
        }

        /// <summary>
        /// Passed to and from the crop panel unchanged; reads SizeF.Empty and ignores writes while
        /// crop is disabled.
        /// </summary>
        [Browsable(false)]
        public SizeF CropSize
        {
            get
            {
                if (m_EnableCrop)
                {
                    return m_CropPanel.CropSize;
                }
                return SizeF.Empty;
            }
            set
            {
                if (!m_EnableCrop)
                {
                    return;
                }
                
                m_CropPanel.CropSize = value;
                RefreshUi();
            }
        }

        #endregion

        #region Text Member

        /// <summary>
        /// True only when the text panel has a current container and that container's Focus flag is
        /// set.
        /// </summary>
        [Browsable(true)]
        public bool TextContainerFocusing
        {
            get
            {
                return m_TextPanel.CurrentTextBoxContainer != null &&
                       m_TextPanel.CurrentTextBoxContainer.Focus;
            }
        }

        #endregion

        #region Crop Panel Help Properties

        /// <summary>
        /// Forwards to the crop panel, writing only when the value actually changes.
        /// </summary>
        public bool LockAspectRatio
        {
            get
            {
                return m_CropPanel.LockAspectRatio;
            }
            set
            {
                if (m_CropPanel.LockAspectRatio != value)
                {
                    m_CropPanel.LockAspectRatio = value;
                }
            }
        }

        [Browsable(false)]
        public float CurrentAspectRatioWidth
        {
            get
            {
                return m_CropPanel.CurrentAspectRatioWidth;
            }
        }

        [Browsable(false)]
        public float CurrentAspectRatioHeight
        {
            get
            {
                return m_CropPanel.CurrentAspectRatioHeight;
            }
        }

        /// <summary>
        /// Setting this does not reach the crop panel immediately. It is applied the next time
        /// UpdateImageDisplaySize runs at zoom 1.
        /// </summary>
        public SizeF MinimumCropSize
        {
            get
            {
                return m_MinimumCropSize;
            }
            set
            {
                m_MinimumCropSize = value;
            }
        }

        #endregion

        /// <summary>
        /// Only code in the same assembly can set it, and the crop panel is written only when the
        /// value differs.
        /// </summary>
        [Browsable(false)]
        public Bounds CropBounds
        {
            get
            {
                return m_CropPanel.CropBounds;
            }
            internal set
            {
                if (m_CropPanel != null && m_CropPanel.CropBounds != value)
                {
                    m_CropPanel.CropBounds = value;
                }
            }
        }

        /// <summary>
        /// Each text property below forwards to the text panel and skips the write when the value
        /// is unchanged. The getters fall back to a default only when the panel is null.
        /// </summary>
        [Browsable(false)]
        public Font CurrentTextFont
        {
            get
            {
                if (m_TextPanel == null)
                {
                    return null;
                }
                return m_TextPanel.CurrentTextFont;
            }
            set
            {
                if (m_TextPanel != null)
                {
                    if (m_TextPanel.CurrentTextFont == value)
                    {
                        return;
                    }

                    m_TextPanel.CurrentTextFont = value;
                }
            }
        }

        /// <summary>
        /// Falls back to Near when there is no text panel.
        /// </summary>
        [Browsable(false)]
        public StringAlignment CurrentTextAligment
        {
            get
            {
                if (m_TextPanel == null)
                {
                    return StringAlignment.Near;
                }
                return m_TextPanel.CurrentTextAligment;
            }
            set
            {
                if (m_TextPanel != null)
                {
                    if (m_TextPanel.CurrentTextAligment == value)
                    {
                        return;
                    }

                    m_TextPanel.CurrentTextAligment = value;
                }
            }
        }

        /// <summary>
        /// Falls back to TextBoxInfo.DEFAULT_COLOR when there is no text panel.
        /// </summary>
        [Browsable(false)]
        public Color CurrentTextColor
        {
            get
            {
                if (m_TextPanel == null)
                {
                    return TextBoxInfo.DEFAULT_COLOR;
                }
                return m_TextPanel.CurrentTextColor;
            }
            set
            {
                if (m_TextPanel != null)
                {
                    if (m_TextPanel.CurrentTextColor == value)
                    {
                        return;
                    }

                    m_TextPanel.CurrentTextColor = value;
                }
            }
        }

        /// <summary>
        /// Uses the full control size, including any scroll bars, with integer division; e.g.
        /// 347x306 gives (173,153).
        /// </summary>
        private Point PictureBoxCenter
        {
            get
            {
                return new Point(Width/2, Height/2);
            }
        }

        /// <summary>
        /// Hides the inherited member inside this class. It is the control area minus any visible
        /// scroll bar, and is used for clipping in OnPaint and for the pan limits in
        /// SetCenterOffset.
        /// </summary>
        private Rectangle ClientRectangle
        {
            get
            {
                Rectangle rect = new Rectangle(Point.Empty, Size);
                if (m_HScrollBar.Visible)
                {
                    rect.Height -= m_HScrollBar.Height;
                }
                if (m_VScrollBar.Visible)
                {
                    rect.Width -= m_VScrollBar.Width;
                }
                return rect;
            }
        }

        /// <summary>
        /// Top-left corner of the drawn image in control coordinates: the centred rectangle moved
        /// by the current pan offset.
        /// </summary>
        private Point ImageLeftTop
        {
            get
            {
                Point point = new Point(m_ImageDisplayRectangleBeforeMove.X + m_PictureCenterOffset.Width,
                                        m_ImageDisplayRectangleBeforeMove.Y + m_PictureCenterOffset.Height);

                return point;
            }
        }

        #region Event

        /// <summary>
        /// Private backing delegates for the public events below, which add and remove through
        /// custom accessors.
        /// </summary>
        private event EventHandler m_EnableCropChanged;

        private event EventHandler m_CropSizeChanged;

        private event EventHandler m_CropOriginalPositionChanged;

        private event EventHandler m_CropRotateAngleChanged;

        private event EventHandler m_ZoomRatioChanged;

        public event EventHandler EnableCropChanged
        {
            add
            {
                m_EnableCropChanged += value;
            }
            remove
            {
                m_EnableCropChanged -= value;
            }
        }

        public event EventHandler CropSizeChanged
        {
            add
            {
                m_CropSizeChanged += value;
            }
            remove
            {
                m_CropSizeChanged -= value;
            }
        }

        public event EventHandler CropRotateAngleChanged
        {
            add
            {
                m_CropRotateAngleChanged += value;
            }
            remove
            {
                m_CropRotateAngleChanged -= value;
            }
        }

        public event EventHandler CropOriginalPositionChanged
        {
            add
            {
                m_CropOriginalPositionChanged += value;
            }
            remove
            {
                m_CropOriginalPositionChanged -= value;
            }
        }

        public event EventHandler ZoomRatioChanged
        {
            add
            {
                m_ZoomRatioChanged += value;
            }
            remove
            {
                m_ZoomRatioChanged -= value;
            }
        }

        /// <summary>
        /// Subscribers are attached directly to the crop panel's event, so it is the crop panel
        /// that raises it.
        /// </summary>
        public event EventHandler NewCropBoundsStartCreating
        {
            add
            {
                m_CropPanel.NewBoundsStartCreating += value;
            }
            remove
            {
                m_CropPanel.NewBoundsStartCreating -= value;
            }
        }

        /// <summary>
        /// Forwarded to the text panel in the same way; this control never raises it itself.
        /// </summary>
        public event EventHandler TextBoxFocusing
        {
            add
            {
                m_TextPanel.ContainerFocusing += value;
            }
            remove
            {
                m_TextPanel.ContainerFocusing -= value;
            }
        }

        public event EventHandler CurrentTextBoxTextChanged
        {
            add
            {
                m_TextPanel.CurrentTextBoxTextChanged += value;
            }
            remove
            {
                m_TextPanel.CurrentTextBoxTextChanged -= value;
            }
        }

        #endregion Event

        #region Overriden Event

        /// <summary>
        /// Hides Control.MouseDown when accessed through this type. A handler is attached to both
        /// this control and the crop panel, so presses over the crop panel still reach it, with
        /// locations relative to whichever control raised the event. A subscription made through a
        /// Control reference reaches the base event only.
        /// </summary>
        public new event MouseEventHandler MouseDown
        {
            add
            {
                base.MouseDown += value;
                m_CropPanel.MouseDown += value;
            }
            remove
            {
                base.MouseDown -= value;
                m_CropPanel.MouseDown -= value;
            }
        }

        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
                m_CropPanel.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                m_CropPanel.MouseClick -= value;
            }
        }

        public new event MouseEventHandler MouseMove
        {
            add
            {
                base.MouseMove += value;
                m_CropPanel.MouseMove += value;
            }
            remove
            {
                base.MouseMove -= value;
                m_CropPanel.MouseMove -= value;
            }
        }

        public new event MouseEventHandler MouseUp
        {
            add
            {
                base.MouseUp += value;
                m_CropPanel.MouseUp += value;
            }
            remove
            {
                base.MouseUp -= value;
                m_CropPanel.MouseUp -= value;
            }
        }

        #endregion

        #region Initialize ScrollBars

        /// <summary>
        /// Adding the crop panel before the text panel puts it above the text panel in z-order.
        /// Both fill the control and stretch with it through their anchors.
        /// </summary>
        private void InitializeCropPanel()
        {
            Controls.Add(m_CropPanel);
            Controls.Add(m_TextPanel);
            
            m_CropPanel.Size = Size;
            m_CropPanel.Location = Point.Empty;
            m_CropPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_CropPanel.Visible = m_EnableCrop;
            
            // Each crop panel change is re-raised as this control's own event, with this control
            // as the sender.
            m_CropPanel.CropSizeChanged += delegate
                                            {
                                                FireCropSizeChangedEvent();
                                            };
            m_CropPanel.OriginalPositionChanged += delegate
                                                    {
                                                        FireCropOriginalPositionChangedEvent();
                                                    };
            m_CropPanel.RotateAngleChanged += delegate
                                               {
                                                   FireCropRotateAngleChangedEvent();
                                               };
            
            // Init TextPanel
            m_TextPanel.Size = Size;
            m_TextPanel.Location = Point.Empty;
            m_TextPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The text panel is always shown at start; only its input depends on EnableText.
            m_TextPanel.Visible = true;
            m_TextPanel.Enabled = m_EnableText;
        }

        /// <summary>
        /// The UpdateScrollBarProperties call here hides both bars, because no image is set during
        /// construction.
        /// </summary>
        private void InitializeScrollBars()
        {
            Controls.Add(m_HScrollBar);
            Controls.Add(m_VScrollBar);

            m_HScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_VScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            // Setup the event handlers for the Value Changed event.
            m_HScrollBar.ValueChanged += m_HScrollBar_ValueChanged;
            m_VScrollBar.ValueChanged += m_VScrollBar_ValueChanged;
            UpdateScrollBarProperties();
        }

        /// <summary>
        /// ResizeRedraw is needed because the image is centred, so a resize moves every drawn
        /// pixel, not only the newly exposed area.
        /// </summary>
        private void SetControlStyles()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Inverse of UpdateScrollValue: offset = zoomed/2 - Height/2 - value. E.g. zoomed height
        /// 1200, Height 300, value 0 gives offset 450, which puts the image top at 150 - 600 + 450
        /// = 0. SetCenterOffset then clamps the result.
        /// </summary>
        private void m_VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_SuspendScrollBarEvents)
            {
                return;
            }
            Size offset = m_PictureCenterOffset;
            offset.Height = m_ZoomedDisplaySize.Height/2 - Height/2 - m_VScrollBar.Value;
            SetCenterOffset(offset);
            RefreshUi();
        }

        /// <summary>
        /// Same inverse as the vertical handler, applied to widths.
        /// </summary>
        private void m_HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_SuspendScrollBarEvents)
            {
                return;
            }
            Size offset = m_PictureCenterOffset;
            offset.Width = m_ZoomedDisplaySize.Width/2 - Width/2 - m_HScrollBar.Value;
            SetCenterOffset(offset);
            RefreshUi();
        }

        #endregion

        #region Get Coordinates Between PictureBox and Image
        
        /// <summary>
        /// Subtracts the image's top-left corner and divides by the fit scale times the zoom. E.g.
        /// top-left (-100,20), fit 0.5, zoom 2: (300,120) maps to (400,100). Points outside the
        /// image are not clamped and give negative or out-of-range values.
        /// </summary>
        public PointF GetImagePoint(Point pictureBoxPoint)
        {
            Point imageLeftTop = ImageLeftTop;
            
            return new PointF((pictureBoxPoint.X - imageLeftTop.X)/ (m_PictureZoomRatio.Width * m_ZoomRatio),
                                 (pictureBoxPoint.Y - imageLeftTop.Y)/ (m_PictureZoomRatio.Height * m_ZoomRatio));
        }

        /// <summary>
        /// Exact inverse of GetImagePoint: scale the image point up, then add the top-left corner.
        /// </summary>
        public PointF GetPictureboxPoint(PointF imagePoint)
        {
            Point imageLeftTop = ImageLeftTop;
            return new PointF(imagePoint.X * m_PictureZoomRatio.Width * m_ZoomRatio + imageLeftTop.X,
                                 imagePoint.Y * m_PictureZoomRatio.Height * m_ZoomRatio + imageLeftTop.Y);
        }

        #endregion

        #region Public Crop Methods

        /// <summary>
        /// Both panels get the current image position and size before the crop panel applies the
        /// ratio. Image must be set, because Image.Size is read here.
        /// </summary>
        public void SetAspectRatio(float width, float height)
        {
            m_CropPanel.ImageLeftTop = ImageLeftTop;
            m_CropPanel.PictureSize = Image.Size;

            m_TextPanel.ImageLeftTop = ImageLeftTop;
            m_TextPanel.PictureSize = Image.Size;
            
            m_CropPanel.SetAspectRatio(width, height);
        }

        #endregion

        /// <summary>
        /// Repaints only the region covered by the text panel's bounds after they are zoomed by the
        /// panel's current ratio, not the whole control.
        /// </summary>
        public void RefreshBounds()
        {
            if (m_TextPanel != null)
            {
                Region region = new Region(m_TextPanel.ZoomBounds(m_TextPanel.ZoomRatio, m_TextPanel.CropBounds).CurrentBounds);
                Invalidate(region);
            }
        }

        /// <summary>
        /// Only containers whose text is non-null and non-empty are returned, so blank text boxes
        /// are dropped; the list is empty when none qualify.
        /// </summary>
        public List<MediaElement> GetTextBoxList()
        {
            List<MediaElement> textBoxList = new List<MediaElement>();
            
            if (m_TextPanel != null)
            {
                foreach (TextBoxContainer textBoxContainer in m_TextPanel.TextBoxContainerList)
                {
                    if (textBoxContainer.TextBoxInfo.TextContent != null &&
                        textBoxContainer.TextBoxInfo.TextContent.Length>0)
                    {
                        textBoxList.Add(textBoxContainer.TextBoxInfo);
                    }
                }
            }

            return textBoxList;
        }

        /// <summary>
        /// Returns whatever result the text panel reports for the assignment.
        /// </summary>
        public bool SetTextBoxList(IList<MediaElement> textBoxList)
        {
           return m_TextPanel.SetTextBoxList(textBoxList);
        }

        #region Overriden Members

        /// <summary>
        /// base.OnMouseMove runs first, so MouseMove subscribers see the event before the pan. Only
        /// left-button drags pan. E.g. last (100,100), now (110,95) and offset (0,0) give a
        /// requested offset of (10,-5) before clamping.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((e.Button & MouseButtons.Left) == 0)
            {
                return;
            }

            Point currentMouseLocation = e.Location;
            Size mouseOffset = new Size(currentMouseLocation.X - m_OriginalMouseLocation.X,
                currentMouseLocation.Y - m_OriginalMouseLocation.Y);
            Size centerOffset = new Size(m_PictureCenterOffset.Width + mouseOffset.Width,
                                         m_PictureCenterOffset.Height + mouseOffset.Height);
            
            m_OriginalMouseLocation = currentMouseLocation;
            
            // If the offset is changed, it is impossible for ScrollBars to need to reposition
            SetCenterOffset(centerOffset);

            // Keeps the scroll bar update from repainting before the single RefreshUi below;
            // UpdateScrollValue suspends the scroll events itself.
            m_SuspendUiRefresh = true;
            UpdateScrollValue();
            m_SuspendUiRefresh = false;

            RefreshUi();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Starting point for the drag deltas computed in OnMouseMove.
            m_OriginalMouseLocation = e.Location;
        }
        
        /// <summary>
        /// Returning inside the try block skips base.OnPaint, so Paint subscribers are not raised
        /// while refresh is suspended or no image is set.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_SuspendUiRefresh)
            {
                return;
            }
            try
            {
                // Draw the image before crop panel
                if (Image == null)
                {
                    return;
                }

                Graphics graphics = e.Graphics;

                // Should not draw on the ScrollBars
                graphics.SetClip(ClientRectangle);

                Point pictureCenter = PictureBoxCenter;
                pictureCenter.Offset(m_PictureCenterOffset.Width,
                                     m_PictureCenterOffset.Height);

                // Moves the origin to the panned image centre, so the image can be drawn centred
                // at negative half-size coordinates.
                graphics.TranslateTransform(pictureCenter.X,
                                            pictureCenter.Y);

                graphics.DrawImage(Image,
                                   -m_ZoomedDisplaySize.Width/2,
                                   -m_ZoomedDisplaySize.Height/2,
                                   m_ZoomedDisplaySize.Width, m_ZoomedDisplaySize.Height);

                graphics.ResetTransform();
            }
            catch (Exception ex)
            {
                // Drawing errors are logged as critical and do not propagate; base.OnPaint still
                // runs afterwards.
                LoggerManager.Write(ex, Severity.Critical, this);
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Recomputes the fit for the new size before the scroll bars, because their visibility and
        /// Maximum depend on the zoomed size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateImageDisplaySize();
            UpdateScrollBarProperties();
        }
        
        #endregion Overriden Members

        #region Update UI

        /// <summary>
        /// Marshals to the UI thread with a blocking Invoke. It recomputes sizes and crop
        /// visibility, lays out and invalidates, then Update paints synchronously before returning.
        /// </summary>
        private void RefreshUi()
        {
            if (m_SuspendUiRefresh)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUi));
                return;
            }

            UpdateImageDisplaySize();
            
            UpdateCrop();
            PerformLayout();
            Invalidate();
            Update();
        }

        /// <summary>
        /// Gives both panels the combined scale and the image position. Image.Size is read here,
        /// which is safe only because the sole caller has already returned on a null Image. The
        /// scroll bars are brought forward because both panels fill the control above them.
        /// </summary>
        private void UpdateControls()
        {
            m_CropPanel.ZoomRatio = m_PictureZoomRatio.Width * ZoomRatio;
            m_TextPanel.ZoomRatio = m_PictureZoomRatio.Width * ZoomRatio;

            m_CropPanel.ImageLeftTop = ImageLeftTop;
            m_CropPanel.PictureSize = Image.Size;

            m_TextPanel.ImageLeftTop = ImageLeftTop;
            m_TextPanel.PictureSize = Image.Size;

            m_HScrollBar.BringToFront();
            m_VScrollBar.BringToFront();
        }

        /// <summary>
        /// Its only caller runs at zoom 1, so there the product equals the stored minimum.
        /// </summary>
        private void UpdateMinimumCropSize()
        {
            SizeF minimumCropSize = new SizeF(m_MinimumCropSize.Width * m_ZoomRatio,
                                              m_MinimumCropSize.Height * m_ZoomRatio);
            m_CropPanel.MinimumCropSize = minimumCropSize;
        }

        /// <summary>
        /// Scales the pan offset by new/old zoom so the same part of the image stays in view. E.g.
        /// offset (40,-20) going from zoom 2 to 4 becomes (80,-40), then is clamped. UI refresh and
        /// scroll events stay suspended while the scroll bars are rebuilt.
        /// </summary>
        private void UpdateZoom()
        {
            if (m_PreviousZoomRatio == m_ZoomRatio)
            {
                return;
            }

            m_SuspendUiRefresh = true;
            Size newCenterOffset = new Size();
            newCenterOffset.Width =
                (int)Math.Round(m_PictureCenterOffset.Width * m_ZoomRatio / m_PreviousZoomRatio);
            newCenterOffset.Height =
                (int)Math.Round(m_PictureCenterOffset.Height * m_ZoomRatio / m_PreviousZoomRatio);
            SetCenterOffset(newCenterOffset);
            m_SuspendScrollBarEvents = true;
            UpdateScrollBarProperties();
            UpdateScrollValue();
            m_SuspendScrollBarEvents = false;
            m_SuspendUiRefresh = false;
        }

        /// <summary>
        /// Callers pass a requested offset, and it is clamped per axis. If the image is larger than
        /// the client area, it is moved back so no gap appears at either edge; otherwise that axis
        /// is centred (0). E.g. client width 300, zoomed width 600 and unmoved X -150: a request of
        /// 200 gives Left 50, so the offset becomes 150 and Left becomes 0.
        /// </summary>
        public void SetCenterOffset(Size newOffset)
        {
            if (Image == null || m_ZoomRatio == 1)
            {
                m_PictureCenterOffset = Size.Empty;
                return;
            }
            Rectangle imageDisplayRectangle = new Rectangle(Point.Empty, m_ZoomedDisplaySize);
            imageDisplayRectangle.X = m_ImageDisplayRectangleBeforeMove.X + newOffset.Width;
            imageDisplayRectangle.Y = m_ImageDisplayRectangleBeforeMove.Y + newOffset.Height;

            Rectangle clientRectangle = ClientRectangle;
            if (imageDisplayRectangle.Width > clientRectangle.Width)
            {
                // left plus
                if (imageDisplayRectangle.Left > 0)
                {
                    // When Left is positive, Right is past the client edge, because the image is
                    // wider than the client area; so at most one of these two corrections applies.
                    newOffset.Width -= imageDisplayRectangle.Left;
                }
                // right plus
                if (imageDisplayRectangle.Right < clientRectangle.Right)
                {
                    newOffset.Width += clientRectangle.Right - imageDisplayRectangle.Right;
                }
            }
            else
            {
                newOffset.Width = 0;
            }
            if (imageDisplayRectangle.Height > clientRectangle.Height)
            {
                // top plus
                if (imageDisplayRectangle.Top > 0)
                {
                    newOffset.Height -= imageDisplayRectangle.Top;
                }
                // bottom minus
                if (imageDisplayRectangle.Bottom < clientRectangle.Bottom)
                {
                    newOffset.Height += clientRectangle.Bottom - imageDisplayRectangle.Bottom;
                }
            }
            else
            {
                newOffset.Height = 0;
            }
            m_PictureCenterOffset = newOffset;
        }

        /// <summary>
        /// With no image it returns early and leaves the previous sizes in place; a failed fit
        /// falls back to empty sizes and a scale of 1. E.g. an 800x600 image in 347x306 picks
        /// min(0.43375, 0.51) and displays at 347x260. Zoom 2 gives 694x520 at (173-347, 153-260) =
        /// (-174,-107).
        /// </summary>
        private void UpdateImageDisplaySize()
        {
            if (Image == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateImageDisplaySize));
                return;
            }

            try
            {
                m_UnZoomedDisplaySize = GetImageDisplaySize(Image.Size, Size, out m_PictureZoomRatio);
            }
            catch (Exception)
            {
                m_UnZoomedDisplaySize = Size.Empty;
                m_ImageDisplayRectangleBeforeMove = Rectangle.Empty;
                m_PictureZoomRatio.Width = 1;
                m_PictureZoomRatio.Height = 1;
            }

            m_ZoomedDisplaySize = new Size((int)Math.Round(m_UnZoomedDisplaySize.Width * ZoomRatio),
                                           (int)Math.Round(m_UnZoomedDisplaySize.Height * ZoomRatio));

            m_ImageDisplayRectangleBeforeMove.X = PictureBoxCenter.X - m_ZoomedDisplaySize.Width/2;
            m_ImageDisplayRectangleBeforeMove.Y = PictureBoxCenter.Y - m_ZoomedDisplaySize.Height/2;

            m_ImageDisplayRectangleBeforeMove.Size = m_ZoomedDisplaySize;

            // At zoom 1 the pan is cleared and the crop panel is reset to fill the control, and
            // only here does the minimum crop size reach the crop panel.
            if (ZoomRatio == 1)
            {
                m_PictureCenterOffset = Size.Empty;
                m_CropPanel.Location = Point.Empty;
                m_CropPanel.Size = Size;
                UpdateMinimumCropSize();
            }
            UpdateControls();
        }

        /// <summary>
        /// Shows or hides the crop panel to match EnableCrop, assigning only when they differ.
        /// </summary>
        private void UpdateCrop()
        {
            if (m_CropPanel.Visible != EnableCrop)
            {
                m_CropPanel.Visible = EnableCrop;
            }
        }

        /// <summary>
        /// Each bar is needed if the zoomed size exceeds the full control dimension, and showing
        /// one bar shrinks the other dimension, so each is checked again. E.g. 347x306 with zoomed
        /// 694x300 and a horizontal bar 17 high: the horizontal bar shows, and 300 &gt; 289 then
        /// shows the vertical bar too.
        /// </summary>
        private void UpdateScrollBarProperties()
        {
            if (Image == null)
            {
                m_HScrollBar.Visible = false;
                m_VScrollBar.Visible = false;
                return;
            }

            SuspendLayout();

            m_VScrollBar.Left = Width - m_VScrollBar.Width;
            m_VScrollBar.Top = 0;
            m_HScrollBar.Left = 0;
            m_HScrollBar.Top = Height - m_HScrollBar.Height;

            m_HScrollBar.Maximum = m_ZoomedDisplaySize.Width;
            m_VScrollBar.Maximum = m_ZoomedDisplaySize.Height;

            bool hVisible = m_ZoomedDisplaySize.Width > Width;
            bool vVisible = m_ZoomedDisplaySize.Height > Height;
            
            if (hVisible && !vVisible)
            {
                vVisible = m_ZoomedDisplaySize.Height > Height - m_HScrollBar.Height;
            }
            if (vVisible && !hVisible)
            {
                hVisible = m_ZoomedDisplaySize.Width > Width - m_VScrollBar.Width;
            }

            if (vVisible && hVisible)
            {
                m_VScrollBar.Height = Height - m_HScrollBar.Height;
                m_HScrollBar.Width = Width - m_VScrollBar.Width;
            }
            else
            {
                m_VScrollBar.Height = Height;
                m_HScrollBar.Width = Width;
            }

            m_HScrollBar.Visible = hVisible;
            m_VScrollBar.Visible = vVisible;

            m_HScrollBar.SmallChange = 10;
            // LargeChange is the visible extent, so values run from 0 to Maximum - LargeChange;
            // the existing values are clamped into that range below.
            m_HScrollBar.LargeChange = ClientRectangle.Width;

            m_VScrollBar.SmallChange = 10;
            m_VScrollBar.LargeChange = ClientRectangle.Height;

            int value = Math.Min(m_HScrollBar.Value, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
            value = Math.Max(value, 0);
            m_HScrollBar.Value = value;

            value = Math.Min(m_VScrollBar.Value, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
            value = Math.Max(value, 0);
            m_VScrollBar.Value = value;

            ResumeLayout(true);
        }

        /// <summary>
        /// Computes value = zoomed/2 - Height/2 - offset, the inverse of the ValueChanged handlers,
        /// e.g. 600 - 150 - 450 = 0. Hidden bars are reset to 0. The flag is set and cleared here
        /// unconditionally, so a caller's own suspension ends when this returns.
        /// </summary>
        private void UpdateScrollValue()
        {
            m_SuspendScrollBarEvents = true;
            Point scrollBarValue = new Point(m_ZoomedDisplaySize.Width / 2, m_ZoomedDisplaySize.Height / 2);
            scrollBarValue.Offset(-Width / 2, -Height / 2);
            scrollBarValue.Offset(-m_PictureCenterOffset.Width,
                             -m_PictureCenterOffset.Height);

            if (m_HScrollBar.Visible)
            {
                int value = Math.Min(scrollBarValue.X, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
                value = Math.Max(value, 0);
                m_HScrollBar.Value = value;
            }
            else
            {
                m_HScrollBar.Value = 0;
            }
            if (m_VScrollBar.Visible)
            {
                int value = Math.Min(scrollBarValue.Y, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
                value = Math.Max(value, 0);
                m_VScrollBar.Value = value;
            }
            else
            {
                m_VScrollBar.Value = 0;
            }
            m_SuspendScrollBarEvents = false;
        }

        #endregion

        #region Tool

        /// <summary>
        /// Fits the image inside the box keeping its aspect ratio by taking the smaller of the two
        /// axis ratios; small images are scaled up as well. The returned ratio is recomputed from
        /// the rounded display size, so it can differ per axis.
        /// </summary>
        private static Size GetImageDisplaySize(SizeF imageSize,
                                         SizeF pictureBoxSize,
                                         out SizeF zoomRatio)
        {
            float zoomRatioForHeight = pictureBoxSize.Height/imageSize.Height;

            float zoomRatioForWidth = pictureBoxSize.Width/imageSize.Width;

            float minZoomRatio = zoomRatioForHeight < zoomRatioForWidth
                               ? zoomRatioForHeight
                               : zoomRatioForWidth;

            // Calculate the zoomed picture size
            int displayWidth = (int) Math.Round(imageSize.Width*minZoomRatio);
            int displayHeight = (int) Math.Round(imageSize.Height*minZoomRatio);

            // Calculate the actual zoom ratio of the image displayed
            zoomRatio = new SizeF(displayWidth/imageSize.Width, 
                displayHeight/imageSize.Height);
            return new Size(displayWidth, displayHeight);
        }

        #endregion

        #region Fire events

        /// <summary>
        /// Each Fire method copies the delegate to a local first, so an unsubscribe between the
        /// null check and the call cannot leave it calling null.
        /// </summary>
        private void FireEnableCropChangedEvent()
        {
            EventHandler handler = m_EnableCropChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireCropSizeChangedEvent()
        {
            EventHandler handler = m_CropSizeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireCropOriginalPositionChangedEvent()
        {
            EventHandler handler = m_CropOriginalPositionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireCropRotateAngleChangedEvent()
        {
            EventHandler handler = m_CropRotateAngleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireZoomRatioChangedEvent()
        {
            EventHandler handler = m_ZoomRatioChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Child controls, including the panels and scroll bars, are disposed by the base
        /// Control.Dispose; the assigned Image is left to its owner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a 12-pixel Arial font, IME mode on and a default size of 347x306, which the
        /// constructor then copies to both panels.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // EnhancedPictureBox
            // 
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte) (0)));
            ImeMode = ImeMode.On;
            Size = new Size(347, 306);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        #endregion
    }
}
