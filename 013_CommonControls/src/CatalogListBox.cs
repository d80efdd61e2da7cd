/*
 * Implements a scrollable Windows Forms list of catalog headings, where each heading holds entry
 * items, catalogs can be expanded or folded, and one entry can be selected. OnPaint delegates
 * drawing to PresentationManager.Instance.Draw and passes it m_PresentationInfo. That same object
 * carries the scroll offset, the view area size and the item regions that the hit tests read back.
 * Mouse input goes through the hit tests into SetCatalogItemExpandState or
 * SetEntryItemSelectedState, which change item state, repaint through RefreshUI and raise the
 * change event before the click event is raised. Hovering starts a BackgroundWorker delay, and the
 * item's text is shown as a tooltip only if the pointer is still over the same item when the delay
 * ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Inkjet.Diagnostics.Logging;

namespace CommonControls
{
    /// <summary>
    /// Holds the catalog collection and every appearance setting. AutoScroll is pinned on, so the
    /// view area size reported after each paint decides whether scroll bars appear.
    /// </summary>
    public class CatalogListBox : ScrollableControl, IPresentationSeparated
    {
        /// <summary>
        /// Hover delay in milliseconds. The worker sleeps HoverEffectDelay / 10 = 60 slices of 10
        /// ms plus one extra slice, about 610 ms in total.
        /// </summary>
        private const int HoverEffectDelay = 600;

        /// <summary>
        /// Backing fields for the public events declared further down. Their add/remove accessors
        /// forward here, and the dispatch methods raise them only when a handler is attached.
        /// </summary>
        private event EventHandler<CatalogItemEventArgs> m_CatalogItemClicked;
        private event EventHandler<EntryItemEventArgs> m_EntryItemClicked;
        private event EventHandler<EntryItemEventArgs> m_EntryItemSelectedStateChanged;
        private event EventHandler<CatalogItemEventArgs> m_CatalogItemExpandStateChanged;

        #region Private data members

        private IContainer components = null;

        /// <summary>
        /// Created once in the constructor with a reference to this control and never replaced.
        /// Item changes reach this control through SetCatalogItemExpandState and
        /// SetEntryItemSelectedState, which only act on items found in this collection.
        /// </summary>
        private readonly CatalogItemCollection m_Catalogs;

        /// <summary>
        /// The item under the mouse pointer: a CatalogItem, an EntryItem, or null when the pointer
        /// is over neither. A finishing hover worker compares against it to decide whether its
        /// tooltip is still wanted.
        /// </summary>
        private object m_CurrentFocusedItem = null;

        private Color m_CatalogItemColor = Color.Black;

        private Font m_CatalogItemFont = new Font("Arial", 12, FontStyle.Bold);

        private int m_CatalogItemIndent = 5;

        private int m_DistanceBetweenCatalogAndEntryItems = 16;

        private int m_DistanceBetweenCatalogs = 30;

        private int m_DistanceBetweenEntryItems = 2;

        private int m_DistanceBetweenItemAndImage = 2;

        private Color m_DisabledEntryItemColor = Color.Black;

        private Color m_EntryItemColor = Color.Black;

        private Font m_EntryItemFont = new Font("Arial", 10, FontStyle.Regular);

        private int m_EntryItemIndent = 5;

        private ImageList m_EntryItemImageList = null;

        private ImageList m_CatalogItemImageList = null;

        private Size m_CatalogItemImageSize = new Size(32, 32);

        private Size m_EntryItemImageSize = new Size(32, 32);

        private Image m_CatalogItemExpandedBackgroundImage = null;

        private Image m_CatalogItemFoldedBackgroundImage = null;

        private Image m_CatalogItemExpandedMark = null;

        private Image m_CatalogItemFoldedMark = null;

        private Point m_CatalogItemExpandedMarkOffset = new Point(0, 0);

        private Point m_CatalogItemFoldedMarkOffset = new Point(0, 0);

        private Image m_EntryItemSelectionMark = null;

        private bool m_ShowExpandedFoldedMark = false;

        private bool m_ShowSelectionMark = false;

        private bool m_ShowSelectionItemBackground = false;

        private bool m_ShowSelectionItemBorder = false;

        private bool m_ShowCatalogItemBackground = false;

        /// <summary>
        /// Shared between painting and hit testing. OnPaint hands it to the drawing call and reads
        /// ViewAreaSize and ScrollPosition back. OnScroll and OnMouseWheel write the scroll offset,
        /// and the hit tests read its item regions. ScrollPosition is stored as a positive offset,
        /// the negation of AutoScrollPosition.
        /// </summary>
        private readonly CatalogListBoxPresentationInfo m_PresentationInfo = new CatalogListBoxPresentationInfo();

        private Color m_SelectedItemBackColor = Color.SteelBlue;

        private Color m_SelectedItemBorderColor = Color.LightSkyBlue;

        private StringAlignment m_TextVerticalAlignment = StringAlignment.Center;

        /// <summary>
        /// A single tooltip reused for every hover. It is shown at the pointer by ShowHoverTooltip
        /// and hidden on mouse down, on focus loss and whenever the hovered item is cleared.
        /// </summary>
        private readonly ToolTip m_ToolTip = new ToolTip();

        private int m_TopMargin = 16;

        private int m_BottomMargin = 16;

        private int m_DistanceBetweenSelectionMarkAndItem = 5;

        /// <summary>
        /// References at most one hover delay worker at a time. RunHoverEffectWorker closes the
        /// previous worker before creating a new one, and CloseHoverEffectWorker clears the field
        /// under lock(this).
        /// </summary>
        private BackgroundWorker m_HoverEffectWorker = null;

        #endregion

        public CatalogListBox()
        {
            InitializeComponent();
            // Double buffering lets the frequent synchronous repaints from property changes,
            // scrolling and selection draw off screen first, which reduces flicker.
            DoubleBuffered = true;
            m_Catalogs = new CatalogItemCollection(this);
        }

        /// <summary>
        /// Hidden from the property grid. Callers fill this same collection instance in code, and
        /// it is the set that the expand and select methods check membership against.
        /// </summary>
        [Browsable(false)]
        public CatalogItemCollection Catalogs
        {
            get { return m_Catalogs; }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Font), "Arial, 10pt, style=Bold")]
        [Description("Gets or sets the font which is used to display catalog items.")]
        public Font CatalogItemFont
        {
            get { return m_CatalogItemFont; }
            set
            {
                // Each setter in this class returns early when the new value equals the stored
                // one, so reassigning the current value causes no synchronous repaint.
                if (m_CatalogItemFont == value)
                    return;

                m_CatalogItemFont = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Font), "Arial, 10pt")]
        [Description("Gets or sets the font which is used to display entry items.")]
        public Font EntryItemFont
        {
            get { return m_EntryItemFont; }
            set
            {
                if (m_EntryItemFont == value)
                    return;

                m_EntryItemFont = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(5)]
        [Description("Gets or sets the indent space for catalog items.")]
        public int CatalogItemIndent
        {
            get { return m_CatalogItemIndent; }
            set
            {
                // Values outside 0 to 10000 throw ArgumentException and leave the indent
                // unchanged. For example, -1 throws, while 0 is accepted and means no indent.
                if (value < 0 || value > 10000)
                    throw new ArgumentException("Can not be negative or too big.", "value");

                if (m_CatalogItemIndent == value)
                    return;

                m_CatalogItemIndent = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or sets the indent space for entry items.")]
        public int EntryItemIndent
        {
            get { return m_EntryItemIndent; }
            set
            {
                if (value < 0 || value > 10000)
                    throw new ArgumentException("Can not be negative or too big.", "value");

                if (m_EntryItemIndent == value)
                    return;

                m_EntryItemIndent = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(2)]
        [Description("Gets or sets vertical distance between two entry items.")]
        public int DistanceBetweenEntryItems
        {
            get { return m_DistanceBetweenEntryItems; }
            set
            {
                if (value < 0 || value > 10000)
                    throw new ArgumentException("Can not be negative or too big.", "value");

                if (m_DistanceBetweenEntryItems == value)
                    return;

                m_DistanceBetweenEntryItems = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(16)]
        [Description("Gets or sets vertical distance between a catalog item and an entry item.")]
        public int DistanceBetweenCatalogAndEntryItems
        {
            get { return m_DistanceBetweenCatalogAndEntryItems; }
            set
            {
                if (value < 0 || value > 10000)
                    throw new ArgumentException("Can not be negative or too big.", "value");

                if (m_DistanceBetweenCatalogAndEntryItems == value)
                    return;

                m_DistanceBetweenCatalogAndEntryItems = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(2)]
        [Description("Gets or sets horizontal distance between image and item.")]
        public int DistanceBetweenItemAndImage
        {
            get { return m_DistanceBetweenItemAndImage; }
            set
            {
                if (value < 0 || value > 10000)
                    throw new ArgumentException("Can not be negative or too big.", "value");

                if (m_DistanceBetweenItemAndImage == value)
                    return;

                m_DistanceBetweenItemAndImage = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Size), "32, 32")]
        [Description("The display size of catalog item icons.")]
        public Size CatalogItemImageSize
        {
            get { return m_CatalogItemImageSize; }
            set
            {
                // Each dimension must lie in 0 to 200, and the height is checked first, so a size
                // of (300, 300) reports the height error. A zero dimension is accepted.
                if (value.Height < 0 || value.Height > 200)
                    throw new ArgumentException("The height can not be negative or too big.", "value");

                if (value.Width < 0 || value.Width > 200)
                    throw new ArgumentException("The width can not be negative or too big.", "value");

                if (m_CatalogItemImageSize == value)
                    return;

                m_CatalogItemImageSize = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Size), "32, 32")]
        [Description("The display size of entry item icons.")]
        public Size EntryItemImageSize
        {
            get { return m_EntryItemImageSize; }
            set
            {
                if (value.Height < 0 || value.Height > 200)
                    throw new ArgumentException("The height can not be negative or too big.", "value");

                if (value.Width < 0 || value.Width > 200)
                    throw new ArgumentException("The width can not be negative or too big.", "value");

                if (m_EntryItemImageSize == value)
                    return;

                m_EntryItemImageSize = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Gets or sets text color of catalog items.")]
        public Color CatalogItemColor
        {
            get { return m_CatalogItemColor; }
            set
            {
                if (m_CatalogItemColor == value)
                    return;

                m_CatalogItemColor = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Gets or sets text color of entry items.")]
        public Color EntryItemColor
        {
            get { return m_EntryItemColor; }
            set
            {
                if (m_EntryItemColor == value)
                    return;

                m_EntryItemColor = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Text color of disabled entry items.")]
        public Color DisabledEntryItemColor
        {
            get { return m_DisabledEntryItemColor; }
            set
            {
                if (m_DisabledEntryItemColor == value)
                    return;

                m_DisabledEntryItemColor = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// The getter always returns true and the setter ignores its argument, writing true to the
        /// base. OnPaint sets AutoScrollMinSize and AutoScrollPosition, which only take effect
        /// while auto scrolling is on.
        /// </summary>
        public override bool AutoScroll
        {
            get { return true; }
            set
            {
                base.AutoScroll = true;
                return;
            }
        }

        /// <summary>
        /// Get and set pass straight through to the base. The override adds Browsable(true) and a
        /// layout category so the property shows in the property grid.
        /// </summary>
        [Browsable(true)]
        [Category("Layout")]
        [Description("Specifies whether the control will be resized to fit the anthor constraints automatically.")]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(30)]
        [Description("Distance between two catalogs.")]
        public int DistanceBetweenCatalogs
        {
            get { return m_DistanceBetweenCatalogs; }
            set
            {
                // Out-of-range values are dropped silently instead of throwing. Only 1 to 50 is
                // accepted, so 0 or 60 keeps the old distance and causes no repaint.
                if (value <= 0 || value > 50)
                    return;

                if (value == m_DistanceBetweenCatalogs)
                    return;

                m_DistanceBetweenCatalogs = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "SteelBlue")]
        [Description("The color of the background of the selected entry item.")]
        public Color SelectedItemBackColor
        {
            get { return m_SelectedItemBackColor; }
            set
            {
                if (m_SelectedItemBackColor == value)
                    return;

                m_SelectedItemBackColor = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "LightSkyBlue")]
        [Description("The color of the border of the selected entry item.")]
        public Color SelectedItemBorderColor
        {
            get { return m_SelectedItemBorderColor; }
            set
            {
                if (m_SelectedItemBorderColor == value)
                    return;

                m_SelectedItemBorderColor = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(StringAlignment), "Center")]
        [Description("The vertical alignment of the item texts.")]
        public StringAlignment TextVerticalAlignment
        {
            get { return m_TextVerticalAlignment; }
            set
            {
                if (m_TextVerticalAlignment == value)
                    return;

                m_TextVerticalAlignment = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(16)]
        [Description("The height of the top white space above the first catalog item.")]
        public int TopMargin
        {
            get { return m_TopMargin; }
            set
            {
                // Values outside 0 to 100 are ignored without an exception, and 0 removes the
                // space above the first catalog.
                if (value < 0 || value > 100)
                    return;

                if (m_TopMargin == value)
                    return;

                m_TopMargin = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(16)]
        [Description("The height of the bottom white space below the last item.")]
        public int BottomMargin
        {
            get { return m_BottomMargin; }
            set
            {
                // Uses the same silent 0 to 100 range as TopMargin.
                if (value < 0 || value > 100)
                    return;

                if (m_BottomMargin == value)
                    return;

                m_BottomMargin = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("List of images used as icons for catalog items.")]
        public ImageList CatalogItemImageList
        {
            get { return m_CatalogItemImageList; }
            set
            {
                // Compares by reference, so changing images inside the same ImageList does not
                // pass through this setter and triggers no repaint from here.
                if (m_CatalogItemImageList == value)
                    return;

                m_CatalogItemImageList = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("List of images used as icons for entry items.")]
        public ImageList EntryItemImageList
        {
            get { return m_EntryItemImageList; }
            set
            {
                if (m_EntryItemImageList == value)
                    return;

                m_EntryItemImageList = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The background image of a catalog item when it is expanded.")]
        public Image CatalogItemExpandedBackgroundImage
        {
            get { return m_CatalogItemExpandedBackgroundImage; }
            set
            {
                if (m_CatalogItemExpandedBackgroundImage == value)
                    return;

                m_CatalogItemExpandedBackgroundImage = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The background image of a catalog item when it is folded.")]
        public Image CatalogItemFoldedBackgroundImage
        {
            get { return m_CatalogItemFoldedBackgroundImage; }
            set
            {
                if (m_CatalogItemFoldedBackgroundImage == value)
                    return;

                m_CatalogItemFoldedBackgroundImage = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The image displayed on the background when a catalog item is expanded.")]
        public Image CatalogItemExpandedMark
        {
            get { return m_CatalogItemExpandedMark; }
            set
            {
                if (m_CatalogItemExpandedMark == value)
                    return;

                m_CatalogItemExpandedMark = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The image displayed on the background when a catalog item is expanded.")]
        public Image CatalogItemFoldedMark
        {
            get { return m_CatalogItemFoldedMark; }
            set
            {
                if (m_CatalogItemFoldedMark == value)
                    return;

                m_CatalogItemFoldedMark = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Point), "0, 0")]
        [Description("The display offset of expanded mark related to the right-top point of the catalog item background image.")]
        public Point CatalogItemExpandedMarkOffset
        {
            get { return m_CatalogItemExpandedMarkOffset; }
            set
            {
                if (m_CatalogItemExpandedMarkOffset == value)
                    return;

                m_CatalogItemExpandedMarkOffset = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Point), "0, 0")]
        [Description("The display offset of expanded mark related to the right-top point of the catalog item background image.")]
        public Point CatalogItemFoldedMarkOffset
        {
            get { return m_CatalogItemFoldedMarkOffset; }
            set
            {
                if (m_CatalogItemFoldedMarkOffset == value)
                    return;

                m_CatalogItemFoldedMarkOffset = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("A value indicating whether to show the expanded/folded mark for catalog items.")]
        public bool ShowExpandedFoldedMark
        {
            get { return m_ShowExpandedFoldedMark; }
            set
            {
                if (m_ShowExpandedFoldedMark == value)
                    return;

                m_ShowExpandedFoldedMark = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("A value indicating whether to show the selection mark for entry items.")]
        public bool ShowSelectionMark
        {
            get { return m_ShowSelectionMark; }
            set
            {
                if (m_ShowSelectionMark == value)
                    return;

                m_ShowSelectionMark = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("A value indicating whether to show a colored background for the selected entry item.")]
        public bool ShowSelectionItemBackground
        {
            get { return m_ShowSelectionItemBackground; }
            set
            {
                if (m_ShowSelectionItemBackground == value)
                    return;

                m_ShowSelectionItemBackground = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("A value indicating whether to show a colored border for the selected entry item.")]
        public bool ShowSelectionItemBorder
        {
            get { return m_ShowSelectionItemBorder; }
            set
            {
                if (m_ShowSelectionItemBorder == value)
                    return;

                m_ShowSelectionItemBorder = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("A value indicating whether to show a background image for catalog items.")]
        public bool ShowCatalogItemBackground
        {
            get { return m_ShowCatalogItemBackground; }
            set
            {
                if (m_ShowCatalogItemBackground == value)
                    return;

                m_ShowCatalogItemBackground = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(5)]
        [Description("The distance betwen the selection mark and the corresponding entry item.")]
        public int DistanceBetweenSelectionMarkAndItem
        {
            get { return m_DistanceBetweenSelectionMarkAndItem; }
            set
            {
                // Any integer is stored here, negative values included. Only an equal value skips
                // the repaint.
                if (m_DistanceBetweenSelectionMarkAndItem == value)
                    return;

                m_DistanceBetweenSelectionMarkAndItem = value;
                RefreshUI();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The image displayed in front on the selected entry item.")]
        public Image EntryItemSelectionMark
        {
            get { return m_EntryItemSelectionMark; }
            set
            {
                if (m_EntryItemSelectionMark == value)
                    return;

                m_EntryItemSelectionMark = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Expands or folds a catalog that belongs to the collection and raises
        /// CatalogItemExpandStateChanged. The item must not be null, because its Expanded flag is
        /// read first. An item already in the requested state, or one that IndexOf cannot find,
        /// returns without an event or a repaint.
        /// </summary>
        public void SetCatalogItemExpandState(CatalogItem item, bool expandState)
        {
            if (item.Expanded == expandState)
                return;

            int index = m_Catalogs.IndexOf(item);
            if (index == -1)
                return;

            m_Catalogs[index].Expanded = expandState;
            // The event is raised before the repaint, so handlers see the new Expanded value while
            // the screen still shows the previous layout.
            OnCatalogItemExpandStateChanged(m_Catalogs[index]);
            RefreshUI();
            RefreshUI();
        }

        /// <summary>
        /// 设置指定项的选择状态。
        /// </summary>
        /// <param name="item">目标项。</param>
        /// <param name="selectState">指示目标项是否已经被选择。</param>
        public void SetEntryItemSelectedState(EntryItem item, bool selectState)
        {
            // Locking on this serialises selection changes with the hover worker's completion
            // handler and CloseHoverEffectWorker, which lock on the same object.
            lock (this)
            {
                if (item.Selected == selectState)
                    return;

                CatalogItem owner = item.Owner;

                // The owner catalog must be in m_Catalogs. An entry whose owner is not in this
                // control's collection is ignored, with no event and no repaint.
                if (!m_Catalogs.Contains(owner))
                    return;

                // 确保只有一个项被选中。
                if (selectState)
                {
                    // Enforces single selection across all catalogs, not just within the owner.
                    // Every other entry is cleared, and the loops run over copies so no live
                    // collection is enumerated while Selected changes. Entries cleared here raise
                    // no event; only the target entry does. Deselecting with selectState false
                    // touches only the given item.
                    List<CatalogItem> catalogItems = new List<CatalogItem>(m_Catalogs);
                    foreach (CatalogItem catalogItem in catalogItems)
                    {
                        List<EntryItem> entryItems = new List<EntryItem>(catalogItem.Entries);
                        foreach (EntryItem theEntryItem in entryItems)
                        {
                            if (theEntryItem == item)
                                continue;

                            theEntryItem.Selected = false;
                        }
                    }
                }

                item.Selected = selectState;
                RefreshUI();
                RefreshUI();
                // The event follows the synchronous repaint, so handlers run after the new
                // selection has been drawn.
                OnEntryItemSelectedStateChanged(item);
            }
        }

        public event EventHandler<CatalogItemEventArgs> CatalogItemClicked
        {
            add { m_CatalogItemClicked += value; }
            remove { m_CatalogItemClicked -= value; }
        }

        public event EventHandler<EntryItemEventArgs> EntryItemClicked
        {
            add { m_EntryItemClicked += value; }
            remove { m_EntryItemClicked -= value; }
        }

        public event EventHandler<CatalogItemEventArgs> CatalogItemExpandStateChanged
        {
            add { m_CatalogItemExpandStateChanged += value; }
            remove { m_CatalogItemExpandStateChanged -= value; }
        }

        public event EventHandler<EntryItemEventArgs> EntryItemSelectedStateChanged
        {
            add { m_EntryItemSelectedStateChanged += value; }
            remove { m_EntryItemSelectedStateChanged -= value; }
        }

        #region Override methods

        /// <summary>
        /// Draws through PresentationManager.Instance with the shared presentation info. It then
        /// copies the reported view area size into AutoScrollMinSize and reapplies the stored
        /// scroll offset. Setting AutoScrollMinSize can show or hide the vertical scroll bar, which
        /// changes ClientSize.Width, so the width is captured before drawing. Any exception is
        /// logged through LoggerManager and not rethrown, so a drawing failure does not propagate
        /// out of the paint handler.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            try
            {
                int originalWidth = ClientSize.Width;

                PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                args.PresenatationInfo = m_PresentationInfo;

                PresentationManager.Instance.Draw(this, args);

                CatalogListBoxPresentationInfo presentationInfo
                    = args.PresenatationInfo as CatalogListBoxPresentationInfo;
                // args.PresenatationInfo is read back through an as-cast. If it no longer holds a
                // CatalogListBoxPresentationInfo, the scroll settings are left as they were.
                if (presentationInfo != null)
                {
                    AutoScrollMinSize = presentationInfo.ViewAreaSize;
                    // AutoScrollPosition is set with positive offsets, and WinForms reports it
                    // back negated. This is why OnScroll and OnMouseWheel store -X and -Y.
                    AutoScrollPosition = new Point(presentationInfo.ScrollPosition.X, presentationInfo.ScrollPosition.Y);
                }

                // 如果客户区的宽度变化了，需要重绘背景（垂直滚动条出现的时候背景多了一块没有重绘）。
                if (ClientSize.Width != originalWidth)
                {
                    // Clears the surface and paints again with the same event args after the width
                    // changed. The nested call measures the width afresh, so it recurses only
                    // while the width keeps changing between passes.
                    e.Graphics.Clear(BackColor);
                    OnPaint(e);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// A resize repaints at once through RefreshUI, because the drawing and the reported view
        /// area depend on the client size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RefreshUI();
        }

        /// <summary>
        /// Converts the scroll bar position into the positive offset kept in m_PresentationInfo.
        /// For example, scrolling 120 px down gives AutoScrollPosition (0, -120) and ScrollPosition
        /// (0, 120), which the next paint and both hit tests use.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Point point = AutoScrollPosition;
            m_PresentationInfo.ScrollPosition = new Point(-point.X, -point.Y);
            RefreshUI();
        }

        /// <summary>
        /// Clears the hovered item without closing the worker. If a pending worker then completes,
        /// it finds m_CurrentFocusedItem null and shows nothing.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            m_CurrentFocusedItem = null;
            HideHoverTooltip();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Taking focus on press means a later focus loss clears hover state through OnLostFocus.
        /// Any visible tooltip is hidden as soon as a button goes down.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            HideHoverTooltip();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clicks are handled on mouse up; the mouse up event is raised from here.
            base.OnMouseUp(e);

            // Catalog headings are tested first, so a point inside both a catalog region and an
            // entry region counts as a catalog click. A catalog click toggles Expanded, which
            // raises CatalogItemExpandStateChanged before CatalogItemClicked.
            Point mouseLocation = e.Location;
            CatalogItem catalogItem = CatalogItemHitTest(mouseLocation);
            if (catalogItem != null)
            {
                SetCatalogItemExpandState(catalogItem, !catalogItem.Expanded);
                OnCatalogItemClicked(catalogItem);
                return;
            }

            // Clicking an entry only ever selects it. Clicking the already selected entry makes
            // SetEntryItemSelectedState return early, so no selection-changed event fires, but
            // EntryItemClicked still does.
            EntryItem entryItem = EntryItemHitTest(mouseLocation);
            if (entryItem != null)
            {
                SetEntryItemSelectedState(entryItem, true);
                OnEntryItemClicked(entryItem);
            }
        }

        /// <summary>
        /// Reads AutoScrollPosition before and after the base handler scrolls. Only an actual
        /// change is copied into m_PresentationInfo and repainted, so wheel turns at the top or
        /// bottom limit cause no redraw.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Point originalScrollPosition = AutoScrollPosition;
            base.OnMouseWheel(e);
            Point newScrollPosition = AutoScrollPosition;

            if (originalScrollPosition != newScrollPosition)
            {
                m_PresentationInfo.ScrollPosition = new Point(-newScrollPosition.X, -newScrollPosition.Y);
                RefreshUI();
            }
        }

        /// <summary>
        /// Leaving the control clears the hovered item, so HandleHoverEffect hides the tooltip and
        /// closes the worker.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_CurrentFocusedItem = null;

            HandleHoverEffect();
        }

        /// <summary>
        /// Both hit tests run on every move, and a catalog match wins over an entry match. When the
        /// hovered item changes, hover handling runs first with null, which hides the old tooltip
        /// and closes the old worker, and then with the new item, which starts a fresh delay.
        /// Moving within the same item leaves the running delay alone, so small movements do not
        /// postpone the tooltip.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point mouseLocation = e.Location;
            CatalogItem catalogItem = CatalogItemHitTest(mouseLocation);
            EntryItem entryItem = EntryItemHitTest(mouseLocation);

            if (catalogItem != null || entryItem != null)
            {
                Cursor = Cursors.Hand;

                object theHoveredItem;
                if (catalogItem != null)
                    theHoveredItem = catalogItem;
                else
                    theHoveredItem = entryItem;

                if (theHoveredItem != m_CurrentFocusedItem)
                {
                    m_CurrentFocusedItem = null;
                    HandleHoverEffect();

                    m_CurrentFocusedItem = theHoveredItem;
                    HandleHoverEffect();
                }
            }
            else
            {
                // Outside every enabled, visible item, the pointer reverts to the default cursor
                // and the hover state is cleared.
                Cursor = Cursors.Default;
                m_CurrentFocusedItem = null;

                HandleHoverEffect();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Hiding the control clears the hovered item and closes the worker. A worker that
            // still completes then finds no current item and shows nothing.
            if (!Visible)
            {
                m_CurrentFocusedItem = null;
                HandleHoverEffect();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Events dispatch methods

        /// <summary>
        /// These dispatch helpers raise the private events with this control as sender. The entry
        /// variants also pass the entry's Owner catalog in the event args.
        /// </summary>
        private void OnCatalogItemClicked(CatalogItem catalogItem)
        {
            if (m_CatalogItemClicked != null)
                m_CatalogItemClicked(this, new CatalogItemEventArgs(catalogItem));
        }

        private void OnEntryItemClicked(EntryItem entryItem)
        {
            if (m_EntryItemClicked != null)
                m_EntryItemClicked(this, new EntryItemEventArgs(entryItem.Owner, entryItem));
        }

        private void OnCatalogItemExpandStateChanged(CatalogItem catalogItem)
        {
            if (m_CatalogItemExpandStateChanged != null)
                m_CatalogItemExpandStateChanged(this, new CatalogItemEventArgs(catalogItem));
        }

        private void OnEntryItemSelectedStateChanged(EntryItem entryItem)
        {
            if (m_EntryItemSelectedStateChanged != null)
                m_EntryItemSelectedStateChanged(this, new EntryItemEventArgs(entryItem.Owner, entryItem));
        }

        #endregion

        #region UI action methods

        /// <summary>
        /// When called from another thread after the handle exists, this marshals to the UI thread
        /// with a blocking Invoke. It then invalidates the whole control and calls Update, which
        /// paints synchronously instead of waiting for a queued paint message. Before the handle
        /// exists, the call runs directly on the calling thread.
        /// </summary>
        private void RefreshUI()
        {
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshUI));
                return;
            }

            Invalidate();
            Update();
        }

        /// <summary>
        /// Returns the first enabled, visible catalog whose item, text or image rectangle contains
        /// the point, or null. It returns null until the presentation info holds catalog regions.
        /// The client point is shifted by the scroll offset before comparing: with ScrollPosition
        /// (0, 120), a click at (10, 30) is tested at (10, 150).
        /// </summary>
        private CatalogItem CatalogItemHitTest(Point mouseLocation)
        {
            if (m_PresentationInfo.CatalogItemRegions == null)
                return null;

            // mouseLocation is a value-type copy, so the offset does not change the caller's
            // point.
            mouseLocation.Offset(m_PresentationInfo.ScrollPosition);
            CatalogItem theCatalogItem = null;
            foreach (KeyValuePair<CatalogItem, BrowsingCatalogListBox.CatalogItemRegion> itemInfo in m_PresentationInfo.CatalogItemRegions)
            {
                CatalogItem catalogItem = itemInfo.Key;
                if (!catalogItem.Enabled || !catalogItem.Visible)
                    continue;

                BrowsingCatalogListBox.CatalogItemRegion region = itemInfo.Value;
                if (region.ItemRectangle.Contains(mouseLocation)
                    || region.TextRectangle.Contains(mouseLocation)
                    || region.ImageRectangle.Contains(mouseLocation))
                {
                    theCatalogItem = itemInfo.Key;
                    break;
                }
            }
            return theCatalogItem;
        }

        /// <summary>
        /// 检查指定点是否点中一个条目项，返回目标条目项。
        /// </summary>
        private EntryItem EntryItemHitTest(Point mouseLocation)
        {
            // Applies the same test as CatalogItemHitTest, but the loop has no break. Every region
            // is checked, so when regions overlap, the last enabled, visible match in enumeration
            // order is returned.
            if (m_PresentationInfo.EntryItemRegions == null)
                return null;

            mouseLocation.Offset(m_PresentationInfo.ScrollPosition);
            EntryItem theEntryItem = null;
            foreach (KeyValuePair<EntryItem, BrowsingCatalogListBox.EntryItemRegion> itemInfo in m_PresentationInfo.EntryItemRegions)
            {
                EntryItem entryItem = itemInfo.Key;
                if (!entryItem.Enabled || !entryItem.Visible)
                    continue;

                BrowsingCatalogListBox.EntryItemRegion region = itemInfo.Value;
                if (region.ItemRectangle.Contains(mouseLocation)
                    || region.TextRectangle.Contains(mouseLocation)
                    || region.ImageRectangle.Contains(mouseLocation))
                {
                    theEntryItem = itemInfo.Key;
                }
            }
            return theEntryItem;
        }

        /// <summary>
        /// A null hovered item hides the tooltip and stops the worker. Otherwise a fresh delay
        /// worker is started for the current item.
        /// </summary>
        private void HandleHoverEffect()
        {
            // 没有任何资料项有光标悬停。
            if (m_CurrentFocusedItem == null)
            {
                HideHoverTooltip();
                CloseHoverEffectWorker();
                return;
            }

            RunHoverEffectWorker();
        }

        /// <summary>
        /// Captures the hovered item at start and runs the delay on a thread-pool thread. On
        /// completion it checks that the same item is still hovered before showing its text.
        /// RunWorkerCompleted is raised on the starting thread when that thread has a
        /// synchronization context, as the UI thread does, so the tooltip is shown there.
        /// </summary>
        private void RunHoverEffectWorker()
        {
            if (m_CurrentFocusedItem == null)
                return;

            CloseHoverEffectWorker();
            object hoveredItem = m_CurrentFocusedItem;
            m_HoverEffectWorker = new BackgroundWorker();
            m_HoverEffectWorker.WorkerSupportsCancellation = true;
            m_HoverEffectWorker.DoWork += (object o, DoWorkEventArgs e) =>
                {
                    // The loop sleeps HoverEffectDelay / 10 = 60 times for 10 ms each, followed by
                    // one final 10 ms sleep after the loop.
                    for (int i = HoverEffectDelay / 10, j = 0; j < i; j++)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    System.Threading.Thread.Sleep(10);
                };
            m_HoverEffectWorker.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs e) =>
                {
                    lock (this)
                    {
                        // A worker that was replaced or closed may still complete. Comparing the
                        // captured item with m_CurrentFocusedItem makes it do nothing once the
                        // pointer has moved to another item or off all items.
                        if (hoveredItem == null || hoveredItem != m_CurrentFocusedItem)
                            return;

                        string itemText = null;
                        // 获取资料项的文本。
                        {
                            if (hoveredItem is CatalogItem)
                                itemText = (hoveredItem as CatalogItem).Text;
                            else if (hoveredItem is EntryItem)
                                itemText = (hoveredItem as EntryItem).Text;
                        }

                        // Items with null or empty text get no tooltip, but the worker is closed
                        // in either case.
                        if(!string.IsNullOrEmpty(itemText))
                            ShowHoverTooltip(itemText);

                        CloseHoverEffectWorker();
                    }
                };
            m_HoverEffectWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Requests cancellation, disposes the worker and clears the field under lock(this). A call
        /// made when no worker exists does nothing.
        /// </summary>
        private void CloseHoverEffectWorker()
        {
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
            // Converts the screen cursor position to client coordinates and moves the tooltip down
            // by the cursor's height, so it appears below the pointer rather than under it.
            Point cursorLocation = PointToClient(Cursor.Position);
            cursorLocation.Y = cursorLocation.Y + Cursor.Size.Height; // 修正ToolTip窗口，偏离光标的高度。
            m_ToolTip.Show(text, this, cursorLocation.X, cursorLocation.Y);
        }

        private void HideHoverTooltip()
        {
            m_ToolTip.Hide(this);
        }

        #endregion

        /// <summary>
        /// Sets the foreground colour inside a layout suspension. ResumeLayout(false) resumes
        /// layout without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ForeColor = Color.Black;
            this.ResumeLayout(false);
        }
    }
}
