/*
 * A user control that lists printer items under a set of columns and hands its painting to
 * PresentationManager, keyed by the current list style. The style chooses between two scroll bar
 * pairs made by InitializeComponent: the WinForms pair and the CommonControls.Scroll pair. Setting
 * SimpleListViewStyle removes all four bars from Controls and adds back only the pair for that
 * style. ResetListSize measures item text with a Graphics made from the control's handle, then
 * shows or hides each bar of the active pair and sets its maximum through style-specific helpers.
 * Paint failures are logged instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Scroll;
using CommonControls.ListView;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.SimpleListView
{
    /// <summary>
    /// 根据不同类型相应的图片及名字
    /// </summary>
    public partial class CustomSimpleListView : UserControl, IPresentationSeparated
    {
        #region 字段常数定义

        /// <summary>
        /// Also the scroll step: InitializeScrollBars uses it as SmallChange and LargeChange.
        /// </summary>
        const int LeftSpace = 20; // 左边界宽度
        /// <summary>
        /// Also the default VTextInterval set in InitializeProperty.
        /// </summary>
        const int RightSpace = 10; // 右边界宽度
        /// <summary>
        /// These sizes match the bars built in InitializeComponent, 17 for the WinForms bars and 7
        /// for the CommonControls.Scroll bars, and they feed the overflow checks in ResetListSize.
        /// </summary>
        const int StandHScrollBarHeight = 17;
        const int StandVScrollBarWidth = 17;
        const int BlackFadeVScrollBarWidth = 7;
        const int BlackFadeHScrollBarHeight = 7;

        /// <summary>
        /// 用来保存打印机名字及图片
        /// </summary>
        PrinterItemCollection m_PrinterItems;

        /// <summary>
        /// 栏头
        /// </summary>
        CustomColumnCollection m_Columns;


        private Size m_ImageSize;

        ///<summary>
        /// 垂直方向字符间距
        ///</summary>
        private int m_VTextInterval;

        ///<summary>
        /// 列表样式
        ///</summary>
        private ListViewStyle m_SimpleListViewStyle;

        private Color m_separatorColor;
        private int m_SeparatorHeight;
        private bool m_showHScrollBar = false;

        /// <summary>
        /// 显示垂直滚动条
        /// </summary>
        private bool m_ShowVScrollBar = false;


        #endregion

        #region 构造函数及初始化函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomSimpleListView()
        {
            // InitializeComponent must run first because the style setter reached from
            // InitializeProperty attaches the bars it creates, and the event subscriptions must
            // follow InitializeProperty, which creates m_PrinterItems.
            InitializeComponent();
            InitializeProperty();
            m_PrinterItems.ItemAdded += new EventHandler(m_PrinterItems_ItemAdded);
            m_PrinterItems.ItemRemoved += new EventHandler(m_PrinterItems_ItemRemoved);
        }

        void m_PrinterItems_ItemRemoved(object sender, EventArgs e)
        {
        }

        void m_PrinterItems_ItemAdded(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// 初始化相应的属性
        /// </summary>
        private void InitializeProperty()
        {

            m_PrinterItems = new PrinterItemCollection();
            m_Columns = new CustomColumnCollection();
            // Setting the style here also runs InitializeScrollBars, which places the WinForms bar
            // pair into Controls.
            SimpleListViewStyle = ListViewStyle.Standard;
            VTextInterval = RightSpace;
            ImageSize = new Size(50, 50);
            // Default look: grey text in 13-point Arial, black separators 5 high, and 50 by 50
            // images.
            ForeColor = Color.FromArgb(189, 187, 187);
            this.Font = new Font("Arial", 13f, FontStyle.Regular);
            this.SeparatorColor = Color.Black;
            this.SeparatorHeight = 5;
        }

        /// <summary>
        /// 初始化滚动条
        /// </summary>
        /// <param name="style"></param>
        private void InitializeScrollBars(ListViewStyle style)
        {
            // Controls.Remove ignores a control that is not a child, so removing all four first is
            // harmless and leaves exactly one pair attached after the switch.
            Controls.Remove(m_BlackHScrollBar);
            Controls.Remove(m_BlackVScrollBar);
            Controls.Remove(m_StandardVScrollBar);
            Controls.Remove(m_StandardHScrollBar);
            switch (style)
            {
                case ListViewStyle.Standard:
                    Controls.Add(m_StandardVScrollBar);
                    Controls.Add(m_StandardHScrollBar);
                    m_StandardHScrollBar.Minimum = 0;
                    m_StandardHScrollBar.SmallChange = LeftSpace;
                    // Both steps use LeftSpace, so a click or a page move shifts 20 units.
                    m_StandardHScrollBar.LargeChange = LeftSpace;

                    m_StandardVScrollBar.Minimum = 0;
                    m_StandardVScrollBar.SmallChange = LeftSpace;
                    m_StandardVScrollBar.LargeChange = LeftSpace;
                    break;
                case ListViewStyle.BlackFade:
                    Controls.Add(m_BlackVScrollBar);
                    Controls.Add(m_BlackHScrollBar);


                    m_BlackVScrollBar.Minimum = 0;
                    m_BlackVScrollBar.SmallChange = LeftSpace;
                    m_BlackVScrollBar.LargeChange = LeftSpace;

                    m_BlackHScrollBar.Minimum = 0;
                    m_BlackHScrollBar.SmallChange = LeftSpace;
                    m_BlackHScrollBar.LargeChange = LeftSpace;
                    break;
                // Any other style gets the WinForms pair without its Minimum and step settings,
                // and the visibility, maximum and value helpers below leave such styles untouched.
                default:
                    Controls.Add(m_StandardVScrollBar);
                    Controls.Add(m_StandardHScrollBar);
                    break;
            }
        }
        #endregion

        #region ScrollBar 操作

        /// <summary>
        /// Routes to the bar pair of the current style; styles other than Standard and BlackFade
        /// change nothing.
        /// </summary>
        private void SetScrollBarVisible(bool visible, ScrollOrientation orientation)
        {
            switch (SimpleListViewStyle)
            {
                case ListViewStyle.Standard:
                    SetStandardScrollBarVisible(visible, orientation);
                    break;
                case ListViewStyle.BlackFade:
                    SetBlackFadeScrollBarVisible(visible, orientation);
                    break;
            }
        }

        private void SetStandardScrollBarVisible(bool visible, ScrollOrientation orientation)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_StandardHScrollBar.Visible = visible;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_StandardVScrollBar.Visible = visible;
                    break;
            }
        }

        private void SetBlackFadeScrollBarVisible(bool visible, ScrollOrientation orientation)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_BlackHScrollBar.Visible = visible;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_BlackVScrollBar.Visible = visible;
                    break;
            }
        }

        /// <summary>
        /// Returns the thickness of the active style's bar for the orientation; any unmatched style
        /// or orientation falls back to 17.
        /// </summary>
        private int GetScrollBarSize(ScrollOrientation orientation)
        {
            switch (SimpleListViewStyle)
            {
                case ListViewStyle.Standard:
                    return GetStandardScrollBarSize(orientation);
                case ListViewStyle.BlackFade:
                    return GetBlackFadeScrollBarSize(orientation);
                default:
                    return StandHScrollBarHeight;
            }
        }

        private int GetStandardScrollBarSize(ScrollOrientation orientation)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    return StandHScrollBarHeight;
                case ScrollOrientation.VerticalScroll:
                    return StandVScrollBarWidth;
                default:
                    return StandHScrollBarHeight;
            }
        }

        private int GetBlackFadeScrollBarSize(ScrollOrientation orientation)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    return BlackFadeHScrollBarHeight;
                case ScrollOrientation.VerticalScroll:
                    return BlackFadeVScrollBarWidth;
                default:
                    return StandHScrollBarHeight;
            }
        }

        /// <summary>
        /// Same style dispatch as SetScrollBarVisible, here for Maximum.
        /// </summary>
        private void SetScrollBarMaxValue(ScrollOrientation orientation, int maxValue)
        {
            switch (SimpleListViewStyle)
            {
                case ListViewStyle.Standard:
                    SetStandardScrollBarMaxValue(orientation, maxValue);
                    break;
                case ListViewStyle.BlackFade:
                    SetBlackFadeScrollBarMaxValue(orientation, maxValue);
                    break;
            }
        }

        private void SetBlackFadeScrollBarMaxValue(ScrollOrientation orientation, int maxValue)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_BlackHScrollBar.Maximum = maxValue;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_BlackVScrollBar.Maximum = maxValue;
                    break;
            }
        }

        private void SetStandardScrollBarMaxValue(ScrollOrientation orientation, int maxValue)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_StandardHScrollBar.Maximum = maxValue;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_StandardVScrollBar.Maximum = maxValue;
                    break;
            }
        }

        /// <summary>
        /// Same dispatch for Value; for the WinForms bars, a value outside Minimum to Maximum
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetScrollBarValue(ScrollOrientation orientation, int value)
        {
            switch (SimpleListViewStyle)
            {
                case ListViewStyle.Standard:
                    SetStandardScrollBarValue(orientation, value);
                    break;
                case ListViewStyle.BlackFade:
                    SetBlackFadeScrollBarValue(orientation, value);
                    break;
            }
        }

        private void SetBlackFadeScrollBarValue(ScrollOrientation orientation, int value)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_BlackHScrollBar.Value = value;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_BlackVScrollBar.Value = value;
                    break;
            }
        }

        private void SetStandardScrollBarValue(ScrollOrientation orientation, int value)
        {
            switch (orientation)
            {
                case ScrollOrientation.HorizontalScroll:
                    m_StandardHScrollBar.Value = value;
                    break;
                case ScrollOrientation.VerticalScroll:
                    m_StandardVScrollBar.Value = value;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Recomputes the scroll bars from the size of the item text. If the widest string plus the
        /// bar size exceeds the control width, the horizontal bar is shown with Maximum set to that
        /// width; otherwise it is hidden with Maximum 0, and height works the same way. An empty
        /// item list returns before any change, so the bars keep their previous state.
        /// </summary>
        private void ResetListSize()
        {
            if (Items == null)
            {
                return;
            }
            int maxWidth = GetMaxItemWidth();
            if (maxWidth == -1)
            {
                return;
            }
            int maxHeight = GetMaxItemHeight();

            if (maxHeight == -1)
            {
                return;
            }
            // The horizontal bar's height is added to the widest text before comparing with Width,
            // and the vertical bar's width is added to the text height before comparing with
            // Height.
            int scrollHWidth = GetScrollBarSize(ScrollOrientation.HorizontalScroll);
            int scrollVHeight = GetScrollBarSize(ScrollOrientation.VerticalScroll);

            //if the width greater than this width,show scrollbar 
            if (maxWidth + scrollHWidth > Width)
            {
                // For a Standard list 300 wide whose widest item measures 290, 290 + 17 = 307
                // exceeds 300, so the bar appears with Maximum 290.
                ShowHScrollBar = true;
                SetScrollBarVisible(true, ScrollOrientation.HorizontalScroll);

                SetScrollBarMaxValue(ScrollOrientation.HorizontalScroll, maxWidth);
            }
            else
            {
                ShowHScrollBar = false;
                SetScrollBarVisible(false, ScrollOrientation.HorizontalScroll);
                SetScrollBarMaxValue(ScrollOrientation.HorizontalScroll, 0);

            }



            // maxHeight is the text height of the first item only, not the sum over all items, so
            // one row is compared against the control height.
            if (maxHeight + scrollVHeight > Height)
            {
                ShowVScrollBar = true;
                SetScrollBarVisible(true, ScrollOrientation.VerticalScroll);

                SetScrollBarMaxValue(ScrollOrientation.VerticalScroll, maxHeight);
            }
            else
            {
                ShowVScrollBar = false;
                SetScrollBarVisible(false, ScrollOrientation.VerticalScroll);
                SetScrollBarMaxValue(ScrollOrientation.VerticalScroll, 0);
            }
        }

        #region 滚轮计算

        /// <summary>
        /// Measures each item's widest string with the control's Font and keeps the largest;
        /// reading Handle creates the window handle if it does not exist yet, and the using block
        /// disposes the Graphics.
        /// </summary>
        private int GetMaxItemWidth()
        {
            int maxWidth = -1;
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                int strWidth;
                foreach (PrinterInfoItem item in Items)
                {
                    strWidth = item.GetMaxStringWidth(g, Font);
                    if (strWidth > maxWidth)
                    {
                        maxWidth = strWidth;
                    }
                }
            }
            return maxWidth;
        }

        private int GetMaxItemHeight()
        {
            // Only Items[0] is measured; an empty list yields -1.
            int maxHeight = -1;
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                if (Items.Count != 0)
                {
                    int strHeight = Items[0].GetStringHeight(g, Font);
                    if (strHeight > maxHeight)
                    {
                        maxHeight = strHeight;
                    }
                }
            }
            return maxHeight;
        }

        #endregion

        /// <summary>
        /// Calls the base first, then passes the paint Graphics and clip rectangle to
        /// PresentationManager with the style cast to int as its key; any exception is logged under
        /// category Basic and swallowed, so painting does not throw.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
            PresentationArgs arg = new PresentationArgs(e.Graphics, e.ClipRectangle);
            PresentationManager.Instance.Draw(this, (int)SimpleListViewStyle, arg);
        }
        catch (Exception ex)
        {
            LoggerManager.Write(ex, Inkjet.Diagnostics.Logging.Category.Basic, this);
        }
        }

        #region 外部接口

        /// <summary>
        /// PrinterInfoItem集合属性
        /// </summary>
        public PrinterItemCollection Items
        {
            get { return m_PrinterItems; }
        }

        public CustomColumnCollection Columns
        {
            get { return m_Columns; }
        }

        /// <summary>
        /// 图形大小
        /// </summary>
        public Size ImageSize
        {
            get { return m_ImageSize; }
            set { m_ImageSize = value; }
        }

        /// <summary>
        /// 垂直方向字符间距
        /// </summary>
        public int VTextInterval
        {
            get { return m_VTextInterval; }
            set { m_VTextInterval = value; }
        }

        /// <summary>
        /// 列表样式
        /// </summary>
        public ListViewStyle SimpleListViewStyle
        {
            get { return m_SimpleListViewStyle; }
            // Each assignment reruns InitializeScrollBars and swaps the attached pair; the new
            // pair keeps whatever visibility and maximum it last had, so call ResetListSize again
            // to refresh them.
            set
            {
                m_SimpleListViewStyle = value;
                InitializeScrollBars(m_SimpleListViewStyle);
            }
        }

        public Color SeparatorColor
        {
            get { return m_separatorColor; }
            set { m_separatorColor = value; }
        }

        public int SeparatorHeight
        {
            get { return m_SeparatorHeight; }
            set { m_SeparatorHeight = value; }
        }


        /// <summary>
        /// 是否显示水平滚动条
        /// </summary>
        public bool ShowHScrollBar
        {
            // Only a flag that does not change the bar itself; ResetListSize sets it together with
            // SetScrollBarVisible so the two stay in step.
            get { return m_showHScrollBar; }
            set { m_showHScrollBar = value; }
        }

        /// <summary>
        /// 获取或设置是否显示垂直滚动条
        /// </summary>
        public bool ShowVScrollBar
        {
            get { return m_ShowVScrollBar; }
            set { m_ShowVScrollBar = value; }
        }

        #endregion
    }
}
