/*
 * A rounded-corner container around a CustomListView that draws its own thin scroll bars in place
 * of the list view's. The inner list view reports each scroll bar's range, page and position
 * through ShowScrollBar, and the handler copies that into the custom HScrollBar and VScrollBar,
 * shows or hides them, and resizes them around the small corner box m_Bottom. Dragging a custom
 * bar writes its Value into the saved SCROLLINFO and sends that back to the list view. The list
 * view's OnScroll moves the bars unless the user is holding them. Most members simply pass
 * properties and events through to the inner list view.
 */
using System;
using System.ComponentModel;
using CommonControls.Scroll;
using static CommonControls.ListView.Win32;


namespace CommonControls.ListView
{
	public class RoundScrollListView : System.Windows.Forms.UserControl
	{
		private const int SCROLL_BORDER_LENGHT = 10;

		/// <summary>
		/// Width and height in pixels of the bounding box of each corner arc in SetRegion.
		/// </summary>
		private const int m_CorderWidth = 5;
		private System.ComponentModel.IContainer components;

		private CustomListView m_CustonListView;
		private CommonControls.Scroll.HScrollBar m_HScrollBar;
		private CommonControls.Scroll.VScrollBar m_VScrollBar;
		private System.Windows.Forms.PictureBox m_Bottom;

		/// <summary>
		/// Last SCROLLINFO reported by the list view for its vertical bar; the mouse handlers
		/// change only nPos before sending it back, so nMin, nMax and nPage stay as last reported.
		/// </summary>
		private SCROLLINFO m_VScrollInfo;
		private SCROLLINFO m_HScrollInfo;

		/// <summary>
		/// True from MouseDown to MouseUp on the vertical bar. While set, MouseMove pushes the
		/// bar's position to the list view, and OnScroll and ShowScrollBar leave the bar's Value
		/// alone so the list view does not fight the drag.
		/// </summary>
		private bool m_VMouseDown=false;
		private bool m_HMouseDown=false;

		/// <summary>
		/// Whether the last vertical report asked for the bar to be shown; read with m_HVisible at
		/// the end of the ShowScrollBar handler to pick the layout.
		/// </summary>
		private bool m_VVisible=false;
		
		private bool m_HVisible=false;

		/// <summary>
		/// Wraps the inner list view's Items so that adding or removing an item raises an event
		/// here and triggers RefreshUI.
		/// </summary>
		private ItemsCollection m_Items;

		/// <summary>
		/// True while the bar ends at the corner box as laid out in the designer, false after it
		/// was stretched to the full edge because the other bar is hidden; keeps each resize from
		/// being repeated on every report.
		/// </summary>
		private bool isOriginalHeight=true;
		private bool isOriginalWidth=true;
		private bool isOriginalListViewHeight=true;
		private bool isOriginalListViewWidth=true;
		private System.Drawing.Color m_BoderColor = System.Drawing.Color.LightGray;

		/// <summary>
		/// InitializeComponent must run first, because every subscription below uses controls it
		/// creates. The bars and the corner stay hidden until the list view reports that a scroll
		/// bar is needed.
		/// </summary>
		public RoundScrollListView()
		{
			InitializeComponent();

			m_HScrollBar.Visible=false;
			m_VScrollBar.Visible=false;
			m_Bottom.Visible=false;
			
			this.m_CustonListView.ShowScrollBar+=new ShowScrollBarHandler(this.m_CustonListView_ShowScrollBar);
			this.m_CustonListView.OnScroll += new System.Windows.Forms.ScrollEventHandler(m_CustonListView_OnScroll);

			this.m_VScrollBar.MouseDown+=new System.Windows.Forms.MouseEventHandler(this.m_VScrollBar_MouseDown);
			this.m_VScrollBar.MouseUp+=new System.Windows.Forms.MouseEventHandler(this.m_VScrollBar_MouseUp);
			this.m_VScrollBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_VScrollBar_MouseMove);
			this.m_VScrollBar.GotFocus +=new EventHandler(m_VScrollBar_GotFocus);

			this.m_HScrollBar.MouseDown+=new System.Windows.Forms.MouseEventHandler(this.m_HScrollBar_MouseDown);
			this.m_HScrollBar.MouseUp+=new System.Windows.Forms.MouseEventHandler(this.m_HScrollBar_MouseUp);
			this.m_HScrollBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_HScrollBar_MouseMove);
			this.m_HScrollBar.GotFocus +=new EventHandler(m_HScrollBar_GotFocus);

			// Created after InitializeComponent because it wraps the collection of the list view
			// built there.
			m_Items = new ItemsCollection(m_CustonListView.Items);
			m_Items.ItemAdded +=new EventHandler(m_Items_ItemAdded);
			m_Items.ItemRemoved +=new EventHandler(m_Items_ItemRemoved);
		}

		/// <summary>
		/// Hands focus straight back to the list view when a custom bar receives it, so keyboard
		/// input keeps going to the list.
		/// </summary>
		private void m_HScrollBar_GotFocus(object sender, EventArgs e)
		{
			m_CustonListView.Focus();
		}

		private void m_VScrollBar_GotFocus(object sender, EventArgs e)
		{
			m_CustonListView.Focus();
		}

		/// <summary>
		/// Any change to the item set repaints the wrapper and the list view through RefreshUI.
		/// </summary>
		private void m_Items_ItemRemoved(object sender, EventArgs e)
		{
			RefreshUI();
		}

		private void m_Items_ItemAdded(object sender, EventArgs e)
		{
			RefreshUI();
		}

		/// <summary>
		/// Only acts while the button is held. The bar's current Value becomes nPos, and the whole
		/// struct is assigned to the list view. For example, with nMin 0, nMax 99 and nPage 10 last
		/// reported, dragging to Value 40 sends {0, 99, 10, 40}.
		/// </summary>
		private void m_VScrollBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_VMouseDown)
			{
				m_VScrollInfo.nPos=m_VScrollBar.Value;

				m_CustonListView.SetVScrollInfo=m_VScrollInfo;
			}	
		}

		private void m_VScrollBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_VMouseDown=false;
		}

		/// <summary>
		/// The flag is set before the position is pushed, so any OnScroll or ShowScrollBar that
		/// follows while the button is down leaves this bar's Value untouched.
		/// </summary>
		private void m_VScrollBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_VMouseDown=true;
			m_VScrollInfo.nPos=m_VScrollBar.Value;

			m_CustonListView.SetVScrollInfo=m_VScrollInfo;
		}

		/// <summary>
		/// Horizontal counterpart of the vertical MouseDown: the flag is set first, and then the
		/// bar's Value is sent as nPos.
		/// </summary>
		private void m_HScrollBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_HMouseDown=true;
			m_HScrollInfo.nPos=m_HScrollBar.Value;

			m_CustonListView.SetHScrollInfo=m_HScrollInfo;
		}

		private void m_HScrollBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_HMouseDown=false;
		}

		private void m_HScrollBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{								
			if(m_HMouseDown)
			{
				m_HScrollInfo.nPos=m_HScrollBar.Value;
				
				m_CustonListView.SetHScrollInfo=m_HScrollInfo;
			}	
		}

		/// <summary>
		/// Keeps each custom bar in step with scrolling that starts in the list view itself, such
		/// as the wheel, keys or selection. The bar being dragged is skipped, so its Value stays
		/// under the mouse.
		/// </summary>
		private void m_CustonListView_OnScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{					
			switch(e.ScrollOrientation)
			{
				case System.Windows.Forms.ScrollOrientation.HorizontalScroll:
					if(!m_HMouseDown)//没有点击过就同步
						m_HScrollBar.Value=e.NewValue;
						
					break;
				
				case System.Windows.Forms.ScrollOrientation.VerticalScroll:
					if(!m_VMouseDown)//没有点击过就同步
						m_VScrollBar.Value=e.NewValue;

					break;
			}	
		}

		/// <summary>
		/// Handles one direction per call, storing the reported SCROLLINFO and applying it to the
		/// matching custom bar. After the switch it lays out both bars and the corner box from the
		/// two visibility flags, so each report can change the layout of the other bar too.
		/// </summary>
		private void m_CustonListView_ShowScrollBar(ShowScrollBarEventArgs e)
		{		
			switch(e.direction)
			{
				case ScrollBarDirection.SB_VERT:
					
					m_VScrollInfo=e.ScrollInfo;
					
					if(e.Visible)
					{
						if(!m_VScrollBar.Visible)//滚动条第一次显示时，调置位置
						{
							// When the bar was hidden, its position is set from nPos before it
							// appears. The range is not set until the lines below.
							m_VScrollBar.Value=m_VScrollInfo.nPos;
						}

						m_VScrollBar.Visible=true;
						m_VVisible=true;
					
						m_VScrollBar.Minimum=m_VScrollInfo.nMin;
						// The custom bar's Maximum is set one past nMax. For example, nMin 0, nMax
						// 99 and nPage 10 give Minimum 0, Maximum 100 and LargeChange 10.
						m_VScrollBar.Maximum=m_VScrollInfo.nMax+1;//规定讲，1是不显示的最小值。

						// One page in the list view is one large step on the bar.
						m_VScrollBar.LargeChange=(int)m_VScrollInfo.nPage;

						//滚动条拖动的距离按照scrollInfo来走
						if(!m_VMouseDown)
						{
							m_VScrollBar.Value=m_VScrollInfo.nPos;//滚动条的位置进状态改变
						}
					}
					else
					{
						m_VScrollBar.Visible=false;
						m_VVisible=false;
					}

					break;
				
				// Same steps as the vertical case, except for how LargeChange is chosen and that
				// the position is not updated again after the range is set.
				case ScrollBarDirection.SB_HORZ:
					
					m_HScrollInfo=e.ScrollInfo;

					if(e.Visible)
					{
						if(!m_HScrollBar.Visible)//滚动条第一次显示时，调置位置
						{
							m_HScrollBar.Value=m_HScrollInfo.nPos;
						}
						
						m_HScrollBar.Visible=true;
						m_HVisible=true;
						
						m_HScrollBar.Minimum=m_HScrollInfo.nMin;
						m_HScrollBar.Maximum=m_HScrollInfo.nMax+1;
						//ListView和scrollBar的Large和Small值是相反的，如果ListView的scroolBar代表按列滚的话
						if(e.Style==System.Windows.Forms.View.List)
						{
							m_HScrollBar.LargeChange=1;
						}
						else
						{
							// In every view except List, a large step is one page as reported in
							// nPage.
							m_HScrollBar.LargeChange=(int)m_HScrollInfo.nPage;
						}
					}
					else
					{
						m_HScrollBar.Visible=false;
						m_HVisible=false;
					}

					break;
			}

			// When both bars show, the corner box fills the gap between them. A bar stretched
			// earlier is cut back to end at the box: with the designer layout the box sits at
			// (392, 392) and the horizontal bar at x 1, so its width becomes 391.
			if(m_HVisible&&m_VVisible)
			{
				this.m_Bottom.Visible=true;

				if(!isOriginalWidth)
				{
					m_HScrollBar.Width=m_Bottom.Location.X-m_HScrollBar.Location.X;
					isOriginalWidth=true;
				}
				
				if(!isOriginalHeight)
				{
					m_VScrollBar.Height=m_Bottom.Location.Y-m_VScrollBar.Location.Y;
					isOriginalHeight=true;
				}
			}

			//只有水平滚动条显示
			if(m_HVisible&&!m_VVisible&&isOriginalWidth)
			{
				m_HScrollBar.Width=this.Width-1;
				isOriginalWidth=false;
				m_Bottom.Visible=false;
			}

			//只有一个滚动条显示
			if(m_VVisible&&!m_HVisible&&isOriginalHeight)
			{
				m_VScrollBar.Height=this.Height-m_VScrollBar.Location.Y-1;
				isOriginalHeight=false;
				m_Bottom.Visible=false;
			}

			//两个滚动条都不显示
			if(!m_VVisible&&!m_HVisible)
			{
				m_Bottom.Visible=false;
				isOriginalWidth=true;
				isOriginalHeight=true;
			}
		}

		/// <summary>
		/// The clip region is rebuilt on every paint, so it follows the current size after a
		/// resize.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			SetRegion();
			base.OnPaint(e);
		}

		/// <summary>
		/// Builds a rounded rectangle from four quarter arcs, clockwise from the top left at start
		/// angles 180, -90, 0 and 90. GraphicsPath joins consecutive arcs with straight lines, and
		/// CloseFigure adds the left edge. For a 400x400 control the right-hand arcs sit in boxes
		/// starting at x 394 (400 - 1 - 5). Setting Region clips this control and its children to
		/// that shape.
		/// </summary>
		private void SetRegion()
		{
			System.Drawing.Drawing2D.GraphicsPath shape=new System.Drawing.Drawing2D.GraphicsPath();
			shape.AddArc(0, 0, m_CorderWidth, m_CorderWidth, 180, 90);
			shape.AddArc(this.Width-1 - m_CorderWidth, 0, m_CorderWidth, m_CorderWidth,-90, 90);
			shape.AddArc(this.Width-1 - m_CorderWidth, this.Height-1 - m_CorderWidth, m_CorderWidth, m_CorderWidth, 0, 90);
			shape.AddArc(0, this.Height-1 - m_CorderWidth, m_CorderWidth, m_CorderWidth, 90, 90);
			shape.CloseFigure();

			Region=new System.Drawing.Region(shape);
		}

		#region ListView attributions
		/// <summary>
		/// header columnes
		/// </summary>
		[Category("Appearance"),Description("Gets or sets header columns of the list view.")]
		public CustomColumnCollection Columns
		{
			// Most properties below read and write straight through to the inner list view and
			// keep no copy here.
			get
			{
				return m_CustonListView.Columns;
			}
			set
			{
				m_CustonListView.Columns=value;
			}
		}

		#region header attributions
		/// <summary>
		/// Gets or sets whether draw header in owner or client.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets whether draw header in owner or client.")]
		public bool OwnerDrawHeader
		{
			get
			{
				return m_CustonListView.OwnerDrawHeader;
			}
			set
			{
				m_CustonListView.OwnerDrawHeader=value;
			}
		}

		/// <summary>
		/// The height of header.
		/// </summary>
		[Category("Appearance"),Description("The height of header.")]
		public int HeaderHeight
		{
			get
			{
				// Read-only here; the value comes from the inner list view.
				return m_CustonListView.HeaderHeight;
			}
		}

		/// <summary>
		/// Gets or sets the back color of header.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the back color of header.")]
		public System.Drawing.Color HeaderBackColor
		{
			get
			{
				return m_CustonListView.HeaderBackColor;
			}
			set
			{
				m_CustonListView.HeaderBackColor=value;
			}
		}

		/// <summary>
		/// Gets or sets the back image of header.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the back image of header.")]
		public System.Drawing.Image HeaderBackImage
		{
			get
			{
				return m_CustonListView.HeaderBackImage;
			}
			set
			{
				m_CustonListView.HeaderBackImage=value;
			}
		}

		/// <summary>
		/// Gets or sets the fore color of header.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the fore color of header.")]
		public System.Drawing.Color HeaderForeColor
		{
			get
			{
				return m_CustonListView.HeaderForeColor;
			}
			set
			{
				m_CustonListView.HeaderForeColor=value;
			}
		}

		/// <summary>
		/// Gets or sets the font of header.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the font of header.")]
		public System.Drawing.Font HeaderFont
		{
			get
			{
				return m_CustonListView.HeaderFont;
			}
			set
			{
				m_CustonListView.HeaderFont=value;
			}
		}

		/// <summary>
		/// Gets or sets the increase height of header.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the increase height of header.")]
		public int IncreaseHeaderHeight
		{
			get
			{
				return m_CustonListView.IncreaseHeaderHeight;
			}
			set
			{
				m_CustonListView.IncreaseHeaderHeight=value;
			}
		}

		/// <summary>
		/// Gets or sets the color of header border.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the color of header border.")]
		public System.Drawing.Color HeaderBorderColor
		{
			get
			{
				return m_CustonListView.HeaderBorderColor;
			}
			set
			{
				m_CustonListView.HeaderBorderColor=value;
			}
		}
		#endregion

		#region row attributions
		/// <summary>
		/// Gets or sets current height of each row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets current height of each row.")]
		public int RowHeight
		{
			get
			{
				return m_CustonListView.RowHeight;
			}
			
			set
			{
				m_CustonListView.RowHeight=value;
			}
		}

		/// <summary>
		/// Gets or sets the font of each row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the fore color of each row")]
		public System.Drawing.Font RowFont
		{
			get
			{
				return m_CustonListView.RowFont;
			}
			set
			{
				m_CustonListView.RowFont=value;
			}
		}

		/// <summary>
		/// Gets or sets the fore color of each row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the increase height of each row.")]
		public System.Drawing.Color RowForeColor
		{
			get
			{
				return m_CustonListView.RowForeColor;
			}
			set
			{
				m_CustonListView.RowForeColor=value;
			}
		}

		/// <summary>
		/// Gets or sets show the Horizontal line grid or not.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets show the Horizontal line grid or not.")]
		public bool ShowHGrid
		{
			get
			{
				return m_CustonListView.ShowHGrid;
			}
			set
			{
				m_CustonListView.ShowHGrid=value;
			}
		}

		/// <summary>
		/// Gets or sets show the Vertical line grid or not.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets show the Vertical line grid or not.")]
		public bool ShowVGrid
		{
			get
			{
				return m_CustonListView.ShowVGrid;
			}
			set
			{
				m_CustonListView.ShowVGrid=value;
			}
		}
		#endregion

		/// <summary>
		/// Gets the items of list view.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the items of list view.")]
		public ItemsCollection Items
		{
			get
			{
				// Returns the wrapper built in the constructor, not the list view's own
				// collection, so items added through it raise ItemAdded and refresh the control.
				return m_Items;
			}
		}
		/// <summary>
		/// Gets or sets the left black area's length.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the left black area's length.")]
		public int TextShiftRightLength
		{
			get
			{
				// Reached through the CustomListView type rather than the m_CustonListView
				// instance, so it is a static member: setting it affects every CustomListView, not
				// only this one.
				return CustomListView.TextShiftRightLength;
			}
			set
			{
				CustomListView.TextShiftRightLength =value;
			}
		}
		/// <summary>
		/// Gets or sets the allow drop of list view.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the allow drop of list view.")]
		public bool AllowDrop
		{
			// Declared without override, so it hides Control.AllowDrop. Only the inner list view
			// accepts drops, and code that holds this control as a Control reaches the base
			// property.
			get
			{
				return m_CustonListView.AllowDrop;
			}
			set
			{
				m_CustonListView.AllowDrop=value;
			}
		}

		/// <summary>
		/// Gets or sets the muti select of list view.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the muti select of list view.")]
		public bool MutiSelect
		{
			get
			{
				return m_CustonListView.MultiSelect;
			}
			set
			{
				m_CustonListView.MultiSelect=value;
			}
		}

		/// <summary>
		/// Gets or sets the back image of selected row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the back image of selected row.")]
		public System.Drawing.Image SelectRowBackImage
		{
			get
			{
				return m_CustonListView.SelectRowBackImage;
			}
			set
			{
				m_CustonListView.SelectRowBackImage=value;
			}
		}

		/// <summary>
		/// Gets or sets the back color of selected row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the back color of selected row.")]
		public System.Drawing.Color SelectRowBackColor
		{
			get
			{
				return m_CustonListView.SelectRowBackColor;
			}
			set
			{
				m_CustonListView.SelectRowBackColor=value;
			}
		}

		/// <summary>
		/// Gets or sets the back color of row.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the back color of row.")]
		public System.Drawing.Color RowBackColor
		{
			get
			{
				return m_CustonListView.BackColor;
			}
			set
			{
				// The corner box and both bar tracks take the row back color too, so the edges
				// match the list area.
				m_CustonListView.BackColor=value;
				m_Bottom.BackColor=value;
				m_VScrollBar.BackColor=value;
				m_HScrollBar.BackColor=value;
			}
		}

		/// <summary>
		/// Gets or sets the view type of listview.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the view type of listview.")]
		public System.Windows.Forms.View Style
		{
			get
			{
				return m_CustonListView.View;
			}
			set
			{
				m_CustonListView.View=value;
			}
		}

		/// <summary>
		/// Gets or sets the small image list of listview.
		/// </summary>
		[Category("Appearance"),Description("Gets or sets the small image list of listview.")]
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return m_CustonListView.SmallImageList;
			}
			set
			{
				m_CustonListView.SmallImageList=value;
			}
		}

		/// <summary>
		/// Hides Control.Enabled instead of overriding it. Only the inner list view is enabled or
		/// disabled; the wrapper and its bars are not affected, and access through a Control
		/// reference reaches the base property.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_CustonListView.Enabled;
			}
			set
			{
				m_CustonListView.Enabled=value;
			}
		}

		/// <summary>
		/// Write-only; the value goes straight to the inner list view, the same path the drag
		/// handlers use.
		/// </summary>
		public Win32.SCROLLINFO SetHScrollInfo
		{
			set
			{
				m_CustonListView.SetHScrollInfo=value;
			}
		}

		public Win32.SCROLLINFO SetVScrollInfo
		{
			set
			{
				m_CustonListView.SetVScrollInfo=value;
			}
		}

		/// <summary>
		/// The add and remove accessors attach handlers to the inner list view itself, so handlers
		/// see the list view as the sender. This holds for every event below.
		/// </summary>
		public event EventHandler ClientSizeChange
		{
			add
			{
				m_CustonListView.ClientSizeChanged+=value;
			}
			remove
			{
				m_CustonListView.ClientSizeChanged-=value;
			}
		}

		public event EventHandler SelectedIndexChanged
		{
			add
			{
				m_CustonListView.SelectedIndexChanged+=value;
			}
			remove
			{
				m_CustonListView.SelectedIndexChanged-=value;
			}
		}

		/// <summary>
		/// Like DragDrop, DragEnter and KeyDown, this hides the Control event of the same name, so
		/// only input on the inner list view reaches these handlers.
		/// </summary>
		public event EventHandler DoubleClick
		{
			add
			{
				m_CustonListView.DoubleClick+=value;
			}
			remove
			{
				m_CustonListView.DoubleClick-=value;
			}
		}

		public event System.Windows.Forms.DragEventHandler DragDrop
		{
			add
			{
				m_CustonListView.DragDrop+=value;
			}
			remove
			{
				m_CustonListView.DragDrop-=value;
			}
		}

		public event System.Windows.Forms.DragEventHandler DragEnter
		{
			add
			{
				m_CustonListView.DragEnter+=value;
			}
			remove
			{
				m_CustonListView.DragEnter-=value;
			}
		}

		public event System.Windows.Forms.ItemDragEventHandler ItemDrag
		{
			add
			{
				m_CustonListView.ItemDrag+=value;
			}
			remove
			{
				m_CustonListView.ItemDrag-=value;
			}
		}

		public event System.Windows.Forms.KeyEventHandler KeyDown
		{
			add
			{
				m_CustonListView.KeyDown+=value;
			}
			remove
			{
				m_CustonListView.KeyDown-=value;
			}
		}

		public event System.Windows.Forms.LabelEditEventHandler AfterLabelEdit
		{
			add
			{
				m_CustonListView.AfterLabelEdit+=value;
			}
			remove
			{
				m_CustonListView.AfterLabelEdit-=value;
			}
		}

		public event System.Windows.Forms.LabelEditEventHandler BeforeLabelEdit
		{
			add
			{
				m_CustonListView.BeforeLabelEdit+=value;
			}
			remove
			{
				m_CustonListView.BeforeLabelEdit-=value;
			}
		}

		public event System.Windows.Forms.CacheVirtualItemsEventHandler CacheVirtualItems
		{
			add
			{
				m_CustonListView.CacheVirtualItems+=value;
			}
			remove
			{
				m_CustonListView.CacheVirtualItems-=value;
			}
		}

		public event System.Windows.Forms.ColumnClickEventHandler ColumnClick
		{
			add
			{
				m_CustonListView.ColumnClick+=value;
			}
			remove
			{
				m_CustonListView.ColumnClick-=value;
			}
		}

		public event System.Windows.Forms.ColumnReorderedEventHandler ColumnReordered
		{
			add
			{
				m_CustonListView.ColumnReordered+=value;
			}
			remove
			{
				m_CustonListView.ColumnReordered-=value;
			}
		}

		public event System.Windows.Forms.ColumnWidthChangedEventHandler ColumnWidthChanged
		{
			add
			{
				m_CustonListView.ColumnWidthChanged+=value;
			}
			remove
			{
				m_CustonListView.ColumnWidthChanged-=value;
			}
		}

		public event System.Windows.Forms.ColumnWidthChangingEventHandler ColumnWidthChanging
		{
			add
			{
				m_CustonListView.ColumnWidthChanging+=value;
			}
			remove
			{
				m_CustonListView.ColumnWidthChanging-=value;
			}
		}

		public event System.Windows.Forms.DrawListViewColumnHeaderEventHandler DrawColumnHeader
		{
			add
			{
				m_CustonListView.DrawColumnHeader+=value;
			}
			remove
			{
				m_CustonListView.DrawColumnHeader-=value;
			}
		}

		public event System.Windows.Forms.DrawListViewItemEventHandler DrawItem
		{
			add
			{
				m_CustonListView.DrawItem+=value;
			}
			remove
			{
				m_CustonListView.DrawItem-=value;
			}
		}

		public event System.Windows.Forms.DrawListViewSubItemEventHandler DrawSubItem
		{
			add
			{
				m_CustonListView.DrawSubItem+=value;
			}
			remove
			{
				m_CustonListView.DrawSubItem-=value;
			}
		}

		public event EventHandler ItemActivate
		{
			add
			{
				m_CustonListView.ItemActivate+=value;
			}
			remove
			{
				m_CustonListView.ItemActivate-=value;
			}
		}

		public event System.Windows.Forms.ItemCheckEventHandler ItemCheck
		{
			add
			{
				m_CustonListView.ItemCheck+=value;
			}
			remove
			{
				m_CustonListView.ItemCheck-=value;
			}
		}

		public event System.Windows.Forms.ItemCheckedEventHandler ItemChecked
		{
			add
			{
				m_CustonListView.ItemChecked+=value;
			}
			remove
			{
				m_CustonListView.ItemChecked-=value;
			}
		}

		public event System.Windows.Forms.ListViewItemMouseHoverEventHandler ItemMouseHover
		{
			add
			{
				m_CustonListView.ItemMouseHover+=value;
			}
			remove
			{
				m_CustonListView.ItemMouseHover-=value;
			}
		}

		public event System.Windows.Forms.ListViewItemSelectionChangedEventHandler ItemSelectionChanged
		{
			add
			{
				m_CustonListView.ItemSelectionChanged+=value;
			}
			remove
			{
				m_CustonListView.ItemSelectionChanged-=value;
			}
		}

		public event System.Windows.Forms.RetrieveVirtualItemEventHandler RetrieveVirtualItem
		{
			add
			{
				m_CustonListView.RetrieveVirtualItem+=value;
			}
			remove
			{
				m_CustonListView.RetrieveVirtualItem-=value;
			}
		}

		public event EventHandler RightToLeftLayoutChanged
		{
			add
			{
				m_CustonListView.RightToLeftLayoutChanged+=value;
			}
			remove
			{
				m_CustonListView.RightToLeftLayoutChanged-=value;
			}
		}

		public event System.Windows.Forms.SearchForVirtualItemEventHandler SearchForVirtualItem
		{
			add
			{
				m_CustonListView.SearchForVirtualItem+=value;
			}
			remove
			{
				m_CustonListView.SearchForVirtualItem-=value;
			}
		}

		public event System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler VirtualItemsSelectionRangeChanged
		{
			add
			{
				m_CustonListView.VirtualItemsSelectionRangeChanged+=value;
			}
			remove
			{
				m_CustonListView.VirtualItemsSelectionRangeChanged-=value;
			}
		}

		/// <summary>
		/// The selection collection of the inner list view, returned directly rather than as a copy
		/// taken here.
		/// </summary>
		public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems
		{
			get
			{
				return m_CustonListView.SelectedItems;
			}
		}
		#endregion

		public System.Drawing.Color BoderColor
		{
			get
			{
				return m_BoderColor;
			}
			set
			{
				m_BoderColor=value;
			}
		}

		#region ListView method
		/// <summary>
		/// Sort the items. By default, these are alphabetical.
		/// </summary>
		public void Sort()
		{
			m_CustonListView.Sort();
		}
		/// <summary>
		/// Find the first item inside the listview whose title matches the given string.
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <returns>A ListViewItem or null if no match is found.</returns>
		public System.Windows.Forms.ListViewItem FindItemWithText(string text)
		{
			return m_CustonListView.FindItemWithText(text);
		}

		/// <summary>
		/// Find the first item inside the listview whose title matches the given string.
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <param name="includeSubItemInSearch">True to include subitems in the search.</param>
		/// <param name="startIndex">The index from where to search.</param>
		/// <returns>A ListViewItem or null if no match is found.</returns>
		public System.Windows.Forms.ListViewItem FindItemWithText(string text, bool includeSubItemInSearch, int startIndex)
		{
			return m_CustonListView.FindItemWithText(text, includeSubItemInSearch, startIndex);
		}

		/// <summary>
		/// Find the item inside the listview whose title matches the given string.
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <param name="includeSubItemInSearch">True to include subitems in the search.</param>
		/// <param name="startIndex">The index from where to search.</param>
		/// <param name="isPrefixSearch">True to utilize a prefix search.</param>
		/// <returns>A ListViewItem or null if no match is found.</returns>
		public System.Windows.Forms.ListViewItem FindItemWithText(string text, bool includeSubItemInSearch, int startIndex, bool isPrefixSearch)
		{
			return m_CustonListView.FindItemWithText(text, includeSubItemInSearch, startIndex, isPrefixSearch);
		}
		#endregion

		/// <summary>
		/// Only the designer's components container is disposed here; base.Dispose takes care of
		/// the child controls in Controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Item events may come from another thread. In that case Invoke runs this same method
		/// again on the UI thread and blocks the caller until it finishes.
		/// </summary>
		private void RefreshUI()
		{
			if(InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(RefreshUI));
			}
			else
			{
				// Invalidates both the wrapper and the list view, then Update paints the wrapper
				// at once instead of waiting for the message queue. ResumeLayout(true) runs any
				// layout that is pending.
				this.SuspendLayout();
				this.Invalidate();
				this.m_CustonListView.Invalidate();
				this.Update();
				this.ResumeLayout(true);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_Bottom = new System.Windows.Forms.PictureBox();
			this.m_HScrollBar = new CommonControls.Scroll.HScrollBar();
			this.m_VScrollBar = new CommonControls.Scroll.VScrollBar();
			this.m_CustonListView = new CustomListView();
			((System.ComponentModel.ISupportInitialize)(this.m_Bottom)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Bottom
			// 
			this.m_Bottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bottom.BackColor = System.Drawing.Color.Gray;
			this.m_Bottom.Location = new System.Drawing.Point(392, 392);
			this.m_Bottom.Name = "m_Bottom";
			this.m_Bottom.Size = new System.Drawing.Size(7, 7);
			this.m_Bottom.TabIndex = 5;
			this.m_Bottom.TabStop = false;
			// 
			// m_HScrollBar
			// 
			this.m_HScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_HScrollBar.BackColor = System.Drawing.Color.Black;
			this.m_HScrollBar.Location = new System.Drawing.Point(1, 392);
			this.m_HScrollBar.Name = "m_HScrollBar";
			this.m_HScrollBar.Size = new System.Drawing.Size(391, 7);
			this.m_HScrollBar.TabIndex = 0;
			this.m_HScrollBar.Text = "hScrollBar1";
			this.m_HScrollBar.Visible = false;
			// 
			// m_VScrollBar
			// 
			this.m_VScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_VScrollBar.BackColor = System.Drawing.Color.Black;
			this.m_VScrollBar.Location = new System.Drawing.Point(392, 1);
			this.m_VScrollBar.Name = "m_VScrollBar";
			this.m_VScrollBar.Size = new System.Drawing.Size(7, 392);
			this.m_VScrollBar.TabIndex = 0;
			this.m_VScrollBar.Text = "vScrollBar1";
			this.m_VScrollBar.Visible = false;
			// 
			// m_CustonListView
			// 
			this.m_CustonListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_CustonListView.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_CustonListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_CustonListView.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.m_CustonListView.FullRowSelect = true;
			this.m_CustonListView.HeaderBackColor = System.Drawing.SystemColors.Control;
			this.m_CustonListView.HeaderBackImage = null;
			this.m_CustonListView.HeaderBorderColor = System.Drawing.Color.Gray;
			this.m_CustonListView.HeaderFont = new System.Drawing.Font("Arial", 10F);
			this.m_CustonListView.HeaderForeColor = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(188)), ((System.Byte)(188)));
			this.m_CustonListView.HeaderHeight = 0;
			this.m_CustonListView.IncreaseHeaderHeight = 4;
			this.m_CustonListView.Location = new System.Drawing.Point(1, 1);
			this.m_CustonListView.MultiSelect = false;
			this.m_CustonListView.Name = "m_CustonListView";
			this.m_CustonListView.OwnerDrawHeader = true;
			this.m_CustonListView.RowFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_CustonListView.RowForeColor = System.Drawing.Color.White;
			this.m_CustonListView.RowHeight = 20;
			this.m_CustonListView.SelectRowBackColor = System.Drawing.Color.Blue;
			this.m_CustonListView.SelectRowBackImage = null;
			this.m_CustonListView.ShowHGrid = false;
			this.m_CustonListView.ShowItemToolTips = true;
			this.m_CustonListView.ShowVGrid = true;
			this.m_CustonListView.Size = new System.Drawing.Size(408, 408);
			this.m_CustonListView.TabIndex = 0;
			this.m_CustonListView.UseCompatibleStateImageBehavior = false;
			this.m_CustonListView.View = System.Windows.Forms.View.Details;
			// 
			// RoundScrollListView
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_VScrollBar);
			this.Controls.Add(this.m_Bottom);
			this.Controls.Add(this.m_HScrollBar);
			this.Controls.Add(this.m_CustonListView);
			this.Name = "RoundScrollListView";
			this.Size = new System.Drawing.Size(400, 400);
			((System.ComponentModel.ISupportInitialize)(this.m_Bottom)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
