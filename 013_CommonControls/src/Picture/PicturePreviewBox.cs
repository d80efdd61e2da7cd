namespace CommonControls.Picture
{
    using Image = System.Drawing.Image;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Inkjet.Core.Media;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// <para>Displays an image that is contained in a Bitmap or Icon. </para>
    /// <para> The Both a ComponentModel.Bitmap and an Icon can be drawn in a PreviewBox control. </para>
    /// <para>The Image property specifies the image to display.</para>
    /// <para>The SizeMode property specifies whether the image is placed in the upper-left corner of the
    ///     System.Windows.Forms.PreviewBox control, center of control, or stretch the image.</para>
    /// <para>Only one graphic format can be displayed in a System.Windows.Forms.PreviewBox control at a time. To
    ///     display a combination of text and graphics, place both the PreviewBox control and
    ///     a control that contains text, such as a Label control, in a container control,
    ///     such as a Panel.</para>
    /// </summary>
    /// <remarks>
    /// <para>This control is used to display images in *.bmp,*.gif,*.jpg or *.png format.</para>
    /// <para>This control implements IPresentationSeparated interface</para>
    /// <para>The BorderThickness and BorderColor property are changeable</para>
    /// <para>If OperationButtonsVisiable property is set to true, the control shows zoom and rotate operation buttons </para>
    /// </remarks>
    [Designer(typeof(PicturePreviewBoxDesigner))]
    [DefaultProperty("Image")]
    public class PicturePreviewBox : Control, IPresentationSeparated
    {
        /// <summary>
        /// <para>Displays an image that is contained in a Bitmap or Icon. </para>
        /// <para> The Both a ComponentModel.Bitmap and an Icon can be drawn in a PreviewBox control. </para>
        /// </summary>
        public PicturePreviewBox()
        {
            // Double buffering, full repaint on resize and painting only in WM_PAINT keep the
            // image and the overlaid buttons from flickering while dragging or zooming.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The tool tip is created before the mouse handlers are hooked, because the leave
            // handler calls ShowToolTip.
            m_ToolTip = new ToolTip();
            InitialMouseOperations();
        }

        /// <summary>
        /// <para>The border thickness;</para>
        /// </summary>
        private int m_BorderThickness = 3;

        /// <summary>
        /// <para>The border color;</para>
        /// </summary>
        private Color m_BorderColor = Color.Black;

        /// <summary>
        /// <para>The image to draw.</para>
        /// </summary>
        private Image m_Image;

        /// <summary>
        /// <para>The size mode</para>
        /// </summary>
        private PreviewSizeMode m_SizeMode;

        /// <summary>
        /// <para>Zoom and Rotate buttons</para>
        /// </summary>
        private List<ElementButton> m_ElementButtons = new List<ElementButton>();

        /// <summary>
        /// Offset of Zoom and Rotate buttons, x and y are the same, the two values are the ratio to Parent Control width/height
        /// </summary>
        private readonly float m_ButtonOffsetSizeRatioToParent = 0.05f;

        /// <summary>
        /// <para>The offset </para>
        /// </summary>
        private readonly SizeF m_ButtonOffSet = new SizeF(20, 20);

        /// <summary>
        /// <para>Size of Zoom and Rotate buttons</para>
        /// </summary>
        private readonly SizeF m_ButtonWidth = new SizeF(20, 20);

        /// <summary>
        /// <para>Whether show operation buttons</para>
        /// </summary>
        private bool m_OperationButtonsVisiable;

        /// <summary>
        /// <para>Whether enable operation buttons</para>
        /// </summary>
        private bool m_OperationButtonsEnable;

        /// <summary>
        /// <para>To save image info for view report(zoom and offset)</para>
        /// </summary>
        private ImageInfo m_SaveImageInfo;

        /// <summary>
        /// <para>tool tip to  show text</para>
        /// </summary>
        private readonly ToolTip m_ToolTip;

        /// <summary>
        /// <para>Dragging flag</para>
        /// </summary>
        private bool m_bDragging;

        /// <summary>
        /// <para>Start point when dragging</para>
        /// </summary>
        private Point m_DraggingStartPoint;

        /// <summary>
        /// <para>Time of last mouse move</para>
        /// </summary>
        private DateTime m_TimeLastMove;

        /// <summary>
        /// <para>Timer to detect hover state of mouse</para>
        /// </summary>
        private Timer m_TimerCheckHover;

        /// <summary>
        /// <para>Mouse down flag</para>
        /// </summary>
        private bool m_bMouseDown;

        /// <summary>
        /// <para>Rectangle of Image</para>
        /// </summary>
        private RectangleF m_OccupiedRectangle;

        /// <summary>
        /// <para>Paint failed event</para>
        /// </summary>
        private EventHandler m_PaintFailedEvent;

        /// <summary>
        /// <para>Image information presentation</para>
        /// </summary>
        private readonly PicturePreviewBoxPresentationInfo m_PresentationInfo =
            new PicturePreviewBoxPresentationInfo();

        /// <summary>
        /// <para>Gets or sets the image that is displayed by PreviewBox.</para>
        /// </summary>
        /// <value>
        /// <para>An System.Drawing.Image representing the System.Drawing.Image to
        ///     display in the PreviewBox control. The default is null.</para>
        /// </value>
        [Description("Gets or sets the image that is displayed by PicturePreviewBox.")]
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
                // Assigning the same image does nothing, so the buttons and the pan state survive
                // a repeated assignment.
                if (m_Image == value)
                {
                    return;
                }

                m_Image = value;
                // Clearing the buttons makes the next paint rebuild them around the new image
                // rectangle.
                m_ElementButtons.Clear();
                RefreshUi();
            }
        }

        /// <summary>
        /// <para>Gets or sets the size and position of the image when the image is bigger than the control.</para>
        /// </summary>
        /// <value>
        ///     <para>One of the PreviewSizeMode values. The default is ZoomAndShrink.</para>
        /// </value>
        [Category("Appearance")]
        [Description("Indicates how the image is displayed.")]
        [DefaultValue(PreviewSizeMode.ZoomAndShrink)]
        public PreviewSizeMode SizeMode
        {
            get
            {
                return m_SizeMode;
            }
            set
            {
                if (m_SizeMode == value)
                {
                    return;
                }

                m_SizeMode = value;
                RefreshUi();
            }
        }

        /// <summary>
        ///  Gets or sets the thickness of the image border.
        /// </summary>
        /// <value>
        /// <para> Thickness of the image border. The default is 3.</para>
        /// </value>
        [Description("Indicates the thickness of the image border.")]
        [Category("Appearance")]
        [DefaultValue(3)]
        public int BorderThickness
        {
            get
            {
                return m_BorderThickness;
            }
            set
            {
                // Values outside 0 to 10 are silently ignored rather than clamped, so the old
                // thickness stays in effect.
                if (m_BorderThickness == value || value < 0 || value > 10)
                {
                    return;
                }

                m_BorderThickness = value;
                RefreshUi();
            }
        }

        /// <summary>
        ///  Gets or sets the color of the image border.
        /// </summary>
        /// <value>
        /// <para>Color of the image border. The default is Color.Black.</para>
        /// </value>
        [DefaultValue(typeof(Color), "Black")]
        [Category("Appearance")]
        [Description("Indicates the color of the image border.")]
        public Color BorderColor
        {
            get
            {
                return m_BorderColor;
            }
            set
            {
                if (m_BorderColor == value)
                {
                    return;
                }

                m_BorderColor = value;
                RefreshUi();
            }
        }
       
        /// <summary>
        /// show operation buttons
        /// </summary>
        [Description("Indicates show operation buttons (zoom & rotate) or not.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool OperationButtonsVisiable
        {
            get
            {
                return m_OperationButtonsVisiable;
            }
            set
            {
                if (m_OperationButtonsVisiable == value)
                {
                    return;
                }

                m_OperationButtonsVisiable = value;
                RefreshUi();
            }
        }

        /// <summary>
        /// enable operation buttons
        /// </summary>
        public bool OperationButtonsEnable
        {
            set
            {
                if (m_OperationButtonsEnable == value)
                {
                    return;
                }

                m_OperationButtonsEnable = value;
                RefreshUi();
            }
            get
            {
                return m_OperationButtonsEnable;
            }
        }
        
        /// <summary>
        ///  Gets or sets image information
        /// </summary>
        public ImageInfo SaveImageInfo
        {
            get
            {
                return m_SaveImageInfo;
            }
            set
            {
                // Stores the reference only; dragging later adds to this object's Offset, so the
                // caller sees the pan in its own instance.
                if (m_SaveImageInfo == value)
                {
                    return;
                }

                m_SaveImageInfo = value;
            }
        }

        /// <summary>
        /// Paint failed event
        /// </summary>
        public event EventHandler PaintFailedEvent
        {
            add
            {
                m_PaintFailedEvent += value;
            }

            remove
            {
                m_PaintFailedEvent -= value;
            }
        }

        /// <summary>
        ///  <para>Draw master image and operation buttons.</para>
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains data used
        /// for the event. The System.Windows.Forms.PaintEventArgs.Graphics contains the
        /// graphics used to paint. The System.Windows.Forms.PaintEventArgs.ClipRectangle
        /// contains the area to be painted.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The presentation manager paints the image and fills
            // m_PresentationInfo.ImageRectangle, which the button layout and hit testing below
            // depend on.
            base.OnPaint(e);

            try
            {
                PresentationArgs presentationArgs = new PresentationArgs(e.Graphics, e.ClipRectangle);
                presentationArgs.Graphics = e.Graphics;
                presentationArgs.ClipRectangle = e.ClipRectangle;

                presentationArgs.PresenatationInfo = m_PresentationInfo;

                PresentationManager.Instance.Draw(this, presentationArgs);

                // Hit testing for all mouse handlers uses this rectangle, so until the first paint
                // the control ignores mouse input.
                m_OccupiedRectangle = m_PresentationInfo.ImageRectangle;

                if (Image != null && m_ElementButtons != null && m_OperationButtonsVisiable)
                {
                    // Buttons are created lazily on the first paint that has a valid image
                    // rectangle, and are repositioned on later paints so they follow resizes.
                    if (m_ElementButtons.Count <= 0)
                    {
                        CreateButtons();
                        foreach (var item in m_ElementButtons)
                        {
                            item.Draw(e.Graphics);
                        }
                    }
                    else
                    {
                        foreach (var item in m_ElementButtons)
                        {
                            UpdateButtons();
                            item.Draw(e.Graphics);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 3, LogCategory.UI, this);

                // Dropping the image stops later paints from failing the same way over and over;
                // the field is set directly so RefreshUi is not called from inside a paint.
                m_Image = null;

                if (m_PaintFailedEvent != null)
                {
                    m_PaintFailedEvent(this, new OnPaintFailedEventArgs(ex));
                }
            }
        }

        /// <summary>
        /// Refresh the UI of this control
        /// </summary>
        private void RefreshUi()
        {
            // Invalidate and Update must run on the thread that owns the control, so calls from
            // other threads are marshalled back with Invoke.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUi));
                return;
            }

            Invalidate();

            // Update forces the paint to happen at once instead of waiting for the message queue.
            Update();
        }

        /// <summary>
        /// Create buttons
        /// </summary>
        private void CreateButtons()
        {
            Rectangle rect = m_PresentationInfo.ImageRectangle;

            // The inset is 5 percent of the image width and is used for both x and y; for example
            // a 400 pixel wide image puts each 20 by 20 button 20 pixels in from its corners.
            float offSet = (float)rect.Width * m_ButtonOffsetSizeRatioToParent;

            // Zoom in goes top-left, zoom out top-right, rotate bottom-right and reset
            // bottom-left; UpdateButtons must use the same placement.
            ElementButton btnZoomIn = new ElementButton(this, ElementButton.emType.ZOOMIN);
            btnZoomIn.Bounds = Rectangle.Round(new RectangleF(rect.Left + offSet, rect.Top + offSet, m_ButtonWidth.Width, m_ButtonWidth.Height));

            ElementButton btnZoomOut = new ElementButton(this, ElementButton.emType.ZOOMOUT);
            btnZoomOut.Bounds = Rectangle.Round(new RectangleF(rect.Left + rect.Width - offSet - m_ButtonWidth.Width, rect.Top + offSet, m_ButtonWidth.Width, m_ButtonWidth.Height));

            ElementButton btnRightRotate = new ElementButton(this, ElementButton.emType.RIGHTROTATE);
            btnRightRotate.Bounds = Rectangle.Round(new RectangleF(rect.Left + rect.Width - offSet - m_ButtonWidth.Width, rect.Top + rect.Height - offSet - m_ButtonWidth.Height, m_ButtonWidth.Width, m_ButtonWidth.Height));

            ElementButton btnReset = new ElementButton(this, ElementButton.emType.RESET);
            btnReset.Bounds = Rectangle.Round(new RectangleF(rect.Left + offSet, rect.Top + rect.Height - offSet - m_ButtonWidth.Height, m_ButtonWidth.Width, m_ButtonWidth.Height));

            m_ElementButtons.Add(btnZoomIn);
            m_ElementButtons.Add(btnZoomOut);
            m_ElementButtons.Add(btnReset);
            m_ElementButtons.Add(btnRightRotate);
        }

        /// <summary>
        /// Update buttons with width or height changed
        /// </summary>
        private void UpdateButtons()
        {
            if (this.m_ElementButtons != null)
            {
                // These positions repeat the formulas in CreateButtons and must be changed
                // together with them.
                Rectangle rect = m_PresentationInfo.ImageRectangle;

                float offSet = (float)rect.Width * m_ButtonOffsetSizeRatioToParent;

                foreach (var item in m_ElementButtons)
                {
                    switch (item.Types)
                    {
                        case ElementButton.emType.ZOOMIN:
                            {
                                item.Bounds = Rectangle.Round(
                                new RectangleF(rect.Left + offSet, rect.Top + offSet, m_ButtonWidth.Width, m_ButtonWidth.Height));
                            }

                            break;
                        case ElementButton.emType.ZOOMOUT:
                            {
                                item.Bounds = Rectangle.Round(
                                new RectangleF(rect.Left + rect.Width - offSet - m_ButtonWidth.Width, rect.Top + offSet, m_ButtonWidth.Width, m_ButtonWidth.Height));
                            }

                            break;
                        case ElementButton.emType.RIGHTROTATE:
                            {
                                item.Bounds = Rectangle.Round(
                                new RectangleF(rect.Left + rect.Width - offSet - m_ButtonWidth.Width, rect.Top + rect.Height - offSet - m_ButtonWidth.Height, m_ButtonWidth.Width, m_ButtonWidth.Height));
                            }

                            break;

                        case ElementButton.emType.RESET:
                            {
                                item.Bounds = Rectangle.Round(
                                new RectangleF(rect.Left + offSet, rect.Top + rect.Height - offSet - m_ButtonWidth.Height, m_ButtonWidth.Width, m_ButtonWidth.Height));
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Initialize connected mouse operations.
        /// </summary>
        private void InitialMouseOperations()
        {
            m_TimerCheckHover = new Timer();
            m_TimerCheckHover.Tick += new EventHandler(m_TimerCheckHover_Tick);

            MouseDown += new MouseEventHandler(PicturePreviewBox_MouseDown);
            MouseUp += new MouseEventHandler(PicturePreviewBox_MouseUp);
            MouseEnter += new EventHandler(PicturePreviewBox_MouseEnter);
            MouseLeave += new EventHandler(PicturePreviewBox_MouseLeave);
            MouseMove += new MouseEventHandler(PicturePreviewBox_MouseMove);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resource
        /// or false to release only unmanaged resource.</param>
        protected override void Dispose(bool disposing)
        {
            // Stopping the timer keeps its Tick from reaching a control that is being disposed.
            if (m_TimerCheckHover != null)
            {
                m_TimerCheckHover.Stop();
            }

            base.Dispose(disposing);
        }

        private void m_TimerCheckHover_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!m_bMouseDown)
                {
                    Point mousepoint;
                    // The mouse must rest for more than 300 ms before a hover is reported to a
                    // button.
                    if ((DateTime.Now - m_TimeLastMove).TotalMilliseconds > 300)
                    {
                        mousepoint = PointToClient(MousePosition);
                        if (!ContainMouse(mousepoint))
                        {
                            return;
                        }

                        if (m_ElementButtons != null)
                        {
                            foreach (var item in m_ElementButtons)
                            {
                                if (item.ContainMouse(mousepoint))
                                {
                                    item.MouseHover(sender, mousepoint);

                                    // While the mouse rests over a button the timer keeps running,
                                    // so the hover is raised again on every tick.
                                    return;
                                }
                            }
                        }

                        // Once the mouse rests outside every button the timer stops until the next
                        // mouse move starts it again.
                        m_TimerCheckHover.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, 3, this);
            }
        }

        private void PicturePreviewBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses outside the image, or while operations are disabled, start neither a button
            // action nor a drag.
            if (!ContainMouse(e.Location) || !m_OperationButtonsEnable)
            {
                return;
            }

            m_bMouseDown = true;

            if (m_ElementButtons != null)
            {
                foreach (var item in m_ElementButtons)
                {
                    if (item.ContainMouse(e.Location))
                    {
                        item.MouseDown(sender, e);

                        // A press on a button goes to that button only and does not start a drag.
                        return;
                    }
                }
            }

            m_bDragging = true;

            m_DraggingStartPoint = e.Location;

            Cursor.Current = Cursors.Hand;
        }

        private void PicturePreviewBox_MouseUp(object sender, MouseEventArgs e)
        {
            // A release outside the image does not clear m_bMouseDown or end a drag here;
            // MouseLeave ends the drag.
            if (!ContainMouse(e.Location) || !m_OperationButtonsEnable)
            {
                return;
            }

            m_bMouseDown = false;

            if (m_bDragging)
            {
                m_bDragging = false;

                Cursor.Current = Cursors.Default;
            }
            else
            {
                if (m_ElementButtons == null)
                {
                    return;
                }

                foreach (var item in m_ElementButtons)
                {
                    if (item.ContainMouse(e.Location))
                    {
                        item.MouseUp(sender, e);
                    }
                }
            }
        }

        private void PicturePreviewBox_MouseLeave(object sender, EventArgs e)
        {
            ShowToolTip(null, Point.Empty);

            m_TimerCheckHover.Stop();

            var pos = PointToClient(MousePosition);
            // Leaving the control ends any drag, so a release outside the control cannot leave
            // dragging switched on.
            if (m_bDragging)
            {
                m_bDragging = false;

                Cursor.Current = Cursors.Default;
            }
        }

        private void PicturePreviewBox_MouseEnter(object sender, EventArgs e)
        {
            m_TimerCheckHover.Start();
        }

        private void PicturePreviewBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!ContainMouse(e.Location) || !m_OperationButtonsEnable)
            {
                return;
            }

            m_TimeLastMove = DateTime.Now;
            // Any movement restarts hover detection, and a hover is only raised after the mouse
            // has rested again.
            m_TimerCheckHover.Enabled = true;

            if (m_bDragging)
            {
                Point curpos = e.Location;

                // A zero-sized image rectangle would divide by zero, so no offset is applied until
                // the image has been laid out.
                if (m_SaveImageInfo != null && m_OccupiedRectangle.Width != 0 && m_OccupiedRectangle.Height != 0)
                {
                    // The offset is a fraction of the image size; for example moving 40 pixels
                    // across a 400 pixel wide image adds 0.1 to X.
                    SizeF offset = new SizeF((curpos.X - m_DraggingStartPoint.X) / m_OccupiedRectangle.Width
                                , (curpos.Y - m_DraggingStartPoint.Y) / m_OccupiedRectangle.Height);
                    m_SaveImageInfo.Offset += offset;
                }

                // Resetting the start point makes each move add only the change since the previous
                // move, not the total since the press.
                m_DraggingStartPoint = curpos;

                Invalidate();
            }
            else
            {
                if(m_ElementButtons != null)
                {
                    foreach (var item in m_ElementButtons)
                    {
                        if (item.ContainMouse(e.Location))
                        {
                            item.MouseMove(sender, e);
                            return;
                        }
                    }

                    ShowToolTip(null, Point.Empty);
                }
            }
        }

        private bool ContainMouse(Point mousePoint)
        {
            // Only the area covered by the drawn image counts as inside; the border area around it
            // does not.
            return m_OccupiedRectangle.Contains(mousePoint);
        }

        /// <summary>
        /// Show the ToolTip of this Picture box.
        /// </summary>
        /// <param name="msg">Text of ToolTip</param>
        /// <param name="mousePoint">MousePoint needs to be showed in the control's coordinates.</param>
        public void ShowToolTip(string msg, Point mousePoint)
        {
            if (m_ToolTip != null)
            {
                // A null or empty message hides the tool tip and deactivates it; any other text
                // shows it at the given point.
                if (!string.IsNullOrEmpty(msg))
                {
                    if (!m_ToolTip.Active)
                    {
                        m_ToolTip.Active = true;
                    }

                    m_ToolTip.Show(msg, this, mousePoint);
                }
                else
                {
                    if (m_ToolTip.Active)
                    {
                        m_ToolTip.Active = false;
                        m_ToolTip.Hide(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// <para>OnPaintFailed event args.</para>
    /// </summary>
    public class OnPaintFailedEventArgs : EventArgs
    {
        /// <summary>
        /// <para>OnPaintFailed event args.</para>
        /// </summary>
        /// <param name="ex">Exception of OnPaint process</param>
        public OnPaintFailedEventArgs(Exception ex)
        {
            // Keeps the exception thrown while painting so handlers of PaintFailedEvent can
            // inspect it.
            m_OnPaintFailedException = ex;
        }

        /// <summary>
        /// <para>The associated exception</para>
        /// </summary>
        public Exception OnPaintFailedException
        {
            get
            {
                return m_OnPaintFailedException;
            }
        }

        /// <summary>
        /// <para>Exception of failed OnPaint</para>
        /// </summary>
        private Exception m_OnPaintFailedException;
    }
}
