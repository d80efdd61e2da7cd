/*
 * A numeric spin control that holds a decimal value between MinValue and MaxValue. The value is
 * shown either in an editable transparent text box or, when ReadOnly, in a label placed at the
 * same spot. Mouse overrides hit-test the public UpButtonRectangle and DownButtonRectangle, track
 * a State and raise the control's own button events. The constructor subscribes private handlers
 * to those events; they step the value and drive a repeat timer whose ticks keep stepping while a
 * button is held. Keys other than digits and Backspace have their characters suppressed, and each
 * key release parses and commits the typed text, while painting is handed to PresentationManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.TextBox
{
    using Label = System.Windows.Forms.Label;
    /// <summary>
    /// m_State is written by the mouse overrides and the private button handlers and read by the
    /// timer tick, so a pressed value has to stay set for as long as a button is held for repeating
    /// to continue.
    /// </summary>
    public class CustomNumericUpDown : Control, IPresentationSeparated
    {
        /// <summary>
        /// Only the two MouseDownOn values keep the repeat timer stepping; Disabled is set solely
        /// by OnEnabledChanged.
        /// </summary>
        public enum State
        {
            Normal = 0,
            MouseOverUpButton = 1,
            MouseDownOnUpButton = 2,
            MouseOverDownButton = 3,
            MouseDownOnDownButton = 4,
            Disabled = 5
        }

        #region Types (Events) -------------------------------------------

        #endregion

        #region Constants (private) --------------------------------------

        #endregion

        #region Constants (public) ---------------------------------------

        #endregion

        #region Static Readonly Fields (private) -------------------------

        /// <summary>
        /// GetTextColor picks between these by Enabled, and the child colours are set explicitly
        /// from this pair rather than from the control's own ForeColor.
        /// </summary>
        private static readonly Color m_TextEnableColor = Color.Black;
        private static readonly Color m_TextDisableColor = Color.FromArgb(112, 112, 112);

        #endregion

        #region Static Readonly Fields (public) --------------------------

        #endregion

        #region Static Fields (private) -----------------------------------

        #endregion

        #region Static Constructors --------------------------------------

        #endregion

        #region Fields (private) --------------------------------------------

        /// <summary>
        /// The Value setter and the key-up commit clamp this into the MinValue to MaxValue range,
        /// while StepUp and StepDown jump to the opposite limit instead of going past one.
        /// </summary>
        private decimal m_Value;
        private bool m_ReadOnly;
        /// <summary>
        /// KeyDown sets this for every key and the KeyPress that follows reads it, so the flag only
        /// ever describes the latest key.
        /// </summary>
        private bool nonNumberEntered = false;
        private decimal m_MinValue;
        /// <summary>
        /// The label and the text box sit at the same location with the same font and colour;
        /// UpdateReadOnly makes just one of them visible.
        /// </summary>
        private Label m_ValueLabel = new Label();
        /// <summary>
        /// Repeat timer for a held button: its first tick comes after Interval, which is 875 ms at
        /// start and m_InitialDelay after the first button release, and each tick then sets
        /// Interval to m_Acceleration.
        /// </summary>
        private Timer m_Timer = new Timer();
        private TransparentTextBox m_ValueTextBox = new TransparentTextBox();
        /// <summary>
        /// Created on the first paint at the control's size at that moment and kept afterwards.
        /// </summary>
        private Bitmap m_BackBuffer;
        private int m_InitialDelay = 1000;
        private int m_Acceleration = 50;
        /// <summary>
        /// Set by each timer step and cleared by the click handler at the end of the press, so
        /// releasing after a long hold does not add one more step; both buttons share the flag.
        /// </summary>
        private bool m_TimerStepped = false;
        private decimal m_IncrementAmount = 1;
        private decimal m_DecrementAmount = 1;
        private decimal m_MaxValue = 100;
        /// <summary>
        /// Both rectangles start empty, which contains no point, so no hit test succeeds until they
        /// are assigned through the public properties.
        /// </summary>
        private Rectangle m_UpButtonRectangle;
        private Rectangle m_DownButtonRectangle;
        private State m_State = State.Normal;

        /// <summary>
        /// These are used as the X and Y of the child controls' Location respectively, giving (4,
        /// 1).
        /// </summary>
        private int m_VerticalTextOffSet = 4;
        private int m_HorizontalTextOffSet = 1;
        private HorizontalAlignment m_TextAlign = HorizontalAlignment.Left;

        #endregion

        #region Fields (public) ---------------------------------------------

        #endregion

        #region Fields (static private) -------------------------------------

        #endregion

        #region Fields (static public) ------------------------------------

        #endregion

        #region Constructors (public) -------------------------------------------

        /// <summary>
        /// Children are built and handlers hooked before the styles are set; UpdateReadOnly runs
        /// last, so with the default ReadOnly of false the text box is visible and the label
        /// hidden.
        /// </summary>
        public CustomNumericUpDown()
        {
            InitializeComponent();

            SubscribEvents();

            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            ForeColor = Color.FromArgb(104, 110, 132);

            UpdateReadOnly();
        }

        #endregion

        #region Constructors (private) ------------------------------------------

        #endregion

        #region Constructors (static private) -----------------------------------

        #endregion

        #region Constructors (static public) ------------------------------------

        #endregion

        #region Destructors (public)  -------------------------------------------

        #endregion

        #region Destructors (private)  ------------------------------------------

        #endregion

        #region Destructors (static private)  -----------------------------------

        #endregion

        #region Properties (public) ------------------------------------------

        /// <summary>
        /// Hit area for the up button in client coordinates; it is only stored here and never
        /// computed. The invalidation in the mouse overrides covers both buttons only if the down
        /// rectangle lies directly below this one.
        /// </summary>
        [Browsable(false)]
        public Rectangle UpButtonRectangle
        {
            get
            {
                return m_UpButtonRectangle;
            }
            set
            {
                m_UpButtonRectangle = value;
            }
        }

        [Browsable(false)]
        public Rectangle DownButtonRectangle
        {
            get
            {
                return m_DownButtonRectangle;
            }
            set
            {
                m_DownButtonRectangle = value;
            }
        }

        [
        Description("Gets or sets the text alignment"),
        Browsable(true),
        Category("Appearance"),
        DefaultValue(HorizontalAlignment.Left)
        ]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return m_TextAlign;
            }
            // UpdateAlignment maps the value onto both children and brings the one in use to the
            // front.
            set
            {
                m_TextAlign = value;
                UpdateAlignment();
            }
        }


        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(50),
        Description("How fast the numbers move when one of the arrows is being clicked down.")
        ]
        public int Acceleration
        {
            get
            {
                return m_Acceleration;
            }
            // From the first tick onward this becomes the timer interval, so with 50 a held button
            // steps about twenty times a second; a Windows Forms timer rejects an interval below
            // 1, and this assignment happens inside the tick.
            set
            {
                m_Acceleration = value;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(1000),
        Description("How long it takes the UpDown to start scrolling when one of the arrows is being clicked down.")
        ]
        public int InitialDelay
        {
            get
            {
                return m_InitialDelay;
            }
            // Also applied to the timer at once, so the next press waits this long even before any
            // release resets the interval; as with any Windows Forms timer, values below 1 throw.
            set
            {
                m_InitialDelay = value;
                m_Timer.Interval = value;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(100),
        Description("The maximum number the control will go up to.")
        ]
        public decimal MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            // MaxLength follows the length of the maximum's text: 100 allows 3 characters, and 5.5
            // also allows 3 because the point counts. The current value is not re-clamped, so a
            // lowered maximum applies at the next set, step or key release.
            set
            {
                m_MaxValue = value;
                m_ValueTextBox.MaxLength = m_MaxValue.ToString().Length;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(0),
        Description("The minimum number the control will go down to.")
        ]
        public decimal MinValue
        {
            get
            {
                return m_MinValue;
            }
            // Changing the minimum leaves the current value untouched until the next set, step or
            // key release, and the setter does not compare it with MaxValue.
            set
            {
                m_MinValue = value;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(1),
        Description("The amount the value will go up when the up arrow is clicked.")
        ]
        public decimal IncrementAmount
        {
            get
            {
                return m_IncrementAmount;
            }
            // Added by StepUp; a step that would pass MaxValue wraps to MinValue instead.
            set
            {
                m_IncrementAmount = value;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(1),
        Description("The amount the value will go down when the down arrow is clicked.")
        ]
        public decimal DecrementAmount
        {
            get
            {
                return m_DecrementAmount;
            }
            // Subtracted by StepDown; a step that would fall below MinValue wraps to MaxValue
            // instead.
            set
            {
                m_DecrementAmount = value;
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(false),
        Description("If true, the user cannot type into the edit portion of the UpDown, else they can.")
        ]
        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            // UpdateReadOnly only switches visibility; the z-order is set by UpdateAlignment.
            set
            {
                m_ReadOnly = value;

                UpdateReadOnly();
            }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(0),
        Description("Sets the value of the control (the number displayed).")
        ]
        public decimal Value
        {
            get
            {
                return m_Value;
            }
            // Clamps rather than wraps: with the default range 0 to 100, assigning 150 stores 100
            // and -3 stores 0. ValueChanged is raised on every assignment, even an unchanged one,
            // and before the children are rewritten, so a handler reading the text box still sees
            // the old text.
            set
            {
                if (value > m_MaxValue)
                {
                    m_Value = m_MaxValue;
                }
                else if (value < m_MinValue)
                {
                    m_Value = m_MinValue;
                }
                else
                {
                    m_Value = value;
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }

                m_ValueLabel.Text = m_Value.ToString();
                m_ValueTextBox.Text = m_Value.ToString();
            }
        }

        #endregion

        #region Events (public) --------------------------------------------

        /// <summary>
        /// The constructor subscribes the control's own handlers to the six button events before
        /// any outside code can, so those handlers run first and outside subscribers see the state
        /// after the step or timer change.
        /// </summary>
        [Description("Event occurs when the up button is clicked.")]
        public event MouseEventHandler UpButtonClick;

        [Description("Event occurs when the down button is clicked.")]
        public event MouseEventHandler DownButtonClick;

        [Description("Event occurs when the mouse is pressed down on the up button.")]
        public event MouseEventHandler UpButtonMouseDown;

        [Description("Event occurs when the mouse is pressed down on the down button.")]
        public event MouseEventHandler DownButtonMouseDown;

        [Description("Event occurs when the mouse is released over the up button.")]
        public event MouseEventHandler UpButtonMouseUp;

        [Description("Event occurs when the mouse is released over the down button.")]
        public event MouseEventHandler DownButtonMouseUp;

        /// <summary>
        /// Raised with null arguments from the Value setter, StepUp, StepDown and every key release
        /// in the text box.
        /// </summary>
        [Description("Event occurs when the value changes.")]
        public event EventHandler ValueChanged;

        #endregion

        #region Methods (public)  -----------------------------------------------

        #endregion

        #region Methods (private)  ----------------------------------------------

        /// <summary>
        /// Only visibility changes; UpdateText and the Value setter write the value text to both
        /// children, so the newly shown one normally carries the current value.
        /// </summary>
        private void UpdateReadOnly()
        {
            if (m_ReadOnly)
            {
                m_ValueLabel.Visible = true;
                m_ValueTextBox.Visible = false;
            }
            else
            {
                m_ValueLabel.Visible = false;
                m_ValueTextBox.Visible = true;
            }
        }

        /// <summary>
        /// BringToFront on the child in use keeps it above the other one, which shares its
        /// location. An alignment outside the three cases leaves both children as they were.
        /// </summary>
        private void UpdateAlignment()
        {
            switch (m_TextAlign)
            {
                case HorizontalAlignment.Center:
                    m_ValueTextBox.TextAlign = HorizontalAlignment.Center;
                    m_ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    break;
                case HorizontalAlignment.Left:
                    m_ValueTextBox.TextAlign = HorizontalAlignment.Left;
                    m_ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    break;
                case HorizontalAlignment.Right:
                    m_ValueTextBox.TextAlign = HorizontalAlignment.Right;
                    m_ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                    break;
            }

            if (m_ReadOnly)
            {
                m_ValueLabel.BringToFront();
            }
            else
            {
                m_ValueTextBox.BringToFront();
            }
        }

        /// <summary>
        /// Setting Text in code does not raise KeyUp, so this does not re-enter the commit logic in
        /// m_ValueTextBox_KeyUp.
        /// </summary>
        private void UpdateText()
        {
            m_ValueLabel.Text = m_Value.ToString();
            m_ValueTextBox.Text = m_Value.ToString();
        }

        /// <summary>
        /// Wraps instead of clamping: with the range 0 to 100 and an increment of 1, 99 becomes
        /// 100, and the next step from 100 tests 101 against 100 and jumps to 0. ValueChanged is
        /// raised on both paths, after the text is updated.
        /// </summary>
        private void StepUp()
        {
            if (m_Value + m_IncrementAmount <= m_MaxValue)
            {
                m_Value += m_IncrementAmount;
                UpdateText();

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
            else
            {
                m_Value = m_MinValue;
                UpdateText();

                if (ValueChanged != null)
                {
                   ValueChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Mirror of StepUp: from 0 with a decrement of 1 and the range 0 to 100, -1 is below the
        /// minimum, so the value jumps to 100. A decrement larger than the whole range makes every
        /// step land on MaxValue.
        /// </summary>
        private void StepDown()
        {
            if (m_Value - m_DecrementAmount >= m_MinValue)
            {
                m_Value -= m_DecrementAmount;
                UpdateText();

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
            else
            {
                m_Value = m_MaxValue;
                UpdateText();
                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
        }

        /// <summary>
        /// The label and the text box get the same font, position and colour so either can stand in
        /// for the other. MaxLength comes from the field's default maximum of 100, giving 3. The
        /// text box is brought to the front to match the default editable mode.
        /// </summary>
        private void InitializeComponent()
        {
            m_ValueLabel.BackColor = Color.Transparent;
            m_ValueLabel.Font = new Font("Arial", 12F, GraphicsUnit.Pixel);
            m_ValueLabel.ForeColor = GetTextColor();
            m_ValueLabel.Location = new Point(m_VerticalTextOffSet, m_HorizontalTextOffSet);
            m_ValueLabel.AutoSize = true;
            m_ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            m_Timer.Interval = 875;

            m_ValueTextBox.BackAlpha = 10;
            m_ValueTextBox.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            m_ValueTextBox.Font = new Font("Arial", 12F, GraphicsUnit.Pixel);
            m_ValueTextBox.BorderStyle = BorderStyle.None;
            m_ValueTextBox.ForeColor = GetTextColor();
            m_ValueTextBox.Location = new Point(m_VerticalTextOffSet,  m_HorizontalTextOffSet);
            m_ValueTextBox.MaxLength = m_MaxValue.ToString().Length;
            m_ValueTextBox.TextAlign = HorizontalAlignment.Left;

            Controls.Add(m_ValueTextBox);
            Controls.Add(m_ValueLabel);

            m_ValueTextBox.BringToFront();
    }

        /// <summary>
        /// Called from InitializeComponent and OnEnabledChanged; the child colours only change
        /// through those two paths.
        /// </summary>
        private Color GetTextColor()
        {
            return Enabled == false ? m_TextDisableColor : m_TextEnableColor;
        }
        #endregion

        #region Methods (protected virtual)  ------------------------------------

        #endregion

        #region Methods (override)  ---------------------------------------------

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            UnSubscribEvents();
        }

        /// <summary>
        /// Replaces the Arial 12 px font that InitializeComponent gave both children; until the
        /// control's Font changes, they keep that Arial font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            m_ValueLabel.Font = this.Font;
            m_ValueTextBox.Font = this.Font;
            base.OnFontChanged(e);
        }

        /// <summary>
        /// The state guard raises the button's MouseDown event once per press; its private handler
        /// then starts the repeat timer. A press outside both rectangles changes no state but still
        /// repaints the button column.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (m_UpButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseDownOnUpButton)
                {
                    m_State = State.MouseDownOnUpButton;

                    if (UpButtonMouseDown != null)
                    {
                        UpButtonMouseDown(this, e);
                    }
                }
            }
            else if (m_DownButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseDownOnDownButton)
                {
                    m_State = State.MouseDownOnDownButton;
                    if (DownButtonMouseDown != null)
                    {
                        DownButtonMouseDown(this, e);
                    }
                }
            }
            // This area covers both buttons only when the down rectangle lies directly below the
            // up one, with the same X and at most the same width.
            this.Invalidate(new Rectangle(m_UpButtonRectangle.X, m_UpButtonRectangle.Y, m_UpButtonRectangle.Width, m_UpButtonRectangle.Height + m_DownButtonRectangle.Height));
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A release over a button moves it to the hover state and raises its MouseUp event, whose
        /// private handler stops the timer. A release elsewhere raises nothing; the timer then
        /// stops at a tick only once OnMouseMove or OnMouseLeave has moved m_State out of a pressed
        /// value.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_UpButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverUpButton)
                {
                    m_State = State.MouseOverUpButton;

                    if (UpButtonMouseUp != null)
                    {
                        UpButtonMouseUp(this, e);
                    }
                }
            }
            else if (m_DownButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverDownButton)
                {
                    m_State = State.MouseOverDownButton;
                    if (DownButtonMouseUp != null)
                    {
                        DownButtonMouseUp(this, e);
                    }
                }
            }
            this.Invalidate(new Rectangle(m_UpButtonRectangle.X, m_UpButtonRectangle.Y, m_UpButtonRectangle.Width, m_UpButtonRectangle.Height + m_DownButtonRectangle.Height));
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Hover is not set over the button being held, so moving within it keeps the repeat going;
        /// moving onto the other button sets that button's hover state, which stops the timer at
        /// its next tick. The text area is the full width minus the up button's width, and moving
        /// onto it resets the state to Normal; a point outside all three areas leaves the state as
        /// it was.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Rectangle textRect = new Rectangle(0, 0, Width - m_UpButtonRectangle.Width, Height);
            if (m_UpButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverUpButton && m_State != State.MouseDownOnUpButton)
                {
                    m_State = State.MouseOverUpButton;
                    this.Invalidate();
                }
            }
            else if (m_DownButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverDownButton && m_State != State.MouseDownOnDownButton)
                {
                    m_State = State.MouseOverDownButton;
                    this.Invalidate();
                }
            }
            else if (textRect.Contains(e.Location) && m_State != State.Normal)
            {
                m_State = State.Normal;
                this.Invalidate();
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Leaving drops any pressed or hover state, so a running timer stops at its next tick.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            m_State = State.Normal;
            this.Invalidate(new Rectangle(m_UpButtonRectangle.X, m_UpButtonRectangle.Y, m_UpButtonRectangle.Width, m_UpButtonRectangle.Height + m_DownButtonRectangle.Height));
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Windows Forms raises MouseClick before MouseUp, so a press on the down button still
        /// holds MouseDownOnDownButton here and passes the check below. The private click handlers
        /// then either step once or, after a timer-driven press, only clear m_TimerStepped.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (m_UpButtonRectangle.Contains(e.Location))
            {
                if (UpButtonClick != null)
                {
                    UpButtonClick(this, e);
                }
            }
            else if (m_DownButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverDownButton)
                {
                    if (DownButtonClick != null)
                    {
                        DownButtonClick(this, e);
                    }
                }
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// A fast second press is reported as a double click rather than a click, so handling it
        /// here lets each press of a quick pair step the value.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (m_UpButtonRectangle.Contains(e.Location))
            {
                if (UpButtonClick != null)
                {
                    UpButtonClick(this, e);
                }
            }
            else if (m_DownButtonRectangle.Contains(e.Location))
            {
                if (m_State != State.MouseOverDownButton)
                {
                    if (DownButtonClick != null)
                    {
                        DownButtonClick(this, e);
                    }
                }
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Disabling stores State.Disabled and greys both children with the 112, 112, 112 colour;
        /// enabling returns to Normal and black text. The whole control is repainted, not just the
        /// button column.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled == true)
            {
                m_State = State.Normal;
                m_ValueLabel.Enabled = true;
                m_ValueTextBox.Enabled = true;
            }
            else
            {
                m_State = State.Disabled;
                m_ValueLabel.Enabled = false;
                m_ValueTextBox.Enabled = false;
            }

            m_ValueLabel.ForeColor = GetTextColor();
            m_ValueTextBox.ForeColor = m_ValueLabel.ForeColor;

            this.Invalidate();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Drawing is handed to PresentationManager.Instance along with this control and a
        /// PresentationArgs holding the paint Graphics and clip rectangle. The back buffer, made
        /// once at the size of the first paint, is cleared to transparent and drawn at the origin
        /// before the base class paints.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
            args.ClipRectangle = e.ClipRectangle;

            if (m_BackBuffer == null)
            {
                m_BackBuffer = new Bitmap(this.Width, this.Height);
            }

            var g = Graphics.FromImage(m_BackBuffer);
            g.Clear(Color.Transparent);

            PresentationManager.Instance.Draw(this,args);
            e.Graphics.DrawImage(m_BackBuffer, new Point(0, 0));

            //Let the base class finish painting after we paint.
            base.OnPaint(e);
        }

        /// <summary>
        /// Only in the designer is the height forced to 18 and base.OnResize called; at run time
        /// the method returns first, leaving the height free and not reaching base.OnResize, which
        /// raises Resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.DesignMode == false)
            {
                return;
            }

            this.Height = 18;

            base.OnResize(e);
        }

        /// <summary>
        /// Keeps both children 23 pixels narrower than the control, so a width of 100 gives them
        /// 77.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            m_ValueTextBox.Width = this.Width - 23;
            m_ValueLabel.Width = this.Width - 23;
        }

    #endregion

        #region Methods (static private)  ---------------------------------------

        #endregion

        #region Methods (static public)  ----------------------------------------

        #endregion

        #region Event Consumers (private) -----------------------------------

        /// <summary>
        /// Ends a down-button press: disables the timer and puts its interval back to
        /// m_InitialDelay, undoing the Acceleration interval that the ticks set.
        /// </summary>
        private void BitmapUpDown_DownButtonMouseUp(object sender, MouseEventArgs e)
        {
            m_State = State.MouseOverDownButton;
            m_Timer.Enabled = false;
            m_Timer.Interval = m_InitialDelay;
        }

        /// <summary>
        /// Same as the down-button release: stops repeating so that the next press waits
        /// m_InitialDelay again.
        /// </summary>
        private void BitmapUpDown_UpButtonMouseUp(object sender, MouseEventArgs e)
        {
            m_State = State.MouseOverUpButton;
            m_Timer.Enabled = false;
            m_Timer.Interval = m_InitialDelay;
        }

        /// <summary>
        /// Enabled and Start both switch on the same timer; the first tick comes after the current
        /// Interval, so a short press ends before any tick and leaves just the click's single step.
        /// </summary>
        private void BitmapUpDown_DownButtonMouseDown(object sender, MouseEventArgs e)
        {
            m_State = State.MouseDownOnDownButton;

            m_Timer.Enabled = true;

            m_Timer.Start();
        }

        /// <summary>
        /// Same as the down-button press, for the up button.
        /// </summary>
        private void BitmapUpDown_UpButtonMouseDown(object sender, MouseEventArgs e)
        {
            m_State = State.MouseDownOnUpButton;

            m_Timer.Enabled = true;

            m_Timer.Start();
        }

        /// <summary>
        /// If the timer stepped during this press, the click only resets the flag, so a hold of ten
        /// ticks moves the value ten steps, not eleven.
        /// </summary>
        private void BitmapUpDown_DownButtonClick(object sender, MouseEventArgs e)
        {
            //We just want to handle a single click, not the repeated stepping that comes from the timer (which this event still gets called from).
            if (m_TimerStepped == true)
            {
                m_TimerStepped = false;
                return;
            }

            this.StepDown();
        }

        /// <summary>
        /// Same rule as the down-button click, stepping with StepUp.
        /// </summary>
        private void BitmapUpDown_UpButtonClick(object sender, MouseEventArgs e)
        {
            //We just want to handle a single click, not the repeated stepping that comes from the timer (which this event still gets called from).
            if (m_TimerStepped == true)
            {
                m_TimerStepped = false;
                return;
            }

            this.StepUp();
        }
        #endregion

        #region Destructors (static public)  ------------------------------------

        #endregion

        /// <summary>
        /// KeyDown runs first for the same key and sets the flag; marking the KeyPress handled
        /// keeps the character out of the text box, so letters, the minus sign and the decimal
        /// point cannot be typed.
        /// </summary>
        private void m_ValueTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered == true)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs after every key release, including arrows and Backspace, and commits the typed
        /// text. Text that cannot be parsed, such as an empty box, leaves val at 0 and is then
        /// clamped, so clearing the box with min 5 shows 5. A number below MinValue commits
        /// MinValue but stays in the box, so more digits can follow (with min 10, typing 1 then 5
        /// gives 15); Leave shows the committed value. Rewriting Text may move the caret.
        /// </summary>
        private void m_ValueTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            decimal val = 0;
            bool parsed = decimal.TryParse(m_ValueTextBox.Text, out val);

            if (val > m_MaxValue)
            {
                m_Value = m_MaxValue;
            }
            else if (val < m_MinValue)
            {
                m_Value = m_MinValue;
            }
            else
            {
                m_Value = val;
            }

            // Raised on every key release, including keys like Shift or Home that leave the
            // committed value unchanged.
            if (ValueChanged != null)
            {
                ValueChanged(this, null);
            }

            // Above the maximum, the rewrite puts the clamped maximum in the box at once; an
            // unparsable box is rewritten with the clamped 0.
            if (!parsed || val >= m_MinValue)
            {
                UpdateText();
            }
        }

        private void m_ValueTextBox_Leave(object sender, EventArgs e)
        {
            UpdateText();
        }

        /// <summary>
        /// Runs once, from the constructor, before any outside code can attach, so these handlers
        /// come first in each invocation list.
        /// </summary>
        private void SubscribEvents()
        {
            UpButtonClick += new MouseEventHandler(this.BitmapUpDown_UpButtonClick);
            DownButtonClick += new MouseEventHandler(this.BitmapUpDown_DownButtonClick);
            UpButtonMouseDown += new MouseEventHandler(this.BitmapUpDown_UpButtonMouseDown);
            DownButtonMouseDown += new MouseEventHandler(this.BitmapUpDown_DownButtonMouseDown);
            UpButtonMouseUp += new MouseEventHandler(this.BitmapUpDown_UpButtonMouseUp);
            DownButtonMouseUp += new MouseEventHandler(this.BitmapUpDown_DownButtonMouseUp);
            m_Timer.Tick += new EventHandler(this.m_Timer_Tick);

            m_ValueTextBox.KeyDown += new KeyEventHandler(this.m_ValueTextBox_KeyDown);
            m_ValueTextBox.KeyPress += new KeyPressEventHandler(this.m_ValueTextBox_KeyPress);
            m_ValueTextBox.KeyUp += new KeyEventHandler(this.m_ValueTextBox_KeyUp);
            m_ValueTextBox.Leave += new EventHandler(this.m_ValueTextBox_Leave);
        }

        /// <summary>
        /// A newly created delegate removes the earlier one, because delegates compare equal by
        /// target and method.
        /// </summary>
        private void UnSubscribEvents()
        {
            UpButtonClick -= new MouseEventHandler(this.BitmapUpDown_UpButtonClick);
            DownButtonClick -= new MouseEventHandler(this.BitmapUpDown_DownButtonClick);
            UpButtonMouseDown -= new MouseEventHandler(this.BitmapUpDown_UpButtonMouseDown);
            DownButtonMouseDown -= new MouseEventHandler(this.BitmapUpDown_DownButtonMouseDown);
            UpButtonMouseUp -= new MouseEventHandler(this.BitmapUpDown_UpButtonMouseUp);
            DownButtonMouseUp -= new MouseEventHandler(this.BitmapUpDown_DownButtonMouseUp);
            m_Timer.Tick -= new EventHandler(this.m_Timer_Tick);

            m_ValueTextBox.KeyDown -= new KeyEventHandler(this.m_ValueTextBox_KeyDown);
            m_ValueTextBox.KeyPress -= new KeyPressEventHandler(this.m_ValueTextBox_KeyPress);
            m_ValueTextBox.KeyUp -= new KeyEventHandler(this.m_ValueTextBox_KeyUp);
            m_ValueTextBox.Leave -= new EventHandler(this.m_ValueTextBox_Leave);
        }

        /// <summary>
        /// A held button does not wrap: the tick checks the limit itself and disables the timer, so
        /// with a maximum of 100 and an increment of 1, holding up from 97 stops at 100. Any state
        /// other than a pressed one, such as after OnMouseLeave, also stops the timer.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // From here on, ticks come every m_Acceleration milliseconds until a release resets
            // the interval.
            m_Timer.Interval = m_Acceleration;

            if (m_State == State.MouseDownOnUpButton)
            {
                if (m_Value + m_IncrementAmount <= m_MaxValue)
                {
                    m_TimerStepped = true;
                    StepUp();
                }
                else
                {
                    m_Timer.Enabled = false;
                }
            }
            else if (m_State == State.MouseDownOnDownButton)
            {
                if (m_Value - m_DecrementAmount >= m_MinValue)
                {
                    m_TimerStepped = true;
                    StepDown();
                }
                else
                {
                    m_Timer.Enabled = false;
                }
            }
            else
            {
                m_Timer.Enabled = false;
            }
        }

        /// <summary>
        /// Resets the flag, then flags every key outside the top-row digits, the number-pad digits
        /// and Backspace so the following KeyPress rejects it. Keys that make no character, such as
        /// the arrows, are flagged too but have no KeyPress to block.
        /// </summary>
        private void m_ValueTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;

            if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
            {
                if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                {
                    if (e.KeyCode != Keys.Back)
                    {
                        nonNumberEntered = true;
                    }
                }
            }

            // Up and Down change only the box text by one, checked against the limits; the KeyUp
            // that follows parses and commits it. With a maximum of 100, Up on 99 writes 100, and
            // Up on 100 leaves the text unchanged.
            if (e.KeyData == Keys.Up)
            {
                e.Handled = true; // no beep 
                int val = System.Convert.ToInt32(m_ValueTextBox.Text);
                val = val + 1;
                if (val <= this.MaxValue)
                {
                    m_ValueTextBox.Text = Convert.ToString(val);
                }
            }

            if (e.KeyData == Keys.Down)
            {
                e.Handled = true; // no beep 
                int val = System.Convert.ToInt32(m_ValueTextBox.Text);
                val = val - 1;
                if (val >= this.MinValue)
                {
                    m_ValueTextBox.Text = Convert.ToString(val);
                }
            }
        }

        /// <summary>
        /// Selects the text box content; in ReadOnly mode the text box is hidden and the label
        /// shows the value.
        /// </summary>
        public void SelectAll()
        {
            m_ValueTextBox.SelectAll();
        }
    }
}
