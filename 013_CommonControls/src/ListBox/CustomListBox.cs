/*
 * A custom-drawn list box that keeps an item collection and a selection collection, and hands
 * painting to a shared presentation manager chosen by its draw style. Painting goes through a
 * presentation-info object whose item rectangles are then read for hit testing, paging, scrolling
 * and tooltips. The internal OnItem hooks recompute scroll bar visibility and ranges and repaint.
 * Mouse clicks and navigation keys rewrite the selection and raise SelectedIndexChanged, and
 * keyboard moves also shift the vertical scroll value. Mouse movement records the hovered item and
 * starts a background worker that waits for the hover to settle, then shows the item's Application
 * path in a tooltip on the UI thread.
 */
namespace CommonControls.ListBox
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using System.ComponentModel;
    using System.Threading;

    using CommonControls.Scroll;

    using Inkjet.Diagnostics.Logging;
    using Inkjet.DeviceSettings;

    using VScrollBar = CommonControls.Scroll.VScrollBar;
    using HScrollBar = CommonControls.Scroll.HScrollBar;
    using Application = Inkjet.DeviceSettings.Application;

    /// <summary>
    /// Summary description for ListBox.
    /// </summary>
    [DefaultEvent("SelectedIndexChanged")]
    public class CustomListBox : Control, IPresentationSeparated
    {
        public const int HoverEffectDelay = 600;

        /// <summary>
        /// Created in the constructor with this control as owner. Item indexes in this list drive
        /// keyboard moves, paging and Shift range selection.
        /// </summary>
        private readonly ListBoxObjectCollection m_Items;

        /// <summary>
        /// The last element is treated as the current item by TopItem, MoveCurrentItem and the
        /// paging methods. The first element is the anchor for Shift range selection.
        /// </summary>
        private readonly ListBoxObjectCollection m_SelectedItems;

        /// <summary>
        /// Rebuilt whenever ForeColor changes and exposed to drawing code through ForeColorBrush.
        /// </summary>
        private Brush m_ForeColorBrush;

        /// <summary>
        /// Backing delegate for SelectedIndexChanged. It is only invoked through
        /// FireSelectedChangedEvent.
        /// </summary>
        private event EventHandler m_SelectedIndexChanged;

        /// <summary>
        /// Row height in pixels. It is also the vertical scroll step, and rows per screen are
        /// computed as Height / m_ItemHeight, so it must be non-zero.
        /// </summary>
        private int m_ItemHeight = 18;

        /// <summary>
        /// Passed to the presenter in PresentationArgs on every paint. Its ItemRectangles map holds
        /// each item's rectangle in unscrolled content coordinates, which the hit-test and
        /// scrolling code offset by VScroll.Value.
        /// </summary>
        private ListBoxPresentationInfo m_PresentationInfo = new ListBoxPresentationInfo();

        private Color m_ForeColor = Color.FromArgb(186, 189, 189);

        private Font m_Font = new Font("Arial", 12, GraphicsUnit.Pixel);

        /// <summary>
        /// Only Y is recomputed, by ResetTextStartPoint. X is added to the widest text width when
        /// deciding whether horizontal scrolling is needed.
        /// </summary>
        private Point m_TextStartPoint = new Point(10, 2);

        private VScrollBar m_VScroll = new VScrollBar();

        private HScrollBar m_HScroll = new HScrollBar();

        private ListBoxStyle m_DrawStyle;

        private bool m_ShowIcon;

        private Size m_IconSize = new Size(15, 15);

        private int m_IconTextMargin = 5;

        /// <summary>
        /// While true, RefreshUI returns without repainting. The Shift range rebuild in
        /// OnMouseClick sets it so the selection can be refilled item by item, then repaints once.
        /// </summary>
        private bool m_SuspendRefresh;

        private ImageList m_ImageList = new ImageList();

        private bool m_MultiSelected;

        /// <summary>
        /// Runs the hover delay off the UI thread. RunHoverEffectWorker starts it only when it is
        /// not already busy.
        /// </summary>
        protected BackgroundWorker m_HoverEffectWorker = new BackgroundWorker();

        /// <summary>
        /// Written by OnMouseMove and OnMouseLeave on the UI thread and polled by the hover worker.
        /// Null means the mouse is not over an item.
        /// </summary>
        private ListViewItem m_CurrentMouseOverItem;

        /// <summary>
        /// Point.Empty means no earlier mouse position has been seen yet.
        /// </summary>
        private Point m_BackupMousePoint = Point.Empty;

        /// <summary>
        /// Its Tag holds the item whose path is currently shown.
        /// </summary>
        private readonly ToolTip m_Tooltip = new ToolTip();

        /// <summary>
        /// 3 by default and 0 for NoneBorderNoneStyle, as set by the constructor and the DrawStyle
        /// setter.
        /// </summary>
        private int m_BorderWidth = 3;

        /// <summary>
        /// Set while the selection is cleared after the item list becomes empty. Any removal notice
        /// reaching this control in that window returns at the guard instead of re-entering.
        /// </summary>
        private bool isRemoving;

        private bool m_EnableToolTip = true;

        /// <summary>
        /// InitializeProperties runs before the collections exist and does not touch them. The
        /// collections are created before the hover worker is hooked up.
        /// </summary>
        public CustomListBox()
        {
            this.InitializeControlStyles();
            this.InitializeProperties();
            this.m_Items = new ListBoxObjectCollection(this);
            this.m_SelectedItems = new ListBoxObjectCollection(this);
            this.InitializeHoverEffectWorker();
        }

        /// <summary>
        /// Combines user painting, double buffering and repaint on resize, so every size change
        /// redraws through OnPaint without flicker.
        /// </summary>
        private void InitializeControlStyles()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void InitializeProperties()
        {
            // At this point m_DrawStyle still holds the enum's default value, so the border
            // follows that style. The DrawStyle setter recomputes the border later.
            this.BorderWidth = this.m_DrawStyle == ListBoxStyle.NoneBorderNoneStyle ? 0 : 3;
            this.Controls.Add(this.VScroll);
            this.VScroll.ValueChanged += this.m_VScroll_ValueChanged;
            this.VScroll.Visible = false;
            this.VScroll.Minimum = 0;
            // One scroll step equals one row, so scroll values are multiples of the row height as
            // long as ItemHeight stays unchanged.
            this.VScroll.SmallChange = this.m_ItemHeight;
            this.VScroll.LargeChange = this.m_ItemHeight;
            // This is only a starting range from the size at construction.
            // UpdateScrollVisiableState later replaces Maximum based on the item count.
            this.VScroll.Maximum = this.Height - this.m_ItemHeight;
            this.VScroll.Location = new Point(this.Width - this.m_VScroll.Width, 0);
            this.VScroll.Height = this.Height;

            this.Controls.Add(this.HScroll);
            // The horizontal bar shares the vertical bar's handler, which only repaints.
            this.HScroll.ValueChanged += this.m_VScroll_ValueChanged;
            this.HScroll.Visible = false;
            this.HScroll.Minimum = 0;
            this.HScroll.SmallChange = 10;
            this.HScroll.LargeChange = 10;
            // Initial width-based range. UpdateScrollVisiableState resets Maximum from the widest
            // item text.
            this.HScroll.Maximum = this.Width - 2 * this.BorderWidth;
            this.HScroll.Location = new Point(this.BorderWidth, this.Height - this.BorderWidth - this.HScroll.Height);
            this.HScroll.Width = this.Width - 2 * this.BorderWidth;

            this.BackColor = Color.FromArgb(26, 26, 26);
            this.m_ForeColorBrush = new SolidBrush(this.m_ForeColor);
        }

        private void InitializeHoverEffectWorker()
        {
            this.m_HoverEffectWorker.DoWork += this.m_HoverEffectWorker_DoWork;
        }

        internal int BorderWidth
        {
            get
            {
                return this.m_BorderWidth;
            }

            set
            {
                this.m_BorderWidth = value;
            }
        }

        public ListBoxObjectCollection Items
        {
            get
            {
                return this.m_Items;
            }
        }

        public ListBoxObjectCollection SelectedItems
        {
            get
            {
                return this.m_SelectedItems;
            }
        }

        [Description("Gets or sets the height of each item displayed in the listBox.")]
        [Category("Appearance")]
        [DefaultValue(18)]
        public int ItemHeight
        {
            get
            {
                return this.m_ItemHeight;
            }

            set
            {
                if (this.m_ItemHeight == value)
                {
                    return;
                }

                // The text is re-centred vertically in the new row height before repainting.
                this.m_ItemHeight = value;
                this.ResetTextStartPoint();
                this.RefreshUI();
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets the color of the text of the listbox.")]
        [DefaultValue(typeof(Color), "189, 188, 188")]
        public new Color ForeColor
        {
            get
            {
                return this.m_ForeColor;
            }

            set
            {
                if (this.m_ForeColor == value)
                {
                    return;
                }

                this.m_ForeColor = value;
                // Each colour change creates a new brush, so the ForeColorBrush getter always
                // matches ForeColor.
                this.m_ForeColorBrush = new SolidBrush(this.m_ForeColor);
                this.RefreshUI();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush ForeColorBrush
        {
            get
            {
                return this.m_ForeColorBrush;
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets the font of the text of the listbox.")]
        [DefaultValue(typeof(Font), "Arial, 12px")]
        public new Font Font
        {
            get
            {
                return this.m_Font;
            }

            set
            {
                // A null or identical font is ignored, so Font never becomes null through this
                // setter.
                if (this.m_Font == value || value == null)
                {
                    return;
                }

                this.m_Font = value;
                this.ResetTextStartPoint();
                this.RefreshUI();
            }
        }

        [Browsable(false)]
        public Point TextStartPoint
        {
            get
            {
                return this.m_TextStartPoint;
            }

            set
            {
                this.m_TextStartPoint = value;
            }
        }

        /// <summary>
        /// Returns the last selected item, which is the current item for keyboard moves, not the
        /// first visible row.
        /// </summary>
        [Browsable(false)]
        public ListViewItem TopItem
        {
            get
            {
                if (this.m_SelectedItems.Count <= 0)
                {
                    return null;
                }

                return this.m_SelectedItems[this.m_SelectedItems.Count - 1];
            }

            // With exactly one selected item it is replaced in place. Otherwise the selection is
            // cleared and set to the value. SelectedIndexChanged is raised even when the value
            // equals the current item.
            set
            {
                if (this.m_SelectedItems.Count == 1)
                {
                    this.m_SelectedItems[0] = value;
                }
                else
                {
                    this.m_SelectedItems.Clear();
                    this.m_SelectedItems.Add(value);
                }

                this.FireSelectedChangedEvent(new EventArgs());
            }
        }

        internal VScrollBar VScroll
        {
            get
            {
                return this.m_VScroll;
            }

            set
            {
                this.m_VScroll = value;
            }
        }

        [Category("Appearence")]
        [DefaultValue(typeof(ListBoxStyle), "BlackFadeStyle")]
        [Description("Indicates the drwaing style of the CustomListBox.")]
        public ListBoxStyle DrawStyle
        {
            get
            {
                return this.m_DrawStyle;
            }

            // The style's integer value selects the drawing in PresentationManager.Draw. Switching
            // to or from NoneBorderNoneStyle changes the border width used for scroll bar layout.
            set
            {
                if (this.m_DrawStyle == value)
                {
                    return;
                }

                this.m_DrawStyle = value;
                this.BorderWidth = value == ListBoxStyle.NoneBorderNoneStyle ? 0 : 3;
                this.RefreshUI();
            }
        }
        
        [DefaultValue(false)]
        [Category("Appearence")]
        [Description("Indicates whether to show image before every item.")]
        public bool ShowIcon
        {
            get
            {
                return this.m_ShowIcon;
            }

            set
            {
                if (this.m_ShowIcon == value)
                {
                    return;
                }

                this.m_ShowIcon = value;
                this.RefreshUI();
            }
        }
        
        [Category("Appearence")]
        [DefaultValue(typeof(Size), "15, 15")]
        [Description("Indicates the size of icons shown before every item.")]
        public Size IconSize
        {
            get
            {
                return this.m_IconSize;
            }

            set
            {
                if (this.m_IconSize == value)
                {
                    return;
                }

                this.m_IconSize = value;
                this.RefreshUI();
            }
        }

        [Description("Indicates the distance between the icon and item text.")]
        [DefaultValue(5)]
        [Category("Appearence")]
        public int IconTextMargin
        {
            get
            {
                return this.m_IconTextMargin;
            }

            set
            {
                if (this.m_IconTextMargin == value)
                {
                    return;
                }

                this.m_IconTextMargin = value;
                this.RefreshUI();
            }
        }

        [Browsable(false)]
        public ImageList ImageList
        {
            get
            {
                return this.m_ImageList;
            }

            set
            {
                if (this.m_ImageList == value)
                {
                    return;
                }

                this.m_ImageList = value; 
                this.RefreshUI();
            }
        }
        
        [Description("Gets or sets a value indicating whether multiple items can be selected.")]
        public bool MultiSelect
        {
            get
            {
                return this.m_MultiSelected;
            }

            // Only affects how OnMouseClick treats Ctrl and Shift. No repaint is needed because
            // the selection is unchanged.
            set
            {
                if (this.m_MultiSelected == value)
                {
                    return;
                }

                this.m_MultiSelected = value;
            }
        }

        public HScrollBar HScroll
        {
            get
            {
                return this.m_HScroll;
            }

            set
            {
                this.m_HScroll = value;
            }
        }
        
        [Category("Appearence")]
        [DefaultValue(true)]
        [Description("Indicates whether to show the tooltip or not.")]
        public bool EnableToolTip
        {
            get
            {
                return this.m_EnableToolTip;
            }

            // Checked only when the hover worker is about to start. Turning it off does not hide a
            // tooltip that is already shown.
            set
            {
                this.m_EnableToolTip = value;
            }
        }

        public event EventHandler SelectedIndexChanged
        {
            add
            {
                this.m_SelectedIndexChanged += value;
            }

            remove
            {
                this.m_SelectedIndexChanged -= value;
            }
        }

        /// <summary>
        /// Scrolls vertically so that the item lies inside the control. If the item has no recorded
        /// rectangle yet, a full paint into a fresh Graphics is run and the map is checked again.
        /// The method returns quietly if the rectangle is still missing.
        /// </summary>
        public void EnsureVisible(ListViewItem item)
        {
            if (item == null)
            {
                return;
            }

            if (this.m_PresentationInfo.ItemRectangles.ContainsKey(item) == false)
            {
                Graphics graphics = this.CreateGraphics();
                var clipRect = new Rectangle(0, 0, this.Width, this.Height);
                this.PerformPainting(graphics, clipRect);
            }

            if (this.m_PresentationInfo.ItemRectangles.ContainsKey(item) == false)
            {
                return;
            }

            // 클라이언트 영역
            int hValue = this.m_HScroll.Visible ? this.m_HScroll.Value : 0;
            int vValue = this.m_VScroll.Visible ? this.m_VScroll.Value : 0;
           
            // The visible window in content coordinates, built from the scroll values and the full
            // control size.
            Rectangle clientRect = new Rectangle(hValue, vValue, this.Width, this.Height);

            Rectangle itemRect = this.m_PresentationInfo.ItemRectangles[item];

            // Example for an item above the view: Top 180, ItemHeight 18 and Value 200 give a new
            // Value of 162. The item then sits one row below the top edge. The new Value is never
            // below Minimum.
            if (itemRect.Top < clientRect.Top)
            {
                this.m_VScroll.Value = Math.Max(itemRect.Top - this.ItemHeight, this.m_VScroll.Minimum);
                return;
            }

            // Example for an item below the view: Height 100, ItemHeight 18 and Bottom 198 give a
            // Value of 116. The item bottom then lands at 82, leaving one row free below it. The
            // Value is capped at Maximum minus LargeChange.
            if (itemRect.Bottom > clientRect.Bottom)
            {
                this.m_VScroll.Value = Math.Min(itemRect.Bottom - this.Height + this.ItemHeight, this.m_VScroll.Maximum - this.m_VScroll.LargeChange);
            }
        }

        /// <summary>
        /// Drawing is delegated to the presenter for the current style with the shared presentation
        /// info. Exceptions are logged rather than rethrown, so a drawing failure does not escape
        /// the paint message.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            try
            {
                PresentationArgs args = new PresentationArgs(pevent.Graphics, pevent.ClipRectangle);
                args.PresenatationInfo = this.m_PresentationInfo;

                PresentationManager.Instance.Draw(this, (int)this.m_DrawStyle, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        /// <summary>
        /// Hit testing runs first. A click on empty space clears the selection and raises the event
        /// even if nothing was selected.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // 아이템 클릭여부
            var item = this.HitItem(e.Location);
            if (item == null)
            {
                this.m_SelectedItems.Clear();
                this.FireSelectedChangedEvent(e);

                return;
            }

            if (this.ClientRectangle.Contains(e.Location) == false)
            {
                return;
            }

            var listItem = item;
            // Without MultiSelect, or with no modifier held, any click makes the clicked item the
            // only selection. With MultiSelect and only Alt held, neither branch below applies and
            // nothing changes.
            if (this.m_MultiSelected == false || (ModifierKeys == Keys.None))
            {
                this.m_SelectedItems.Clear();
                this.m_SelectedItems.Add(listItem);
                this.FireSelectedChangedEvent(e);

                return;
            }

            // Ctrl only adds an item and never removes an already selected one. The Shift check
            // below still runs, so Ctrl+Shift does both.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Ctrl 다중 선택
                if (!this.m_SelectedItems.Contains(listItem))
                {
                    this.m_SelectedItems.Add(listItem);
                    this.FireSelectedChangedEvent(e);
                }

            }

            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                // Shift 다중 선택
                this.m_SuspendRefresh = true;
                if (this.m_SelectedItems.Count <= 0)
                {
                    this.m_SuspendRefresh = false;
                    this.m_SelectedItems.Add(listItem);
                    this.FireSelectedChangedEvent(e);

                    return;
                }

                // The anchor is the first selected item. The range is added from the anchor toward
                // the clicked item, so the anchor stays first and the clicked item becomes last
                // and current. Example: anchor 5 and click 2 add items 5, 4, 3 and 2.
                ListViewItem startItem = this.m_SelectedItems[0];
                int start = this.m_Items.IndexOf(startItem);
                int end = this.m_Items.IndexOf(listItem);
                this.m_SelectedItems.Clear();

                // 최초 선택한 아이템 인덱스가 더 작음
                if (start <= end)
                {
                    for (int i = start; i <= end; i++)
                    {
                        this.m_SelectedItems.Add(this.m_Items[i]);
                    }
                }
                else
                {
                    // 상단으로 선택 확대
                    for (int i = start; i >= end; i--)
                    {
                        this.m_SelectedItems.Add(this.m_Items[i]);
                    }
                }


                this.m_SuspendRefresh = false;
                this.RefreshUI();
                this.FireSelectedChangedEvent(e);
            }
        }

        /// <summary>
        /// Up and Left pass direction 1, which moves to the previous index. Down and Right move to
        /// the next index. The event is raised for every handled key even when the selection did
        /// not change. Returning true stops further processing of these keys.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var keyCode = keyData;
            switch (keyCode)
            {
                case Keys.Up:
                case Keys.Left:
                    this.MoveCurrentItem(1);
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;

                case Keys.Down:
                case Keys.Right:
                    this.MoveCurrentItem(-1);
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;

                case Keys.PageUp:
                    this.MovePageUp();
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;

                case Keys.Home:
                    this.MoveToStartItem();
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;

                case Keys.PageDown:
                    this.MovePageDown();
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;

                case Keys.End:
                    this.MoveToLastItem();
                    this.FireSelectedChangedEvent(new EventArgs());
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Taking focus on hover lets the arrow, Page and Home/End keys reach ProcessDialogKey
            // without a click.
            this.Focus(); // 포커스 주기
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // With the hovered item cleared, a running hover worker restarts its wait, and
            // ShowToolTip then sees null and hides the tooltip.
            this.m_CurrentMouseOverItem = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Both bars were wired to the same handler in InitializeProperties, so both are
            // unhooked here.
            this.VScroll.ValueChanged -= this.m_VScroll_ValueChanged;
            this.HScroll.ValueChanged -= this.m_VScroll_ValueChanged;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The bars are placed for the new size before their visibility and ranges are
            // recomputed.
            this.UpdateScrollSizeLocation();
            this.UpdateScrollVisiableState();
        }

        /// <summary>
        /// Each wheel event moves three rows against the sign of Delta, whatever its size. Example:
        /// SmallChange 18 and Delta 120 give an increment of -54. The result is clamped to the
        /// range from Minimum to Maximum minus SmallChange.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (this.VScroll.Visible == false)
            {
                return;
            }

            // Increment value for each mouse wheel scroll
            int increment = -3 * Math.Sign(e.Delta) * this.VScroll.SmallChange;
            int value = Math.Min(this.VScroll.Value + increment, this.VScroll.Maximum - this.VScroll.SmallChange);
            value = Math.Max(value, this.VScroll.Minimum);
            this.VScroll.Value = value;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The first move after construction only records a location, so it never starts the
            // hover logic.
            if (this.m_BackupMousePoint.IsEmpty)
            {
                this.m_BackupMousePoint = e.Location;
                return;
            }

            // The coordinates are integers, so the 0.2 threshold means any change of at least one
            // pixel. A repeated move event at the same point is ignored.
            bool isMouseMoved = Math.Abs(this.m_BackupMousePoint.X - e.Location.X) > 0.2f || Math.Abs(this.m_BackupMousePoint.Y - e.Location.Y) > 0.2f;            
            this.m_BackupMousePoint = e.Location;

            if (isMouseMoved == false)
            {
                return;
            }

            // 마우스 직전 위치를 이용하므로 마우스 움직임이 아닌 경우
            // 툴팁이 뜨지 않음
            ListViewItem item = this.HitItem(e.Location);
            // The hover item is updated before the worker runs, so a worker that is already busy
            // picks up the new item through the shared field.
            this.m_CurrentMouseOverItem = item;
            this.RunHoverEffectWorker();

            if (item == null)
            {
                this.HideTooltip();
            }
        }

        /// <summary>
        /// The worker is not restarted while busy. The running worker notices item changes itself
        /// and restarts its own count.
        /// </summary>
        private void RunHoverEffectWorker()
        {
            if (this.m_EnableToolTip == false)
            {
                return;
            }
            if (this.m_HoverEffectWorker.IsBusy == false)
            {
                this.m_HoverEffectWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread. The hovered item must stay the same for 37 consecutive 16 ms
        /// polls, roughly 592 ms, before ShowToolTip is called. Any change sets i to -1, which the
        /// loop increment turns into 0 so the full wait starts over.
        /// </summary>
        private void m_HoverEffectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ListViewItem currentItem = this.m_CurrentMouseOverItem;
            for (int i = 0; i < 37; i++)
            {
                Thread.Sleep(16);

                if (currentItem != this.m_CurrentMouseOverItem)
                {
                    // currentItem 도 업데이트 시켜줌
                    currentItem = this.m_CurrentMouseOverItem;

                    // i = 0이라고 초기화하면 다시 0부터 시작되므로 -1로 초기화
                    i = -1;
                }
            }

            this.ShowToolTip();
        }

        /// <summary>
        /// Called from the worker, so the call is re-posted asynchronously to the UI thread. A null
        /// hover item or an item without a recorded rectangle hides the tooltip instead.
        /// </summary>
        protected virtual void ShowToolTip()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ShowToolTip));
                return;
            }

            ListViewItem item = this.m_CurrentMouseOverItem;
            if (item == null)
            {
                this.HideTooltip();
                return;
            }

            // 이미 툴팁이 떠있는 경우 
            if (this.m_Tooltip.Active == true && this.m_Tooltip.Tag != item)
            {
                this.HideTooltip();
            }

            if (this.m_PresentationInfo.ItemRectangles.ContainsKey(this.m_CurrentMouseOverItem) == false)
            {
                this.HideTooltip();
                return;
            }

            Rectangle clientRectangle = this.ClientRectangle;
            clientRectangle.Offset(this.m_HScroll.Value, this.m_VScroll.Value);

            Rectangle itemRectangle = this.m_PresentationInfo.ItemRectangles[this.m_CurrentMouseOverItem];
            // The client area is moved by the scroll values into content space, where item
            // rectangles are stored. If the item is not fully inside the client area, for example
            // when partly hidden or under the vertical scroll bar, no tooltip is shown.
            Rectangle itemRect = new Rectangle(itemRectangle.Left, itemRectangle.Top, itemRectangle.Width, itemRectangle.Height);

            // VScrollBar 위로 마우스가 위치하는 경우
            if (clientRectangle.Contains(itemRect) == false)
            {
                this.HideTooltip();
                return;
            }

            // The tooltip is anchored 10 px right of the item's left edge and just below its
            // bottom. It is converted from content to client coordinates by subtracting both
            // scroll values.
            Point px = new Point(itemRectangle.X + 10 - this.m_HScroll.Value, itemRectangle.Bottom - this.m_VScroll.Value);

            this.m_Tooltip.Tag = item;
            // The text is the Path of the Application stored in the item's Tag. Any other Tag
            // falls back to the path of a new Application.
            var app = item.Tag is Application ? (Application)item.Tag : new Application();
            string path = app.Path;
           
            this.m_Tooltip.Show(path, this, px);
        }

        /// <summary>
        /// Marshals synchronously to the UI thread when needed. The tooltip is only hidden when
        /// Active, and any exception thrown while hiding is swallowed.
        /// </summary>
        protected virtual void HideTooltip()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.HideTooltip));
                return;
            }

            try
            {
                if (this.m_Tooltip.Active == true)
                {
                    this.m_Tooltip.Tag = null;
                    this.m_Tooltip.Hide(this);
                }
            }
            catch (Exception)
            {
                // Tooltip 삭제하다가 Exception이 쌓여져있었음.
            }
        }

        /// <summary>
        /// The current item is the last selected one, or index 0 when nothing is selected. A
        /// positive direction moves up one index. The result is clamped to the list. Example: an
        /// empty list clamps to 0, equals the index and returns. Any change collapses a
        /// multi-selection to one item.
        /// </summary>
        private void MoveCurrentItem(int direction)
        {
            int index = 0;
            if (this.m_SelectedItems.Count > 0)
            {
                ListViewItem currentItem = this.m_SelectedItems[this.m_SelectedItems.Count - 1];
                index = this.m_Items.IndexOf(currentItem);
            }

            int newIndex = direction > 0 ? index - 1 : index + 1;

            // Max값 제한
            newIndex = Math.Min(this.m_Items.Count - 1, newIndex);
            
            // Min값 제한
            newIndex = Math.Max(0, newIndex);

            if (newIndex == index)
            {
                return;
            }

            ListViewItem newItem = this.m_Items[newIndex];
            this.m_SelectedItems.Clear();
            this.m_SelectedItems.Add(newItem);

            // 스크롤이 사용되는 경우
            if (this.VScroll.Visible)
            {
                // Only scrolls when the vertical bar is visible, because otherwise every item is
                // already on screen.
                this.SetScrollValue(index, newIndex);
            }
        }

        private void MoveToLastItem()
        {
            if (this.m_Items.Count <= 0)
            {
                return;
            }

            this.m_SelectedItems.Clear();
            this.m_SelectedItems.Add(this.m_Items[this.m_Items.Count - 1]);
            // Uses the same upper bound, Maximum minus SmallChange, as the wheel and
            // SetScrollValue, so the end position is consistent.
            this.VScroll.Value = this.VScroll.Maximum - this.m_VScroll.SmallChange;
        }

        private void MoveToStartItem()
        {
            if (this.m_Items.Count <= 0)
            {
                return;
            }

            this.m_SelectedItems.Clear();
            this.m_SelectedItems.Add(this.m_Items[0]);
            this.VScroll.Value = 0;
        }

        /// <summary>
        /// One page is rows per screen minus one. Unless the current item is already in the top
        /// row, the move stops no higher than the index from GetShownFirstItemIndex. Example:
        /// Height 180, ItemHeight 18, Value 0 and current index 5 give page 9 and a raw target of
        /// -4. The top-row index 0 wins, so item 0 is selected. The method reads item rectangles,
        /// so it relies on an earlier paint.
        /// </summary>
        private void MovePageUp()
        {
            if (this.m_Items.Count <= 0)
            {
                return;
            }

            int page = this.Height / this.m_ItemHeight - 1;
            int currentIndex = this.m_SelectedItems.Count > 0 ? this.m_Items.IndexOf(this.m_SelectedItems[this.m_SelectedItems.Count - 1]) : 0;

            // 표시된 아이템 범위안에 항목렉탕글이 존재하지 않는 경우
            int newIndex = currentIndex - page;
            if (this.IsShownFirstItem(this.m_Items[currentIndex]) == false)
            {
                int last = this.GetShownFirstItemIndex();
                newIndex = Math.Max(currentIndex - page, last);
            }

            newIndex = Math.Max(0, newIndex);
            if (newIndex == currentIndex)
            {
                return;
            }

            ListViewItem newItem = this.m_Items[newIndex];
            this.m_SelectedItems.Clear();
            this.m_SelectedItems.Add(newItem);
            this.SetScrollValue(currentIndex, newIndex);
        }

        /// <summary>
        /// Mirror of MovePageUp. Unless the current item already reaches the last visible row, the
        /// move stops at the index from GetShownLastItemIndex. The result is then clamped to the
        /// last index.
        /// </summary>
        private void MovePageDown()
        {
            if (this.m_Items.Count <= 0)
            {
                return;
            }

            int page = this.Height / this.m_ItemHeight - 1;
            int currentIndex = this.m_SelectedItems.Count > 0 ? this.m_Items.IndexOf(this.m_SelectedItems[this.m_SelectedItems.Count - 1]) : 0;
            var item = this.m_Items[currentIndex];

            // 표시된 아이템 범위안에 항목렉탕글이 존재하지 않는 경우
            int newIndex = currentIndex + page;
            if (this.IsShownLastItem(item) == false)
            {
                int last = this.GetShownLastItemIndex();
                newIndex = Math.Min(currentIndex + page, last);
            }

            newIndex = Math.Min(this.m_Items.Count - 1, newIndex);
            if (newIndex == currentIndex)
            {
                return;
            }

            ListViewItem newItem = this.m_Items[newIndex];
            this.m_SelectedItems.Clear();
            this.m_SelectedItems.Add(newItem);
            this.SetScrollValue(currentIndex, newIndex);
        }

        /// <summary>
        /// Applies only the vertical scroll offset to each stored rectangle. It returns the first
        /// match in the map's enumeration order, or null.
        /// </summary>
        private ListViewItem HitItem(Point mouseLocation)
        {
            foreach (KeyValuePair<ListViewItem, Rectangle> pair in this.m_PresentationInfo.ItemRectangles)
            {
                Rectangle itemRect = pair.Value;
                Rectangle itemRectWithScroll = new Rectangle(
                    itemRect.Left,
                    itemRect.Top - this.VScroll.Value,
                    itemRect.Width,
                    itemRect.Height);

                if (itemRectWithScroll.Contains(mouseLocation))
                {
                    return pair.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Centres the text vertically in a row using the first item's measured height. Example:
        /// ItemHeight 18 and text height 14 give Y = 2. With no items, or a null first item, the
        /// point is left as it was.
        /// </summary>
        private void ResetTextStartPoint()
        {
            if (this.m_Items.Count <= 0 || this.m_Items[0] == null)
            {
                // Do nothing
                return;
            }

            Size textSize = TextRenderer.MeasureText(this.m_Items[0].ToString(), this.m_Font);
            this.m_TextStartPoint.Y = (this.m_ItemHeight - textSize.Height) / 2;
        }

        private void UpdateScrollVisiableState()
        {
            // Guards calls that can arrive before the constructor assigns m_Items.
            if (this.m_Items == null)
            {
                return;
            }

            // Vertical ScrollBar
            this.VScroll.Visible = this.m_Items.Count * this.m_ItemHeight > this.Height;

            // +1은 스크롤 바 하단의 여백을 상정해두기 위함
            int countPerScreen = this.Height / this.m_ItemHeight;
            int maxCount = this.m_Items.Count - countPerScreen + 1;

            // ScrollBar Maximum값 재설정
            this.VScroll.Maximum = maxCount * this.m_ItemHeight;

            // Horizontal ScrollBar
            int textLength = this.GetTextLength() + this.m_TextStartPoint.X;
            if (this.m_ShowIcon)
            {
                textLength = textLength + this.m_IconSize.Width + this.m_IconTextMargin;
            }

            // 가로 스크롤을 표시하는 경우
            this.m_HScroll.Visible = (this.Width - 2 * this.BorderWidth - this.m_VScroll.Width) < textLength;
            if ((this.Width - 2 * this.BorderWidth - this.m_VScroll.Width) < textLength)
            {
                // 뒤에 약간 여백을 남겨두기 위해 + 20px
                this.m_HScroll.Maximum = textLength - (this.Width - this.m_VScroll.Width) + 20;
            }
        }

        /// <summary>
        /// Positions both bars just inside the border, with the vertical bar 2 px to the right and
        /// the horizontal bar 2 px lower. The vertical bar's height always leaves room for the
        /// horizontal bar.
        /// </summary>
        private void UpdateScrollSizeLocation()
        {
            int borderWidth = this.BorderWidth == 0 ? 2 : this.BorderWidth;//가로 스크롤 바가 display되지 않는 문제를 해결하기 위해

            // VScrollBar의 Width만큼 이전에 표시되는지 확인해야함(Left는 좌상단 y값은 상단 테두리 뒤, 좌단 테두리 뒤로 넘어가지 않도록 설정)
            this.m_VScroll.Location = new Point(this.Width - this.m_VScroll.Width - borderWidth + 2, borderWidth);
            this.m_VScroll.Height = this.Height - borderWidth - this.m_HScroll.Height;

            this.m_HScroll.Location = new Point(borderWidth, this.Height - borderWidth - this.m_HScroll.Height + 2);
            this.m_HScroll.Width = this.Width - borderWidth - this.m_VScroll.Width;
        }

        /// <summary>
        /// Shared by both scroll bars. Any scroll value change repaints, and that repaint applies
        /// the new offsets.
        /// </summary>
        private void m_VScroll_ValueChanged(object sender, EventArgs e)
        {
            this.RefreshUI();
        }

        /// <summary>
        /// Refresh invalidates and repaints at once, so every property change or scroll step
        /// redraws synchronously unless suspended.
        /// </summary>
        private void RefreshUI()
        {
            if (this.m_SuspendRefresh)
            {
                return;
            }

            this.Refresh();
        }

        /// <summary>
        /// Called after the selection moves from beforeIndex to afterIndex. The first and last
        /// items scroll fully to the top or bottom. Otherwise it scrolls only when the old item was
        /// at the edge in the direction of travel, by one row per index moved. Example: Value 36
        /// and a move from 11 to 20 add 9 × 18 = 162, capped at Maximum minus SmallChange.
        /// </summary>
        private void SetScrollValue(int beforeIndex, int afterIndex)
        {
            ListViewItem prevItem = this.m_Items[beforeIndex];

            var moveInterval = Math.Abs(beforeIndex - afterIndex);

            // 맨 처음과 마지막 아이템인 경우
            if (afterIndex == 0)
            {
                this.VScroll.Value = 0;
                return;
            }

            if (afterIndex == this.m_Items.Count - 1)
            {
                this.VScroll.Value = this.VScroll.Maximum - this.VScroll.SmallChange;
                return;
            }

            // 아랫방향으로 들어온 명령
            if (this.IsShownLastItem(prevItem) == true && afterIndex > beforeIndex)
            {
                int afterValue = Math.Min(this.VScroll.Value + this.VScroll.SmallChange * moveInterval, this.VScroll.Maximum - this.VScroll.SmallChange);
                this.VScroll.Value = afterValue;
            }
            else if (this.IsShownFirstItem(prevItem) == true && afterIndex < beforeIndex)
            {
                int afterValue = Math.Max(this.VScroll.Value - this.VScroll.SmallChange * moveInterval, this.VScroll.Minimum);
                this.VScroll.Value = afterValue;
            }
        }

        /// <summary>
        /// Returns true when every item fits on one screen. Otherwise the item's on-screen bottom
        /// is compared with the recorded Top of the item at index countPerScreen. Items at or below
        /// that line also return true.
        /// </summary>
        private bool IsShownLastItem(ListViewItem item)
        {
            Rectangle itemRect = this.m_PresentationInfo.ItemRectangles[item];

            Rectangle realItemRect = new Rectangle(
                itemRect.Left,
                itemRect.Top - this.VScroll.Value,
                itemRect.Width,
                itemRect.Height);
            int countPerScreen = this.Height / this.m_ItemHeight;
            if (countPerScreen >= this.m_Items.Count)
            {
                return true;
            }

            Rectangle lastItemRectangle = this.m_PresentationInfo.ItemRectangles[this.m_Items[countPerScreen]];

            if (realItemRect.Bottom >= lastItemRectangle.Top)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the item's on-screen bottom is within the first row height, so items
        /// above the view count too. Example: Value 36 and an item spanning 36 to 54 give a bottom
        /// of 18, which is true.
        /// </summary>
        private bool IsShownFirstItem(ListViewItem item)
        {
            Rectangle itemRect = this.m_PresentationInfo.ItemRectangles[item];

            Rectangle realItemRect = new Rectangle(
                itemRect.Left,
                itemRect.Top - this.VScroll.Value,
                itemRect.Width,
                itemRect.Height);

            if (realItemRect.Bottom <= this.m_ItemHeight)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only reached from MovePageDown after IsShownLastItem returned false, which implies Count
        /// &gt; countPerScreen, so the indexer below is in range. It returns the first item whose
        /// on-screen rectangle spans the reference line.
        /// </summary>
        private int GetShownLastItemIndex()
        {
            int countPerScreen = this.Height / this.m_ItemHeight;
            Rectangle lastItemRectangle = this.m_PresentationInfo.ItemRectangles[this.m_Items[countPerScreen]];

            for (int i = 0; i < this.m_Items.Count; i++)
            {
                ListViewItem item = this.m_Items[i];
                Rectangle itemRect = this.m_PresentationInfo.ItemRectangles[item];
                Rectangle realItemRect = new Rectangle(
                    itemRect.Left,
                    itemRect.Top - this.VScroll.Value,
                    itemRect.Width,
                    itemRect.Height);

                if (realItemRect.Top <= lastItemRectangle.Top && realItemRect.Bottom >= lastItemRectangle.Top)
                {
                    return i;
                }
            }

            // 실패했을 시 초기 Index보냄
            return 0;
        }

        /// <summary>
        /// Looks only at the first countPerScreen items for one that lies wholly within the top row
        /// on screen. It returns 0 when none does.
        /// </summary>
        private int GetShownFirstItemIndex()
        {
            int countPerScreen = this.Height / this.m_ItemHeight;
            for (int i = 0; i < countPerScreen; i++)
            {
                ListViewItem item = this.m_Items[i];
                Rectangle itemRect = this.m_PresentationInfo.ItemRectangles[item];
                Rectangle realItemRect = new Rectangle(
                    itemRect.Left,
                    itemRect.Top - this.VScroll.Value,
                    itemRect.Width,
                    itemRect.Height);

                if (realItemRect.Bottom <= this.m_ItemHeight && realItemRect.Top >= 0)
                {
                    return i;
                }
            }

            // 실패했을 시 초기 Index보냄
            return 0;
        }

        private void FireSelectedChangedEvent(EventArgs e)
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler eh = this.m_SelectedIndexChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Widest item text in pixels with the current Font, or 0 for an empty list.
        /// </summary>
        private int GetTextLength()
        {
            int length = 0;
            foreach (ListViewItem item in this.Items)
            {
                int l = TextRenderer.MeasureText(item.Text, this.Font).Width;
                length = Math.Max(l, length);
            }

            return length;
        }

        /// <summary>
        /// The same drawing path as OnPaint, but on a caller-supplied Graphics. EnsureVisible uses
        /// it to get rectangles for items not yet painted.
        /// </summary>
        private void PerformPainting(Graphics graphics, Rectangle clipRectangle)
        {
            try
            {
                PresentationArgs args = new PresentationArgs(graphics, clipRectangle);
                args.PresenatationInfo = this.m_PresentationInfo;

                PresentationManager.Instance.Draw(this, (int)this.m_DrawStyle, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        internal void OnItemRemoved(ListViewItem item)
        {
            if (this.isRemoving)
            {
                return;
            }

            // Dropping the rectangle keeps hit tests and tooltips from finding the removed item.
            this.m_PresentationInfo.ItemRectangles.Remove(item);
            this.UpdateScrollVisiableState();

            // The selection is cleared and the event raised only when the list becomes empty. The
            // guard is held around the clear.
            if (this.m_Items.Count == 0)
            {
                // Selecteditems가 채워지지 않는 문제를 해결하기 위함.
                this.isRemoving = true;
                this.m_SelectedItems.Clear();
                this.FireSelectedChangedEvent(EventArgs.Empty);
                this.isRemoving = false;
            }

            this.RefreshUI();
        }

        /// <summary>
        /// Adding items can change both scroll ranges, but the text start point is not re-measured
        /// here.
        /// </summary>
        internal void OnItemAdded(ListViewItem item)
        {
            this.UpdateScrollVisiableState();
            this.RefreshUI();
        }

        /// <summary>
        /// Only repaints. The scroll ranges and the presentation rectangles are not recomputed for
        /// an updated item.
        /// </summary>
        internal void OnItemUpdated(ListViewItem value, int index)
        {
            this.RefreshUI();
        }

        internal void OnItemsAdded(List<ListViewItem> adds)
        {
            this.UpdateScrollVisiableState();
            this.RefreshUI();
        }

        internal void OnItemsRemoved(List<ListViewItem> removes)
        {
            if (this.isRemoving)
            {
                return;
            }

            this.UpdateScrollVisiableState();

            if (this.m_Items.Count == 0)
            {
                // Selecteditems가 채워지지 않는 문제를 해결하기 위함.
                this.isRemoving = true;
                this.m_SelectedItems.Clear();
                this.FireSelectedChangedEvent(EventArgs.Empty);
                this.isRemoving = false;
            }

            this.RefreshUI();
        }
    }
}
