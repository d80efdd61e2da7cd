/*
 * Thumbnail browser with a single vertical scroll axis. A child VScrollBar mirrors
 * PresentationInfo.ScrollPosition.Y. User or code changes to the bar's Value reach ValueChanged,
 * which writes the scroll position back, points the thumbnail loader at the first row in view and
 * refreshes. UpdateFromPresentationInfo goes the other way, pushing layout state into the bar with
 * the handler unhooked so the change does not loop back. Ctrl plus the mouse wheel or the plus and
 * minus keys zoom the thumbnails. The plain wheel, drag-over near the edges and auto-scroll move
 * by pixels, and page up and down pick rows of the item matrix by pixel distance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls.Scroll;
using CommonControls.Utility;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// Raster图像浏览器，包括左边的图块浏览栏。
    /// </summary>
    public class ThumbnailView : ThumbnailViewBase
    {
        #region fields

        /// <summary>
        /// Child scroll bar created in the constructor. Its Value always ends up copied into
        /// ScrollPosition.Y through ValueChanged while the handler is subscribed.
        /// </summary>
        CommonControls.Scroll.VScrollBar m_ScrollBar;
        private bool m_IsVerticalEquiDistant;
        /// <summary>
        /// Also decides whether ThumbnailViewRectangle reserves the bar's width.
        /// </summary>
        private bool m_ShowScrollBar = true;

        #endregion

        /// <summary>
        /// 初始化ThumbnailView的新实例
        /// </summary>
        public ThumbnailView()
        {
            InitializeScrollBar();
        }

        /// <summary>
        /// 是否显示滚动条
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Gets or sets a value indicating whether to show the scroll bar of the picture bin.")]
        public bool ShowScrollBar
        {
            get
            {
                return m_ShowScrollBar;
            }
            set
            {
                // Returning early when the value is unchanged avoids a needless full refresh.
                if (m_ShowScrollBar == value)
                {
                    return;
                }

                m_ShowScrollBar = value;

                // The bar is shown or hidden at once; UpdateFromPresentationInfo later also hides
                // it when the content fits.
                m_ScrollBar.Visible = value;

                RefreshUi(true);
            }
        }

        /// <summary>
        /// 获取或者设置缩略图之间的垂直间距是否相等
        /// </summary>
        [Category("Appearance")]
        [Description("If vertical interval is fixed, the value is true.")]
        [DefaultValue(false)]
        public bool IsVerticalEquiDistant
        {
            get
            {
                return m_IsVerticalEquiDistant;
            }
            set
            {
                if (m_IsVerticalEquiDistant == value)
                {
                    return;
                }

                m_IsVerticalEquiDistant = value;

                RefreshUi(true);
            }
        }

        /// <summary>
        /// 可滚动的最大位置
        /// </summary>
        [Browsable(false)]
        public int MaxScrollPosition
        {
            get
            {
                // With LargeChange equal to Height, this is the content height minus the view
                // height. For example, 1200 of content in a 400-pixel control gives 800.
                return m_ScrollBar.Maximum - m_ScrollBar.LargeChange;
            }
        }

        /// <summary>
        /// 可滚动的最小位置
        /// </summary>
        [Browsable(false)]
        public int MinScrollPosition
        {
            get
            {
                return m_ScrollBar.Minimum;
            }
        }

        #region overriden methods

        #region events methods

        /// <summary>
        /// 为保证所选的图块处于可见区域，调整滚动位置
        /// </summary>
        protected override void AdjustScrollPositionForFocusedItem()
        {
            // Nothing to do without a focused item or before that item has layout information.
            if ((FocusedItem == null) || (!PresentationInfo.ThumbnailItemPresentationInfos.ContainsKey(FocusedItem)))
            {
                return;
            }

            var thumbnailViewRectangle = ThumbnailViewRectangle;
            // Moves the view rectangle into content coordinates. With a scroll value of 300, a
            // view of 0..400 becomes 300..700.
            thumbnailViewRectangle.Y += m_ScrollBar.Value;
            var thumbnailRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailItemRectangle;

            //如果图块的roi区域在显示区域内部,不移动scrollposition，
            if (thumbnailViewRectangle.Contains(thumbnailRectangle))
            {
                return;
            }

            var focusedItemYScrollPosition = PresentationInfo.ScrollPosition.Y;

            //如果图块的roi区域高度大于显示区域高度或者显示区域的顶端超出显示区域的顶端
            if ((thumbnailRectangle.Height > Height) || (thumbnailRectangle.Top < thumbnailViewRectangle.Top))
            {
                PresentationInfo.ScrollPosition.Y = PresentationInfo.ScrollPosition.Y - (thumbnailViewRectangle.Top - thumbnailRectangle.Top);
            }
            else if (thumbnailRectangle.Bottom > thumbnailViewRectangle.Bottom)//如果图块的底端超出显示区域的底端
            {
                // Otherwise an item that sticks out below the view is scrolled up just enough.
                // With a view bottom of 700 and an item bottom of 760, Y grows by 60.
                PresentationInfo.ScrollPosition.Y = PresentationInfo.ScrollPosition.Y + (thumbnailRectangle.Bottom - thumbnailViewRectangle.Bottom);
            }

            // The bar is only touched when the position moved. Setting its Value fires
            // ValueChanged, which refreshes. The hovered item is cleared because different content
            // is now under the cursor.
            if (focusedItemYScrollPosition != PresentationInfo.ScrollPosition.Y)
            {
                m_ScrollBar.Value = PresentationInfo.ScrollPosition.Y;

                MouseHoveredItem = null;
            }
        }

        /// <summary>
        /// 如果按下了Ctrl键，缩放缩略图大小
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // One wheel notch away from the user (Delta -120) gives +1, and one toward the user
            // gives -1. Because of integer division, wheel deltas smaller than
            // MouseWheelScrollDelta give 0.
            var zoomFactor = -e.Delta / SystemInformation.MouseWheelScrollDelta;

            if ((ModifierKeys & (Keys.Control)) != 0)
            {
                // Zooming is ignored while a region selection is in progress.
                if (PresentationInfo.IsRegionSelecting)
                {
                    return;
                }

                MouseHoveredItem = null;
                ZoomThumbnailSize(zoomFactor);//根据ModifierKeys的设置，缩放图块
            }
            else
            {
                var itemSize = PresentationInfo.ThumbnailItemSize;
                var itemHeightWithDistance = itemSize.Height + ThumbnailItemDistance.Height;
                //每次滚动移动格数
                var newPosY = PresentationInfo.ScrollPosition.Y + zoomFactor * itemHeightWithDistance;
                newPosY = Math.Min(newPosY, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);
                newPosY = Math.Max(newPosY, 0);

                // ScrollPosition is updated before the synthetic mouse move, so the hover hit test
                // already sees the new position.
                PresentationInfo.ScrollPosition.Y = newPosY;

                SuspendUIRefresh += 1;

                //修改滚动条，引起presentationInfo的修改和uirefresh的发生，添加抑制
                var screenPoint = PointToClient(Cursor.Position);
                var mouseEventArgs = new MouseEventArgs(MouseButtons, 0, screenPoint.X, screenPoint.Y, 0);
                OnMouseMove(mouseEventArgs);

                SuspendUIRefresh -= 1;

                // Setting the bar last fires ValueChanged, which performs the single refresh for
                // this wheel step.
                m_ScrollBar.Value = newPosY;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // A disabled view leaves all keys to the base handling.
            if (!ControlEnabled)
            {
                return base.ProcessDialogKey(keyData);
            }

            try
            {
                switch (keyData)
                {
                    case Keys.Control | Keys.Add:
                    case Keys.Control | Keys.Oemplus:
                        // Ctrl with either plus key grows thumbnails one zoom step, and Ctrl with
                        // either minus key shrinks them. Both report the key as handled.
                        ZoomThumbnailSize(1);
                        return true;

                    case Keys.Control | Keys.Subtract:
                    case Keys.Control | Keys.OemMinus:
                        ZoomThumbnailSize(-1);
                        return true;

                    default:
                        return base.ProcessDialogKey(keyData);
                }
            }
            catch (Exception e)
            {
                // An exception during key handling reports the key as not handled.
                return false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Keeps the bar at the right edge and updates its SmallChange and LargeChange to the
            // new height.
            UpdateScrollBarLocation();
        }

        /// <summary>
        /// 当鼠标位于显示区域的顶部或底部时，需要将滚动条自动向上或向下滚动1格
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            //do auto scroll when inside the view
            if (drgevent.Effect != DragDropEffects.None)
            {
                // Auto-scroll only happens while a drop would be accepted and the cursor is within
                // 20 pixels of the top or bottom edge. It then moves 20 pixels per DragOver,
                // clamped to 0..MaxScrollPosition.
                var pos = PointToClient(Cursor.Position);
                var anchorTopBound = pos.Y < 20;
                var anchorBottomBound = pos.Y > Height - 20;
                var scrollValue = m_ScrollBar.Value;

                if (anchorTopBound)
                {
                    scrollValue -= 20;
                    scrollValue = Math.Max(scrollValue, 0);
                }
                if (anchorBottomBound)
                {
                    scrollValue += 20;
                    scrollValue = Math.Min(scrollValue, MaxScrollPosition);
                }

                //this is a hack not-visible-drag-bitmap solution
                if (scrollValue != m_ScrollBar.Value)
                {
                    m_ScrollBar.Value = scrollValue;

                    // The drag image is hidden while the view scrolls beneath it and shown again
                    // once the position stops changing.
                    DragBitmapVisible = false;

                    DragHelper.ImageList_DragShowNolock(false);
                }
                else
                {
                    DragBitmapVisible = true;

                    DragHelper.ImageList_DragShowNolock(true);
                }
            }
            // The base handler runs after any scrolling, so it sees the updated scroll position.
            base.OnDragOver(drgevent);
        }

        #region proper methods

        /// <summary>
        /// 必要时自动向上或者向下滚动1格
        /// </summary>
        protected override void DoAutoScroll()
        {
            var mousePosition = PointToClient(Cursor.Position);

            int distance;

            // Distance is positive below the control, zero inside it, and zero or negative at or
            // above the top. For example, Y = Height + 15 gives 15, and Y = -30 gives -30.
            if (mousePosition.Y > Height)
            {
                distance = mousePosition.Y - Height;
            }
            else if (mousePosition.Y > 0)
            {
                distance = 0;
            }
            else
            {
                distance = mousePosition.Y;
            }

            // The speed returned for that distance is added to the scroll position, then clamped
            // to 0..Maximum-LargeChange.
            var autoScrollSpeed = GetAutoScrollSpeed(distance);

            var newScrollPositionY = PresentationInfo.ScrollPosition.Y + autoScrollSpeed;

            newScrollPositionY = Math.Min(newScrollPositionY, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);

            PresentationInfo.ScrollPosition.Y = Math.Max(newScrollPositionY, 0);

            m_ScrollBar.Value = PresentationInfo.ScrollPosition.Y;

            // A synthetic mouse move lets hover and selection follow the content that moved under
            // the still cursor.
            PerformMouseMoveEvent();
        }

        /// <summary>
        /// Updates the scroll bar from the presentation info.
        /// </summary>
        protected override void UpdateFromPresentationInfo()
        {
            // With the handler unhooked, setting Value below does not write back into
            // PresentationInfo or start another refresh while this update is in progress.
            UnsubscribeScrollBarEvents();
            {
                // Maximum is set before Value, so a value above the old Maximum stays in range.
                m_ScrollBar.Maximum = PresentationInfo.ThumbnailDisplayRegionSize.Height;
                m_ScrollBar.Value = PresentationInfo.ScrollPosition.Y;

                // The bar is shown only when the content is taller than the control and
                // ShowScrollBar is set.
                var visible = m_ShowScrollBar && (PresentationInfo.ThumbnailDisplayRegionSize.Height > Height);
                if (m_ScrollBar.Visible != visible)
                {
                    m_ScrollBar.Visible = visible;
                }
            }
            SubscribeScrollBarEvents();
        }

        /// <summary>
        /// 釋放所佔用的資源
        /// </summary>
        /// <param name="disposing">如果要釋放 Managed 及 Unmanaged 資源，則為 true；如果只要釋放 Unmanaged 資源，則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooks the scroll bar handler before the base class releases resources.
            UnsubscribeScrollBarEvents();

            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region pageup down

        protected override Point GetFocusedItemAfterPageUp()
        {
            // The returned Point holds the column in X and the row in Y of the item matrix; only Y
            // is changed here.
            var thumbnailItemMatrix = PresentationInfo.ThumbnailItemMatrix;
            var focusedItemLocation = GetThumbnailItemLocation(FocusedItem);
            var focusedItemRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailRectangle;

            var bottom = focusedItemRectangle.Bottom;
            var pageUp = false;

            // Walks up the rows, using each row's first item, until a row's bottom is more than
            // Height above the focused item's bottom.
            for (var x = focusedItemLocation.Y - 1; x >= 0; x--)
            {
                var item = thumbnailItemMatrix[x][0];

                var pi = PresentationInfo.ThumbnailItemPresentationInfos[item];

                if (bottom - pi.ThumbnailRectangle.Bottom > Height)
                {
                    pageUp = true;

                    // Targets the row just below that one, but always at least one row up. For
                    // example, with Height 400 and 110-pixel rows from focused row 10, row 6 is
                    // 440 above, so row 7 is chosen.
                    focusedItemLocation.Y = Math.Min(x + 1, focusedItemLocation.Y - 1);

                    break;
                }
            }

            if (!pageUp)
            {
                // When no row is a full page away, page up goes to the first row.
                focusedItemLocation.Y = 0;
            }

            return focusedItemLocation;
        }

        protected override Point GetFocusedItemAfterPageDown()
        {
            var thumbnailItemMatrix = PresentationInfo.ThumbnailItemMatrix;
            var focusedItemLocation = GetThumbnailItemLocation(FocusedItem);
            var focusedItemRectangle = PresentationInfo.ThumbnailItemPresentationInfos[FocusedItem].ThumbnailRectangle;

            var top = focusedItemRectangle.Top;
            var pageDown = false;

            // Walks down the rows until a row's top is more than Height below the focused item's
            // top. The target is the row before it, but at least one row down.
            for (var x = focusedItemLocation.Y + 1; x < thumbnailItemMatrix.Length; x++)
            {
                var item = thumbnailItemMatrix[x][0];

                var pi = PresentationInfo.ThumbnailItemPresentationInfos[item];

                if (pi.ThumbnailRectangle.Y - top > Height)
                {
                    pageDown = true;

                    focusedItemLocation.Y = Math.Max(x - 1, focusedItemLocation.Y + 1);

                    break;
                }
            }

            if (!pageDown)
            {
                // When no row is a full page away, page down goes to the last row.
                focusedItemLocation.Y = thumbnailItemMatrix.Length - 1;
            }

            // A shorter last row may have no item at the current column, so the target moves up
            // one row in that case.
            if (focusedItemLocation.X > thumbnailItemMatrix[focusedItemLocation.Y].Length - 1)
            {
                focusedItemLocation.Y = Math.Max(focusedItemLocation.Y - 1, 0);
            }

            return focusedItemLocation;
        }

        #endregion

        /// <summary>
        /// Implements cloning.
        /// </summary>
        /// <param name="thumbnailViewBase">Base class of ThumbnailView and ThumbnailList</param>
        protected internal override void CloneProperties(ThumbnailViewBase thumbnailViewBase)
        {
            //save properties
            base.CloneProperties(thumbnailViewBase);

            var thumbnailView = thumbnailViewBase as ThumbnailView;

            // Only a ThumbnailView target receives ShowScrollBar; other ThumbnailViewBase targets
            // get just the base properties.
            if (thumbnailView != null)
            {
                thumbnailView.ShowScrollBar = ShowScrollBar;
            }
        }

        /// <summary>
        /// 显示区域的宽度曾小1格，用于显示垂直滚动条。
        /// </summary>
        public override Rectangle ThumbnailViewRectangle
        {
            get
            {
                var rectangle = new Rectangle(0, 0, Width, Height);
                // The width reserved for the bar depends on m_ShowScrollBar, not on whether the
                // bar is currently visible.
                if (m_ShowScrollBar)
                {
                    rectangle.Width -= m_ScrollBar.Width;
                }
                return rectangle;
            }
        }

        public override void ScrollTo(Point scrollPosition)
        {
            // Maximum -1 is treated as having no layout yet, so the request is ignored.
            if (m_ScrollBar.Maximum == -1)
            {
                return;
            }

            // Only Y is used, clamped to 0..Maximum-LargeChange. Setting Value fires ValueChanged,
            // which updates PresentationInfo and refreshes.
            var value = Math.Min(scrollPosition.Y, m_ScrollBar.Maximum - m_ScrollBar.LargeChange);
            value = Math.Max(value, 0);
            m_ScrollBar.Value = value;
        }

        #endregion

        #region private methods

        #region scrollbar

        private void SubscribeScrollBarEvents()
        {
            m_ScrollBar.ValueChanged += m_ScrollBar_ValueChanged;
        }

        private void UnsubscribeScrollBarEvents()
        {
            m_ScrollBar.ValueChanged -= m_ScrollBar_ValueChanged;
        }

        private void m_ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            PresentationInfo.ScrollPosition.Y = m_ScrollBar.Value;

            var thumbnailItemPresentationInfos = PresentationInfo.ThumbnailItemPresentationInfos;

            // Finds the first row whose first item's bottom reaches the scroll value, that is, the
            // top row at least partly in view. For rows with bottoms at 110, 220 and 330 and a
            // value of 250, row 2 is found.
            for (var x = 0; x < PresentationInfo.ThumbnailItemMatrix.Length; x++)
            {
                var firstThumbnailAtY = PresentationInfo.ThumbnailItemMatrix[x][0];
                var rectangleAtY = thumbnailItemPresentationInfos[firstThumbnailAtY].ThumbnailItemRectangle;
                if (rectangleAtY.Bottom >= m_ScrollBar.Value)
                {
                    var firstPictureAtY = Items.IndexOf(firstThumbnailAtY);

                    // Thumbnail loading restarts from that row's first item, using its index in
                    // Items.
                    ThumbnailLoader.SetLoadPosition(firstPictureAtY);
                    break;
                }
            }
            RefreshUi(true);
        }

        #endregion

        #region initialize

        private void InitializeScrollBar()
        {
            // Created and added as a child before its first positioning, so Width and Height here
            // are the control's current size.
            m_ScrollBar = new CommonControls.Scroll.VScrollBar();

            Controls.Add(m_ScrollBar);

            UpdateScrollBarLocation();

            // The anchors keep the bar pinned to the right edge and stretched to full height when
            // the control resizes.
            m_ScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            m_ScrollBar.Enabled = true;

            SubscribeScrollBarEvents();
        }

        private void UpdateScrollBarLocation()
        {
            m_ScrollBar.Location = new Point(Width - m_ScrollBar.Width, 0);
            m_ScrollBar.Height = Height;
            // SmallChange is half a page and LargeChange a full page, which makes Maximum -
            // LargeChange the last position that still fills the view.
            m_ScrollBar.SmallChange = Height / 2;
            m_ScrollBar.LargeChange = Height;
        }

        #endregion

        #region zoom thumbnail size

        private void ZoomThumbnailSize(int zoomMultiplier)
        {
            Size newThumbnailSize;

            {
                var oldThumbnailSize = ThumbnailSize;

                // Adds one ZoomUnit per step to each dimension. A 100x80 thumbnail with a 20x16
                // unit and +1 becomes 120x96.
                newThumbnailSize = new Size(oldThumbnailSize.Width + ZoomUnit.Width * zoomMultiplier, ThumbnailSize.Height + ZoomUnit.Height * zoomMultiplier);

                // If either dimension passes the maximum, the whole size becomes
                // MaximumThumbnailsize. Otherwise, if either dimension falls below the minimum,
                // the whole size becomes MinimumThumbnailsize.
                if ((newThumbnailSize.Width > MaximumThumbnailsize.Width) || (newThumbnailSize.Height > MaximumThumbnailsize.Height))
                {
                    newThumbnailSize = MaximumThumbnailsize;
                }
                else if ((newThumbnailSize.Width < MinimumThumbnailsize.Width) || (newThumbnailSize.Height < MinimumThumbnailsize.Height))
                {
                    newThumbnailSize = MinimumThumbnailsize;
                }
            }

            ThumbnailSize = newThumbnailSize;

            // After resizing, the scroll position is adjusted so the focused item stays in view.
            AdjustScrollPositionForFocusedItem();
        }

        #endregion

        #endregion
    }
}
