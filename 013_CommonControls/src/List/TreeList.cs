/*
 * Implements a tree control that draws its own rows and keeps its own scroll bars. Painting goes
 * through PresentationManager.Instance.Draw with a shared m_PresentationInfo. The control writes
 * only ScrollPosition into that object and reads back TreeNodeRegions and TreeListArea, using them
 * for hit testing, tooltips, auto scrolling, paging and scroll bar sizing. All selection changes
 * go through the SelectedNode setter, which scrolls the node into view, repaints and raises
 * SelectedNodeChanged at most once per change. Keyboard moves walk a depth-first flat list of
 * nodes that is rebuilt on every add or remove. Two BackgroundWorkers delay the hover tooltip and,
 * if enabled, the SelectedNodeChanged event after key navigation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using Inkjet.Diagnostics.Logging;

using CommonControls.Scroll;

namespace CommonControls.List {
    /// <summary>
    /// DefaultEvent makes the designer generate a SelectedNodeChanged handler when the control is
    /// double-clicked.
    /// </summary>
    [DefaultEvent("SelectedNodeChanged")]
    public class TreeList : Control,IPresentationSeparated {
		#region private fields
		/// <summary>
		/// Shared with the drawing call. Hit tests and scroll math treat the rectangles in
		/// TreeNodeRegions as content coordinates, so mouse points get ScrollPosition added and
		/// node rectangles get it subtracted.
		/// </summary>
		private readonly TreeListPresentationInfo m_PresentationInfo = new TreeListPresentationInfo();

        /// <summary>
        /// Hidden root, created in the constructor and never replaced. Navigation and the removal
        /// walk both stop at it, so it can never become the selection through them.
        /// </summary>
        private readonly TreeNode m_RootNode;

        private readonly CommonControls.Scroll.HScrollBar m_HScrollBar = new CommonControls.Scroll.HScrollBar();

        private readonly CommonControls.Scroll.VScrollBar m_VScrollBar = new CommonControls.Scroll.VScrollBar();

        /// <summary>
        /// Pre-order list of every node below the root, hidden and collapsed ones included. Only
        /// RefreshFlatNodeList rebuilds it, under m_ObjectLock, after nodes are added or removed.
        /// </summary>
        private readonly List<TreeNode> m_FlatNodeList = new List<TreeNode>();

        /// <summary>
        /// Tag holds the node whose text is shown. Dispose sets the field to null, and HideTooltip
        /// checks for that.
        /// </summary>
        private ToolTip m_Tooltip = new ToolTip();

        /// <summary>
        /// Waits until the hovered node has stayed the same for HoverEffectDelay, then calls
        /// ShowToolTip.
        /// </summary>
        protected BackgroundWorker m_HoverEffectWorker = new BackgroundWorker();

        /// <summary>
        /// Used only when DelayKeyNavigationEvent is true. It supports cancellation, and
        /// StopKeyNavigateWorker uses that.
        /// </summary>
        protected BackgroundWorker m_KeyNavigateHoldWorker = new BackgroundWorker();//添键盘向下按键时延迟后触发SelectedNodeChanged事件

        private bool m_DelayKeyNavigationEvent = false;

        private readonly Dictionary<Int32, Font> m_LevelTextFont = new Dictionary<Int32, Font>();

        /// <summary>
        /// Guards only the rebuild in RefreshFlatNodeList.
        /// </summary>
        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// Only the SelectedNode setter assigns this, so every change passes through its scroll,
        /// repaint and event steps.
        /// </summary>
        private TreeNode m_SelectedNode;

        private TreeNode m_MouseHoveredNode;

        private ImageList m_ImageList;

        private ImageList m_SelectedImageList;

        /// <summary>
        /// Nesting counter changed with Interlocked. RefreshUi does nothing while it is not zero.
        /// </summary>
        private Int32 m_SuspendUIRefresh = 0;

        private Int32 m_TopMargin = 0;

        private Int32 m_BottomMargin = 10;

        private Color m_SelectedTextColor = Color.Black;

        private event EventHandler m_SelectedNodeChanged;

        private event EventHandler<TreeNodeEventArgs> m_NodeExpandedChanging;

        private event EventHandler<TreeNodeEventArgs> m_NodeExpandedChanged;

        /// <summary>
        /// True only while NavigateByKeys assigns SelectedNode in delayed mode, so the setter's own
        /// event call returns early and the key worker raises the event later.
        /// </summary>
        private Boolean m_SuspendSelectedNodeChangeEvent = false;

        /// <summary>
        /// Cleared by every real selection change and set when the event is raised. Together with
        /// the suspend flag this gives at most one SelectedNodeChanged per change, whether the
        /// setter or the key worker gets there first.
        /// </summary>
        private Boolean m_SelectedNodeChangedEventFired = false;

        /// <summary>
        /// Mirrors the visibility that UpdateScrollBarProperties chose, and ClientRectangle reads
        /// it to subtract the bar from the usable area.
        /// </summary>
        private Boolean m_ShowVScrollBar;

        private Boolean m_ShowHScrollBar;

        private IComparer<TreeNode> m_TreeListNodeSorter;

        /// <summary>
        /// Re-entrancy guard for click selection. It is false while a SelectedNode assignment
        /// started by OnMouseDown runs, so a click arriving during that time selects nothing.
        /// </summary>
        private Boolean m_bFinishSelected = true;
        #endregion

        #region construction function

        /// <summary>
        /// SetControlStyle must run before InitializeProperties. WinForms rejects a transparent
        /// BackColor unless SupportsTransparentBackColor is set.
        /// </summary>
        public TreeList() {
            this.SetControlStyle();
            this.InitializeProperties();
            this.InitializeScrollBar();
            this.InitializeHoverEffectWorker();
            this.InitializeKeyNavigateHoldWorker();

            // The root is set to expanded because IsNodeVisible walks up through every parent, the
            // root included, and rejects any parent that is collapsed.
            this.m_RootNode = new TreeNode(this, "RootNode", string.Empty);
            this.m_RootNode.Expanded = true;
            this.m_RootNode.Level = -1;
        }
        #endregion

        #region public properities
        /// <summary>
        /// Hidden from the property grid and never serialized by the designer. The collection is
        /// the root's children, so the top-level nodes are the root's direct children.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public TreeNodeCollection Nodes {
            get {
                return this.RootNode.ChildNodes;
            }
        }

		[BrowsableAttribute(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public TreeNode SelectedNode {
            get {
                return this.m_SelectedNode;
            }
            set {
                // Re-assigning the same node changes nothing, so no event is raised.
                if (object.ReferenceEquals(this.m_SelectedNode, value)) {
                    return;
                }

                // Cleared before the event call below, so this change raises SelectedNodeChanged
                // even if the previous one already did.
                this.m_SelectedNodeChangedEventFired = false;

                this.m_SelectedNode = value;
                // Any RefreshUi reached while the scroll bars are moved is skipped, so the single
                // RefreshUi below does one layout and paint with the final position.
                this.SuspendUIRefresh();
                this.AutoAdjustScrollPosition();
                this.ResumeUIRefresh();
                this.RefreshUi();

                this.FireSelectedNodeChangedEvent();
            }
        }

        [CategoryAttribute("Behavior")]
        [DescriptionAttribute("Gets or sets a value indicating whether user can deselect a selected node.")]
        [DefaultValueAttribute(false)]
        public Boolean EnableDeselection { get; set; }

		[BrowsableAttribute(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public new Rectangle ClientRectangle {
            get {
                Rectangle clientRectangle = new Rectangle(Point.Empty,this.Size);

                if (this.m_ShowHScrollBar) {
                    clientRectangle.Height -= this.m_HScrollBar.Height;
                    clientRectangle.Height = Math.Max(clientRectangle.Height,0);
                }

                if (this.m_ShowVScrollBar) {
                    clientRectangle.Width -= this.m_VScrollBar.Width;
                    clientRectangle.Width = Math.Max(clientRectangle.Width,0);
                }

                return clientRectangle;
            }
        }

        [CategoryAttribute("Appearance")]
        [DefaultValueAttribute(null)]
        [DescriptionAttribute("Gets or sets the list of images which are display for the nodes.")]
        public ImageList ImageList {
            get {
                return this.m_ImageList;
            }
            set {
                if (object.ReferenceEquals(this.m_ImageList,value)) {
                    return;
                }

                this.m_ImageList = value;
                this.RefreshUi();
            }
        }

        [CategoryAttribute("Appearance")]
        [DefaultValueAttribute(null)]
        [DescriptionAttribute("Gets or sets the list of images which are display for the selected nodes.")]
        public ImageList SelectedImageList {
            get {
                return this.m_SelectedImageList;
            }
            set {
                if (object.ReferenceEquals(this.m_SelectedImageList,value)) {
                    return;
                }

                this.m_SelectedImageList = value;
                this.RefreshUi();
            }
        }

		[BrowsableAttribute(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Dictionary<Int32,Font> LevelTextFont {
            get {
                return this.m_LevelTextFont;
            }
        }

        [DescriptionAttribute("Occurs when the value of SelectedNode is changed.")]
        public event EventHandler SelectedNodeChanged {
            add {
                this.m_SelectedNodeChanged += value;
            }
            remove {
                this.m_SelectedNodeChanged -= value;
            }
        }

        [DescriptionAttribute("Occurs when a node is to be expanded or folded.")]
        public event EventHandler<TreeNodeEventArgs> NodeExpandedChanging {
            add {
                this.m_NodeExpandedChanging += value;
            }
            remove {
                this.m_NodeExpandedChanging -= value;
            }
        }

        [DescriptionAttribute("Occurs when a node is expanded or folded.")]
        public event EventHandler<TreeNodeEventArgs> NodeExpandedChanged {
            add {
                this.m_NodeExpandedChanged += value;
            }
            remove {
                this.m_NodeExpandedChanged -= value;
            }
        }

        public TreeNode RootNode {
            get {
                return this.m_RootNode;
            }
        }

        /// <summary>
        /// Setting a new node hides the tooltip when the value is null. Otherwise it starts the
        /// hover worker only when the node's text rectangle is not fully inside the visible area:
        /// the client rectangle is moved by the scroll offset into content coordinates. So tooltips
        /// appear only for clipped text.
        /// </summary>
        private TreeNode MouseHoveredNode {
            get {
                return this.m_MouseHoveredNode;
            }
            set {
                if (object.ReferenceEquals(this.m_MouseHoveredNode, value)) {
                    return;
                }

                this.m_MouseHoveredNode = value;

                if (this.m_MouseHoveredNode == null) {
                    this.HideTooltip();
                    return;
                }

                TreeNodePresentationInfo info;
                // A node that has not been laid out yet has no entry, and no tooltip is started
                // for it.
                this.m_PresentationInfo.TreeNodeRegions.TryGetValue(this.m_MouseHoveredNode,out info);
                if (info == null) {
                    return;
                }

                Rectangle clientRectangle = this.ClientRectangle;
                clientRectangle.Offset(this.m_PresentationInfo.ScrollPosition);

                if (!clientRectangle.Contains(info.TextRectangle)) {
                    this.RunHoverEffectWorker();
                }
            }
        }

        [CategoryAttribute("Appearance")]
        [DefaultValueAttribute(0)]
        [DescriptionAttribute("The height of the white space above the first node.")]
        public Int32 TopMargin {
            get {
                return this.m_TopMargin;
            }
            set {
                if (value < 0 || value > 100 || this.m_TopMargin == value) {
                    return;
                }

                this.m_TopMargin = value;
                this.RefreshUi();
            }
        }

        [CategoryAttribute("Appearance")]
        [DefaultValueAttribute(10)]
        [DescriptionAttribute("The height of the white space below the last node.")]
        public Int32 BottomMargin {
            get {
                return this.m_BottomMargin;
            }
            set {
                if (value < 0 || value > 100 || this.m_BottomMargin == value) {
                    return;
                }

                this.m_BottomMargin = value;
                this.RefreshUi();
            }
        }

        [CategoryAttribute("Appearance")]
        [DefaultValueAttribute(typeof(Color),"Black")]
        [DescriptionAttribute("The color of the text of the selected node.")]
        public Color SelectedTextColor {
            get {
                return this.m_SelectedTextColor;
            }
            set {
                if (this.m_SelectedTextColor == value) {
                    return;
                }

                this.m_SelectedTextColor = value;
                this.RefreshUi();
            }
        }

        [CategoryAttribute("Behavior")]
		[BrowsableAttribute(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DescriptionAttribute("The implementation of IComparer to perform a custom sort of the TreeList nodes.")]
        public IComparer<TreeNode> TreeListNodeSorter {
            get {
                return this.m_TreeListNodeSorter;
            }
            set {
                if (object.ReferenceEquals(this.m_TreeListNodeSorter, value)) {
                    return;
                }

                this.m_TreeListNodeSorter = value;
                if (this.m_TreeListNodeSorter != null) {
                    this.Nodes.Sort(this.m_TreeListNodeSorter);
                }
            }
        }

        private Boolean m_ShowNodeIcon = true;
        [CategoryAttribute("Appearence")]
        [DefaultValueAttribute(true)]
        [DescriptionAttribute("Indicates whether to show the icon before each node.")]
        public Boolean ShowNodeIcon {
            get {
                return this.m_ShowNodeIcon;
            }
            set {
                if (this.m_ShowNodeIcon == value) {
                    return;
                }

                this.m_ShowNodeIcon = value;
                this.RefreshUi();
            }
        }

        private Boolean m_ShowExpandIcon = true;
        [CategoryAttribute("Appearence")]
        [DefaultValueAttribute(true)]
        [DescriptionAttribute("Indicates whether to show the expand icon before each node.")]
        public Boolean ShowExpandIcon {
            get {
                return this.m_ShowExpandIcon;
            }
            set {
                if (this.m_ShowExpandIcon == value) {
                    return;
                }

                this.m_ShowExpandIcon = value;
                this.RefreshUi();
            }
        }

        private Boolean m_ShowSeparatLine = true;
        [CategoryAttribute("Appearence")]
        [DefaultValueAttribute(true)]
        [DescriptionAttribute("Indicates whether to show the separateLine between every two nodes.")]
        public Boolean ShowSeparatLine{
            get{
                return this.m_ShowSeparatLine;
            }
            set{
                if (this.m_ShowSeparatLine == value) {
                    return;
                }

                this.m_ShowSeparatLine = value;
                this.RefreshUi();
            }
        }

        private Boolean m_ShowFullRowBackground = false;
        [CategoryAttribute("Appearence")]
        [DefaultValueAttribute(false)]
        [DescriptionAttribute("Indicates whether the selection background is full row.")]
        public Boolean ShowFullRowBackground{
            get{
                return this.m_ShowFullRowBackground;
            }
            set{
                if (this.m_ShowFullRowBackground == value) {
                    return;
                }

                this.m_ShowFullRowBackground = value;
                this.RefreshUi();
            }
        }

        private Boolean m_EnableKeyboardNavigation = false;
        [CategoryAttribute("Behavior")]
        [DefaultValueAttribute(false)]
        [DescriptionAttribute("Indicates whether to enable the navigation using Arrows keys and PgUp, PgDn keys.")]
        public Boolean EnableKeyboardNavigation {
            get {
                return this.m_EnableKeyboardNavigation;
            }
            set {
                if (this.m_EnableKeyboardNavigation == value) {
                    return;
                }

                this.m_EnableKeyboardNavigation = value;
            }
        }

        /// <summary>
        /// The read-only wrapper views the live list, so later rebuilds show through it.
        /// </summary>
        internal IList<TreeNode> FlatNodeList {
            get {
                return this.m_FlatNodeList.AsReadOnly();
            }
        }

        [CategoryAttribute("Behavior")]
        [DefaultValueAttribute(false)]
        [DescriptionAttribute("Delay the firing of SelectedNodeChanged for key navigation.")]
        public Boolean DelayKeyNavigationEvent {
            get {
                return m_DelayKeyNavigationEvent;
            }
            set {
                m_DelayKeyNavigationEvent = value;
            }
        }
        #endregion
        #region protected override function

        /// <summary>
        /// After drawing, UpdateFromPresentationInfo re-sizes the scroll bars from the TreeListArea
        /// that the drawing call left in m_PresentationInfo.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);

            PresentationArgs presentationArgs = new PresentationArgs(e.Graphics,e.ClipRectangle);
            presentationArgs.Graphics = e.Graphics;
            presentationArgs.ClipRectangle = e.ClipRectangle;
            presentationArgs.PresenatationInfo = this.m_PresentationInfo;
            PresentationManager.Instance.Draw(this, presentationArgs);

            this.UpdateFromPresentationInfo();
        }

        /// <summary>
        /// Keeps the bars on the right and bottom edges and recomputes which bars are needed for
        /// the new size.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            this.UpdateScrollBarProperties();
        }

        /// <summary>
        /// Layout passes caused by a scroll bar, such as a bar being shown or hidden, trigger a
        /// full refresh so the content uses the new client area.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent) {
            base.OnLayout(levent);

            if (object.ReferenceEquals(levent.AffectedControl,this.m_HScrollBar) ||
                object.ReferenceEquals(levent.AffectedControl,this.m_VScrollBar)) {
                this.RefreshUi();
            }
        }

        /// <summary>
        /// Handles every mouse button. Clearing the hover first hides any tooltip before the
        /// selection changes.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);

            NodeHitType hitType;
            TreeNode node = this.HitTest(e.Location,out hitType);

            this.MouseHoveredNode = null;

            switch (hitType) {
                case NodeHitType.Image:
                case NodeHitType.Text:
                case NodeHitType.Content:
                    // With EnableDeselection, a second click on the selected node clears the
                    // selection.
                    if (this.EnableDeselection && object.ReferenceEquals(this.SelectedNode, node)) {
                        this.SelectedNode = null;//反选该节点
                    } else {
                        // The assignment is skipped while an earlier click selection is still
                        // running, and any exception from it is swallowed; the finally block
                        // always re-opens the guard.
                        if (m_bFinishSelected) {
                            m_bFinishSelected = false;
                            try {
                                SelectedNode = node;
                            } catch (Exception) {
                            }
                            finally {
                                m_bFinishSelected = true;
                            }
                        }
                    }
                    break;
                case NodeHitType.ExpandedMark:
                    // The node is selected before it is toggled, so a click on the mark also moves
                    // the selection there.
                    this.SelectedNode = node;
                    node.Expanded = !node.Expanded;
                    break;
                default:
                    // Clicks that miss every node clear the selection only when deselection is
                    // enabled.
                    if (this.EnableDeselection) {
                        this.SelectedNode = null;//如果用户点击了这之外的地方使选中状态消失
                    }
                    break;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);

            // Focus is taken on every move so arrow keys reach ProcessDialogKey while the pointer
            // is over the list.
            this.Focus();

            NodeHitType hitType;
            TreeNode node = this.HitTest(e.Location,out hitType);

            this.MouseHoveredNode = node;

            switch (hitType) {
                case NodeHitType.ExpandedMark:
                case NodeHitType.Image:
                case NodeHitType.Text:
                case NodeHitType.Content:
                // The hand cursor marks every part of a node row; elsewhere the arrow is restored.
                Cursor = System.Windows.Forms.Cursors.Hand;
                    break;
                default:
                    Cursor = System.Windows.Forms.Cursors.Arrow;
                    break;
            }
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);

            this.MouseHoveredNode = null;

            Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Only the left button counts. The expand mark is not handled here because OnMouseDown
        /// already toggles it on each click.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e) {
            base.OnMouseDoubleClick(e);

            if (e.Button != MouseButtons.Left) {
                return;
            }

            NodeHitType hitType;
            TreeNode node = this.HitTest(e.Location,out hitType);

            switch (hitType) {
                case NodeHitType.Image:
                case NodeHitType.Text:
                case NodeHitType.Content:
                    // Toggles only nodes that can expand: either Expandable is set or the node
                    // already has children.
                    if (node.Expandable || node.ChildNodes.Count != 0) {
                        node.Expanded = !node.Expanded;
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            base.OnMouseWheel(e);

            // One notch is usually 120, so a notch toward the user (Delta -120) gives Ticks = 1
            // and scrolls down. Integer division turns a partial delta such as 60 into 0 ticks.
            Int32 Ticks = -e.Delta / SystemInformation.MouseWheelScrollDelta;
            Int32 verticalOffset = 0;
            
            foreach (TreeNodePresentationInfo info in this.m_PresentationInfo.TreeNodeRegions.Values) {
                // The step is three times the height of the first region enumerated. For 20-pixel
                // rows, one notch moves 60 pixels. With no laid-out nodes the step stays 0 and
                // nothing scrolls.
                verticalOffset = info.NodeRectangle.Height * 3;
                break;
            }

            if (verticalOffset == 0) {
                return;
            }

            // The target is clamped to 0..Maximum-LargeChange, the range UpdateScrollBarProperties
            // also keeps, and is then written to the vertical bar.
            Int32 position = this.m_PresentationInfo.ScrollPosition.Y + Ticks * verticalOffset;
            position = Math.Min(position, this.m_VScrollBar.Maximum - this.m_VScrollBar.LargeChange);
            position = Math.Max(position, 0);
            this.m_VScrollBar.Value = position;
        }

        /// <summary>
        /// Only the bare keys match. With a modifier such as Shift+Down the key goes straight to
        /// the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) {
            switch (keyData) {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    Boolean navigated = this.NavigateByKeys(keyData);
                    // The base class gets the key only when NavigateByKeys returns false, meaning
                    // the tree is empty or nothing is selected; otherwise the key is used here.
                    return navigated || base.ProcessDialogKey(keyData);
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        protected override void Dispose(Boolean disposing) {
            this.UnsubscribeScrollBarEvents();

            // Only on Dispose: from the finalizer thread HideTooltip's Invoke waits for a window
            // thread that may be gone (it hung or ended the process at a garbage collection).
            if (disposing) {
                // The tooltip is hidden before it is disposed, and the field is set to null so
                // later HideTooltip calls return at their null check.
                this.HideTooltip();

                if (this.m_Tooltip != null) {
                    this.m_Tooltip.Dispose();
                    this.m_Tooltip = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region public method
        /// <summary>
        /// Can be called from any thread. It marshals through a blocking Invoke, then checks the
        /// suspend counter on the UI thread.
        /// </summary>
        public void RefreshUi() {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(this.RefreshUi));
                return;
            }

            if (this.m_SuspendUIRefresh != 0) {
                return;
            }

            // Update paints at once, so OnPaint, and with it UpdateFromPresentationInfo, has run
            // before this method returns.
            this.PerformLayout();
            this.Invalidate();
            this.Update();
        }
        #endregion
		#region protected method
        /// <summary>
        /// 当子节点更新时调用
        /// </summary>
        internal void OnNodeUpdated(TreeNode node) {
            this.RefreshUi();
        }

        internal void OnNodeExpandedChanging(TreeNode node) {
            this.FireNodeExpandedChangingEvent(node);
        }

        /// <summary>
        /// The repaint comes before the event, so NodeExpandedChanged handlers see the new layout
        /// unless refresh is suspended.
        /// </summary>
        internal void OnNodeExpandedChanged(TreeNode node) {
            this.RefreshUi();
            this.FireNodeExpandedChangedEvent(node);
        }

        /// <summary>
        /// The flat list is rebuilt before repainting, so keyboard navigation sees the new node.
        /// </summary>
        internal void OnNodeAdded(TreeNode node) {
            this.RefreshFlatNodeList();
            this.RefreshUi();
        }

        internal void OnNodesAdded(IList<TreeNode> nodes) {
            this.RefreshFlatNodeList();
            this.RefreshUi();
        }

        /// <summary>
        /// Walks from the selection up to, but not including, the root. If the removed node is the
        /// selection or one of its ancestors, the selection is cleared. For example, with C
        /// selected under B under A, removing B matches on the second step.
        /// </summary>
        internal void OnNodeRemoved(TreeNode node) {
            Boolean isParentRemoved = false;
            for (TreeNode parent = this.SelectedNode; parent != null && !object.ReferenceEquals(parent,this.m_RootNode);parent = parent.Parent) {
                if (!object.ReferenceEquals(node,parent)) {
                    continue;
                }

                isParentRemoved = true;
                break;
            }

            if (isParentRemoved) {
                // Repainting is suspended while the selection is cleared, so the single refresh
                // below covers both changes. SelectedNodeChanged is still raised.
                SuspendUIRefresh();
                this.SelectedNode = null;
                ResumeUIRefresh();
            }

            this.RefreshFlatNodeList();
            this.RefreshUi();
        }

        /// <summary>
        /// Same ancestor walk as OnNodeRemoved, with a Contains test against the removed list.
        /// </summary>
        internal void OnNodesRemoved(IList<TreeNode> nodes) {
            Boolean isParentRemoved = false;
            for (TreeNode parent = this.SelectedNode; parent != null && !object.ReferenceEquals(parent,this.m_RootNode);parent = parent.Parent) {
                if (!nodes.Contains(parent)) {
                    continue;
                }

                isParentRemoved = true;
                break;
            }

            if (isParentRemoved) {
                SuspendUIRefresh();
                this.SelectedNode = null;
                ResumeUIRefresh();
            }

            this.RefreshFlatNodeList();
            this.RefreshUi();
        }

        /// <summary>
        /// Must be paired with ResumeUIRefresh. The counter is not clamped, so an extra Resume
        /// leaves it negative, and RefreshUi also treats that as suspended.
        /// </summary>
        public void SuspendUIRefresh() {
            Interlocked.Increment(ref this.m_SuspendUIRefresh);
        }

        public void ResumeUIRefresh() {
            Interlocked.Decrement(ref this.m_SuspendUIRefresh);
        }

        private void InitializeProperties() {
            this.DoubleBuffered = true;

            this.Size = new Size();

            this.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Both bars start hidden, disabled and out of the tab order, and are anchored to the right
        /// and bottom edges. UpdateScrollBarProperties then decides which bars to show.
        /// </summary>
        private void InitializeScrollBar() {
            this.Controls.Add(this.m_VScrollBar);
            this.m_VScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_VScrollBar.Visible = false;
            this.m_VScrollBar.Enabled = false;
            this.m_VScrollBar.TabStop = false;

            this.Controls.Add(this.m_HScrollBar);
            this.m_HScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_HScrollBar.Visible = false;
            this.m_HScrollBar.Enabled = false;
            this.m_HScrollBar.TabStop = false;

            this.UpdateScrollBarProperties();

            this.SubscribeScrollBarEvents();
        }

        private void InitializeHoverEffectWorker() {
            this.m_HoverEffectWorker.DoWork += new DoWorkEventHandler(m_HoverEffectWorker_DoWork);
        }

        private void InitializeKeyNavigateHoldWorker() {
            this.m_KeyNavigateHoldWorker.WorkerSupportsCancellation = true;
            this.m_KeyNavigateHoldWorker.DoWork += new DoWorkEventHandler(m_KeyNavigateHoldWorker_DoWork);
        }

        private void SetControlStyle() {

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
            this.SetStyle(ControlStyles.UserPaint,true);
            this.SetStyle(ControlStyles.ResizeRedraw,true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
        }

        /// <summary>
        /// Both bars share one ValueChanged handler, which reads both values.
        /// </summary>
        private void SubscribeScrollBarEvents() {
            this.m_HScrollBar.ValueChanged += new EventHandler(this.ScrollBar_ValueChanged);
            this.m_HScrollBar.GotFocus += new EventHandler(ScrollBar_GotFocus);

            this.m_VScrollBar.ValueChanged += new EventHandler(this.ScrollBar_ValueChanged);
            this.m_VScrollBar.GotFocus += new EventHandler(ScrollBar_GotFocus);
        }

        /// <summary>
        /// Removal with new delegate instances works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void UnsubscribeScrollBarEvents() {
            this.m_HScrollBar.ValueChanged -= new EventHandler(this.ScrollBar_ValueChanged);
            this.m_HScrollBar.GotFocus -= new EventHandler(ScrollBar_GotFocus);

            this.m_VScrollBar.ValueChanged -= new EventHandler(this.ScrollBar_ValueChanged);
            this.m_VScrollBar.GotFocus -= new EventHandler(ScrollBar_GotFocus);
        }

        /// <summary>
        /// 根据列表的属性更新界面
        /// </summary>
        protected void UpdateFromPresentationInfo() {
            this.UnsubscribeScrollBarEvents();

            this.UpdateScrollBarProperties();

            this.SubscribeScrollBarEvents();
        }

        /// <summary>
        /// Positions the bars, sets their ranges to the content size, decides which bars to show,
        /// sets page sizes and pulls the values back into range. It calls RefreshUi only if
        /// visibility or a value changed.
        /// </summary>
        private void UpdateScrollBarProperties() {
            this.SuspendLayout();

            this.m_VScrollBar.Left = this.Width - this.m_VScrollBar.Width;
            this.m_VScrollBar.Top = 0;
            this.m_HScrollBar.Left = 0;
            this.m_HScrollBar.Top = this.Height - this.m_HScrollBar.Height;

            // Maximum is the full content extent. The largest usable Value is Maximum-LargeChange,
            // so the last page ends at the content's edge.
            this.m_HScrollBar.Maximum = this.m_PresentationInfo.TreeListArea.Width;
            this.m_VScrollBar.Maximum = this.m_PresentationInfo.TreeListArea.Height;

            Boolean showHBar = this.m_PresentationInfo.TreeListArea.Width > this.Width;
            Boolean showVBar = this.m_PresentationInfo.TreeListArea.Height > this.Height;

            // Showing one bar takes space from the other direction. For example, a 200x100 control
            // with a 17-high horizontal bar and content 250x90: the horizontal bar is needed, the
            // vertical test 90 > 100 fails, but 90 > 83 passes, so both bars are shown.
            if (showHBar && !showVBar) {
                    showVBar = this.m_PresentationInfo.TreeListArea.Height >
                               (this.Height - this.m_HScrollBar.Height);
            }

            if (showVBar && !showHBar) {
                showHBar = this.m_PresentationInfo.TreeListArea.Width >
                           (this.Width - this.m_VScrollBar.Width);
            }

            // With both bars shown, each is shortened by the other's thickness so they do not
            // overlap in the corner.
            if (showVBar && showHBar) {
                this.m_VScrollBar.Height = this.Height - this.m_HScrollBar.Height;
                this.m_HScrollBar.Width = this.Width - this.m_VScrollBar.Width;
            }
            else {
                this.m_VScrollBar.Height = this.Height;
                this.m_HScrollBar.Width = this.Width;
            }

            // The visibility fields are updated before LargeChange is set, because ClientRectangle
            // subtracts bars based on them.
            Boolean refresh = false;
            if (showHBar != this.m_ShowHScrollBar) {
                this.m_ShowHScrollBar = showHBar;
                this.m_HScrollBar.Visible = showHBar;
                this.m_HScrollBar.Enabled = showHBar;
                refresh = true;
            }

            if (showVBar != this.m_ShowVScrollBar) {
                this.m_ShowVScrollBar = showVBar;
                this.m_VScrollBar.Visible = showVBar;
                this.m_VScrollBar.Enabled = showVBar;
                refresh = true;
            }

            this.m_HScrollBar.SmallChange = 10;
            // A page is the visible client extent, so clicking the track moves one screen.
            this.m_HScrollBar.LargeChange = this.ClientRectangle.Width;

            this.m_VScrollBar.SmallChange = 10;
            this.m_VScrollBar.LargeChange = this.ClientRectangle.Height;

            // While values are clamped, RefreshUi is suspended; refresh records whether a repaint
            // is needed.
            this.SuspendUIRefresh();

            // For example, with Maximum 500, LargeChange 200 and Value 400 after a resize, the
            // value becomes 300. A negative result is raised to 0.
            Int32 hPosition = Math.Min(this.m_HScrollBar.Value,this.m_HScrollBar.Maximum - this.m_HScrollBar.LargeChange);
            hPosition = Math.Max(hPosition,0);
            if (hPosition != this.m_HScrollBar.Value) {
                this.m_HScrollBar.Value = hPosition;
                refresh = true;
            }

            Int32 vPosition = Math.Min(this.m_VScrollBar.Value,this.m_VScrollBar.Maximum - this.m_VScrollBar.LargeChange);
            vPosition = Math.Max(vPosition,0);
            if (vPosition != this.m_VScrollBar.Value) {
                this.m_VScrollBar.Value = vPosition;
                refresh = true;
            }

            this.ResumeUIRefresh();

            // Layout is resumed and run now so OnLayout sees the bar changes before the optional
            // refresh.
            this.ResumeLayout(true);
            this.PerformLayout();

            if (refresh) {
                this.RefreshUi();
            }
        }

        /// <summary>
        /// Returns the first node, in TreeNodeRegions order, whose rectangles contain the point.
        /// Within one node the expand mark is tested first, then image, then text, then the whole
        /// row. Otherwise it returns null with None.
        /// </summary>
        private TreeNode HitTest(Point mouseLocation,out NodeHitType hitType) {
            // The control-relative mouse point is moved into content coordinates by adding the
            // scroll offset.
            mouseLocation.X += this.m_PresentationInfo.ScrollPosition.X;
            mouseLocation.Y += this.m_PresentationInfo.ScrollPosition.Y;

            foreach (KeyValuePair<TreeNode,TreeNodePresentationInfo> pair in this.m_PresentationInfo.TreeNodeRegions) {
                TreeNode node = pair.Key;
                TreeNodePresentationInfo info = pair.Value;

                if (info.ExpandedMarkRectangle.Contains(mouseLocation)) {
                    hitType = NodeHitType.ExpandedMark;
                    return node;
                }

                if (info.ImageRectangle.Contains(mouseLocation)) {
                    hitType = NodeHitType.Image;
                    return node;
                }

                if (info.TextRectangle.Contains(mouseLocation)) {
                    hitType = NodeHitType.Text;
                    return node;
                }

                if (info.NodeRectangle.Contains(mouseLocation)) {
                    hitType = NodeHitType.Content;
                    return node;
                }
            }

            hitType = NodeHitType.None;
            return null;
        }

        /// <summary>
        /// Scrolls only vertically so the selected node's row is in view. The horizontal position
        /// passes through unchanged apart from clamping in SetScrollPosition.
        /// </summary>
        private void AutoAdjustScrollPosition() {
            if (this.SelectedNode == null) {
                return;
            }

            TreeNodePresentationInfo nodeInfo;
            this.m_PresentationInfo.TreeNodeRegions.TryGetValue(this.SelectedNode,out nodeInfo);
            if (nodeInfo == null ||
                nodeInfo.NodeRectangle.IsEmpty) {
                return;
            }

            // The visible area in content coordinates is the client rectangle moved by the current
            // scroll offset.
            Rectangle clientRectangle = this.ClientRectangle;
            Point position = this.m_PresentationInfo.ScrollPosition;
            clientRectangle.X += position.X;
            clientRectangle.Y += position.Y;

            Point newPosition = this.m_PresentationInfo.ScrollPosition;

            Rectangle nodeRectangle = nodeInfo.NodeRectangle;
            // The row is widened leftward to start at the expand mark. Only the vertical edges
            // decide the scroll below.
            nodeRectangle.Width += nodeRectangle.Left - nodeInfo.ExpandedMarkRectangle.Left;
            nodeRectangle.X = nodeInfo.ExpandedMarkRectangle.Left;

            // A row taller than the control, or one above the view, is aligned to the top of the
            // view.
            if (nodeRectangle.Height > Height ||
                nodeRectangle.Top < clientRectangle.Top) {
                newPosition.Y -= clientRectangle.Top - nodeRectangle.Top;
            }
            else if (nodeRectangle.Bottom > clientRectangle.Bottom) {
                newPosition.Y += nodeRectangle.Bottom - clientRectangle.Bottom;
            }

            this.SetScrollPosition(newPosition);
        }

        /// <summary>
        /// Each axis is clamped to Minimum..Maximum-LargeChange, with the upper limit applied last,
        /// before it is written to its bar.
        /// </summary>
        private void SetScrollPosition(Point scrollPosition) {
            scrollPosition.X = Math.Max(this.m_HScrollBar.Minimum,scrollPosition.X);
            scrollPosition.X = Math.Min(this.m_HScrollBar.Maximum - this.m_HScrollBar.LargeChange,scrollPosition.X);
            this.m_HScrollBar.Value = scrollPosition.X;

            scrollPosition.Y = Math.Max(this.m_VScrollBar.Minimum,scrollPosition.Y);
            scrollPosition.Y = Math.Min(this.m_VScrollBar.Maximum - this.m_VScrollBar.LargeChange,scrollPosition.Y);
            this.m_VScrollBar.Value = scrollPosition.Y;
        }


        /// <summary>
        /// Starts the worker only when it is idle. A running worker already restarts its wait
        /// whenever the hovered node changes.
        /// </summary>
        private void RunHoverEffectWorker() {
            if (!this.m_HoverEffectWorker.IsBusy) {
                this.m_HoverEffectWorker.RunWorkerAsync();
            }
        }

        private void RunKeyNavigateWorker() {
            if (!this.m_KeyNavigateHoldWorker.IsBusy) {
                this.m_KeyNavigateHoldWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only requests cancellation. The worker notices between its 20 ms sleeps and then skips
        /// raising the event.
        /// </summary>
        private void StopKeyNavigateWorker() {
            if (this.m_KeyNavigateHoldWorker.IsBusy) {//延时时取消一次按键事件的处理
                this.m_KeyNavigateHoldWorker.CancelAsync();
            }
        }

        /// <summary>
        /// 更新所有节点的平立列表
        /// </summary>
        private void RefreshFlatNodeList() {
            lock (this.m_ObjectLock) {
                this.m_FlatNodeList.Clear();

                Stack<TreeNode> stack = new Stack<TreeNode>();
                IList<TreeNode> children = this.m_RootNode.ChildNodes;
                for (Int32 i = children.Count - 1; i >= 0; i--) {
                    stack.Push(children[i]);
                }

                while (stack.Count != 0) {
                    TreeNode node = stack.Pop();
                    this.m_FlatNodeList.Add(node);

                    IList<TreeNode> childrenNodes = node.ChildNodes;
                    for (Int32 i = childrenNodes.Count - 1; i >= 0; i--) {
                        stack.Push(childrenNodes[i]);
                    }
                }
            }
        }

        /// <summary>
        /// A node counts as visible only if it is visible and every ancestor up to the top, the
        /// root included, is both visible and expanded. Null gives false.
        /// </summary>
        private Boolean IsNodeVisible(TreeNode treeNode) {
            if (treeNode == null) {
                return false;
            }

            if (!treeNode.Visible) {
                return false;
            }

            while (treeNode.Parent != null) {
                if (!treeNode.Parent.Visible || !treeNode.Parent.Expanded) {
                    return false;
                }

                treeNode = treeNode.Parent;
            }

            return true;
        }

        /// <summary>
        /// True when parentNode is any ancestor of childNode, not just the direct parent. A node
        /// passed as both arguments gives false, and so does null.
        /// </summary>
        private Boolean IsChildNode(TreeNode childNode, TreeNode parentNode) {
            if(childNode == null || parentNode == null){
                return false;
            }

            while (childNode.Parent != null) {
                if (childNode.Parent == parentNode) {
                    return true;
                }
                else {
                    childNode = childNode.Parent;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false only when the tree is empty or nothing is selected. For every handled key
        /// it returns true even if the selection stays put, so the key is used up.
        /// </summary>
        private Boolean NavigateByKeys(Keys keyData) {
            if (this.m_RootNode.ChildNodes.Count == 0) {
                return false;
            }

            TreeNode selectedNode = this.SelectedNode;
            if (selectedNode == null) {
                return false;
            }

            // If the selection is not in the flat list, IndexOf gives -1. Then Up and Home find
            // nothing, while Down and End search the whole list.
            Int32 currentIndex = this.m_FlatNodeList.IndexOf(selectedNode);

            TreeNode nextVisibleNode = selectedNode;
            switch (keyData) {
                // Up and Down move to the nearest visible node before or after the selection in
                // pre-order, skipping nodes inside collapsed or hidden branches.
                case Keys.Up :
                    for (Int32 i = currentIndex - 1; i >= 0; i--) {
                        TreeNode item = this.m_FlatNodeList[i];
                        if (this.IsNodeVisible(item)) {
                            nextVisibleNode = item;
                            break;
                        }
                    }
                    break;
                case Keys.Down :
                    for (Int32 i = currentIndex + 1; i < this.m_FlatNodeList.Count; i++) {
                        TreeNode item = this.m_FlatNodeList[i];
                        if (this.IsNodeVisible(item)) {
                            nextVisibleNode = item;
                            break;
                        }
                    }
                    break;
                // Left first collapses an expanded node. On a collapsed node it moves to the
                // parent, but never to the hidden root.
                case Keys.Left :
                        if (selectedNode.Expanded) {
                            selectedNode.Expanded = false;
                        }
                        else if (selectedNode.Parent != null && !object.ReferenceEquals(selectedNode.Parent,this.m_RootNode)) {
                            nextVisibleNode = selectedNode.Parent;
                        }
                    break;
                // Right first expands a node that can expand. If it is already expanded and has
                // children, it moves to the first child, without checking that child's visibility.
                case Keys.Right :
                        if ((selectedNode.Expandable || selectedNode.ChildNodes.Count != 0) && !selectedNode.Expanded) {
                            selectedNode.Expanded = true;
                        }
                        else if (selectedNode.ChildNodes.Count > 0) {
                            nextVisibleNode = selectedNode.ChildNodes[0];
                        }
                    break;
                // Keys.Prior is the same value as PageUp. The scan goes back over visible,
                // laid-out nodes until one's top is at least a client height above the selection's
                // bottom. For example, with 20-pixel rows, a page of 100 and the selection at
                // 200..220, the row at 120 gives 220-120 = 100 and is chosen.
                case Keys.Prior:
                        if (this.m_PresentationInfo.TreeNodeRegions.ContainsKey(selectedNode)) {
                            TreeNodePresentationInfo selectedInfo = this.m_PresentationInfo.TreeNodeRegions[selectedNode];
                            Int32 pageHeight = this.ClientRectangle.Height;
                            TreeNode item = selectedNode;
                            for (Int32 i = currentIndex - 1; i >= 0; i--) {
                                TreeNode temp = this.m_FlatNodeList[i];
                                if (this.IsNodeVisible(temp) && this.m_PresentationInfo.TreeNodeRegions.ContainsKey(temp)) {
                                    item = temp;
                                    TreeNodePresentationInfo info = this.m_PresentationInfo.TreeNodeRegions[temp];
                                    Int32 offset = selectedInfo.NodeRectangle.Bottom - info.NodeRectangle.Top;
                                    if (offset >= pageHeight) {
                                        nextVisibleNode = temp;
                                        break;
                                    }
                                }
                            }

                            // If no node is a full page away, the last visible node found, the one
                            // nearest the start, is used instead.
                            if (ReferenceEquals(nextVisibleNode, selectedNode)) {
                                nextVisibleNode = item;
                            }
                        }
                    break;
                // Keys.Next is the same value as PageDown. It mirrors PageUp, measuring from the
                // selection's top to each later node's bottom.
                case Keys.Next:
                        if (this.m_PresentationInfo.TreeNodeRegions.ContainsKey(selectedNode)) {
                            TreeNodePresentationInfo selectedInfo = this.m_PresentationInfo.TreeNodeRegions[selectedNode];
                            Int32 pageHeight = this.ClientRectangle.Height;
                            TreeNode item = selectedNode;
                            for (Int32 i = currentIndex + 1; i < this.m_FlatNodeList.Count; i++) {
                                TreeNode temp = this.m_FlatNodeList[i];
                                if (this.IsNodeVisible(temp) && this.m_PresentationInfo.TreeNodeRegions.ContainsKey(temp)) {
                                    item = temp;
                                    TreeNodePresentationInfo info = this.m_PresentationInfo.TreeNodeRegions[temp];
                                    Int32 offset = info.NodeRectangle.Bottom - selectedInfo.NodeRectangle.Top;
                                    if (offset >= pageHeight) {
                                        nextVisibleNode = temp;
                                        break;
                                    }
                                }
                            }

                            if (ReferenceEquals(nextVisibleNode, selectedNode)) {
                                nextVisibleNode = item;
                            }
                        }
                    break;
                // Home picks the first visible node before the selection. End picks the last
                // visible node from the selection onward, which may be the selection itself.
                case Keys.Home :
                    for (Int32 i = 0; i < currentIndex; i++) {
                        TreeNode item = this.m_FlatNodeList[i];
                        if (this.IsNodeVisible(item)) {
                            nextVisibleNode = item;
                            break;
                        }
                    }
                    break;
                case Keys.End :
                    for (Int32 i = this.m_FlatNodeList.Count - 1; i >= currentIndex; i--) {
                        TreeNode item = this.m_FlatNodeList[i];
                        if (this.IsNodeVisible(item)) {
                            nextVisibleNode = item;
                            break;
                        }
                    }
                    break;
                default :
                    return false;
            }

            if (!object.ReferenceEquals(nextVisibleNode,selectedNode)) {
                if (DelayKeyNavigationEvent) {
                    // In delayed mode the setter still scrolls and repaints, but its event call
                    // returns early. The worker raises SelectedNodeChanged once the selection has
                    // settled.
                    m_SuspendSelectedNodeChangeEvent = true;
                    this.SelectedNode = nextVisibleNode;
                    m_SuspendSelectedNodeChangeEvent = false;
                    this.RunKeyNavigateWorker();
                }
                else {
                    this.SelectedNode = nextVisibleNode;
                }
            }

            return true;
        }

        /// <summary>
        /// Both bars feed one position. The handler ignores values that match the stored position,
        /// stores the new offset for drawing and hit testing, then repaints.
        /// </summary>
        private void ScrollBar_ValueChanged(Object sender,EventArgs e) {
            Point newPosition = new Point(this.m_HScrollBar.Value,this.m_VScrollBar.Value);
            if (newPosition == this.m_PresentationInfo.ScrollPosition) {
                return;
            }

            this.m_PresentationInfo.ScrollPosition = newPosition;

            this.RefreshUi();
        }

        /// <summary>
        /// Focus is sent back to the list so keyboard navigation keeps working after a bar is
        /// clicked.
        /// </summary>
        private void ScrollBar_GotFocus(Object sender,EventArgs e) {
            this.Focus();
        }

        /// <summary>
        /// Runs on a worker thread. 600/16 gives 37 steps of 16 ms, about 592 ms in total, before
        /// ShowToolTip, which marshals itself to the UI thread.
        /// </summary>
        private void m_HoverEffectWorker_DoWork(Object sender,DoWorkEventArgs e) {
            TreeNode hoveredNode = this.MouseHoveredNode;

            for (Int32 i = 0; i < TreeList.HoverEffectDelay / 16; i++) {
                Thread.Sleep(16);
                if (!object.ReferenceEquals(hoveredNode,this.MouseHoveredNode)) {
                    hoveredNode = this.MouseHoveredNode;
                    // Setting i to -1 makes the loop increment restart the count at 0, so the full
                    // delay starts again after each hover change.
                    i = -1;
                }
            }

            this.ShowToolTip();
        }

        /// <summary>
        /// 900/20 gives 45 steps of 20 ms. Each selection change restarts the count, so the event
        /// follows the last of a burst of key moves.
        /// </summary>
        private void m_KeyNavigateHoldWorker_DoWork(Object sender,DoWorkEventArgs e) {
            TreeNode hoveredNode = this.SelectedNode;

            for (Int32 i = 0; i < KeyNavigateEventDelay / 20; i++) {
                Thread.Sleep(20);
                if (this.m_KeyNavigateHoldWorker.CancellationPending) {
                    break;
                }

                if (!object.ReferenceEquals(hoveredNode,this.SelectedNode)) {
                    hoveredNode = this.SelectedNode;
                    i = -1;
                }
            }

            if (!this.m_KeyNavigateHoldWorker.CancellationPending) {
                try {
                    // With a window handle, the event is posted to the UI thread. Without one, it
                    // is raised directly on the worker thread. Exceptions from either path are
                    // logged and not rethrown.
                    if(this.Created)
                        this.BeginInvoke(new MethodInvoker(this.FireSelectedNodeChangedEvent));
                    else
                        this.FireSelectedNodeChangedEvent();
                }
                catch (Exception ex) {
                    LoggerManager.Write(ex.ToString(),LogLevel.Information,LogCategory.System,this);
                }
            }
        }

        /// <summary>
        /// Uses a non-blocking BeginInvoke from other threads, so the hover worker ends without
        /// waiting for the UI thread.
        /// </summary>
        protected virtual void ShowToolTip() {
            if (InvokeRequired) {
                this.BeginInvoke(new MethodInvoker(this.ShowToolTip));
                return;
            }

            TreeNode node = this.MouseHoveredNode;

            if (node == null) {
                this.HideTooltip();
                return;
            }
            else if (this.m_Tooltip.Active && this.m_Tooltip.Tag != node) {
                this.HideTooltip();
            }

            TreeNodePresentationInfo info;
            this.m_PresentationInfo.TreeNodeRegions.TryGetValue(this.m_MouseHoveredNode,out info);
            if (info == null) {
                this.HideTooltip();
                return;
            }

            Rectangle clientRectangle = this.ClientRectangle;
            clientRectangle.Offset(this.m_PresentationInfo.ScrollPosition);

            // Text that fits inside the visible area gets no tooltip, matching the check in the
            // MouseHoveredNode setter.
            if (clientRectangle.Contains(info.TextRectangle)) {
                this.HideTooltip();
                return;
            }

            // The text rectangle's corner, moved back from content to control coordinates, so the
            // tooltip lies over the clipped text.
            Point location = new Point(
                info.TextRectangle.X - this.m_PresentationInfo.ScrollPosition.X,
                info.TextRectangle.Y - this.m_PresentationInfo.ScrollPosition.Y
            );

            this.m_Tooltip.Tag = node;
            // Mouse capture is set while the tooltip is shown, and HideTooltip releases it.
            this.Capture = true;
            this.m_Tooltip.Show(node.Text,this,location);
        }

        /// <summary>
        /// Unlike ShowToolTip, this marshals with a blocking Invoke. The null check comes first
        /// because Dispose clears the field.
        /// </summary>
        protected virtual void HideTooltip() {
            if (this.m_Tooltip == null) {
                return;
            }

            if (InvokeRequired) {
                Invoke(new MethodInvoker(this.HideTooltip));
                return;
            }

            try {
                // The tooltip is hidden only when active. Errors from Hide are swallowed, and
                // capture is released either way.
                if (this.m_Tooltip.Active) {
                    this.m_Tooltip.Tag = null;
                    this.m_Tooltip.Hide(this);
                }
            }
            catch (Exception) {
            }

            this.Capture = false;
        }

        /// <summary>
        /// Returns early while delayed key navigation suppresses the event, or when this selection
        /// change has already been announced.
        /// </summary>
        private void FireSelectedNodeChangedEvent() {
            if (m_SuspendSelectedNodeChangeEvent) {
                return;
            }

            if (m_SelectedNodeChangedEventFired) {
                return;
            }

            // The flag is set before handlers run, so a nested call during a handler returns at
            // the check above.
            m_SelectedNodeChangedEventFired = true;

            EventHandler handler = this.m_SelectedNodeChanged;

            if (handler != null) {
                // Exceptions thrown by SelectedNodeChanged handlers are swallowed and do not reach
                // the code that changed the selection.
                try {
                    handler(this,EventArgs.Empty);
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Raises NodeExpandedChanging with the node. Unlike SelectedNodeChanged, handler
        /// exceptions here reach the caller.
        /// </summary>
        private void FireNodeExpandedChangingEvent(TreeNode treeNode) {
            EventHandler<TreeNodeEventArgs> handler = this.m_NodeExpandedChanging;

            if (handler == null) {
                return;
            }

            TreeNodeEventArgs e = new TreeNodeEventArgs(treeNode);

            handler(this,e);
        }

        /// <summary>
        /// Raises NodeExpandedChanged with the node. Handler exceptions are not caught.
        /// </summary>
        private void FireNodeExpandedChangedEvent(TreeNode treeNode) {
            EventHandler<TreeNodeEventArgs> handler = this.m_NodeExpandedChanged;

            if (handler == null) {
                return;
            }

            TreeNodeEventArgs e = new TreeNodeEventArgs(treeNode);

            handler(this,e);
        }
        #endregion

        /// <summary>
        /// Result of HitTest. The values other than None name the node rectangle that contained the
        /// point, tested in the order ExpandedMark, Image, Text, Content.
        /// </summary>
        private enum NodeHitType {
            None,
            ExpandedMark,
            Image,
            Text,
            Content,
        }

        #region public Constant
        /// <summary>
        /// Milliseconds. The hover worker splits this into 16 ms sleeps, 37 of them.
        /// </summary>
        public const Int32 HoverEffectDelay = 600;

        /// <summary>
        /// Milliseconds. The key navigation worker splits this into 20 ms sleeps, 45 of them.
        /// </summary>
        public const Int32 KeyNavigateEventDelay = 900;
        #endregion
    }
}
