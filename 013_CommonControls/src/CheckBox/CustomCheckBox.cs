namespace CommonControls.CheckBox
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using Inkjet.Diagnostics.Logging;
    using Button;
    using ButtonState = Button.ButtonState;

    /// <summary>
    /// A customized check box.
    /// </summary>
    public class CustomCheckBox : CheckBox, IPresentationSeparated
    {
        /// <summary>
        /// indicate if show tooltip.
        /// </summary>
        private bool m_ShowTooltip = false;

        /// <summary>
        /// information for presentation.
        /// </summary>
        private readonly CheckBoxPresentationInfo m_PresentationInfo = new CheckBoxPresentationInfo();

        /// <summary>
        /// tooltip
        /// </summary>
        private readonly ToolTip m_ToolTip = new ToolTip();

        /// <summary>
        /// button state.
        /// </summary>
        private ButtonState m_State = ButtonState.Normal;

        /// <summary>
        /// The color of the text when mouse hovers.
        /// </summary>
        private Color m_ForeColorHover = Color.FromArgb(189, 188, 188);

        /// <summary>
        /// The color of the text when mouse clicks down on the button.
        /// </summary>
        private Color m_ForeColorDown = Color.FromArgb(189, 188, 188);

        /// <summary>
        /// The color of the text when the button is disabled.
        /// </summary>
        private Color m_ForeColorDisabled = Color.FromArgb(77, 77, 77);

        /// <summary>
        /// Tooltip text.
        /// </summary>
        private string m_TooltipText = string.Empty;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomCheckBox()
        {
            // Transparent back colour is only accepted once SupportsTransparentBackColor is set,
            // so this must come before the BackColor assignment below.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, so the
            // presentation drawer alone decides the look.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            // This colour matches the DefaultValue given to the three state colour properties,
            // while the disabled field itself starts at a darker value.
            ForeColor = Color.FromArgb(189, 188, 188);
        }
        /// <summary>
        /// The color of the text when button is disabled.
        /// </summary>
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Category("Appearance")]
        [Description("Gets or sets the color of the text when the button is disabled.")]
        public Color ForeColorDisabled
        {
            get
            {
                return m_ForeColorDisabled;
            }
            set
            {
                // Equal values return early, so setting the same colour does not trigger a
                // synchronous repaint.
                if (m_ForeColorDisabled == value)
                {
                    return;
                }
                m_ForeColorDisabled = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// The color of the text when mouse hovers.
        /// </summary>
        [Description("Gets or sets the color of the text when the mouse is over the button.")]
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Category("Appearance")]
        public Color ForeColorHover
        {
            get
            {
                return m_ForeColorHover;
            }
            set
            {
                if (m_ForeColorHover == value)
                {
                    return;
                }
                m_ForeColorHover = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// The color of the text when mouse clicks down on the button.
        /// </summary>
        [Description("Gets or sets the color of the text when the mouse is clicked down on the button.")]
        [DefaultValue(
            typeof(Color), "189, 188, 188")]
        [Category("Appearance")]
        public Color ForeColorDown
        {
            get
            {
                return m_ForeColorDown;
            }
            set
            {
                if (m_ForeColorDown == value)
                {
                    return;
                }
                m_ForeColorDown = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the button state.
        /// </summary>
        [Browsable(false)]
        public ButtonState State
        {
            get
            {
                // Disabled is reported from Enabled directly, so it wins over any hover or pressed
                // state still held in m_State.
                if (! Enabled)
                {
                    return ButtonState.Disabled;
                }
                return m_State;
            }
        }

        /// <summary>
        /// Gets or sets a bool value. True indicates that tooltip shows 
        /// when mouse cursor hovers on the button, otherwise no tooltip shows.
        /// </summary>
        [DefaultValue(false)]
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
                if (m_ShowTooltip == value)
                {
                    return;
                }
                m_ShowTooltip = value;
                // Turning the tooltip on or off takes effect right away by registering or removing
                // it on the ToolTip component.
                SetToolTip();
            }
        }

        /// <summary>
        /// Gets or sets the text of the tooltip.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The text of the tooltip shown  when the cursor hovers on the button.")]
        [Localizable(true)]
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
                // Changing the text registers it again at once; an empty text removes the tooltip
                // even if ShowTooltip is true.
                SetToolTip();
            }
        }

        /// <summary>
        /// This hides the inherited property and always reports Overlay; it has no setter, so
        /// assigning a relation through this type does not compile.
        /// </summary>
        public TextImageRelation TextImageRelation
        {
            get
            {
                return TextImageRelation.Overlay;
            }
        }
        
        /// <summary>
        /// Paint the button.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is painted by hand because OnPaintBackground is not called for us
            // under AllPaintingInWmPaint.
            base.OnPaintBackground(e);
            try
            {
                // The drawer gets only the clip rectangle, not the full client area, so it must
                // draw correctly when only part of the control is invalid.
                var args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                // The check box hands its own presentation info to the drawer, which BitmapButton
                // does not do.
                args.PresenatationInfo = m_PresentationInfo;
                PresentationManager.Instance.Draw(this, args);
            }
            catch (Exception ex)
            {
                // A drawer fault is logged and swallowed, so a broken drawer leaves a blank
                // control instead of ending the paint loop.
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Change button to state MouseOver when mouse cursor enters it.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Here the state is set before the base call, so handlers of MouseEnter already see
            // MouseOver.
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
            // Unlike BitmapButton, the base handler runs first here, so MouseDown handlers still
            // see the previous state.
            base.OnMouseDown(e);
            m_State = ButtonState.MouseDown;
            RefreshUI();
        }

        /// <summary>
        /// Change button state to MouseDown when the space key is pressed.
        /// </summary>
        /// <param name="e">keyboard event arguments.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only Space counts as a press, which follows the keyboard activation of a check box.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseDown;
                RefreshUI();
            }
        }

        /// <summary>
        /// Change button state to Normal when the mouse cursor leaves it.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_State = ButtonState.Normal;
            RefreshUI();
        }

        /// <summary>
        /// Change button state to MouseOver when mouse cursor hovers on it
        /// and the button is released.
        /// </summary>
        /// <param name="e">mouse event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_State = ButtonState.MouseOver;
            RefreshUI();
        }

        /// <summary>
        /// Change button state to MouseOver when mouse cursor hovers on it
        /// and the button is released.
        /// </summary>
        /// <param name="e">keyboard event arguments.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Releasing Space returns to MouseOver; any other key clears the look to Normal even
            // if the cursor is still over the control.
            m_State = (e.KeyCode == Keys.Space) ?
                ButtonState.MouseOver : ButtonState.Normal;
            RefreshUI();
        }

        /// <summary>
        /// change the button state depending on the Enabled property of the
        /// button is true or false.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Re-enabling always resets to Normal, even when the cursor is over the control, until
            // the next mouse event.
            m_State = Enabled ? ButtonState.Normal : ButtonState.Disabled;
            RefreshUI();
        }

        /// <summary>
        /// Invalidate the button's appearance when lost focus.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            m_State = ButtonState.Normal;
            RefreshUI();
        }

        /// <summary>
        /// Invalidate the button's appearance when gotten focus.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Getting focus also resets to Normal, which drops a MouseOver state set just before.
            m_State = ButtonState.Normal;
            RefreshUI();
        }


        /// <summary>
        /// invalidate the control when the checkstate changed.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            // The check mark is drawn by the custom drawer, so a change of check state needs a
            // repaint of its own.
            RefreshUI();
        }

        /// <summary>
        /// Handles the change of the autosize setting.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected override void OnAutoSizeChanged(EventArgs e)
        {
            base.OnAutoSizeChanged(e);
        }
        
        /// <summary>
        /// Refresh the UI.
        /// </summary>
        private void RefreshUI()
        {
            // Callers on another thread are marshalled with a blocking Invoke; Invalidate and
            // Update must run on the thread that owns the handle.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUI));
                return;
            }
            Invalidate();
            // Update paints at once, so every state change is visible before the event handler
            // returns.
            Update();
        }

        /// <summary>
        /// Set the tooltip for the button.
        /// </summary>
        private void SetToolTip()
        {
            // The tooltip is kept only while it is enabled and has text; otherwise every
            // registration on this component is cleared.
            if ((! m_ShowTooltip) || String.IsNullOrEmpty(m_TooltipText))
            {
                m_ToolTip.RemoveAll();
                return;
            }
            if (m_ShowTooltip && ! String.IsNullOrEmpty(m_TooltipText))
            {
                m_ToolTip.SetToolTip(this, m_TooltipText);
            }
        }

        /// <summary>
        /// Adjust the size according to the image size and text.
        /// </summary>
        private void AutoAdjustSize()
        {
            if (! AutoSize)
            {
                return;
            }
            var drawer = new BlackFadeCheckBoxDrawer();
            // CreateGraphics gives a Graphics object that is not disposed here.
            Size preferedSize = drawer.CalculatePreferredSize(this, CreateGraphics());
            if (Size != preferedSize)
            {
                // Size is assigned only when it differs, so no resize and layout pass runs when
                // the size is already right.
                Size = preferedSize;
            }
        }
    }
}
