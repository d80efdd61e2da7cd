/*
 * Keeps a list of the CollapsiblePanel children that mirrors the Controls collection, stacks them
 * top-down in SequenceId order, and keeps at most one of them expanded. Adding a panel through
 * Controls runs OnControlAdded, which sets its Owner and SequenceId, re-sorts the list and child
 * indexes, and then raises the expand events. The internal OnPanelExpandedChanging,
 * OnPanelExpandedChanged and OnPanelSequenceIdChanged methods take a panel and either report a
 * pending change, collapse the others, or re-sort. The nested ControlCollection refuses any child
 * that is not a CollapsiblePanel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Panel
{
    /// <summary>
    /// The panel which contains a serial of sub panels.
    /// </summary>
    [Designer(typeof(CollapsiblePanelControlDesigner))]
    [DefaultEvent("ExpandedPanelChanged")]
    public class CollapsiblePanelControl : FlowLayoutPanel
    {
        #region Members

        /// <summary>
        /// Sorted by SequenceId, with ties broken by child index, each time SortPanels runs; after
        /// sorting, list position equals child index.
        /// </summary>
        private readonly List<CollapsiblePanel> m_CollapsiblePanels = new List<CollapsiblePanel>();
        /// <summary>
        /// Percentage copied onto each panel when it is added and whenever this value changes.
        /// </summary>
        private int m_HighLightLength = 100;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when current expaned panel is going to be changed.
        /// </summary>
        [Description("Occurs when current expaned panel is going to be changed.")]
        public event EventHandler<ExpandedPanelChangingEventArgs> ExpandedPanelChanging;

        /// <summary>
        /// Occurs when current expaned panel is changed.
        /// </summary>
        [Description("Occurs when current expaned panel is changed.")]
        public event EventHandler ExpandedPanelChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="CollapsiblePanelControl"/>.
        /// </summary>
        public CollapsiblePanelControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            BackColor = Color.Transparent;
            // Sets the base property because the private FlowDirection below hides it; TopDown
            // stacks the panels vertically.
            base.FlowDirection = FlowDirection.TopDown;
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the percentage of the Height of highlight section.
        /// </summary>
        /// <value>The in percentage.</value>
        [DefaultValue(100)]
        [Category("Appearance")]
        [Description("Indicates the percentage of the length of highlight area.")]
        public int HighLightLength
        {
            get
            {
                return m_HighLightLength;
            }
            set
            {
                // Unchanged values skip the loop; there is no range check, so any int is passed on
                // to the panels.
                if (m_HighLightLength == value)
                {
                    return;
                }

                m_HighLightLength = value;

                // Walks Controls rather than the list, so every CollapsiblePanel child gets the
                // new value.
                foreach (object ctrl in Controls)
                {
                    var panel = ctrl as CollapsiblePanel;
                    if (panel != null)
                    {
                        panel.HighLightLength = m_HighLightLength;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all insides collapsible panels.
        /// </summary>
        /// <value>The collapsible panels.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IList<CollapsiblePanel> CollapsiblePanels
        {
            get
            {
                return m_CollapsiblePanels;
            }
        }


        /// <summary>
        /// Gets or sets the expanded panel inside the container.
        /// </summary>
        /// <remarks>
        /// If the value is null, there is no expanded panel inside.
        /// Only one panel can be expanded at the same time.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CollapsiblePanel ExpandedPanel
        {
            get
            {
                // Returns the first expanded panel in sorted order, or null when the list is empty
                // or no panel is expanded.
                foreach (CollapsiblePanel panel in m_CollapsiblePanels)
                {
                    if (panel.Expanded)
                    {
                        return panel;
                    }
                }

                return null;
            }

            set
            {
                // Null and foreign panels are ignored, so assigning null does not collapse
                // anything. Only the new panel's Expanded flag is set here; collapsing the others
                // is done by OnPanelExpandedChanged.
                if (value == null || !m_CollapsiblePanels.Contains(value))
                {
                    return;
                }

                value.Expanded = true;
            }
        }

        // hide this property.
        [Browsable(false)]
        private FlowDirection FlowDirection
        {
            // Private member that hides the base property from the designer; its getter always
            // reports TopDown.
            get
            {
                return FlowDirection.TopDown;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new <see cref="ControlCollection"/> instance.
        /// </summary>
        /// <returns>a new<see cref="ControlCollection"/>.</returns>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            // Installs the nested collection so that Add rejects any control that is not a
            // CollapsiblePanel.
            return new ControlCollection(this);
        }

        /// <summary>
        /// Raises the <see cref="Control.ControlAdded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            var panel = e.Control as CollapsiblePanel;
            if (panel == null)
            {
                return;
            }

            // Owner is set before the ordering and events so that the panel is linked to this
            // container when they run.
            panel.Owner = this;

            // Controls already holds the new child, so this is 1-based: adding a panel to a
            // control that has two gives SequenceId 3. A panel added again gets a new id, but the
            // Contains check keeps it from being listed twice.
            panel.SequenceId = Controls.Count;
            if (!m_CollapsiblePanels.Contains(panel))
            {
                panel.HighLightLength = HighLightLength;

                m_CollapsiblePanels.Add(panel);
            }

            // Refresh the ui at first.
            SortPanels();

            // Then broadcast information.
            OnPanelExpandedChanging(panel);
            // The Changing result is ignored here. If the added panel is already expanded, this
            // collapses every other panel and fires ExpandedPanelChanged once.
            OnPanelExpandedChanged(panel);
        }

        /// <summary>
        /// Raises the <see cref="Control.ControlRemoved"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            var panel = e.Control as CollapsiblePanel;
            if (panel == null)
            {
                return;
            }

            panel.Owner = null;

            // Removal does not re-sort or raise events; the remaining panels keep their order and
            // SequenceIds.
            m_CollapsiblePanels.Remove(panel);
        }

        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
        protected override void OnResize(EventArgs e)
        {
            // Set new increased width for all sub panels.
            foreach (CollapsiblePanel panel in m_CollapsiblePanels)
            {
                // Panels update their widths before the base resize and layout run.
                panel.UpdateControlWidth();
            }

            base.OnResize(e);
        }

        /// <summary>
        /// Returns true to let the change proceed and false only when a handler set Cancel. Unknown
        /// panels and panels that are already expanded return true without raising the event.
        /// </summary>
        internal bool OnPanelExpandedChanging(CollapsiblePanel collapsiblePanel)
        {
            if (!m_CollapsiblePanels.Contains(collapsiblePanel))
            {
                return true;
            }

            if (collapsiblePanel.Expanded)
            {
                return true;
            }

            // pre-expanded panel.
            CollapsiblePanel oldPanel = ExpandedPanel;
            CollapsiblePanel newPanel = oldPanel == collapsiblePanel ? null : collapsiblePanel;

            // broadcast.
            bool cancel = FireExpandedPanelChanging(oldPanel, newPanel);

            return cancel;
        }

        /// <summary>
        /// Acts only on a listed panel that is now expanded. Clearing Expanded on every other panel
        /// keeps at most one expanded, and collapsing a panel raises no event.
        /// </summary>
        internal void OnPanelExpandedChanged(CollapsiblePanel collapsiblePanel)
        {
            if (!m_CollapsiblePanels.Contains(collapsiblePanel))
            {
                return;
            }

            if (!collapsiblePanel.Expanded)
            {
                return;
            }

            // Collapse other panels.
            foreach (CollapsiblePanel panel in m_CollapsiblePanels)
            {
                if (panel != collapsiblePanel)
                {
                    panel.Expanded = false;
                }
            }

            // Fired once per expansion, after the other panels have been collapsed.
            FireExpandedPanelChanged();
        }

        internal void OnPanelSequenceIdChanged(CollapsiblePanel collapsiblePanel)
        {
            // Refresh the ui.
            SortPanels();
        }

        private void SortPanels()
        {
            // List.Sort is not stable, so ties are broken by current child index inside the
            // comparer instead.
            m_CollapsiblePanels.Sort(PanelSequenceComparision);

            // Update index of single control.
            for (int i = 0; i < m_CollapsiblePanels.Count; i++)
            {
                CollapsiblePanel panel = m_CollapsiblePanels[i];
                // Moves each child to its list position so the flow layout shows the sorted order.
                Controls.SetChildIndex(panel, i);
            }
        }

        /// <summary>
        /// Example: SequenceIds 2 and 5 give -3, so the first panel goes first. Equal ids compare
        /// child indexes (4 and 1 give 3, so the second goes first). Null panels sort last.
        /// </summary>
        private int PanelSequenceComparision(CollapsiblePanel panel1, CollapsiblePanel panel2)
        {
            if (panel1 == panel2)
            {
                return 0;
            }
            if (panel1 == null)
            {
                return 1;
            }
            if (panel2 == null)
            {
                return -1;
            }

            int seq = panel1.SequenceId - panel2.SequenceId;

            if (seq == 0)
            {
                int seq1 = Controls.GetChildIndex(panel1);
                int seq2 = Controls.GetChildIndex(panel2);
                seq = seq1 - seq2;
            }

            return seq;
        }

        private bool FireExpandedPanelChanging(CollapsiblePanel oldPanel, CollapsiblePanel newPanel)
        {
            if (ExpandedPanelChanging != null)
            {
                var e = new ExpandedPanelChangingEventArgs(oldPanel, newPanel);
                ExpandedPanelChanging(this, e);
                // The event args carry Cancel, so the result is inverted: true means no handler
                // cancelled.
                return !e.Cancel;
            }
            return true;
        }

        private void FireExpandedPanelChanged()
        {
            if (ExpandedPanelChanged != null)
            {
                ExpandedPanelChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Other classes

        /// <summary>
        /// Typed collection whose owner must be a CollapsiblePanelControl; anything else throws in
        /// the constructor.
        /// </summary>
        private class ControlCollection : Control.ControlCollection
        {
            private readonly CollapsiblePanelControl m_Owner;

            public ControlCollection(Control owner)
                : base(owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                m_Owner = owner as CollapsiblePanelControl;
                if (m_Owner == null)
                {
                    throw new ArgumentException("Tried to create a CollapsiblePanelControl.ControlCollection " +
                                                "with a non-CollapsiblePanelControl owner.",
                                                "owner");
                }
            }

            public override void Add(Control value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Any other control type throws ArgumentException, so a non-panel never reaches
                // OnControlAdded.
                CollapsiblePanel panel = value as CollapsiblePanel;
                if (panel == null)
                {
                    throw new ArgumentException("Only CollapsiblePanel can be added into " +
                                                "CollapsiblePanelControl.ControlCollection.",
                                                "value");
                }

                base.Add(value);
            }
        }

        #endregion
    }
}
