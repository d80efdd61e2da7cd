/*
 * Implements a drop-down menu as a borderless child of the owner's top-level form, shaped by a
 * region that has an arrow on one corner. Items are sized from the widest measured text and the
 * owner button's size, and the list scrolls once it holds more than MaxShownItems. Painting goes
 * to the shared PresentationManager with the m_PresentationInfo object; HitTest and the scroll
 * helpers then read item rectangles back from that object's ItemsRegions. Mouse movement,
 * mouse-up, wheel and dialog keys move the current item and the scroll value. Each item's Click is
 * relayed as SelectedItemChanged, with this menu as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CommonControls.Scroll;
using CommonControls.Properties;
using System.ComponentModel;

namespace CommonControls.Menu
{
    /// <summary>
    /// Popup window to show menu items
    /// </summary>
    [ToolboxItem(false)]
    public class PopupMenu : UserControl, IPresentationSeparated
    {
        /// <summary>
        /// Padding on each side of the item area, counted twice in both the width and the height
        /// sums in ReSetMenuSize.
        /// </summary>
        const int DropdownBorderWidth = 3;
        /// <summary>
        /// Gap of one pixel between neighbouring items, so the row pitch is 19 + 1 = 20, which
        /// matches the scroll bar's SmallChange.
        /// </summary>
        const int DropdownSepreator = 1;

        /// <summary>
        /// Height of the arrow tip cut into the region, and added once to the menu height.
        /// </summary>
        protected const int ArrowHeight = 7;
        protected const int ArrowLeftToOwnerEdge = 31;
        protected const int ArrowRightToOwnerEdge = 1;

        private readonly PopupMenuItemCollection m_Items = new PopupMenuItemCollection();
        private readonly PopupMenuPresentationInfo m_PresentationInfo = new PopupMenuPresentationInfo();

        /// <summary>
        /// Highlighted item; keys, mouse movement and Enter/Space all act on it.
        /// </summary>
        private PopupMenuItem m_CurrentItem;
        private ContentAlignment m_TextAlign = ContentAlignment.MiddleCenter;
        private ArrowLocation m_ArrowLocation;

        private int m_ItemWidth;
        private int m_ItemHeight;
        private Control m_OwnerButton;

        private bool m_KeepParentWidth = true;
        /// <summary>
        /// Rows shown before the scroll bar appears; 0 turns scrolling off (see ReSetMenuSize).
        /// </summary>
        private int m_MaxShownItems = 8;
        private Bitmap m_CheckItemBitmap;
        private bool m_ShowCheckedIcon = false;

        private bool m_RememberSelectItem = false;
        /// <summary>
        /// Set together with the scroll bar's visibility in ReSetMenuSize; MoveCurrentItem and
        /// OnVisibleChanged only scroll when it is true.
        /// </summary>
        private bool m_ShowScroll = false;
        private bool m_LeaveCurrentItem = false;
        /// <summary>
        /// True while the last mouse move was over an enabled item; keyboard navigation clears it.
        /// </summary>
        private bool m_NeedMouseHit = false;

        private CommonControls.Scroll.VScrollBar m_VScrollBar = new CommonControls.Scroll.VScrollBar();
        /// <summary>
        /// Last mouse position; (0,0) acts as "not yet seen", so the first move compares against
        /// itself.
        /// </summary>
        private Point m_BackupMousePoint = new Point(0, 0);

        private bool m_ShowSeperateLine = true;

        /// <summary>
        /// Single delegate store behind both the public SelectedItemChanged event and this private
        /// synchronized event.
        /// </summary>
        EventHandler<PopupMenuItemEventArgs> cb;
        event EventHandler<PopupMenuItemEventArgs> m_SelectedItemChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.cb += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.cb -= value; }
        }

        /// <summary>
        /// Builds an empty menu; items can be added later through Items.
        /// </summary>
        public PopupMenu(Control parent)
            : this(parent, null)
        {
        }
        /// <summary>
        /// Initial 
        /// </summary>
        public PopupMenu(Control parent, IEnumerable<string> menuList)
        {
            // Styles must come first, because InitializeProperties sets a transparent BackColor,
            // and WinForms only accepts that once SupportsTransparentBackColor is on.
            InitializeControlStyles();
            InitializeProperties(menuList);
            InitializeScrollBar();
            SubscribEvents();

            // Hosting on the top-level control lets the popup extend past the owner button's
            // bounds; the button itself is kept only for sizing.
            this.Parent = parent.TopLevelControl;
            m_OwnerButton = parent;
            // Runs after Parent is set, so CreateGraphics and the inherited Font used in
            // GetItemsWidth refer to the form.
            ReSetMenuSize();
        }

        #region Private method
        private void InitializeProperties(IEnumerable<string> menuList)
        {
            BackColor = Color.Transparent;
            // Stays hidden until Show is called.
            this.Visible = false;
            m_ArrowLocation = ArrowLocation.BottomRight;

            m_Items.Owner = this;
            m_CheckItemBitmap = Resources.MenuItemChecked;
            if (menuList != null)
            {
                PopupMenuItem newItem;
                foreach (string text in menuList)
                {
                    newItem = new PopupMenuItem(text);
                    newItem.Owner = this;
                    // Each item's Click is relayed through FireItemSelectedEvent; OnItemAdded and
                    // OnItemsAdded do the same for items added later.
                    newItem.Click += this.FireItemSelectedEvent;
                    m_Items.Add(newItem);
                }
            }
        }

        private void InitializeControlStyles()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);//Control support transparent
            SetStyle(ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.DoubleBuffer
                    | ControlStyles.UserPaint
                    | ControlStyles.ResizeRedraw,
                    true);
        }

        private void InitializeScrollBar()
        {
            // The scroll bar is a child control, so Invalidate(true) in RefreshUI repaints it as
            // well.
            this.Controls.Add((Control)m_VScrollBar);
            m_VScrollBar.Visible = false;
            m_VScrollBar.TabStop = false;
            m_VScrollBar.Minimum = 0;
            // 20 equals one row pitch (19 pixels high plus 1 separator), so one step scrolls
            // exactly one item.
            m_VScrollBar.SmallChange = 20;
            m_VScrollBar.LargeChange = 20;
        }

        private void SubscribEvents()
        {
            m_VScrollBar.ValueChanged += this.m_VScrollBar_ValueChanged;
        }

        private void UnSubscribEvents()
        {
            m_VScrollBar.ValueChanged -= this.m_VScrollBar_ValueChanged;
        }

        /// <summary>
        /// Any scroll change repaints, because HitTest and drawing offset every item rectangle by
        /// the scroll value.
        /// </summary>
        void m_VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.RefreshUI();
        }

        #endregion

        #region Method overwrite

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing is left to the presentation manager; the info object handed over here is the
            // one HitTest later reads ItemsRegions from.
            PresentationArgs pArgs = new PresentationArgs(e.Graphics, e.ClipRectangle);
            pArgs.Graphics = e.Graphics;
            pArgs.ClipRectangle = e.ClipRectangle;
            pArgs.PresenatationInfo = m_PresentationInfo;
            PresentationManager.Instance.Draw(this, pArgs);
            base.OnPaint(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Positions are in client coordinates; HitTest takes the scroll offset into account
            // and ignores disabled items.
            PopupMenuItem mouseHitItem = HitTest(e.Location);
            m_NeedMouseHit = mouseHitItem != null ? true : false;
            if (m_BackupMousePoint.Equals(new Point(0, 0)))
                m_BackupMousePoint = e.Location;
            // Mouse coordinates are integers, so this is true for any move of one pixel or more.
            // Mouse-move messages without real movement, such as those sent after keyboard
            // scrolling, therefore do not steal the highlight from the keyboard.
            bool BackupMousePointChanged = (Math.Abs(m_BackupMousePoint.X - e.Location.X) > 0.2f)
            || (Math.Abs(m_BackupMousePoint.Y - e.Location.Y) > 0.2f);

            // In LeaveCurrentItem mode the field is written directly, so moving onto a gap or a
            // disabled item clears the highlight; the CurrentItem setter would ignore null.
            if (LeaveCurrentItem && BackupMousePointChanged)
            {
                m_CurrentItem = mouseHitItem;
                this.RefreshUI();
            }
            else if (m_NeedMouseHit)
            {
                // Otherwise the highlight only follows the mouse onto an item and stays put when
                // the pointer leaves.
                if (BackupMousePointChanged)
                {
                    this.CurrentItem = mouseHitItem;
                }
            }
            m_BackupMousePoint = e.Location;
            Rectangle vscrollClientRec;
            if (m_VScrollBar.Visible)
            {
                vscrollClientRec = m_VScrollBar.ClientRectangle;
                vscrollClientRec.Offset(m_VScrollBar.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release outside any enabled item does nothing; a hit fires the item's Click, which
            // FireItemSelectedEvent turns into SelectedItemChanged.
            PopupMenuItem mouseHitItem = HitTest(e.Location);
            if (mouseHitItem == null)
                return;
            mouseHitItem.FireClickEvent();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                // Returning true consumes navigation keys, so they move the highlight instead of
                // moving focus to another control.
                case Keys.Tab:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    MoveCurrentItem(keyData);
                    return true;
                case Keys.Enter:
                case Keys.Space:
                    if (CurrentItem != null)
                        CurrentItem.FireClickEvent();
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached before base disposal while the items and the scroll bar
            // are still reachable.
            UnsubscribeItemClidkEvents();
            UnSubscribEvents();
            base.Dispose(disposing);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (m_VScrollBar.Visible)
            {
                // One wheel notch of +120 (up) gives -3 * 1 * 20 = -60, so the list scrolls three
                // rows up; a notch down scrolls three rows down.
                int delta = -3 * Math.Sign(e.Delta) * m_VScrollBar.SmallChange;
                // The value is clamped to [Minimum, Maximum - SmallChange]. Example with 10 items
                // and 8 shown: Maximum is 59, so the value stays within 0..39.
                int nextValue = Math.Min(m_VScrollBar.Value + delta, m_VScrollBar.Maximum - m_VScrollBar.SmallChange);
                nextValue = Math.Max(nextValue, m_VScrollBar.Minimum);
                m_VScrollBar.Value = nextValue;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // On becoming visible, the scroll value jumps to bring the current item to the top,
            // clamped like the wheel. If there is no current item, IndexOf gives a negative
            // product, which the clamp raises to Minimum.
            if (this.Visible && m_ShowScroll)
            {
                int index = m_Items.IndexOf(CurrentItem);
                int nextValue = Math.Min(index * m_VScrollBar.SmallChange, m_VScrollBar.Maximum - m_VScrollBar.SmallChange);
                nextValue = Math.Max(nextValue, m_VScrollBar.Minimum);
                m_VScrollBar.Value = nextValue;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Recomputes size, scroll range and region from the items, the owner button and
        /// MaxShownItems; every item add, remove or update calls it.
        /// </summary>
        internal void ReSetMenuSize()
        {
            if (m_Items == null)
            {
                this.Width = 0;
                this.Height = 0;
                return;
            }

            // The owner button's size is the lower bound, or the exact width when KeepParentWidth
            // is set.
            int minWidth = m_OwnerButton != null ? m_OwnerButton.Width : 0;
            int minHeight = m_OwnerButton != null ? m_OwnerButton.Height : 0;
            int shownCount = m_Items.Count;
            if (m_MaxShownItems != 0 && m_Items.Count > m_MaxShownItems)
            {
                shownCount = m_MaxShownItems;
                VScrollBar.Visible = true;
                m_ShowScroll = true;
            }
            else
            {
                VScrollBar.Visible = false;
                m_ShowScroll = false;
            }

            try
            {
                m_ItemWidth = GetItemsWidth();
                // Fixed row height; the scroll math and IsShownFirstItem's threshold of 20 rely on
                // the 19 + 1 pitch.
                m_ItemHeight = 19;
                this.Width = m_ItemWidth + DropdownBorderWidth * 2;
                // Example with 10 items and 8 shown: 8*19 + 3*2 + 1*7 + 7 = 172 pixels.
                this.Height = shownCount * m_ItemHeight + DropdownBorderWidth * 2 + DropdownSepreator * (shownCount - 1) + ArrowHeight;
                // Rows hidden below the window, plus one. With 10 items and 8 shown this is 3, so
                // Maximum = 3*19 + 2 = 59 = 3*20 - 1.
                int remainItemCount = (m_Items.Count - m_MaxShownItems) + 1;
                // Resetting to 0 before changing Maximum keeps the old value from falling outside
                // the new range.
                m_VScrollBar.Value = 0;
                m_VScrollBar.Maximum = remainItemCount * m_ItemHeight + (remainItemCount - 1);
                if (m_KeepParentWidth)
                {
                    // Width is forced to the owner's width, discarding the text-based width; the
                    // height is left as computed.
                    this.Width = minWidth;
                }
                else
                {
                    this.Width = Math.Max(minWidth, this.Width);
                    this.Height = Math.Max(minHeight, this.Height);
                }
                // The region depends on ClientRectangle, so it has to be rebuilt after every size
                // change.
                SetRegion();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chooses the path builder for the arrow corner; any other ArrowLocation value leaves the
        /// current region unchanged.
        /// </summary>
        private void SetRegion()
        {
            switch (m_ArrowLocation)
            {
                case ArrowLocation.TopRight:
                    this.SetTopRightArrowMenuRegion();
                    break;

                case ArrowLocation.BottomRight:
                    this.SetBottomRightArrowMenuRegion();
                    break;

                case ArrowLocation.TopLeft:
                    this.SetTopLeftArrowMenuRegion();
                    break;

                case ArrowLocation.BottomLeft:
                    this.SetBottomLeftArrowMenuRegion();
                    break;
            }
        }

        /// <summary>
        /// Item rectangles are stored unscrolled, so each one is moved up by the scroll value
        /// before testing. Disabled items never match, and the first match in ItemsRegions wins.
        /// </summary>
        private PopupMenuItem HitTest(Point mouseLocation)
        {
            Rectangle rect;
            Rectangle showRect;
            foreach (KeyValuePair<PopupMenuItem, Rectangle> pair in m_PresentationInfo.ItemsRegions)
            {
                rect = pair.Value;
                showRect = new Rectangle(rect.Left, rect.Top - m_VScrollBar.Value, rect.Width, rect.Height);
                if (showRect.Contains(mouseLocation) && pair.Key.Enabled)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Tab and Down move one row down, Up moves one row up, and Left/Right change nothing. From
        /// no selection (index -1), Down picks item 0, and Up gives -2, which is clamped to 0.
        /// </summary>
        private void MoveCurrentItem(Keys keyData)
        {
            m_NeedMouseHit = false;
            int currentIndex = CurrentItem == null ? -1 : Items.IndexOf(CurrentItem);
            int nextIndex = currentIndex;
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Down:
                    nextIndex++;
                    break;
                case Keys.Up:
                    nextIndex--;
                    break;
                case Keys.Right:
                case Keys.Left:
                    break;
            }
            // An unchanged index also exits early for Left/Right, so their case only exists to be
            // consumed by ProcessDialogKey.
            if (currentIndex == nextIndex)
                return;
            if (nextIndex < 0)
            {
                nextIndex = 0;
            }
            else if (nextIndex >= Items.Count)
            {
                // Moving past the last item stays on the last one; the list does not wrap.
                nextIndex = Items.Count - 1;
            }
            // Goes through the setter, so the menu repaints; with no items Items[-1] would be
            // read, but ProcessDialogKey only runs on a shown menu, and Show refuses an empty
            // list.
            CurrentItem = Items[nextIndex];
            if (m_ShowScroll)
            {
                if (nextIndex == 0)
                {
                    m_VScrollBar.Value = 0;
                    return;
                }
                else if (nextIndex == m_Items.Count - 1)
                {
                    // Reaching the last item scrolls to the highest value the wheel clamp allows
                    // as well.
                    m_VScrollBar.Value = m_VScrollBar.Maximum - m_VScrollBar.SmallChange;
                    return;
                }
                // For middle items, the view scrolls one row when the item crosses the bottom of
                // the window or nears the top, and otherwise stays in place.
                if (this.IsShownLastItem(CurrentItem))
                {
                    int nextValue = Math.Min(m_VScrollBar.Value + m_VScrollBar.SmallChange, m_VScrollBar.Maximum - m_VScrollBar.SmallChange);
                    m_VScrollBar.Value = nextValue;
                }
                else if (this.IsShownFirstItem(CurrentItem))
                {
                    int nextValue = Math.Max(m_VScrollBar.Value - m_VScrollBar.SmallChange, m_VScrollBar.Minimum);
                    m_VScrollBar.Value = nextValue;
                }
            }
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-invokes itself synchronously
        /// through Invoke.
        /// </summary>
        public void RefreshUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(RefreshUI));
                return;
            }
            this.PerformLayout();
            // true also invalidates children (the scroll bar), and Update paints at once rather
            // than waiting for the message queue.
            this.Invalidate(true);
            this.Update();
        }

        /// <summary>
        /// Width of the widest item text in the current font, plus horizontal padding on both
        /// sides, plus the check bitmap width when check icons are shown. The float result is
        /// truncated to int.
        /// </summary>
        private int GetItemsWidth()
        {
            if (m_Items == null)
                throw new System.InvalidOperationException("The Items must be set before show the control.");
            float maxWidth = 0;
            using (Graphics g = this.CreateGraphics())
            {
                float tempWidth;
                foreach (PopupMenuItem item in m_Items)
                {
                    tempWidth = g.MeasureString(item.Text, this.Font).Width;
                    maxWidth = tempWidth > maxWidth ? tempWidth : maxWidth;
                }
            }
            maxWidth += 2 * BlackFadePopupMenuDrawer.TextLineHoriSpace;
            if (m_ShowCheckedIcon)
            {
                maxWidth += m_CheckItemBitmap.Width;
            }

            return (int)maxWidth;
        }

        /// <summary>
        /// Copying cb into a local means the null check and the call use the same delegate even if
        /// handlers change in between. The sender is replaced with this menu, while the item's own
        /// event args are kept.
        /// </summary>
        private void FireItemSelectedEvent(object sender, PopupMenuItemEventArgs e)
        {
            EventHandler<PopupMenuItemEventArgs> h = this.cb;
            if (h != null)
                h(this, e);
        }

        private void UnsubscribeItemClidkEvents()
        {
            foreach (PopupMenuItem item in m_Items)
            {
                item.Click -= this.cb;
            }
        }

        /// <summary>
        /// Compares the scrolled rectangle of the item with the unscrolled top of the item at index
        /// MaxShownItems, which is the first row below the visible window. It needs more than
        /// MaxShownItems items and a region entry for both items.
        /// </summary>
        private bool IsShownLastItem(PopupMenuItem menuItem)
        {
            Rectangle rect = m_PresentationInfo.ItemsRegions[menuItem];
            Rectangle showRect = new Rectangle(rect.Left, rect.Top - m_VScrollBar.Value, rect.Width, rect.Height);
            Rectangle lastShownRect = m_PresentationInfo.ItemsRegions[m_Items[m_MaxShownItems]];
            if (showRect.Bottom > lastShownRect.Top)
            {
                return true;
            }
            return false;
        }

        private bool IsShownFirstItem(PopupMenuItem menuItem)
        {
            Rectangle rect = m_PresentationInfo.ItemsRegions[menuItem];
            Rectangle showRect = new Rectangle(rect.Left, rect.Top - m_VScrollBar.Value, rect.Width, rect.Height);
            // 20 is one row pitch, so this is true when the item's top lies within the first row
            // of the window after scrolling, or above it.
            if (showRect.Top < 20)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing for an empty list. Each time the menu opens, the arrow is set back to the
        /// top-right corner and the menu is raised above its sibling controls.
        /// </summary>
        public void Show()
        {
            if (m_Items.Count == 0)
                return;
            this.ArrowLocation = ArrowLocation.TopRight;

            // The highlight carries over between openings only when RememberSelectedItem is set.
            if (!m_RememberSelectItem)
            {
                m_CurrentItem = null;
            }
            this.BringToFront();
            base.Show();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether we shall show the checked icon.
        /// </summary>
        [Description("Indicates whether we shall show the checked icon.")]
        [DefaultValue(false)]
        [Category("Appearence")]
        public bool ShowChekcedIcon
        {
            get
            {
                return m_ShowCheckedIcon;
            }
            // Changing it resizes, because GetItemsWidth adds the bitmap width only while this is
            // true.
            set
            {
                if (m_ShowCheckedIcon == value)
                    return;
                m_ShowCheckedIcon = value;
                this.ReSetMenuSize();
            }
        }

        [Browsable(false)]
        public Bitmap CheckItemBitmap
        {
            get
            {
                return m_CheckItemBitmap;
            }
        }

        [DefaultValue(ArrowLocation.BottomRight)]
        [Description("Gets or sets arrow location of the Popup Menu")]
        [Category("Appearance")]
        public ArrowLocation ArrowLocation
        {
            get
            {
                return this.m_ArrowLocation;
            }
            // Rebuilding the region makes the new arrow corner visible; setting the same value
            // does nothing.
            set
            {
                if (this.m_ArrowLocation == value)
                    return;
                m_ArrowLocation = value;
                this.SetRegion();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PopupMenuItemCollection Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        ///当前活动菜单条目
        /// </summary>
        internal protected PopupMenuItem CurrentItem
        {
            get
            {
                return this.m_CurrentItem;
            }
            // Null and the same item are both ignored, so through this setter the highlight can
            // only move to another item, never be cleared; clearing writes m_CurrentItem directly
            // (OnMouseMove, Show).
            set
            {
                if (value == m_CurrentItem || value == null)
                    return;
                this.m_CurrentItem = value;
                this.RefreshUI();
            }
        }

        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        [Description("")]
        [Category("Appearance")]
        public ContentAlignment TextAlign
        {
            get
            {
                return this.m_TextAlign;
            }
            // Only repaints; the size is not recalculated for a new alignment.
            set
            {
                if (m_TextAlign == value)
                    return;
                this.m_TextAlign = value;
                this.RefreshUI();
            }
        }

        [Browsable(false)]
        public bool RememberSelectedItem
        {
            get
            {
                return m_RememberSelectItem;
            }
            set { m_RememberSelectItem = value; }
        }

        public bool KeepParentWidth
        {
            get
            {
                return m_KeepParentWidth;
            }
            set { m_KeepParentWidth = value; }
        }

        [Browsable(false)]
        public int MaxShownItems
        {
            get
            {
                return m_MaxShownItems;
            }
            // Resizes and repaints, because the shown row count, the scroll visibility and Maximum
            // all depend on this value; 0 turns scrolling off.
            set
            {
                if (m_MaxShownItems == value)
                    return;
                m_MaxShownItems = value;
                this.ReSetMenuSize();
                this.RefreshUI();
            }
        }

        internal CommonControls.Scroll.ScrollBar VScrollBar
        {
            get
            {
                return m_VScrollBar;
            }
        }

        internal bool ShowScroll
        {
            get
            {
                return m_ShowScroll;
            }
        }

        /// <summary>
        /// When true, moving the mouse off every item clears the highlight (see OnMouseMove).
        /// </summary>
        public bool LeaveCurrentItem
        {
            get
            {
                return m_LeaveCurrentItem;
            }
            set
            {
                if (m_LeaveCurrentItem == value)
                    return;
                m_LeaveCurrentItem = value;
            }
        }

        [Browsable(true)]
        public event EventHandler<PopupMenuItemEventArgs> SelectedItemChanged
        {
            add { this.cb += value; }
            remove { this.cb -= value; }
        }

        [Browsable(false)]
        public bool ShowSeperateLine
        {
            get
            {
                return m_ShowSeperateLine;
            }
            set
            {
                m_ShowSeperateLine = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Outlines the menu with the arrow on the top edge near the right. Example at width 100:
        /// the arrow base runs from x=76 to 92 with its tip at (84, 0), and the body starts
        /// ArrowHeight below the top.
        /// </summary>
        private void SetTopRightArrowMenuRegion()
        {
            GraphicsPath tempPath = new GraphicsPath();
            Rectangle rect = this.ClientRectangle;
            int arrowWidth = 16;
            float arrrowTotalWidth = rect.Width - DropdownBorderWidth * 2;//最高左点到最低右点的距离
            float arrowRightAdjust = 5;
            float arrowLeftToArrowRight = arrrowTotalWidth - arrowWidth - arrowRightAdjust;//菜单边缘到arrow左边缘的距离
            tempPath.AddLine(rect.Left, rect.Top + ArrowHeight, rect.Left + DropdownBorderWidth + arrowLeftToArrowRight, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight, rect.Top + ArrowHeight,
                                rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth / 2f, rect.Top);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth / 2f, rect.Top,
                                rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth, rect.Top + ArrowHeight, rect.Right, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Top + ArrowHeight, rect.Right, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
            tempPath.CloseFigure();
            this.Region = new Region(tempPath);
        }
        /// <summary>
        /// Same shape mirrored to the bottom edge, without the border offset. At width 100 the base
        /// runs from x=73 to 89, with the tip at (81, Bottom).
        /// </summary>
        private void SetBottomRightArrowMenuRegion()
        {
            GraphicsPath tempPath = new GraphicsPath();
            Rectangle rect = this.ClientRectangle;
            int arrowWidth = 16;
            float arrrowTotalWidth = rect.Width - DropdownBorderWidth * 2;//最高左点到最低右点的距离
            float arrowRightAdjust = 5;
            float arrowLeftToArrowRight = arrrowTotalWidth - arrowWidth - arrowRightAdjust;//菜单边缘到arrow左边缘的距离
            tempPath.AddLine(rect.Left, rect.Bottom - ArrowHeight, rect.Left + arrowLeftToArrowRight, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight, rect.Bottom - ArrowHeight,
                                rect.Left + arrowLeftToArrowRight + arrowWidth / 2f, rect.Bottom);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight + arrowWidth / 2f, rect.Bottom,
                                rect.Left + arrowLeftToArrowRight + arrowWidth, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight + arrowWidth, rect.Bottom - ArrowHeight, rect.Right, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Bottom - ArrowHeight, rect.Right, rect.Top);
            tempPath.AddLine(rect.Right, rect.Top, rect.Left, rect.Top);
            tempPath.CloseFigure();
            this.Region = new Region(tempPath);
        }

        /// <summary>
        /// Arrow on the top edge at a fixed offset from the left, independent of width: base from
        /// x=8 to 24, tip at x=16.
        /// </summary>
        private void SetTopLeftArrowMenuRegion()
        {
            GraphicsPath tempPath = new GraphicsPath();
            Rectangle rect = this.ClientRectangle;
            int arrowWidth = 16;
            float arrowRightAdjust = 5;
            float arrowLeftToArrowRight = arrowRightAdjust;//菜单边缘到arrow左边缘的距离
            tempPath.AddLine(rect.Left, rect.Top + ArrowHeight, rect.Left + DropdownBorderWidth + arrowLeftToArrowRight, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight, rect.Top + ArrowHeight,
                                rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth / 2f, rect.Top);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth / 2f, rect.Top,
                                rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Left + DropdownBorderWidth + arrowLeftToArrowRight + arrowWidth, rect.Top + ArrowHeight, rect.Right, rect.Top + ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Top + ArrowHeight, rect.Right, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
            tempPath.CloseFigure();
            this.Region = new Region(tempPath);
        }
        /// <summary>
        /// Bottom-left version without the border offset: base from x=5 to 21, tip at (13, Bottom).
        /// </summary>
        private void SetBottomLeftArrowMenuRegion()
        {
            GraphicsPath tempPath = new GraphicsPath();
            Rectangle rect = this.ClientRectangle;
            int arrowWidth = 16;
            float arrowRightAdjust = 5;
            float arrowLeftToArrowRight = arrowRightAdjust;//菜单边缘到arrow左边缘的距离
            tempPath.AddLine(rect.Left, rect.Bottom - ArrowHeight, rect.Left + arrowLeftToArrowRight, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight, rect.Bottom - ArrowHeight,
                                rect.Left + arrowLeftToArrowRight + arrowWidth / 2f, rect.Bottom);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight + arrowWidth / 2f, rect.Bottom,
                                rect.Left + arrowLeftToArrowRight + arrowWidth, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Left + arrowLeftToArrowRight + arrowWidth, rect.Bottom - ArrowHeight, rect.Right, rect.Bottom - ArrowHeight);
            tempPath.AddLine(rect.Right, rect.Bottom - ArrowHeight, rect.Right, rect.Top);
            tempPath.AddLine(rect.Right, rect.Top, rect.Left, rect.Top);
            tempPath.CloseFigure();
            this.Region = new Region(tempPath);
        }
        #endregion

        /// <summary>
        /// A changed item can change its text width, so the whole menu is resized as well as
        /// repainted.
        /// </summary>
        internal void OnMenuItemUpdate(PopupMenuItem item)
        {
            ReSetMenuSize();
            RefreshUI();
        }

        /// <summary>
        /// Detaches the relay so a removed item no longer raises SelectedItemChanged, then resizes
        /// for the shorter list.
        /// </summary>
        internal void OnItemRemoved(PopupMenuItem item)
        {
            item.Click -= FireItemSelectedEvent;
            ReSetMenuSize();
            RefreshUI();
        }

        internal void OnItemsRemoved(IList<PopupMenuItem> items)
        {
            foreach (PopupMenuItem item in items)
            {
                item.Click -= FireItemSelectedEvent;
            }

            ReSetMenuSize();
            RefreshUI();
        }

        /// <summary>
        /// Same handling as OnItemsRemoved, taking a List instead.
        /// </summary>
        public void OnNodesRemoved(List<PopupMenuItem> remove)
        {
            foreach (PopupMenuItem item in remove)
            {
                item.Click -= FireItemSelectedEvent;
            }

            ReSetMenuSize();
            RefreshUI();
        }

        /// <summary>
        /// Attaches the relay so clicks on the new item raise SelectedItemChanged, then resizes to
        /// fit it.
        /// </summary>
        internal void OnItemAdded(PopupMenuItem item)
        {
            item.Click += FireItemSelectedEvent;
            ReSetMenuSize();
            RefreshUI();
        }

        internal void OnItemsAdded(IList<PopupMenuItem> items)
        {
            foreach (PopupMenuItem item in items)
            {
                item.Click += FireItemSelectedEvent;
            }

            ReSetMenuSize();
            RefreshUI();
        }
    }
}
