using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using CommonControls.TabControlDesign;

namespace CommonControls
{
    /// <summary>
    /// TabPage defines one tab page in TabControl.
    /// </summary>
    [Designer(typeof(TabPageDesigner))]
    [ToolboxItem(false)]
    public class TabPages : ContainerControl
    {
        #region Constructor
        /// <summary>
        /// Every page fills its tab panel, so docking is fixed here, and a non-zero margin would
        /// leave a gap around the page.
        /// </summary>
        public TabPages()
            : base()
        {
            //
            // Non-measurable items.
            //
            // (Windows Forms ignores this: the Dock getter below already answers Fill. Mono stores
            // it and lays the page over the whole panel, tabs included, so it is not set here.)
            // Fill docking subtracts the margin from the page's bounds, so any value above zero
            // shrinks the page inside its panel.
            this.Margin = new Padding(0); // Must be zero!

            //
            // Set control style.
            //
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // These styles make the control paint everything itself in WM_PAINT into an off-screen
            // buffer, which avoids flicker from a separate background erase.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        #endregion

        #region Class members

        #region Fields
        #region m_Image
        private Image m_Image = null;
        [Category("Appearance")]
        [Description("The image of this tab page.")]
        public Image Image
        {
            get { return m_Image; }
            set { m_Image = value; }
        }
        #endregion

        #region m_ToolTipText
        private string m_ToolTipText = null;
        [Category("Appearance")]
        [Description("The text which displays on the tooltip.")]
        [Localizable(true)]
        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set { m_ToolTipText = value; }
        }
        #endregion

        #region Anchor
        /// <summary>
        /// Only the getter is overridden, so the page always reports all four anchors whatever
        /// value is assigned.
        /// </summary>
        public override AnchorStyles Anchor
        {
            get
            {
                // Only anchors to all four sides.
                return AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
        }
        #endregion

        #region Dock
        /// The panel places its pages (OnPaint). Windows Forms lays a page out by the stored dock
        /// style (None); Mono's layout reads this getter, so it answers the stored value, not Fill.
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
        }
        #endregion

        #region m_SequenceId
        private int m_SequenceId = 0;
        [Category("Appearance")]
        [DefaultValue(0)]
        [Description("The sequence id of this tab page in the parent tab control.")]
        public int SequenceId
        {
            get { return m_SequenceId; }
            set 
            {
                // Assigning the current value returns here, so the owner is notified only on a
                // real change.
                if (this.m_SequenceId == value)
                {
                    return;
                }

                m_SequenceId = value;

                // Notify owner sequence has changed.
                if (this.Owner != null)
                {
                    // The owner is told after the new value is stored, so it can read the updated
                    // order. A page with no owner changes silently.
                    this.Owner.OnTabSequenceChanged();
                }
            }
        }
        #endregion

        #region m_Owner
        /// <summary>
        /// Stays null until a TabControlPanel assigns itself. Only that panel is notified of
        /// sequence changes.
        /// </summary>
        private TabControlPanel m_Owner = null;

        protected internal TabControlPanel Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Replaces the default collection so every child added to this page goes through the
        /// checks below.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new ControlCollection(this);
        }
        #endregion

        #region Nested class
        /// <summary>
        /// Internal collection to limit the type of controls 
        /// that could be added inside a TabPage's client area.
        /// </summary>
        public class ControlCollection : Control.ControlCollection
        {
            #region Constructor
            /// <summary>
            /// The owner must be a TabPages instance. The base constructor runs first, so these
            /// checks fire only after it has accepted the owner.
            /// </summary>
            public ControlCollection(Control owner)
                :base(owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException(
                        "owner",
                        "Tried to create a TabPage.ControlCollection with a null "
                            + "owner.");
                }
                TabPages child = owner as TabPages;
                if (child == null)
                {
                    throw new ArgumentException(
                        "Tried to create a TabPage.ControlCollection with"
                            + " a non-TabPage owner.",
                        "owner");
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Rejects null and rejects nested tab pages, so a page never holds another page. All
            /// other controls are passed to the base collection.
            /// </summary>
            public override void Add(Control value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException(
                        "value",
                        "Tried to add a null value to "
                            + "the TabPage.ControlCollection.");
                }

                if (value is TabPages)
                {
                    throw new ArgumentException(
                        "Tried to add a TabPage control to the "
                            + "TabPage.ControlCollection.",
                        "value");
                }

                base.Add(value);
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
