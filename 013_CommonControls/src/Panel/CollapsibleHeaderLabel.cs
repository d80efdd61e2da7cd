/*
 * A label control that shows the hand cursor and hands both measuring and painting to one shared
 * drawer, with per-instance results kept in a presentation-info object. RecalcHeight asks the
 * drawer to measure into that object and then copies its content height into Height. Changes to
 * text, size or wrapping re-measure the label. Changes to text or ShowTooltip resync the tooltip.
 * Setters that affect appearance call RefreshUi, which lays out, invalidates and repaints at once,
 * and first marshals to the UI thread if needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Panel
{
    [ToolboxItem(false)]
    internal class CollapsibleHeaderLabel : Control, IPresentationSeparated
    {
        /// <summary>
        /// One drawer instance serves every label, so anything specific to a label must live in
        /// m_PresentationInfo, which is passed to the drawer both when measuring and when drawing.
        /// </summary>
        private static readonly CollapsibleHeaderLabelDrawer LabelDrawer = new CollapsibleHeaderLabelDrawer();
        private readonly CollapsibleHeaderLabelInfo m_PresentationInfo = new CollapsibleHeaderLabelInfo();
        private readonly ToolTip m_ToolTip = new ToolTip();
        private bool m_WrapContent;
        private int m_HighLightLength = 100;
        private CollapsiblePanel m_Owner;
        private bool m_ShowTooltip = true;
        private Image m_Icon;
        private Image m_IconDisabled;

        public CollapsibleHeaderLabel()
            : this(null)
        {
        }

        public CollapsibleHeaderLabel(CollapsiblePanel owner)
        {
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes OnPaint the only painter
            // and buffers it, and ResizeRedraw repaints on every resize.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Owner may be null, because the parameterless constructor passes null.
            Owner = owner;
            // Text is still empty here, so this call only clears the tooltip; OnTextChanged
            // installs it once text arrives.
            SetToolTip();
            TabStop = false;
        }

        public override Cursor Cursor
        {
            // The getter always returns Hand, so any value assigned through the inherited setter
            // never shows.
            get { return Cursors.Hand; }
        }

        public CollapsiblePanel Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        [DefaultValue(100)]
        [Category("Appearance")]
        [Description(
             "Indicates highlight percentage of label."
         )]
        public int HighLightLength
        {
            set
            {
                // Equal values return early, so assigning the current value does no work.
                if (m_HighLightLength == value)
                {
                    return;
                }
                // This setter only stores the value; it neither re-measures nor repaints.
                m_HighLightLength = value;
            }
            get { return m_HighLightLength; }
        }

        [DefaultValue(false)]
        [Category("Appearance")]
        [Description(
             "Gets or sets a value indicating whether the CollapsibleHeaderLabel control " +
             "should wrap its text or let the text be clipped with \"...\" trailling it."
         )]
        public bool WrapContent
        {
            set
            {
                if (m_WrapContent == value)
                {
                    return;
                }
                m_WrapContent = value;
                // Wrapping changes how tall the content measures, so the height is recomputed
                // before the repaint.
                RecalcHeight();
                RefreshUi();
            }
            get { return m_WrapContent; }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        [Description(
             "Indicates whether to show a tooltip when the cursor hovers on the label."
         )]
        public bool ShowTooltip
        {
            set
            {
                if (m_ShowTooltip == value)
                {
                    return;
                }
                m_ShowTooltip = value;
                SetToolTip();
            }
            get { return m_ShowTooltip; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description(
             "Indicates the icon image displayed on the label."
         )]
        public Image Icon
        {
            set
            {
                if (m_Icon == value)
                {
                    return;
                }
                m_Icon = value;
                RefreshUi();
            }
            get { return m_Icon; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description(
             "Indicates the icon image displayed on the label when it is disabled."
         )]
        public Image IconDisabled
        {
            set
            {
                if (m_IconDisabled == value)
                {
                    return;
                }
                m_IconDisabled = value;
                RefreshUi();
            }
            get { return m_IconDisabled; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The shared drawer gets this label's own presentation info together with the clip
            // area.
            PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
            args.PresenatationInfo = m_PresentationInfo;
            LabelDrawer.Draw(this, args);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Order matters: the tooltip text is synced first, then the height is measured for the
            // new text, then the label repaints.
            SetToolTip();
            RecalcHeight();
            RefreshUi();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A width change can change how many lines wrapped text needs, so the height is
            // measured again.
            RecalcHeight();
        }

        public override string ToString()
        {
            return "CollapsibleHeaderLabel [" + Text + "]";
        }

        private void RecalcHeight()
        {
            using (Graphics g = CreateGraphics())
            {
                LabelDrawer.MessureDisplay(this, g, m_PresentationInfo);
            }
            // ContentSize is the value the drawer wrote during the measure call just above.
            Height = m_PresentationInfo.ContentSize.Height;
        }

        public void RefreshUi()
        {
            // Calls from other threads are re-run synchronously on the UI thread through Invoke.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUi));
                return;
            }
            // Invalidate(true) also invalidates child controls, and Update paints right away
            // instead of waiting for the message queue.
            PerformLayout();
            Invalidate(true);
            Update();
        }

        private void SetToolTip()
        {
            string tipText = Text;

            // The tooltip is removed when it is switched off or there is no text, so a stale tip
            // does not stay after Text is cleared.
            if (!m_ShowTooltip || string.IsNullOrEmpty(tipText))
            {
                m_ToolTip.RemoveAll();
                return;
            }

            if (m_ShowTooltip && !string.IsNullOrEmpty(tipText))
            {
                m_ToolTip.SetToolTip(this, tipText);
            }
        }
    }
}
