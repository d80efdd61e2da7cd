using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// 缩略图视图的基类：保存缩略图项、选择和焦点，处理鼠标与键盘，并通过 PresentationManager
    /// 绘制。绘制器把布局写入 <see cref="PresentationInfo"/>，命中测试、滚动和键盘导航都读取它。
    /// 选择规则交给 <see cref="IThumbnailSelector"/>（Explorer 风格或 HomeCenter 风格）。
    /// </summary>
    public abstract class ThumbnailViewBase : Control, IPresentationSeparated
    {
        #region static

        /// <summary>
        /// Zoom bounds: 64 to 256 in steps of 16 gives 13 sizes.
        /// </summary>
        private static readonly Size s_MinimumThumbnailsize = new Size(64, 64);
        private static readonly Size s_MaximumThumbnailsize = new Size(256, 256);
        private static readonly Size s_ZoomUnit = new Size(16, 16);

        /// <summary>
        /// 缩略图的最小尺寸
        /// </summary>
        public static Size MinimumThumbnailsize { get { return s_MinimumThumbnailsize; } }

        /// <summary>
        /// 缩略图的最大尺寸
        /// </summary>
        public static Size MaximumThumbnailsize { get { return s_MaximumThumbnailsize; } }

        /// <summary>
        /// 每次缩放的步长
        /// </summary>
        public static Size ZoomUnit { get { return s_ZoomUnit; } }

        #endregion

        #region fields

        /// <summary>
        /// The mouse must move more than 4 px on either axis from the press before a drag or region
        /// selection starts. A move of exactly 4 px still counts as a click.
        /// </summary>
        private const int DragStartDistance = 4;

        private readonly ThumbnailItemList m_Items;
        private readonly ThumbnailItemList m_SelectedItems = new ThumbnailItemList();
        private readonly ThumbnailViewPresentationInfo m_PresentationInfo = new ThumbnailViewPresentationInfo();
        private readonly ThumbnailLoader m_ThumbnailLoader;
        private readonly Timer m_AutoScrollTimer = new Timer();
        private IThumbnailSelector m_Selector = new HomeCenterStyleThumbnailSelector();
        private ThumbnailSelectionStyle m_SelectionStyle = ThumbnailSelectionStyle.Default;

        private ThumbnailItem m_FocusedItem;
        private ThumbnailItem m_MouseHoveredItem;
        private ThumbnailItem m_SelectionStartItem;
        private ThumbnailItem m_MouseDownItem;
        private Point m_MouseDownLocation;
        private Point m_RegionStartPoint;
        private bool m_MouseDownInView;
        /// <summary>
        /// Set while item flags and SelectedItems are brought in step. The handlers on both sides
        /// return early while it is set, so neither change bounces back or is offered for veto
        /// twice.
        /// </summary>
        private bool m_SyncingSelection;
        /// <summary>
        /// These lists are replaced rather than cleared when a region selection starts or ends,
        /// because the properties below hand out the live list.
        /// </summary>
        private List<ThumbnailItem> m_PreviousDraggingSelectedItems = new List<ThumbnailItem>();
        private List<ThumbnailItem> m_ItemsSelectedBeforeRegionSelection = new List<ThumbnailItem>();

        private Size m_ThumbnailSize = new Size(128, 128);
        private Size m_ThumbnailItemDistance = new Size(10, 10);
        private int m_ThumbnailBorderWidth = 1;
        private Color m_ThumbnailBorderColor = Color.FromArgb(96, 96, 96);
        private Padding m_InnerDisplayMargin = new Padding(10);
        private ThumbnailSelectionRectangleStyle m_SelectionRectangleStyle = ThumbnailSelectionRectangleStyle.AroundThumbnailItem;
        private int m_ReflectionHeight = 20;
        private Image m_CheckMarkImage;
        private Size m_CheckMarkSize = new Size(-1, -1);
        private StringAlignment m_TextAlignment = StringAlignment.Center;
        private ThumbnailAlignment m_ThumbnailAlignment = ThumbnailAlignment.Center;

        private bool m_ShowThumbnailBorder = true;
        private bool m_ShowThumbnailReflection;
        private bool m_ShowThumbnailShadow;
        private bool m_ShowName = true;
        private bool m_ShowIndex;
        private bool m_ShowCheckMark;
        private bool m_ShowFocusedRectangle = true;
        private bool m_ShowHoverEffect = true;
        private bool m_ShowDisableMask = true;
        private bool m_ShowDraggingEffect;
        private bool m_EnableHoverPopup;

        private bool m_EnableMultiSelection = true;
        private bool m_EnableKeyboardSelection = true;
        private bool m_EnableDeselection = true;
        private bool m_EnableSelectingUnavailableItems;
        private bool m_EnableSelection = true;
        private bool m_EnableReorderByDragging;
        private int m_MaxSelectedNumber = int.MaxValue;
        private bool m_AtLeastOneSelectedItem;
        private bool m_CanDoSelectAll = true;
        private bool m_SelectionDuringRegionSelection = true;
        private bool m_DraggingEnabled = true;
        private bool m_AsyncThumbnailLoading = true;
        private bool m_DragBitmapVisible = true;
        /// <summary>
        /// int.MinValue means there is no drop target, since every real location lies within
        /// -Count..Count.
        /// </summary>
        private int m_DragDropLocation = int.MinValue;
        /// <summary>
        /// Nesting counter for SuspendUIRefresh.
        /// </summary>
        private int m_SuspendUIRefresh;

        #endregion

        #region ctor

        protected ThumbnailViewBase()
        {
            // AllPaintingInWmPaint together with OptimizedDoubleBuffer paints in one buffered pass
            // without a separate background erase. Selectable lets the control take focus and so
            // receive keys.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Black;
            ForeColor = Color.White;

            m_Items = new ThumbnailItemList(this);
            m_ThumbnailLoader = new ThumbnailLoader(this);

            m_Items.ItemsAdded += Items_ItemsAdded;
            m_Items.ItemsRemoved += Items_ItemsRemoved;
            m_Items.ItemsMoved += Items_ItemsMoved;
            // Adding to and removing from SelectedItems go through one handler, so listeners can
            // veto either.
            m_SelectedItems.ItemsAdding += SelectedItems_Changing;
            m_SelectedItems.ItemsRemoving += SelectedItems_Changing;
            m_SelectedItems.ItemsAdded += SelectedItems_ItemsAdded;
            m_SelectedItems.ItemsRemoved += SelectedItems_ItemsRemoved;

            // 50 ms allows up to 20 auto-scroll steps a second during a region selection.
            m_AutoScrollTimer.Interval = 50;
            m_AutoScrollTimer.Tick += AutoScrollTimer_Tick;
        }

        #endregion

        #region events

        public event EventHandler<ItemSelectionChangingEventArgs> ItemSelectionChanging;

        public event EventHandler<ItemSelectionChangedEventArgs> ItemSelectionChanged;

        public event EventHandler<ItemDoubleClickedEventArgs> ItemDoubleClicked;

        public event EventHandler<ItemFocusChangedEventArgs> ItemFocusChanged;

        public event EventHandler<ContextMenuRequestEventArgs> ContextMenuRequest;

        /// <summary>
        /// Occurs after items were added to or removed from <see cref="Items"/>.
        /// </summary>
        public event EventHandler ItemListChanged;

        /// <summary>
        /// Occurs after items were moved inside <see cref="Items"/>.
        /// </summary>
        public event EventHandler<ItemsEventArgs> ItemsMoved;

        /// <summary>
        /// Occurs when the thumbnail loader has loaded every item.
        /// </summary>
        public event EventHandler LoadingCompleted;

        /// <summary>
        /// Occurs when a selection was refused because it would pass <see cref="MaxSelectedNumber"/>.
        /// </summary>
        public event EventHandler OverMaxSelectedNumber;

        #endregion

        #region items and state

        [Browsable(false)]
        public ThumbnailItemList Items { get { return m_Items; } }

        [Browsable(false)]
        public ThumbnailItemList SelectedItems { get { return m_SelectedItems; } }

        [Browsable(false)]
        public ThumbnailItem FocusedItem
        {
            get { return m_FocusedItem; }
            set
            {
                if (m_FocusedItem == value)
                {
                    return;
                }
                // Only the item's flag is set here. m_FocusedItem, the old item's flag and the
                // event follow when the item reports the change through OnItemFocusedChanged.
                if (value != null)
                {
                    value.Focused = true;
                }
                else
                {
                    // old is never null here, because equal values return above.
                    ThumbnailItem old = m_FocusedItem;
                    // Cleared before the old item's flag, so OnItemFocusedChanged for that item
                    // finds no match and leaves the field alone.
                    m_FocusedItem = null;
                    old.Focused = false;
                    OnItemFocusChanged(null);
                }
            }
        }

        [Browsable(false)]
        public ThumbnailItem MouseHoveredItem
        {
            get { return m_MouseHoveredItem; }
            set
            {
                if (m_MouseHoveredItem == value)
                {
                    return;
                }
                // Stored before the popup and repaint, so both of them read the new item.
                m_MouseHoveredItem = value;
                if (EnableHoverPopup)
                {
                    if (value != null)
                    {
                        ShowHoverPopup();
                    }
                    else
                    {
                        HideHoverPopup();
                    }
                }
                if (ShowHoverEffect)
                {
                    RefreshUi(false);
                }
            }
        }

        /// <summary>
        /// The anchor of a Shift selection.
        /// </summary>
        [Browsable(false)]
        public ThumbnailItem SelectionStartItem
        {
            get { return m_SelectionStartItem; }
            set { m_SelectionStartItem = value; }
        }

        [Browsable(false)]
        public int AvailableItemCount
        {
            get
            {
                // Counted on every read by walking all items.
                int count = 0;
                foreach (ThumbnailItem item in m_Items)
                {
                    if (item.Available)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        [Browsable(false)]
        public ThumbnailViewPresentationInfo PresentationInfo { get { return m_PresentationInfo; } }

        [Browsable(false)]
        public ThumbnailLoader ThumbnailLoader { get { return m_ThumbnailLoader; } }

        [Browsable(false)]
        public Point ScrollPosition { get { return m_PresentationInfo.ScrollPosition; } }

        [Browsable(false)]
        public bool ControlEnabled { get { return Enabled; } }

        [Browsable(false)]
        public bool DragBitmapVisible
        {
            get { return m_DragBitmapVisible; }
            set { m_DragBitmapVisible = value; }
        }

        /// <summary>
        /// Index of the item a drop goes next to: zero or less before it, above zero after it;
        /// int.MinValue when there is no drop target.
        /// </summary>
        [Browsable(false)]
        public int DragDropLocation
        {
            get { return m_DragDropLocation; }
            set { m_DragDropLocation = value; }
        }

        [Browsable(false)]
        public bool IsShiftKeyHolding { get { return (ModifierKeys & Keys.Shift) == Keys.Shift; } }

        [Browsable(false)]
        public bool IsCtrlKeyHolding { get { return (ModifierKeys & Keys.Control) == Keys.Control; } }

        /// <summary>
        /// Items the running region selection selected at its last step.
        /// </summary>
        [Browsable(false)]
        public IList<ThumbnailItem> PreviousDraggingSelectedItems { get { return m_PreviousDraggingSelectedItems; } }

        /// <summary>
        /// Items that were selected when the running region selection began.
        /// </summary>
        [Browsable(false)]
        public IList<ThumbnailItem> ItemsSelectedBeforeRegionSelection { get { return m_ItemsSelectedBeforeRegionSelection; } }

        /// <summary>
        /// While above zero, <see cref="RefreshUi"/> does nothing.
        /// </summary>
        [Browsable(false)]
        public int SuspendUIRefresh
        {
            get { return m_SuspendUIRefresh; }
            // Clamped at zero so that an unmatched decrement cannot make a later increment fail to
            // suspend.
            set { m_SuspendUIRefresh = Math.Max(0, value); }
        }

        /// <summary>
        /// The part of the control the thumbnails are laid out in.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle ThumbnailViewRectangle
        {
            get { return ClientRectangle; }
        }

        #endregion

        #region appearance

        [Category("Appearance")]
        public Size ThumbnailSize
        {
            get { return m_ThumbnailSize; }
            set
            {
                if (m_ThumbnailSize == value)
                {
                    return;
                }
                m_ThumbnailSize = value;
                // The loaded thumbnails were made at the old size. Marking them unloaded makes the
                // loader produce them again.
                foreach (ThumbnailItem item in m_Items)
                {
                    item.ThumbnailLoaded = false;
                }
                // Stopped and started again so the new pass covers every item. It restarts only
                // when background loading is on and there are items to load.
                m_ThumbnailLoader.Stop();
                if (m_AsyncThumbnailLoading && m_Items.Count > 0)
                {
                    m_ThumbnailLoader.Start();
                }
                RefreshUi(true);
            }
        }

        [Category("Appearance")]
        public Size ThumbnailItemDistance
        {
            get { return m_ThumbnailItemDistance; }
            set { m_ThumbnailItemDistance = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(1)]
        public int ThumbnailBorderWidth
        {
            get { return m_ThumbnailBorderWidth; }
            set { m_ThumbnailBorderWidth = value; RefreshUi(true); }
        }

        [Category("Appearance")]
        public Color ThumbnailBorderColor
        {
            get { return m_ThumbnailBorderColor; }
            set { m_ThumbnailBorderColor = value; RefreshUi(true); }
        }

        [Category("Appearance")]
        public Padding InnerDisplayMargin
        {
            get { return m_InnerDisplayMargin; }
            set { m_InnerDisplayMargin = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(ThumbnailSelectionRectangleStyle.AroundThumbnailItem)]
        public ThumbnailSelectionRectangleStyle SelectionRectangleStyle
        {
            get { return m_SelectionRectangleStyle; }
            set { m_SelectionRectangleStyle = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(20)]
        public int ReflectionHeight
        {
            get { return m_ReflectionHeight; }
            set { m_ReflectionHeight = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(null)]
        public Image CheckMarkImage
        {
            get { return m_CheckMarkImage; }
            set { m_CheckMarkImage = value; RefreshUi(true); }
        }

        /// <summary>
        /// Size of the check mark; (-1, -1) takes the size of <see cref="CheckMarkImage"/>.
        /// </summary>
        [Category("Appearance")]
        public Size CheckMarkSize
        {
            get { return m_CheckMarkSize; }
            set { m_CheckMarkSize = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(StringAlignment.Center)]
        public StringAlignment TextAlignment
        {
            get { return m_TextAlignment; }
            set { m_TextAlignment = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(ThumbnailAlignment.Center)]
        public ThumbnailAlignment ThumbnailAlignment
        {
            get { return m_ThumbnailAlignment; }
            set { m_ThumbnailAlignment = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool ShowThumbnailBorder
        {
            get { return m_ShowThumbnailBorder; }
            set { m_ShowThumbnailBorder = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(false)]
        public bool ShowThumbnailReflection
        {
            get { return m_ShowThumbnailReflection; }
            set { m_ShowThumbnailReflection = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(false)]
        public bool ShowThumbnailShadow
        {
            get { return m_ShowThumbnailShadow; }
            set { m_ShowThumbnailShadow = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool ShowName
        {
            get { return m_ShowName; }
            set { m_ShowName = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(false)]
        public bool ShowIndex
        {
            get { return m_ShowIndex; }
            set { m_ShowIndex = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(false)]
        public bool ShowCheckMark
        {
            get { return m_ShowCheckMark; }
            set { m_ShowCheckMark = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool ShowFocusedRectangle
        {
            get { return m_ShowFocusedRectangle; }
            set { m_ShowFocusedRectangle = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool ShowHoverEffect
        {
            get { return m_ShowHoverEffect; }
            set { m_ShowHoverEffect = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool ShowDisableMask
        {
            get { return m_ShowDisableMask; }
            set { m_ShowDisableMask = value; RefreshUi(true); }
        }

        [Category("Appearance"), DefaultValue(false)]
        public virtual bool ShowDraggingEffect
        {
            get { return m_ShowDraggingEffect; }
            set { m_ShowDraggingEffect = value; }
        }

        [Category("Behavior"), DefaultValue(false)]
        public virtual bool EnableHoverPopup
        {
            get { return m_EnableHoverPopup; }
            set
            {
                m_EnableHoverPopup = value;
                if (!value)
                {
                    HideHoverPopup();
                }
            }
        }

        #endregion

        #region behaviour

        /// <summary>
        /// Picks the selection rules: Explorer style, or HomeCenter style (also the default).
        /// </summary>
        [Category("Behavior"), DefaultValue(ThumbnailSelectionStyle.Default)]
        public ThumbnailSelectionStyle SelectionStyle
        {
            get { return m_SelectionStyle; }
            set
            {
                m_SelectionStyle = value;
                // Any value other than ExplorerStyle, Default included, picks the HomeCenter
                // selector. A new selector is created on every set.
                m_Selector = value == ThumbnailSelectionStyle.ExplorerStyle
                    ? (IThumbnailSelector)new ExplorerStyleThumbnailSelector()
                    : new HomeCenterStyleThumbnailSelector();
            }
        }

        [Category("Behavior"), DefaultValue(true)]
        public bool EnableMultiSelection
        {
            get { return m_EnableMultiSelection; }
            set { m_EnableMultiSelection = value; }
        }

        [Category("Behavior"), DefaultValue(true)]
        public bool EnableKeyboardSelection
        {
            get { return m_EnableKeyboardSelection; }
            set { m_EnableKeyboardSelection = value; }
        }

        [Category("Behavior"), DefaultValue(true)]
        public bool EnableDeselection
        {
            get { return m_EnableDeselection; }
            set { m_EnableDeselection = value; }
        }

        [Category("Behavior"), DefaultValue(false)]
        public bool EnableSelectingUnavailableItems
        {
            get { return m_EnableSelectingUnavailableItems; }
            set { m_EnableSelectingUnavailableItems = value; }
        }

        /// <summary>
        /// Whether the user may select items at all.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool EnableSelection
        {
            get { return m_EnableSelection; }
            set { m_EnableSelection = value; }
        }

        [Category("Behavior"), DefaultValue(false)]
        public bool EnableReorderByDragging
        {
            get { return m_EnableReorderByDragging; }
            set
            {
                m_EnableReorderByDragging = value;
                if (value)
                {
                    // Turning reordering off leaves AllowDrop as it is.
                    AllowDrop = true;
                }
            }
        }

        [Category("Behavior"), DefaultValue(int.MaxValue)]
        public int MaxSelectedNumber
        {
            get { return m_MaxSelectedNumber; }
            set { m_MaxSelectedNumber = value; }
        }

        /// <summary>
        /// Whether the last selected item may not be deselected by a click.
        /// </summary>
        [Category("Behavior"), DefaultValue(false)]
        public bool AtLeastOneSelectedItem
        {
            get { return m_AtLeastOneSelectedItem; }
            set { m_AtLeastOneSelectedItem = value; }
        }

        /// <summary>
        /// Whether Ctrl+A selects every item.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool CanDoSelectAll
        {
            get { return m_CanDoSelectAll; }
            set { m_CanDoSelectAll = value; }
        }

        /// <summary>
        /// Whether a region selection selects while the mouse moves (true) or when it is released.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool SelectionDuringRegionSelection
        {
            get { return m_SelectionDuringRegionSelection; }
            set { m_SelectionDuringRegionSelection = value; }
        }

        /// <summary>
        /// Whether selected items can be dragged out of the view.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool DraggingEnabled
        {
            get { return m_DraggingEnabled; }
            set { m_DraggingEnabled = value; }
        }

        /// <summary>
        /// Whether thumbnails are loaded in the background.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool AsyncThumbnailLoading
        {
            get { return m_AsyncThumbnailLoading; }
            set { m_AsyncThumbnailLoading = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Repaints the view, at once when <paramref name="immediately"/> is true.
        /// </summary>
        public void RefreshUi(bool immediately)
        {
            // While suspended or disposed, the request is dropped rather than queued. Callers must
            // ask again after a batch, as CloneProperties does.
            if (m_SuspendUIRefresh > 0 || IsDisposed)
            {
                return;
            }
            // This may be called from the loader thread. The call is posted to the UI thread, and
            // dropped when no handle exists yet to post to.
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action<bool>(RefreshUi), immediately);
                }
                return;
            }
            Invalidate();
            if (immediately)
            {
                // Update paints the invalid area now instead of waiting for the next WM_PAINT.
                Update();
            }
        }

        /// <summary>
        /// Returns the item under the given client point, or null.
        /// </summary>
        public ThumbnailItem ThumbnailItemHitTest(Point location)
        {
            // Item rectangles are kept in content coordinates, so the scroll offset is added. A
            // click at (10, 20) with scroll (0, 300) tests (10, 320). Before the first paint there
            // are no rectangles, and the result is null.
            Point point = new Point(location.X + m_PresentationInfo.ScrollPosition.X,
                                    location.Y + m_PresentationInfo.ScrollPosition.Y);
            foreach (KeyValuePair<ThumbnailItem, ThumbnailItemPresentationInfo> pair in m_PresentationInfo.ThumbnailItemPresentationInfos)
            {
                if (pair.Value.ThumbnailItemRectangle.Contains(point))
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts (true) or pauses (false) the background loading of thumbnails.
        /// </summary>
        public void RunAsyncThumbnailLoading(bool run)
        {
            if (run)
            {
                m_ThumbnailLoader.Start();
            }
            else
            {
                m_ThumbnailLoader.Pause();
            }
        }

        /// <summary>
        /// Tells listeners that a selection was refused because of <see cref="MaxSelectedNumber"/>.
        /// </summary>
        public void OverSelectMaxNumber()
        {
            EventHandler handler = OverMaxSelectedNumber;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Repaints an item whose thumbnail changed.
        /// </summary>
        public void RefreshThumbnail(ThumbnailItem item)
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action<ThumbnailItem>(RefreshThumbnail), item);
                }
                return;
            }
            InvalidateThumbnailItem(item);
        }

        /// <summary>
        /// Scrolls the view to the given content position.
        /// </summary>
        public abstract void ScrollTo(Point scrollPosition);

        #endregion

        #region item notifications

        /// <summary>
        /// Called before an item's Selected changes; returns true to refuse the change.
        /// </summary>
        protected internal virtual bool OnItemSelectedChanging(ThumbnailItem item)
        {
            // During a sync the change started on SelectedItems, where SelectedItems_Changing
            // already offered the veto.
            if (m_SyncingSelection)
            {
                return false;
            }
            ItemSelectionChangingEventArgs e = new ItemSelectionChangingEventArgs(new[] { item });
            FireItemSelectionChanging(e);
            return e.Cancelled;
        }

        /// <summary>
        /// Called after an item's Selected changed; keeps <see cref="SelectedItems"/> in step.
        /// </summary>
        protected internal virtual void OnItemSelectedChanged(ThumbnailItem item)
        {
            if (m_SyncingSelection)
            {
                return;
            }
            // Set before other items are touched, so their Selected changes and the SelectedItems
            // edits do not call back into this method or SetSelected.
            m_SyncingSelection = true;
            List<ThumbnailItem> changed = new List<ThumbnailItem> { item };
            try
            {
                if (item.Selected)
                {
                    // Without multi-selection, selecting an item deselects the others.
                    foreach (ThumbnailItem other in new List<ThumbnailItem>(m_SelectedItems))
                    {
                        // The loop walks a copy because it removes from SelectedItems. With
                        // multi-selection on, it changes nothing.
                        if (!m_EnableMultiSelection && other != item)
                        {
                            other.Selected = false;
                            m_SelectedItems.Remove(other);
                            changed.Add(other);
                        }
                    }
                    // Guards against a second entry when the item is already listed.
                    if (!m_SelectedItems.Contains(item))
                    {
                        m_SelectedItems.Add(item);
                    }
                }
                else
                {
                    m_SelectedItems.Remove(item);
                }
            }
            finally
            {
                m_SyncingSelection = false;
            }
            // Raised after the guard is cleared, so handlers may change the selection again. The
            // event lists the item and every item deselected with it.
            FireItemSelectionChanged(new ItemSelectionChangedEventArgs(changed.ToArray()));
            changed.ForEach(InvalidateThumbnailItem);
        }

        protected internal virtual void OnItemFocusedChanged(ThumbnailItem item)
        {
            if (item.Focused)
            {
                // The field moves first. When the old item then reports Focused = false, the else
                // branch sees it no longer holds the focus and keeps the new item.
                ThumbnailItem old = m_FocusedItem;
                m_FocusedItem = item;
                if (old != null && old != item)
                {
                    old.Focused = false;
                }
                OnItemFocusChanged(item);
            }
            else if (m_FocusedItem == item)
            {
                m_FocusedItem = null;
            }
            InvalidateThumbnailItem(item);
        }

        protected internal virtual void OnItemCheckedChanged(ThumbnailItem item)
        {
            InvalidateThumbnailItem(item);
        }

        /// <summary>
        /// Called (from the loader thread too) after an item's thumbnail was loaded.
        /// </summary>
        protected internal virtual void OnItemThumbnailUpdated(ThumbnailItem item)
        {
            RefreshThumbnail(item);
        }

        internal void FireLoadingCompletedEvent()
        {
            // Raised by the loader, possibly off the UI thread. The call is posted over, and
            // dropped when there is no handle.
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(FireLoadingCompletedEvent));
                }
                return;
            }
            EventHandler handler = LoadingCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region virtuals for the subclasses

        /// <summary>
        /// Scrolls so that the focused item is visible.
        /// </summary>
        protected virtual void AdjustScrollPositionForFocusedItem()
        {
        }

        /// <summary>
        /// Scrolls one step while a region selection runs outside the view.
        /// </summary>
        protected virtual void DoAutoScroll()
        {
        }

        /// <summary>
        /// Brings the scroll bars in step with the layout written by the drawer.
        /// </summary>
        protected virtual void UpdateFromPresentationInfo()
        {
        }

        protected virtual void ShowHoverPopup()
        {
        }

        protected virtual void HideHoverPopup()
        {
        }

        /// <summary>
        /// Matrix location (column, row) the focus moves to on Page Up.
        /// </summary>
        protected virtual Point GetFocusedItemAfterPageUp()
        {
            return new Point(0, 0);
        }

        /// <summary>
        /// Matrix location (column, row) the focus moves to on Page Down.
        /// </summary>
        protected virtual Point GetFocusedItemAfterPageDown()
        {
            // The default is the last item of the last row. The matrix must hold at least one row,
            // which OnKeyDown checks before asking.
            ThumbnailItem[][] matrix = m_PresentationInfo.ThumbnailItemMatrix;
            int row = matrix.Length - 1;
            return new Point(matrix[row].Length - 1, row);
        }

        /// <summary>
        /// Repaints one item.
        /// </summary>
        protected virtual void InvalidateThumbnailItem(ThumbnailItem item)
        {
            ThumbnailItemPresentationInfo info;
            if (item != null && m_PresentationInfo.ThumbnailItemPresentationInfos.TryGetValue(item, out info))
            {
                Rectangle rectangle = info.ThumbnailItemRectangle;
                rectangle.Offset(-m_PresentationInfo.ScrollPosition.X, -m_PresentationInfo.ScrollPosition.Y);
                // Converts from content to client coordinates, then adds 4 px on each side so
                // drawing just outside the item rectangle is repainted too.
                rectangle.Inflate(4, 4);
                Invalidate(rectangle);
            }
            else
            {
                // A null item, or one that is not laid out, repaints everything.
                Invalidate();
            }
        }

        /// <summary>
        /// Copies the appearance and behaviour settings to another view.
        /// </summary>
        protected internal virtual void CloneProperties(ThumbnailViewBase thumbnailViewBase)
        {
            if (thumbnailViewBase == null)
            {
                return;
            }
            // Each setter below would repaint at once. Suspending turns them into one repaint at
            // the end, though ThumbnailSize still restarts loading when the size differs.
            thumbnailViewBase.SuspendUIRefresh++;
            thumbnailViewBase.BackColor = BackColor;
            thumbnailViewBase.ForeColor = ForeColor;
            thumbnailViewBase.Font = Font;
            thumbnailViewBase.ThumbnailSize = ThumbnailSize;
            thumbnailViewBase.ThumbnailItemDistance = ThumbnailItemDistance;
            thumbnailViewBase.ThumbnailBorderWidth = ThumbnailBorderWidth;
            thumbnailViewBase.ThumbnailBorderColor = ThumbnailBorderColor;
            thumbnailViewBase.InnerDisplayMargin = InnerDisplayMargin;
            thumbnailViewBase.SelectionRectangleStyle = SelectionRectangleStyle;
            thumbnailViewBase.ReflectionHeight = ReflectionHeight;
            thumbnailViewBase.CheckMarkImage = CheckMarkImage;
            thumbnailViewBase.CheckMarkSize = CheckMarkSize;
            thumbnailViewBase.TextAlignment = TextAlignment;
            thumbnailViewBase.ThumbnailAlignment = ThumbnailAlignment;
            thumbnailViewBase.ShowThumbnailBorder = ShowThumbnailBorder;
            thumbnailViewBase.ShowThumbnailReflection = ShowThumbnailReflection;
            thumbnailViewBase.ShowThumbnailShadow = ShowThumbnailShadow;
            thumbnailViewBase.ShowName = ShowName;
            thumbnailViewBase.ShowIndex = ShowIndex;
            thumbnailViewBase.ShowCheckMark = ShowCheckMark;
            thumbnailViewBase.ShowFocusedRectangle = ShowFocusedRectangle;
            thumbnailViewBase.ShowHoverEffect = ShowHoverEffect;
            thumbnailViewBase.ShowDisableMask = ShowDisableMask;
            thumbnailViewBase.ShowDraggingEffect = ShowDraggingEffect;
            thumbnailViewBase.EnableHoverPopup = EnableHoverPopup;
            thumbnailViewBase.SelectionStyle = SelectionStyle;
            thumbnailViewBase.EnableMultiSelection = EnableMultiSelection;
            thumbnailViewBase.EnableKeyboardSelection = EnableKeyboardSelection;
            thumbnailViewBase.EnableDeselection = EnableDeselection;
            thumbnailViewBase.EnableSelectingUnavailableItems = EnableSelectingUnavailableItems;
            thumbnailViewBase.EnableSelection = EnableSelection;
            thumbnailViewBase.EnableReorderByDragging = EnableReorderByDragging;
            thumbnailViewBase.MaxSelectedNumber = MaxSelectedNumber;
            thumbnailViewBase.AtLeastOneSelectedItem = AtLeastOneSelectedItem;
            thumbnailViewBase.CanDoSelectAll = CanDoSelectAll;
            thumbnailViewBase.SelectionDuringRegionSelection = SelectionDuringRegionSelection;
            thumbnailViewBase.DraggingEnabled = DraggingEnabled;
            thumbnailViewBase.AsyncThumbnailLoading = AsyncThumbnailLoading;
            thumbnailViewBase.SuspendUIRefresh--;
            thumbnailViewBase.RefreshUi(true);
        }

        #endregion

        #region helpers for the subclasses

        /// <summary>
        /// Location (column, row) of the item in the laid-out matrix; (-1, -1) when it is not there.
        /// </summary>
        public Point GetThumbnailItemLocation(ThumbnailItem item)
        {
            ThumbnailItem[][] matrix = m_PresentationInfo.ThumbnailItemMatrix;
            if (matrix != null && item != null)
            {
                for (int row = 0; row < matrix.Length; row++)
                {
                    // Linear search, so each lookup costs rows times columns.
                    int column = Array.IndexOf(matrix[row], item);
                    if (column >= 0)
                    {
                        return new Point(column, row);
                    }
                }
            }
            return new Point(-1, -1);
        }

        /// <summary>
        /// Pixels to scroll per step for a mouse this far (signed) outside the view.
        /// </summary>
        protected int GetAutoScrollSpeed(int distance)
        {
            if (distance == 0)
            {
                return 0;
            }
            // Half the distance plus 5, capped at 80. For example, 30 px out gives 20, 1 px gives
            // 5, and 150 px or more gives 80. The sign keeps the direction.
            int speed = Math.Min(Math.Abs(distance) / 2 + 5, 80);
            return Math.Sign(distance) * speed;
        }

        /// <summary>
        /// Runs the mouse-move handling for the current cursor position.
        /// </summary>
        protected void PerformMouseMoveEvent()
        {
            // Replays a mouse move at the cursor with the current buttons. After scrolling under a
            // still mouse, the region rectangle and hover then follow the content.
            Point point = PointToClient(Cursor.Position);
            OnMouseMove(new MouseEventArgs(MouseButtons, 0, point.X, point.Y, 0));
        }

        #endregion

        #region overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
            args.PresenatationInfo = m_PresentationInfo;
            // The drawer lays the items out into m_PresentationInfo while painting, so
            // UpdateFromPresentationInfo must come after it. Hit testing always uses the layout of
            // the last paint.
            PresentationManager.Instance.Draw(this, args);
            UpdateFromPresentationInfo();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The loader reports through RefreshThumbnail, which needs a handle to post to.
            // Loading therefore begins once the handle exists.
            if (m_AsyncThumbnailLoading && m_Items.Count > 0)
            {
                m_ThumbnailLoader.Start();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            RefreshUi(false);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            RefreshUi(false);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            RefreshUi(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken on any press, so keyboard navigation works after a click.
            Focus();
            if (!ControlEnabled)
            {
                return;
            }
            ThumbnailItem item = ThumbnailItemHitTest(e.Location);
            m_MouseDownItem = item;
            m_MouseDownLocation = e.Location;
            m_MouseDownInView = true;
            if (m_EnableSelection)
            {
                // The selector sees the press before the focus moves to the item.
                m_Selector.OnMouseDownHit(this, e.Button, item);
            }
            if (item != null)
            {
                FocusedItem = item;
            }
            else if (e.Button == MouseButtons.Left && m_EnableSelection && m_EnableMultiSelection)
            {
                // Stored in content coordinates, so the start point stays with its content while
                // the view scrolls.
                m_RegionStartPoint = new Point(e.X + ScrollPosition.X, e.Y + ScrollPosition.Y);
                // Snapshot of the selection the region starts from. It is replaced, not cleared,
                // so lists handed out earlier keep their contents.
                m_ItemsSelectedBeforeRegionSelection = new List<ThumbnailItem>(m_SelectedItems);
                m_PreviousDraggingSelectedItems = new List<ThumbnailItem>();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!ControlEnabled)
            {
                return;
            }
            if (!m_PresentationInfo.IsRegionSelecting)
            {
                // Hover is frozen while a region selection runs.
                MouseHoveredItem = ThumbnailViewRectangle.Contains(e.Location) ? ThumbnailItemHitTest(e.Location) : null;
            }
            // Only a left-button move after a press in this view goes further.
            if (!m_MouseDownInView || e.Button != MouseButtons.Left)
            {
                return;
            }

            bool moved = Math.Abs(e.X - m_MouseDownLocation.X) > DragStartDistance ||
                         Math.Abs(e.Y - m_MouseDownLocation.Y) > DragStartDistance;
            if (m_MouseDownItem != null)
            {
                if (moved && m_DraggingEnabled && m_MouseDownItem.Selected)
                {
                    // Cleared before DoDragDrop, which blocks until the drop, so the drag starts
                    // only once per press.
                    m_MouseDownInView = false;
                    StartDragging();
                }
                // A press on an item never starts a region selection, even when no drag starts.
                return;
            }
            // Once a region selection runs, it keeps updating even if the mouse comes back within
            // the start distance.
            if (!m_EnableSelection || !m_EnableMultiSelection || (!moved && !m_PresentationInfo.IsRegionSelecting))
            {
                return;
            }

            m_PresentationInfo.IsRegionSelecting = true;
            Point current = new Point(e.X + ScrollPosition.X, e.Y + ScrollPosition.Y);
            // Normalised from two corners. For example, start (100, 50) and mouse (40, 80) give
            // left 40, top 50, right 100 and bottom 80.
            m_PresentationInfo.SelectionRectangle = Rectangle.FromLTRB(
                Math.Min(m_RegionStartPoint.X, current.X), Math.Min(m_RegionStartPoint.Y, current.Y),
                Math.Max(m_RegionStartPoint.X, current.X), Math.Max(m_RegionStartPoint.Y, current.Y));
            if (m_SelectionDuringRegionSelection)
            {
                SelectItemsInRegion();
            }
            // Auto-scroll runs only while the mouse is outside the client area. The tick stops it
            // when the selection ends.
            m_AutoScrollTimer.Enabled = !ClientRectangle.Contains(e.Location);
            RefreshUi(false);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Stopped on every release, before the enabled check.
            m_AutoScrollTimer.Enabled = false;
            // Read before the reset, so only a press that began in this view counts as a click for
            // the selector.
            bool wasDown = m_MouseDownInView;
            m_MouseDownInView = false;
            if (!ControlEnabled)
            {
                return;
            }
            if (m_PresentationInfo.IsRegionSelecting)
            {
                // When SelectionDuringRegionSelection is off, the region is applied once, here.
                if (!m_SelectionDuringRegionSelection)
                {
                    SelectItemsInRegion();
                }
                m_PresentationInfo.IsRegionSelecting = false;
                m_PresentationInfo.SelectionRectangle = Rectangle.Empty;
                m_PreviousDraggingSelectedItems = new List<ThumbnailItem>();
                RefreshUi(false);
                // Ending a region selection does not also count as a click.
                return;
            }
            ThumbnailItem item = ThumbnailItemHitTest(e.Location);
            if (wasDown && m_EnableSelection)
            {
                m_Selector.OnMouseUpHit(this, e.Button, item);
            }
            if (e.Button == MouseButtons.Right)
            {
                // Comes after the selector handled the click, so the menu's handler sees the
                // updated selection.
                RequestContextMenu(e.Location);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ThumbnailItem item = ThumbnailItemHitTest(e.Location);
            if (item == null || !ControlEnabled)
            {
                return;
            }
            EventHandler<ItemDoubleClickedEventArgs> handler = ItemDoubleClicked;
            if (handler != null)
            {
                handler(this, new ItemDoubleClickedEventArgs(item));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseHoveredItem = null;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                // Without this, these keys would move focus to another control instead of reaching
                // OnKeyDown.
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Space:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!ControlEnabled || e.Handled)
            {
                return;
            }
            // Ctrl+A counts as handled even when SelectAll refuses, so the key goes no further.
            if (e.KeyCode == Keys.A && e.Control)
            {
                SelectAll();
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Space)
            {
                if (m_FocusedItem != null && m_EnableSelection && m_EnableKeyboardSelection)
                {
                    // The selector decides what Space does to the focused item. Space counts as
                    // handled even when selection is off.
                    m_Selector.SelectItems(this, new List<ThumbnailItem> { m_FocusedItem });
                }
                e.Handled = true;
                return;
            }
            ThumbnailItem[][] matrix = m_PresentationInfo.ThumbnailItemMatrix;
            if (matrix == null || matrix.Length == 0)
            {
                return;
            }
            ThumbnailItem target = GetItemAfterKey(e.KeyCode, matrix);
            if (target == null)
            {
                return;
            }
            e.Handled = true;
            ThumbnailItem previous = m_FocusedItem;
            // The focus moves even when keyboard selection is off.
            FocusedItem = target;
            if (m_EnableSelection && m_EnableKeyboardSelection)
            {
                // Shift extends from the anchor, or from the previous focus when there is no
                // anchor yet.
                if (e.Shift && m_EnableMultiSelection && previous != null)
                {
                    SelectRange(m_SelectionStartItem ?? previous, target);
                }
                else if (!e.Control)
                {
                    // A plain key selects only the target and makes it the anchor. With Ctrl, the
                    // focus moves and the selection is left alone.
                    m_SelectedItems.Assign(new List<ThumbnailItem> { target });
                    m_SelectionStartItem = target;
                }
            }
            // Scrolls after the focus moves, so the view reaches the new item.
            AdjustScrollPositionForFocusedItem();
            RefreshUi(false);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            // Only item arrays as put up by StartDragging are accepted. Other data keep the
            // default effect.
            if (!m_EnableReorderByDragging || !drgevent.Data.GetDataPresent(typeof(ThumbnailItem[])))
            {
                return;
            }
            drgevent.Effect = DragDropEffects.Move;
            m_PresentationInfo.IsDraggingOver = true;
            Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
            ThumbnailItem item = ThumbnailItemHitTest(point);
            int location = int.MinValue;
            if (item != null)
            {
                // The item came from the hit test, so it always has layout info.
                ThumbnailItemPresentationInfo info = m_PresentationInfo.ThumbnailItemPresentationInfos[item];
                int index = m_Items.IndexOf(item);
                // Middle of the item in client coordinates. The left half gives -index (drop
                // before) and the right half +index (drop after); for index 0 both give 0, which
                // counts as before.
                int middle = info.ThumbnailItemRectangle.Left + info.ThumbnailItemRectangle.Width / 2 - ScrollPosition.X;
                location = point.X < middle ? -index : index;
            }
            // Repaints only when the marker moves.
            if (location != m_DragDropLocation)
            {
                m_DragDropLocation = location;
                RefreshUi(false);
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            EndDragOver();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            ThumbnailItem[] dragged = drgevent.Data.GetData(typeof(ThumbnailItem[])) as ThumbnailItem[];
            // Example: location 3 (after item 3) inserts at 4, -3 (before item 3) inserts at 3,
            // and 0 inserts at the front.
            if (m_EnableReorderByDragging && dragged != null && m_DragDropLocation != int.MinValue)
            {
                // A drop after an item goes to the next index.
                int index = m_DragDropLocation > 0 ? m_DragDropLocation + 1 : -m_DragDropLocation;
                List<ThumbnailItem> own = new List<ThumbnailItem>();
                foreach (ThumbnailItem item in dragged)
                {
                    // Only items already in this view's list are moved; items dragged from another
                    // view are ignored here.
                    if (m_Items.Contains(item))
                    {
                        own.Add(item);
                    }
                }
                // A drop after the last item gives Count, and Min keeps every index within the
                // list end.
                m_Items.Move(Math.Min(index, m_Items.Count), own);
            }
            // The marker is cleared whether or not anything moved.
            EndDragOver();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_AutoScrollTimer.Dispose();
                m_ThumbnailLoader.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region private methods

        private void OnItemFocusChanged(ThumbnailItem item)
        {
            EventHandler<ItemFocusChangedEventArgs> handler = ItemFocusChanged;
            if (handler != null)
            {
                handler(this, new ItemFocusChangedEventArgs(item));
            }
        }

        private void FireItemSelectionChanging(ItemSelectionChangingEventArgs e)
        {
            EventHandler<ItemSelectionChangingEventArgs> handler = ItemSelectionChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void FireItemSelectionChanged(ItemSelectionChangedEventArgs e)
        {
            EventHandler<ItemSelectionChangedEventArgs> handler = ItemSelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void FireItemListChanged()
        {
            EventHandler handler = ItemListChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void Items_ItemsAdded(object sender, ItemsEventArgs e)
        {
            FireItemListChanged();
            RefreshUi(false);
        }

        private void Items_ItemsRemoved(object sender, ItemsEventArgs e)
        {
            // Every reference to a removed item is cleared, so later clicks, keys and repaints do
            // not act on it.
            List<ThumbnailItem> removedSelected = new List<ThumbnailItem>();
            foreach (ThumbnailItem item in e.Items)
            {
                if (item == null)
                {
                    continue;
                }
                if (m_SelectedItems.Contains(item))
                {
                    removedSelected.Add(item);
                }
                if (item == m_FocusedItem)
                {
                    // The field is cleared directly, so no focus event is raised.
                    m_FocusedItem = null;
                }
                if (item == m_MouseHoveredItem)
                {
                    // Goes through the property so the hover popup is hidden and the view
                    // repainted.
                    MouseHoveredItem = null;
                }
                if (item == m_SelectionStartItem)
                {
                    m_SelectionStartItem = null;
                }
                if (item == m_MouseDownItem)
                {
                    m_MouseDownItem = null;
                }
            }
            if (removedSelected.Count > 0)
            {
                // The items are taken out of SelectedItems too, so the selection holds no removed
                // item.
                m_SelectedItems.RemoveRange(removedSelected);
            }
            FireItemListChanged();
            RefreshUi(false);
        }

        private void Items_ItemsMoved(object sender, ItemsEventArgs e)
        {
            EventHandler<ItemsEventArgs> handler = ItemsMoved;
            if (handler != null)
            {
                handler(this, e);
            }
            RefreshUi(false);
        }

        private void SelectedItems_Changing(object sender, ItemListChangingEventArgs e)
        {
            // Item-driven changes were already offered for veto through OnItemSelectedChanging.
            if (m_SyncingSelection)
            {
                return;
            }
            ItemSelectionChangingEventArgs args = new ItemSelectionChangingEventArgs(e.Items);
            FireItemSelectionChanging(args);
            if (args.Cancelled)
            {
                // A veto is only ever set, never cleared, so a refusal from another handler stays.
                e.Cancelled = true;
            }
        }

        private void SelectedItems_ItemsAdded(object sender, ItemsEventArgs e)
        {
            SetSelected(e, true);
        }

        private void SelectedItems_ItemsRemoved(object sender, ItemsEventArgs e)
        {
            SetSelected(e, false);
        }

        /// <summary>
        /// Brings the items' Selected flags in step with a change made on <see cref="SelectedItems"/>.
        /// </summary>
        private void SetSelected(ItemsEventArgs e, bool selected)
        {
            if (m_SyncingSelection)
            {
                return;
            }
            // The guard is set before the flags change, so OnItemSelectedChanged does not edit
            // SelectedItems again.
            m_SyncingSelection = true;
            try
            {
                foreach (ThumbnailItem item in e.Items)
                {
                    if (item != null)
                    {
                        item.Selected = selected;
                    }
                }
            }
            finally
            {
                m_SyncingSelection = false;
            }
            // One event covers the whole batch, raised after the guard is cleared.
            FireItemSelectionChanged(new ItemSelectionChangedEventArgs(e.Items));
            RefreshUi(false);
        }

        private void SelectItemsInRegion()
        {
            Rectangle region = m_PresentationInfo.SelectionRectangle;
            List<ThumbnailItem> items = new List<ThumbnailItem>();
            foreach (ThumbnailItem item in m_Items)
            {
                ThumbnailItemPresentationInfo info;
                // Items without layout info are skipped. The region is in content coordinates,
                // like the item rectangles.
                if (m_PresentationInfo.ThumbnailItemPresentationInfos.TryGetValue(item, out info) &&
                    info.ThumbnailItemRectangle.IntersectsWith(region))
                {
                    items.Add(item);
                }
            }
            // The selector can still read the previous step's list here, before it is replaced
            // below with what is selected now.
            m_Selector.OnRegionSelection(this, items);
            List<ThumbnailItem> selectedNow = new List<ThumbnailItem>();
            foreach (ThumbnailItem item in items)
            {
                if (item.Selected)
                {
                    selectedNow.Add(item);
                }
            }
            m_PreviousDraggingSelectedItems = selectedNow;
        }

        private void SelectAll()
        {
            if (!m_CanDoSelectAll || !m_EnableSelection || !m_EnableMultiSelection)
            {
                return;
            }
            List<ThumbnailItem> items = new List<ThumbnailItem>();
            foreach (ThumbnailItem item in m_Items)
            {
                if (m_EnableSelectingUnavailableItems || item.Available)
                {
                    items.Add(item);
                }
            }
            // All or nothing: over the limit nothing is selected, and listeners are told.
            if (items.Count > m_MaxSelectedNumber)
            {
                OverSelectMaxNumber();
                return;
            }
            m_SelectedItems.Assign(items);
        }

        private void SelectRange(ThumbnailItem from, ThumbnailItem to)
        {
            // Goes by list order, not by position in the matrix, with both ends included. From
            // index 7 to 3 takes indexes 3 to 7, five items before unavailable ones are dropped.
            int start = m_Items.IndexOf(from);
            int end = m_Items.IndexOf(to);
            if (start < 0 || end < 0)
            {
                return;
            }
            List<ThumbnailItem> items = new List<ThumbnailItem>();
            for (int i = Math.Min(start, end); i <= Math.Max(start, end); i++)
            {
                ThumbnailItem item = m_Items[i];
                if (m_EnableSelectingUnavailableItems || item.Available)
                {
                    items.Add(item);
                }
            }
            if (items.Count > m_MaxSelectedNumber)
            {
                OverSelectMaxNumber();
                return;
            }
            // The anchor stays at from, so repeated Shift moves extend from the same item.
            m_SelectionStartItem = from;
            m_SelectedItems.Assign(items);
        }

        private ThumbnailItem GetItemAfterKey(Keys key, ThumbnailItem[][] matrix)
        {
            Point location = GetThumbnailItemLocation(m_FocusedItem);
            // With no laid-out focused item, any key that reaches here picks the first item of the
            // first row.
            if (location.Y < 0)
            {
                return matrix[0].Length > 0 ? matrix[0][0] : null;
            }
            int index = m_Items.IndexOf(m_FocusedItem);
            switch (key)
            {
                case Keys.Left:
                    // Left and Right step through the list, so they wrap between rows.
                    return index > 0 ? m_Items[index - 1] : null;
                case Keys.Right:
                    return index >= 0 && index < m_Items.Count - 1 ? m_Items[index + 1] : null;
                case Keys.Up:
                    location.Y--;
                    break;
                case Keys.Down:
                    location.Y++;
                    break;
                case Keys.Home:
                    return m_Items.Count > 0 ? m_Items[0] : null;
                case Keys.End:
                    return m_Items.Count > 0 ? m_Items[m_Items.Count - 1] : null;
                case Keys.PageUp:
                    location = GetFocusedItemAfterPageUp();
                    break;
                case Keys.PageDown:
                    location = GetFocusedItemAfterPageDown();
                    break;
                default:
                    return null;
            }
            // Up from the first row or Down from the last gives nothing, and the focus stays where
            // it is.
            if (location.Y < 0 || location.Y >= matrix.Length)
            {
                return null;
            }
            ThumbnailItem[] row = matrix[location.Y];
            // The column is clamped to the row's length. For example, column 4 into a row of 3
            // items lands on column 2.
            return row.Length == 0 ? null : row[Math.Min(Math.Max(location.X, 0), row.Length - 1)];
        }

        private void StartDragging()
        {
            // The selection is copied, so the drag data does not change when the list does.
            ThumbnailItem[] items = new ThumbnailItem[m_SelectedItems.Count];
            m_SelectedItems.CopyTo(items, 0);
            DataObject data = new DataObject();
            // Keyed by the type ThumbnailItem[], which is exactly the key OnDragOver and
            // OnDragDrop look for.
            data.SetData(typeof(ThumbnailItem[]), items);
            DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
        }

        private void EndDragOver()
        {
            m_PresentationInfo.IsDraggingOver = false;
            m_DragDropLocation = int.MinValue;
            RefreshUi(false);
        }

        private void RequestContextMenu(Point location)
        {
            EventHandler<ContextMenuRequestEventArgs> handler = ContextMenuRequest;
            if (handler == null)
            {
                return;
            }
            ContextMenuRequestEventArgs e = new ContextMenuRequestEventArgs();
            // The handler puts the menu into the args. If none is set, no menu is shown.
            handler(this, e);
            if (e.ContextMenu != null)
            {
                e.ContextMenu.Show(this, location);
            }
        }

        private void AutoScrollTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once the region selection is over, for example after the
            // button was released outside the view.
            if (!m_PresentationInfo.IsRegionSelecting)
            {
                m_AutoScrollTimer.Enabled = false;
                return;
            }
            DoAutoScroll();
        }

        #endregion
    }
}
