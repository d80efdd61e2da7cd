/*
 * Replaces the stock column handling and painting of a WinForms ListView. It keeps its own
 * CustomColumnCollection, pushes those columns into the native list with window messages, and
 * draws rows and grid lines during the custom-draw notification by passing each item to
 * PresentationManager. A nested NativeWindow subclasses the native header; when OwnerDrawHeader is
 * set, it paints captions and separators into an off-screen bitmap. Header notifications are
 * turned into drag events and keep column widths within each column's MinimumWidth and
 * MaximumWidth. Scroll, key and custom-draw activity is reported through the ShowScrollBar and
 * OnScroll events. The inserted and insertCount fields tie InsertColumns to the handle lifecycle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Inkjet.DeviceSettings;
using Inkjet.Utilities;
using System.Runtime.InteropServices;
using System.Drawing;

using Inkjet.Diagnostics.Logging;

namespace CommonControls.ListView
{
    /// <summary>
    /// Row and grid-line painting is not done here but passed to PresentationManager, keyed by this
    /// control and its View cast to int, with a ListViewPresentationInfo naming the item and the
    /// kind of drawing.
    /// </summary>
    public class CustomListView : System.Windows.Forms.ListView, IPresentationSeparated
    {
        /// <summary>
        /// Static, so one value is shared by every instance. DrawHeader moves each caption right by
        /// this many pixels and narrows its rectangle by the same amount.
        /// </summary>
        private static int textShiftRightLength = 10;

        #region 声明变量
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing store for the Columns property, which hides ListView.Columns. InsertColumns
        /// builds the native columns from it, and its ColumnAllAdded event starts that insertion.
        /// </summary>
        private CustomColumnCollection m_HeaderColumns;
        /// <summary>
        /// Created anew in OnHandleCreated for each native handle. InsertColumns needs its Handle
        /// to set the owner-draw format on header items.
        /// </summary>
        private HeaderControl m_HeaderControl;

        /// <summary>
        /// When true, the header's erase message is swallowed and its paint is done by
        /// HeaderControl.HandleWMPAINT, and InsertColumns flags each header item for owner drawing.
        /// </summary>
        private bool m_OwnerDrawHeader;
        private bool m_ShowHGrid;
        private bool m_ShowVGrid;

        /// <summary>
        /// Starts at 24 but is overwritten on every owner-drawn header paint with the measured
        /// height of the first header item. HandleCustomDraw uses it as the top of the empty-list
        /// grid area.
        /// </summary>
        private int m_HeaderHeight;
        /// <summary>
        /// Points added to the control's font size when the header receives a new font, not pixels
        /// added to the header height.
        /// </summary>
        private int m_IncreaseHeaderHeight;

        private Color m_HeaderBackColor;
        private Color m_HeaderForeColor;
        private Color m_HeaderBorderColor;

        /// <summary>
        /// Measures and draws owner-drawn captions, while the native header font set in
        /// HeaderControl is built from the control's Font instead, so the two can differ.
        /// </summary>
        private Font m_HeaderFont;
        private Font m_RowFont;
        private Color m_RowForeColor;

        private Image m_HeaderBackImage;

        private Color m_SelectRowBackColor;
        private Image m_SelectRowBackImage;

        /// <summary>
        /// A state image list whose images are 1 pixel wide and RowHeight tall. The native list
        /// sizes rows to fit state images, so this keeps rows at least RowHeight pixels high.
        /// </summary>
        private System.Windows.Forms.ImageList _imageList;

        /// <summary>
        /// Used as the state image height, as the height of each custom-drawn row rectangle, and to
        /// turn scroll units into pixels in SetVScrollInfo.
        /// </summary>
        private int m_RowHeight;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 自定义代码
        /// <summary>
        /// Backing delegates for the custom events. HandleNotify calls a delegate when it has
        /// subscribers, or else the matching Own* method, so subscribing replaces the built-in
        /// scroll-info refresh for that stage.
        /// </summary>
        private HeaderEventHandler beginDragHeaderDividerHandler;
        private HeaderEventHandler dragHeaderDividerHandler;
        private HeaderEventHandler endDragHeaderDividerHandler;
        private ShowScrollBarHandler showScrollBarHandler;
        private ScrollEventHandler scrollHandler;
        /// <summary>
        /// Sets a default 400 by 400 size inside a suspended layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(400, 400);
            this.ResumeLayout(false);

        }

        public event HeaderEventHandler BeginDragHeaderDivider
        {
            add
            {
                beginDragHeaderDividerHandler = (HeaderEventHandler)Delegate.Combine(beginDragHeaderDividerHandler, value);
            }
            remove
            {
                beginDragHeaderDividerHandler = (HeaderEventHandler)Delegate.Remove(beginDragHeaderDividerHandler, value);
            }
        }

        public event HeaderEventHandler DragHeaderDivider
        {
            add
            {
                dragHeaderDividerHandler = (HeaderEventHandler)Delegate.Combine(dragHeaderDividerHandler, value);
            }
            remove
            {
                dragHeaderDividerHandler = (HeaderEventHandler)Delegate.Remove(dragHeaderDividerHandler, value);
            }
        }

        public event HeaderEventHandler EndDragHeaderDivider
        {
            add
            {
                endDragHeaderDividerHandler = (HeaderEventHandler)Delegate.Combine(endDragHeaderDividerHandler, value);
            }
            remove
            {
                endDragHeaderDividerHandler = (HeaderEventHandler)Delegate.Remove(endDragHeaderDividerHandler, value);
            }
        }

        /// <summary>
        /// Raised by PostShowHScrollBar and PostShowVScrollBar with the native scroll info, the
        /// visibility and the current View. The constructor's calls find no subscriber yet and
        /// raise nothing.
        /// </summary>
        public event ShowScrollBarHandler ShowScrollBar
        {
            add
            {
                showScrollBarHandler = (ShowScrollBarHandler)Delegate.Combine(showScrollBarHandler, value);
            }
            remove
            {
                showScrollBarHandler = (ShowScrollBarHandler)Delegate.Remove(showScrollBarHandler, value);
            }
        }

        /// <summary>
        /// Every raise uses ScrollEventType.EndScroll with a position from GetScrollPos. Reflected
        /// scroll notifications pass null as sender, while key handling and WndProc pass this.
        /// </summary>
        public event ScrollEventHandler OnScroll
        {
            add
            {
                scrollHandler = (ScrollEventHandler)Delegate.Combine(scrollHandler, value);
            }
            remove
            {
                scrollHandler = (ScrollEventHandler)Delegate.Remove(scrollHandler, value);
            }
        }

        /// <summary>
        /// Sets list defaults and style colours, installs the row-height image list, and subscribes
        /// to ColumnAllAdded so the native columns are built once the collection reports its
        /// columns added.
        /// </summary>
        public CustomListView()
        {
          
            InitializeComponent();

            this.FullRowSelect = true;
            this.AutoArrange = true;
            this.UseCompatibleStateImageBehavior = true;
            
            this.DoubleBuffered = true;
            this.GridLines = false;
            this.ShowItemToolTips = true;

            m_HeaderColumns = new CustomColumnCollection();
            m_OwnerDrawHeader = false;

            m_HeaderBackColor = SystemColors.Control;
            m_HeaderForeColor = SystemColors.WindowText;
            m_RowForeColor = Color.White;
            m_HeaderBorderColor = Color.Gray;
            m_HeaderBackImage = null;
            m_HeaderHeight = 24;
            m_IncreaseHeaderHeight = 4;

            m_HeaderFont = new Font("Arial", 10);
            m_RowFont = new Font("Arial", 12);

            m_ShowVGrid = true;
            m_ShowHGrid = false;
            m_RowHeight = 20;

            m_SelectRowBackColor = Color.Blue;

            // Assigned to base.StateImageList so the RowHeight setter can later resize it through
            // StateImageList.
            _imageList = new ImageList();
            _imageList.ImageSize = new Size(1, m_RowHeight);
            base.StateImageList = _imageList;

            m_HeaderColumns.ColumnAllAdded += new EventHandler(this.m_HeaderColumns_ColumnAdded);
            this.PostShowHScrollBar();
            this.PostShowVScrollBar();
        }

        /// <summary>
        /// WndProc swallows the erase-background message, so this fill is what clears the list
        /// while user painting is on, which the Enabled setter switches on for a disabled list.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            Console.WriteLine("OnPaintBakcground");

            //使用自绘方式填充Listview的背景
            pevent.Graphics.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width, this.Height);
            // Turns user painting off and repaints, so native drawing and custom draw take over
            // again, including after the Enabled setter turned it on. (Mono paints the background
            // with user painting off too: repainting then would never end.)
            if (this.GetStyle(ControlStyles.UserPaint))
            {
                this.SetStyle(ControlStyles.UserPaint, false);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sealed, so a subclass cannot override the property that the constructor assigns.
        /// </summary>
        protected sealed override bool DoubleBuffered
        {
            get
            {
                return base.DoubleBuffered;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Does nothing without a ShowScrollBar subscriber. Otherwise it reads the horizontal
        /// scroll range, position and visibility from the native window and raises the event.
        /// </summary>
        private void PostShowHScrollBar()
        {
            if (showScrollBarHandler != null)
            {
                bool visible = false;
                Win32.SCROLLINFO info = this.GetListViewScrollInfo(Win32.ScrollBarDirection.SB_HORZ, out visible);
                showScrollBarHandler(new ShowScrollBarEventArgs(Win32.ScrollBarDirection.SB_HORZ, info, visible, this.View));
            }
        }

        /// <summary>
        /// Same as the horizontal version, but skipped when View is List as well as when no one has
        /// subscribed.
        /// </summary>
        private void PostShowVScrollBar()
        {
            if ((showScrollBarHandler != null) && (View != View.List))
            {
                bool visible = false;
                Win32.SCROLLINFO info = this.GetListViewScrollInfo(Win32.ScrollBarDirection.SB_VERT, out visible);
                
                showScrollBarHandler(new ShowScrollBarEventArgs(Win32.ScrollBarDirection.SB_VERT, info, visible, this.View));
            }
        }

        /// <summary>
        /// Fills a SCROLLINFO for the given bar with GetScrollInfo, then asks GetScrollBarInfo for
        /// that bar's state using a separate object id per direction. visible is derived from the
        /// first state entry.
        /// </summary>
        private Win32.SCROLLINFO GetListViewScrollInfo(Win32.ScrollBarDirection direction, out bool visible)
        {
            Win32.SCROLLINFO scrollinfo = new Win32.SCROLLINFO();
            // cbSize must hold the structure's own marshalled size before the native call fills
            // it.
            scrollinfo.cbSize = (uint)Marshal.SizeOf(scrollinfo);
            scrollinfo.fMask = 7 | 16;
            Win32.GetScrollInfo(this.Handle, (int)direction, ref scrollinfo);


            Win32.SCROLLBARINFO structure = new Win32.SCROLLBARINFO();
            structure.cbSize = Marshal.SizeOf(structure);
            switch (direction)
            {
                case Win32.ScrollBarDirection.SB_HORZ:
                    Win32.GetScrollBarInfo(this.Handle, uint.MaxValue - 5, ref structure);
                    break;

                case Win32.ScrollBarDirection.SB_VERT:
                    Win32.GetScrollBarInfo(this.Handle, uint.MaxValue - 4, ref structure);
                    break;

                case Win32.ScrollBarDirection.SB_CTL:
                    Win32.GetScrollBarInfo(this.Handle, uint.MaxValue - 3, ref structure);
                    break;
            }
            // The bar counts as hidden only when the first state entry equals 32768 exactly. Any
            // other value, including 32768 combined with further bits, counts as visible.
            if (structure.rgstate[0] == 32768)
            {
                visible = false;
            }
            else
            {
                visible = true;
            }
            Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL);
            return scrollinfo;
        }

        /// <summary>
        /// Default reaction when no BeginDragHeaderDivider subscriber exists. A header drag can
        /// change the total column width, so the scroll ranges are republished.
        /// </summary>
        private void OwnBeginDragHeaderDivider(object sender, HeaderEventArgs e)
        {
            this.PostShowHScrollBar();
            this.PostShowVScrollBar();
        }

        /// <summary>
        /// Default reaction for the drag notification: republishes horizontal and then vertical
        /// scroll info.
        /// </summary>
        private void OwnDragHeaderDivider(object sender, HeaderEventArgs e)
        {
            this.PostShowHScrollBar();
            this.PostShowVScrollBar();
        }

        /// <summary>
        /// Default reaction at the end of a divider drag. HandleNotify also invalidates the list
        /// afterwards.
        /// </summary>
        private void OwnEndDragHeaderDivider(object sender, HeaderEventArgs e)
        {
            this.PostShowHScrollBar();
            this.PostShowVScrollBar();
        }

        /// <summary>
        /// Runs on ColumnAllAdded. InsertColumns sets inserted before its first use of Handle, so
        /// if that use creates the handle, the nested call from OnHandleCreated returns at once and
        /// columns are not inserted twice.
        /// </summary>
        private void m_HeaderColumns_ColumnAdded(object sender, EventArgs e)
        {
            PostShowHScrollBar();
            PostShowVScrollBar();
            InsertColumns();
        }

        /// <summary>
        /// The base handler runs first, so HandleKeyDownAndUp's result does not affect the key
        /// itself. The full Invalidate redraws rows, which are custom drawn.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            this.HandleKeyDownAndUp(e.KeyCode);

            this.Invalidate();
        }

        /// <summary>
        /// Mirrors OnKeyDown: arrow keys raise the scroll events again on release, then the whole
        /// list is repainted.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            this.HandleKeyDownAndUp(e.KeyCode);

            this.Invalidate();
        }

        /// <summary>
        /// Passes the graphics, rectangle and item to PresentationManager as an ItemGridLine
        /// drawing. Any exception is logged and that item's grid lines are skipped.
        /// </summary>
        private void DrawItemGirdLines(ListViewItem item, Graphics g, Rectangle rectangle)
        {
            try
            {
                PresentationArgs args = new PresentationArgs(g, rectangle);

                args.PresenatationInfo = new ListViewPresentationInfo(item, DrawType.ItemGridLine);
                (PresentationManager.Instance as PresentationManager).Draw(this, (int)this.View, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.ERROR, this);
            }
        }

        /// <summary>
        /// Same path as DrawItemGirdLines but with a null item and NoItemGridLine, used both for an
        /// empty list and for the area below the last row.
        /// </summary>
        private void DrawNoItemGridLines(Graphics g, Rectangle rectangle)
        {
            try
            {
                PresentationArgs args = new PresentationArgs(g, rectangle);
                args.PresenatationInfo = new ListViewPresentationInfo(null, DrawType.NoItemGridLine);
                (PresentationManager.Instance as PresentationManager).Draw(this, (int)this.View, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.ERROR, this);
            }
        }


        /// <summary>
        /// Draws the row, then its grid lines on the same rectangle. After the last item it also
        /// draws item-less grid lines below it to fill the rest of the client area.
        /// </summary>
        private void DrawRowItem(
            ListViewItem item, 
            Graphics g, 
            Rectangle rectangle)
        {
            try
            {
                PresentationArgs args = new PresentationArgs(g, rectangle);
                args.PresenatationInfo = new ListViewPresentationInfo(item, DrawType.RowItem);
                (PresentationManager.Instance as PresentationManager).Draw(this, (int)this.View, args);

                this.DrawItemGirdLines(item, g, rectangle);

                //填充下面剩余部分
                if (item.Index == this.Items.Count - 1)
                {
                    // Example: last item at Position (8, 100), row rectangle width 300, control
                    // Width 400 gives (0, 100, 300, 300). The height is taken from the control's
                    // Width minus the item's Y.
                    Rectangle itemRectangle = new Rectangle(item.Position.X - 8, item.Position.Y, rectangle.Width, this.Width - item.Position.Y);

                    DrawNoItemGridLines(g, itemRectangle);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.ERROR, this);
            }
        }

        /// <summary>
        /// Wraps the new native header before base.OnHandleCreated, so the columns are already
        /// inserted when HandleCreated subscribers run. With no columns, insertion waits for
        /// ColumnAllAdded.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {

            this.m_HeaderControl = new HeaderControl(this);
            if (m_HeaderControl.Handle != IntPtr.Zero && this.Columns.Count > 0)
                InsertColumns();
            base.OnHandleCreated(e);
           
        }

        /// <summary>
        /// insertCount is kept, so if the column count is unchanged the next InsertColumns skips
        /// the delete loop and just inserts the columns into the new handle.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The native columns go with the handle, so a new handle gets them inserted again.
            inserted = false;
            base.OnHandleDestroyed(e);
        }


        /// <summary>
        /// Most messages pass straight to the base. The erase-background message is dropped, a few
        /// scroll messages add a repaint or OnScroll events, and notification messages go first to
        /// HandleNotify or HandleReflectNotify, with the base called only when those return false.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case Win32.WM_PAINT:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case Win32.WM_ERASEBKGND:
                    {
                        // Not passed on, so the native list never erases its own background here;
                        // only OnPaintBackground's fill or custom draw clears it.
                        break;
                    }
                case 43:
                    {
                        // HandleDrawItem returns true in this class, so the base sees this message
                        // only if a subclass overrides it to return false. Scroll info is
                        // republished either way.
                        if (this.HandleDrawItem(ref m) == false)
                        {
                            base.WndProc(ref m);
                        }
                        this.PostShowVScrollBar();
                        this.PostShowHScrollBar();
                        break;
                    }
                case 70:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case 78:
                    {
                        // HandleNotify reads the lParam as an NMHEADER. Codes it leaves unhandled,
                        // including clamped width changes, still reach the base.
                        if (!this.HandleNotify(ref m))
                        {
                            base.WndProc(ref m);
                        }
                        break;
                    }
                case 0x102:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case Win32.WM_LBUTTONDOWN:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case Win32.WM_LBUTTONUP:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case 0x203:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case 0x114:
                    {
                        base.WndProc(ref m);
                        // Forces a full repaint after the base scrolls, so custom-drawn rows and
                        // grid lines are redrawn at their new positions.
                        this.Invalidate();
                        break;
                    }
                case 0x115:
                    {
                        base.WndProc(ref m);
                        this.Invalidate();
                        break;
                    }
                case 0x1013:

                    {
                        // After the base processes it, subscribers get two EndScroll events,
                        // vertical first and then horizontal, each with the current native
                        // position.
                        base.WndProc(ref m);
                        if (this.scrollHandler != null)
                        {
                            scrollHandler.Invoke(
                                this,
                                new ScrollEventArgs(
                                    ScrollEventType.EndScroll,
                                    Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL),
                                    ScrollOrientation.VerticalScroll));
                            scrollHandler.Invoke(
                                this,
                                new ScrollEventArgs(ScrollEventType.EndScroll,
                                Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL),
                                ScrollOrientation.HorizontalScroll));
                        }

                        break;
                    }
                case 0x20A:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                case 0x20E:
                    {
                        base.WndProc(ref m);
                        break;

                    }
                case 0x2000 + 78:
                    {
                        // Reflected notifications carry the list's own notify codes, such as
                        // custom draw and scroll. When HandleReflectNotify reports them handled,
                        // the base does not run.
                        if (!this.HandleReflectNotify(ref m))
                        {
                            base.WndProc(ref m);
                        }
                        break;
                    }
                default:
                    {
                        base.WndProc(ref m);
                        break;
                    }
            }
        }


        /// <summary>
        /// Groups header notify codes: one group raises the begin-drag event, one clamps a proposed
        /// width in place, one raises the drag event and accepts or rejects a width, and one raises
        /// the end event. The remaining listed codes are ignored. The return value tells WndProc
        /// whether to skip the base.
        /// </summary>
        protected bool HandleNotify(ref Message m)
        {
            bool handled = false;
            Win32.NMHEADER structure = (Win32.NMHEADER)m.GetLParam(typeof(Win32.NMHEADER));
            switch (structure.nhdr.code) 
            { 
                // All four codes fall through to the same block. The iItem range check keeps
                // negative or stale indexes from reaching the Columns indexer.
                case (-326):
        
                case (-325):

                case (-306):
                
                case (-305):
                    { //HDN_FIRST = (-300) 
                        if (structure.iItem >= 0 && structure.iItem < this.Columns.Count)
                        {
                            CustomColumn sender = this.Columns[structure.iItem];
                            if (this.beginDragHeaderDividerHandler != null)
                            {
                                this.beginDragHeaderDividerHandler(sender, new HeaderEventArgs(structure.iItem, structure.iButton));
                            }
                            else
                            {
                                this.OwnBeginDragHeaderDivider(sender, new HeaderEventArgs(structure.iItem, structure.iButton));
                            }
                            handled = true;
                        }
                        break;
                    }
                // Falls through to the -308 block, which edits the width in the native HDITEM but
                // leaves handled false, so the base still processes the clamped structure.
                case (-328):
                    //事件触发顺序是 int code = -325, int code = -305    int code = -328  int code = -327

                case (-308):
                    {
                        if (structure.iItem >= 0 && structure.iItem < this.Columns.Count)
                        {
                            Win32.HDITEM item = (Win32.HDITEM)Marshal.PtrToStructure(structure.pHDITEM, typeof(Win32.HDITEM));
                            CustomColumn column = this.Columns[structure.iItem];
                            // Example: MinimumWidth 30, proposed cxy 12 gives 30. MaximumWidth
                            // 200, proposed 250 gives 200. A MaximumWidth of -1 means there is no
                            // upper bound.
                            if (item.cxy < column.MinimumWidth)
                            {
                                item.cxy = column.MinimumWidth;
                            }
                            else if ((column.MaximumWidth != -1) && (item.cxy > column.MaximumWidth))
                            {
                                item.cxy = column.MaximumWidth;
                            }
                            // Writes the clamped width back into the memory that pHDITEM points
                            // to. false tells Marshal not to free fields of the structure already
                            // there.
                            Marshal.StructureToPtr(item, structure.pHDITEM, false); //将参赛2复制给参数1
                        }
                        break;
                    }                
                case (-320):
                case (-300):
                    {
                        //事件触发顺序是 int code = -305, int code = -320, int code = -325

                        //04/26/2012 开始出现Listview的宽度将小于0的问题。所以修改了这个代码，
                        //禁止小于等于0的宽度赋给Listview,即阻止用户将Listview的columns宽度设置小于等于0
                        if (structure.iItem >= 0 && structure.iItem < this.Columns.Count)
                        {
                            // The drag event fires before the width check below, so subscribers
                            // also see widths that are then rejected.
                            if (this.dragHeaderDividerHandler != null)
                            {
                                dragHeaderDividerHandler(this.Columns[structure.iItem], new HeaderEventArgs(structure.iItem, structure.iButton));
                            }
                            else
                            {
                                this.OwnDragHeaderDivider(this.Columns[structure.iItem], new HeaderEventArgs(structure.iItem, structure.iButton));
                            }

                            Win32.HDITEM item = (Win32.HDITEM)Marshal.PtrToStructure(structure.pHDITEM, typeof(Win32.HDITEM));
                            CustomColumn column = this.Columns[structure.iItem];
                            // Only when the lowest mask bit is set does cxy take part. Other
                            // changes to the header item pass through without updating the column.
                            if ((item.mask & 1) == 1)
                            {
                                if (item.cxy < column.MinimumWidth || 
                                    ((column.MaximumWidth != -1) && (item.cxy > column.MaximumWidth)))
                                {
                                    // Example: MinimumWidth 30, proposed 20. The sender receives
                                    // 1, handled keeps the base from seeing the message, and
                                    // column.Width stays at its old value.
                                    m.Result = (IntPtr)1;
                                    handled = true;
                                }
                                else
                                {
                                    // Keeps the managed CustomColumn width in step with the native
                                    // header. GetAllColumnWidth and DrawHeader read these widths.
                                    column.Width = item.cxy;
                                }
                            }                            
                        }
                        break;
                    }
                case (-327):
                    //事件触发顺序是 int code = -305, int code = -320 , int code = -325, int code = -327 

                    //事件触发顺序是 int code = -306, int code = -320 , int code = -327
                case (-307):
                    {
                        if (structure.iItem >= 0 && structure.iItem < this.Columns.Count)
                        {
                            if (this.endDragHeaderDividerHandler != null)
                            {
                                endDragHeaderDividerHandler(this.Columns[structure.iItem], new HeaderEventArgs(structure.iItem, structure.iButton));
                            }
                            else
                            {
                                OwnEndDragHeaderDivider(this.Columns[structure.iItem], new HeaderEventArgs(structure.iItem, structure.iButton));
                            }
                            handled = true;
                        }
                        // Repaints even when iItem is out of range, so the grid lines follow the
                        // final column widths.
                        this.Invalidate();
                        break;
                    }
                // These codes leave handled false, so WndProc still passes them to the base.
                case (-324):
                    break;
                case (-323):
                    break;
                case (-322):
                    break;
                case (-321):
                    break;
                case (-304):
                    break;
                case (-303):
                    break;
                case (-302):
                    break;
                case (-301):
                    break;
            }
            return handled;
        }
        
        /// <summary>
        /// Reads the lParam as an NMHDR, then re-reads it as the larger structure that a given code
        /// uses. Only the custom-draw code can return true.
        /// </summary>
        protected virtual bool HandleReflectNotify(ref Message m)
        {
            bool handled = false;
            Win32.NMHDR structure = (Win32.NMHDR)m.GetLParam(typeof(Win32.NMHDR));
            switch (structure.code)
            {
                case -181:
                    {
                        Win32.NMLVSCROLL nmlvscroll = (Win32.NMLVSCROLL)m.GetLParam(typeof(Win32.NMLVSCROLL));
                        // Only one event is raised per notification: a change in both directions
                        // reports just the horizontal position. A change of zero in both
                        // directions raises nothing but still repaints.
                        if (nmlvscroll.dx != 0)
                        {
                            if (this.scrollHandler != null)
                            {
                                this.scrollHandler(null, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL), ScrollOrientation.HorizontalScroll));
                            }
                        }
                        else if ((nmlvscroll.dy != 0) && (this.scrollHandler != null))
                        {
                            this.scrollHandler(null, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL), ScrollOrientation.VerticalScroll));
                        }

                        this.Invalidate();
                        break;
                    }
                // Repaints only. handled stays false, so WndProc also gives the message to the
                // base.
                case (-16):
                    this.Invalidate();
                    break;
                case (-12):
                    {

                        // The base runs first and sets m.Result. HandleCustomDraw then overwrites
                        // it for the stages it draws, and scroll info is republished on every
                        // custom-draw notification.
                        base.WndProc(ref m);
                        handled = this.HandleCustomDraw(ref m);
                        this.PostShowVScrollBar();
                        this.PostShowHScrollBar();
                        break;
                    }
            }

            return handled;
        }

        /// <summary>
        /// Arrow keys report both scroll positions, vertical then horizontal, and return false.
        /// PageUp, PageDown, Home and End return true without raising anything. Any other key
        /// returns false.
        /// </summary>
        protected virtual bool HandleKeyDownAndUp(Keys key)
        {
            bool handled = false;

            switch (key)
            {
                case Keys.Down:
                    {
                        if (this.scrollHandler != null)
                        {
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL), ScrollOrientation.VerticalScroll));
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL), ScrollOrientation.HorizontalScroll));
                        }

                        handled = false;
                        break;
                    }
                case Keys.Up:
                    {
                        if (this.scrollHandler != null)
                        {
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL), ScrollOrientation.VerticalScroll));
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL), ScrollOrientation.HorizontalScroll));
                        }
                        handled = false;
                        break;
                    }
                case Keys.PageDown:
                    {
                        handled = true;
                        break;
                    }
                case Keys.PageUp:
                    {
                        handled = true;
                        break;
                    }
                case Keys.Home:
                    {
                        handled = true;
                        break;
                    }
                case Keys.End:
                    {
                        handled = true;
                        break;
                    }
                case Keys.Left:
                    {
                        if (this.scrollHandler != null)
                        {
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL), ScrollOrientation.VerticalScroll));
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL), ScrollOrientation.HorizontalScroll));
                        }
                        handled = false;
                        break;
                    }
                case Keys.Right:
                    {
                        if (this.scrollHandler != null)
                        {
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.VERTICAL), ScrollOrientation.VerticalScroll));
                            this.scrollHandler(this, new ScrollEventArgs(ScrollEventType.EndScroll, Win32.GetScrollPos(this.Handle, (int)Win32.Orientation.HORIZONTAL), ScrollOrientation.HorizontalScroll));
                        }
                        handled = false;
                        break;
                    }
            }

            return handled;
        }

        /// <summary>
        /// Switches on the custom-draw stage. At the first stage, an empty list with columns gets
        /// its grid lines drawn. At the item stage, each row is drawn through DrawRowItem.
        /// Returning true makes WndProc keep the result set here.
        /// </summary>
        protected virtual bool HandleCustomDraw(ref Message m)
        {
            Win32.NMLVCUSTOMDRAW structure = (Win32.NMLVCUSTOMDRAW)m.GetLParam(typeof(Win32.NMLVCUSTOMDRAW));
            switch (structure.nmcd.dwDrawStage)
            {
                case 0x1:
                    {
                        //If empty lv,just draw the grid lines
                        if (this.Items.Count == 0 && this.Columns.Count != 0)
                        {
                            bool visible = false;
                            Win32.SCROLLINFO scrollInfo = this.GetListViewScrollInfo(Win32.ScrollBarDirection.SB_HORZ, out visible);
                            
                            // Example: horizontal nPos 50, HeaderHeight 24, column widths 100 and
                            // 150, Height 300 give (-50, 24, 250, 300), so the grid shifts left as
                            // the list scrolls.
                            Rectangle rectangle = new Rectangle(-scrollInfo.nPos, this.HeaderHeight, this.GetAllColumnWidth(), this.Height); //Draw from top which is header height to the bottom which is the height of listview

                            try
                            {
                                using (Graphics graphics = Graphics.FromHdc(structure.nmcd.hdc))
                                {
                                    this.DrawNoItemGridLines(graphics, rectangle);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // This result is set whether or not grid lines were drawn, including for a
                        // list with items.
                        m.Result = (IntPtr)(0x20L);
                        return true;
                    }
                case (0x10000 | 0x1):
                    {
                        // dwItemSpec is used directly as the index into Items.
                        int index = structure.nmcd.dwItemSpec;

                        ListViewItem item = this.Items[index];

                        // Example: item at Position (8, 40), total column width 250, RowHeight 20
                        // gives (0, 40, 250, 20). The same 8-pixel shift appears in DrawRowItem.
                        Rectangle rectangle = new Rectangle(item.Position.X - 8, item.Position.Y, this.GetAllColumnWidth(), this.RowHeight); 
                        try
                        {
                            using (Graphics graphics = Graphics.FromHdc(structure.nmcd.hdc))
                            {
                                this.DrawRowItem(item, graphics, rectangle);
                            }
                        }
                        finally
                        {
                            // Set in finally, so the result is in place even if an exception
                            // leaves the Graphics block.
                            m.Result = (IntPtr)(0x24L);
                        }
                        return true;
                    }
                case (0x30000 | 0x1):
                    {
                        // Returning false leaves the base result from HandleReflectNotify
                        // unchanged for this stage.
                        return false;
                    }
            }

            return false;
        }

        protected virtual bool HandleDrawItem(ref Message m)
        {
            // Always true here, which keeps WndProc from giving the matching message to the base.
            // Subclasses can override it to return false.
            return true;
        }

        #region private methods

        /// <summary>
        /// Brings the native columns in line with Columns. If the count has changed since the last
        /// insert, the old native columns are deleted first. If the count matches and columns are
        /// already in, it returns without pushing any change of text, width or alignment.
        /// </summary>
        private void InsertColumns()
        {
            if (insertCount != Columns.Count)
            {
                if (inserted)
                {
                    for (int j = 0; j < insertCount; j++)
                    {
                        // wParam zero removes the current first column each time, so repeating
                        // this insertCount times clears every column inserted earlier. Example:
                        // insertCount 3 and now 4 columns means three deletes, then four inserts.
                        Win32.SendMessage(this.Handle, 4124, IntPtr.Zero, IntPtr.Zero); // LVM_DELETECOLUMN
                    }
                }
                inserted = false;
            }

            if (inserted)
            {
                return;
            }

            int i = 0;
            foreach (CustomColumn column in this.Columns)
            {
                // Set inside the loop, so an empty collection leaves inserted false and
                // insertCount at its previous value.
                insertCount = this.Columns.Count;
                inserted = true;
            
                Win32.LVCOLUMN lvcolumn = new Win32.LVCOLUMN();                
                lvcolumn.mask = 15;
                lvcolumn.cx = column.Width;
                lvcolumn.subItem = i;
                lvcolumn.text = column.Text;
                switch (column.TextAlign)
                {
                    case HorizontalAlignment.Left:
                        {
                            lvcolumn.fmt = Win32.LVCOLUMN.LVCFMT_LEFT;
                            break;
                        }
                    case HorizontalAlignment.Center:
                        {
                            lvcolumn.fmt = Win32.LVCOLUMN.LVCFMT_CENTER;
                            break;
                        }
                    case HorizontalAlignment.Right:
                        {
                            lvcolumn.fmt = Win32.LVCOLUMN.LVCFMT_RIGHT;
                            break;
                        }
                }
                // Each column is inserted at index i with subItem i, so native order follows
                // collection order.
                Win32.SendMessage(this.Handle, 4193, i, ref lvcolumn); // LVM_INSERTCOLUMNW

                // The header item at index i exists once column i has been inserted, so its format
                // is set right after the insert.
                if (m_OwnerDrawHeader == true)
                {
                    Win32.HDITEM  hditem = new Win32.HDITEM();
                    hditem.mask = Win32.HDI_FORMAT;//OWNERDRAW
                    hditem.fmt = 0x8000;
                    Win32.SendMessage(
                        this.m_HeaderControl.Handle,
                        4620, // HDM_SETITEMW
                        i,
                        ref hditem);
                       
                    
                }
                
                ++i;
            }  
        }


        /// <summary>
        /// Sums CustomColumn.Width over Columns and gives 0 when there are none. Row rectangles and
        /// the empty-list grid use this width.
        /// </summary>
        private int GetAllColumnWidth()
        {
            int nAllColumnWidth = 0; 
                foreach (CustomColumn column in this.Columns)
            {
                nAllColumnWidth += column.Width;
            }
            return nAllColumnWidth; 
        }

        #endregion

        #region properties

        /// <summary>
        /// 获取header的所有列信息
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets header columns of the list view.")]
        public CustomColumnCollection Columns
        {
            // Hides ListView.Columns, so code that uses a CustomListView reference gets
            // CustomColumn entries rather than native ColumnHeader objects.
            get
            {
                return this.m_HeaderColumns;
            }

            set
            {
                m_HeaderColumns = value;
            }
        }

        /// <summary>
        /// 判断是否在操作系统自带的header上作画，还是在用户控制（自己写的Header）上画
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets whether draw header in owner or client.")]
        public bool OwnerDrawHeader
        {
            get
            {
                return this.m_OwnerDrawHeader;
            }

            // Read on every header erase and paint, so a change affects the next header repaint.
            // The owner-draw item format is only set by InsertColumns.
            set
            {
                this.m_OwnerDrawHeader = value;
            }
        }

        /// <summary>
        /// 获取或设置Header的高度
        /// </summary>
        [Category("Appearance")]
        [Description("The height of header.")]
        public int HeaderHeight
        {
            get
            {
                return this.m_HeaderHeight;
            }

            // Also gates the header font change in HeaderControl (only values above 0), and is
            // overwritten with the measured height on each owner-drawn header paint.
            set
            {
                this.m_HeaderHeight = value;
            }
        }

        /// <summary>
        /// 设置或获取Header的背景色（当选择在用户控制（自己写的Header）上画作用）
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the back color of header.")]
        public Color HeaderBackColor
        {
            get
            {
                return this.m_HeaderBackColor;
            }

            set
            {
                this.m_HeaderBackColor = value;
            }
        }

        /// <summary>
        /// 设置或获取Header的背景色（当选择在操作系统自带的header上作画，还是在用户控制（自己写的Header）上画做用）
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the back image of header.")]
        public Image HeaderBackImage
        {
            get
            {
                return this.m_HeaderBackImage;
            }
            set
            {
                this.m_HeaderBackImage = value;
            }
        }

        /// <summary>
        /// 获取或设置Header的颜色
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the fore color of header.")]
        public Color HeaderForeColor
        {
            get
            {
                return this.m_HeaderForeColor;
            }
            set
            {
                this.m_HeaderForeColor = value;
            }
        }
        /// <summary>
        /// 获取或设置Header的字体样式
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the font of header.")]
        public Font HeaderFont
        {
            get
            {
                return this.m_HeaderFont;
            }
            set
            {
                m_HeaderFont = value;
            }
        }

        /// <summary>
        /// 获取或设置Header的字体增高幅度
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the increase height of header.")]
        public int IncreaseHeaderHeight
        {
            get
            {
                return this.m_IncreaseHeaderHeight;
            }
            // Takes effect when the header next receives a font. Example: control Font at 9 points
            // and value 4 gives a 13-point header font.
            set
            {
                m_IncreaseHeaderHeight = value;
            }
        }

        /// <summary>
        /// 获取或设置Header的边框线颜色(当选择在操作系统自带的header上作画，还是在用户控制（自己写的Header）上画做用)
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the color of header border.")]
        public Color HeaderBorderColor
        {
            get
            {
                return this.m_HeaderBorderColor;
            }
            set
            {
                m_HeaderBorderColor = value;
            }
        }

        /// <summary>
        /// /获取或设置Listview中Row的高度
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets current height of each row.")]
        public int RowHeight
        {
            get
            {
                return this.m_RowHeight;
            }
            // Resizes the state image list so native rows follow the new height. Example: 30 gives
            // images 1 by 30.
            set
            {
                this.m_RowHeight = value;
                this.StateImageList.ImageSize = new Size(1, m_RowHeight);
            }
        }

        /// <summary>
        /// 获取或设置Listview中Row的字体样式
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the fore color of each row")]
        public Font RowFont
        {
            get
            {
                return this.m_RowFont;
            }
            set
            {
                this.m_RowFont = value;
            }
        }

        /// <summary>
        /// 获取或设置Listview中Column之间的颜色
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the increase height of each row.")]
        public Color RowForeColor
        {
            get
            {
                return this.m_RowForeColor;
            }
            set
            {
                this.m_RowForeColor = value;
            }
        }

        /// <summary>
        /// 获取或设置Listview中是否显示水平Grid
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets show the Horizontal line grid or not.")]
        public bool ShowHGrid
        {
            get
            {
                return this.m_ShowHGrid;
            }
            set
            {
                this.m_ShowHGrid = value;
            }
        }

        /// <summary>
        /// 获取或设置Listview中是否显示垂直Grid
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets show the Vertical line grid or not.")]
        public bool ShowVGrid
        {
            get
            {
                return this.m_ShowVGrid;
            }
            set
            {
                this.m_ShowVGrid = value;
            }
        }

        /// <summary>
        /// 获取或设置Listview中Row左边空白的长度
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the left black area's length.")]
        public static int TextShiftRightLength
        {
            get
            {
                return CustomListView.textShiftRightLength;
            }
            // Changes the caption offset of every CustomListView header at its next paint.
            // Example: column at left 0 and width 100 with value 10 gives a text rectangle from x
            // 10, width 90.
            set
            {
                CustomListView.textShiftRightLength = value;
            }
        }

        /// <summary>
        /// 获取或设置选中一行的背景色
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the back image of selected row.")]
        public Image SelectRowBackImage
        {
            get
            {
                return this.m_SelectRowBackImage;
            }
            set
            {
                this.m_SelectRowBackImage = value;
            }
        }

        /// <summary>
        /// 获取或设置选中一行的背景颜色
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the back color of selected row.")]
        public Color SelectRowBackColor
        {
            get
            {
                return this.m_SelectRowBackColor;
            }
            set
            {
                this.m_SelectRowBackColor = value;
            }
        }

        /// <summary>
        /// Only nPos of the value is used. The list is scrolled by the pixel difference from the
        /// current position. Example: position 40 and nPos 100 give dx 60.
        /// </summary>
        public Win32.SCROLLINFO SetHScrollInfo
        {
            set
            {
                int scrollBarPos = Win32.GetScrollPos(Handle, (int)Win32.Orientation.HORIZONTAL);

                int dx = -(scrollBarPos - value.nPos);

                Win32.SendMessage(
                    Handle, 
                    Win32.LVM_SCROLL, 
                    new IntPtr(dx), 
                    new IntPtr(0));
            }
        }

        /// <summary>
        /// The difference in scroll units is multiplied by RowHeight to get pixels. Example:
        /// position 3, nPos 5 and RowHeight 20 give dy 40.
        /// </summary>
        public Win32.SCROLLINFO SetVScrollInfo
        {
            set
            {
                int scrollBarPos = Win32.GetScrollPos(Handle, (int)Win32.Orientation.VERTICAL);

                int dy = -(scrollBarPos - value.nPos) * RowHeight;

                Win32.SendMessage(
                    Handle,
                    Win32.LVM_SCROLL,
                    new IntPtr(0),
                    new IntPtr(dy));
            }
        }

        /// <summary>
        /// inserted says whether native columns exist for the current handle, and insertCount how
        /// many were inserted. InsertColumns uses both to decide between deleting, reinserting and
        /// returning early.
        /// </summary>
        bool inserted = false;
        int insertCount;
        /// <summary>
        /// Hides rather than overrides base.Enabled, so this setter runs only through a
        /// CustomListView reference. Disabling turns on user painting for one managed paint, and
        /// OnPaintBackground then turns it off again.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (Enabled == false)
                    SetStyle(ControlStyles.UserPaint, true);
                Invalidate();
            }

        }
        #endregion

     

        #region Headerwindow class

        /// <summary>
        /// Subclasses the list's native header window so header paint, erase, left-button and font
        /// messages pass through this class first.
        /// </summary>
        internal class HeaderControl : NativeWindow
        {
            private CustomListView parent;
            private bool mouseDown;

            public HeaderControl(CustomListView m)
            {
                parent = m;

                // The parent handle already exists here because the object is built from
                // OnHandleCreated.
                IntPtr hWnd = Win32.SendMessage(parent.Handle, Win32.LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
                AssignHandle(hWnd);
            }

            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case Win32.WM_PAINT:
                        {
                            // In owner-draw mode the whole paint is done in HandleWMPAINT.
                            // Otherwise the default header painting runs.
                            if (this.HandleWMPAINT(ref m) == false)
                                base.WndProc(ref m);
                            break;
                        }
                    case Win32.WM_ERASEBKGND:
                        {
                            // Owner drawing fills the whole header itself, so the erase is skipped
                            // to avoid clearing it first.
                            if (parent.OwnerDrawHeader) //用户绘画
                                return;
                            else
                                base.WndProc(ref m); //默认绘画
                            break;
                        }
                    case Win32.WM_LBUTTONDOWN:
                        {
                            base.WndProc(ref m);
                            // The base handles the click first, then the list below is repainted.
                            parent.Invalidate();

                            mouseDown = true;
                            break;
                        }
                    case Win32.WM_LBUTTONUP:
                        {
                            base.WndProc(ref m);

                            
                            mouseDown = false;
                            break;
                        }
                    case 0x30: // WM_SETFONT
                        {
                            // Example: parent Font Arial at 9 points with IncreaseHeaderHeight 4.
                            // The header is handed a 13-point Arial font handle in place of the
                            // one sent.
                            if (parent.HeaderHeight > 0)
                            {
                                Font font = new Font(parent.Font.Name, parent.Font.SizeInPoints + parent.IncreaseHeaderHeight);
                                m.WParam = font.ToHfont();
                            }
                            base.WndProc(ref m); //调用默认的字体设置函数
                            break;
                        }
                    default:
                        {
                            base.WndProc(ref m);
                            break;
                        }
                }
            }

            /// <summary>
            /// Returns false unless owner drawing is on. Otherwise it paints the header through an
            /// off-screen bitmap between BeginPaint and EndPaint and returns true, so the default
            /// paint is skipped.
            /// </summary>
            protected virtual bool HandleWMPAINT(ref Message m)
            {
                bool handled = false;

                if (parent.OwnerDrawHeader)
                {
                    Win32.PAINTSTRUCT paintStruct = new Win32.PAINTSTRUCT();
                    IntPtr deviceContext = Win32.BeginPaint(m.HWnd, ref paintStruct);

                    Win32.RECT HeaderRect = new Win32.RECT();
                    // Asks for the rectangle of header item 0 and stores its height as the
                    // parent's HeaderHeight. Example: top 0 and bottom 28 give 28.
                    Win32.SendMessage(m.HWnd, Win32.HDM_GETITEMRECT, 0, ref HeaderRect);
                    parent.m_HeaderHeight = HeaderRect.bottom - HeaderRect.top;

                    // Width is fixed at 10000 pixels whatever the columns add up to. Height is the
                    // paint region's height, from its top.
                    Rectangle rectangle = new Rectangle(
                            HeaderRect.left, 
                            paintStruct.rcPaint.top, 
                            10000, 
                            paintStruct.rcPaint.bottom - paintStruct.rcPaint.top);


                    //Store what window we have painted so far so that we can copy this to the screen later.
                    //second device context used to create img in it and copy it to main dc
                    IntPtr deviceContextShadow = Win32.CreateCompatibleDC(deviceContext);
                    IntPtr bitmapShadow = Win32.CreateCompatibleBitmap(deviceContext, rectangle.Width, rectangle.Height);
                    try
                    {
                        Win32.SelectObject(deviceContextShadow, bitmapShadow);
                        // Copies what is already on screen into the bitmap so areas that are not
                        // repainted keep their pixels. Both copies use origin 0,0 on each side.
                        Win32.BitBlt(
                            deviceContextShadow, 
                            0, 
                            0, 
                            rectangle.Width, 
                            rectangle.Height, 
                            deviceContext, 
                            0, 
                            0, 
                            Win32.TernaryRasterOperations.SRCCOPY);

                        using (Graphics graphic = Graphics.FromHdc(deviceContextShadow))
                        {       
                            //首先填充整个header矩阵背景
                            graphic.FillRectangle(new SolidBrush(parent.m_HeaderBackColor), rectangle);
                            //如果背景图像话不为空则填充背景为图像
                            if (parent.m_HeaderBackImage != null)
                                graphic.DrawImage(parent.m_HeaderBackImage,rectangle);

                            //指定区域DrawHeader
                        DrawHeader(
                            graphic, 
                            rectangle);
                        }

                        // Copies the finished bitmap back onto the header in one step.
                        Win32.BitBlt(
                            deviceContext,
                            0,
                            0,
                            rectangle.Width,
                            rectangle.Height,
                            deviceContextShadow, 
                            0, 
                            0, 
                            Win32.TernaryRasterOperations.SRCCOPY);
                    }
                    finally
                    {
                        // The shadow DC and bitmap are freed and EndPaint is called even if
                        // drawing throws, and the message still counts as handled.
                        Win32.DeleteDC(deviceContextShadow);
                        Win32.DeleteObject(bitmapShadow);
                        Win32.EndPaint(m.HWnd, ref paintStruct);
                        handled = true;
                    }
 
                }

                return handled;
            }

            /// <summary>
            /// Walks Columns from rectangle.Left, adding each width to find the next column's left
            /// edge. Each caption is drawn on a single line with an ellipsis and aligned per
            /// column, and a separator follows every column except the last.
            /// </summary>
            private void DrawHeader(
                Graphics g,
                Rectangle rectangle)
            {
                int left = rectangle.Left; //横坐标
                int count = 0; 
                foreach (CustomColumn column in parent.Columns)
                {
                    try
                    {
                        Rectangle rect = new Rectangle(left, rectangle.Top, column.Width, rectangle.Height);
                        SizeF size = g.MeasureString(column.Text, parent.m_HeaderFont);
                        // Example: rect height 28 and measured text height 16 give an offset of 6.
                        // That offset becomes rect.Y as an absolute value, not one added to
                        // rectangle.Top.
                        int nOffSet = (int)(rect.Height - size.Height) / 2; //middle

                        rect.X += CustomListView.textShiftRightLength;
                        rect.Width -= CustomListView.textShiftRightLength;
                        rect.Y = nOffSet;

                        StringFormat stringFormat = new StringFormat();
                        stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                        stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                        switch (column.TextAlign)
                        {
                            case HorizontalAlignment.Left:
                                {
                                    stringFormat.Alignment = StringAlignment.Near;
                                    break;
                                }
                            case HorizontalAlignment.Center:
                                {
                                    stringFormat.Alignment = StringAlignment.Center;
                                    break;
                                }
                            case HorizontalAlignment.Right:
                                {
                                    stringFormat.Alignment = StringAlignment.Far;
                                    break;
                                }
                        }

                        //draw header column string
                        g.DrawString(
                            column.Text, 
                            parent.m_HeaderFont, 
                            new SolidBrush(parent.m_HeaderForeColor),
                            rect,
                            stringFormat);

                        //draw column spilt seperator,must +4 due to the left black meaninglessness area.
                        if (count != parent.Columns.Count -1 )
                        {
                            // Example: column at left 0, width 100, shift 10 gives rect.Right 100,
                            // so the separator is drawn at x 104.
                            g.DrawLine(
                                new Pen(parent.m_HeaderBorderColor, 1),
                                (float)rect.Right + 4, (float)(rect.Bottom),
                                (float)rect.Right + 4, (float)(rect.Top)); 
                        }
                        ++count;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Runs in finally, so a column that fails to draw still moves later
                        // columns to the right place.
                        left += column.Width;
                    }
                }              
            }
        }
        #endregion
        #endregion
    }
}
