using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using CommonControls.Reticals;
using CommonControls.Scroll;
using CommonControls.Utility;

using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning;

namespace CommonControls.ScanPreview
{
    public class ScanPreviewPanel : Control, IPresentationSeparated
    {
        /// <summary>
        /// To indicate whether we should suspend the image painting once there're error occurred.
        /// </summary>
        private bool m_SuspendPainting;

        /// <summary>
        /// At this time moment, the reticals should NOT lock their aspect ratio on manipulation.
        /// </summary>
        private bool m_LockAspectRatio;

        /// <summary>
        /// To indicates if the panel can rotate the <see cref="Retical"/> which contains the
        /// <see cref="ScanPreviewPanel.SelectedRetical"/> by 90 degrees.
        /// </summary>
        private bool m_CanRotate90;

        /// <summary>
        /// Occurs when the CanRotate90 property changed.
        /// </summary>
        private event EventHandler m_CanRotate90Changed;

        #region Constants

        /// <summary>
        /// Refers to the height of the horizontal scroll bar.
        /// </summary>
        private static readonly int m_HScrollbarHeight = new System.Windows.Forms.HScrollBar().Height;

        /// <summary>
        /// Refers to the width of the vertical scroll bar.
        /// </summary>
        private static readonly int m_VScrollbarWidth = new System.Windows.Forms.VScrollBar().Width;

        /// <summary>
        /// Refers to <see cref = "Inkjet.Scanning.Frame.RotateAngle" /> lower bound.
        /// </summary>
        private static readonly float m_RotateAngleLowerBound = -45;

        /// <summary>
        /// Refers to <see cref = "Inkjet.Scanning.Frame.RotateAngle" /> upper bound.
        /// </summary>
        private static readonly float m_RotateAngleUpperBound = 45;

        /// <summary>
        /// Refers to frame minimum size. First item is applied to width (inch), second item is applied
        /// to height (inch).
        /// </summary>
        private static readonly SizeF m_FrameMininumSize = new SizeF(1, 1);

        #endregion

        private readonly List<Retical> m_FixAspectRatioReticalList = new List<Retical>();

        #region Events

        /// <summary>
        /// Occurs when frame count changed, for example, adding a frame or clearing all frames.
        /// </summary>
        private event EventHandler m_FrameCountChanged;

        /// <summary>
        /// Occurs when selected frame changed.
        /// </summary>
        private event EventHandler m_SelectedFrameChanged;

        /// <summary>
        /// Occurs when selected area changed.
        /// </summary>
        /// <remarks>
        /// SelectedFrameArea includes selected frame's position, width and height.
        /// </remarks>
        private event EventHandler m_SelectedFrameAreaChanged;

        /// <summary>
        /// Occurs when <see cref="ScanPreviewPanel.ZoomRatio"/> changed.
        /// </summary>
        private event EventHandler m_ZoomRatioChanged;

        #endregion

        /// <summary>
        /// The horizontal scroll bar of this panel; it is added to the panel by
        /// <see cref="ScanPreviewPanel.InitializeScrollBars"/>.
        /// </summary>
        private readonly CommonControls.Scroll.HScrollBar m_HScrollBar = new CommonControls.Scroll.HScrollBar();

        /// <summary>
        /// Represents a reticalOperation arguments that used in ReticalOperationManipulation.
        /// </summary>
        private readonly ReticalOperationArguments m_ReticalOperationArguments = new ReticalOperationArguments();

        /// <summary>
        /// The vertical scroll bar of this panel; it is added to the panel by
        /// <see cref="ScanPreviewPanel.InitializeScrollBars"/>.
        /// </summary>
        private readonly CommonControls.Scroll.VScrollBar m_VScrollBar = new CommonControls.Scroll.VScrollBar();

        /// <summary>
        /// List of scanning area that will be cutted from the whole picture stored in this
        /// ScanPreviewPanel.
        /// </summary>
        /// <remarks>
        /// When adding a new reticle, the newly added frame will be selected ( <see cref="ScanPreviewPanel.SelectedIndex"/> ~ index ).
        /// Besides, that reticule of the <see cref="SelectedRetical"/> could be removed by
        /// <see cref = "RemoveSelectedFrame" /> method.
        /// </remarks>
        private readonly List<Retical> m_ScanFrameReticals = new List<Retical>();

        /// <summary>
        /// To indicate if we should suspend scroll event (for example, when scrolling method is invoked by another method, 
        /// we should suspend the scroll event to avoid loop calling ).
        /// </summary>
        private bool m_SuspendScrollEvent;

        #region Fields
        #region Loaded

        /// <summary>
        /// The cursor that appears when mouse locates in the rotate handle region.
        /// </summary>
        private Cursor m_RotateCursor;

        /// <summary>
        /// Reticel operation according to current manipulation ( Move or Resize or Rotate).
        /// </summary>
        private ReticalOperation m_CurrentReticalOperation;

        /// <summary>
        /// Point where mouse is down.
        /// </summary>
        private Point m_MouseDownLocation;

        /// <summary>
        /// Refers to the previous zoom ratio. 
        /// This field is used when zoom ratio is changed, we can simply locating the earlier picture
        /// location to a new location corresponding to the zoom ratio.
        /// </summary>
        private double m_PreviousZoomRatio = 1;

        /// <summary>
        /// Previous mouse location, we use it to calculate the mouse position change info.
        /// </summary>
        private Point m_PreviousMouseLocation;

        /// <summary>
        /// Refers to the displaying zoom ratio that uses to calculate actual display size when
        /// setting a new loaded image.
        /// </summary>
        private float m_DisplayZoomRatio;

        /// <summary>
        /// Stores info about the rotate handle regions that displays in the panel.
        /// Key represent the host Retical that related rotate handle belongs to.
        /// </summary>
        private Dictionary<Retical, RectangleF> m_RotateHandleRegions = new Dictionary<Retical, RectangleF>();

        /// <summary>
        /// Current display image position.
        /// </summary>
        private PointF m_PictureLeftTopPoint;

        /// <summary>
        /// Displaying image that set to this control.
        /// </summary>
        private Image m_Image;

        /// <summary>
        /// Refers to the size of the image.
        /// </summary>
        private SizeF m_ImageSizeBeforeZoom;

        /// <summary>
        /// To store index of the selected retical.
        /// </summary>
        private int m_SelectedIndex = -1;

        /// <summary>
        /// Zoom ratio that allows to zoom to display in the panel.
        /// </summary>
        private double m_ZoomRatio = 1;

        #endregion

        #endregion

        public ScanPreviewPanel()
        {
            InitializeComponent();

            DoubleBuffered = true;

            // An initial size is set so that the scroll bars set up below have nonzero bounds.
            Size = new Size(100, 100);

            InitializeScrollBars();
            LoadRotateCursor();

            SetControlStyles();
        }

        #region Public Properties

        /// <summary>
        /// AutoSize always reads as true, and any assigned value is replaced by true.
        /// </summary>
        public override bool AutoSize
        {
            get
            {
                return true;
            }
            set
            {
                base.AutoSize = true;
            }
        }

        /// <summary>
        /// Gets ScanPreviewPanel current selected <see cref="Retical"/>; null if there's nothing
        /// selected.
        /// </summary>
        public Retical SelectedRetical
        {
            get
            {
                // This range check guards against an index left behind after the list changed
                // without an index update.
                if (SelectedIndex == -1 || SelectedIndex >= ScanFrameReticals.Count)
                {
                    return null;
                }

                return ScanFrameReticals[SelectedIndex];
            }
        }

        /// <summary>
        /// Gets all of the <see cref="Inkjet.Scanning.Frame"/> in the ScanPreviewPanel as a List. The
        /// Frame parameters is calculated according to current frame <see cref="Retical"/> position
        /// referenced to the image position.
        /// </summary>
        /// <remarks>
        /// An empty list is returned when <see cref="Image"/> is <see langword="null"/>.
        /// </remarks>
        /// <returns>
        /// A <see cref="System.Collections.Generic.List"/> that represents all of the Frame.
        /// </returns>
        public List<Frame> Frames
        {
            get
            {
                var frameList = new List<Frame>();

                if (m_Image != null)
                {
                    foreach (Retical retical in ScanFrameReticals)
                    {
                        // Only the horizontal resolution is used to convert both axes.
                        Frame frame = Retical.Retical2Frame(retical, m_Image.HorizontalResolution);
                        frameList.Add(frame);
                    }
                }

                return frameList;
            }
        }

        public int FrameCount
        {
            get
            {
                return ScanFrameReticals.Count;
            }
        }

        /// <summary>
        /// Gets or sets the image that to be displayed.
        /// </summary>
        /// <remarks>
        /// Setting the displaying Image will clear all scan frame Reticals.
        /// </remarks>
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                // The frames are cleared, the selection is reset and FrameCountChanged is raised.
                m_Image = value;
                m_ScanFrameReticals.Clear();

                // The fit ratio is recomputed before the zoom is reset, because UpdateZoom depends
                // on it.
                UpdateImageInfo();
                ResetDisplaySettings();
                SelectedIndex = -1;
                RefreshCanRotate90Property();
                FireFrameCountChanged();
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the <see cref="Retical"/>s associated with the
        /// ScanPreviewPanel should lock its aspect ratio when manipulated.
        /// </summary>
        /// <remarks>
        /// Setting the value of LockAspectRatio does not effect the existed ReticalList.
        /// </remarks>
        [Obsolete]
        public bool LockAspectRatio
        {
            get
            {
                return m_LockAspectRatio;
            }
            set
            {
                m_LockAspectRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom ratio that allows to display.
        /// </summary>
        /// <value>
        /// Values between 1 and 5.
        /// </value>
        /// <remarks>
        /// While set to a new zoom ratio, remember to call the UpdateScrollBarProperties method,
        /// to reset the value range of the scroll bar.
        /// </remarks>
        public double ZoomRatio
        {
            get
            {
                return m_ZoomRatio;
            }
            set
            {
                // Values outside 1 to 5, or equal to the current zoom, are ignored without raising
                // an error or an event.
                if (value < 1 || value > 5 || value == m_ZoomRatio)
                {
                    return;
                }
                // The previous zoom is recorded before the change. UpdateZoom and
                // SetPictureLocation need both values.
                m_PreviousZoomRatio = m_ZoomRatio;
                m_ZoomRatio = value;

                UpdateZoom();

                RefreshUI();

                FireZoomRatioChanged();
            }
        }

        /// <summary>
        /// Gets a value indicates if the <see cref="ScanPreviewPanel.SelectedRetical"/> could be
        /// rotated by 90 degrees.
        /// </summary>
        /// <remarks>
        /// If <see cref="ScanPreviewPanel.SelectedRetical"/> is not in the bound of the picture
        /// after rotated by 90 degrees, this value will be set to false.
        /// </remarks>
        public bool CanRotate90
        {
            get
            {
                return m_CanRotate90;
            }

            private set
            {
                if (value != m_CanRotate90)
                {
                    m_CanRotate90 = value;
                    FireCanRotate90Changed();
                }
            }
        }
        #endregion

        #region Internal properties

        /// <summary>
        /// Gets the drawable area that will not overlap with any scroll bars.
        /// </summary>
        internal Rectangle ClientRectangle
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
        /// Gets the current location of the <see cref="Image"/> according to <see cref="ScanPreviewPanel"/>.
        /// </summary>
        internal PointF PictureLeftTopPoint
        {
            get
            {
                return m_PictureLeftTopPoint;
            }
        }

        /// <summary>
        /// Gets the size of the image before <see cref="ZoomRatio"/> to be applied.
        /// </summary>
        internal SizeF ImageSizeBeforeZoom
        {
            get
            {
                return m_ImageSizeBeforeZoom;
            }
        }

        /// <summary>
        /// Gets the display zoom ratio.
        /// </summary>
        internal float DisplayZoomRatio
        {
            get
            {
                return m_DisplayZoomRatio;
            }
        }

        /// <summary>
        /// Gets the frame reticals that this panel hosts.
        /// </summary>
        internal List<Retical> ScanFrameReticals
        {
            get
            {
                return m_ScanFrameReticals;
            }
        }

        /// <summary>
        /// Gets or sets the selectedIndex; -1 means nothing is selected.
        /// </summary>
        protected int SelectedIndex
        {
            get
            {
                return m_SelectedIndex;
            }
            set
            {
                // Out-of-range indexes are ignored without any signal. Events and the repaint
                // happen only on a real change.
                if (value < -1 || value >= m_ScanFrameReticals.Count)
                {
                    return;
                }

                // Setting to the same selected index, do nothing.
                if (m_SelectedIndex == value)
                {
                    return;
                }

                m_SelectedIndex = value;

                FireSelectedFrameChanged();
                FireSelectedFrameAreaChanged();

                RefreshCanRotate90Property();

                RefreshUI();
            }
        }
        #endregion

        /// <summary>
        /// Occurs when frame count changed, for example, adding a frame or clearing all frames.
        /// </summary>
        public event EventHandler FrameCountChanged
        {
            add
            {
                m_FrameCountChanged += value;
            }
            remove
            {
                m_FrameCountChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when selected frame changed.
        /// </summary>
        public event EventHandler SelectedFrameChanged
        {
            add
            {
                m_SelectedFrameChanged += value;
            }
            remove
            {
                m_SelectedFrameChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when selected area changed.
        /// </summary>
        /// <remarks>
        /// SelectedFrameArea includes selected frame's position, width and height.
        /// </remarks>
        public event EventHandler SelectedFrameAreaChanged
        {
            add
            {
                m_SelectedFrameAreaChanged += value;
            }
            remove
            {
                m_SelectedFrameAreaChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when <see cref="ScanPreviewPanel.ZoomRatio"/> changed.
        /// </summary>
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
        /// Occurs when the CanRotate90 property changed.
        /// </summary>
        public event EventHandler CanRotate90Changed
        {
            add
            {
                m_CanRotate90Changed += value;
            }
            remove
            {
                m_CanRotate90Changed -= value;
            }
        }

        #region Public method section

        public void AddFrame(Frame frame)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frame when there is no image in the ScanPreviewPanel.");
            }

            if (frame.RotateAngle < m_RotateAngleLowerBound || frame.RotateAngle > m_RotateAngleUpperBound)
            {
                throw new ArgumentException("Invalid RotateAngle of the frame: Should be between -45 to 45.", nameof(frame));
            }

            Retical retical = Retical.Frame2Retical(frame, m_Image.HorizontalResolution);
            // An aspect of 0x0 marks a frame as free. Frames added from Frame objects are never
            // aspect-locked.
            retical.CurrentAspectWidth = 0;
            retical.CurrentAspectHeight = 0;

            AddRetical(retical);
        }

        public void AddFrames(List<Frame> frames)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frame when there is no image in the ScanPreviewPanel.");
            }

            var reticalList = new List<Retical>();
            foreach (Frame frame in frames)
            {
                if (frame.RotateAngle < m_RotateAngleLowerBound || frame.RotateAngle > m_RotateAngleUpperBound)
                {
                    throw new ArgumentException(
                        $"Invalid RotateAngle of the frame with index {frames.IndexOf(frame)}: Should be between -45 to 45.",
                        nameof(frames));
                }

                Retical retical = Retical.Frame2Retical(frame, m_Image.HorizontalResolution);
                retical.CurrentAspectWidth = 0;
                retical.CurrentAspectHeight = 0;

                reticalList.Add(retical);
            }

            AddReticals(reticalList);
        }

        /// <summary>
        /// Adds a frame with the given aspectRatio range in the middle of the picture.
        /// </summary>
        /// <param name="width">
        /// frame width.
        /// </param>
        /// <param name="height">
        /// frame height.
        /// </param>
        /// <param name="fixAspectRatio">
        /// Indicates if to fix the frame's aspect ratio on manipulation.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when <see cref="Image"/> is <see langword="null"/>
        /// </exception>
        public void AddFrame(float width, float height, bool fixAspectRatio)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frame when there is no image in the ScanPreviewPanel.");
            }

            Retical retical = new Retical();
            SetFrameAspectRatio(retical, width, height);

            if (fixAspectRatio)
            {
                m_FixAspectRatioReticalList.Add(retical);

                // A locked frame keeps its requested width and height as its aspect.
                // RotateSelectedFrame90 swaps these together with the size.
                retical.CurrentAspectWidth = width;
                retical.CurrentAspectHeight = height;
            }
            else
            {
                retical.CurrentAspectWidth = 0;
                retical.CurrentAspectHeight = 0;
            }

            AddRetical(retical);
        }

        /// <summary>
        /// Removes the current selected frame of this ScanPreviewPanel.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Thrown when there's no selected frame at the moment this method
        /// is being calling.
        /// </exception>
        public void RemoveSelectedFrame()
        {
            if (SelectedIndex == -1)
            {
                throw new InvalidOperationException("There's no frame selected now.");
            }

            // The frame is removed from the fixed-aspect list first, while SelectedRetical still
            // refers to it.
            this.m_FixAspectRatioReticalList.Remove(this.SelectedRetical);
            this.m_ScanFrameReticals.RemoveAt(this.SelectedIndex);
            // After removing the last item, the index would point past the end, so it moves back
            // by one. With an empty list it becomes -1.
            if (this.SelectedIndex == this.m_ScanFrameReticals.Count)
            {
                this.SelectedIndex -= 1;
            }
            else
            {
                this.FireSelectedFrameChanged();
                this.FireSelectedFrameAreaChanged();
            }

            this.FireFrameCountChanged();

            if (this.m_ScanFrameReticals.Count == 0)
            {
                this.SelectedIndex = -1;
            }

            this.RefreshCanRotate90Property();

            // Refresh the picture.
            this.RefreshUI();
        }

        public void SetFrameAspectRatio(float width, float height)
        {
            Retical retical = SelectedRetical;
            if (retical == null)
            {
                return;
            }

            SetFrameAspectRatio(retical, width, height);
            // The frame is added to the list only once, because duplicates would need more than
            // one Remove call to unlock it.
            if (!m_FixAspectRatioReticalList.Contains(retical))
            {
                m_FixAspectRatioReticalList.Add(retical);
            }

            retical.CurrentAspectWidth = width;
            retical.CurrentAspectHeight = height;

            RefreshCanRotate90Property();

            RefreshUI();
        }

        /// <summary>
        /// Changes the SelectedRetical's aspect ration to free (set its CurrentAspectWidth and
        /// CurrentAspectHeight to 0; remove it from List of FixedAspectRatioRetical).
        /// </summary>
        public void FreeAspectRatio()
        {
            Retical retical = SelectedRetical;
            if (retical == null)
            {
                return;
            }

            retical.CurrentAspectWidth = 0;
            retical.CurrentAspectHeight = 0;
            this.m_FixAspectRatioReticalList.Remove(retical);
        }

        public void ClearFrames()
        {
            m_ScanFrameReticals.Clear();
            m_FixAspectRatioReticalList.Clear();

            FireFrameCountChanged();
            // The count event fires before the selection resets. Handlers for it may still see the
            // old SelectedIndex.
            SelectedIndex = -1;

            RefreshCanRotate90Property();
        }

        public void RotateSelectedFrame90()
        {
            if (SelectedIndex == -1)
            {
                throw new InvalidOperationException("There's no frame selected now.");
            }

            if (!CanRotate90)
            {
                throw new InvalidOperationException("Can not rotate the selected frame by 90 degrees now.");
            }

            // Rotating by 90 degrees only swaps width and height. The center and the fine angle
            // stay as they were.
            float temporaryField = SelectedRetical.Width;
            SelectedRetical.Width = SelectedRetical.Height;
            SelectedRetical.Height = temporaryField;

            if (m_FixAspectRatioReticalList.Contains(SelectedRetical))
            {
                temporaryField = SelectedRetical.CurrentAspectWidth;
                SelectedRetical.CurrentAspectWidth = SelectedRetical.CurrentAspectHeight;
                SelectedRetical.CurrentAspectHeight = temporaryField;
            }

            RefreshCanRotate90Property();
            RefreshUI();
        }
        #endregion

        #region Protected Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            // m_SuspendPainting prevents a second paint from running while one is in progress. In
            // the catch block, setting Image to null calls RefreshUI, which paints synchronously
            // through Update. That nested paint sees the flag and returns.
            lock (this)
            {
                base.OnPaint(e);

                if (m_SuspendPainting)
                {
                    return;
                }

                m_SuspendPainting = true;

                try
                {
                    var presentationArgs = new PresentationArgs(e.Graphics, e.ClipRectangle);
                    PresentationManager.Instance.Draw(this, presentationArgs);

                    var presentationInfo = presentationArgs.PresenatationInfo as ScanPreviewPresentationInfo;
                    if (presentationInfo != null)
                    {
                        // The rotate handle hit areas exist only after a successful draw. Until
                        // the first paint, hit tests find no handles.
                        this.m_RotateHandleRegions = presentationInfo.RotateHandleRegions;
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LoggerSeverity.Error, this);
                    // Dropping the image after a drawing failure stops every later paint from
                    // failing the same way. It also clears all frames.
                    this.Image = null;
                }

                m_SuspendPainting = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            UpdateImageInfo();
            UpdateScrollBarProperties();

            RefreshUI();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!ClientRectangle.Contains(e.Location))
            {
                return;
            }

            m_MouseDownLocation = e.Location;
            m_PreviousMouseLocation = e.Location;

            Capture = true;

            SetReticalOperation();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Point mouseLocation = e.Location;

            // A release at the exact press point counts as a click and selects a frame. This path
            // returns before Capture is released.
            if (mouseLocation == m_MouseDownLocation)
            {
                SelectRetical(mouseLocation);
                m_CurrentReticalOperation = null;

                return;
            }

            m_MouseDownLocation = Point.Empty;
            m_PreviousMouseLocation = Point.Empty;
            m_CurrentReticalOperation = null;

            Capture = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The hover cursor is only updated when no button is held and no operation is running.
            // This keeps the cursor fixed during a drag.
            if (e.Button == MouseButtons.None && m_CurrentReticalOperation == null)
            {
                SetCursor();
            }

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Point mouseLocation = e.Location;
            if (!ClientRectangle.Contains(e.Location))
            {
                // Mouse is out of the paintable area.
                return;
            }

            // Prepare to manipulate image or frame.
            if (m_CurrentReticalOperation == null)
            {
                var distance = new Point(mouseLocation.X - m_PreviousMouseLocation.X,
                    mouseLocation.Y - m_PreviousMouseLocation.Y);
                var origin = new Point(m_HScrollBar.Value, m_VScrollBar.Value);
                var newPosition = new Point(origin.X - distance.X, origin.Y - distance.Y);

                SetPictureLocation(newPosition);

                UpdateScrollValue();
            }
            else
            {
                // This is the total scale from image units to screen pixels: the fit ratio times
                // the user zoom.
                var zoomRatio = (float)(m_DisplayZoomRatio * m_ZoomRatio);

                // Mouse points are moved into zoomed-image coordinates by adding the picture
                // offset. The operation then divides by zoomRatio to reach image units.
                var previous = new PointF(m_PreviousMouseLocation.X + m_PictureLeftTopPoint.X,
                                          m_PreviousMouseLocation.Y + m_PictureLeftTopPoint.Y);
                var current = new PointF(mouseLocation.X + m_PictureLeftTopPoint.X,
                                         mouseLocation.Y + m_PictureLeftTopPoint.Y);

                m_CurrentReticalOperation.Run(previous, current, zoomRatio, SelectedRetical, m_ReticalOperationArguments);
            }

            // The previous location is updated on every move, so operations and panning see step
            // deltas, not the total since the press.
            m_PreviousMouseLocation = mouseLocation;

            RefreshUI();
            FireSelectedFrameAreaChanged();

            RefreshCanRotate90Property();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Initializes the  scrollBars ( <see cref = "ScanPreviewPanel.m_HScrollBar" /> and <see cref = "ScanPreviewPanel.m_VScrollBar" /> ).
        /// </summary>
        private void InitializeScrollBars()
        {
            Controls.Add(m_HScrollBar);
            Controls.Add(m_VScrollBar);

            m_HScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_VScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            m_HScrollBar.ValueChanged += ScrollBar_ValueChanged;
            m_VScrollBar.ValueChanged += ScrollBar_ValueChanged;

            m_HScrollBar.Cursor = Cursors.Arrow;
            m_VScrollBar.Cursor = Cursors.Arrow;

            UpdateScrollBarProperties();
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // This ignores value changes that the panel makes itself through UpdateScrollValue or
            // UpdateZoom. Only a user scroll moves the picture.
            if (m_SuspendScrollEvent)
            {
                return;
            }

            var pictureOffset = new PointF(m_HScrollBar.Value, m_VScrollBar.Value);
            SetPictureLocation(pictureOffset);

            RefreshUI();
        }

        /// <summary>
        /// Sets the ControlStyles to be used in this instance.
        /// </summary>
        private void SetControlStyles()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Adds a <see cref="Retical"/> to this ScanPreviewPanel.
        /// And set the SelectedIndex to be its index.
        /// </summary>
        /// <param name="retical">
        /// The retical to be added.
        /// </param>
        private void AddRetical(Retical retical)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frame when there is no image in the ScanPreviewPanel.");
            }

            ScanFrameReticals.Add(retical);
            // The new frame is always selected.
            SelectedIndex = ScanFrameReticals.Count - 1;

            RefreshCanRotate90Property();

            FireFrameCountChanged();
            RefreshUI();
        }

        /// <summary>
        /// Adds reticals to this ScanPreviewPanel.
        /// And set the SelectedIndex to be the last item of the <see cref="ScanFrameReticals"/>.
        /// </summary>
        /// <param name='reticals'>
        /// reticals to be added.
        /// </param>
        private void AddReticals(IEnumerable<Retical> reticals)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frames when there is no image in the ScanPreviewPanel.");
            }

            foreach (Retical retical in reticals)
            {
                ScanFrameReticals.Add(retical);
            }

            // Setting the index to the last frame selects the last frame added. If it was already
            // selected, no selection events are raised.
            SelectedIndex = ScanFrameReticals.Count - 1;

            RefreshCanRotate90Property();

            FireFrameCountChanged();
            RefreshUI();
        }

        /// <summary>
        /// Updates the display zoom ratio and the image size before zoom according to the
        /// current image and control size.
        /// </summary>
        private void UpdateImageInfo()
        {
            if (Image == null)
            {
                m_ImageSizeBeforeZoom = SizeF.Empty;
                return;
            }

            // Height and Width are the full control size here, scroll bars included. A zero
            // Image.Width or Image.Height would divide by zero.
            float heightRetio = (float)Height / Image.Height;
            float widthRatio = (float)Width / Image.Width;

            // Image display area occupied percentage should be 100%. 
            float zoomRatio = heightRetio < widthRatio ? heightRetio : widthRatio;

            // The smaller ratio fits the whole image in the control at zoom 1. For example, a
            // 400x300 control and a 2000x1000 image give 0.3 and 0.2. The ratio is 0.2, so the
            // image is shown at 400x200.
            m_DisplayZoomRatio = zoomRatio;

            m_ImageSizeBeforeZoom = new SizeF(Image.Width * zoomRatio,
                                              Image.Height * zoomRatio);
        }

        /// <summary>
        /// Change scroll bar properties: visibility and value range.
        /// </summary>
        /// <remarks>
        /// Call this method when:
        /// 1. Image has been changed (call <see cref="ScanPreviewPanel.UpdateImageInfo"/> first).
        /// 2. Resized.
        /// 3. <see cref="ZoomRatio"/> has been changed.
        /// </remarks>
        private void UpdateScrollBarProperties()
        {
            if (Image == null)
            {
                m_HScrollBar.Visible = false;
                m_VScrollBar.Visible = false;
                return;
            }

            // Layout is suspended while bar positions and sizes change together, then performed
            // once by ResumeLayout(true).
            SuspendLayout();

            m_VScrollBar.Left = Width - m_VScrollBar.Width;
            m_VScrollBar.Top = 0;

            m_HScrollBar.Left = 0;
            m_HScrollBar.Top = Height - m_HScrollBar.Height;

            SizeF imageSizeBeforeZoom = ImageSizeBeforeZoom;
            var imageSizeAfterZoom = new SizeF((float)(imageSizeBeforeZoom.Width * ZoomRatio),
                                               (float)(imageSizeBeforeZoom.Height * ZoomRatio));

            m_HScrollBar.Maximum = (int)Math.Round(imageSizeAfterZoom.Width);
            m_VScrollBar.Maximum = (int)Math.Round(imageSizeAfterZoom.Height);
            m_HScrollBar.SmallChange = 10;
            m_VScrollBar.SmallChange = 10;

            // Showing one scroll bar takes space from the other direction, so each need is checked
            // again against the reduced size. For example, a horizontal bar can make a vertical
            // bar necessary when the image height only just fits.
            bool needHScroll = imageSizeAfterZoom.Width > Width;
            bool needVScroll = imageSizeAfterZoom.Height > Height;
            if (needHScroll && !needVScroll)
            {
                needVScroll = imageSizeAfterZoom.Height > Height - m_HScrollBar.Height;
            }
            if (needVScroll && !needHScroll)
            {
                needHScroll = imageSizeAfterZoom.Width > Width - m_VScrollBar.Width;
            }

            // When both bars are visible, each is shortened so they do not overlap in the
            // bottom-right corner.
            if (needVScroll && needHScroll)
            {
                m_VScrollBar.Height = Height - m_HScrollBar.Height;
                m_HScrollBar.Width = Width - m_VScrollBar.Width;
            }
            else
            {
                m_VScrollBar.Height = Height;
                m_HScrollBar.Width = Width;
            }

            m_HScrollBar.Visible = needHScroll;
            m_VScrollBar.Visible = needVScroll;

            // LargeChange equals the visible span, so Maximum - LargeChange is the last scroll
            // position that still shows image content.
            m_HScrollBar.LargeChange = ClientRectangle.Width;
            m_VScrollBar.LargeChange = ClientRectangle.Height;

            // The old values are clamped into the new range so that a smaller image or a larger
            // control never leaves the scroll position past the end. The floor is 0 for the case
            // where LargeChange is larger than Maximum.
            int hValue = Math.Min(m_HScrollBar.Value, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
            hValue = Math.Max(hValue, 0);
            m_HScrollBar.Value = hValue;
            int vValue = Math.Min(m_VScrollBar.Value, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
            vValue = Math.Max(vValue, 0);
            m_VScrollBar.Value = vValue;

            ResumeLayout(true);
        }

        /// <summary>
        /// Sets the aspect ratio and size to the image.
        /// </summary>
        /// <param name='retical'>
        /// Instance of <see cref="Retical"/> to be sized.
        /// </param>
        /// <param name='width'>
        /// Width.
        /// </param>
        /// <param name="height">
        /// Height.
        /// </param>
        private void SetFrameAspectRatio(Retical retical, float width, float height)
        {
            if (m_Image == null)
            {
                throw new InvalidOperationException("Can not add frame when there is no image in the ScanPreviewPanel.");
            }

            // A new or re-aspected frame is always centered on the image and unrotated. Any
            // earlier position or angle of the frame is dropped.
            retical.OriginalPosition = new PointF(m_Image.Width / 2f, m_Image.Height / 2f);
            retical.RotateAngle = 0;

            float heightRatio = (float)m_Image.Height / height;
            float widthRatio = (float)m_Image.Width / width;
            // The smaller ratio is the largest scale at which the requested aspect still fits in
            // the image. That makes one side fill the image and the other side fit inside it.
            float ratio = heightRatio < widthRatio ? heightRatio : widthRatio;

            // Subtracting 1 keeps the new frame one unit inside the image on the side that limits
            // it. For example, an 1000x800 image with a 4:3 request gives heightRatio 266.7 and
            // widthRatio 250. The ratio is 250, so the frame is 999x749.
            retical.Width = width * ratio - 1;
            retical.Height = height * ratio - 1;

            float heightSpace = (m_Image.Height - retical.Height) / 2;
            // This is 50 display pixels turned into image units. With a display zoom of 0.5 it is
            // 100 image units. If the space above and below the frame is smaller than this, the
            // frame is shrunk.
            float danger = 50f / m_DisplayZoomRatio;

            if (heightSpace < danger)
            {
                // Both sides shrink by the same factor of the requested width and height, so the
                // aspect ratio stays as it was. The Math.Max calls below keep the size from going
                // below zero.
                float dangerAdjustRatio = Math.Min((danger - heightSpace) / width, (danger - heightSpace) / height);
                float extendWidth = width * dangerAdjustRatio;
                float extendHeight = height * dangerAdjustRatio;

                retical.Width = Math.Max(0, retical.Width - extendWidth);
                retical.Height = Math.Max(0, retical.Height - extendHeight);
            }

            FireSelectedFrameAreaChanged();
        }

        private void UpdateScrollValue()
        {
            // Setting the scroll values raises ValueChanged. Without this flag,
            // ScrollBar_ValueChanged would set the picture location again from the truncated
            // values.
            m_SuspendScrollEvent = true;
            if (m_HScrollBar.Visible)
            {
                // This is the same clamp as in UpdateScrollBarProperties. A hidden bar is forced
                // to 0 so that no offset is left behind on that axis.
                var hValue = (int)Math.Min(m_PictureLeftTopPoint.X, m_HScrollBar.Maximum - m_HScrollBar.LargeChange);
                hValue = Math.Max(hValue, 0);
                m_HScrollBar.Value = hValue;
            }
            else
            {
                m_HScrollBar.Value = 0;
            }

            if (m_VScrollBar.Visible)
            {
                var vValue = (int)Math.Min(m_PictureLeftTopPoint.Y, m_VScrollBar.Maximum - m_VScrollBar.LargeChange);
                vValue = Math.Max(vValue, 0);
                m_VScrollBar.Value = vValue;
            }
            else
            {
                m_VScrollBar.Value = 0;
            }
            m_SuspendScrollEvent = false;
        }

        private void ResetDisplaySettings()
        {
            ZoomRatio = 1;
        }

        /// <summary>
        /// A call from another thread is marshalled to the UI thread with Invoke, which blocks.
        /// Update then forces a synchronous paint.
        /// </summary>
        private void RefreshUI()
        {
            if (InvokeRequired)
            {
                MethodInvoker mi = () =>
                {
                    Invalidate();
                    Update();
                };
                Invoke(mi);
                return;
            }

            Invalidate();
            Update();
        }

        /// <summary>
        /// Updates image location and scroll bar values if needed.
        /// </summary>
        /// <remarks>
        /// This method is invoked when:
        /// 1. Setting a new Image.
        /// 2. Zoom ratio changed.
        /// </remarks>
        private void UpdateZoom()
        {
            if (m_PreviousZoomRatio == m_ZoomRatio)
            {
                return;
            }

            // This stops the scroll bar handler from moving the picture again while the scroll
            // values are updated below.
            m_SuspendScrollEvent = true;

            float newX, newY;

            if (SelectedRetical != null)
            {
                // With a frame selected, the view keeps that frame's center at the same screen
                // position across the zoom change. OriginalPosition is in image units; multiplying
                // by m_DisplayZoomRatio turns it into zoom-1 display units.
                var center = SelectedRetical.OriginalPosition;
                PointF newCenter = new PointF((float)(center.X * m_DisplayZoomRatio),
                    (float)(center.Y * m_DisplayZoomRatio));

                PointF previousNewCenter = new PointF((float)(newCenter.X * m_PreviousZoomRatio),
                    (float)(newCenter.Y * m_PreviousZoomRatio));

                PointF currentNewCenter = new PointF((float)(newCenter.X * m_ZoomRatio),
                    (float)(newCenter.Y * m_ZoomRatio));

                // This shifts the picture offset by how far the center moved between the two zoom
                // levels. For example, a center at 100 display units, zoom 1 to 2, and offset 0
                // gives 0 - 100 + 200 = 100.
                newX = m_PictureLeftTopPoint.X - previousNewCenter.X + currentNewCenter.X;
                newY = m_PictureLeftTopPoint.Y - previousNewCenter.Y + currentNewCenter.Y;
            }
            else
            {
                // With no selection, the offset scales with the zoom. This keeps the same relative
                // image point at the top-left corner; for example, 50 at zoom 2 becomes 75 at zoom
                // 3.
                newX = (float)(m_PictureLeftTopPoint.X / m_PreviousZoomRatio * m_ZoomRatio);
                newY = (float)(m_PictureLeftTopPoint.Y / m_PreviousZoomRatio * m_ZoomRatio);
            }

            // SetPictureLocation clamps the result, so the computed point may fall outside the
            // image here.
            SetPictureLocation(new PointF(newX, newY));

            UpdateScrollBarProperties();
            UpdateScrollValue();

            m_SuspendScrollEvent = false;
        }

        /// <summary>
        /// Sets the picture location, so as to lock the picture bound within the ScanPreviewPanel.
        /// </summary>
        /// <param name="newLocation">
        /// A point that determines the picture location.
        /// </param>
        private void SetPictureLocation(PointF newLocation)
        {
            // At zoom 1 the whole image fits the control, so the offset is reset and both scroll
            // bars are hidden.
            if (Image == null || m_ZoomRatio == 1)
            {
                m_PictureLeftTopPoint = Point.Empty;

                m_HScrollBar.Value = 0;
                m_VScrollBar.Value = 0;

                m_HScrollBar.Hide();
                m_VScrollBar.Hide();
                return;
            }

            SizeF imageSizeAfterZoom;
            SizeF imageSizeBeforeZoom = ImageSizeBeforeZoom;
            imageSizeAfterZoom = new SizeF((float)(imageSizeBeforeZoom.Width * m_ZoomRatio),
                                           (float)(ImageSizeBeforeZoom.Height * m_ZoomRatio));

            // Effect X
            newLocation.X = Math.Max(newLocation.X, 0);
            // This compares against the width without the vertical bar, using the same threshold
            // that UpdateScrollBarProperties uses.
            if (imageSizeAfterZoom.Width > Width - m_VScrollbarWidth)
            {
                newLocation.X = Math.Min(newLocation.X, imageSizeAfterZoom.Width - ClientRectangle.Width);
            }
            else
            {
                newLocation.X = 0;
            }

            // Effect Y
            newLocation.Y = Math.Max(newLocation.Y, 0);
            if (imageSizeAfterZoom.Height > Height - m_HScrollbarHeight)
            {
                newLocation.Y = Math.Min(newLocation.Y, imageSizeAfterZoom.Height - ClientRectangle.Height);
            }
            else
            {
                newLocation.Y = 0;
            }

            // Zooming in rounds the offset down and zooming out rounds it up, so the offset stays
            // a whole pixel as the scroll bars use. The comparison uses the last zoom change even
            // during a pan.
            if (m_PreviousZoomRatio < m_ZoomRatio)
            {
                newLocation.X = (float)Math.Floor(newLocation.X);
                newLocation.Y = (float)Math.Floor(newLocation.Y);
            }
            else
            {
                newLocation.X = (float)Math.Ceiling(newLocation.X);
                newLocation.Y = (float)Math.Ceiling(newLocation.Y);
            }

            m_PictureLeftTopPoint = newLocation;
        }

        private void SelectRetical(PointF mouseLocation)
        {
            Retical hitResult = HitTest(mouseLocation);

            if (hitResult != null)
            {
                SelectedIndex = m_ScanFrameReticals.IndexOf(hitResult);
            }
        }

        private Retical HitTest(PointF mouseLocation)
        {
            // Control coordinates plus the picture offset give zoomed-image coordinates. Contains
            // receives the total ratio to map them back.
            var imagePoint = new PointF(mouseLocation.X + m_PictureLeftTopPoint.X,
                                        mouseLocation.Y + m_PictureLeftTopPoint.Y);
            var totalRatio = (float)(m_DisplayZoomRatio * m_ZoomRatio);

            Retical hitResult = null;
            foreach (Retical retical in m_ScanFrameReticals)
            {
                if (!retical.Contains(imagePoint, totalRatio))
                {
                    continue;
                }

                if (hitResult == null)
                {
                    hitResult = retical;
                    continue;
                }

                // Where frames overlap, the one with the smallest area wins, so a small frame
                // inside a larger one can still be selected. When areas are equal, the earlier
                // frame in the list wins.
                SizeF newReticalSize = retical.Size;
                var newReticalArea = newReticalSize.Width * newReticalSize.Height;

                SizeF previoursReticalSize = hitResult.Size;
                var previousReticalArea = previoursReticalSize.Width * previoursReticalSize.Height;

                if (newReticalArea < previousReticalArea)
                {
                    hitResult = retical;
                }
            }

            return hitResult;
        }

        private void RefreshCanRotate90Property()
        {
            if (SelectedRetical == null)
            {
                this.CanRotate90 = false;
                return;
            }

            // The limit is the image size in pixels, which is the same unit the frame uses.
            RectangleF canRotateLimit = new RectangleF(PointF.Empty, m_Image.Size);
            // The copy is swapped instead of SelectedRetical, so the check has no side effect.
            // Rotating is allowed only if all four corners of the swapped copy, at the current
            // angle, stay inside the image.
            var backFrame = new Retical(SelectedRetical);
            float temporaryField = backFrame.Width;
            backFrame.Width = backFrame.Height;
            backFrame.Height = temporaryField;

            bool ltResult = RectangleUtilities.Contains(canRotateLimit, backFrame.LeftTopPoint);
            bool lbResult = RectangleUtilities.Contains(canRotateLimit, backFrame.LeftBottomPoint);
            bool rtResult = RectangleUtilities.Contains(canRotateLimit, backFrame.RightTopPoint);
            bool rbResult = RectangleUtilities.Contains(canRotateLimit, backFrame.RightBottomPoint);
            this.CanRotate90 = !(!ltResult || !lbResult || !rtResult || !rbResult);
        }

        /// <summary>
        /// Loads the rotate cursor.
        /// </summary>
        /// <exception cref="System.IO.IOException">
        /// Fail when to load the rotate cursor.
        /// </exception>
        private void LoadRotateCursor()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The cursor is an embedded resource, so its name must match the assembly's default
            // namespace and folder.
            var stream = myAssembly.GetManifestResourceStream(@"CommonControls.Resources.Rotate.cur");
            if (stream == null)
            {
                throw new System.IO.IOException("Fail to load Rotate.cur");
            }

            this.m_RotateCursor = new Cursor(stream);
        }

        /// <summary>
        /// Sets the operation arguments for image reticle view when the mouse down.
        /// </summary>
        private void SetReticalOperation()
        {
            if (SelectedRetical == null)
            {
                return;
            }

            this.m_ReticalOperationArguments.PictureBound = new RectangleF(PointF.Empty, m_Image.Size);
            // Aspect locking depends on membership in m_FixAspectRatioReticalList, not on the
            // m_LockAspectRatio field.
            this.m_ReticalOperationArguments.LockAspectRatio = this.m_FixAspectRatioReticalList.Contains(this.SelectedRetical);
            this.m_ReticalOperationArguments.MouseDownPoint = this.m_MouseDownLocation;
            this.m_ReticalOperationArguments.RotateAngleLowerBound = ScanPreviewPanel.m_RotateAngleLowerBound;
            this.m_ReticalOperationArguments.RotateAngleUpperBound = ScanPreviewPanel.m_RotateAngleUpperBound;
            // The 1-inch minimum is turned into pixels with each axis' resolution. For example, at
            // 300 dpi the minimum is 300x300.
            this.m_ReticalOperationArguments.ResizeMinimumSize = new SizeF(m_FrameMininumSize.Width * m_Image.HorizontalResolution,
                                                                           m_FrameMininumSize.Height * m_Image.VerticalResolution);

            // The live cursor position is read instead of the press location. The two can differ
            // slightly if the mouse moved after the press.
            Point mouseLocation = PointToClient(Cursor.Position);
            var imagePoint = new PointF(mouseLocation.X + m_PictureLeftTopPoint.X, mouseLocation.Y + m_PictureLeftTopPoint.Y);
            float ratio = (float)(m_ZoomRatio * m_DisplayZoomRatio);
            ReticalPointRelation relation = this.SelectedRetical.GetPointRelation(imagePoint, ratio);

            // The rotate handle is checked before the edges and the inside, so it takes priority
            // where they overlap.
            if (m_RotateHandleRegions.ContainsKey(SelectedRetical))
            {
                RectangleF rotateRegion = m_RotateHandleRegions[SelectedRetical];
                // The point is divided by the total ratio to reach image units. It is then rotated
                // about the frame center so it can be compared with the handle rectangle in the
                // frame's own axes.
                var displayMouseLocation = new PointF(imagePoint.X / ratio, imagePoint.Y / ratio);
                PointF rotationDetectPoint = AxisUtility.DoPointTransform(
                    displayMouseLocation,
                    SelectedRetical.OriginalPosition,
                    SelectedRetical.RotateAngle);
                if (rotateRegion.Contains(rotationDetectPoint))
                {
                    this.m_CurrentReticalOperation = new RotateReticalOperation();
                    PointF rotateButtonCenter = RectangleUtilities.GetRectangleCenter(rotateRegion);
                    this.m_ReticalOperationArguments.RotateButtonCenter = rotateButtonCenter;
                    return;
                }
            }
            // Only the four edges lead to a resize. Any other relation, such as a point outside
            // the frame, starts no operation, so a drag then pans the image.
            switch (relation)
            {
                case ReticalPointRelation.Inside:
                    {
                        this.m_CurrentReticalOperation = new MoveReticalOperation();
                        return;
                    }

                case ReticalPointRelation.TopEdge:
                case ReticalPointRelation.BottomEdge:
                case ReticalPointRelation.LeftEdge:
                case ReticalPointRelation.RightEdge:
                    {
                        this.m_CurrentReticalOperation = new ResizeReticalOperation();
                        this.m_ReticalOperationArguments.HookedBorder = relation;
                        return;
                    }

                default:
                    {
                        this.m_CurrentReticalOperation = null;
                        this.m_ReticalOperationArguments.HookedBorder = ReticalPointRelation.Undefined;
                        return;
                    }
            }
        }

        /// <summary>
        /// Sets the cursor according to its position in the ScanPreviewPanel.
        /// </summary>
        private void SetCursor()
        {
            if (SelectedRetical == null)
            {
                Cursor = Cursors.Arrow;
                return;
            }

            var cursor = PointToClient(Cursor.Position);
            var imagePoint = new PointF(cursor.X + m_PictureLeftTopPoint.X, cursor.Y + m_PictureLeftTopPoint.Y);
            float ratio = (float)(m_ZoomRatio * m_DisplayZoomRatio);
            ReticalPointRelation relation = SelectedRetical.GetPointRelation(imagePoint, ratio);

            if (m_RotateHandleRegions.ContainsKey(SelectedRetical))
            {
                RectangleF rotateRegion = m_RotateHandleRegions[SelectedRetical];
                var displayMouseLocation = new PointF(imagePoint.X / ratio, imagePoint.Y / ratio);
                PointF rotationDetectPoint = AxisUtility.DoPointTransform(
                    displayMouseLocation,
                    SelectedRetical.OriginalPosition,
                    SelectedRetical.RotateAngle);

                if (rotateRegion.Contains(rotationDetectPoint))
                {
                    Cursor = m_RotateCursor;
                    return;
                }
            }

            // The corner points come from the frame, so the edge midpoints follow its rotation.
            PointF translatedLT = SelectedRetical.LeftTopPoint;
            PointF translatedRT = SelectedRetical.RightTopPoint;
            PointF translatedLB = SelectedRetical.LeftBottomPoint;
            PointF translatedRB = SelectedRetical.RightBottomPoint;
            switch (relation)
            {
                case ReticalPointRelation.Inside:
                    {
                        this.Cursor = Cursors.SizeAll;
                        return;
                    }

                case ReticalPointRelation.TopEdge:
                    {
                        var topEdgeCenterPoint = new PointF((translatedLT.X + translatedRT.X) / 2,
                                                            (translatedLT.Y + translatedRT.Y) / 2);

                        Cursor = GetResizeCursor(topEdgeCenterPoint, SelectedRetical.OriginalPosition);

                        return;
                    }

                case ReticalPointRelation.BottomEdge:
                    {
                        var bottomEdgeCenterPoint = new PointF((translatedLB.X + translatedRB.X) / 2,
                                                               (translatedLB.Y + translatedRB.Y) / 2);

                        Cursor = GetResizeCursor(bottomEdgeCenterPoint, SelectedRetical.OriginalPosition);

                        return;
                    }

                case ReticalPointRelation.LeftEdge:
                    {
                        var leftCenterPoint = new PointF((translatedLT.X + translatedLB.X) / 2,
                                                        (translatedLT.Y + translatedLB.Y) / 2);

                        Cursor = GetResizeCursor(leftCenterPoint, SelectedRetical.OriginalPosition);

                        return;
                    }

                case ReticalPointRelation.RightEdge:
                    {
                        var rightCenterPoint = new PointF((translatedRT.X + translatedRB.X) / 2,
                                                          (translatedRT.Y + translatedRB.Y) / 2);

                        Cursor = GetResizeCursor(rightCenterPoint, SelectedRetical.OriginalPosition);

                        return;
                    }

                default:
                    {
                        Cursor = Cursors.Arrow;
                        return;
                    }
            }
        }

        /// <summary>
        /// Gets the resize cursor according to current mouse point.
        /// </summary>
        /// <remarks>
        /// Determines the center point of the target edge, then chooses the cursor from the
        /// direction of that point seen from the original point.
        /// --------------
        /// | NW | N | NE
        /// |----|===|---
        /// | W | O | E
        /// |----|===|---
        /// | SW | S | SE
        /// </remarks>
        /// <returns>
        /// The <see cref="Cursor"/>.
        /// </returns>
        /// <param name="centerEdgePoint">
        /// Center edge point.
        /// </param>
        /// <param name="originalPoint">
        /// Original point.
        /// </param>
        private static Cursor GetResizeCursor(PointF centerEdgePoint, PointF originalPoint)
        {
            // When X is equal, the float division gives infinity, and Atan gives 90 degrees, which
            // maps to SizeNS. When both differences are zero, the result is NaN, which fails every
            // test and returns Arrow.
            float k = (centerEdgePoint.Y - originalPoint.Y) / (centerEdgePoint.X - originalPoint.X);
            float degree = AngleUtility.RadiusToDegree((float)Math.Atan(k));

            // Atan folds opposite directions together, so both ends of an edge axis get the same
            // double-headed cursor. The bands are 45 degrees wide around the horizontal, the
            // vertical and the diagonals.
            if (degree < -67.5 || degree > 67.5)
            {
                return Cursors.SizeNS;
            }
            if (degree < -22.5 && degree > -67.5)
            {
                return Cursors.SizeNESW;
            }
            if (degree > 22.5 && degree < 67.5)
            {
                return Cursors.SizeNWSE;
            }
            if (degree > -22.5 && degree < 22.5)
            {
                return Cursors.SizeWE;
            }

            return Cursors.Arrow;
        }

        #region Fire events
        private void FireFrameCountChanged()
        {
            if (m_FrameCountChanged != null)
            {
                m_FrameCountChanged(this, EventArgs.Empty);
            }
        }

        private void FireSelectedFrameChanged()
        {
            if (m_SelectedFrameChanged != null)
            {
                m_SelectedFrameChanged(this, EventArgs.Empty);
            }
        }

        private void FireSelectedFrameAreaChanged()
        {
            if (m_SelectedFrameAreaChanged != null)
            {
                m_SelectedFrameAreaChanged(this, EventArgs.Empty);
            }
        }

        private void FireZoomRatioChanged()
        {
            if (m_ZoomRatioChanged != null)
            {
                m_ZoomRatioChanged(this, EventArgs.Empty);
            }
        }

        private void FireCanRotate90Changed()
        {
            if (m_CanRotate90Changed != null)
            {
                m_CanRotate90Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> if managed resources should be disposed; otherwise, <see langword="false" />.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScanPreviewPanel
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
