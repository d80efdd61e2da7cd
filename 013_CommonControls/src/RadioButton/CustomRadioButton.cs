using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using ButtonState = CommonControls.Button.ButtonState;

namespace CommonControls.RadioButton
{
    /*
     * Description of class structure for easier understanding:
     *   - This class implements CustomRadioButton, which has
     *       a user visible display style(RadioButtonStyle), based on
     *       actual functionality of first one. 
     *   - In the meantime, it implements IPresentationSeparated as its
     *       presentation is separated to PresentationManager.
     *   - Presentation will dynamically changed with RadioButtonStyle when 
     *       RadioButtonStyle is changed.
     */

    /// <summary>
    /// Represents a radio button control with an customized display style.
    /// </summary>
    public class CustomRadioButton : System.Windows.Forms.RadioButton, IPresentationSeparated
    {
        #region Members

        /// <summary>
        /// The same instance is handed to the drawer on every paint.
        /// </summary>
        private readonly RadioButtonPresentationInfo m_PresentationInfo = new RadioButtonPresentationInfo();
        private ButtonState m_State = ButtonState.Normal;
        /// <summary>
        /// All three state colours default to the same value as ForeColor, so hover, press and
        /// disable look alike until one is set. These values must match the DefaultValue
        /// attributes.
        /// </summary>
        private Color m_ForeColorHover = Color.FromArgb(189, 188, 188);
        private Color m_ForeColorDown = Color.FromArgb(189, 188, 188);
        private Color m_ForeColorDisabled = Color.FromArgb(189, 188, 188);

        private readonly ToolTip m_ToolTip = new ToolTip();
        private string m_TooltipText = string.Empty;
        private bool m_ShowTooltip;
        private RadioButtonStyle m_RadioButtonStyle;
        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="CustomRadioButton"/>.
        /// </summary>
        public CustomRadioButton()
        {
            // UserPaint with AllPaintingInWmPaint makes OnPaint responsible for all drawing.
            // SupportsTransparentBackColor must be set before the Transparent BackColor below, or
            // WinForms rejects that assignment.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            BackColor = Color.Transparent;
            ForeColor = Color.FromArgb(189, 188, 188);
        }

        #region Properties


        /// <summary>
        /// Gets or sets the color of the text when the button specified by ForeColorDisabled.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "189, 188, 188")]
        [Description("Gets or sets the color of the text when the button is disabled.")]
        public Color ForeColorDisabled
        {
            get
            {
                return m_ForeColorDisabled;
            }
            set
            {
                if (m_ForeColorDisabled == value)
                {
                    return;
                }

                m_ForeColorDisabled = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text when the mouse is over the button.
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
                if (m_ForeColorHover == value)
                {
                    return;
                }

                m_ForeColorHover = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text when the mouse is clicked down on the button.
        /// </summary>
        [Description("Gets or sets the color of the text when the mouse is clicked down on the button.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "189, 188, 188")]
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
        /// Gets the state of the button.
        /// </summary>
        [Browsable(false)]
        public ButtonState State
        {
            get
            {
                // A disabled control always reports Disabled, whatever the last mouse or key state
                // was.
                if (!Enabled)
                {
                    return ButtonState.Disabled;
                }

                return m_State;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the tooltip when mouse over the button.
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

                SetToolTip();
            }
        }

        /// <summary>
        /// Gets or sets the tootip of the button.
        /// </summary>
        [Localizable(true)]
        [Description("The text of the tooltip shown  when the cursor hovers on the button.")]
        [Category("Appearance")]
        [DefaultValue("")]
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
                SetToolTip();
            }
        }

        /// <summary>
        /// Gets the text image relation of the check box.
        /// </summary>
        public TextImageRelation TextImageRelation
        {
            // This is fixed at Overlay and read-only. It hides the base property only when
            // accessed through this type.
            get
            {
                return TextImageRelation.Overlay;
            }
        }

        /// <summary>
        /// Gets or sets the display style of this raio button.
        /// </summary>
        [DefaultValue(RadioButtonStyle.BlackFade)]
        [Category("Appearance")]
        [Description("Gets or sets the display style of this raio button.")]
        public RadioButtonStyle ButtonStyle
        {
            get
            {
                return m_RadioButtonStyle;
            }
            set
            {
                if (m_RadioButtonStyle == value)
                {
                    return;
                }
                // A style change resizes only when AutoSize is on. The control is then repainted
                // in every case.
                m_RadioButtonStyle = value;
                // if auto resize is true, resize button.
                AutoAdjustSize();
                RefreshUI();
            }
        }

        /// <summary>
        /// Determine whether to check this radio button when mouse hover on it.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating whether to check this radio button when mouse hovers on it.")]
        public bool MouseOverChecked { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so the background is painted here before the drawer
            // runs.
            base.OnPaintBackground(e);

            try
            {
                var args = new PresentationArgs(e.Graphics, e.ClipRectangle); 

                // Fill in concrete presentation info.
                args.PresenatationInfo = m_PresentationInfo;

                // And then raise downward drawing. 
                PresentationManager.Instance.Draw(this, (int)m_RadioButtonStyle, args);
            }
            catch (Exception ex)
            {
                // A drawing failure is logged and swallowed, so painting continues. The control
                // may then show only its background.
                LoggerManager.Write(ex, 2, this);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseEnter"/> event.
        /// </summary>
        /// <param name="e"> An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            m_State = ButtonState.MouseOver;
            // Setting Checked returns before RefreshUI. The repaint comes from OnCheckedChanged,
            // but only if Checked actually changes.
            if (MouseOverChecked)
            {
                Checked = true;
                return;
            }
            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            m_State = ButtonState.MouseDown;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Holding Space shows the same pressed look as a mouse press.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseDown;
                RefreshUI();
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            m_State = ButtonState.Normal;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            m_State = ButtonState.MouseOver;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Releasing Space returns to the hover look; releasing any other key returns to
            // Normal.
            m_State = e.KeyCode == Keys.Space ? ButtonState.MouseOver : ButtonState.Normal;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An<see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);

            m_State = Enabled ? ButtonState.Normal : ButtonState.Disabled;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.LostFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            m_State = ButtonState.Normal;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="Control.GotFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Gaining focus clears any hover or pressed look.
            m_State = ButtonState.Normal;

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="CheckedChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventHandler"/> that contains the event data.</param>
        protected override void OnCheckedChanged(System.EventArgs e)
        {
            base.OnCheckedChanged(e);

            RefreshUI();
        }

        /// <summary>
        /// Raises the <see cref="AutoSizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnAutoSizeChanged(System.EventArgs e)
        {
            // The size is adjusted before the event is raised, so handlers see the new size.
            AutoAdjustSize();
            base.OnAutoSizeChanged(e);
        }
        
        private void RefreshUI()
        {
            // Calls from other threads are marshalled to the UI thread. Invoke blocks the caller
            // until the repaint is done.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUI));
                return;
            }
            Invalidate();
            // Update paints immediately instead of waiting for the next paint cycle.
            Update();
        }

        private void SetToolTip()
        {
            // RemoveAll clears this ToolTip component, which only this control uses. A null or
            // empty text hides the tooltip even when ShowTooltip is true.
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

        /// <summary>
        /// Only BlackFade and RedFade compute a preferred size. Any other style leaves Size
        /// unchanged.
        /// </summary>
        private void AutoAdjustSize()
        {
            if (!AutoSize)
            {
                return;
            }
            switch (m_RadioButtonStyle)
            { 
                    // Call the drawer of BlackFade style for generating
                    // preferred size.
                case RadioButtonStyle.BlackFade:
                    var adjuster1 = new BlackFadeRadioButtonDrawer();
                    Size = adjuster1.CalculatePreferredSize(this, CreateGraphics());
                    break;

                    // Call the drawer of RedFade style for generating
                    // preferred size.
                case RadioButtonStyle.RedFade:
                    var adjuster2 = new RedFadeRadioButtonDrawer();
                    Size = adjuster2.CalculatePreferredSize(this, CreateGraphics());
                    break;

            }
        }
        #endregion

        #region Disposers

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless InitializeComponent has run, hence the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #endregion

    }
}
