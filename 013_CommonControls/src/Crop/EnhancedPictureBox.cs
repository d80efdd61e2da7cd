/*
 * Shows an image scaled to fit the control, lets the user zoom it from 1 to 5 times, and pans it
 * by dragging or with two scroll bars. Zoom and pan are held as a fit scale, a zoom factor and a
 * pan offset of the image centre from the control centre; each change recomputes the display size,
 * clamps the offset, syncs the scroll bars and repaints. A child crop panel is laid over the
 * fitted image only at zoom 1, and its size and position are turned into image pixels. Two suspend
 * flags stop scroll-bar handlers and repaints from running on half-updated state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Scroll;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.Crop
{
    /// <summary>
    /// Image viewer with zoom, pan and an optional crop overlay. Coordinates are in control pixels
    /// unless they are converted through the fit scale.
    /// </summary>
    public class EnhancedPictureBox : Control
    {
        /// <summary>
        /// Overlay sized and placed over the fitted image; its coordinates are display pixels at
        /// zoom 1.
        /// </summary>
        private readonly CropPanel m_CropPanel = new CropPanel();
        private readonly CommonControls.Scroll.HScrollBar m_HScrollBar = new CommonControls.Scroll.HScrollBar();
        private readonly CommonControls.Scroll.VScrollBar m_VScrollBar = new CommonControls.Scroll.VScrollBar();

        #region private field

        /// <summary>
        /// Upper bound for ZoomRatio; the setter ignores values above it.
        /// </summary>
        private const int MaxZoomRatio = 5;

        private System.ComponentModel.IContainer components = null;

        private bool m_EnableCrop;

        /// <summary>
        /// Per-axis scale from image pixels to fitted display pixels at zoom 1, for example 0.4 for
        /// a 1000 px wide image fitted into 400 px.
        /// </summary>
        private SizeF m_PictureZoomRatio = new SizeF(1, 1);

        private Image m_Image;

        /// <summary>
        /// Fitted image size before zoom is applied.
        /// </summary>
        private Size m_UnZoomedDisplaySize;

        /// <summary>
        /// Fitted size times ZoomRatio, rounded; the bounds for drawing, scrolling and clamping.
        /// </summary>
        private Size m_ZoomedDisplaySize;

        /// <summary>
        /// Zoomed image rectangle centred on the control, before the pan offset is added.
        /// </summary>
        private Rectangle m_ImageDisplayRectangleBeforeMove;

        /// <summary>
        /// Zoom in force before the latest change; UpdateZoom rescales the pan offset from it.
        /// </summary>
        private float m_PreviousZoomRatio = 1;

        private SizeF m_MinimumCropSize;

        private float m_ZoomRatio = 1;

        /// <summary>
        /// Last mouse position seen during a drag, so each move applies only the change since the
        /// previous event.
        /// </summary>
        private Point m_OriginalMouseLocation;

        /// <summary>
        /// Pan offset of the image centre from the control centre; SetCenterOffset clamps it.
        /// </summary>
        private Size m_PictureCenterOffset;

        /// <summary>
        /// While set, RefreshUi and OnPaint return at once so several updates can finish before a
        /// single repaint.
        /// </summary>
        private bool m_SuspendUiRefresh;

        /// <summary>
        /// While set, the scroll-bar handlers ignore value changes made in code, so they don't
        /// write a stale offset back.
        /// </summary>
        private bool m_SuspendScrollBarEvents;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Size = new Size(347, 306);
            ResumeLayout(false);
        }

        [Browsable(true)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        [DefaultValue(false)]
        [Description("Represents whether to show the crop panel.")]
        [Category("Behavior")]
        public bool EnableCrop
        {
            get
            {
                return m_EnableCrop;
            }
            // Turning crop on forces zoom back to 1 before the event fires; the ZoomRatio setter
            // then refuses any other value while crop is on.
            set
            {
                m_CropPanel.Visible = m_EnableCrop;
                if (m_EnableCrop == value)
                {
                    return;
                }
                m_EnableCrop = value;
                if (m_EnableCrop)
                {
                    ZoomRatio = 1;
                }
                FireEnableCropChangedEvent();
                RefreshUi();
            }
        }

        [DefaultValue(1)]
        [Category("Behavior")]
        [Description("Represents the zoom ratio of the image.")]
        public float ZoomRatio
        {
            get
            {
                return m_ZoomRatio;
            }
            set
            {
                // Zoom is locked while crop is enabled at zoom 1, and values outside 1 to
                // MaxZoomRatio are silently ignored.
                if (m_EnableCrop && m_ZoomRatio == 1
                    || value < 1
                    || value > MaxZoomRatio)
                {
                    return;
                }
                if (m_ZoomRatio == value)
                {
                    return;
                }
                // Order matters: the display size must reflect the new zoom before UpdateZoom
                // rescales the offset and sets scroll-bar maxima from it.
                m_PreviousZoomRatio = m_ZoomRatio;
                m_ZoomRatio = value;
                UpdateImageDisplaySize();
                UpdateZoom();
                UpdateCrop();
                RefreshUi();
                FireZoomRatioChangedEvent();
            }
        }

        [Description("Represents the image displayed in the picture box.")]
        [DefaultValue(null)]
        [Category("Appearance")]
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
                // Crop is cleared through the field, so EnableCropChanged is not raised here.
                m_EnableCrop = false;
                UpdateImageDisplaySize();
                // Scroll-bar events are muted while the bars are rebuilt for the new image, then
                // the existing offset is re-clamped and mirrored into them.
                m_SuspendScrollBarEvents = true;
                UpdateScrollBarProperties();
                SetCenterOffset(m_PictureCenterOffset);
                UpdateScrollValue();
                m_SuspendScrollBarEvents = false;
                RefreshUi();
            }
        }

        [Browsable(false)]
        public PointF CropOriginalPosition
        {
            // Converts the panel position from display pixels to image pixels by dividing by the
            // fit scale: with scale 0.4, a panel position of 40 becomes 100.
            get
            {
                if (m_EnableCrop)
                {
                    PointF originalPosition = m_CropPanel.OriginalPosition;
                    return new PointF(
                        originalPosition.X / m_PictureZoomRatio.Width,
                        originalPosition.Y / m_PictureZoomRatio.Height
                    );
                }
                return Point.Empty;
            }
            // Ignored unless crop is enabled; image pixels are multiplied by the fit scale to get
            // panel coordinates.
            set
            {
                if (!m_EnableCrop)
                {
                    return;
                }
                m_CropPanel.OriginalPosition = new PointF(
                    value.X * m_PictureZoomRatio.Width,
                    value.Y * m_PictureZoomRatio.Height
                );
                RefreshUi();
            }
        }

        [Browsable(false)]
        public float CropRotateAngle
        {
            get
            {
                if (!m_EnableCrop)
                {
                    return 0;
                }
                return m_CropPanel.RotateAngle;
            }
            // The angle is passed through unchanged, since rotation does not depend on scale.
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

        [Browsable(false)]
        public SizeF CropSize
        {
            // Returns the crop size in image pixels, or an empty size when crop is off.
            get
            {
                if (m_EnableCrop)
                {
                    SizeF cropSize = m_CropPanel.CropSize;
                    return new SizeF(
                        cropSize.Width / m_PictureZoomRatio.Width,
                        cropSize.Height / m_PictureZoomRatio.Height
                    );
                }
                return SizeF.Empty;
            }
            set
            {
                if (!m_EnableCrop)
                {
                    return;
                }
                m_CropPanel.CropSize = new SizeF(
                    value.Width * m_PictureZoomRatio.Width,
                    value.Height * m_PictureZoomRatio.Height
                );
                RefreshUi();
            }
        }

        public bool LockAspectRatio
        {
            get { return m_CropPanel.LockAspectRatio; }
            // Forwards to the panel only when the value actually changes.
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
            get { return m_CropPanel.CurrentAspectRatioWidth; }
        }

        [Browsable(false)]
        public float CurrentAspectRatioHeight
        {
            get { return m_CropPanel.CurrentAspectRatioHeight; }
        }

        public SizeF MinimumCropSize
        {
            get { return m_MinimumCropSize; }
            set { m_MinimumCropSize = value; }
        }

        private Point PictureBoxCenter
        {
            get { return new Point(Width / 2, Height / 2); }
        }

        /// <summary>
        /// Area left for the image once any visible scroll bars are taken out; it hides the base
        /// ClientRectangle inside this class.
        /// </summary>
        private Rectangle ClientRectangle
        {
            get
            {
                var rectangle = new Rectangle(Point.Empty, Size);
                if (m_HScrollBar.Visible)
                {
                    rectangle.Height -= m_HScrollBar.Height;
                }
                if (m_VScrollBar.Visible)
                {
                    rectangle.Width -= m_VScrollBar.Width;
                }
                return rectangle;
            }
        }

        /// <summary>
        /// Current top-left corner of the zoomed, panned image in control coordinates.
        /// </summary>
        private Point ImageLeftTop
        {
            get
            {
                var imageLeftTop = new Point
                (
                    m_ImageDisplayRectangleBeforeMove.X + m_PictureCenterOffset.Width,
                    m_ImageDisplayRectangleBeforeMove.Y + m_PictureCenterOffset.Height
                );
                return imageLeftTop;
            }
        }

        #region event

        /// <summary>
        /// Private backing delegates; the public events below add and remove handlers through them.
        /// </summary>
        private event EventHandler m_EnableCropChanged;

        private event EventHandler m_CropSizeChanged;

        private event EventHandler m_CropOriginalPositionChanged;

        private event EventHandler m_CropRotateAngleChanged;

        private event EventHandler m_ZoomRatioChanged;

        public event EventHandler EnableCropChanged
        {
            add { m_EnableCropChanged += value; }
            remove { m_EnableCropChanged -= value; }
        }

        public event EventHandler CropSizeChanged
        {
            add { m_CropSizeChanged += value; }
            remove { m_CropSizeChanged -= value; }
        }

        public event EventHandler CropRotateAngleChanged
        {
            add { m_CropRotateAngleChanged += value; }
            remove { m_CropRotateAngleChanged -= value; }
        }

        public event EventHandler CropOriginalPositionChanged
        {
            add { m_CropOriginalPositionChanged += value; }
            remove { m_CropOriginalPositionChanged -= value; }
        }

        public event EventHandler ZoomRatioChanged
        {
            add { m_ZoomRatioChanged += value; }
            remove { m_ZoomRatioChanged -= value; }
        }

        /// <summary>
        /// Handlers are attached straight to the crop panel, so the panel is the sender.
        /// </summary>
        public event EventHandler NewCropReticalStartCreating
        {
            add { m_CropPanel.NewReticalStartCreating += value; }
            remove { m_CropPanel.NewReticalStartCreating -= value; }
        }

        /// <summary>
        /// Each mouse event subscribes the handler to both this control and the crop panel, so it
        /// fires wherever the pointer is; the coordinates are relative to whichever control raised
        /// it.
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

        /// <summary>
        /// InitializeComponent sets the size first, because InitializeCropPanel copies Size into
        /// the panel.
        /// </summary>
        public EnhancedPictureBox()
        {
            InitializeComponent();
            SetControlStyles();
            InitializeCropPanel();
            InitializeScrollBars();
            DoubleBuffered = true;
        }

        private void InitializeCropPanel()
        {
            // The panel fills the control and is anchored on all sides until
            // UpdateImageDisplaySize fits it to the image at zoom 1.
            Controls.Add(m_CropPanel);
            m_CropPanel.Size = Size;
            m_CropPanel.Location = Point.Empty;
            m_CropPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_CropPanel.Visible = m_EnableCrop;
            // Panel changes are raised again as this control's own events, with this control as
            // sender.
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
        }

        private void InitializeScrollBars()
        {
            Controls.Add(m_HScrollBar);
            Controls.Add(m_VScrollBar);
            m_HScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_VScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            m_HScrollBar.ValueChanged += m_HScrollBar_ValueChanged;
            m_VScrollBar.ValueChanged += m_VScrollBar_ValueChanged;
            // With no image yet this only hides both bars.
            UpdateScrollBarProperties();
        }

        private void SetControlStyles()
        {
            // ResizeRedraw repaints the whole control after resizing, because the image is drawn
            // relative to the centre.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Turns the scroll value back into a vertical offset: offset = zoomed/2 - Height/2 -
        /// value. For a zoomed height of 600 in a 300 px control, value 0 gives 150, which puts the
        /// image top at y 0; value 300 gives -150, which puts its bottom at 300.
        /// </summary>
        private void m_VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_SuspendScrollBarEvents)
            {
                return;
            }
            Size newOffset = m_PictureCenterOffset;
            newOffset.Height = m_ZoomedDisplaySize.Height / 2
                               - Height / 2
                               - m_VScrollBar.Value;
            SetCenterOffset(newOffset);
            RefreshUi();
        }

        /// <summary>
        /// Horizontal counterpart of the vertical handler, using the same formula with widths.
        /// </summary>
        private void m_HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_SuspendScrollBarEvents)
            {
                return;
            }
            Size newOffset = m_PictureCenterOffset;
            newOffset.Width = m_ZoomedDisplaySize.Width / 2
                              - Width / 2
                              - m_HScrollBar.Value;
            SetCenterOffset(newOffset);
            RefreshUi();
        }

        /// <summary>
        /// Maps a control point to image pixels by removing the image corner and dividing by fit
        /// scale times zoom. With scale 0.4, zoom 2 and corner (-50, 10), the point (150, 90) maps
        /// to (250, 100).
        /// </summary>
        public PointF GetImagePoint(Point pictureBoxPoint)
        {
            Point imageLeftTop = ImageLeftTop;
            return new PointF(
                (pictureBoxPoint.X - imageLeftTop.X) / (m_PictureZoomRatio.Width * m_ZoomRatio),
                (pictureBoxPoint.Y - imageLeftTop.Y) / (m_PictureZoomRatio.Height * m_ZoomRatio)
            );
        }

        /// <summary>
        /// Inverse of GetImagePoint: scales image pixels by fit scale times zoom and adds the
        /// current image corner.
        /// </summary>
        public PointF GetPictureboxPoint(PointF imagePoint)
        {
            Point imageLeftTop = ImageLeftTop;
            return new PointF(
                imagePoint.X * m_PictureZoomRatio.Width * m_ZoomRatio + imageLeftTop.X,
                imagePoint.Y * m_PictureZoomRatio.Height * m_ZoomRatio + imageLeftTop.Y
            );
        }

        public void SetAspectRatio(float width, float height)
        {
            m_CropPanel.SetAspectRatio(width, height);
        }

        /// <summary>
        /// Left-button drags pan the image by the mouse movement since the last event. At zoom 1
        /// SetCenterOffset resets the offset to zero, so dragging has no effect.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if ((e.Button & MouseButtons.Left) == 0)
            {
                return;
            }
            Point newMouseLocation = e.Location;
            Size difference = new Size
            (
                newMouseLocation.X - m_OriginalMouseLocation.X,
                newMouseLocation.Y - m_OriginalMouseLocation.Y
            );
            Size newOffset = new Size
            (
                m_PictureCenterOffset.Width + difference.Width,
                m_PictureCenterOffset.Height + difference.Height
            );
            m_OriginalMouseLocation = newMouseLocation;
            SetCenterOffset(newOffset);
            // The scroll bars are synced with repaint suspended, and UpdateScrollValue mutes their
            // handlers, then one refresh follows.
            m_SuspendUiRefresh = true;
            UpdateScrollValue();
            m_SuspendUiRefresh = false;
            RefreshUi();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_OriginalMouseLocation = e.Location;
        }

        /// <summary>
        /// Returning while suspended also skips base.OnPaint, so Paint subscribers are not called
        /// then.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_SuspendUiRefresh)
            {
                return;
            }
            try
            {
                if (Image == null)
                {
                    return;
                }
                Graphics graphics = e.Graphics;
                // Clipping keeps the image from being drawn under the scroll bars.
                graphics.SetClip(ClientRectangle);
                Point origin = PictureBoxCenter;
                origin.Offset(m_PictureCenterOffset.Width, m_PictureCenterOffset.Height);
                // The origin moves to the control centre plus the pan offset, and the image is
                // drawn centred on it.
                graphics.TranslateTransform(origin.X, origin.Y);
                graphics.DrawImage(Image,
                                   -m_ZoomedDisplaySize.Width / 2, -m_ZoomedDisplaySize.Height / 2,
                                   m_ZoomedDisplaySize.Width,
                                   m_ZoomedDisplaySize.Height);
                graphics.ResetTransform();
            }
            catch (Exception ex)
            {
                // Drawing errors are logged rather than rethrown.
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // A new size changes the fit scale, so the display size and scroll bars are
            // recomputed.
            base.OnResize(e);
            UpdateImageDisplaySize();
            UpdateScrollBarProperties();
        }

        /// <summary>
        /// May be called from any thread; it re-runs itself on the UI thread through Invoke.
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
            // Update paints the invalidated area right away instead of waiting for the message
            // loop.
            Update();
        }

        /// <summary>
        /// Called only from the zoom-1 branch of UpdateImageDisplaySize, so the multiplier is 1 and
        /// the panel gets MinimumCropSize as stored.
        /// </summary>
        private void UpdateMinimumCropSize()
        {
            var cropSize = new SizeF(m_MinimumCropSize.Width * m_ZoomRatio, m_MinimumCropSize.Height * m_ZoomRatio);
            m_CropPanel.MinimumCropSize = cropSize;
        }

        /// <summary>
        /// Scales the pan offset by new zoom over old zoom, so the same image point stays near the
        /// centre. An offset of 40 at zoom 2 becomes 60 at zoom 3, then it is clamped.
        /// </summary>
        private void UpdateZoom()
        {
            if (m_PreviousZoomRatio == m_ZoomRatio)
            {
                return;
            }
            // Both flags are held while the offset and scroll bars change together; the caller
            // repaints afterwards.
            m_SuspendUiRefresh = true;
            Size newOffset = new Size
            {
                Width = (int)Math.Round(m_PictureCenterOffset.Width * m_ZoomRatio / m_PreviousZoomRatio),
                Height = (int)Math.Round(m_PictureCenterOffset.Height * m_ZoomRatio / m_PreviousZoomRatio)
            };
            SetCenterOffset(newOffset);
            m_SuspendScrollBarEvents = true;
            UpdateScrollBarProperties();
            UpdateScrollValue();
            m_SuspendScrollBarEvents = false;
            m_SuspendUiRefresh = false;
        }

        /// <summary>
        /// Clamps a requested offset. On an axis where the image is larger than the client area, no
        /// gap may show at either edge; on an axis where it fits, the offset becomes 0 and the
        /// image is centred. With no image or at zoom 1 the offset is always reset to zero.
        /// </summary>
        public void SetCenterOffset(Size newOffset)
        {
            if (Image == null || m_ZoomRatio == 1)
            {
                m_PictureCenterOffset = Size.Empty;
                return;
            }
            var rectangle = new Rectangle(Point.Empty, m_ZoomedDisplaySize);
            Point newCenter = PictureBoxCenter;
            newCenter.Offset(newOffset.Width, newOffset.Height);
            rectangle.X = m_ImageDisplayRectangleBeforeMove.X + newOffset.Width;
            rectangle.Y = m_ImageDisplayRectangleBeforeMove.Y + newOffset.Height;
            Rectangle clientRectangle = ClientRectangle;
            if (rectangle.Width > clientRectangle.Width)
            {
                // For example, with a client width of 300 and a zoomed width of 600 the unshifted
                // left is -150; a requested offset of 200 gives left 50, so the offset is cut to
                // 150, putting the left edge at 0.
                if (rectangle.Left > 0)
                {
                    newOffset.Width -= rectangle.Left;
                }
                if (rectangle.Right < clientRectangle.Right)
                {
                    newOffset.Width += (clientRectangle.Right - rectangle.Right);
                }
            }
            else
            {
                newOffset.Width = 0;
            }
            if (rectangle.Height > clientRectangle.Height)
            {
                if (rectangle.Top > 0)
                {
                    newOffset.Height -= rectangle.Top;
                }
                if (rectangle.Bottom < clientRectangle.Bottom)
                {
                    newOffset.Height += (clientRectangle.Bottom - rectangle.Bottom);
                }
            }
            else
            {
                newOffset.Height = 0;
            }
            m_PictureCenterOffset = newOffset;
        }

        /// <summary>
        /// Recomputes the fit scale, the fitted and zoomed sizes and the centred rectangle from the
        /// current control size; it does nothing without an image.
        /// </summary>
        private void UpdateImageDisplaySize()
        {
            if (Image == null)
            {
                return;
            }
            try
            {
                m_UnZoomedDisplaySize = GetImageDisplaySize(Image.Size, Size, out m_PictureZoomRatio);
            }
            catch (Exception)
            {
                // If fitting throws, the sizes fall back to empty and the scale to 1, so the later
                // divisions stay defined.
                m_UnZoomedDisplaySize = Size.Empty;
                m_ImageDisplayRectangleBeforeMove = Rectangle.Empty;
                m_PictureZoomRatio.Width = 1;
                m_PictureZoomRatio.Height = 1;
            }
            m_ZoomedDisplaySize = new Size
            (
                (int)Math.Round(m_UnZoomedDisplaySize.Width * ZoomRatio),
                (int)Math.Round(m_UnZoomedDisplaySize.Height * ZoomRatio)
            );
            m_ImageDisplayRectangleBeforeMove.X = PictureBoxCenter.X
                                                  - m_ZoomedDisplaySize.Width / 2;
            m_ImageDisplayRectangleBeforeMove.Y = PictureBoxCenter.Y
                                                  - m_ZoomedDisplaySize.Height / 2;
            m_ImageDisplayRectangleBeforeMove.Size = m_ZoomedDisplaySize;
            // At zoom 1 the image is centred with no offset, and the crop panel is placed exactly
            // over the fitted image.
            if (ZoomRatio == 1)
            {
                m_PictureCenterOffset = Size.Empty;
                Point pictureBoxCenter = PictureBoxCenter;
                int left = pictureBoxCenter.X
                           - m_UnZoomedDisplaySize.Width / 2;
                int top = pictureBoxCenter.Y
                          - m_UnZoomedDisplaySize.Height / 2;
                m_CropPanel.Location = new Point(left, top);
                m_CropPanel.Size = m_UnZoomedDisplaySize;
                UpdateMinimumCropSize();
            }
        }

        private void UpdateCrop()
        {
            if (m_CropPanel.Visible != EnableCrop)
            {
                m_CropPanel.Visible = EnableCrop;
            }
        }

        /// <summary>
        /// Places both bars on the control edges and decides which are visible. Each bar's range is
        /// the zoomed size and its page is the client extent.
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
            bool hScrollBarVisible = m_ZoomedDisplaySize.Width > Width;
            bool vScrollBarVisible = m_ZoomedDisplaySize.Height > Height;
            // One visible bar takes space that can make the other necessary. In a 300x300 control
            // with a 17 px horizontal bar, a zoomed size of 400x290 shows the horizontal bar, and
            // 290 > 283 then shows the vertical one too.
            if (hScrollBarVisible && !vScrollBarVisible)
            {
                vScrollBarVisible = m_ZoomedDisplaySize.Height > Height - m_HScrollBar.Height;
            }
            if (vScrollBarVisible && !hScrollBarVisible)
            {
                hScrollBarVisible = m_ZoomedDisplaySize.Width > Width - m_VScrollBar.Width;
            }
            // When both bars are visible, each is shortened so they don't overlap in the corner.
            if (hScrollBarVisible && vScrollBarVisible)
            {
                m_VScrollBar.Height = Height - m_HScrollBar.Height;
                m_HScrollBar.Width = Width - m_VScrollBar.Width;
            }
            else
            {
                m_VScrollBar.Height = Height;
                m_HScrollBar.Width = Width;
            }
            m_HScrollBar.Visible = hScrollBarVisible;
            m_VScrollBar.Visible = vScrollBarVisible;
            m_HScrollBar.SmallChange = 10;
            // The page size is taken after Visible is set, so ClientRectangle already excludes the
            // bars.
            m_HScrollBar.LargeChange = ClientRectangle.Width;
            m_VScrollBar.SmallChange = 10;
            m_VScrollBar.LargeChange = ClientRectangle.Height;
            // Current values are clamped to 0 through Maximum minus LargeChange, because the range
            // may have shrunk.
            int tmpX = Math.Min(m_HScrollBar.Value, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
            tmpX = Math.Max(tmpX, 0);
            m_HScrollBar.Value = tmpX;
            int tmpY = Math.Min(m_VScrollBar.Value, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
            tmpY = Math.Max(tmpY, 0);
            m_VScrollBar.Value = tmpY;
            ResumeLayout(true);
        }

        /// <summary>
        /// Inverse of the scroll handlers: value = zoomed/2 - size/2 - offset, clamped to the bar
        /// range, with 0 for a hidden bar. It mutes the handlers itself and clears the flag on
        /// return.
        /// </summary>
        private void UpdateScrollValue()
        {
            m_SuspendScrollBarEvents = true;
            var newScrollBarValue = new Point
            (
                m_ZoomedDisplaySize.Width / 2,
                m_ZoomedDisplaySize.Height / 2
            );
            newScrollBarValue.Offset(-Width / 2, -Height / 2);
            newScrollBarValue.Offset(-m_PictureCenterOffset.Width, -m_PictureCenterOffset.Height);
            if (m_HScrollBar.Visible)
            {
                int tmpX = Math.Min(newScrollBarValue.X, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
                tmpX = Math.Max(tmpX, 0);
                m_HScrollBar.Value = tmpX;
            }
            else
            {
                m_HScrollBar.Value = 0;
            }
            if (m_VScrollBar.Visible)
            {
                int tmpY = Math.Min(newScrollBarValue.Y, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
                tmpY = Math.Max(tmpY, 0);
                m_VScrollBar.Value = tmpY;
            }
            else
            {
                m_VScrollBar.Value = 0;
            }
            m_SuspendScrollBarEvents = false;
        }

        /// <summary>
        /// Fits the image inside the box by the smaller axis ratio. A 1000x500 image in a 400x400
        /// box uses 0.4 and gives 400x200; the returned per-axis ratio is recomputed from the
        /// rounded sizes.
        /// </summary>
        private static Size GetImageDisplaySize(SizeF imageSize, SizeF pictureBoxSize, out SizeF zoomRatio)
        {
            float heightRatio = pictureBoxSize.Height / imageSize.Height;
            float widthRatio = pictureBoxSize.Width / imageSize.Width;
            float resizingRatio = heightRatio < widthRatio ? heightRatio : widthRatio;
            int resizedWidth = (int)Math.Round(imageSize.Width * resizingRatio);
            int resizedHeight = (int)Math.Round(imageSize.Height * resizingRatio);
            zoomRatio = new SizeF
            (
                resizedWidth / imageSize.Width,
                resizedHeight / imageSize.Height
            );
            var result = new Size
            (
                resizedWidth,
                resizedHeight
            );
            return result;
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed in between
        /// doesn't cause a call on null.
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
    }
}
