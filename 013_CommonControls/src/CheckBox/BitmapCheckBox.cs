using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using ButtonState = CommonControls.Button.ButtonState;

namespace CommonControls.CheckBox
{
    /// <summary>
    /// A user control check box which can show different images in its different statuses 
    /// so as to visually indicate its status by the images.
    /// for example showing a "selected" image when the checkbox is selected.
    /// NOTE! for now, it works only for two-state(Checked/Unchecked) checkboxes, not for 3-state.
    /// <see cref="System.Windows.Forms.CheckBox"/>
    /// </summary>
    public partial class BitmapCheckBox : System.Windows.Forms.CheckBox, IPresentationSeparated
    {
        #region member fields

        // Status check-box images for disabled, normal and highlight states
        private Bitmap m_CheckedDisabledBitmap = null;
        /// <summary>
        /// Disabled images are chosen by Checked alone; the State getter reports Disabled whenever
        /// Enabled is false, whatever m_State holds.
        /// </summary>
        private Bitmap m_UncheckedDisabledBitmap = null;
        private Bitmap m_CheckedBitmap = null;
        private Bitmap m_UncheckedBitmap = null;
        private Bitmap m_CheckedHighlightBitmap = null;
        private Bitmap m_UncheckedHighlightBitmap = null;
        // Status check-box images for pressed state
        private Bitmap m_CheckedPressedBitmap = null;
        /// <summary>
        /// Pressed images apply while m_State is MouseDown, set by a left mouse press or by holding
        /// Space.
        /// </summary>
        private Bitmap m_UncheckedPressedBitmap = null;

        // Check-box Control state of current button
        private ButtonState m_State = ButtonState.Normal;
        /// <summary>
        /// Tooltips show only when this is true and TooltipText is non-empty; see OnMouseHover.
        /// </summary>
        private bool m_ShowTooltip = true;

        // Tooltip settings while hover on button 
        private string m_TooltipText = string.Empty;
        /// <summary>
        /// Created eagerly and replaced in ShowToolTip if Show throws, so Dispose must release
        /// whichever instance is current.
        /// </summary>
        private ToolTip m_ToolTip = new ToolTip();

        #endregion

        #region ctor
        public BitmapCheckBox()
        {
            InitializeComponent();
        }

        #endregion

        #region override member functions


        /// <summary>
        /// Override this method to draw custom image content and set images associated with   
        /// this BitmapCheckBox.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Call the OnPaintBackground event handler.
            base.OnPaintBackground(e);
            // Painting is handed to the presentation manager, which picks the drawer for this
            // control; a drawing failure is logged as a warning so one bad frame does not bring
            // down the form.
            try
            {
                // image will be drawn in presentation manager when invoked PresentationManager.Instance.Draw() handler
                PresentationArgs presentationArgument 
                    = new PresentationArgs(e.Graphics, e.ClipRectangle);
                
                // PresentationManager:     The draw manager to judge which drawer to use.
                // BitmapCheckBoxDrawer:    To draw the bitmap.
                PresentationManager.Instance.Draw(this, presentationArgument);
            }
            catch (Exception ex)
            {
                //Some problems occoured when presenting the control
                LoggerManager.Write(ex, LogLevel.Warn, this);
            }
        }

        /// <summary>
        /// Override this method to redraw the images when changing the control size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.DesignMode)
            {
                // Outside design mode a resize does not trigger a repaint here, so the image keeps
                // its old layout until something else invalidates the control.
                this.Invalidate();//Only when in design mode, this trick works. why?
            }

            base.OnResize(e);
        }

        /// <summary>
        /// Override this method to set a "mouseover" image and redraw the control when 
        /// entering the control with the mouse.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Override this method to set a "checked" image and redraw the control when 
        ///  the Checked property has changed
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
                // RefreshUI repaints synchronously, so the checked or unchecked image changes
                // before CheckedChanged handlers run.
                RefreshUI();
            base.OnCheckedChanged(e);
        }

        /// <summary>
        /// Override this method to set a "mouse down" image when left mouse button down,
        /// so as to give a flash effect when click the button.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The tooltip is hidden before the repaint so it does not cover the pressed image.
            m_State = ButtonState.MouseDown;
            HideTooltip();
            RefreshUI();
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Space gives the same pressed look as a mouse press; OnKeyUp ends it.
                m_State = ButtonState.MouseDown;
                RefreshUI();
            }

            base.OnKeyDown(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (m_ShowTooltip && !string.IsNullOrEmpty(m_TooltipText))
            {
                Point p = this.PointToClient(Cursor.Position);
                // The tooltip is dropped one cursor height below the pointer so the cursor does
                // not cover it.
                p.Y = p.Y + this.Cursor.Size.Height;
                ShowToolTip(p);
            }

            base.OnMouseHover(e);
        }

        /// <summary>
        /// Override this method to to remove the "hover" or other animations set by
        /// other "OnMouseEnter" etc..
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            m_State = ButtonState.Normal;

            // A hand-mouse cursor shows on the thumbnail viewer after the cursor leaved the checkbox.
            this.Cursor = Cursors.Arrow;

            HideTooltip();
            RefreshUI();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Override this method to to remove the "mouse down" image on the control.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Releasing Space goes back to the hover look, just as a mouse release does; any
                // other key clears it to Normal.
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
        /// Override these methods to redraw the control according to its different states.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                m_State = ButtonState.Normal;
            }
            else
            {
                m_State = ButtonState.Disabled;
            }

            // Only Invalidate, not RefreshUI, so the repaint for an enable change waits for the
            // next paint cycle.
            Invalidate();
            base.OnEnabledChanged(e);
        }


        protected override void OnLostFocus(EventArgs e)
        {
            m_State = ButtonState.Normal;
            RefreshUI();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Hides the tooltip when the control becomes invisible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base runs first so Visible already holds the new value when it is checked.
            base.OnVisibleChanged(e);
            if (!this.Visible)
            {
                HideTooltip();
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets/sets an image that will be displayed when it's is checked and disabled.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is checked and disabled."),
        DefaultValue((string)null)]
        public Bitmap CheckedDisabledBitmap
        {
            get
            {
                return this.m_CheckedDisabledBitmap;
            }
            set
            {
                // Assigning the same reference is ignored, so no redundant synchronous repaint
                // happens. The other image setters follow the same rule.
                if (this.m_CheckedDisabledBitmap == value)
                {
                    return;
                }

                this.m_CheckedDisabledBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is unchecked and disabled.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is unchecked and disabled."),
        DefaultValue((string)null)]
        public Bitmap UncheckedDisabledBitmap
        {
            get
            {
                return this.m_UncheckedDisabledBitmap;
            }
            set
            {
                if (this.m_UncheckedDisabledBitmap == value)
                {
                    return;
                }

                this.m_UncheckedDisabledBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is checked and enabled.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled and checked."),
        DefaultValue((string)null)]
        public Bitmap CheckedBitmap
        {
            get
            {
                return this.m_CheckedBitmap;
            }
            set
            {
                if (this.m_CheckedBitmap == value)
                {
                    return;
                }

                this.m_CheckedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is unchecked and enabled.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled and unchecked."),
        DefaultValue((string)null)]
        public Bitmap UncheckedBitmap
        {
            get
            {
                return this.m_UncheckedBitmap;
            }
            set
            {
                if (this.m_UncheckedBitmap == value)
                {
                    return;
                }

                this.m_UncheckedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is checked, enabled and highlighted.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled, checked, and the mouse is over it."),
        DefaultValue((string)null)]
        public Bitmap CheckedHighlightBitmap
        {
            get
            {
                return this.m_CheckedHighlightBitmap;
            }
            set
            {
                if (this.m_CheckedHighlightBitmap == value)
                {
                    return;
                }

                this.m_CheckedHighlightBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is unchecked, enabled and highlighted.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled, unchecked, and the mouse is over it."),
        DefaultValue((string)null)]
        public Bitmap UncheckedHighlightBitmap
        {
            get
            {
                return this.m_UncheckedHighlightBitmap;
            }
            set
            {
                if (this.m_UncheckedHighlightBitmap == value)
                {
                    return;
                }

                this.m_UncheckedHighlightBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is checked, enabled and pressed.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled, checked, and pressed."),
        DefaultValue((string)null)]
        public Bitmap CheckedPressedBitmap
        {
            get
            {
                return this.m_CheckedPressedBitmap;
            }
            set
            {
                if (this.m_CheckedPressedBitmap == value)
                {
                    return;
                }

                this.m_CheckedPressedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets/sets an image that will be displayed when it's is unchecked, enabled and pressed.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the image when the checkbox is enabled, unchecked, and pressed."),
        DefaultValue((string)null)]
        public Bitmap UncheckedPressedBitmap
        {
            get
            {
                return this.m_UncheckedPressedBitmap;
            }
            set
            {
                if (this.m_UncheckedPressedBitmap == value)
                {
                    return;
                }

                this.m_UncheckedPressedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the state of current button.
        /// </summary>
        [Browsable(false)]
        public ButtonState State
        {
            get
            {
                // Enabled takes precedence over the stored state, so a disabled control never
                // reports MouseOver or MouseDown even if a mouse event set them.
                return this.Enabled ? this.m_State : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// Gets/sets an Indicates whether to show a tooltip when the cursor hovers on the button.
        /// </summary>
        [Category("Behavior"),
        Description("Indicates whether to show a tooltip when the cursor hovers on the button.")]
        public bool ShowTooltip
        {
            get { return m_ShowTooltip; }
            set { m_ShowTooltip = value; }
        }

        /// <summary>
        /// Gets/sets an text of the tooltip shown  when the cursor hovers on the button.
        /// </summary>
         [Category("Appearance"),
        Description("The text of the tooltip shown  when the cursor hovers on the button."),
        Localizable(true)]
        public string TooltipText
        {
            get { return m_TooltipText; }
            set { m_TooltipText = value; }
        }

        #endregion

        #region Private/protected Methods

        /// <summary>
        /// Redraw the control through resetting the image.
        /// </summary>
        private void RefreshUI()
        {
            // Update forces the invalidated area to paint right away, so state images change even
            // while the message loop is busy.
            Invalidate();
            Update();
        }

        /// <summary>
        /// Hides the tooltip shown cased by mouse hovering if it is showing.
        /// </summary>
        protected virtual void HideTooltip()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the tooltip is hidden, unlike ShowToolTip, which posts with
                // BeginInvoke.
                this.Invoke(new MethodInvoker(this.HideTooltip));
                return;
            }

            try
            {
                if(m_ToolTip.Active)
                {
                    m_ToolTip.Hide(this);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Shows the tooltip at the specified location.
        /// </summary>
        /// <param name="location">The specified location.</param>
        protected virtual void ShowToolTip(Point location)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => ShowToolTip(location)));
                return;
            }

            // A tooltip still showing is hidden first so only one is on screen.
            if (m_ToolTip.Active)
            {
                HideTooltip();
            }

            try
            {
                m_ToolTip.Show(TooltipText, this, location);
            }
            catch(Exception e)
            {
                try
                {
                    // If Show throws, one retry is made with a new ToolTip; only the first
                    // exception is logged if the retry also fails.
                    m_ToolTip = new ToolTip();
                    m_ToolTip.Show(TooltipText, this, location);
                }
                catch(Exception)
                {
                    LoggerManager.Write(e, LogLevel.Error, this);
                }
            }
        }
        #endregion
    }
}
