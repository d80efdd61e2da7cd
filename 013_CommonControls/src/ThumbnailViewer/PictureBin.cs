using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// A picture bin is an user control which is designed to view pictures in the form
    /// of thumbnails and show/previews a picture when the mouse hovers over a thumbnail. 
    /// In addition, a picture can also be moved to another picture bin by drrag and drop.
    /// </summary>
    public class PictureBin : ThumbnailViewBase
    {
        /// <summary>
        /// Milliseconds the pointer must rest on one thumbnail before the preview pops up. The
        /// worker below waits 37 ticks of 16 ms (592 ms), which comes close to this value but does
        /// not read it.
        /// </summary>
        public const int HoverEffectDelay = 600;

        /// <summary>
        /// A worker to determine how long the mouse hovers on a thumb nail.
        /// </summary>
        private readonly BackgroundWorker m_HoverEffectWorker = new BackgroundWorker();

        /// <summary>
        /// Kept apart from the scroll bar's own Visible flag so that ThumbnailViewRectangle can
        /// subtract the bar height even before the control is shown.
        /// </summary>
        private bool m_ShowScrollBar = true;

        private CommonControls.Scroll.HScrollBar m_ScrollBar;
        private readonly ImagePopUpForm m_ImagePopupForm = new ImagePopUpForm();

        /// <summary>
        /// Occurs when the scroll position has been changed. 
        /// </summary>
        [Description("Occurs when the scroll position of the picture bin has been changed.")]
        public event EventHandler<ScrollPositionChangedEventArgs> ScrollPositionChanged;

        public PictureBin()
        {
            // The scroll bar has to exist before anything else runs, because OnResize,
            // UpdateFromPresentationInfo and ThumbnailViewRectangle all read m_ScrollBar.
            InitializeScrollBar();
            InitializeHoverEffectWorker();

            // The hover preview is off by default, matching the DefaultValue(false) on
            // EnableHoverPopup.
            EnableHoverPopup = false;  
            ShowDraggingEffect = true;
        }

        /// <summary>
        /// Adjusts the scroll position so that the focused item become fully visible 
        /// in the thumbnail view.
        /// </summary>
        protected override void AdjustScrollPositionForFocusedItem()
        {
            if (FocusedItem == null || !PresentationInfo.ThumbnailItemPresentationInfos.ContainsKey(FocusedItem))
            {
                return;
            }

            Rectangle thumbnailViewRectangle = ThumbnailViewRectangle;
            // The view rectangle is in client coordinates while item rectangles are in strip
            // coordinates, so it is shifted by the scroll offset first. For example, at offset 300
            // a 400 px view covers strip x 300 to 700.
            thumbnailViewRectangle.X += m_ScrollBar.Value;

            Rectangle thumbnailItemRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailItemRectangle;

            if (thumbnailViewRectangle.Contains(thumbnailItemRectangle))
            {
                return;
            }

            int originalPosition = PresentationInfo.ScrollPosition.X;

            // This compares against the control Width, not the view width. A focused item wider
            // than the control is always aligned by its left edge, so its start stays visible.
            if (thumbnailItemRectangle.Width > Width || thumbnailItemRectangle.Left < thumbnailViewRectangle.Left)
            {
                //When the thumbnail item is wider than the thumbnail view, or the left side of the former 
                //is outside the thumbnail view rectangle, the left side of the thumbnail item is aligned with 
                //the thumbnail view rectangle. 
                PresentationInfo.ScrollPosition.X -= (thumbnailViewRectangle.Left - thumbnailItemRectangle.Left);
            }
            else if (thumbnailItemRectangle.Right > thumbnailViewRectangle.Right)
            {
                //When the thumbnail item is thinner than the thumbnail view, and the right side of 
                //the former is outside the thumbnail view rectangle, the right side of the thumbnail item is aligned with 
                //the thumbnail view rectangle. 
                PresentationInfo.ScrollPosition.X += (thumbnailItemRectangle.Right - thumbnailViewRectangle.Right);
            }

            // The scroll bar is only written when the position actually moved. Writing it raises
            // ValueChanged and a refresh. The hovered item is cleared because it may no longer be
            // under the pointer.
            if (originalPosition != PresentationInfo.ScrollPosition.X)
            {
                m_ScrollBar.Value = PresentationInfo.ScrollPosition.X;
                MouseHoveredItem = null;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            UpdateScrollBarLocation();
            FireScrollPositionChangedEvent();
        }

        /// <summary>
        /// Handles mouse wheel event.
        /// </summary>
        /// <param name="e">The information about mouse wheel event.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Wheel up gives a positive Delta, so the minus sign scrolls left. One notch (Delta
            // 120 against MouseWheelScrollDelta 120) is one line.
            int lineScrolls = -e.Delta / SystemInformation.MouseWheelScrollDelta;

            Size thumbnaiItemSize = PresentationInfo.ThumbnailItemSize;
            // One line uses the item Height plus the vertical spacing, not the width. With 96 px
            // items and 8 px spacing, a single notch moves 104 px.
            int lineWidth = thumbnaiItemSize.Height + ThumbnailItemDistance.Height;
            int newScrollPosition = PresentationInfo.ScrollPosition.X + lineScrolls * lineWidth;

            // The position is clamped to 0..(Maximum − LargeChange), which is the largest offset
            // that still fills the view.
            newScrollPosition = Math.Min(newScrollPosition, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);
            newScrollPosition = Math.Max(newScrollPosition, 0);

            PresentationInfo.ScrollPosition.X = newScrollPosition;
            // A synthetic mouse move recomputes the hovered item at the new offset.
            // SuspendUIRefresh is raised around it so it does not repaint before the scroll bar is
            // updated below.
            SuspendUIRefresh++;

            Point point = PointToClient(Cursor.Position);
            MouseEventArgs args = new MouseEventArgs(MouseButtons, 0, point.X, point.Y, 0);
            OnMouseMove(args);

            SuspendUIRefresh--;

            // This is set last. The ValueChanged handler then does the single refresh and raises
            // ScrollPositionChanged.
            m_ScrollBar.Value = newScrollPosition;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Edge scrolling runs only while the drop is allowed. A 20 px band at either side
            // moves the strip 20 px on each DragOver call.
            if (drgevent.Effect != DragDropEffects.None)
            {
                Point pt = PointToClient(Cursor.Position);
                bool isLeftSide = pt.X < 20;
                bool isRightSide = pt.X > Width - 20;
                int newScrollPosition = m_ScrollBar.Value;
                if (isLeftSide)
                {
                    newScrollPosition -= 20;
                    newScrollPosition = Math.Max(newScrollPosition, 0);
                }
                if (isRightSide)
                {
                    newScrollPosition += 20;
                    newScrollPosition = Math.Min(newScrollPosition, MaxScrollPosition);
                }

                // The drag ghost image is hidden while the strip scrolls under it, so no stale
                // pixels are left behind. It is shown again once the position stops changing.
                if (newScrollPosition != m_ScrollBar.Value)
                {
                    m_ScrollBar.Value = newScrollPosition;
                    DragBitmapVisible = false;
                    CommonControls.Utility.DragHelper.ImageList_DragShowNolock(false);
                }
                else
                {
                    DragBitmapVisible = true;
                    CommonControls.Utility.DragHelper.ImageList_DragShowNolock(true);
                }
            }

            base.OnDragOver(drgevent);
        }

        protected override void DoAutoScroll()
        {
            Point pt = PointToClient(Control.MousePosition);
            int diff;
            // The distance the pointer lies outside the control sets the speed. It is positive
            // past the right edge and zero or negative at or left of the left edge, so inside the
            // control only pt.X == 0 and above gives 0.
            if (pt.X > Width)
            {
                diff = pt.X - Width;
            }
            else if (pt.X > 0)
            {
                diff = 0;
            }
            else
            {
                diff = pt.X;
            }

            int speed = GetAutoScrollSpeed(diff);

            int newValue = PresentationInfo.ScrollPosition.X + speed;
            newValue = Math.Min(newValue, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);

            PresentationInfo.ScrollPosition.X = Math.Max(newValue, 0);
            m_ScrollBar.Value = PresentationInfo.ScrollPosition.X;

            // A mouse move is replayed so that the drop target and hovered item follow the content
            // that just moved under the pointer.
            PerformMouseMoveEvent();
        }

        protected override void UpdateFromPresentationInfo()
        {
            // The handler is detached while the bar is synced from the presentation data.
            // Otherwise the ValueChanged handler would write the position back and start a refresh
            // from inside a layout update.
            UnsubscribeScrollBarEvents();

            bool widthChanged = false;
            int newValue = PresentationInfo.ScrollPosition.X;

            if (newValue != m_ScrollBar.Value)
            {
                m_ScrollBar.Value = PresentationInfo.ScrollPosition.X;
                widthChanged = true;
            }

            // The scroll range is the full strip width, with LargeChange equal to the control
            // width. The thumb size therefore shows the visible fraction.
            int newMaximum = PresentationInfo.ThumbnailDisplayRegionSize.Width;
            if (newMaximum != m_ScrollBar.Maximum)
            {
                m_ScrollBar.Maximum = PresentationInfo.ThumbnailDisplayRegionSize.Width;
                widthChanged = true;
            }

            // Scrolling is only possible when the strip is wider than the control. This is the
            // same test as NeedScroll.
            m_ScrollBar.Enabled = m_ScrollBar.Maximum > Width;

            SubscribeScrollBarEvents();

            // The event is raised once, after the handler is reattached, whether the position, the
            // range or both changed.
            if (widthChanged)
            {
                FireScrollPositionChangedEvent();
            }
        }

        /// <summary>
        /// Shows the pop up window to view the current thumb.
        /// </summary>
        protected override void ShowHoverPopup()
        {
            RunHoverEffectWorker();
        }

        /// <summary>
        /// Starts to run the worker to determine whether to show or hide the hover pop up.
        /// </summary>
        private void RunHoverEffectWorker()
        {
            // Only one wait runs at a time. Extra hover notifications while it runs are absorbed,
            // because the worker itself tracks changes of the hovered item.
            if (! m_HoverEffectWorker.IsBusy)
            {
                m_HoverEffectWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Shows the pop up window.
        /// </summary>
        private void DoShowHoverPopup()
        {
            // This is reached from the worker thread. All form and popup work must be marshalled
            // onto the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(DoShowHoverPopup));
                return;
            }

            if (MouseHoveredItem == null && EnableHoverPopup)
            {
                HideHoverPopup();
                return;
            }

            try
            {
                bool available = MouseHoveredItem.Available;
                // Fetching the image can change the item's Available flag, for example when the
                // file is found missing. The strip is then redrawn so it shows the new state.
                Image im = MouseHoveredItem.GetImage(new Size(512, 512));

                if (available != MouseHoveredItem.Available)
                {
                    RefreshUi(true);
                }

                if(im == null)
                {
                    HideHoverPopup();
                    return;
                }

                m_ImagePopupForm.SetImage(im);
                // The popup is first placed above and to the right of the cursor. It is then
                // nudged to stay inside the working area of the screen that holds this control.
                Point hoverPopUpLocation = Cursor.Position;
                hoverPopUpLocation.Y -= m_ImagePopupForm.Height;
                m_ImagePopupForm.Location = hoverPopUpLocation;

                Rectangle screenWorkingArea = Screen.GetWorkingArea(this);

                if (m_ImagePopupForm.Right > screenWorkingArea.Right)
                {
                    hoverPopUpLocation.X -= m_ImagePopupForm.Width;
                }

                if (m_ImagePopupForm.Left < screenWorkingArea.Left)
                {
                    hoverPopUpLocation.X += (-m_ImagePopupForm.Left + 20);
                }

                if (m_ImagePopupForm.Top < screenWorkingArea.Top)
                {
                    // When there is no room above, the popup is moved down so that its top sits
                    // one cursor height below the pointer.
                    hoverPopUpLocation.Y += (m_ImagePopupForm.Height + Cursor.Size.Height);
                }

                if (m_ImagePopupForm.Bottom > screenWorkingArea.Bottom)
                {
                    hoverPopUpLocation.Y -= (m_ImagePopupForm.Bottom - screenWorkingArea.Bottom + 20);
                }

                m_ImagePopupForm.Location = hoverPopUpLocation;
                m_ImagePopupForm.Show(this);
            }
            catch
            {
                // Any failure while loading or placing the preview only hides the popup, so hover
                // never throws into the UI thread.
                HideHoverPopup();
            }
        }

        /// <summary>
        /// Hides the hover pop up window.
        /// </summary>
        protected override void HideHoverPopup()
        {
            // Also called from the worker's path, so it marshals to the UI thread first.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(HideHoverPopup));
                return;
            }

            if (m_ImagePopupForm.Visible)
            {
                m_ImagePopupForm.Hide();
            }
        }

        /// <summary>
        /// Gets the last visible item when it is paging up.
        /// </summary>
        /// <returns>Return the focused item after paging up.</returns>
        protected override Point GetFocusedItemAfterPageUp()
        {
            // The bin is a single row, so only row 0 of the matrix is walked. The returned Point
            // holds the column in X.
            ThumbnailItem[][] thumbnailItemMatrix = PresentationInfo.ThumbnailItemMatrix;
            Point focusedItemLocation = GetThumbnailItemLocation(FocusedItem);
            Rectangle fromItemRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailRectangle;
            int boundary = fromItemRectangle.Right;
            bool found = false;
            for (int i = focusedItemLocation.X - 1; i >= 0; i--)
            {
                ThumbnailItem item = thumbnailItemMatrix[0][i];
                Rectangle rect = PresentationInfo.ThumbnailItemPresentationInfos[item].ThumbnailRectangle;
                // Steps left until an item lies more than one control width behind the focused
                // one. Focus goes to the item just after it, but always at least one step left. If
                // no such item exists, focus goes to the first item.
                if (boundary - rect.Right > Width)
                {
                    found = true;
                    focusedItemLocation.X = Math.Min(i + 1, focusedItemLocation.X - 1);
                    break;
                }
            }

            if (!found)
            {
                focusedItemLocation.X = 0;
            }

            return focusedItemLocation;
        }

        /// <summary>
        /// Gets the last visible item when it is paging down.
        /// </summary>
        /// <returns>Return the focused item after paging down.</returns>
        protected override Point GetFocusedItemAfterPageDown()
        {
            ThumbnailItem[][] thumbnailItemMatrix = PresentationInfo.ThumbnailItemMatrix;
            Point focusedItemLocation = GetThumbnailItemLocation(FocusedItem);
            Rectangle fromItemRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailRectangle;
            int boundary = fromItemRectangle.Left;
            bool found = false;
            for (int i = focusedItemLocation.X + 1; i < thumbnailItemMatrix[0].Length; i++)
            {
                ThumbnailItem item = thumbnailItemMatrix[0][i];
                Rectangle rect = PresentationInfo.ThumbnailItemPresentationInfos[item].ThumbnailRectangle;
                // This mirrors page up. Focus goes to the last item within one control width to
                // the right, but at least one step right. If no such item exists, focus goes to
                // the last item.
                if (rect.X - boundary > Width)
                {
                    found = true;
                    focusedItemLocation.X = Math.Max(i - 1, focusedItemLocation.X + 1);
                    break;
                }
            }

            if (! found)
            {
                focusedItemLocation.X = thumbnailItemMatrix[0].Length - 1;
            }

            return focusedItemLocation;
        }

        protected internal override void CloneProperties(ThumbnailViewBase thumbnailViewBase)
        {
            base.CloneProperties(thumbnailViewBase);

            if (thumbnailViewBase is PictureBin)
            {
                PictureBin pb = thumbnailViewBase as PictureBin;
                pb.ShowScrollBar = ShowScrollBar;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Exceptions from disposing the worker are swallowed, so the scroll bar handler is
                // still detached and the base still disposes.
                m_HoverEffectWorker.Dispose();
            }
            catch
            {
            }

            UnsubscribeScrollBarEvents();

            base.Dispose(disposing);
        }

        protected override void InvalidateThumbnailItem(ThumbnailItem item)
        {
            // The strip is repainted whole, not just the item's rectangle.
            Invalidate();
        }

        /// <summary>
        /// Gets or sets a value indicating the whether to show the scroll bar.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether to show the scroll bar of the picture bin.")]
        [Category("Appearance")]
        public bool ShowScrollBar
        {
            get
            {
                return m_ShowScrollBar;
            }
            set
            {
                if (m_ShowScrollBar == value)
                {
                    return;
                }

                m_ShowScrollBar = value;
                m_ScrollBar.Visible = value;

                RefreshUi(true); 
            }
        }

        /// <summary>
        /// Indicates whether to show a ghost effect for dragging.
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Indicates whether to show a ghost effect for dragging.")]
        public override bool ShowDraggingEffect
        {
            get
            {
                return base.ShowDraggingEffect;
            }
            set
            {
                base.ShowDraggingEffect = value;
            }
        }

        [DefaultValue(false)]
        [Description("Indicates whether to show a pop up window/tooltip for the mouse-hovered item.")]
        [Category("Behavior")]
        public override bool EnableHoverPopup { get => base.EnableHoverPopup; set => base.EnableHoverPopup = value; }

        /// <summary>
        /// Gets the maximum offset of the thumbnail view region towards X direction. 
        /// </summary>
        [Browsable(false)]
        public int MaxScrollPosition
        {
            get
            {
                // Clamped at 0 so that a strip narrower than the control never yields a negative
                // scroll limit.
                return Math.Max(0, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);
            }
        }

        /// <summary>
        /// Gets the minimum offset of the thumbnail view region towards X direction. 
        /// </summary>
        [Browsable(false)]
        public int MinScrollPosition
        {
            get
            {
                return m_ScrollBar.Minimum;
            }
        }

        /// <summary>
        /// Indicates whether it is necessary to show a scroll bar.
        /// </summary>
        [Browsable(false)]
        public bool NeedScroll
        {
            get
            {
                return m_ScrollBar.Maximum > Width;
            }
        }

        /// <summary>
        /// Scroll the thumbnail view to beginning.
        /// </summary>
        public void ScrollToBeginning()
        {
            m_ScrollBar.Value = MinScrollPosition;
        }


        /// <summary>
        /// Scroll the max scroll value.
        /// </summary>
        public void ScrollToEnd()
        {
            m_ScrollBar.Value = MaxScrollPosition;
        }

        /// <summary>
        /// Scvrolls to the beginning of the previous item, which is half or more 
        /// of its left part is invisible.
        /// </summary>
        public void ScrollToPrevious()
        {

            IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> thumbnailItemPresentationInfos =
                PresentationInfo.ThumbnailItemPresentationInfos;

            int itemIndex = -1;
            // Searches from the right for the nearest item whose left edge is scrolled out of
            // view. Index 0 or no match means scrolling to the start.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                ThumbnailItem item = PresentationInfo.ThumbnailItemMatrix[0][i];
                Rectangle itemRectangle = thumbnailItemPresentationInfos[item].ThumbnailItemRectangle;
                if (itemRectangle.Left < m_ScrollBar.Value)
                {
                    itemIndex = i;
                    break;
                }
            }

            if (itemIndex == -1 || itemIndex == 0)
            {
                //Already at the top. No need to scroll.
                ScrollToBeginning();
                return;
            }

            ThumbnailItem itemToScroll = PresentationInfo.ThumbnailItemMatrix[0][itemIndex];
            Rectangle itemToScrollRectangle = thumbnailItemPresentationInfos[itemToScroll].ThumbnailItemRectangle;
            // Clamped so the jump never goes past the last full view.
            m_ScrollBar.Value = Math.Min(MaxScrollPosition, itemToScrollRectangle.Left);
        }

        /// <summary>
        /// Scrolls to the beginning of the next item, which is half or more of its right part 
        /// is invisible.
        /// </summary>
        public void ScrollToNext()
        {
            IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> thumbnailItemPresentationInfos =
                PresentationInfo.ThumbnailItemPresentationInfos;

            int itemIndex = -1;
            // The first item whose right edge lies beyond the visible area. If it is the last
            // item, or there is no such item, the strip scrolls to the end.
            for (int i = 0; i < Items.Count; i++)
            {
                ThumbnailItem item = PresentationInfo.ThumbnailItemMatrix[0][i];
                Rectangle itemRectangle = thumbnailItemPresentationInfos[item].ThumbnailItemRectangle;
                if (itemRectangle.Right > m_ScrollBar.Value + Width)
                {
                    itemIndex = i;
                    break;
                }
            }

            if (itemIndex == -1 || itemIndex == Items.Count - 1)
            {
                //Already at the end. No need to scroll.
                ScrollToEnd();
                return;
            }

            ThumbnailItem itemToScroll = PresentationInfo.ThumbnailItemMatrix[0][itemIndex];
            Rectangle itemToScrollRectangle = thumbnailItemPresentationInfos[itemToScroll].ThumbnailItemRectangle;

            // Aligns that item's right edge with the right edge of the control.
            m_ScrollBar.Value = Math.Max(0, itemToScrollRectangle.Right - Width);
        }

        /// <summary>
        /// Gets the boundary of the view rectangle. 
        /// </summary>
        public override Rectangle ThumbnailViewRectangle
        {
            get
            {
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                if (m_ShowScrollBar)
                {
                    rect.Height -= m_ScrollBar.Height;
                }
                return rect;
            }
        }

        /// <summary>
        /// Scroll to the specified location.
        /// </summary>
        /// <param name="scrollPosition">The position to scroll to.</param>
        public override void ScrollTo(Point scrollPosition)
        {
            // A Maximum of -1 is taken to mean no range has been set up yet, so nothing is
            // scrolled.
            if (m_ScrollBar.Maximum == -1)
            {
                return;
            }    

            // The same 0..(Maximum − LargeChange) clamp used by wheel and auto scroll.
            int val = Math.Min(scrollPosition.X, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);
            val = Math.Max(val, 0);
            m_ScrollBar.Value = val;
        }

        protected internal override void OnItemThumbnailUpdated(ThumbnailItem item)
        {
            if (item != null || !Items.Contains(item))
            {
                RefreshUi(true);
            }
        }

        private void SubscribeScrollBarEvents()
        {
            m_ScrollBar.ValueChanged += new EventHandler(m_ScrollBar_ValueChanged);
        }

        private void UnsubscribeScrollBarEvents()
        {
            // Removing a fresh delegate works because delegate equality compares target and
            // method. Calling this twice is harmless.
            m_ScrollBar.ValueChanged -= new EventHandler(m_ScrollBar_ValueChanged);
        }

        
        /// <summary>
        /// Processes the event "m_ScrollBar_ValueChanged".
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The event arguments.</param>
        private void m_ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // This is the single place where a bar move reaches the presentation position. Every
            // programmatic assignment to m_ScrollBar.Value passes through here.
            PresentationInfo.ScrollPosition.X = m_ScrollBar.Value;
            IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> thumbnailItemPresentationInfos =
                PresentationInfo.ThumbnailItemPresentationInfos;
            for (int i = 0; i < PresentationInfo.ThumbnailItemMatrix[0].Length; i++)
            {
                ThumbnailItem item = PresentationInfo.ThumbnailItemMatrix[0][i];
                Rectangle itemPresentationRectangle = thumbnailItemPresentationInfos[item].ThumbnailItemRectangle;

                // The first item whose right edge reaches the view start is the first at least
                // partly visible one. Thumbnail loading restarts from its index.
                if (itemPresentationRectangle.Right >= m_ScrollBar.Value)
                {
                    int loadingPosition = Items.IndexOf(item);

                    //Set loading position to a number smaller than place it will work for keeping the thumbnail 
                    //of the newly visible item.
                    this.ThumbnailLoader.SetLoadPosition(loadingPosition);
                    break;
                }
            }

            FireScrollPositionChangedEvent();

            RefreshUi(true);
        }

        /// <summary>
        /// To start a background worker to determine whether to show  a hover pop up.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The event arguments.</param>
        private void m_HoverEffectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ThumbnailItem currentMouseHoveredItem = MouseHoveredItem;

            // 37 × 16 ms is about 0.6 s. Whenever the hovered item changes, the count restarts at
            // zero, so the preview only appears after the pointer rests on one item.
            for (int i = 0; i < 37; i++)
            {
                System.Threading.Thread.Sleep(16);

                if (currentMouseHoveredItem != MouseHoveredItem)
                {
                    currentMouseHoveredItem = MouseHoveredItem;
                    i = -1;
                    continue;
                }
            }

            DoShowHoverPopup();
        }

        /// <summary>
        /// Initializes the hscroll bar.
        /// </summary>
        private void InitializeScrollBar()
        {
            m_ScrollBar = new CommonControls.Scroll.HScrollBar();
            Controls.Add(m_ScrollBar);
            UpdateScrollBarLocation();

            m_ScrollBar.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            m_ScrollBar.Enabled = false;
            SubscribeScrollBarEvents();
        }

        /// <summary>
        /// Initializes the hover effect worker.
        /// </summary>
        private void InitializeHoverEffectWorker()
        {
            m_HoverEffectWorker.DoWork += new DoWorkEventHandler(m_HoverEffectWorker_DoWork);
        }

        private void UpdateScrollBarLocation()
        {
            // Called on every resize. The bar stays docked to the bottom edge, and a page equals
            // the control width, with a small step of half of it.
            m_ScrollBar.Location = new Point(0, Height - m_ScrollBar.Height);
            m_ScrollBar.Width = Width;
            m_ScrollBar.SmallChange = Width / 2;
            m_ScrollBar.LargeChange = Width;
        }

        /// <summary>
        /// Fires the event "ScrollPositionChanged".
        /// </summary>
        private void FireScrollPositionChangedEvent()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a NullReferenceException.
            EventHandler<ScrollPositionChangedEventArgs> e = ScrollPositionChanged;
            if (e == null)
            {
                return;
            }

            // Exceptions thrown by subscribers are swallowed so they cannot break scrolling or
            // layout.
            try
            {
                ScrollPositionChangedEventArgs args =
                    new ScrollPositionChangedEventArgs(ScrollPosition.X, MinScrollPosition, MaxScrollPosition);
                e(this, args);
            }
            catch (Exception)
            {
            }
        }
    }
}
