using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Scroll
{
    /// <summary>
    /// Lays the thin custom scroll bars over a scrollable panel: each sits in a mask over the
    /// place of the native bar, hiding it, and the two are kept in step both ways.
    /// </summary>
    public class InternalScrollbars
    {
        #region Fields

        private readonly Control m_Panel;
        private readonly ScrollableControl m_ScrollablePanel;
        private readonly ScrollBarMask m_VScrollBarMask = new ScrollBarMask();
        private readonly VScrollBar m_VScrollBar = new VScrollBar();
        private readonly HScrollBarMask m_HScrollBarMask = new HScrollBarMask();
        /// <summary>
        /// Set while UpdateScrollBars copies the panel's state into the custom bars. The
        /// ValueChanged handlers then do not write it back, and layout events raised by the new
        /// bounds do not re-enter.
        /// </summary>
        private bool m_Updating;

        #endregion

        #region ctor

        /// <summary>
        /// Puts custom scroll bars over the given panel.
        /// </summary>
        /// <param name="panel">The scrollable panel.</param>
        public InternalScrollbars(Control panel)
        {
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }
            m_Panel = panel;
            // Null for a plain Control. It then has no scroll state, so UpdateScrollBars and both
            // value handlers do nothing and the masks stay hidden.
            m_ScrollablePanel = panel as ScrollableControl;

            m_VScrollBar.TabStop = false;
            // Anchored top and bottom only, so it stretches with the mask's height. Its centred X
            // is set in UpdateScrollBars.
            m_VScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            m_VScrollBarMask.Controls.Add(m_VScrollBar);
            m_VScrollBarMask.Visible = false;
            m_HScrollBarMask.Visible = false;

            m_VScrollBar.ValueChanged += VScrollBar_ValueChanged;
            m_HScrollBarMask.ScrollBar.ValueChanged += HScrollBar_ValueChanged;

            // Every event that can move, resize, show or scroll the panel resyncs the bars.
            // ParentChanged also lets AttachMasks move the masks to the new parent.
            m_Panel.ParentChanged += Panel_LayoutChanged;
            m_Panel.Resize += Panel_LayoutChanged;
            m_Panel.LocationChanged += Panel_LayoutChanged;
            m_Panel.VisibleChanged += Panel_LayoutChanged;
            m_Panel.Layout += Panel_Layout;
            m_Panel.MouseWheel += Panel_LayoutChanged;
            if (m_ScrollablePanel != null)
            {
                m_ScrollablePanel.Scroll += Panel_Scroll;
            }

            AttachMasks();
            UpdateScrollBars();
        }

        #endregion

        #region Private methods

        private void AttachMasks()
        {
            Control parent = m_Panel.Parent;
            // Both masks are always added together, so checking the vertical one is enough.
            if (parent == null || m_VScrollBarMask.Parent == parent)
            {
                return;
            }
            // The masks are siblings in front of the panel, so they do not scroll with its content.
            parent.Controls.Add(m_VScrollBarMask);
            parent.Controls.Add(m_HScrollBarMask);
            m_VScrollBarMask.BringToFront();
            m_HScrollBarMask.BringToFront();
        }

        private void UpdateScrollBars()
        {
            if (m_ScrollablePanel == null || m_Updating)
            {
                return;
            }
            m_Updating = true;
            try
            {
                AttachMasks();
                Rectangle bounds = m_Panel.Bounds;
                int vWidth = SystemInformation.VerticalScrollBarWidth;
                int hHeight = SystemInformation.HorizontalScrollBarHeight;

                VScrollProperties vScroll = m_ScrollablePanel.VerticalScroll;
                HScrollProperties hScroll = m_ScrollablePanel.HorizontalScroll;
                // A custom bar shows only while the panel itself is visible and its native bar is
                // showing.
                bool vVisible = m_Panel.Visible && vScroll.Visible;
                bool hVisible = m_Panel.Visible && hScroll.Visible;

                m_VScrollBarMask.BackColor = m_Panel.BackColor;
                // Each mask leaves the bottom-right corner to the other: the vertical mask stops
                // above a visible horizontal bar, and the horizontal mask stops left of a visible
                // vertical one.
                m_VScrollBarMask.Bounds = new Rectangle(bounds.Right - vWidth, bounds.Top, vWidth,
                                                        bounds.Height - (hVisible ? hHeight : 0));
                // Centres the thin bar in the mask. For example, a mask 17 px wide and a bar 11 px
                // wide give x 3.
                m_VScrollBar.Bounds = new Rectangle((vWidth - m_VScrollBar.Width) / 2, 0,
                                                    m_VScrollBar.Width, m_VScrollBarMask.Height);
                m_VScrollBar.Minimum = vScroll.Minimum;
                m_VScrollBar.Maximum = vScroll.Maximum + 1;
                m_VScrollBar.LargeChange = vScroll.LargeChange;
                m_VScrollBar.SmallChange = vScroll.SmallChange;
                // Value is set after the range and LargeChange, so it is applied against the new
                // range.
                m_VScrollBar.Value = vScroll.Value;
                m_VScrollBarMask.Visible = vVisible;

                HScrollBar hScrollBar = m_HScrollBarMask.ScrollBar;
                m_HScrollBarMask.BackColor = m_Panel.BackColor;
                m_HScrollBarMask.Bounds = new Rectangle(bounds.Left, bounds.Bottom - hHeight,
                                                        bounds.Width - (vVisible ? vWidth : 0), hHeight);
                hScrollBar.Bounds = new Rectangle(0, (hHeight - hScrollBar.Height) / 2,
                                                  m_HScrollBarMask.Width, hScrollBar.Height);
                hScrollBar.Minimum = hScroll.Minimum;
                hScrollBar.Maximum = hScroll.Maximum + 1;
                hScrollBar.LargeChange = hScroll.LargeChange;
                hScrollBar.SmallChange = hScroll.SmallChange;
                hScrollBar.Value = hScroll.Value;
                m_HScrollBarMask.Visible = hVisible;
            }
            finally
            {
                m_Updating = false;
            }
        }

        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_ScrollablePanel == null || m_Updating)
            {
                return;
            }
            // AutoScrollPosition reads back negative offsets but takes positive ones. The X is
            // negated so the horizontal position stays where it is.
            m_ScrollablePanel.AutoScrollPosition = new Point(-m_ScrollablePanel.AutoScrollPosition.X, m_VScrollBar.Value);
        }

        private void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_ScrollablePanel == null || m_Updating)
            {
                return;
            }
            // The Y is negated for the same reason, so the vertical position stays.
            m_ScrollablePanel.AutoScrollPosition = new Point(m_HScrollBarMask.ScrollBar.Value, -m_ScrollablePanel.AutoScrollPosition.Y);
        }

        private void Panel_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateScrollBars();
        }

        private void Panel_Layout(object sender, LayoutEventArgs e)
        {
            UpdateScrollBars();
        }

        private void Panel_LayoutChanged(object sender, EventArgs e)
        {
            UpdateScrollBars();
        }

        #endregion
    }
}
