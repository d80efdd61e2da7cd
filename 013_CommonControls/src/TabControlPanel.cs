/*
 * A custom tab control that keeps its own ordered list of child pages, shows only the selected
 * one, and hands all drawing of the tab strip to a shared presentation manager picked by the style
 * setting. Each paint returns the tab hit regions, the scroll button regions, the number of
 * visible tabs and the page bounds. OnPaint stores these so that clicks, hover tracking and
 * scrolling work from the last drawn layout. Pages enter through a nested ControlCollection that
 * accepts only TabPages, and OnControlAdded and OnControlRemoved keep the list, the selection and
 * the scroll start in step while re-sorting by SequenceId. Nearly every setter ends in RefreshUI,
 * which SuspendUIRefresh can turn off until ResumeUIRefresh, and hovering a tab starts a short
 * background delay before its tool tip appears.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.TabControlDesign;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;
using System.Threading;

namespace CommonControls
{
    /// <summary>
    /// Design-time behaviour comes from TabControlDesigner instead of the default control designer.
    /// </summary>
    [Designer(typeof(TabControlDesigner))]
    public class TabControlPanel : Control,IPresentationSeparated

    {
        #region fields

        /// <summary>
        /// Only stored and handed back through InnerPadding; each change to it triggers a refresh.
        /// </summary>
        private Padding m_InnerPadding;
        private ScrollButtonStyle m_ShowScrollButtons;
        private Color m_ActiveColor ;
        private Color m_InactiveColor ;
        private Color m_SelectedBorderColor ;
        private Color m_UnselectedBorderColor ;
        private DockStyle m_TabDockStyle;
        private bool m_ShowFocusRectangle;
        private Font m_TabFont;
        private Font m_SelectedTabFont;
        /// <summary>
        /// Index of the first tab drawn in the strip. It is -1 while there are no pages, becomes 0
        /// when the first page arrives or after a removal, and is moved by ScrollTabs.
        /// </summary>
        private int m_StartDrawingIndex = -1;
        /// <summary>
        /// Click areas of the previous and next scroll buttons, copied from the presentation info
        /// on each paint; PerformClick tests these before it tests the tab regions.
        /// </summary>
        private Rectangle m_PreviousScrollRegion;
        private Rectangle m_NextScrollRegion;
        /// <summary>
        /// How many tabs fit in the strip at the last paint; ScrollTabs and CanScrollNext use it to
        /// keep the visible window from running past the last page.
        /// </summary>
        private int m_DisplayedTabNumber;
        /// <summary>
        /// Page bounds last applied to the children, so OnPaint moves and resizes the pages only
        /// when the computed bounds differ from these.
        /// </summary>
        private Rectangle m_PagesBounds;
        /// <summary>
        /// A single handler instance, attached to each page's TextChanged in OnControlAdded and
        /// detached with the same delegate in OnControlRemoved, so renaming a page redraws the
        /// strip.
        /// </summary>
        private EventHandler ChildTextChangeEventHandler;
        private TabControlStyle m_TabControlStyle = TabControlStyle.BlackFade;
        private TabStyle m_TabStyle;
        private Size m_ImageSize;
        private int m_ImageTextDistance;
        private int m_TabTextMargin;
        private int m_ScrollButtonSize;
        private int m_ScrollButtonMargin;
        /// <summary>
        /// Tab under the mouse. It is set only through CurrentFocusedTabPage so that the hover tool
        /// tip logic runs on each change.
        /// </summary>
        private TabPages m_CurrentFocusedTabPage;
        /// <summary>
        /// Delay worker for the current hover; replaced on every new hover and cleared by
        /// CloseHoverEffectWorker.
        /// </summary>
        private BackgroundWorker m_HoverEffectWorker;
        private int m_DefaultBlankWidth = 10;
        private int m_BorderWidth = 1;
        private Size m_TabSize = new Size(143, 83);
        /// <summary>
        /// -1 means nothing is selected; any other value is an index into m_TabPages, not into
        /// Controls.
        /// </summary>
        private int m_SelectedIndex = -1;
        /// <summary>
        /// Area of each drawn tab, replaced wholesale from the presentation info after every paint;
        /// HitTest searches it, so clicks match what was last drawn.
        /// </summary>
        private Dictionary<TabPages, Rectangle> m_TabRegions= new Dictionary<TabPages, Rectangle>();
        /// <summary>
        /// Pages in display order, kept apart from Controls so that it can be sorted by SequenceId
        /// without reordering the child controls.
        /// </summary>
        private List<TabPages> m_TabPages = new List<TabPages>();
        /// <summary>
        /// Set by SuspendUIRefresh; while true, both RefreshUI and OnPaint return at once.
        /// </summary>
        private bool m_SuspendUiRefresh;
        /// <summary>
        /// Guards m_SuspendUiRefresh, which RefreshUI reads before it checks whether it must
        /// marshal to the UI thread, so the flag can be read from another thread.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private ToolTip m_ToolTip = new ToolTip();

        #endregion fields
        // Methods
        /// <summary>
        /// To create an instance of the TabControlPanel
        /// </summary>
        public TabControlPanel()
        {
            // The tab font starts as the control font, and the selected tab font is a bold copy
            // with the same family and size.
            m_TabFont = Font;
            m_SelectedTabFont = new Font(Font.FontFamily.Name, Font.Size, FontStyle.Bold);
            m_TabDockStyle = DockStyle.Left;
            m_SelectedIndex = -1;
            m_ActiveColor = Color.White;
            m_InactiveColor = Color.White;
            m_SelectedBorderColor = Color.Black;
            m_UnselectedBorderColor = Color.Gray;
            Height = Width = 300;
            m_TabTextMargin = 5;
            m_ScrollButtonSize = 10;
            m_ScrollButtonMargin = 6;
            m_ImageSize = new System.Drawing.Size(64, 64);
            // TabStop is off, but the control still takes focus from OnMouseDown.
            TabStop = false;

            // Full user painting with double buffering: all drawing goes through OnPaint, and
            // ResizeRedraw repaints the whole area on resize so the tab layout is computed again.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Kept as a field so the same delegate can be removed again in OnControlRemoved.
            ChildTextChangeEventHandler = new EventHandler(TabPage_TextChanged);
            DoubleBuffered = true;
        }

        // Events
        public event TabChangingEventHandler TabChanging;
        /// <summary>
        /// Raised after SelectedIndex has changed and the control has been redrawn.
        /// </summary>
        public event EventHandler TabChanged;
        public event EventHandler BorderColorChanged;
        public event EventHandler ActiveColorChanged;
        public event EventHandler InactiveColorChanged;
        public event EventHandler TabMarginChanged;
        public event EventHandler TabDockStyleChanged;
        public event EventHandler TabFontChanged;
        public event EventHandler ScrollButtonStyleChanged;

        /// <summary>
        /// To get or set the TabPages blank width
        /// </summary>
        [Category("Appearance"), Localizable(true)]
        public virtual int TabBlankWidth
        {
            get { return m_DefaultBlankWidth; }
            set
            {
                // Negative widths are clamped to zero instead of being rejected. Any other value
                // is stored, and a refresh follows even when the value is unchanged.
                if (value < 0)
                {
                    m_DefaultBlankWidth = 0;
                }
                else
                {
                    m_DefaultBlankWidth = value;
                }

                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the Font of the Tabpages in the Tabcontrol.
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual Font TabFont
        {
            get { return m_TabFont; }
            set
            {
                // A null font falls back to the control's Font, and in that case the selected tab
                // font is left as it was.
                if (value == null)
                {
                    m_TabFont = Font;
                    RefreshUI();
                }
                else
                {
                    m_TabFont = value;
                    // Setting TabFont also replaces SelectedTabFont with a bold version of the new
                    // font, so a different selected font must be set after this one.
                    m_SelectedTabFont = new Font(value.FontFamily.Name, value.Size, FontStyle.Bold);
                    RefreshUI();
                }

                // Raised in both branches, even when the new font equals the old one.
                OnTabFontChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Get or set the selected Tabpages font of the Tabcontrol
        /// </summary>
        [Category("Appearance"), Localizable(true)]
        public virtual Font SelectedTabFont
        {
            get { return m_SelectedTabFont; }
            set
            {
                // Null is ignored. The comparison is by reference, so an equal but separate Font
                // object still replaces the font and triggers a refresh.
                if (value == null || m_SelectedTabFont == value)
                {
                    return;
                }
                m_SelectedTabFont = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the Active color for the tabcontrol
        /// </summary>
        [Category("Appearance"), Localizable(true)]
        public virtual Color ActiveColor
        {
            get { return m_ActiveColor; }
            set
            {
                // The same-value guard, used by most setters here, avoids redundant events and
                // repaints; the change event is raised before the repaint.
                if (m_ActiveColor == value)
                {
                    return;
                }

                m_ActiveColor = value;
                OnActiveColorChanged(new EventArgs());
                RefreshUI();
            }
        }

        [DefaultValue("BlackFade")]
        [Category("Appearance")]
        public TabControlStyle TabControlStyle
        {
            get { return m_TabControlStyle; }
            set
            {
                if (m_TabControlStyle == value)
                {
                    return;
                }
                m_TabControlStyle = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the Inactive color for the tabcontrol
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual Color InactiveColor
        {
            get { return m_InactiveColor; }
            set
            {
                if (m_InactiveColor == value)
                {
                    return;
                }

                m_InactiveColor = value;
                OnInactiveColorChanged(new EventArgs());
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the Selected TabPages border color for the tabcontrol
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual Color SelectedBorderColor
        {
            get { return m_SelectedBorderColor; }
            set
            {
                if (m_SelectedBorderColor == value)
                {
                    return;
                }

                m_SelectedBorderColor = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the UnSelected TabPages border color for the tabcontrol
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual Color UnselectedBorderColor
        {
            get { return m_UnselectedBorderColor; }
            set
            {
                if (m_UnselectedBorderColor == value)
                {
                    return;
                }

                m_UnselectedBorderColor = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the Borderwidth for the Tabpages of the TabControl
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual int BorderWidth
        {
            get { return m_BorderWidth; }
            set
            {
                if (m_BorderWidth == value)
                {
                    return;
                }

                // Values outside 0 to 5 are dropped without an error, leaving the old width in
                // place.
                if (value >= 0 && value <= 5)
                {
                    m_BorderWidth = value;
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// To get or set the style of the Tabpage(Image,text,image ,text style..)
        /// </summary>
        [Category("Appearance")]
        public virtual TabStyle TabStyle
        {
            get { return m_TabStyle; }
            set
            {
                if (m_TabStyle == value)
                {
                    return;
                }

                m_TabStyle = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the size of image used in the TabPages.
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual Size ImageSize
        {
            get { return m_ImageSize; }
            set
            {
                if (m_ImageSize == value)
                {
                    return;
                }

                // The value is accepted when either side fits: a non-negative width below the
                // control width, or a non-negative height below the control height. For example,
                // on a 300 by 300 control, 400 by 64 is accepted because the height passes, while
                // 400 by 400 is ignored.
                if (value.Width >= 0 && value.Width < Width || value.Height >= 0 && value.Height < Height)
                {
                    m_ImageSize = value;
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// To get or set the distance between image and the Text of the Tabpage.
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public virtual int ImageTextDistance
        {
            get { return m_ImageTextDistance; }
            set
            {
                if (m_ImageTextDistance == value)
                {
                    return;
                }

                // Only 0 to 199 is accepted; other values are dropped without an error.
                if (value >= 0 && value < 200)
                {
                    m_ImageTextDistance = value;
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// To get or set the SelectedIndex of the Tabcontrol.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                // A negative index throws only while pages exist, so -1 is allowed on an empty
                // control. Any index at or past Count throws, which on an empty control includes
                // 0.
                if (value < 0 && TabPages.Count > 0)
                {
                    throw new ArgumentException("Tried to set the property SelectedIndex to a negative number.");
                }

                if (value >= TabPages.Count)
                {
                    throw new IndexOutOfRangeException("Tried to set the property of the SelectedIndex to a value greater than the number of controls.");
                }

                if (m_SelectedIndex == value)
                {
                    return;
                }

                // Handlers of TabChanging receive the old and the new index and can cancel; in
                // that case nothing below runs and the selection stays as it was.
                TabChangingEventArgs tcea = new TabChangingEventArgs(m_SelectedIndex, value);
                OnTabChanging(tcea);

                if (tcea.Cancel)
                {
                    return;
                }

                // The outgoing page is hidden and its size and location are carried over to the
                // incoming page, so the new page appears in the same spot before the next paint
                // lays anything out.
                Point location = Point.Empty;
                Size size = Size.Empty;

                if(SelectedTab != null)
                {
                    SelectedTab.Visible = false;
                    SelectedTab.SendToBack();
                    size = SelectedTab.Size;
                    location = SelectedTab.Location;
                }

                // SelectedTab reads through SelectedIndex, so from here on it returns the incoming
                // page.
                m_SelectedIndex = value;

                if(SelectedTab != null)
                {
                    SelectedTab.Visible = true;
                    SelectedTab.BringToFront();
                    SelectedTab.Size = size;
                    SelectedTab.Location = location;
                }

                // TabChanged fires only after the refresh, so its handlers see the control already
                // redrawn.
                RefreshUI();
                OnTabChanged(new EventArgs());
            }
        }

        [Category("Appearance")]
        public virtual ScrollButtonStyle ScrollButtonStyle
        {
            get { return m_ShowScrollButtons; }
            set
            {
                if (m_ShowScrollButtons == value)
                {
                    return;
                }

                m_ShowScrollButtons = value;
                RefreshUI();
                OnScrollButtonStyleChanged(new EventArgs());
            }
        }

        /// <summary>
        /// 哪边显示tabpage 指的ui显示,不是tabpage控制上固有的
        /// </summary>
        [Category("Appearance")]
        public virtual DockStyle TabDockStyle
        {
            get { return m_TabDockStyle; }
            set
            {
                // None and Fill are ignored, so the tabs always sit along one edge.
                if (value == DockStyle.None || value == DockStyle.Fill)
                {
                    return;
                }

                if (m_TabDockStyle == value)
                {
                    return;
                }

                m_TabDockStyle = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the selected TabPage of the Tabcontrol
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TabPages SelectedTab
        {
            get
            {
                // Any out-of-range index, including -1, yields null instead of an exception.
                if (SelectedIndex < 0 || SelectedIndex >= TabPages.Count)
                {
                    return null;
                }

                return TabPages[SelectedIndex];
            }
            set
            {
                // Null throws while pages exist; on an empty control null is accepted and changes
                // nothing.
                if (value == null && TabPages.Count > 0)
                {
                    throw new ArgumentNullException("value", "Tried to set the SelectedTab property to a null value.");
                }
                if (value != null && !TabPages.Contains(value))
                {
                    throw new ArgumentException("Tried to set the SelectedTab property to a TabPage that has not been added to this TabControl.");
                }
                if (TabPages.Count == 0)
                {
                    return;
                }

                // Selection goes through SelectedIndex so that the cancel event, the visibility
                // swap, the refresh and TabChanged all run.
                int index = TabPages.IndexOf(value);
                SelectedIndex = index;
            }
        }

        [Localizable(true), Category("Appearance")]
        public int TabTextMargin
        {
            get { return m_TabTextMargin; }
            set
            {
                if (m_TabTextMargin == value)
                {
                    return;
                }

                // Accepted range is 0 to 10 inclusive; other values are ignored.
                if (value >= 0 && value <= 10)
                {
                    m_TabTextMargin = value;
                    RefreshUI();
                }
            }
        }

        [Localizable(true), Category("Appearance")]
        public int ScrollButtonSize
        {
            get { return m_ScrollButtonSize; }
            set
            {
                if (m_ScrollButtonSize == value)
                {
                    return;
                }

                // Accepted range is 3 to 10 inclusive; other values are ignored.
                if (value >= 3 && value <= 10)
                {
                    m_ScrollButtonSize = value;
                    RefreshUI();
                }
            }
        }

        [Localizable(true), Category("Appearance")]
        public Padding InnerPadding
        {
            get { return m_InnerPadding; }
            set
            {
                if (m_InnerPadding == value)
                {
                    return;
                }

                m_InnerPadding = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// To get or set the size of the tabs
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public Size TabSize
        {
            get { return m_TabSize; }
            set
            {
                if (m_TabSize == value)
                {
                    return;
                }

                // No range check here, unlike most size settings in this class.
                m_TabSize = value;
                RefreshUI();
            }
        }

        [Localizable(true)]
        public int ScrollButtonMargin
        {
            get { return m_ScrollButtonMargin; }
            set
            {
                if (m_ScrollButtonMargin == value)
                {
                    return;
                }

                // Accepted range is 0 to 9; other values are ignored.
                if (value >= 0 && value < 10)
                {
                    m_ScrollButtonMargin = value;
                    RefreshUI();
                }
            }
        }
        /// <summary>
        /// To get the stage of tabcontrol can be scroll back or not
        /// </summary>
        [Browsable(false)]
        public bool CanScrollBack {
            // True once the strip has been scrolled past the first page; false at 0, and at -1
            // when there are no pages.
            get { return m_StartDrawingIndex > 0; }
        }

        /// <summary>
        /// To get the stage of tabcontrol can be scroll next or not
        /// </summary>
        [Browsable(false)]
        public bool CanScrollNext {
            // True while pages remain after the visible window, judged by the tab count of the
            // last paint. Example: with start 2, 4 tabs shown and 7 pages, 2 + 4 = 6 is below 7,
            // so scrolling forward is possible.
            get { return m_StartDrawingIndex + m_DisplayedTabNumber < TabPages.Count; }
        }

        /// <summary>
        /// To get the index of the topTabdisplayed in control
        /// </summary>
        [Browsable(false)]
        public int TopTabDisplayedIndex {
            get { return m_StartDrawingIndex; }
        }

        /// <summary>
        /// To get the Tabpages of the TabControl
        /// </summary>
        [Browsable(false)]
        public List<TabPages> TabPages
        {
            // The live list is returned, not a copy. Adding to it directly does not go through
            // Controls, so no owner, handler or visibility setup happens.
            get { return m_TabPages; }
        }

        #region Properties

        [Description("Indicates whether to display a dotted rectangle for the current selected tab when the tab control is focused.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowFocusRectangle
        {
            get { return m_ShowFocusRectangle; }
            set
            {
                if (m_ShowFocusRectangle == value)
                {
                    return;
                }

                m_ShowFocusRectangle = value;
                RefreshUI();
            }
        }

        [Browsable(true)]
        [Category("Layout")]
        [Description("Specifies whether the control will be resized to fit the anthor constraints automatically.")]
        public override bool AutoSize
        {
            // Overridden only to expose the property in the designer under Layout.
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        /// <summary>
        /// Every assignment, even of the same value, runs HandleHoverEffect; OnMouseMove depends on
        /// this when it sets null and then the new tab.
        /// </summary>
        private TabPages CurrentFocusedTabPage
        {
            get { return m_CurrentFocusedTabPage; }
            set
            {
                m_CurrentFocusedTabPage = value;
                HandleHoverEffect();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// To scroll Tabpages in the control
        /// </summary>
        /// <param name="scrollNumber"></param>
        public void ScrollTabs(int scrollNumber)
        {
            if(TabPages.Count == 0)
            {
                return;
            }

            // The new start is the old one plus the step, then clamped between 0 and Count minus
            // the visible count. Example: 8 pages, 5 shown, start 2 and a step of +3 give 5; since
            // 5 + 5 exceeds 8, the start becomes 8 - 5 = 3.
            int tabStartDrawingIndex = m_StartDrawingIndex + scrollNumber;

            if (tabStartDrawingIndex < 0)
            {
                tabStartDrawingIndex = 0;
            }
            else
            {
                if(tabStartDrawingIndex + m_DisplayedTabNumber > TabPages.Count)
                {
                    tabStartDrawingIndex = TabPages.Count - m_DisplayedTabNumber;
                }
            }

            m_StartDrawingIndex = tabStartDrawingIndex;
            RefreshUI();
        }

        /// <summary>
        /// To move focus to the SelectedTab of the control.
        /// </summary>
        public void FocusToSelectedTab()
        {
            // Focus goes to the next tab-stop control nested inside the selected page, searching
            // forward without wrapping; if none is found, the page itself is selected.
            bool focused = SelectedTab.SelectNextControl(SelectedTab, true, true, true, false);

            if (!focused)
            {
                SelectedTab.Select();
            }
        }

        /// <summary>
        /// Calls are not counted: a single ResumeUIRefresh ends any number of earlier suspends.
        /// </summary>
        public void SuspendUIRefresh()
        {
            lock(m_ObjectLock)
            {
                m_SuspendUiRefresh = true;
            }
        }

        /// <summary>
        /// Pass true to redraw at once with all changes made while suspended; with false they show
        /// only at the next ordinary repaint.
        /// </summary>
        public void ResumeUIRefresh(bool preformRefreshing)
        {
            lock(m_ObjectLock)
            {
                m_SuspendUiRefresh = false;    
            }

            if (preformRefreshing)
            {
                RefreshUI();
            }
        }

        /// <summary>
        /// Re-sorts the pages by SequenceId while keeping the same page selected; it is internal,
        /// so callers inside this assembly can trigger it.
        /// </summary>
        internal void OnTabSequenceChanged()
        {
            SortTabPages();
        }

        #endregion Methods

        #region Events Methods

        /// <summary>
        /// Each On method raises its event only when a handler is attached; derived classes can
        /// override them to act before or instead of the handlers.
        /// </summary>
        protected virtual void OnScrollButtonStyleChanged(EventArgs ea)
        {
            if (ScrollButtonStyleChanged != null)
            {
                ScrollButtonStyleChanged(this, ea);
            }
        }

        protected virtual void OnTabFontChanged(EventArgs ea)
        {
            if (TabFontChanged != null)
            {
                TabFontChanged(this, ea);
            }
        }

        protected virtual void OnTabDockStyleChanged(EventArgs ea)
        {
            if (TabDockStyleChanged != null)
            {
                TabDockStyleChanged(this, ea);
            }
        }

        protected virtual void OnTabMarginChanged(EventArgs ea)
        {
            if (TabMarginChanged != null)
            {
                TabMarginChanged(this, ea);
            }
        }

        protected virtual void OnInactiveColorChanged(EventArgs ea)
        {
            if (InactiveColorChanged != null)
            {
                InactiveColorChanged(this, ea);
            }
        }

        protected virtual void OnActiveColorChanged(EventArgs ea)
        {
            if (ActiveColorChanged != null)
            {
                ActiveColorChanged(this, ea);
            }
        }

        protected virtual void OnTabChanging(TabChangingEventArgs tcea)
        {
            if (TabChanging != null)
            {
                TabChanging(this, tcea);
            }
        }

        protected virtual void OnTabChanged(EventArgs ea)
        {
            if (TabChanged != null)
            {
                TabChanged(this, ea);
            }
        }

        #endregion Events Methods

        #region Protected Methods

        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    // Up moves the selection back one tab unless the first one is selected, and
                    // the key is reported as handled either way so focus stays in the control.
                    case Keys.Up:
                        if(SelectedIndex!=0)
                        {
                            SelectedIndex--;
                            HideHoverTooltip();
                        }
                        return true;

                    // Down moves the selection forward by one tab and also reports the key as
                    // handled.
                    case Keys.Down:
                        if(SelectedIndex!=m_TabPages.Count)
                        {
                            SelectedIndex++;
                            HideHoverTooltip();
                        }
                        return true;
                }
                return base.ProcessDialogKey(keyData);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// To make the tab focus when need.
        /// </summary>
        /// <param name="mea"></param>
        protected override void OnMouseDown(MouseEventArgs mea)
        {
            // Focus is taken first, which redraws the control through OnGotFocus; then any hover
            // tool tip is hidden before the click is handled.
            base.OnMouseDown(mea);
            Focus();

            lock (this)
            {
                if (m_ToolTip.Active)
                {
                    m_ToolTip.Hide(this);
                }
            }

            Point mouseLocation = mea.Location;
            PerformClick(mouseLocation);
        }

        /// <summary>
        /// To refreh the Tabcontrol when any page was added
        /// </summary>
        /// <param name="cea"></param>
        protected override void OnControlAdded(ControlEventArgs cea)
        {
            // Every added control is a TabPages here, because ControlCollection.Add rejects
            // anything else before the base raises this event.
            base.OnControlAdded(cea);
            m_TabPages.Add(cea.Control as TabPages);
            // New pages start hidden; only SelectedIndex makes a page visible.
            cea.Control.Visible = false;

            // The first page added to an empty control becomes selected and the strip starts at
            // it. ControlCollection.Add also sets index 0 for the first page, but that call finds
            // the value unchanged and returns early.
            if (m_SelectedIndex == -1)
            {
                SelectedIndex = 0;
                m_StartDrawingIndex = 0;

            }

            cea.Control.TextChanged += ChildTextChangeEventHandler;
            // The list is re-sorted after each addition, so the new page's place follows its
            // SequenceId; pages with equal ids are compared by their current position in the list.
            SortTabPages();            
            RefreshUI();
        }

        /// <summary>
        /// Focus changes redraw the strip, since selection drawing and the optional focus rectangle
        /// can depend on focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            RefreshUI();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            RefreshUI();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// To refreh the Tabcontrol when any page was removed
        /// </summary>
        /// <param name="cea"></param>
        protected override void OnControlRemoved(ControlEventArgs cea)
        {
            base.OnControlRemoved(cea);

            // Position of the removed page in the sorted list, or -1 when the removed control is
            // not a page.
            TabPages tabPage = cea.Control as TabPages;
            int index = -1;
            if (tabPage != null)
            {
                index = m_TabPages.IndexOf(tabPage);
                m_TabPages.RemoveAt(index);
                tabPage.Visible = false;
            }

            // When pages remain, the selection is reset to the first page. m_SelectedIndex is
            // forced to -1 first so that the SelectedIndex setter does not return early and runs
            // its normal hide, show and events.
            if (TabPages.Count > 0)
            {
                // Because the setter starts from -1, it cannot hide the page that was shown
                // before, so that page is hidden here. If the selection was the last page and an
                // earlier page was removed, it now sits at Count - 1; if a later page was removed,
                // it is still at the old index.
                if (m_SelectedIndex == TabPages.Count && index != m_SelectedIndex)
                {
                    TabPages[TabPages.Count - 1].Visible = false;
                }
                else if (index > m_SelectedIndex && m_SelectedIndex >= 0 && m_SelectedIndex < TabPages.Count)
                {
                    TabPages[m_SelectedIndex].Visible = false;
                }

                m_SelectedIndex = -1;
                SelectedIndex = 0;
                m_StartDrawingIndex = 0;
                
            }
            else
            {
                // With no pages left, selection and scroll start both return to the empty state of
                // -1.
                m_SelectedIndex = -1;
                m_StartDrawingIndex = -1;
            }

            cea.Control.TextChanged -= ChildTextChangeEventHandler;
            RefreshUI();
        }

        /// <summary>
        /// to realease the resouce
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            //to release managed objects
            if (disposing)
            {
                base.Dispose(disposing);

                foreach (Control control in Controls)
                {
                    control.Dispose();
                }
            }
        }

        /// <summary>
        /// To paint the control when the draw need
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // While refreshing is suspended the whole paint is skipped, base painting included.
            lock (m_ObjectLock)
            {
                if (m_SuspendUiRefresh)
                {
                    return;
                }
            }

            try
            {
                // In design mode the Nude style is drawn as Aero instead; at run time it is used
                // as set.
                TabControlStyle tabControlStyle = m_TabControlStyle;

                if(tabControlStyle==TabControlStyle.Nude)
                {
                    tabControlStyle = DesignMode ? TabControlStyle.Aero : TabControlStyle.Nude;
                }

                // The presentation manager draws the control for the chosen style and may leave
                // layout results on pa; this control draws nothing itself.
                PresentationArgs pa = new PresentationArgs(e.Graphics, e.ClipRectangle);
                PresentationManager.Instance.Draw(this, (int)tabControlStyle, pa);

                TabControlPanelPresentationInfo info = pa.PresenatationInfo as TabControlPanelPresentationInfo;
                Rectangle tabPageBounds = new Rectangle(Point.Empty, Size.Empty);

                // If no layout info comes back, the previous regions and visible count stay in
                // place, and the page bounds are taken as empty.
                if(info != null)
                {
                    m_TabRegions = info.TabRegions;
                    m_PreviousScrollRegion = info.PreviousScrollRegion;
                    m_NextScrollRegion = info.NextScrollRegion;
                    m_DisplayedTabNumber = info.DisplayedTabNumber;
                    tabPageBounds = info.TabPageBounds;
                }

                // Every page is given the same bounds that the presentation layer computed. The
                // loop casts each child to TabPages, which works because ControlCollection.Add
                // accepts only TabPages. The fill-docked pages are laid out again at once, so this
                // is done when the bounds change: under Mono each move repaints the panel.
                if (tabPageBounds != m_PagesBounds)
                {
                    m_PagesBounds = tabPageBounds;
                    foreach(TabPages tabPage in Controls)
                    {
                        tabPage.Size = tabPageBounds.Size;
                        tabPage.Location = tabPageBounds.Location;
                    }
                }
            }
            catch(Exception ex)
            {
                // Drawing errors are logged as warnings instead of propagating, and base painting
                // still runs afterwards.
                LoggerManager.Write(ex, Inkjet.Diagnostics.Logging.LogLevel.Warning, this);
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Replacing the collection is what routes every Controls.Add through the TabPages check
        /// and the owner assignment below.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new ControlCollection(this);
        }

        /// <summary>
        /// Child collection that accepts only TabPages, gives each page this control as its owner
        /// and a text-change handler, and removes both on Remove.
        /// </summary>
        public class ControlCollection : Control.ControlCollection
        {
            private TabControlPanel m_Owner;
            private EventHandler m_Monitor;

            public ControlCollection(Control owner)
                : base(owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner", "Tried to create a TabControl.ControlCollection with a null owner.");
                }

                m_Owner = owner as TabControlPanel;
                if (m_Owner == null)
                {
                    throw new ArgumentException("Tried to create a TabControl.ControlCollection with a non-TabControl owner.", "owner");
                }

                // Subscribed to each page in Add and removed again in Remove and Clear.
                m_Monitor = new EventHandler(m_Owner.ChildTabTextChanged);
            }

            public override void Add(Control value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Tried to add a null value to the TabControl.ControlCollection.");
                }

                TabPages tab = value as TabPages;

                if (tab == null)
                {
                    throw new ArgumentException("Tried to add a non-TabPage control to the TabControl.ControlCollection.", "value");
                }

                // The owner is set and the page sent to the back before base.Add raises
                // OnControlAdded, so the owner is already known there.
                tab.Owner = m_Owner;
                tab.SendToBack();

                base.Add(tab);

                tab.TextChanged += m_Monitor;

                if (this.Count == 1)
                {
                    m_Owner.SelectedIndex = 0;
                }
            }

            public override void Remove(Control value)
            {
                TabPages tab = value as TabPages;

                // The owner is cleared only when it is this control.
                if (tab != null && tab.Owner == m_Owner)
                {
                    tab.Owner = null;
                }
                value.TextChanged -= m_Monitor;

                base.Remove(value);
            }

            public override void Clear()
            {
                // The text handler is detached from each child before the base collection clears
                // them.
                foreach (Control value in this)
                {
                    value.TextChanged -= m_Monitor;
                }
                base.Clear();
            }
        }

        /// <summary>
        /// Hover state changes only when the mouse enters a different tab or leaves all tabs.
        /// Clearing to null first hides any tool tip and stops the old delay before the new tab
        /// starts its own.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point mousePoint = e.Location;
            TabPages tabPage=HitTest(mousePoint);

            if(tabPage != CurrentFocusedTabPage)
            {
                CurrentFocusedTabPage=null;
                CurrentFocusedTabPage=tabPage;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control ends hovering, which hides the tip and stops any pending delay.
            CurrentFocusedTabPage=null;
            Cursor=Cursors.Arrow;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Hiding the control clears the hover, so no tool tip appears for a control that is
            // not shown.
            if (!Visible)
            {
                CurrentFocusedTabPage = null;
            }
        }
        
        /// <summary>
        /// Clicks are tested against the scroll buttons first and then against the tab regions of
        /// the last paint; a scroll button moves the strip by one tab, and a click on a tab selects
        /// it and moves focus into it.
        /// </summary>
        internal void PerformClick(Point mouseLocation)
        {
            if (m_PreviousScrollRegion.Contains(mouseLocation))
            {
                ScrollTabs(-1);

                return;
            }

            if (m_NextScrollRegion.Contains(mouseLocation))
            {
                ScrollTabs(1);

                return;
            }

            TabPages tab = HitTest(mouseLocation);

            if (tab != null)
            {
                SelectedTab = tab;
                FocusToSelectedTab();
            }
        }

        /// <summary>
        /// Returns the first region, in dictionary order, that contains the point, or null when the
        /// point lies outside every tab region recorded at the last paint.
        /// </summary>
        private TabPages HitTest(Point mouseLocation)
        {
            List<TabPages> tabList = new List<TabPages>();

            foreach (KeyValuePair<TabPages, Rectangle> tabRegion in m_TabRegions)
            {
                if (tabRegion.Value.Contains(mouseLocation))
                {
                    tabList.Add(tabRegion.Key);
                }
            }

            if (tabList.Count == 0)
            {
                return null;
            }

            return tabList[0];
        }

        #endregion Protected Methods

        #region Event Hanlders

        /// <summary>
        /// Attached through ChildTextChangeEventHandler in OnControlAdded; it only redraws.
        /// </summary>
        private void TabPage_TextChanged(object sender, EventArgs e)
        {
            RefreshUI();
        }

        /// <summary>
        /// Attached through m_Monitor in ControlCollection.Add; like TabPage_TextChanged, it only
        /// redraws.
        /// </summary>
        private void ChildTabTextChanged(object sender, EventArgs ea)
        {
            RefreshUI();
        }

        #endregion Event Hanlders

        #region Privates Methods

        /// <summary>
        /// Redraws at once: layout, then invalidate, then Update, which forces the paint now
        /// instead of waiting for the message queue.
        /// </summary>
        private void RefreshUI()
        {
            // Suspension is checked before any marshalling, so a suspended control makes no
            // cross-thread call.
            lock(m_ObjectLock)
            {
                if (m_SuspendUiRefresh)
                {
                    return;
                }
            }

            // Calls from other threads run again on the UI thread through Invoke, which blocks
            // until that refresh finishes; before the handle exists, no marshalling is tried.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUI));
                return;
            }

            PerformLayout();
            Invalidate();
            Update();
        }

        #region Hover Effect Methods

        private void HandleHoverEffect()
        {
            // Null hides the tip and stops any pending delay; a tab starts a new delay.
            if (CurrentFocusedTabPage == null)
            {
                HideHoverTooltip();
                CloseHoverEffectWorker();
            }
            else
            {
                RunHoverEffectWorker();
            }
        }

        private void RunHoverEffectWorker()
        {
            if (CurrentFocusedTabPage == null)
            {
                return;
            }

            // Any older delay is stopped first, so only the newest hover can show a tip.
            CloseHoverEffectWorker();

            // The hovered tab is captured so the completion handler can tell whether the mouse is
            // still on the same tab when the delay ends.
            TabPages hoveredTab = CurrentFocusedTabPage;

            m_HoverEffectWorker = new BackgroundWorker();
            m_HoverEffectWorker.WorkerSupportsCancellation = true;
            m_HoverEffectWorker.DoWork += new DoWorkEventHandler((sender,args)=>
                {
                    // Sleeps in 10 ms steps for m_HoverEffectDelay milliseconds plus one final
                    // step: with 300 that is 30 steps and one more, about 310 ms in all.
                    int num = m_HoverEffectDelay/10;

                    for (int i = 0; i < num;++i)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    System.Threading.Thread.Sleep(10);
                });

            // A worker that was replaced may still complete, so the check against the captured tab
            // keeps it from showing a tip; if the mouse moved to another tab or left the tabs,
            // nothing is shown.
            m_HoverEffectWorker.RunWorkerCompleted+=new RunWorkerCompletedEventHandler((sender,args)=>
                {
                    lock (this)
                    {
                        if (hoveredTab == null || hoveredTab != CurrentFocusedTabPage)
                        {
                            return;
                        }

                        // A tab with no tool tip text shows nothing, but the worker is still
                        // closed.
                        string toolTipText = hoveredTab.ToolTipText;
                        if (!string.IsNullOrEmpty(toolTipText))
                        {
                            ShowHoverTooltip(toolTipText);
                        }

                        CloseHoverEffectWorker();
                    }
                });

            m_HoverEffectWorker.RunWorkerAsync();
        }

        private void CloseHoverEffectWorker()
        {
            // Does nothing when no worker exists; otherwise it cancels, disposes and forgets the
            // current worker.
            lock (this)
            {
                if (m_HoverEffectWorker != null)
                {
                    m_HoverEffectWorker.CancelAsync();
                    m_HoverEffectWorker.Dispose();
                    m_HoverEffectWorker = null;
                }
            }
        }

        private void ShowHoverTooltip(string text)
        {
            // The tip is placed one cursor height below the pointer, in client coordinates, so it
            // does not sit under the cursor.
            Point point = PointToClient(Cursor.Position);
            point.Y = point.Y + Cursor.Size.Height;

            m_ToolTip.Show(text, this, point.X, point.Y);
        }

        private void HideHoverTooltip()
        {
            if(m_ToolTip.Active)
            {
                m_ToolTip.Hide(this);
            }
        }

        #endregion Hover Effect Methods

        #region TabPages sequence Methods

        /// <summary>
        /// Milliseconds the mouse must stay on one tab before its tool tip is shown.
        /// </summary>
        private static readonly int m_HoverEffectDelay = 300;

        private void SortTabPages()
        {
            // The selected page is remembered by reference and selected again after sorting, so
            // the selection follows the page, not the index; if its index moved, SelectedIndex
            // raises TabChanging and TabChanged.
            TabPages currentSallectedTabPage = SelectedTab;

            Comparison<TabPages> comparison = new Comparison<TabPages>(this.TabPageSequenceComparison);

            m_TabPages.Sort(comparison);

            SelectedTab = currentSallectedTabPage;
            RefreshUI();
        }

        private int TabPageSequenceComparison(TabPages tabPage1, TabPages tabPage2)
        {
            // Orders by SequenceId ascending, with null pages last; equal ids fall back to each
            // page's current index in m_TabPages.
            if (tabPage1 == tabPage2)
            {
                return 0;
            }
            else if (tabPage1 == null)
            {
                return 1;
            }
            else if (tabPage2 == null)
            {
                return -1;
            }

            int result;
            // Example: ids 3 and 1 give 3 - 1 = 2, a positive result, so the page with id 1 sorts
            // before the page with id 3.
            int sequenceIdCompareResult = tabPage1.SequenceId - tabPage2.SequenceId;
            if (sequenceIdCompareResult != 0)
            {
                result = sequenceIdCompareResult;
            }
            else
            {
                int index1 = m_TabPages.IndexOf(tabPage1);
                int index2 = m_TabPages.IndexOf(tabPage2);
                result = index1 - index2;
            }

            return result;
        }

        #endregion TabPages sequence Methods

        #endregion Privates Methods
    }
}
