using CommonControls.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Custom drop down which hosts CustomMenuStrip control with custom look and feel.
/// </summary>

namespace CommonControls.Menu
{
    [System.ComponentModel.ToolboxItem(false)]
    public class CustomDropDown : ToolStripDropDown, IPresentationSeparated
    {
        internal int ItemWidth = 100;
        internal readonly int ArrowHeight = 7;
        internal readonly int ItemHeight = 21;
        internal readonly int TextMargin = 13;
        internal readonly int ItemSeparatorWidth = 1;
        internal readonly int ArrowWidth = 16;
        internal readonly int BorderWidth = 3;
        internal readonly int IconTextMargin = 5;
        internal bool ShowArrow;
        internal System.Drawing.Image CheckedIcon = Resources.MenuItemChecked;
        private MenuStripPresentationInfo m_PresentationInfo = new MenuStripPresentationInfo();
        private int m_MouseOverIndex = -1;
        private Point m_BackupMousePoint = new Point(0, 0);
        private ContentAlignment m_TextAlignment = ContentAlignment.MiddleLeft;
        private bool m_ShowCheckedIcon = false;
        private ToolStripItem m_SelectedItem = null;

        public ToolStripMenuItem MouseOverItem
        {
            get
            {
                // Null when nothing is highlighted, the index is out of range, or the item is not
                // a ToolStripMenuItem.
                return (m_MouseOverIndex < 0 || m_MouseOverIndex >= Items.Count) ?
                    null : Items[m_MouseOverIndex] as ToolStripMenuItem;
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Indicates the text alignment in the menu.")]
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

        /// <summary>
        /// Gets or sets the value whether the checked icon should be displayed for menu item.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowCheckedIcon
        {
            get { return m_ShowCheckedIcon; }
            set
            {
                if (m_ShowCheckedIcon == value)
                    return;

                m_ShowCheckedIcon = value;
                // The width includes the icon, so it must be recalculated.
                ResetMenuSize();
            }
        }

        /// <summary>
        /// Selected custom drop down menu item
        /// </summary>
        public ToolStripItem SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                if (this.m_SelectedItem == value)
                    return;
                this.m_SelectedItem = value;
            }
        }

        /// <summary>
        /// Creates new instance of CustomDropDown
        /// </summary>
        /// <param name="ownerItem">owner drop down item</param>
        public CustomDropDown(ToolStripItem ownerItem)
        {
            this.OwnerItem = ownerItem;
            // Size is set only by ResetMenuSize, so automatic sizing is turned off.
            this.AutoSize = false;
            this.InitializeControlStyles();
        }

        /// <summary>
        /// Overrides ToolStripDropDown OnPaint, to paint the drop down.
        /// </summary>
        /// <param name="e">PaintEventargs used to paint the drop down</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            PresentationArgs pa = new PresentationArgs(e.Graphics, e.ClipRectangle);
            pa.PresenatationInfo = m_PresentationInfo;
            PresentationManager.Instance.Draw(this, pa);
        }

        /// <summary>
        /// Adds the item to the drop down item collection.
        /// </summary>
        /// <param name="e">Event data of the added item</param>
        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
            this.ResetMenuSize();
            // The width is re-measured whenever an item's text changes.
            e.Item.TextChanged += new EventHandler(CustomMenuStrip_TextChanged);
        }

        private void CustomMenuStrip_TextChanged(object sender, EventArgs e)
        {
            this.ResetMenuSize();
        }

        /// <summary>
        /// Removes the item from the drop down item collection.
        /// </summary>
        /// <param name="e">Event data of the removed item</param>
        protected override void OnItemRemoved(ToolStripItemEventArgs e)
        {
            base.OnItemRemoved(e);
            // The handler is detached so removed items no longer resize this menu; the size itself
            // is not recalculated here.
            e.Item.TextChanged -= CustomMenuStrip_TextChanged;
        }

        /// <summary>
        /// Overrided MouseMove implemented for proper highlighting of a menu item when the mouse is hovered.
        /// </summary>
        /// <param name="e">The MouseEventArgs used for mouse move.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // (0,0) marks "no previous point", so the first move only seeds the backup and counts
            // as no movement.
            if (m_BackupMousePoint.Equals(new Point(0, 0)))
            {
                m_BackupMousePoint = e.Location;
            }
            // Locations are integers, so the 0.2 threshold means any change of at least one pixel.
            bool mmoved = Math.Abs(m_BackupMousePoint.X - e.Location.X) > 0.2 || Math.Abs(m_BackupMousePoint.Y - e.Location.Y) > 0.2;

            if (mmoved)
            {
                // A miss gives IndexOf(null) = -1, which clears the highlight.
                ToolStripMenuItem tso = HitTest(e.Location);
                m_MouseOverIndex = Items.IndexOf(tso);
            }
            m_BackupMousePoint = e.Location;
            this.Refresh();

        }


        /// <summary>
        /// Processes a dialog key and navigate over drop down menu items.
        /// </summary>
        /// <param name="keyData">The Keys of the dialog key to process.</param>
        /// <returns>true if key is processed by CustomDropDown; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Down:
                case Keys.Up:
                    MoveCurrentItem(keyData);
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }
        /// <summary>
        /// Processes Mouse up event and sets the selected item.
        /// </summary>
        /// <param name="mea">The MouseEventArgs used for mouse up.</param>
        protected override void OnMouseUp(MouseEventArgs mea)
        {
            base.OnMouseUp(mea);
            ToolStripMenuItem tso = HitTest(mea.Location);
            // The index is updated even on a miss, but SelectedItem changes only when an item was
            // hit.
            m_MouseOverIndex = Items.IndexOf(tso);
            if (tso != null)
            {
                this.m_SelectedItem = tso;
            }

            // Only CustomToolStripItem entries have their click fired here.
            if (MouseOverItem != null && MouseOverItem is CustomToolStripItem)
                (MouseOverItem as CustomToolStripItem).FireClickEvent();
            // The parent menu and this drop-down close only when the button is released inside the
            // drop-down; a release outside leaves them open.
            if (OwnerItem != null && OwnerItem.GetCurrentParent() != null && this.ClientRectangle.Contains(mea.Location))
                OwnerItem.GetCurrentParent().Hide();
            if (this.ClientRectangle.Contains(mea.Location))
                this.Hide();
            this.Refresh();
        }


        /// <summary>
        /// Initializes control styles.
        /// </summary>
        private void InitializeControlStyles()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Painting is done entirely by OnPaint and double-buffered, since every mouse move
            // calls Refresh.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Resets the menu size. Function evaluates the max item width for drop down and sets the 
        ///  size of drop down accordingly.
        /// </summary>
        private void ResetMenuSize()
        {
            Size sz;
            // Every item must be a ToolStripMenuItem, since the foreach casts each one and any
            // other item type throws.
            foreach (ToolStripMenuItem item in Items)
            {
                sz = TextRenderer.MeasureText(item.Text, Font);
                ItemWidth = Math.Max(sz.Width, ItemWidth);

            }
            // ItemWidth only grows: it starts at 100 and is never reduced, so shortening or
            // removing items never narrows the menu. Texts measuring 80 and 140 give 140, so the
            // width is 140 + 2*3 + 20 = 166, plus 5 and the icon width when the checked icon is
            // shown.
            this.Width = ItemWidth + 2 * BorderWidth + 20;

            if (m_ShowCheckedIcon)
            {
                this.Width = this.Width + IconTextMargin + CheckedIcon.Size.Width;
            }

            // Items are stacked with a 1-pixel separator between neighbours: 3 items give 3*21 +
            // 2*1 + 2*3 = 71, or 78 with the arrow.
            this.Height = Items.Count * ItemHeight + (Items.Count - 1) * ItemSeparatorWidth + 2 * BorderWidth;
            if (this.ShowArrow)
                this.Height += ArrowHeight;
        }

        /// <summary>
        /// Tests wheter location of mouse point inside tool strip menu item.
        /// </summary>
        /// <param name="mouseLocation">The Point to test for containment within the ToolStripMenuItem.</param>
        /// <returns>the ToolStripMenuitem where the mouseLocation falls, null if none
        ///	of the ToolStripMenuItems contains the point</returns>
        private ToolStripMenuItem HitTest(Point mouseLocation)
        {
            // Regions come from the info object that OnPaint hands to the painting service, so
            // hits follow the last drawn layout. Disabled items are never returned.
            foreach (KeyValuePair<ToolStripMenuItem, Rectangle> pair in this.m_PresentationInfo.ItemsRegions)
            {
                Rectangle r = pair.Value;
                if (r.Contains(mouseLocation) && pair.Key.Enabled)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the mouse over item based on the key proccessed.
        /// </summary>
        /// <param name="keyData">Key pressed</param>
        private void MoveCurrentItem(Keys keyData)
        {
            int newItemIndex = m_MouseOverIndex;
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Down:
                    ++newItemIndex;
                    break;
                case Keys.Up:
                    --newItemIndex;
                    break;
                case Keys.Right:
                    break;
                default:
                    break;
            }

            // Only the highlight moves; disabled items are not skipped, unlike in HitTest.
            if (m_MouseOverIndex == newItemIndex)
                return;

            // Clamps without wrapping: Up from -1 or 0 gives 0, and Down on the last item stays
            // there. With no items the index becomes -1.
            if (newItemIndex < 0)
                newItemIndex = 0;
            else if (newItemIndex >= Items.Count)
                newItemIndex = Items.Count - 1;
            m_MouseOverIndex = newItemIndex;
            this.Refresh();
        }
    }
}
