/*
 * Provides a collapsible section: a header label above a content panel, arranged in a two-row
 * TableLayoutPanel. Clicking the header expands the section, or toggles it when AutoCollapse is
 * set. The Expanded setter lets an owning CollapsiblePanelControl veto the change, resizes the
 * control to the header alone or to header plus ContentPanelHeight, shows or hides the content,
 * and notifies the owner and ExpandedChanged handlers. Resizing the expanded control flows into
 * the content panel, and the content panel's SizeChanged handler records the new height in
 * ContentPanelHeight.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;


namespace CommonControls.Panel
{
    [Designer(typeof(CollapsiblePanelDesigner))]
    public class CollapsiblePanel : Control
    {
        /// <summary>
        /// When set, this owner is consulted before every expand state change and drives this
        /// control's width.
        /// </summary>
        private CollapsiblePanelControl m_Owner;
        private bool m_Expanded;

        private bool m_AutoCollapse = false;

        private int m_SequenceId = 0;

        // <summary>
        // Occurs when current expaned panel is changed.
        // </summary>
        private event EventHandler m_ExpandedChanged;

        /// <summary>
        /// Occurs when current expanded panel is changed.
        /// </summary>
        [Description("Occurs when current expaned panel is changed.")]
        public event EventHandler ExpandedChanged
        {
            add { this.m_ExpandedChanged += value; }
            remove { this.m_ExpandedChanged -= value; }
        }

        /// <summary>
        /// Raised with this panel as sender and EventArgs.Empty; callers read Expanded to learn the
        /// new state.
        /// </summary>
        private void FireExpandedPanelChanged(bool expanded)
        {
            EventHandler h = this.m_ExpandedChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        private readonly TableLayoutPanel m_MainLayoutPanel = new TableLayoutPanel();
        private readonly CollapsibleHeaderLabel m_HeaderLabel = new CollapsibleHeaderLabel();
        /// <summary>
        /// The declared type is Panel, but the instance is the nested CollapsibleContentPanel, so
        /// the designer handles it through that class.
        /// </summary>
        private readonly System.Windows.Forms.Panel m_ContentPanel = new CollapsibleContentPanel();

        private int m_HighLightLength = 100;

        /// <summary>
        /// The remembered content height, used when expanding; while expanded, it tracks the
        /// content panel's actual height.
        /// </summary>
        private int m_ContentPanelHeight = 100;

        /// <summary>
        /// InitializeProperties runs last because it sizes the control from the header label, which
        /// is set up first.
        /// </summary>
        public CollapsiblePanel()
        {
            this.SetControlStyle();

            this.InitializeHeadLabel();
            this.InitializeContentPanel();
            this.InitializeLayout();
            this.InitializeProperties();
        }



        /// <summary>
        /// Gets or sets a value indicating whether an already expanded panel is collapsed when the user clicks its header.
        /// </summary>
        [Description("Indicates whether the panel associated with this label is collapsed when user click on this already expanded panel.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool AutoCollapse
        {
            get { return this.m_AutoCollapse; }
            set
            {
                this.m_AutoCollapse = value;
            }
        }


        /// <summary>
        /// lenght of highlight brush
        /// </summary>
        [DefaultValue(100)]
        [Category("Appearance")]
        [Description("Indicates the length of highlight brush.")]
        internal int HighLightLength
        {
            get { return this.m_HighLightLength; }
            set
            {
                this.m_HighLightLength = value;
                this.HeaderLabel.HighLightLength = this.m_HighLightLength;
            }
        }


        /// <summary>
        /// Indicates whether the panel associated with this label is expanded.
        /// </summary>
        [Description("Indicates whether the panel associated with this label is expanded.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Expanded
        {
            get { return this.m_Expanded; }
            set
            {
                // Setting the same value returns early, so neither the owner nor the event
                // handlers are notified.
                if (this.m_Expanded == value)
                {
                    return;
                }
                if (this.m_Owner != null)
                {
                    // The owner can veto the change by returning false, in which case nothing
                    // changes at all.
                    if (!this.m_Owner.OnPanelExpandedChanging(this))
                        return;
                }
                this.m_Expanded = value;
                // Height is updated before the content is shown, so OnSizeChanged still sees the
                // old Expanded state for this resize.
                this.UpdateControlHeight();
                this.UpdateContentPanelState();
                this.HeaderLabel.RefreshUi();
                if (this.m_Owner != null)
                {
                    this.m_Owner.OnPanelExpandedChanged(this);
                }

                this.FireExpandedPanelChanged(this.m_Expanded);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the CollapsibleHeaderLabel control should wrap its contents or let the contents be clipped with "..." trailling it.
        /// </summary>
        [Description("Gets or sets a value indicating whether the CollapsibleHeaderLabel control should wrap its contents or let the contents be clipped with \"...\" trailling it.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool WrapContent
        {
            get { return this.HeaderLabel.WrapContent; }
            set
            {
                if (this.HeaderLabel.WrapContent == value)
                {
                    return;
                }
                this.HeaderLabel.WrapContent = value;
                // Wrapping can change the header label's height, so the control height is
                // recomputed.
                this.UpdateControlHeight();
            }
        }

        /// <summary>
        /// The Panel which holds the content in the collapsible part of this control.
        /// </summary>
        [Description("The Panel which holds the content in the collapsible part of this control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Behavior")]
        public System.Windows.Forms.Panel ContentPanel
        {
            get { return this.m_ContentPanel; }
        }

        /// <summary>
        /// The sequence number of this panel displaying in the parent CollapsiblePanelControl.
        /// </summary>
        [Category("Appearance")]
        [Description("The sequence number of this panel displaying in the parent CollapsiblePanelControl.")]
        [DefaultValue(0)]
        public int SequenceId
        {
            get { return this.m_SequenceId; }
            set
            {
                if (this.m_SequenceId == value)
                {
                    return;
                }
                this.m_SequenceId = value;
                if (null != this.m_Owner)
                {
                    // The owner is told about the new sequence number so it can reorder its
                    // panels.
                    this.m_Owner.OnPanelSequenceIdChanged(this);
                }
            }
        }

        /// <summary>
        /// The height of ContentPanel.
        /// </summary>
        [DefaultValue(100)]
        [Localizable(true)]
        [Category("Appearance")]
        [Description("Indicates the height of the content panel.")]
        public int ContentPanelHeight
        {
            get { return this.m_ContentPanelHeight; }
            set
            {
                // Negative values are ignored. The setter only stores the value; the control
                // height picks it up on the next UpdateControlHeight, for example on expanding.
                if (value < 0)
                    return;
                this.m_ContentPanelHeight = value;
            }
        }

        [Description("Indicates whether to show a tooltip when the cursor hovers on the header.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowTooltip
        {
            get { return this.HeaderLabel.ShowTooltip; }
            set
            {
                if (this.HeaderLabel.ShowTooltip == value)
                {
                    return;
                }
                this.HeaderLabel.ShowTooltip = value;
            }
        }

        /// <summary>
        /// Hides the base property to declare false as its default, matching what
        /// InitializeProperties sets.
        /// </summary>
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Indicates the icon image displayed on the header.")]
        public Image Icon
        {
            // Icon, IconDisabled and ShowTooltip only pass through to the header label, skipping
            // assignments that would not change the value.
            get { return this.HeaderLabel.Icon; }
            set
            {
                if (this.HeaderLabel.Icon == value)
                {
                    return;
                }
                this.HeaderLabel.Icon = value;
            }
        }

        [Category("Behavior")]
        [Description("Indicates the icon image displayed on the header.")]
        [DefaultValue(null)]
        public Image IconDisabled
        {
            get { return this.HeaderLabel.IconDisabled; }
            set
            {
                if (this.HeaderLabel.IconDisabled == value)
                {
                    return;
                }
                this.HeaderLabel.IconDisabled = value;
            }
        }


        protected internal CollapsiblePanelControl Owner
        {
            get { return this.m_Owner; }
            set
            {
                if (this.m_Owner == value) return;
                this.m_Owner = value;
                // A new owner immediately resizes this panel to fit the owner's width.
                this.UpdateControlWidth();
            }
        }

        internal CollapsibleHeaderLabel HeaderLabel
        {
            get { return this.m_HeaderLabel; }
        }

        private void SetControlStyle()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void InitializeProperties()
        {
            this.Width = 200;
            this.UpdateControlHeight();
            this.Margin = Padding.Empty;
            this.Text = this.Name;
            this.TabStop = false;
        }

        private void InitializeHeadLabel()
        {
            this.HeaderLabel.Visible = true;
            this.HeaderLabel.Dock = DockStyle.Top;
            this.HeaderLabel.Margin = Padding.Empty;
            // The header label gets a back reference to this panel.
            this.HeaderLabel.Owner = this;
            // A change in header height, for example through text wrapping, resizes the whole
            // control.
            this.HeaderLabel.SizeChanged += HeaderLabel_SizeChanged;
            this.HeaderLabel.Click += HeaderLabel_Click;
        }

        private void InitializeContentPanel()
        {
            this.ContentPanel.Margin = Padding.Empty;
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Height = this.m_ContentPanelHeight;
            this.ContentPanel.SizeChanged += ContentPanel_SizeChanged;

            // m_Expanded is still false here, so the content starts hidden and disabled.
            this.UpdateContentPanelState();
        }

        private void InitializeLayout()
        {
            this.Controls.Add(this.m_MainLayoutPanel);
            this.m_MainLayoutPanel.Margin = Padding.Empty;
            this.m_MainLayoutPanel.Location = Point.Empty;
            this.m_MainLayoutPanel.Size = this.Size;
            this.m_MainLayoutPanel.Dock = DockStyle.Fill;
            this.m_MainLayoutPanel.AutoSize = false;
            this.m_MainLayoutPanel.Controls.Add(this.HeaderLabel);
            this.m_MainLayoutPanel.Controls.Add(this.ContentPanel);
            this.m_MainLayoutPanel.ColumnCount = 1;
            this.m_MainLayoutPanel.RowCount = 2;
            // Row 0 sizes itself to the header, and row 1 takes all the remaining height for the
            // content.
            this.m_MainLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.m_MainLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            this.m_MainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.m_MainLayoutPanel.SetRow(this.HeaderLabel, 0);
            this.m_MainLayoutPanel.SetRow(this.ContentPanel, 1);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The text is shown in the header label; the highlight length is pushed again and the
            // height recomputed, since new text can change the header height.
            this.HeaderLabel.Text = this.Text;
            this.HeaderLabel.HighLightLength = this.HighLightLength;
            this.UpdateControlHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // While collapsed, any outside resize snaps back to the header height alone.
            if (!this.Expanded)
            {
                this.UpdateControlHeight();
                return;
            }
            this.ContentPanel.Location = new Point(0, this.HeaderLabel.Height);
            this.ContentPanel.Width = this.Width;
            // While expanded, the content fills the space below the header, and its SizeChanged
            // handler then records this height.
            this.ContentPanel.Height = this.Height - this.HeaderLabel.Height;
        }

        internal void UpdateControlWidth()
        {
            // For example, an owner 300 px wide and a margin of 3 px on each side give a width of
            // 294.
            if (this.m_Owner != null) this.Width = this.m_Owner.Width - this.Margin.Horizontal;
        }

        private void UpdateContentPanelState()
        {
            this.ContentPanel.Enabled = this.Expanded;
            this.ContentPanel.Visible = this.Expanded;
        }

        private void UpdateControlHeight()
        {
            // With a 24 px header and no margins, the control is 24 px collapsed and 124 px
            // expanded when ContentPanelHeight is 100.
            int height = this.HeaderLabel.Height + this.HeaderLabel.Margin.Vertical;
            if (this.Expanded)
            {
                height += this.ContentPanelHeight + this.ContentPanel.Margin.Vertical;
            }
            this.Height = height;
        }

        private void HeaderLabel_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateControlHeight();
        }

        private void ContentPanel_SizeChanged(object sender, EventArgs e)
        {
            if (this.Expanded)
            {
                // Only heights reached while expanded are remembered, so hiding the content never
                // overwrites the stored height.
                this.ContentPanelHeight = this.ContentPanel.Height;
            }
            this.ContentPanel.Width = this.Width;
        }

        private void HeaderLabel_Click(object sender, EventArgs e)
        {
            // Without AutoCollapse, clicking an expanded header leaves it expanded.
            if (this.m_AutoCollapse)
            {
                this.Expanded = !this.Expanded;
            }
            else
            {
                this.Expanded = true;
            }
            // Focus moves forward to the next tab stop inside this panel, without wrapping; if
            // there is none, the panel itself takes the focus.
            bool result = this.SelectNextControl(this, true, true, true, false);
            if (!result)
            {
                this.Select();
            }

        }

        public override string ToString()
        {
            return "CollapsiblePanel [" + this.Text + "]";
        }


        [Designer(typeof(CollapsibleContentPanelDesigner))]
        public class CollapsibleContentPanel : System.Windows.Forms.Panel
        {
            /// <summary>
            /// Size is hidden from designer serialization, since the content size is set by the
            /// panel's layout and ContentPanelHeight.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Size Size
            {
                get { return base.Size; }
                set { base.Size = value; }
            }
        }
    }
}
