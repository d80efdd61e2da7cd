/*
 * A ContextMenuStrip that does its own drawing, hit testing, sizing, hover tracking and Up/Down
 * keyboard movement. OnPaint hands m_PresentationInfo to PresentationManager, and HitTest later
 * reads the item rectangles stored in that same object's ItemsRegions. Each item added or removed
 * can change the menu's size, which is computed from measured item text, item count and the icon
 * and arrow options. Adding a ToolStripMenuItem moves its submenu items into a new CustomDropDown.
 * When SourceButton is set, any move of the menu chooses an ArrowLocation, and for bottom arrows
 * it moves the menu to sit above the button.
 */
namespace CommonControls.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    public class CustomMenuStrip : ContextMenuStrip, IPresentationSeparated
    {
        #region private fields

        /// <summary>
        /// 表示是否显示箭头，因为箭头是由src control控制的，因此这里为可读写。
        /// </summary>
        internal bool ShowArrow;

        /// <summary>
        /// The same instance is passed to the drawer on every paint and is read by HitTest.
        /// </summary>
        private MenuStripPresentationInfo m_PresentationInfo = new MenuStripPresentationInfo();

        /// <summary>
        /// Index into Items of the hovered or keyboard-current item. A value of -1 means no item.
        /// </summary>
        private int m_MouseOverIndex = -1;

        private bool m_ShowCheckedIcon = false;

        /// <summary>
        /// Starts at (0,0), which OnMouseMove treats as "no previous point" through IsEmpty.
        /// </summary>
        private Point m_BackupMousePoint = new Point(0, 0);

        private ToolStripItem m_SelectedItem = null;

        private ArrowLocation m_ArrowLocation;

        private ContentAlignment m_TextAlignment = ContentAlignment.MiddleLeft;

        internal readonly int ArrowHeight = 7;
        /// <summary>
        /// ItemWidth is writable because ResetMenuSize raises it to the widest measured text. It
        /// never lowers it.
        /// </summary>
        internal int ItemWidth = 100;

        /// <summary>
        /// Pixel layout constants shared by ResetMenuSize and OnLocationChanged.
        /// </summary>
        internal readonly int ItemHeight = 21;
        internal readonly int TextMargin = 13;
        internal readonly int ItemSeparatorWidth = 1;
        internal readonly int ArrowWidth = 16;
        internal readonly int BorderWidth = 3;

        internal readonly int IconTextMargin = 5;

        internal Image CheckedIcon = Properties.Resources.MenuItemChecked;

        #endregion

        #region ctors && initialize

        public CustomMenuStrip(System.ComponentModel.IContainer component)
            : base(component)
        {
            //Initialize the control style.
            InitializeControlStyles();
        }

        #endregion

        #region IPresentationSeparated Members

        /// <summary>
        /// The same presentation-info object is reused across paints instead of being created for
        /// each one.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PresentationArgs args = new PresentationArgs(e.Graphics,e.ClipRectangle);

            args.PresenatationInfo = m_PresentationInfo;

            PresentationManager.Instance.Draw(this, args);
        }
        #endregion

        /// <summary>
        /// Returns null when the index is out of range, or when that item is not a
        /// ToolStripMenuItem.
        /// </summary>
        public ToolStripMenuItem MouseOverItem
        {
            get
            {
                if (m_MouseOverIndex < 0 || m_MouseOverIndex >= this.Items.Count)
                {
                    return null;
                }

                return this.Items[m_MouseOverIndex] as ToolStripMenuItem;
            }
        }

        /// <summary>
        /// 获取或者设置菜单文字的对齐方式
        /// </summary>
        [Description("Indicates the text alignment in the menu.")]
        [Browsable(true)]
        [Category("Appearance")]
        public ContentAlignment TextAlignment
        {
            get
            {
                return m_TextAlignment;
            }
            set
            {
                m_TextAlignment = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowCheckedIcon
        {
            get
            {
                return m_ShowCheckedIcon;
            }
            set
            {
                // Setting the same value again returns early, before the resize.
                if (m_ShowCheckedIcon == value)
                {
                    return;
                }

                m_ShowCheckedIcon = value;

                // Showing the checked icon widens the menu, so the size is recomputed.
                this.ResetMenuSize();
            }
        }

        /// <summary>
        /// 重写添加的item事件拦截
        /// </summary>
        /// <param name="e">点击添加事件参数</param>
        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);

            // Only ToolStripMenuItem instances get a custom drop-down; other item types just resize
            // the menu.
            ToolStripMenuItem currentItem = e.Item as ToolStripMenuItem;

            if (currentItem == null)
            {
                this.ResetMenuSize();
                return;
            }


            CustomDropDown drop = new CustomDropDown(e.Item);

            // The items are copied into a list first. Adding an item to drop.Items moves it out of
            // currentItem.DropDownItems, since a ToolStripItem has only one owner, and moving it
            // directly would change the collection being enumerated.
            System.Collections.Generic.IList<ToolStripItem> items = new System.Collections.Generic.List<ToolStripItem>();

            foreach (ToolStripItem it in currentItem.DropDownItems)
            {
                items.Add(it);
            }

            foreach (ToolStripItem it in items)
            {
                drop.Items.Add(it);
            }

            // Submenus always show the checked icon, whatever this menu's own setting is.
            drop.ShowCheckedIcon = true;

            currentItem.DropDown = drop;

            currentItem.DropDown.Font = this.Font;

            currentItem.DropDown.Size = new Size(100, 60);

            this.ResetMenuSize();    
        }

        /// <summary>
        /// 菜单文字改变。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomMenuStrip_TextChanged(object sender, EventArgs e)
        {
            this.ResetMenuSize();
        }

        /// <summary>
        /// 重写菜单移除后的处理
        /// </summary>
        /// <param name="e">点击删除事件参数</param>
        protected override void OnItemRemoved(System.Windows.Forms.ToolStripItemEventArgs e)
        {
            base.OnItemRemoved(e);

            // Detaches the text-change resize handler from the removed item.
            e.Item.TextChanged -= new EventHandler(CustomMenuStrip_TextChanged);
        }

        /// <summary>
        /// 鼠标移动时改变item的选择索引。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The first move after start only records the position, because (0,0) counts as "no
            // previous point".
            if (m_BackupMousePoint.IsEmpty)
            {
                m_BackupMousePoint = e.Location;
                return;
            }

            // Coordinates are integers, so a change of at least one pixel on either axis counts as
            // movement. Repeated events at the same spot are ignored.
            bool isMouseMove = Math.Abs(m_BackupMousePoint.X - e.Location.X) > 0.2f || Math.Abs(m_BackupMousePoint.Y - e.Location.Y) > 0.2f;

            m_BackupMousePoint = e.Location;

            if (!isMouseMove)
            {
                return;
            }

            ToolStripMenuItem hitItem = this.HitTest(e.Location);

            // When nothing is hit, hitItem is null and IndexOf gives -1, which clears the hover.
            int index = this.Items.IndexOf(hitItem);

            // Repaints only when the hovered index actually changes.
            if (index == m_MouseOverIndex)
            {
                return;
            }

            m_MouseOverIndex = this.Items.IndexOf(hitItem);

            this.Refresh();
        }

        /// <summary>
        /// 重写ContainerControl的处理按键的方法
        /// 以支持在菜单上上下键选择项
        /// </summary>
        /// <param name="keyData">按下的键</param>
        /// <returns>是否已处理键值</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Up and Down are reported as handled, so the base class never processes them. All
            // other keys go to the base class.
            switch (keyData)
            {
                case Keys.Down:
                case Keys.Up:
                    this.MoveCurrentItem(keyData);
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// 重写鼠标抬起的事件用来响应菜单点击。
        /// </summary>
        /// <param name="mea"></param>
        protected override void OnMouseUp(MouseEventArgs mea)
        {
            base.OnMouseUp(mea);

            ToolStripMenuItem mouseHitItem = this.HitTest(mea.Location);
            // The hover follows the release point, but SelectedItem changes only when an enabled
            // item was actually hit.
            m_MouseOverIndex = this.Items.IndexOf(mouseHitItem);

            if (mouseHitItem != null)
            {
                m_SelectedItem = mouseHitItem;
            }

            // A CustomToolStripItem has its click raised explicitly from here.
            if (this.MouseOverItem != null && this.MouseOverItem is CustomToolStripItem)
            {
                (this.MouseOverItem as CustomToolStripItem).FireClickEvent();
            }

            // The menu closes only for an item with no submenu. Releasing over an item that has a
            // drop-down, or over no item, leaves it open.
            if (this.MouseOverItem != null && this.MouseOverItem.DropDownItems.Count == 0)
            {
                this.Hide();
            }

            this.Refresh();
        }

        private void InitializeControlStyles()
        {
            // User painting with double buffering makes OnPaint the single flicker-free drawing
            // path. ResizeRedraw repaints after ResetMenuSize changes the size.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Mouse capture is taken while the menu is visible, so mouse events reach it even
            // outside its bounds, and it is released when the menu hides.
            this.Capture = this.Visible;
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// 根据菜单的现实状态重置菜单的大小
        /// </summary>
        private void ResetMenuSize()
        {
            //重置菜单的大小，根据列表项的大小。
            foreach (ToolStripItem menuItem in this.Items)
            {
                // Example: with ItemWidth 100 and texts measuring 80 and 130, ItemWidth becomes
                // 130 and Width becomes 150, plus the icon width and 5 when the checked icon is
                // shown. Height for 3 items is 3*21 + 2*1 + 2*3 = 71, or 78 with the arrow. With
                // no items it is 5.
                Size menuSize = TextRenderer.MeasureText(menuItem.Text, this.Font);
                this.ItemWidth = Math.Max(menuSize.Width, this.ItemWidth);
            }

            this.Width = this.ItemWidth + 20;
            if (m_ShowCheckedIcon)
            {
                this.Width += (CheckedIcon.Width + IconTextMargin);
            }

            this.Height = this.Items.Count * ItemHeight + (this.Items.Count - 1) * ItemSeparatorWidth + 2 * BorderWidth;
            if (ShowArrow)
            {
                this.Height += ArrowHeight;
            }
        }

        private ToolStripMenuItem HitTest(Point mouseLocation)
        {
            // Returns the first enabled item whose stored rectangle contains the point. Disabled
            // items are skipped, so the mouse can never hover over them.
            foreach (KeyValuePair<ToolStripMenuItem, Rectangle> item in m_PresentationInfo.ItemsRegions)
            {
                Rectangle itemRegion = item.Value;

                if (itemRegion.Contains(mouseLocation) && item.Key.Enabled)
                {
                    return item.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the current index by one and clamps it to the range 0 to Count-1. For example, Up
        /// from -1 gives -2, which is clamped to 0.
        /// </summary>
        private void MoveCurrentItem(Keys keyData)
        {
            int index = m_MouseOverIndex;

            switch (keyData)
            {
                case Keys.Down:
                    index++;
                    break;
                case Keys.Up:
                    index--;
                    break;
            }

            if (m_MouseOverIndex == index)
            {
                return;
            }

            if (index < 0)
            {
                index = 0;
            }
            else if (index >= this.Items.Count)
            {
                index = this.Items.Count - 1;
            }

            m_MouseOverIndex = index;

            this.Refresh();
        }

        /// <summary>
        /// The setter only stores the item and raises no event.
        /// </summary>
        public ToolStripItem SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                if (m_SelectedItem == value)
                {
                    return;
                }

                m_SelectedItem = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrowLocation ArrowLocation
        {
            get
            {
                return m_ArrowLocation;
            }
            // OnLocationChanged writes m_ArrowLocation directly, so it bypasses this equality
            // check.
            internal set
            {
                if (value == m_ArrowLocation)
                {
                    return;
                }

                m_ArrowLocation = value;

            }
        }

        /// <summary>
        /// Guards against re-entry: setting Location inside OnLocationChanged raises the event
        /// again, and the flag makes that nested call return at once.
        /// </summary>
        bool m_IsLocationChangLocked = false;
        protected override void OnLocationChanged(EventArgs e)
        {
            if (m_IsLocationChangLocked)
            {
                return;
            }

            // No arrow placement or repositioning happens without a SourceButton.
            if (this.SourceButton == null)
            {
                return;
            }

            Point location = this.Location;

            // The button's top-left corner in screen coordinates, compared with the menu's
            // Location.
            Point srcLocation = this.SourceButton.PointToScreen(Point.Empty);

            // Example: for a button at (200,500) of size 80x30 and a menu at (150,530), 530 is not
            // above the button's bottom edge at 530, so the arrow starts as TopRight.
            m_ArrowLocation = (srcLocation.Y + this.SourceButton.Height > location.Y ? ArrowLocation.BottomRight : ArrowLocation.TopRight);

            Point controlLocation = this.Location;

            // Continuing the example: with a menu width of 150, 150+150 = 300 passes the button's
            // right edge at 280, so the arrow becomes TopLeft.
            if (controlLocation.X + this.Width > srcLocation.X + this.SourceButton.Width)
            {
                this.m_ArrowLocation = (this.m_ArrowLocation == ArrowLocation.BottomRight ? ArrowLocation.BottomLeft : ArrowLocation.TopLeft);
            }

            if (this.m_ArrowLocation == ArrowLocation.BottomRight || m_ArrowLocation == ArrowLocation.BottomLeft)
            {
                m_IsLocationChangLocked = true;

                // For a bottom arrow, the menu is lifted above the button. Example: 3 items with
                // the button at Y 500 give 500 - 7 - 63 - 6 = 424.
                this.Location = new Point(this.Location.X, srcLocation.Y - this.ArrowHeight - this.Items.Count * this.ItemHeight - 2 * this.BorderWidth);

                m_IsLocationChangLocked = false;
            }

            base.OnLocationChanged(e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Button SourceButton
        {
            get;
            set;
        }
    }
}
