/*
 * Implements a drop-down selector as a button that opens a PopupMenu inside a Popup. Each data
 * object becomes a PopupMenuItem whose text is ToString and whose Tag is the object itself. The
 * public OnItem* methods copy changes to the data items into those menu items. Selection always
 * goes through the SelectedItem setter, which matches a Tag, sets the menu's current item and the
 * button text, and raises SelectedIndexChanged. That setter is reached from menu clicks, the mouse
 * wheel, the arrow keys and index changes. When ShowTooltip is on, a BackgroundWorker waits after
 * mouse-enter and then shows the button text as a tooltip below the cursor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CommonControls.Menu;
using CommonControls.Menu.Zoom;
using CommonControls.Button;

namespace CommonControls.ComboBox
{
    [ToolboxItem(true)]
    [DefaultEvent("SeletedIndexChanged")]
    public class CustomComboBox : CustomButton
    {
        #region Constants

        public const int HoverEffectDelay = 600;
        private const int WM_MOUSEHWHEEL = 0x20A;

        #endregion

        #region Variables
        /// <summary>
        /// The data objects; their Owner is set to this control in the constructor.
        /// </summary>
        private ComboBoxObjectCollection m_Items = new ComboBoxObjectCollection();
        private PopupMenu m_PopupMenu;
        private EventHandler<PopupMenuItemEventArgs> m_SelectedIndexChanged;
        /// <summary>
        /// The menu item currently chosen; its Tag is the object returned by SelectedItem.
        /// </summary>
        private PopupMenuItem m_SelectedItem;
        private Popup m_Popup;
        private bool m_ShowTooltip = false;
        private bool m_IsMouseIn = false;
        protected BackgroundWorker m_HoverEffectWorker = new BackgroundWorker();
        /// <summary>
        /// Updated on every mouse move so the delayed tooltip can check whether the pointer is
        /// still inside and where to show the tip.
        /// </summary>
        private Point m_CurrentMouseLocation = Point.Empty;
        private readonly ToolTip m_Tooltip = new ToolTip();

        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool ShowTooltip
        {
            get { return m_ShowTooltip; }
            set
            {
                if (m_ShowTooltip == value) return;
                m_ShowTooltip = value;
            }
        }
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Category("Appearence")]
        public ContentAlignment MenuTextAlign
        {
            get { return m_PopupMenu.TextAlign; }
            set { m_PopupMenu.TextAlign = value; }
        }
        [Category("Appearence")]
        [DefaultValue(true)]
        public bool IsMenuKeepParentSize
        {
            get { return m_PopupMenu == null ? true : m_PopupMenu.KeepParentWidth; }
            set
            {
                if (m_PopupMenu == null) return;
                m_PopupMenu.KeepParentWidth = value;
            }
        }
        [Category("Appearence")]
        [DefaultValue(true)]
        public bool IsMenuSepLineShow
        {
            get { return m_PopupMenu == null ? true : m_PopupMenu.ShowSeperateLine; }
            set
            {
                if (m_PopupMenu == null) return;
                m_PopupMenu.ShowSeperateLine = value;
            }
        }
        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            // Returns -1 when nothing is selected, because IndexOf cannot find a null item.
            get { return m_PopupMenu.Items.IndexOf(m_SelectedItem); }
            set
            {
                // The range is checked against m_Items, but the index is used on the menu items,
                // so the two lists must stay the same length.
                if (value < 0 || value >= m_Items.Count) return;
                this.SelectedItem = m_PopupMenu.Items[value].Tag;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Object SelectedItem
        {
            get
            {
                if (m_SelectedItem == null) return null;
                else return m_SelectedItem.Tag; 
            }
            set
            {
                // Null values and the value already selected (compared by reference) are ignored,
                // so the event does not fire twice for the same object.
                if ((m_SelectedItem != null && value == m_SelectedItem.Tag) || value == null) return;
                foreach (PopupMenuItem item in m_PopupMenu.Items)
                {
                    // Matching uses Equals on each Tag and stops at the first hit; if nothing
                    // matches, the selection, the text and the event are all left unchanged.
                    if (item.Tag.Equals(value))
                    {
                        m_PopupMenu.CurrentItem = item;
                        m_SelectedItem = item;
                        this.Text = value.ToString();
                        EventHandler<PopupMenuItemEventArgs> temp = m_SelectedIndexChanged;
                        if (temp != null)
                            temp(this, new PopupMenuItemEventArgs(item));
                        break;
                    }
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ComboBoxObjectCollection Items
        {
            get { return m_Items; }
        }
        [Category("Behavior")]
        [Description("Gets or sets the maximum number of items to be shown in the drop-down portion of the System.Windows.Forms.ComboBox.")]
        public int MaxDropDownItems
        {
            get { return m_PopupMenu.MaxShownItems; }
            set { m_PopupMenu.MaxShownItems = value; }
        }

        #endregion

        #region Events

        public event EventHandler<PopupMenuItemEventArgs> SelectedIndexChanged
        {
            add { m_SelectedIndexChanged += value; }
            remove { m_SelectedIndexChanged -= value; }
        }

        #endregion

        public CustomComboBox()
        {
            m_Items.Owner = this;

            // The menu must exist before the Popup that wraps it, and before any of the Menu*
            // properties read it.
            m_PopupMenu = new PopupMenu(this);
            m_PopupMenu.TextAlign = ContentAlignment.MiddleLeft;
            m_PopupMenu.SelectedItemChanged += new EventHandler<PopupMenuItemEventArgs>(m_PopupMenu_SelectedItemChanged);
            m_PopupMenu.VisibleChanged += new EventHandler(m_PopupMenu_VisibleChanged);
            m_PopupMenu.RememberSelectedItem = true;
            m_PopupMenu.KeepParentWidth = IsMenuKeepParentSize;
            m_PopupMenu.Visible = true;
            m_PopupMenu.Font = this.Font;
            m_PopupMenu.ArrowLocation = ArrowLocation.TopRight;

            m_Popup = new Popup(m_PopupMenu, this);
            InitializeHoverEffectWorker();
        }
        protected override void Dispose(bool disposing)
        {
            // A fresh delegate for the same method and target compares equal to the subscribed
            // one, so this removes the handlers added in the constructor.
            m_PopupMenu.SelectedItemChanged -= new EventHandler<PopupMenuItemEventArgs>(m_PopupMenu_SelectedItemChanged);
            m_PopupMenu.VisibleChanged -= new EventHandler(m_PopupMenu_VisibleChanged);
            base.Dispose(disposing);
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Right clicks and an empty item list do not open the drop-down.
            if (e.Button == MouseButtons.Right)
                return;
            if (m_Items == null || m_Items.Count == 0)
                return;
            // The menu size is reset before every Show so it fits the current items.
            m_PopupMenu.ReSetMenuSize();
            m_Popup.Show();
        }
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            m_CurrentMouseLocation = mevent.Location;
            base.OnMouseMove(mevent);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            m_IsMouseIn = true;
            if (m_ShowTooltip)
            {
                RunHoverEffectWorker();
            }
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            m_IsMouseIn = false;
            if (m_ShowTooltip)
            {
                HideTooltip();
            }
            base.OnMouseLeave(e);
        }
        private void m_PopupMenu_VisibleChanged(object sender, EventArgs e)
        {
            
        }
        private void m_PopupMenu_SelectedItemChanged(object sender, PopupMenuItemEventArgs e)
        {
            if (e.PopupMenuItem != null)
            {
                // A menu click goes through SelectedItem, so the text and the event are updated
                // the same way as for keyboard or wheel changes; the popup is then closed.
                this.SelectedItem = e.PopupMenuItem.Tag;
            }
            if (m_Popup != null)
            {
                m_Popup.DoColose();
            }
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            MoveSelectedMenuItem(e.Delta);
        }
        private int HighWord(int word) 
        {
            // Shifting a signed int keeps the sign, so a negative wheel delta in the high word
            // comes out negative: wParam 0x00780000 gives 120, and 0xFF880000 gives -120.
            return (int)((word) >> 16);
        }
        private int GetWheelDeltaWParam(int wparam) 
        {
            return HighWord(wparam);
        }
        protected override void WndProc(ref Message m)
        {
            // This message is handled here and not passed to base.WndProc; its wheel delta drives
            // the selection directly.
            if (m.Msg == WM_MOUSEHWHEEL)
            {
                // On 64-bit, WParam is widened to long and then cut to its low 32 bits before the
                // high word is taken.
                int lWheelDelta = GetWheelDeltaWParam((int)(long)m.WParam);
                MoveSelectedMenuItem(lWheelDelta);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData;
            switch (key)
            {
                // Left/Up pass a positive direction, which moves to the previous item; Right/Down
                // move to the next one. Returning true consumes the key so focus does not move.
                case Keys.Left:
                case Keys.Up:
                    MoveSelectedMenuItem(1);
                    return true;
                case Keys.Right:
                case Keys.Down:
                    MoveSelectedMenuItem(-1);
                    return true;
            }
            return base.ProcessDialogKey(keyData);
        }


        private void InitializeHoverEffectWorker()
        {
            m_HoverEffectWorker.DoWork += new DoWorkEventHandler(m_HoverEffectWorker_DoWork);
        }
        private void m_HoverEffectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sixty sleeps of 16 ms block this background thread for about 960 ms before the
            // tooltip is attempted.
            for (int i = 0; i < 60; i++)
            {
                Thread.Sleep(16);
            }

            ShowToolTip();
        }
        private void RunHoverEffectWorker()
        {
            // Entering again while a wait is already running does not start a second one.
            if (!m_HoverEffectWorker.IsBusy)
            {
                m_HoverEffectWorker.RunWorkerAsync();
            }
        }
        private void ShowToolTip()
        {
            // Called from the worker thread, so it re-posts itself to the UI thread with
            // BeginInvoke, which does not wait for the call to finish.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ShowToolTip));
                return;
            }

            if (m_Tooltip.Active)
                HideTooltip();

            // By the time the wait ends the pointer may have moved out; in that case the tip is
            // hidden and not shown.
            if (!this.ClientRectangle.Contains(m_CurrentMouseLocation))
            {
                HideTooltip();
                return;
            }

            // Get mouse cursor size
            Point loca = new Point(m_CurrentMouseLocation.X, m_CurrentMouseLocation.Y + Cursor.Current.Size.Height);
            // m_IsMouseIn is cleared by OnMouseLeave, so leaving during the wait also cancels the
            // tip.
            if (!m_IsMouseIn)
            {
                HideTooltip();
                return;
            }

            Console.WriteLine("Show tool tip...");
            m_Tooltip.Show(this.Text, this, loca);
        }
        private void HideTooltip()
        {
            // Uses Invoke, which blocks the caller until the UI thread has hidden the tip.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(HideTooltip));
                return;
            }

            // Any exception raised while hiding is swallowed, so hiding never throws to callers
            // such as OnMouseLeave.
            try
            {
                if (m_Tooltip.Active)
                {
                    m_Tooltip.Tag = null;
                    m_Tooltip.Hide(this);
                }
            }
            catch (Exception)
            {
            	
            }
        }
        /// <summary>
        /// A positive direction lowers the index and a negative one raises it. If nothing is
        /// selected, currentIndex is -1, so either direction lands on index 0 after clamping.
        /// Example with five items: at index 4, direction -120 gives 5, which is clamped to 4, and
        /// SelectedItem then ignores the unchanged value.
        /// </summary>
        private void MoveSelectedMenuItem(int direction)
        {
            if (m_PopupMenu.Items.Count == 0)
                return;
            int currentIndex = m_PopupMenu.Items.IndexOf(m_SelectedItem);
            int selectedIndex = currentIndex;
            int nextIndex = direction > 0 ? (selectedIndex - 1) : (selectedIndex + 1);
            selectedIndex = nextIndex;
            if ((currentIndex == selectedIndex) )
            {
                return;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
            }
            else if (selectedIndex >= m_Items.Count)
            {
                selectedIndex = m_Items.Count - 1;
            }
            this.SelectedItem = m_PopupMenu.Items[selectedIndex].Tag;
            // Sets the menu's current item again after SelectedItem, so the menu's highlight
            // matches even when the setter returned early.
            m_PopupMenu.CurrentItem = m_PopupMenu.Items[selectedIndex];
        }
        public void OnItemAdded(object itemAdded)
        {
            // Adding a single item does not change the selection, unlike OnItemsAdded.
            PopupMenuItem menuItem = new PopupMenuItem(itemAdded.ToString());
            menuItem.Tag = itemAdded;
            m_PopupMenu.Items.Add(menuItem);
        }
        public void OnItemsAdded(List<object> itemsAdded)
        {
            List<PopupMenuItem> list = new List<PopupMenuItem>();
            foreach (object itemAdded in itemsAdded)
            {
                PopupMenuItem item = new PopupMenuItem(itemAdded.ToString());
                item.Tag = itemAdded;
                list.Add(item);
            }
            m_PopupMenu.Items.AddRange(list);
            // After a batch add, the first menu item is selected if the menu has no current item.
            if ((m_PopupMenu.CurrentItem == null))
            {
                this.SelectedItem = m_PopupMenu.Items[0].Tag;
            }
        }
        public void OnItemRemoved(object itemRemoved)
        {
            PopupMenuItem item = null;
            // The loop does not break, so if several Tags equal the object, the last one is
            // removed.
            foreach (PopupMenuItem menuItem in m_PopupMenu.Items)
            {
                if (menuItem.Tag.Equals(itemRemoved))
                {
                    item = menuItem;
                }
            }
            m_PopupMenu.Items.Remove(item);
            // If the menu reports no current item after the removal, selection falls back to the
            // first remaining item.
            if ((m_PopupMenu.CurrentItem == null) && m_PopupMenu.Items.Count > 0)
            {
                this.SelectedItem = m_PopupMenu.Items[0].Tag;
            }
        }
        public void OnItemsRemoved(List<object> itemsRemoved)
        {
            List<PopupMenuItem> items = new List<PopupMenuItem>();
            foreach (object itemRemoved in itemsRemoved)
            {
                // Each removed object takes only the first menu item whose Tag equals it. The
                // selection is not moved afterwards.
                foreach (PopupMenuItem item in m_PopupMenu.Items)
                {
                    if (item.Tag.Equals(itemRemoved))
                    {
                        items.Add(item);
                        break;
                    }
                }
            }
            m_PopupMenu.Items.RemoveRange(items);
        }
        public void OnItemUpdated(object value, int index)
        {
            PopupMenuItem item = new PopupMenuItem(value.ToString());
            item.Tag = value;
            // The old item is compared by reference before it is overwritten, so the selection can
            // follow the replacement.
            bool wasSelected = m_PopupMenu.Items[index] == m_SelectedItem;
            m_PopupMenu.Items[index] = item;
            if (wasSelected)
            {
                // The selection fields and text are updated directly, without going through
                // SelectedItem, so SelectedIndexChanged is not raised for an update.
                m_SelectedItem = item;
                m_PopupMenu.CurrentItem = item;
                this.Text = value.ToString();
            }
        }
    }
}
