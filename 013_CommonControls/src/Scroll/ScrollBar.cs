using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Scroll
{
    /// <summary>
    /// Base of the thin owner-drawn scroll bars. The drawer paints the bar and writes the scroll
    /// box rectangle and the pixels-per-value scale into <see cref="m_PresentationInfo"/>; the
    /// mouse handling here reads them back. The largest value is Maximum minus LargeChange.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class ScrollBar : Control, IPresentationSeparated
    {
        #region Fields

        /// <summary>
        /// Layout written by the drawer on every paint.
        /// </summary>
        protected ScrollBarPresentationInfo m_PresentationInfo = new ScrollBarPresentationInfo();

        private readonly ScrollOrientation m_Orientation;
        private int m_Value;
        private int m_Minimum;
        private int m_Maximum = 100;
        private int m_SmallChange = 1;
        private int m_LargeChange = 10;

        private bool m_Dragging;
        private Point m_MouseDownScrollBoxRelatedPoint;

        #endregion

        #region ctor

        /// <summary>
        /// Creates a scroll bar scrolling in the given direction.
        /// </summary>
        protected ScrollBar(ScrollOrientation orientation)
        {
            m_Orientation = orientation;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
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
        /// Gets the direction the bar scrolls in.
        /// </summary>
        [Browsable(false)]
        public ScrollOrientation Orientation
        {
            get { return m_Orientation; }
        }

        /// <summary>
        /// Gets or sets the position of the scroll box; kept within Minimum and Maximum - LargeChange.
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return m_Value; }
            set
            {
                value = FitValueWithinLimitation(value);
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                Invalidate();
                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the lower limit of the value.
        /// </summary>
        [DefaultValue(0)]
        public int Minimum
        {
            get { return m_Minimum; }
            set
            {
                if (m_Minimum == value)
                {
                    return;
                }
                m_Minimum = value;
                m_Value = FitValueWithinLimitation(m_Value);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the upper limit of the scrollable range.
        /// </summary>
        [DefaultValue(100)]
        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                if (m_Maximum == value)
                {
                    return;
                }
                m_Maximum = value;
                m_Value = FitValueWithinLimitation(m_Value);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the step of an arrow key or a wheel notch.
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange
        {
            get { return m_SmallChange; }
            set { m_SmallChange = value; }
        }

        /// <summary>
        /// Gets or sets the step of a click in the track; also the length of the scroll box.
        /// </summary>
        [DefaultValue(10)]
        public int LargeChange
        {
            get { return m_LargeChange; }
            set
            {
                if (m_LargeChange == value)
                {
                    return;
                }
                m_LargeChange = value;
                m_Value = FitValueWithinLimitation(m_Value);
                Invalidate();
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Limits a value to the range the scroll box can reach.
        /// </summary>
        protected int FitValueWithinLimitation(int value)
        {
            int highest = Math.Max(m_Minimum, m_Maximum - m_LargeChange);
            return Math.Max(m_Minimum, Math.Min(value, highest));
        }

        /// <summary>
        /// Converts a mouse drag offset into the value the bar scrolls to.
        /// </summary>
        protected abstract int GetMouseMoveScrollValue(Size mouseMoveOffset);

        /// <summary>
        /// Whether the point lies in the track on the lower-value side of the scroll box.
        /// </summary>
        protected abstract bool HitLowerArea(Point mouseLocation);

        /// <summary>
        /// Whether the point lies in the track on the higher-value side of the scroll box.
        /// </summary>
        protected abstract bool HitHigherArea(Point mouseLocation);

        /// <summary>
        /// Whether a drag between the two scroll-box related points may lower the value.
        /// </summary>
        protected abstract bool CanScrollToLower(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint);

        /// <summary>
        /// Whether a drag between the two scroll-box related points may raise the value.
        /// </summary>
        protected abstract bool CanScrollToHigher(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint);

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
            PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
            args.PresenatationInfo = m_PresentationInfo;
            PresentationManager.Instance.Draw(this, args);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Rectangle scrollBox = m_PresentationInfo.ScrollBoxRectangle;
            if (scrollBox.Contains(e.Location))
            {
                m_Dragging = true;
                m_MouseDownScrollBoxRelatedPoint = new Point(e.X - scrollBox.X, e.Y - scrollBox.Y);
                SetScrollBoxActived(true);
            }
            else if (HitLowerArea(e.Location))
            {
                Value = FitValueWithinLimitation(Value - LargeChange);
            }
            else if (HitHigherArea(e.Location))
            {
                Value = FitValueWithinLimitation(Value + LargeChange);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Rectangle scrollBox = m_PresentationInfo.ScrollBoxRectangle;
            if (!m_Dragging)
            {
                SetScrollBoxActived(scrollBox.Contains(e.Location));
                return;
            }

            Point related = new Point(e.X - scrollBox.X, e.Y - scrollBox.Y);
            Size offset = new Size(related.X - m_MouseDownScrollBoxRelatedPoint.X,
                                   related.Y - m_MouseDownScrollBoxRelatedPoint.Y);
            int value = GetMouseMoveScrollValue(offset);
            if ((value < Value && CanScrollToLower(m_MouseDownScrollBoxRelatedPoint, related)) ||
                (value > Value && CanScrollToHigher(m_MouseDownScrollBoxRelatedPoint, related)))
            {
                Value = value;
                // Paint now so the drawer moves the scroll box before the next mouse move.
                Update();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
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
            Value = FitValueWithinLimitation(Value - Math.Sign(e.Delta) * SmallChange);
        }

        #endregion

        #region Private methods

        private void SetScrollBoxActived(bool actived)
        {
            if (m_PresentationInfo.ScrollBoxActived != actived)
            {
                m_PresentationInfo.ScrollBoxActived = actived;
                Invalidate();
            }
        }

        #endregion
    }
}
