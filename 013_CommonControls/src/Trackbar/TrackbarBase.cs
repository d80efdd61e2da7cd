using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Trackbar
{
    /// <summary>
    /// Base of the owner-drawn track bars. The drawer paints the track, the knob and the ticks and
    /// writes their layout into the presentation info; the mouse handling here reads it back.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class TrackbarBase : Control, IPresentationSeparated
    {
        #region Fields

        /// <summary>
        /// Layout written by the drawer on every paint.
        /// </summary>
        protected readonly TrackbarPresentationInfo m_PresentationInfo = new TrackbarPresentationInfo();

        private int m_Value;
        private int m_Minimum;
        /// <summary>
        /// These initial values must stay equal to the DefaultValue attributes on the properties,
        /// or the designer serializes the wrong values.
        /// </summary>
        private int m_Maximum = 10;
        private int m_SmallChange = 1;
        private int m_LargeChange = 5;
        private int m_TickFrequency = 1;
        private TickStyle m_TickStyle = TickStyle.BottomRight;
        private bool m_Dragging;

        #endregion

        #region ctor

        protected TrackbarBase()
        {
            // The control paints itself double-buffered in one pass. It repaints fully on resize
            // because the drawn layout depends on the size, and it can take focus so the keys
            // work.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.Selectable, true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when <see cref="Value"/> changes.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the knob position, kept within Minimum and Maximum.
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return m_Value; }
            set
            {
                // Clamps into the range, so a value of 15 with the range 0 to 10 is stored as 10.
                // Minimum never exceeds Maximum because both setters keep them ordered.
                value = Math.Max(m_Minimum, Math.Min(value, m_Maximum));
                // Setting the current value does nothing: there is no repaint and no ValueChanged.
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                // The repaint is queued before the event, so handlers already read the new value.
                Invalidate();
                OnValueChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return m_Minimum; }
            set
            {
                m_Minimum = value;
                // Raising Minimum above Maximum pulls Maximum up with it. With 0..10, setting
                // Minimum to 20 gives a range of 20..20 and a Value of 20.
                if (m_Maximum < value)
                {
                    m_Maximum = value;
                }
                // Re-clamps through the Value setter, so ValueChanged fires only if the value had
                // to move.
                Value = m_Value;
                Invalidate();
            }
        }

        [DefaultValue(10)]
        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                // Lowering Maximum below Minimum pulls Minimum down with it, the mirror of the
                // Minimum setter.
                if (m_Minimum > value)
                {
                    m_Minimum = value;
                }
                Value = m_Value;
                Invalidate();
            }
        }

        [DefaultValue(1)]
        public int SmallChange
        {
            get { return m_SmallChange; }
            set { m_SmallChange = value; }
        }

        [DefaultValue(5)]
        public int LargeChange
        {
            get { return m_LargeChange; }
            set { m_LargeChange = value; }
        }

        [DefaultValue(1)]
        public int TickFrequency
        {
            get { return m_TickFrequency; }
            set
            {
                // The drawers step through the range by this value, so it must stay positive.
                m_TickFrequency = Math.Max(1, value);
                Invalidate();
            }
        }

        [DefaultValue(TickStyle.BottomRight)]
        public TickStyle TickStyle
        {
            get { return m_TickStyle; }
            set
            {
                m_TickStyle = value;
                Invalidate();
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns the value whose knob position is nearest to the given point on the track.
        /// </summary>
        protected abstract int GetValueFromLocation(Point location);

        /// <summary>
        /// Whether the point lies on the higher-value side of the knob.
        /// </summary>
        protected abstract bool IsOnHigherSide(Point location);

        /// <summary>
        /// Raises <see cref="ValueChanged"/>.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The drawer fills m_PresentationInfo during this call, so the mouse handlers always
            // hit-test against the layout of the last paint.
            PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
            args.PresenatationInfo = m_PresentationInfo;
            PresentationManager.Instance.Draw(this, args);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Taking focus on click lets the arrow keys act on this bar right afterwards.
            Focus();
            // A press on the knob starts a drag. A press elsewhere steps by LargeChange toward the
            // pointer, but only once the drawer has set a positive ValueDisplayUnit.
            if (m_PresentationInfo.ScrollBoxRectangle.Contains(e.Location))
            {
                // While dragging, the knob stays highlighted even after the pointer leaves the
                // control, because OnMouseLeave skips the reset.
                m_Dragging = true;
                SetScrollBoxActived(true);
            }
            else if (m_PresentationInfo.ValueDisplayUnit > 0)
            {
                Value += IsOnHigherSide(e.Location) ? LargeChange : -LargeChange;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_Dragging)
            {
                if (m_PresentationInfo.ValueDisplayUnit > 0)
                {
                    Value = GetValueFromLocation(e.Location);
                }
                return;
            }
            // The hover highlight follows the pointer only while no drag is running.
            SetScrollBoxActived(m_PresentationInfo.ScrollBoxRectangle.Contains(e.Location));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any button ends the drag and re-evaluates the hover state at the release
            // point.
            m_Dragging = false;
            SetScrollBoxActived(m_PresentationInfo.ScrollBoxRectangle.Contains(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!m_Dragging)
            {
                SetScrollBoxActived(false);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each wheel event moves exactly one SmallChange whatever the Delta size, so a Delta
            // of 240 still moves one step. Rolling away from the user raises the value.
            Value += Math.Sign(e.Delta) * SmallChange;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Masking with KeyCode claims the arrows together with modifiers, so Shift+Left is not
            // used for focus navigation either.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Down:
                    // Left and Down lower the value, and Right and Up raise it. All steps go
                    // through the clamping setter, so at a bound the key does nothing.
                    Value -= SmallChange;
                    break;
                case Keys.Right:
                case Keys.Up:
                    Value += SmallChange;
                    break;
                case Keys.PageDown:
                    Value -= LargeChange;
                    break;
                case Keys.PageUp:
                    Value += LargeChange;
                    break;
                case Keys.Home:
                    Value = Minimum;
                    break;
                case Keys.End:
                    Value = Maximum;
                    break;
            }
        }

        #endregion

        #region Private methods

        private void SetScrollBoxActived(bool actived)
        {
            // Repaints only when the state flips, so plain mouse moves over the control do not
            // redraw it each time.
            if (m_PresentationInfo.ScrollBoxActived != actived)
            {
                m_PresentationInfo.ScrollBoxActived = actived;
                Invalidate();
            }
        }

        #endregion
    }
}
