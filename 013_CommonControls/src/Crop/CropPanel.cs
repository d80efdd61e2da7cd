/*
 * A user control that holds one crop rectangle, which can be rotated, and lets the user move,
 * resize, rotate or redraw it with the mouse. Painting is handed to a presentation manager, which
 * reports back where the rotate button was drawn. That region is then used both to choose the
 * cursor shape and to choose an operation at mouse-down, so the button can only be hit after at
 * least one paint. Mouse-down picks an operation object from where the pointer lies relative to
 * the retical, each left-button move runs it on the step since the last move, and mouse-up clears
 * it. Size, position and angle are snapshotted before each change and compared afterwards, and
 * each one that differs raises its own event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Reticals;
using CommonControls.Utility;
using System.Reflection;
using System.IO;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.Crop
{
    /// <summary>
    /// Description:
    /// Work for manual crop a image.User can do the basic operation on the reticle,
    /// such as move the reticle,resize it and rotate it.
    /// </summary>
    [ToolboxItem(false)]
    public class CropPanel : UserControl,IPresentationSeparated
    {
        /// <summary>
        /// One argument object reused by every operation; SetOperation refills the bound, aspect
        /// lock, mouse-down point and minimum size before each drag, plus the hooked border or the
        /// rotate button center.
        /// </summary>
        private readonly ReticalOperationArguments m_ReticalOperationArguments = new ReticalOperationArguments();

        /// <summary>
        /// The single retical being edited. Public setters and mouse operations all change it in
        /// place, and the CropRetical property hands out this same instance.
        /// </summary>
        private Retical m_CropRetical = new Retical();
        /// <summary>
        /// Operation chosen at mouse-down; it stays null when no drag is running, and then
        /// OnMouseMove only updates the cursor.
        /// </summary>
        private ReticalOperation m_Operation;
        private PointF m_MouseDownLocation;
        private bool m_LockAspectRatio = true;
        /// <summary>
        /// Pointer position from the previous move event. Operations receive it with the current
        /// position, so each Run works on the step since the last move rather than since
        /// mouse-down.
        /// </summary>
        private PointF m_OriginMouseLocation;
        /// <summary>
        /// Ratio set by SetAspectRatio; while the lock is off, resizing overwrites it with the
        /// retical's own width and height.
        /// </summary>
        private float m_CurrentAspectRatioWidth;
        private float m_CurrentAspectRatioHeight;
        /// <summary>
        /// Control size that the retical was last scaled for; OnResize divides the new size by this
        /// to get its scale factors.
        /// </summary>
        private Size m_CurrentControlSize = new Size(-1, -1);
        /// <summary>
        /// Minimum size handed to resize operations; it stays positive infinity in both axes until
        /// a caller sets it.
        /// </summary>
        private SizeF m_MinimumCropSize = new SizeF(float.PositiveInfinity, float.PositiveInfinity);
        private IContainer components;

        #region Constructor,Event and event firing
        /// <summary>
        /// Builds a default 100 by 100 retical at (100,100) with a 1:1 ratio after the designer
        /// setup, then loads the rotate cursor, so construction throws IOException if that embedded
        /// resource is missing.
        /// </summary>
        public CropPanel()
        {
            InitializeComponent();

            m_CropRetical.OriginalPosition = (PointF)new Point(100, 100);
            m_CropRetical.Width = 100F;
            m_CropRetical.Height = 100F;
            m_CropRetical.RotateAngle = 0F;
            m_CurrentAspectRatioWidth = 1F;
            m_CurrentAspectRatioHeight = 1F;

            this.Visible = true;
            // Double buffering matters here because RefreshUi repaints on every drag step.
            this.DoubleBuffered = true;
            LoadRotateCursor();
        }

        /// <summary>
        /// Resize the Retical with a given aspect ratio
        /// </summary>
        public void SetAspectRatio(float width, float height)
        {
            // Zero or negative ratios are ignored and leave ratio and retical unchanged; this also
            // keeps the divisions below from dividing by zero.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            // Copy taken before any change, so the events at the end fire only for values that
            // really changed.
            Retical oldRetical = new Retical(m_CropRetical);
            m_CurrentAspectRatioWidth = width;
            m_CurrentAspectRatioHeight = height;
            m_CropRetical.CurrentAspectWidth = width;
            m_CropRetical.CurrentAspectHeight = height;

            // Picks the larger scale at which both sides still fit the control. For example, a
            // 400x300 control with a 4:3 ratio gives 300/3=100 and 400/4=100, so the retical
            // becomes 399x299 centred at (200,150).
            float newSizeForHeight = this.Height / CurrentAspectRatioHeight;
            float newSizeForWidth = this.Width / CurrentAspectRatioWidth;
            float newSize = newSizeForHeight < newSizeForWidth ? newSizeForHeight : newSizeForWidth;

            m_CropRetical.OriginalPosition = new PointF(this.Width / 2F, this.Height / 2F);

            m_CropRetical.Width = CurrentAspectRatioWidth * newSize - 1;
            m_CropRetical.Height = CurrentAspectRatioHeight * newSize - 1;

            m_CropRetical.RotateAngle = 0;

            // Vertical gap left above the retical. Continuing the example, (300-299)/2 = 0.5,
            // which is under 50, so the retical is shrunk.
            float extraSpaceForReticle = (this.Height - m_CropRetical.Height) / 2F;
            //leave a space for rotate operate.the rotate button is attach to the top of reticle
            if (extraSpaceForReticle < 50)
            {
                // The smaller of the two scales keeps the ratio while the larger reduction equals
                // the missing gap. For example, 49.5/4=12.375 is chosen, so the width drops by
                // 49.5 and the height by 37.125; Math.Max keeps both sides from going negative.
                float releaseScale = Math.Min((50 - extraSpaceForReticle) / (float)width,
											  (50 - extraSpaceForReticle) / (float)height);
                float releaseWidth = width * releaseScale;
                float releaseHeight = height * releaseScale;
                m_CropRetical.Width = Math.Max(0, m_CropRetical.Width - releaseWidth);
                m_CropRetical.Height = Math.Max(0, m_CropRetical.Height - releaseHeight);
            }

            if (oldRetical.OriginalPosition != m_CropRetical.OriginalPosition)
            {
                FireOriginalPositionChangedEvent();
            }

            if (oldRetical.RotateAngle != m_CropRetical.RotateAngle)
            {
                FireRotateAngleChangedEvent();
            }

            if (oldRetical.Size != m_CropRetical.Size)
            {
                FireCropSizeChangedEvent();
            }

            // Repaint comes after the events, so handlers run before the new frame is drawn.
            RefreshUi();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Drawing is delegated; the rotate button region is copied back from the returned
            // info, so hit tests match the last drawn frame. Exceptions are logged rather than
            // allowed to leave the paint handler.
            try
            {
                PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                PresentationManager.Instance.Draw(this, args);
                CropPanelPresentationInfo presentationInfo = args.PresenatationInfo as CropPanelPresentationInfo;
                if (presentationInfo != null)
                {
                    this.RotateButtonRegion = presentationInfo.RotateButtonRegion;
                }
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogMask.Error, this);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Capture keeps move and release events coming while the pointer leaves the control
            // during a drag.
            Capture = true;

            m_MouseDownLocation = (PointF)e.Location;
            m_OriginMouseLocation = (PointF)e.Location;
            // The operation is chosen before the previous reference is stored, so SetOperation
            // sees the retical as it was at press time.
            SetOperation((PointF)e.Location);
            // Stores a reference, not a copy. While it still refers to m_CropRetical, no new
            // retical has been started in this drag.
            m_PreviousRetical = m_CropRetical;

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            //this hack for click on a existed reticle and release it again.
            //it will redraw a reticle for exchange the target to screen effect
            if (m_Operation is NewReticalOperation && m_MouseDownLocation == (PointF)e.Location)
            {
                // The restored copy replaces the current instance, so anyone holding the old
                // CropRetical reference no longer sees the live one.
                m_CropRetical = new Retical(m_PreviousRetical);
                RefreshUi();
            }

            Capture = false;

            // Clearing the operation ends the drag, so later moves only update the cursor until
            // the next press.
            m_MouseDownLocation = (PointF)Point.Empty;
            m_OriginMouseLocation = (PointF)Point.Empty;
            m_Operation = null;

            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point eLocation = e.Location;
            // Clamps the pointer to the range 0..Width by 0..Height. For example, (-5,500) in a
            // 400x300 control becomes (0,300), so operations never receive points beyond the panel
            // edge.
            eLocation.X = Math.Max(0, eLocation.X);
            eLocation.X = Math.Min(this.Width, eLocation.X);
            eLocation.Y = Math.Max(0, eLocation.Y);
            eLocation.Y = Math.Min(this.Height, eLocation.Y);

            // Only a left-button drag with a chosen operation edits the retical; every other move
            // just reshapes the cursor.
            if ((e.Button & MouseButtons.Left) != 0 && m_Operation != null)
            {
                bool isRealOperation = true;
                //this part guarantee that there is no reticle when mouse click once. check if it a real
                //moving operation against a click operation
                if ((m_Operation is NewReticalOperation) && object.ReferenceEquals(m_PreviousRetical, m_CropRetical))
                {
                    // A press outside the retical becomes a new retical only after the pointer
                    // moves at least the system drag size in either axis. If that size were 4x4, a
                    // 3-pixel move in both axes would still count as a click.
                    Size dragSize = SystemInformation.DragSize;
                    float dragXDistance = eLocation.X - m_MouseDownLocation.X;
                    float dragYDistance = eLocation.Y - m_MouseDownLocation.Y;

                    if (Math.Abs(dragXDistance) >= dragSize.Width || Math.Abs(dragYDistance) >= dragSize.Height)
                    {
                        // The new retical starts at the press point with zero size and angle.
                        // Replacing the instance makes the reference check above fail on later
                        // moves, so the creation event fires once per drag.
                        m_CropRetical = new Retical(m_MouseDownLocation, 0, 0, 0, 0, 0);
                        m_CropRetical.OriginalPosition = m_MouseDownLocation;
                        m_CropRetical.RotateAngle = m_CropRetical.Height = m_CropRetical.Width = 0;
                        FireNewReticalStartCreatingEvent();
                    }
                    else
                    {
                        // Below the threshold nothing runs and no event is raised.
                        isRealOperation = false;
                    }
                }

                if (isRealOperation)
                {
                    // Snapshots taken before Run, so the comparisons below detect only what this
                    // single step changed.
                    SizeF originalSize = CropSize;
                    PointF originalReticalOriginalPosition = m_CropRetical.OriginalPosition;
                    float originalReticalRotateAngle = m_CropRetical.RotateAngle;

                    // Run gets the previous and current pointer positions, a scale of 1.0 and the
                    // retical to change in place. It reports whether it did anything; only then is
                    // the control repainted and events checked.
                    bool succeedOperate = m_Operation.Run(m_OriginMouseLocation, (PointF)eLocation, 1.0F, m_CropRetical,
                                                          m_ReticalOperationArguments);
                    if (succeedOperate)
                    {
                        RefreshUi();
                        if (originalSize != CropSize)
                        {
                            FireCropSizeChangedEvent();
                            // With the lock off, the current ratio follows the retical's actual
                            // sides, clamped at zero.
                            if (!LockAspectRatio)
                            {
                                m_CurrentAspectRatioHeight = Math.Max(0, m_CropRetical.Height);
                                m_CurrentAspectRatioWidth = Math.Max(0, m_CropRetical.Width);
                            }
                        }

                        if (originalReticalOriginalPosition != OriginalPosition)
                        {
                            FireOriginalPositionChangedEvent();
                        }

                        if (originalReticalRotateAngle != RotateAngle)
                        {
                            FireRotateAngleChangedEvent();
                        }
                    }
                }
            }
            else
            {
                // SetCursor reads the global cursor position itself, not the clamped location.
                SetCursor();
            }

            // Updated on every move, so the next Run step starts from the last seen position.
            m_OriginMouseLocation = (PointF)eLocation;
            base.OnMouseMove(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A zero size is skipped, so it never becomes the stored divisor.
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            if (m_CurrentControlSize != this.Size)
            {
                // Axes are scaled separately, so a non-uniform resize changes the retical's shape.
                // For example, going from 200x100 to 400x100 turns a 40x20 retical at (50,50) into
                // 80x20 at (100,50). The angle is kept and no events are raised.
                float xScale = this.Width / (float)m_CurrentControlSize.Width;
                float yScale = this.Height / (float)m_CurrentControlSize.Height;
                PointF reticalOriginalPosition = m_CropRetical.OriginalPosition;
                m_CropRetical.OriginalPosition = new PointF(reticalOriginalPosition.X * xScale, reticalOriginalPosition.Y * yScale);
                m_CropRetical.Width = m_CropRetical.Width * xScale;
                m_CropRetical.Height = m_CropRetical.Height * yScale;

                m_CurrentControlSize = this.Size;
            }
        }

        /// <summary>
        /// On becoming visible, if any corner lies outside the control, the retical is recentred
        /// and its angle reset to zero; its size is kept and no events fire.
        /// </summary>
        private void CropPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }

            RectangleF boundRectangle = new RectangleF(PointF.Empty, this.Size);

            if (!boundRectangle.Contains(m_CropRetical.LeftTopPoint) || !boundRectangle.Contains(m_CropRetical.LeftBottomPoint)
                || !boundRectangle.Contains(m_CropRetical.RightTopPoint) || !boundRectangle.Contains(m_CropRetical.RightBottomPoint))
            {
                m_CropRetical.OriginalPosition = RectangleUtilities.GetRectangleCenter(boundRectangle);
                m_CropRetical.RotateAngle = 0;
            }
        }

        /// <summary>
        /// Private backing delegates; the public events below only forward add and remove to them.
        /// </summary>
        private event EventHandler m_CropSizeChanged;
        private event EventHandler m_RotateAngleChanged;
        private event EventHandler m_OriginalPositionChanged;
        private event EventHandler m_NewReticalStartCreating;
        #endregion

        #region Propery
        /// <summary>
        /// Setting an equal size is ignored. Otherwise width and height change and the event fires,
        /// but no repaint is requested here.
        /// </summary>
        public SizeF CropSize
        {
            get
            {
                return new SizeF(m_CropRetical.Width, m_CropRetical.Height);
            }
            set
            {
                if (m_CropRetical.Width == value.Width && m_CropRetical.Height == value.Height)
                {
                    return;
                }

                m_CropRetical.Width = value.Width;
                m_CropRetical.Height = value.Height;
                FireCropSizeChangedEvent();
            }
        }

        /// <summary>
        /// Returns the live instance; changes made through it raise no events and trigger no
        /// repaint.
        /// </summary>
        public Retical CropRetical
        {
            get
            {
                return m_CropRetical;
            }
        }

        /// <summary>
        /// Same pattern as CropSize: equal values are ignored and no repaint is requested.
        /// </summary>
        public float RotateAngle
        {
            get
            {
                return m_CropRetical.RotateAngle;
            }
            set
            {
                if (value == m_CropRetical.RotateAngle)
                {
                    return;
                }
                m_CropRetical.RotateAngle = value;
                FireRotateAngleChangedEvent();
            }
        }

        public PointF OriginalPosition
        {
            get
            {
                return m_CropRetical.OriginalPosition;
            }
            set
            {
                if (m_CropRetical.OriginalPosition == value)
                {
                    return;
                }

                m_CropRetical.OriginalPosition = value;
                FireOriginalPositionChangedEvent();
            }
        }

        /// <summary>
        /// Corner points are read straight from the retical and reflect its current rotation state.
        /// </summary>
        public PointF LeftTopPoint
        {
            get
            {
                return m_CropRetical.LeftTopPoint;
            }
        }

        public PointF LeftBottomPoint
        {
            get
            {
                return m_CropRetical.LeftBottomPoint;
            }
        }

        public PointF RightTopPoint
        {
            get
            {
                return m_CropRetical.RightTopPoint;
            }
        }

        public PointF RightBottomPoint
        {
            get
            {
                return m_CropRetical.RightBottomPoint;
            }
        }

        /// <summary>
        /// Read only when a drag starts, in SetOperation, so a change during a drag affects the
        /// next drag.
        /// </summary>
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

        public float CurrentAspectRatioWidth
        {
            get
            {
                return m_CurrentAspectRatioWidth;
            }
        }

        public float CurrentAspectRatioHeight
        {
            get
            {
                return m_CurrentAspectRatioHeight;
            }
        }

        #endregion

        #region public Event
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

        public event EventHandler OriginalPositionChanged
        {
            add
            {
                m_OriginalPositionChanged += value;
            }
            remove
            {
                m_OriginalPositionChanged -= value;
            }
        }

        public event EventHandler RotateAngleChanged
        {
            add
            {
                m_RotateAngleChanged += value;
            }
            remove
            {
                m_RotateAngleChanged -= value;
            }
        }

        public event EventHandler NewReticalStartCreating
        {
            add
            {
                m_NewReticalStartCreating += value;
            }
            remove
            {
                m_NewReticalStartCreating -= value;
            }
        }
        #endregion

        private RectangleF m_RotateButtonRegion;
        private Retical m_PreviousRetical;
        private Cursor m_RotateCursor;

        /// <summary>
        /// Set only from OnPaint; until the first paint it is empty, and Contains on it returns
        /// false, so rotate hit tests fail.
        /// </summary>
        private RectangleF RotateButtonRegion
        {
            get
            {
                return m_RotateButtonRegion;
            }
            set
            {
                m_RotateButtonRegion = value;
            }
        }

        private RectangleF PanelRectangle
        {
            get
            {
                return new RectangleF(Point.Empty, this.Size);
            }
        }

        /// <summary>
        /// Copied into the operation arguments at mouse-down, so a change takes effect on the next
        /// drag.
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

        /// <summary>
        /// Calls from other threads are marshalled to the UI thread. Invalidate followed by Update
        /// paints at once instead of waiting for the message queue.
        /// </summary>
        private void RefreshUi()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.RefreshUi));
                return;
            }

            Invalidate();
            Update();
        }

        private void LoadRotateCursor()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The name must match the embedded resource exactly; a null stream means it was not
            // found.
            Stream stream = assembly.GetManifestResourceStream("CommonControls.Resources.Rotate.cur");
            if (stream == null)
            {
                throw new IOException("Fail to load Rotate.cur");
            }

            m_RotateCursor = new Cursor(stream);
        }

        /// <summary>
        /// The rotate button is tested first, so it wins over edges and the inside area. The
        /// pointer is mapped through the retical's center and angle before being compared with the
        /// button region.
        /// </summary>
        private void SetCursor()
        {
            Point clientPoint = this.PointToClient(Cursor.Position);
            PointF mouseLocation = new PointF(clientPoint.X, clientPoint.Y);
            ReticalPointRelation mousePointRelation = m_CropRetical.GetPointRelation(mouseLocation, 1.0F); //relation to Retical

            PointF mouseLocaltion = new PointF(mouseLocation.X, mouseLocation.Y);
            PointF inverseAngleCursorPoint = AxisUtility.DoPointTransform(mouseLocaltion, m_CropRetical.OriginalPosition,
                                                                          m_CropRetical.RotateAngle);
            if (RotateButtonRegion.Contains(inverseAngleCursorPoint))//relation to RotateButton
            {
                Cursor = m_RotateCursor;
                return;
            }

            PointF leftTopPoint = m_CropRetical.LeftTopPoint;
            PointF rightTopPoint = m_CropRetical.RightTopPoint;
            PointF leftBottomPoint = m_CropRetical.LeftBottomPoint;
            PointF rightBottomPoint = m_CropRetical.RightBottomPoint;

            switch (mousePointRelation)
            {
                case ReticalPointRelation.Inside:
                    Cursor = Cursors.SizeAll;
                    return;

                case ReticalPointRelation.TopEdge:
                    // Each edge case takes the midpoint of that edge and picks a resize cursor
                    // from its direction relative to the retical center.
                    PointF topCenter = new PointF((leftTopPoint.X + rightTopPoint.X) / 2, (leftTopPoint.Y + rightTopPoint.Y) / 2);
                    Cursor = GetResizeCursor(topCenter, m_CropRetical.OriginalPosition, m_CropRetical.Width, m_CropRetical.Height);
                    return;

                case ReticalPointRelation.BottomEdge:
                    PointF bottomCenter = new PointF((leftBottomPoint.X + rightBottomPoint.X) / 2, (leftBottomPoint.Y + rightBottomPoint.Y) / 2);
                    Cursor = GetResizeCursor(bottomCenter, m_CropRetical.OriginalPosition, m_CropRetical.Width, m_CropRetical.Height);
                    return;

                case ReticalPointRelation.LeftEdge:
                    PointF leftCenter = new PointF((leftTopPoint.X + leftBottomPoint.X) / 2, (leftTopPoint.Y + leftBottomPoint.Y) / 2);
                    Cursor = GetResizeCursor(leftCenter, m_CropRetical.OriginalPosition, m_CropRetical.Width, m_CropRetical.Height);
                    return;

                case ReticalPointRelation.RightEdge:
                    PointF rightCenter = new PointF((rightTopPoint.X + rightBottomPoint.X) / 2, (rightTopPoint.Y + rightBottomPoint.Y) / 2);
                    Cursor = GetResizeCursor(rightCenter, m_CropRetical.OriginalPosition, m_CropRetical.Width, m_CropRetical.Height);
                    return;

                default:
                    Cursor = Cursors.Arrow;
                    return;
            }
        }

        /// <summary>
        /// Uses the slope from center to edge midpoint; Atan folds opposite directions together, so
        /// only the axis matters. For the top edge of an unrotated retical dx is 0, the slope is
        /// infinite, the angle is 90 and the cursor is SizeNS. A midpoint at (+10,+10) gives 45
        /// degrees, which is down-right on screen, and the cursor is SizeNWSE. Only exact 0/0
        /// yields NaN, where width or height decides.
        /// </summary>
        private static Cursor GetResizeCursor(PointF centerEdgePoint, PointF originalPoint, float width, float height)
        {
            float tmp = (centerEdgePoint.Y - originalPoint.Y) / (centerEdgePoint.X - originalPoint.X);
            float angleInDegree = AngleUtility.RadiusToDegree((float)Math.Atan(tmp));
            if (angleInDegree < -67.5 || angleInDegree > 67.5)
            {
                return Cursors.SizeNS;
            }
            else if (angleInDegree < -22.5 && angleInDegree > -67.5)
            {
                return Cursors.SizeNESW;
            }
            else if (angleInDegree > 22.5 && angleInDegree < 67.5)
            {
                return Cursors.SizeNWSE;
            }
            //angleDegree between -22.5 and 22.5
            else if (angleInDegree > -22.5 && angleInDegree < 22.5)
            {
                return Cursors.SizeWE;
            }
            //if it is a Nan,it means of the dividend or divisor(i.e.centerEdgePoint.X - originalPoint.X) is 0,so try to judge 
            //it by the Width or Height.
            else 
            {
                if (float.IsNaN(angleInDegree))
                {
                    if (width == 0)
                    {
                        return Cursors.SizeWE;
                    }
                    if (height == 0)
                    {
                        return Cursors.SizeNS;
                    }
                }
            }
            return Cursors.Arrow;
        }

        private void SetOperation(PointF cursorPosition)
        {
            // Shared arguments are filled before choosing, so every operation created below sees
            // the same bound, lock, press point and minimum size.
            m_ReticalOperationArguments.PictureBound = this.PanelRectangle;
            m_ReticalOperationArguments.LockAspectRatio = this.LockAspectRatio;
            m_ReticalOperationArguments.MouseDownPoint = cursorPosition;
            m_ReticalOperationArguments.ResizeMinimumSize = m_MinimumCropSize;

            ReticalPointRelation pointRelation = m_CropRetical.GetPointRelation(cursorPosition, 1.0F);
            // The pointer is mapped through the retical's center and angle, as in SetCursor, so
            // both use the same hit test for the rotate button.
            PointF inverseAngleCursorPoint = AxisUtility.DoPointTransform(cursorPosition, m_CropRetical.OriginalPosition,
                                                                          m_CropRetical.RotateAngle); 
            PointF center;
            RectangleF rotateButtonRectangle = this.RotateButtonRegion;

            //if the cursor is on rotateButton
            if (rotateButtonRectangle.Contains(inverseAngleCursorPoint))
            {
                m_Operation = new RotateReticalOperation();
                center = RectangleUtilities.GetRectangleCenter(m_RotateButtonRegion);
                m_ReticalOperationArguments.RotateButtonCenter = new PointF
                    (RotateButtonRegion.Left + RotateButtonRegion.Width / 2, RotateButtonRegion.Top + RotateButtonRegion.Height / 2);
                m_ReticalOperationArguments.RotateButtonCenter = center;
                return;
            }

            switch (pointRelation)
            {
                case ReticalPointRelation.Inside:
                    m_Operation = new MoveReticalOperation();
                    return;

                case ReticalPointRelation.TopEdge:
                case ReticalPointRelation.BottomEdge:
                case ReticalPointRelation.LeftEdge:
                case ReticalPointRelation.RightEdge:
                    m_Operation = new ResizeReticalOperation();
                    // HookedBorder tells the resize operation which edge is dragged. It is written
                    // only here and in the default case, so other operations leave the previous
                    // value in place.
                    m_ReticalOperationArguments.HookedBorder = pointRelation;
                    return;

                case ReticalPointRelation.OutSide:
                    // Only marks the intent; OnMouseMove creates the retical once the drag
                    // threshold is passed.
                    m_Operation = new NewReticalOperation();
                    return;

                default:
                    // Any other relation leaves no operation, so the drag does nothing.
                    m_Operation = null;
                    m_ReticalOperationArguments.HookedBorder = ReticalPointRelation.Undefined;
                    return;
            }
        }

        private void FireOriginalPositionChangedEvent()
        {
            // The null check covers the case of no subscribers; handlers get this control and
            // empty arguments.
            if (m_OriginalPositionChanged != null)
            {
                m_OriginalPositionChanged(this, EventArgs.Empty);
            }
        }

        private void FireRotateAngleChangedEvent()
        {
            if (m_RotateAngleChanged != null)
            {
                m_RotateAngleChanged(this, EventArgs.Empty);
            }
        }

        private void FireCropSizeChangedEvent()
        {
            if (m_CropSizeChanged != null)
            {
                m_CropSizeChanged(this, EventArgs.Empty);
            }
        }

        private void FireNewReticalStartCreatingEvent()
        {
            if (m_NewReticalStartCreating != null)
            {
                m_NewReticalStartCreating(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container; the rotate cursor is not part of it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: transparent background, a 160x155 default size and the VisibleChanged
        /// hook that recentres an out-of-bounds retical.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.Transparent;
            this.Name = "CropPanel";
            this.Size = new Size(160, 155);
            this.VisibleChanged += new EventHandler(this.CropPanel_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
