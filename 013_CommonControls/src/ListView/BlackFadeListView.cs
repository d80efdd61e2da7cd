using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using CommonControls.Properties;

namespace CommonControls.ListView
{
    /// <summary>
    /// User control that work like listview but with a black fade edge.
    /// </summary>
    public class BlackFadeListView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Width of the round corner of upper level.
        /// </summary>
        private const int m_UpCornerWidth = 10;

        /// <summary>
        /// Width of the round corner of downder level.
        /// </summary>
        private const int m_DownCornerWidth = 8;

        /// <summary>
        /// container
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Inner list view that holds the rows.
        /// </summary>
        private RoundScrollListView m_RoundListView;

        /// <summary>
        /// Initialize a new instance of the BlackFadeListView class.
        /// </summary>
        public BlackFadeListView()
        {
            // The designer sets the inner list to a fixed size at a 1-pixel offset, so auto-sizing
            // is turned off on both controls to keep that 1-pixel margin from being overridden by
            // content-driven sizing.
            InitializeComponent();
            this.m_RoundListView.AutoSize = false;
            this.AutoSize = false;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The inner list is resized on every paint as well as on resize, so its size still
            // follows this control when only a repaint happens. Each dimension is 2 pixels smaller
            // than this control, leaving a 1-pixel margin on every side around the list placed at
            // (1, 1). For example, 395 x 321 gives 393 x 319.
            m_RoundListView.Width = this.Width - 2;
            m_RoundListView.Height = this.Height - 2;
            // The clipping region is rebuilt on each paint, so the rounded outline always matches
            // the current size. It is applied before the base paint runs.
            this.SetRegion();
            base.OnPaint(e);
        }
        /// <summary>
        /// Set round corner.
        /// </summary>
        private void SetRegion()
        {
            // The path is closed from four corner arcs only; CloseFigure and the arc joins supply
            // the straight edges between them. The top corners use a 10-pixel bounding square and
            // the bottom corners an 8-pixel square, so the top corners are rounder than the bottom
            // ones.
            GraphicsPath graphicPath = new GraphicsPath();
            //paing arc and lines in a clockwise manner
            graphicPath.AddArc(0, 0, m_UpCornerWidth, m_UpCornerWidth, 180, 90);
            // The start angles run 180, -90, 0 and 90, with each arc sweeping 90 degrees, so the
            // outline goes clockwise: top-left, top-right, bottom-right, bottom-left. Changing the
            // order or the angles would make the path cross itself.
            graphicPath.AddArc(this.Width - m_UpCornerWidth, 0, m_UpCornerWidth, m_UpCornerWidth, -90, 90);
            graphicPath.AddArc(this.Width - m_DownCornerWidth, this.Height - m_DownCornerWidth, m_DownCornerWidth, m_DownCornerWidth, 0, 90);
            graphicPath.AddArc(0, this.Height - m_DownCornerWidth, m_DownCornerWidth, m_DownCornerWidth, 90, 90);
            graphicPath.CloseFigure();
            // A new GraphicsPath and a new Region are created on every paint. Neither is disposed
            // here, and the old Region is simply replaced.
            this.Region = new Region(graphicPath);
        }
        /// <summary>
        /// Occurs when the listview is Resize
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The same 2-pixel inset is used here as in OnPaint, so the inner list keeps its
            // 1-pixel margin while the control is being resized. The inner list is also anchored
            // on all four sides.
            m_RoundListView.Width = this.Width - 2;
            m_RoundListView.Height = this.Height - 2;
            base.OnResize(e);
        }
        /// <summary>
        /// Gets or sets header columns of the list view.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets header columns of the list view.")]
        public CustomColumnCollection Columns
        {
            get { return m_RoundListView.Columns; }
            set { m_RoundListView.Columns = value; }
        }
        /// <summary>
        /// Gets or sets whether draw header in owner or client
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets whether draw header in owner or client.")]
        public bool OwnerDrawHeader
        {
            get { return m_RoundListView.OwnerDrawHeader; }
            set { m_RoundListView.OwnerDrawHeader = value; }
        }
        /// <summary>
        /// Height of the header.
        /// </summary>
        [Category("Appearance"),
        Description("The height of header.")]
        public int HeaderHeight
        {
            // This is read-only because the value is computed by the inner list. To change the
            // header size, set IncreaseHeaderHeight instead.
            get { return m_RoundListView.HeaderHeight; }
        }
        /// <summary>
        /// Gets or sets the back color of header.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the back color of header.")]
        public Color HeaderBackColor
        {
            get { return m_RoundListView.HeaderBackColor; }
            set
            {
                m_RoundListView.HeaderBackColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the back image of header.
        /// </summary>
        [Category("Appearance"),
       Description("Gets or sets the back image of header.")]
        public Image HeaderBackImage
        {
            get { return m_RoundListView.HeaderBackImage; }
            set
            {
                m_RoundListView.HeaderBackImage = value;
            }
        }
        /// <summary>
        /// Gets or sets the fore color of header.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the fore color of header.")]
        public Color HeaderForeColor
        {
            get { return m_RoundListView.HeaderForeColor; }
            set { m_RoundListView.HeaderForeColor = value; }
        }
        /// <summary>
        /// Gets or sets the font of header.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the font of header.")]
        public Font HeaderFont
        {
            get { return m_RoundListView.HeaderFont; }
            set { m_RoundListView.HeaderFont = value; }
        }
        /// <summary>
        /// Gets or sets the increase height of header.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the increase height of header.")]
        public int IncreaseHeaderHeight
        {
            get { return m_RoundListView.IncreaseHeaderHeight; }
            set { m_RoundListView.IncreaseHeaderHeight = value; }
        }
        /// <summary>
        /// Gets or sets the color of header border
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the color of header border.")]
        public Color HeaderBorderColor
        {
            get
            {
                return m_RoundListView.HeaderBorderColor;
            }
            set
            {
                m_RoundListView.HeaderBorderColor = value;
            }
        }
        /// <summary>
        /// Gets or sets current height of each row.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets current height of each row.")]
        public int RowHeight
        {
            get { return m_RoundListView.RowHeight; }
            set { m_RoundListView.RowHeight = value; }
        }
        /// <summary>
        /// Gets or sets the font of each row.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the fore color of each row")]
        public Font RowFont
        {
            get { return m_RoundListView.RowFont; }
            set { m_RoundListView.RowFont = value; }
        }
        /// <summary>
        /// Gets or sets the fore color of each row.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the increase height of each row.")]
        public Color RowForeColor
        {
            get
            {
                return m_RoundListView.RowForeColor;
            }
            set
            {
                m_RoundListView.RowForeColor = value;
            }
        }
        /// <summary>
        /// Gets or sets show the Horizontal line grid or not.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets show the Horizontal line grid or not.")]
        public bool ShowHGrid
        {
            get { return m_RoundListView.ShowHGrid; }
            set { m_RoundListView.ShowHGrid = value; }
        }
        /// <summary>
        /// Gets or sets show the Vertical line grid or not.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets show the Vertical line grid or not.")]
        public bool ShowVGrid
        {
            get { return m_RoundListView.ShowVGrid; }
            set { m_RoundListView.ShowVGrid = value; }
        }
        /// <summary>
        /// Gets the items of list view.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the items of list view.")]
        public ItemsCollection Items
        {
            // Only a getter is provided. Callers change the rows through the returned collection
            // rather than by replacing it.
            get { return m_RoundListView.Items; }
        }
        /// <summary>
        /// Gets or sets the left black area's length.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the left black area's length.")]
        public int TextShiftRightLength
        {
            // This property reads and writes a static member of CustomListView, not the inner
            // instance. A value set through one BlackFadeListView is therefore shared by every
            // list that reads it.
            get { return CustomListView.TextShiftRightLength; }
            set { CustomListView.TextShiftRightLength = value; }
        }
        /// <summary>
        /// Gets or sets whether the list view accepts dropped data.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the allow drop of list view.")]
        public bool AllowDrop
        {
            // This declaration hides the inherited AllowDrop without using the new keyword.
            // Drag-and-drop is turned on for the inner list, not for this wrapper.
            get { return m_RoundListView.AllowDrop; }
            set { m_RoundListView.AllowDrop = value; }
        }

        
        /// <summary>
        /// Gets or sets whether several rows can be selected.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the muti select of list view.")]
        public bool MutiSelect
        {
            get { return m_RoundListView.MutiSelect; }
            set { m_RoundListView.MutiSelect = value; }
        }
        /// <summary>
        /// Gets or sets the back image of selected row.
        /// </summary>
        [Category("Appearance"),
         Description("Gets or sets the back image of selected row.")]
        public Image SelectRowBackImage
        {
            get { return m_RoundListView.SelectRowBackImage; }
            set
            {
                m_RoundListView.SelectRowBackImage = value;
            }
        }
        /// <summary>
        /// Gets or sets the back color of selected row.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the back color of selected row.")]
        public Color SelectRowBackColor
        {
            get { return m_RoundListView.SelectRowBackColor; }
            set { m_RoundListView.SelectRowBackColor = value; }
        }
        /// <summary>
        /// Gets or sets the back color of row.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the back color of row.")]
        public Color RowBackColor
        {
            get { return m_RoundListView.RowBackColor; }
            set { m_RoundListView.RowBackColor = value; }
        }
        /// <summary>
        /// Gets or sets the view type of listview.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the view type of listview.")]
        public View Style
        {
            get { return m_RoundListView.Style; }
            set { m_RoundListView.Style = value; }
        }
        /// <summary>
        /// Gets or sets the small image list of listview.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the small image list of listview.")]
        public ImageList ImageList
        {
            get { return m_RoundListView.ImageList; }
            set { m_RoundListView.ImageList = value; }
        }
        /// <summary>
        ///   Gets or sets a value indicating whether the RoundScrollListView is responding to user interaction.
        /// </summary>
        /// <returns>true to allow the RoundScrollListView, and all the child controls it contains, to respond to user interaction; otherwise, false. The default is true.</returns>
        public bool Enabled
        {
            // This hides the inherited Enabled. Setting it enables or disables only the inner
            // list, and the wrapper's own Enabled state is left unchanged.
            get { return m_RoundListView.Enabled; }
            set { m_RoundListView.Enabled = value; }
        }
        /// <summary>
        /// Sets the previous horizontal scoll bar information.
        /// </summary>
        public Win32.SCROLLINFO SetHScrollInfo
        {
            // This property is write-only and is forwarded to the inner list as given.
            set
            {
                m_RoundListView.SetHScrollInfo = value;
            }
        }
        /// <summary>
        /// Sets the previous vertical scroll bar information.
        /// </summary>
        public Win32.SCROLLINFO SetVScrollInfo
        {
            set
            {
                m_RoundListView.SetVScrollInfo = value;
            }

        }
        #region Event
        /// <summary>
        /// Occurs when the listview change it client area.
        /// </summary>
        public event EventHandler ClientSizeChange
        {
            // Every event below adds and removes its handlers directly on the inner list. The
            // sender a handler receives is therefore the inner list, not this control. Events
            // declared with new hide the wrapper's own events of the same name, so subscribing
            // through a base Control reference reaches the wrapper's event instead of these.
            add { m_RoundListView.ClientSizeChanged += value; }
            remove { m_RoundListView.ClientSizeChanged -= value; }
        }
        /// <summary>
        /// Occurs when the selected index changed in list view
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            add { m_RoundListView.SelectedIndexChanged += value; }
            remove { m_RoundListView.SelectedIndexChanged -= value; }
        }
        /// <summary>
        /// Occurs when listview double clicked.
        /// </summary>
        public new event EventHandler DoubleClick
        {
            add { m_RoundListView.DoubleClick += value; }
            remove { m_RoundListView.DoubleClick -= value; }
        }
        /// <summary>
        /// Occurs when a drag-and-drop operation is completed.
        /// </summary>
        public new event DragEventHandler DragDrop
        {
            add { m_RoundListView.DragDrop += value; }
            remove { m_RoundListView.DragDrop -= value; }
        }
        /// <summary>
        /// Occurs when an object is dragged into the control's bounds. 
        /// </summary>
        public new event DragEventHandler DragEnter
        {
            add { m_RoundListView.DragEnter += value; }
            remove { m_RoundListView.DragEnter -= value; }
        }
        /// <summary>
        /// Occurs when an item is dragged.
        /// </summary>
        public new event ItemDragEventHandler ItemDrag
        {
            add { m_RoundListView.ItemDrag += value; }
            remove { m_RoundListView.ItemDrag -= value; }
        }
        /// <summary>
        /// Occurs when a key is pressed while the list view has focus.
        /// </summary>
        public new event KeyEventHandler KeyDown
        {
            add { m_RoundListView.KeyDown += value; }
            remove { m_RoundListView.KeyDown -= value; }
        }
        /// <summary>
        /// Get selected items in list view.
        /// </summary>
        public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems
        {
            get { return m_RoundListView.SelectedItems; }
        }
        /// <summary>
        /// Occurs when listitem's label edit is finished.
        /// </summary>
        public event LabelEditEventHandler AfterLabelEdit
        {
            add { m_RoundListView.AfterLabelEdit += value; }
            remove { m_RoundListView.AfterLabelEdit -= value; }
        }
        /// <summary>
        /// Occurs when the label edit is begined.
        /// </summary>
        public event LabelEditEventHandler BeforeLabelEdit
        {
            add { m_RoundListView.BeforeLabelEdit += value; }
            remove { m_RoundListView.BeforeLabelEdit -= value; }
        }
        /// <summary>
        /// Occurs when a VirtualList object caches ListViewItem objects.
        /// </summary>
        public event CacheVirtualItemsEventHandler CacheVirtualItems
        {
            add { m_RoundListView.CacheVirtualItems += value; }
            remove { m_RoundListView.CacheVirtualItems -= value; }
        }
        /// <summary>
        /// Occurs when a ListView column header is clicked.
        /// </summary>
        public event ColumnClickEventHandler ColumnClick
        {
            add { m_RoundListView.ColumnClick += value; }
            remove { m_RoundListView.ColumnClick -= value; }
        }
        /// <summary>
        /// Occurs when a ListView column is reordered.
        /// </summary>
        public event ColumnReorderedEventHandler ColumnReordered
        {
            add { m_RoundListView.ColumnReordered += value; }
            remove { m_RoundListView.ColumnReordered -= value; }
        }
        /// <summary>
        /// Occurs after the width of a ListView column is changed.
        /// </summary>
        public event ColumnWidthChangedEventHandler ColumnWidthChanged
        {
            add { m_RoundListView.ColumnWidthChanged += value; }
            remove { m_RoundListView.ColumnWidthChanged -= value; }
        }
        /// <summary>
        /// Occurs when the width of a ListView column is changing.
        /// </summary>
        public event ColumnWidthChangingEventHandler ColumnWidthChanging
        {
            add { m_RoundListView.ColumnWidthChanging += value; }
            remove { m_RoundListView.ColumnWidthChanging -= value; }
        }
        /// <summary>
        /// Draw customer header.
        /// </summary>
        public event DrawListViewColumnHeaderEventHandler DrawColumnHeader
        {
            add { m_RoundListView.DrawColumnHeader += value; }
            remove { m_RoundListView.DrawColumnHeader -= value; }
        }
        /// <summary>
        /// Draw customer item such as row background.
        /// </summary>
        public event DrawListViewItemEventHandler DrawItem
        {
            add { m_RoundListView.DrawItem += value; }
            remove { m_RoundListView.DrawItem -= value; }
        }
        /// <summary>
        /// Darw customer subitem in the row.
        /// </summary>
        public event DrawListViewSubItemEventHandler DrawSubItem
        {
            add { m_RoundListView.DrawSubItem += value; }
            remove { m_RoundListView.DrawSubItem -= value; }
        }
        /// <summary>
        /// Occurs when an item in a ListView is activated.
        /// </summary>
        public event EventHandler ItemActivate
        {
            add { m_RoundListView.ItemActivate += value; }
            remove { m_RoundListView.ItemActivate -= value; }
        }
        /// <summary>
        /// Occurs before a System.Windows.Forms.ListViewItem check mark is changed.
        /// </summary>
        public event ItemCheckEventHandler ItemCheck
        {
            add { m_RoundListView.ItemCheck += value; }
            remove { m_RoundListView.ItemCheck -= value; }
        }
        /// <summary>
        /// Occurs after an item's checked state is changed.
        /// </summary>
        public event ItemCheckedEventHandler ItemChecked
        {
            add { m_RoundListView.ItemChecked += value; }
            remove { m_RoundListView.ItemChecked -= value; }
        }
        /// <summary>
        /// Occurs when an item in the ListView is highlighted by the mouse hovering over it.
        /// </summary>
        public event ListViewItemMouseHoverEventHandler ItemMouseHover
        {
            add { m_RoundListView.ItemMouseHover += value; }
            remove { m_RoundListView.ItemMouseHover -= value; }
        }
        /// <summary>
        /// Occurs when list item slected state is changing.
        /// </summary>
        public event ListViewItemSelectionChangedEventHandler ItemSelectionChanged
        {
            add { m_RoundListView.ItemSelectionChanged += value; }
            remove { m_RoundListView.ItemSelectionChanged -= value; }
        }
        /// <summary>
        /// Occurs when a particular ListViewItem is needed.
        /// </summary>
        public event RetrieveVirtualItemEventHandler RetrieveVirtualItem
        {
            add { m_RoundListView.RetrieveVirtualItem += value; }
            remove { m_RoundListView.RetrieveVirtualItem -= value; }
        }
        /// <summary>
        /// Occurs when the right-to-left layout of the list view changes.
        /// </summary>
        public new event EventHandler RightToLeftLayoutChanged
        {
            add { m_RoundListView.RightToLeftLayoutChanged += value; }
            remove { m_RoundListView.RightToLeftLayoutChanged -= value; }
        }
        /// <summary>
        /// Occurs when the list view searches for a virtual item.
        /// </summary>
        public event SearchForVirtualItemEventHandler SearchForVirtualItem
        {
            add { m_RoundListView.SearchForVirtualItem += value; }
            remove { m_RoundListView.SearchForVirtualItem -= value; }
        }
        /// <summary>
        /// Occurs when the selection range of virtual items changes.
        /// </summary>
        public event ListViewVirtualItemsSelectionRangeChangedEventHandler VirtualItemsSelectionRangeChanged
        {
            add { m_RoundListView.VirtualItemsSelectionRangeChanged += value; }
            remove { m_RoundListView.VirtualItemsSelectionRangeChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the color of inner area of this control.
        /// </summary>
        public Color BoderColor
        {
            get { return m_RoundListView.BoderColor; }
            set { m_RoundListView.BoderColor = value; }
        }
        /// <summary>
        /// Sort this listview.
        /// </summary>
        public void Sort()
        {
            m_RoundListView.Sort();
        }
        /// <summary>
        /// Find item in the listview by its text.
        /// </summary>
        /// <param name="text">The text string that be indexed.</param>
        public ListViewItem FindItemWithText(string text)
        {
            return m_RoundListView.FindItemWithText(text);
        }
        /// <summary>
        /// Find item in the listview by its text.
        /// </summary>
        /// <param name="text">The text string that be indexed.</param>
        /// <param name="includeSubItemInSearch">Contain its subitem or not.</param>
        /// <param name="startIndex">The start index to search the text.</param>
        public ListViewItem FindItemWithText(string text, bool includeSubItemInSearch,
          int startIndex)
        {
            return m_RoundListView.FindItemWithText(text, includeSubItemInSearch, startIndex);
        }
        /// <summary>
        /// Find item in the listview by its text.
        /// </summary>
        /// <param name="text">The text string that be indexed.</param>
        /// <param name="includeSubItemInSearch">Contain its subitem or not.</param>
        /// <param name="startIndex">The start index to search the text.</param>
        /// <param name="isPrefixSearch">Determines whether the search matches the prefix of the row text.</param>
        public ListViewItem FindItemWithText(string text, bool includeSubItemInSearch, int
          startIndex, bool isPrefixSearch)
        {
            return m_RoundListView.FindItemWithText(text, includeSubItemInSearch, startIndex,
              isPrefixSearch);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; 
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components field is never assigned in this class, so this branch runs only if
            // something sets it. The inner list is disposed through the Controls collection by the
            // base Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_RoundListView = new CommonControls.ListView.RoundScrollListView();
            this.SuspendLayout();
            //
            // m_RoundListView
            //
            this.m_RoundListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                         | System.Windows.Forms.AnchorStyles.Left)
                                                                          | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RoundListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_RoundListView.BoderColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_RoundListView.HeaderBackColor = System.Drawing.SystemColors.Control;
            this.m_RoundListView.HeaderBackImage = global::CommonControls.Properties.Resources.ListView_Head_Background;
            this.m_RoundListView.HeaderBorderColor = System.Drawing.Color.Gray;
            this.m_RoundListView.HeaderFont = new System.Drawing.Font("Arial", 10F);
            this.m_RoundListView.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_RoundListView.ImageList = null;
            this.m_RoundListView.IncreaseHeaderHeight = 4;
            this.m_RoundListView.Location = new System.Drawing.Point(1, 1);
            this.m_RoundListView.MutiSelect = false;
            this.m_RoundListView.Name = "m_RoundListView";
            this.m_RoundListView.OwnerDrawHeader = true;
            this.m_RoundListView.RowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.m_RoundListView.RowFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_RoundListView.RowForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.m_RoundListView.RowHeight = 20;
            this.m_RoundListView.SelectRowBackColor = System.Drawing.Color.Blue;
            this.m_RoundListView.SelectRowBackImage = global::CommonControls.Properties.Resources.DropDownMenu_SelectItemBackground;
            this.m_RoundListView.ShowHGrid = false;
            this.m_RoundListView.ShowVGrid = true;
            this.m_RoundListView.Size = new System.Drawing.Size(393, 319);
            this.m_RoundListView.Style = System.Windows.Forms.View.Details;
            this.m_RoundListView.TabIndex = 0;
            this.m_RoundListView.TextShiftRightLength = 10;
            //
            // BlackFadeListView
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.Controls.Add(this.m_RoundListView);
            this.Name = "BlackFadeListView";
            this.Size = new System.Drawing.Size(395, 321);
            this.ResumeLayout(false);

        }
    }
}
