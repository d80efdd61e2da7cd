/*
 * Draws a button whose appearance comes from PresentationManager, keyed by the selected
 * ButtonStyle, while the control tracks an interaction state from mouse, keyboard, focus and
 * enabled events. Each event handler sets m_State and then calls RefreshUI, which invalidates,
 * lays out and repaints at once, moving to the UI thread when needed. OnPaint paints the
 * background and then passes the Graphics and clip rectangle to the manager, logging any failure
 * instead of throwing. The constructor must set control styles before properties, because the
 * transparent back color depends on them.
 */
namespace CommonControls.Button
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Inkjet.Diagnostics.Logging;

    [DefaultProperty("Text")]
    [DefaultEvent("Click")]
    public class CustomButton : Button, IPresentationSeparated
    {
        /// <summary>
        /// The three text colors share one default gray, and their setters return early when the
        /// value is unchanged, so assigning the same color causes no repaint.
        /// </summary>
        private Color m_ForeColorDisabled = Color.FromArgb(189, 188, 188);
        private Color m_ForeColorDown = Color.FromArgb(189, 188, 188);
        private Color m_ForeColorHover = Color.FromArgb(189, 188, 188);
        private bool m_ShowTooltip;
        /// <summary>
        /// Last interaction state set by the event handlers; it is read through State, which
        /// reports Disabled instead whenever Enabled is false.
        /// </summary>
        private ButtonState m_State = ButtonState.Normal;
        private readonly ToolTip m_ToolTip = new ToolTip();
        private string m_TooltipText = string.Empty;
        private ButtonStyle m_ButtonStyle;
        /// <summary>
        /// Holds the value assigned through the Font property below, which also forwards it to the
        /// base control.
        /// </summary>
        private Font m_Font;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomButton"/> class.
        /// </summary>
        public CustomButton()
        {
            // Initialize
            InitializeControlStyles();
            // Runs after InitializeControlStyles because Windows Forms rejects a Transparent
            // BackColor unless SupportsTransparentBackColor is already set.
            InitializeProperties();
            // On construction m_ShowTooltip is false, so this call clears the tooltip instead of
            // setting one.
            this.SetToolTip();
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public override Color BackColor
        {
            // Passes straight through to the base property; only the DefaultValue attribute
            // differs, so the designer treats Transparent as the default.
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the text when the button is disabled.
        /// </summary>
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Description("Gets or sets the color of the text when the button is disabled.")]
        [Category("Appearance")]
        public Color ForeColorDisabled
        {
            get
            {
                return m_ForeColorDisabled;
            }

            set
            {
                // If nothing is really changing quit...
                if (m_ForeColorDisabled == value)
                {
                    return;
                }

                m_ForeColorDisabled = value;

                // Refresh the UI...
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text when the mouse is hovering over the button.
        /// </summary>
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Category("Appearance")]
        [Description("Gets or sets the color of the text when the mouse is over the button.")]
        public Color ForeColorHover
        {
            get
            {
                return m_ForeColorHover;
            }

            set
            {
                // If nothing is really changing quit...
                if (m_ForeColorHover == value)
                {
                    return;
                }

                m_ForeColorHover = value;

                // Refresh the UI...
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text when the mouse clicks the button.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Description("Gets or sets the color of the text when the mouse is clicked down on the button.")]
        public Color ForeColorDown
        {
            get
            {
                return m_ForeColorDown;
            }

            set
            {
                // If nothing is really changing quit...
                if (m_ForeColorDown == value)
                {
                    return;
                }

                m_ForeColorDown = value;

                // Refresh the UI...
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the display state of the button.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonState State
        {
            get
            {
                // Enabled takes precedence, so a disabled button reports Disabled even if m_State
                // still holds MouseOver from before it was disabled.
                return Enabled ? m_State : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// Gets or sets the button style.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ButtonStyle), "Black")]
        public ButtonStyle ButtonStyle
        {
            get
            {
                return m_ButtonStyle;
            }

            set
            {
                // The equality check avoids a redundant RefreshUI, which would otherwise
                // invalidate, lay out and repaint synchronously.
                if (m_ButtonStyle == value)
                {
                    return;
                }

                m_ButtonStyle = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the default font of the button.
        /// </summary>
        [DefaultValue("Arial, 12px")]
        [Category("Appearance")]
        public Font Font
        {
            // This property is declared without override, so it hides Control.Font, and code that
            // holds the button as a Control reaches base.Font. That is why the setter writes to
            // both.
            get
            {
                return m_Font;
            }

            set
            {
                m_Font = value;
                base.Font = value;
            }
        }

        private void InitializeControlStyles()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer together send all drawing through
            // OnPaint into a buffer, and ResizeRedraw repaints the whole control on each resize.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void InitializeProperties()
        {
            TabStop = true;
            BackColor = Color.Transparent;
            try
            {
                // The size is 12 in pixels, not the default unit of points.
                Font = new Font("Arial", 12, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                // Used when the Arial font cannot be created: it keeps the same 12-pixel size but
                // takes the family name from the control's default font.
                Font = new Font(
                    DefaultFont.Name,
                    12,
                    GraphicsUnit.Pixel);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints the background first, so a Transparent BackColor shows what lies behind the
            // button before the style is drawn over it.
            base.OnPaintBackground(e);

            try
            {
                PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);

                // The style enum is passed as its integer value, and the manager receives the
                // button itself as well as the paint arguments.
                PresentationManager.Instance.Draw(this, (int)m_ButtonStyle, args);
            }
            catch (Exception exception)
            {
                // Drawing failures are logged under the user-interface flag and swallowed, so a
                // failed paint leaves only the background instead of propagating out of the paint
                // cycle.
                LoggerManager.Write(exception, LoggingFlags.UserInterface, this);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Invalidates directly only in the designer; at run time the ResizeRedraw style
            // already causes the repaint.
            if (this.DesignMode)
            {
                this.Invalidate();
            }

            base.OnResize(e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Call the base first...
            base.OnLayout(levent);

            if (AutoSize)
            {
                // When AutoSize is on, the height is forced to 19 after every layout pass,
                // including the passes started by RefreshUI's PerformLayout.
                Height = 19;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The mouse states run from Normal to MouseOver on enter, MouseDown on press, back to
            // MouseOver on release, and Normal on leave.
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_State = ButtonState.MouseDown;
            RefreshUI();
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The Space key mirrors a mouse press, so keyboard activation shows the same pressed
            // look.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseDown;
                RefreshUI();
            }

            base.OnKeyDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_State = ButtonState.Normal;
            RefreshUI();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Space gives MouseOver. Releasing any other key resets to Normal: for
            // example, releasing A while the mouse hovers shows Normal until the mouse leaves and
            // enters again.
            m_State = e.KeyCode == Keys.Space ? ButtonState.MouseOver : ButtonState.Normal;
            RefreshUI();
            base.OnKeyUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Calls Invalidate instead of RefreshUI, so this change repaints on the next paint
            // cycle, with no layout pass and no forced update.
            m_State = Enabled ? ButtonState.Normal : ButtonState.Disabled;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus clears any pressed look, for example when focus moves away while Space
            // is still held down.
            m_State = ButtonState.Normal;
            RefreshUI();
            base.OnLostFocus(e);
        }

        private void RefreshUI()
        {
            // When called from another thread, the refresh is queued with BeginInvoke and the
            // method returns at once, so the repaint happens later on the control's own thread.
            if (InvokeRequired)
            {
                MethodInvoker invoker = () => this.RefreshUI();
                BeginInvoke(invoker);
                return;
            }

            Invalidate();
            PerformLayout();
            // Update paints the invalidated area immediately, so the new state is visible before
            // the event handler returns.
            Update();
        }

        private void SetToolTip()
        {
            // A tooltip is set only when m_ShowTooltip is true and the text is non-empty; in every
            // other case all tooltips on m_ToolTip are removed.
            if (!m_ShowTooltip || string.IsNullOrEmpty(m_TooltipText))
            {
                m_ToolTip.RemoveAll();
                return;
            }

            if (m_ShowTooltip && !string.IsNullOrEmpty(m_TooltipText))
            {
                m_ToolTip.SetToolTip(this, m_TooltipText);
            }
        }
    }
}
