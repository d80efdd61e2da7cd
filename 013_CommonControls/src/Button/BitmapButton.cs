namespace CommonControls.Button
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    ///  A custom button supporting changing images according to the specific state.
    /// </summary>
    public class BitmapButton : Button, IPresentationSeparated
    {
        /// <summary>
        /// delay of the hover effect. default is 600 milliseconds.
        /// </summary>
        public const int HoverEffectDelay = 600; // milliseconds

        /// <summary>
        /// The color of the text when button is disabled.
        /// </summary>
        private Color m_ForeColorDisabled = Color.Black;

        /// <summary>
        /// The color of the text when mouse clicks down on the button.
        /// </summary>
        private Color m_ForeColorDown = Color.Black;

        /// <summary>
        /// The color of the text when mouse hovers.
        /// </summary>
        private Color m_ForeColorHover = Color.Black;

        /// <summary>
        /// indicate if show tooltip.
        /// </summary>
        private bool m_ShowTooltip = true;

        /// <summary>
        /// Button state.
        /// </summary>
        private ButtonState m_State = ButtonState.Normal;

        /// <summary>
        /// The text of the tooltip.
        /// </summary>
        private string m_TooltipText = String.Empty;

        /// <summary>
        /// Tooltip of the button.
        /// </summary>
        private ToolTip m_Tooltip = new ToolTip();

        /// <summary>
        /// The bitmap when button is disabled.
        /// </summary>
        private Bitmap m_DisabledBitmap = null;

        /// <summary>
        /// The bitmap when Mouse clicks down on the button.
        /// </summary>
        private Bitmap m_DownBitmap = null;

        /// <summary>
        /// The bitmap when button is enabled, and mouse hovers is on it.
        /// </summary>
        private Bitmap m_HighlightBitmap = null;

        /// <summary>
        /// Indicates if to display a focus rectangle around the control.
        /// </summary>
        private bool m_ShowFocusRectangle = false;

        /// <summary>
        /// The bitmap when button is enabled and the mouse is not on it.
        /// </summary>
        private Bitmap m_UpBitmap = null;

        /// <summary>
        /// Designer components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The color of the text when button is disabled.
        /// </summary>
        [Localizable(true)]
        [Description("Gets or sets the color of the text when the button is disabled.")]
        [Category("Appearance")]
        public Color ForeColorDisabled
        {
            get { return m_ForeColorDisabled; }
            set
            {
                // Unlike the check box, these setters have no equality check, so assigning the
                // same value still repaints at once.
                m_ForeColorDisabled = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// The color of the text when mouse hovers.
        /// </summary>
        [Localizable(true)]
        [Description("Gets or sets the color of the text when the mouse is over the button.")]
        [Category("Appearance")]
        public Color ForeColorHover
        {
            get { return m_ForeColorHover; }
            set
            {
                m_ForeColorHover = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// The color of the text when mouse clicks down on the button.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the color of the text when the mouse is clicked down on the button.")]
        public Color ForeColorDown
        {
            get { return m_ForeColorDown; }
            set
            {
                m_ForeColorDown = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the control is disabled.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the image when the control is disabled.")]
        public Bitmap DisabledBitmap
        {
            get
            {
                return m_DisabledBitmap;
            }
            set
            {
                m_DisabledBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the control is pressed down.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the image when the mouse is clicked down on the control.")]
        public Bitmap DownBitmap
        {
            get
            {
                return m_DownBitmap;
            }
            set
            {
                m_DownBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the control is enabled, and the mouse is not over it.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the image when the control is enabled, and the mouse is not over it.")]
        public Bitmap UpBitmap
        {
            get
            {
                return m_UpBitmap;
            }
            set
            {
                m_UpBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the control is enabled, and the mouse is over it.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the image when the control is enabled, and the mouse is over it.")]
        public Bitmap HighlightBitmap
        {
            get
            {
                return m_HighlightBitmap;
            }
            set
            {
                m_HighlightBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets button state.
        /// </summary>
        [Browsable(false)]
        public ButtonState State
        {
            get
            {
                if (!Enabled)
                {
                    return ButtonState.Disabled;
                }
                return m_State;
            }
        }

        /// <summary>
        /// Gets or sets the value indicates whether the tooltip is shown or not.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether to show a tooltip when the cursor hovers on the button.")]
        public bool ShowTooltip
        {
            get
            {
                return m_ShowTooltip;
            }
            set
            {
                // ShowTooltip and TooltipText only store values; they are read on the next hover,
                // so a tooltip already on screen is not changed.
                if (m_ShowTooltip == value)
                {
                    return;
                }
                m_ShowTooltip = value;
            }
        }

        /// <summary>
        /// Gets or sets the text shown in the tooltip.
        /// </summary>
        [Localizable(true)]
        [Category("Appearance")]
        [Description("The text of the tooltip shown  when the cursor hovers on the button.")]
        public string TooltipText
        {
            get
            {
                return m_TooltipText;
            }
            set
            {
                if (m_TooltipText == value)
                {
                    return;
                }
                m_TooltipText = value;
            }
        }

        /// <summary>
        /// Indicates whether to show a focus rectangle around the control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Indicates whether to show a dotted rectangle around the button when it is focused.")]
        public bool ShowFocusRectangle
        {
            get
            {
                return m_ShowFocusRectangle;
            }
            set
            {
                if (m_ShowFocusRectangle == value)
                {
                    return;
                }
                m_ShowFocusRectangle = value;
                RefreshUI();
            }
        }

        #region construcing

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BitmapButton()
        {
            // InitializeComponent only suspends and resumes layout; the styles are set after it.
            InitializeComponent();
            // The button is left out of the tab order by default, so keyboard presses only reach
            // it once it has focus some other way.
            TabStop = false;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // DoubleBuffer avoids flicker from the synchronous repaints that every state change
            // causes.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // The hand cursor marks the bitmap as clickable, since it may not look like a standard
            // button.
            Cursor = Cursors.Hand;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Paint the control(s).
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            try
            {
                var args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                // No presentation info is attached here; the drawer reads state, colours and
                // bitmaps from the control itself.
                PresentationManager.Instance.Draw(this, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Invalidate the control and change the appearance when it been
        /// resized in design mode.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnResize(EventArgs e)
        {
            // At run time ResizeRedraw already repaints on resize; an explicit invalidate is only
            // added while in the designer.
            if (DesignMode)
            {
                Invalidate();
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Change button to state MouseOver when mouse cursor enters it.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Change button state to MouseDown when the mouse cursor hovers on it
        /// and the button is clicked.
        /// </summary>
        /// <param name="e">mouse event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_State = ButtonState.MouseDown;
            // The tooltip is hidden on press so it does not cover the button while the pressed
            // image shows.
            HideTooltip();
            RefreshUI();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Change button state to MouseDown when the space key is pressed.
        /// </summary>
        /// <param name="e">keyboard event arguments.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Here the state changes before the base handler, the reverse of the check box, so
            // KeyDown handlers see MouseDown.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseDown;
                RefreshUI();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Change button state to Normal when the mouse cursor leaves it.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            m_State = ButtonState.Normal;
            // The tooltip is shown at a point by hand, so it has to be hidden by hand when the
            // cursor leaves.
            HideTooltip();
            RefreshUI();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Change button state to MouseOver when mouse cursor hovers on it
        /// and the button is released.
        /// </summary>
        /// <param name="e">mouse event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Change button state to MouseOver when mouse cursor hovers on it
        /// and the button is released.
        /// </summary>
        /// <param name="e">keyboard event arguments.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseOver;
            }
            else
            {
                m_State = ButtonState.Normal;
            }
            RefreshUI();
            base.OnKeyUp(e);
        }

        /// <summary>
        /// change the button state depending on the Enabled property of the
        /// button is true or false.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (Enabled)
            {
                m_State = ButtonState.Normal;
            }
            else
            {
                m_State = ButtonState.Disabled;
            }
            // Only Invalidate is used here, not RefreshUI, so the repaint waits for the next paint
            // message instead of running at once.
            Invalidate();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Invalidate the button's appearance when lost focus.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // There is no OnGotFocus override here; losing focus only clears a pressed or hover
            // look.
            m_State = ButtonState.Normal;
            RefreshUI();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Event handler when mouse is hovering.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnMouseHover(EventArgs e)
        {
            if (m_ShowTooltip && !String.IsNullOrEmpty(m_TooltipText))
            {
                Point location = PointToClient(Cursor.Position);
                // The tooltip is moved down by the cursor height so it does not appear under the
                // pointer.
                location.Y += Cursor.Size.Height;
                ShowToolTip(location);
            }
            base.OnMouseHover(e);
        }
        #endregion

        #region private method
        /// <summary>
        /// refresh the control's appearance.
        /// </summary>
        private void RefreshUI()
        {
            Invalidate();
            Update();
        }
        #endregion

        #region Public method

        /// <summary>
        /// Hide the tooltip.
        /// </summary>
        protected virtual void HideTooltip()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(HideTooltip));
                return;
            }
            try
            {
                // Only an active tooltip is hidden; errors while hiding are logged at Warn and do
                // not stop mouse handling.
                if (m_Tooltip.Active)
                {
                    m_Tooltip.Hide(this);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warn, this);
            }
        }

        /// <summary>
        /// Show the tooltip at the specific position.
        /// </summary>
        /// <param name="location">
        /// The location at which the tooltip will be shown.
        /// </param>
        protected virtual void ShowToolTip(Point location)
        {
            if (InvokeRequired)
            {
                // Unlike HideTooltip, this is queued with BeginInvoke, so the caller on another
                // thread does not wait for the tooltip to appear.
                MethodInvoker method = () => { ShowToolTip(location); };
                BeginInvoke(new MethodInvoker(method));
                return;
            }
            // A tooltip already open is closed first so the new location and text replace it
            // instead of stacking.
            if (m_Tooltip.Active)
            {
                HideTooltip();
            }
            try
            {
                m_Tooltip.Show(TooltipText, this, location);
            }
            catch (Exception ex)
            {
                try
                {
                    // If Show fails, a new ToolTip is made and tried once; only when that fails
                    // too is the first exception logged.
                    m_Tooltip = new ToolTip();
                    m_Tooltip.Show(TooltipText, this, location);
                }
                catch (Exception)
                {
                    LoggerManager.Write(ex, LogLevel.Warn, this);
                }
            }
        }

       
        #endregion

        /// <summary>
        /// Dispose all the resources.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The tooltip is released even when disposing is false, and is set to null so a
                // repeated Dispose skips it.
                if (m_Tooltip != null)
                {
                    m_Tooltip.RemoveAll();
                    m_Tooltip.Dispose();
                    m_Tooltip = null;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warn, this);
            }
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
