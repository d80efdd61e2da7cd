/*
 * Shows the source folder tree of a SourceTreeViewModel in a TreeList and keeps the control and
 * the model in step in both directions. Setting Model loads the first-generation folders.
 * LoadTreeView builds one TreeNode per folder model, records the node and the model in two lookup
 * dictionaries, and recurses into folders already marked expanded. Selection and expansion in the
 * control are written back to the models' IsSelected and IsExpanded. Model property changes, in
 * turn, select nodes and load children on demand. SelectedItemChanged reports a BrowseTreeListItem
 * built from the newly selected node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using CommonControls.List;
using Inkjet.Diagnostics;
using ShellLib;
using Inkjet.Utilities;
using TreeNode = CommonControls.List.TreeNode;

namespace Inkjet.Browse
{
    /// <summary>
    /// This is the tree structure used to navigate around the source folders.
    /// </summary>
    [global::System.ComponentModel.DefaultEvent("SelectedItemChanged")]
    internal class BrowseTreeList : UserControl
    {
        #region Constants

        private const string ControlPanelPath = @"::{26EE0668-A00A-44D7-9371-BEB064C98683}";

        #endregion

        #region Private fields

        /// <summary>
        /// The source tree view model
        /// </summary>
        private SourceTreeViewModel m_SourceTreeViewModel;

        /// <summary>
        /// Built fresh in TreeList_SelectedNodeChanged; null when the control has no selected node.
        /// </summary>
        private BrowseTreeListItem m_SelectedItem;
        /// <summary>
        /// Backing delegate for SelectedItemChanged, reached through that event's custom add and
        /// remove accessors.
        /// </summary>
        private event EventHandler m_SelectedItemChanged;

        /// <summary>
        /// The <see cref="TreeNode"/> to <see cref="TreeViewItemModel"/>
        /// </summary>
        private Dictionary<TreeNode, TreeViewItemModel> m_NodeDictionary;
        /// <summary>
        /// The <see cref="TreeViewItemModel"/> to <see cref="TreeNode"/>
        /// </summary>
        private Dictionary<TreeViewItemModel, TreeNode> m_ModelDictionary;

        /// <summary>
        /// The node whose model was last marked selected, so the next selection can clear that
        /// flag. LoadTreeView also sets it to each expanded node it visits.
        /// </summary>
        private TreeNode m_LastSelectedNode;

        /// <summary>
        /// True only while the model sets SelectedNode. During that time
        /// TreeList_SelectedNodeChanged does nothing, so the change is not written back to the
        /// models.
        /// </summary>
        private bool m_bSuppress;

        private global::System.ComponentModel.IContainer components;

        /// <summary>
        /// Created in InitializeComponent and then configured in InitializeTreeList.
        /// </summary>
        private TreeList m_TreeList;

        #endregion

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseTreeList"/> class.
        /// </summary>
        internal BrowseTreeList()
        {
            // Order matters: InitializeTreeList sets up m_TreeList, which InitializeComponent
            // creates.
            InitializeComponent();
            InitializeTreeList();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the tree list.
        /// </summary>
        private void InitializeTreeList()
        {
            // Initialize the dictionaries
            m_NodeDictionary = new Dictionary<TreeNode, TreeViewItemModel>();
            // Both maps are filled together in LoadTreeView, so every loaded node and its folder
            // model can be found from either side.
            m_ModelDictionary = new Dictionary<TreeViewItemModel, TreeNode>();

            // Top-level entries, text level 0, are drawn in a bold version of the control's font.
            var levelFont = new global::System.Drawing.Font(this.Font, global::System.Drawing.FontStyle.Bold);
            m_TreeList.LevelTextFont[0] = levelFont;

            // Sorting
            m_TreeList.TreeListNodeSorter = new FolderTreeNodeComparer(this);

            // Images
            ImageList baseImageList = new ImageList();
            // Both lists hold 15x15, 32-bit images. The base list has the two default folder icons
            // plus per-folder icons that LoadTreeView adds under each folder's name; the selected
            // list has only the selected-folder icon.
            baseImageList.ColorDepth = ColorDepth.Depth32Bit;
            baseImageList.ImageSize = new System.Drawing.Size(15, 15);
            baseImageList.Images.Add("FolderIcon", Inkjet.Browse.Properties.Resources.FolderIcon);
            baseImageList.Images.Add("FolderSelectedIcon", Inkjet.Browse.Properties.Resources.FolderSelectedIcon);
            m_TreeList.ImageList = baseImageList;

            ImageList selectedImageList = new ImageList();
            selectedImageList.ColorDepth = ColorDepth.Depth32Bit;
            selectedImageList.ImageSize = new System.Drawing.Size(15, 15);
            selectedImageList.Images.Add("FolderSelectedIcon", Inkjet.Browse.Properties.Resources.FolderSelectedIcon);
            m_TreeList.SelectedImageList = selectedImageList;

            // Event handlers
            m_TreeList.SelectedNodeChanged += new EventHandler(TreeList_SelectedNodeChanged);
            m_TreeList.NodeExpandedChanged += new EventHandler<TreeNodeEventArgs>(TreeList_NodeExpandedChanged);
        }

        /// <summary>
        /// Loads the tree view.
        /// </summary>
        /// <param name="treeViewItemModelList">The tree view item model list.</param>
        /// <param name="root">The root.</param>
        private void LoadTreeView(System.Collections.ObjectModel.ObservableCollection<TreeViewItemModel> treeViewItemModelList, TreeNode root)
        {
            //Remove current exist nodes if any.
            root.ChildNodes.Clear();

            // Only FolderTreeViewItemModel entries become nodes; others are skipped. The root's
            // existing children are cleared first, so loading the same level twice rebuilds it
            // instead of adding duplicates.
            foreach (TreeViewItemModel treeViewItemModel in treeViewItemModelList)
            {
                FolderTreeViewItemModel folderTreeViewItemModel = treeViewItemModel as FolderTreeViewItemModel;
                if (folderTreeViewItemModel != null)
                {
                    treeViewItemModel.PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(treeViewItemModel_PropertyChanged);
                    TreeNode currentNode = new TreeNode(((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).FullPath, ((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).Name);
                    // The folder tag travels with the node, both for ShellItem sorting in
                    // FolderTreeNodeComparer and for the BrowseTreeListItem handed out on
                    // selection.
                    currentNode.Tag = ((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).Tag;
                    // The image key starts as the folder name. It is kept when the folder has its
                    // own icon, which is then added under that name, and replaced with
                    // "FolderIcon" otherwise.
                    currentNode.ImageKey = ((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).Name;
                    //Do not expand PTP device folder.
                    bool isptpdevice = IsPtpDevice(((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).FullPath);
                    // A node can be expanded only if its path does not pass the IsPtpDevice test
                    // and the folder reports subfolders.
                    currentNode.Expandable = (!isptpdevice && folderTreeViewItemModel.MediaFolder.HasSubFolders);

                    root.ChildNodes.Add(currentNode);

                    if (folderTreeViewItemModel.MediaFolder.Icon != null)
                    {
                        m_TreeList.ImageList.Images.Add(((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).Name, folderTreeViewItemModel.MediaFolder.Icon);
                    }
                    else
                    {
                        currentNode.ImageKey = "FolderIcon";
                    }

                    // Indexer assignment replaces an existing entry for the same node or model
                    // instead of throwing, as Add would.
                    m_NodeDictionary[currentNode] = treeViewItemModel;
                    m_ModelDictionary[treeViewItemModel] = currentNode;

                    //Expand and select the specific folder when browse.
                    if (folderTreeViewItemModel.IsExpanded)
                    {
                        // A folder already marked expanded has its children loaded now and its
                        // node opened. For an expanded folder A containing an expanded folder B,
                        // m_LastSelectedNode ends at B.
                        m_LastSelectedNode = currentNode;

                        LoadTreeView(folderTreeViewItemModel.Children, currentNode);
                        currentNode.Expanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// A handler for the tree view item change event triggering from the view item model and node.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void treeViewItemModel_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            TreeViewItemModel treeViewItemModel = sender as TreeViewItemModel;
            if (treeViewItemModel == null)
            {
                return;
            }

            // Every model subscribed in LoadTreeView was also added to m_ModelDictionary in that
            // pass, so this lookup finds its node.
            TreeNode treeNode = m_ModelDictionary[treeViewItemModel];
            switch (e.PropertyName)
            {
                case "IsSelected":
                    {
                        // A model selection moves into the control only when nothing is selected
                        // there yet, with m_bSuppress set so the control's handler does not echo
                        // it back.
                        if (treeViewItemModel.IsSelected && (m_TreeList.SelectedNode == null))
                        {
                            m_bSuppress = true;
                            m_TreeList.SelectedNode = treeNode;
                            m_bSuppress = false;
                        }

                        // Nodes showing a default folder icon need nothing more. Otherwise the
                        // folder's own icon is added again under the folder's name.
                        if (treeNode.ImageKey.Equals("FolderIcon"))
                        {
                            return;
                        }
                        if (treeNode.ImageKey.Equals("FolderSelectedIcon"))
                        {
                            return;
                        }

                        FolderTreeViewItemModel folderTreeViewItemModel = treeViewItemModel as FolderTreeViewItemModel;
                        if (folderTreeViewItemModel != null)
                        {
                            m_TreeList.ImageList.Images.Add(((Core.Media.MediaItem)folderTreeViewItemModel.MediaFolder).Name, folderTreeViewItemModel.MediaFolder.Icon);
                        }
                        break;
                    }

                case "IsExpanded":
                    {
                        // On expansion, the model is refreshed and its children are rebuilt under
                        // the node. On collapse, the node is closed but its children are left in
                        // place.
                        if (treeViewItemModel.IsExpanded)
                        {
                            treeViewItemModel.Refresh();
                            LoadTreeView(treeViewItemModel.Children, treeNode);
                        }
                        else
                        {
                            treeNode.Expanded = false;
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Initializes the base nodes.
        /// </summary>
        internal void InitializeBaseNodes()
        {
            // Does nothing without a model or a model root; otherwise it loads the first
            // generation directly under the TreeList's root node.
            if ((m_SourceTreeViewModel == null) || (m_SourceTreeViewModel.Root == null))
            {
                return;
            }

            LoadTreeView(m_SourceTreeViewModel.FirstGeneration, m_TreeList.RootNode);
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        internal BrowseTreeListItem SelectedItem
        {
            get { return m_SelectedItem; }
        }

        /// <summary>
        /// Occurs when [selected item changed].
        /// </summary>
        internal event EventHandler SelectedItemChanged
        {
            add { m_SelectedItemChanged += value; }
            remove { m_SelectedItemChanged -= value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public SourceTreeViewModel Model
        {
            get { return m_SourceTreeViewModel; }
            set
            {
                // Compared by reference, so assigning the same model again does not reload the
                // tree.
                if (m_SourceTreeViewModel != value)
                {
                    m_SourceTreeViewModel = value;
                    InitializeBaseNodes();
                }
            }
        }

        /// <summary>
        /// Selects the specific path.
        /// </summary>
        /// <param name="path"> The path.</param>
        /// <returns>A value whether the path is selected</returns>
        public bool SelectPath(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path can not be null or empty.", "path");
            }

            return false;
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// Walks up to the top-level ancestor, the node whose parent is the TreeList root. A
        /// top-level node returns itself; the result is null if the parent chain runs out first.
        /// </summary>
        private TreeNode GetTreeNodeRoot(TreeNode treeNode)
        {
            while (treeNode != null && (treeNode.Parent != m_TreeList.RootNode))
            {
                treeNode = treeNode.Parent;
            }

            return treeNode;
        }

        /// <summary>
        /// Equal references compare as 0 and null nodes sort last. Two top-level nodes keep their
        /// order in the Nodes list. Nodes under the same top-level ancestor use ShellItem ordering
        /// when both tags are ShellItems; every other pair falls back to FilenameComparer on Name.
        /// </summary>
        private class FolderTreeNodeComparer : IComparer<TreeNode>
        {
            private static readonly IComparer<String> NameComparer = new FilenameComparer();

            private readonly BrowseTreeList m_Owner;

            public FolderTreeNodeComparer(BrowseTreeList owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                m_Owner = owner;
            }

            public int Compare(TreeNode node1, TreeNode node2)
            {
                if (node1 == node2)
                {
                    return 0;
                }

                if (node1 == null)
                {
                    return 1;
                }

                if (node2 == null)
                {
                    return -1;
                }

                // Sort the root level nodes by their position in the list of root doc items
                if ((node1.Parent == m_Owner.m_TreeList.RootNode) && (node2.Parent == m_Owner.m_TreeList.RootNode))
                {
                    // Top-level nodes sort by their position in the list. Indexes 2 and 5 give -3,
                    // so the first node stays ahead.
                    int index1 = m_Owner.m_TreeList.Nodes.IndexOf(node1);
                    int index2 = m_Owner.m_TreeList.Nodes.IndexOf(node2);

                    return index1 - index2;
                }

                // If the tree nodes are from the same branch, sort them...
                TreeNode root1 = m_Owner.GetTreeNodeRoot(node1);
                TreeNode root2 = m_Owner.GetTreeNodeRoot(node2);
                if (root1 == root2)
                {
                    ShellItem shellItem1 = node1.Tag as ShellItem;
                    ShellItem shellItem2 = node2.Tag as ShellItem;
                    if (shellItem1 != null && shellItem2 != null)
                    {
                        return shellItem1.CompareTo(shellItem2);
                    }
                }

                // Used for nodes under different top-level ancestors, and for same-branch pairs
                // whose tags are not both ShellItems.
                return NameComparer.Compare(node1.Name, node2.Name);
            }
        }

        /// <summary>
        /// Determines whether [is PTP device] [the specified path].
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns><c>true</c> if [is PTP device] [the specified path]; otherwise, <c>false</c>.</returns>
        private bool IsPtpDevice(string path)
        {
            // A plain prefix test on the path, using one prefix on Vista or later and another on
            // earlier systems. A null or empty path is not a device.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            bool isPtpDevice;
            bool isVistaOrlater = OperatingSystemUtility.IsVistaOrLater;
            if (isVistaOrlater)
            {
                isPtpDevice = path.StartsWith(@"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}\\\?\usb");
            }
            else
            {
                isPtpDevice = path.StartsWith(@";;{E211B736-43FD-11D1-9EFB-0000F8757FCD}\devid:");
            }

            return isPtpDevice;
        }

        /// <summary>
        /// Handles the SelectedNodeChanged event of the TreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void TreeList_SelectedNodeChanged(object sender, EventArgs e)
        {
            // Selections made by the model's handler are ignored here, so they are not written
            // back to the models.
            if (m_bSuppress)
            {
                return;
            }

            TreeNode selectedNode = m_TreeList.SelectedNode;
            // When the selection is cleared, the item becomes null and the event fires, but the
            // last selected model keeps its IsSelected flag.
            if (selectedNode == null)
            {
                m_SelectedItem = null;
                FireSelectedItemChangedEvent();
                return;
            }

            // The previous node's model is cleared before the new one is set, so at most one model
            // selected through this handler is flagged at a time.
            if (m_LastSelectedNode != null)
            {
                m_NodeDictionary[m_LastSelectedNode].IsSelected = false;
            }
            m_NodeDictionary[selectedNode].IsSelected = true;

            m_LastSelectedNode = selectedNode;
            // The snapshot copies the node's Name as SourceName, its Text as DisplayName, and its
            // Tag.
            m_SelectedItem = new BrowseTreeListItem { SourceName = selectedNode.Name, DisplayName = selectedNode.Text, Tag = selectedNode.Tag };

            FireSelectedItemChangedEvent();
        }

        /// <summary>
        /// Handles the NodeExpandedChanged event of the TreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TreeNodeEventArgs"/> instance containing the event data.</param>
        private void TreeList_NodeExpandedChanged(object sender, TreeNodeEventArgs e)
        {
            TreeNode currentNode = e.Node;
            if (currentNode == null)
            {
                return;
            }
            
            // Setting IsExpanded can, through the model's PropertyChanged, refresh the folder and
            // load children synchronously, so a wait cursor is shown meanwhile. Exceptions are
            // logged, and the cursor is then set to Arrow.
            this.Cursor = Cursors.WaitCursor;
            
            try
            {
                m_NodeDictionary[currentNode].IsExpanded = currentNode.Expanded;
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogCategory.Error, this);
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Fires the selected item changed event.
        /// </summary>
        private void FireSelectedItemChangedEvent()
        {
            // Copied to a local first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler handler = m_SelectedItemChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization; the base class then releases the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(BrowseTreeList));
            this.m_TreeList = new TreeList();
            this.SuspendLayout();
            // 
            // m_TreeList
            // 
            this.m_TreeList.BackColor = System.Drawing.Color.Transparent;
            this.m_TreeList.DelayKeyNavigationEvent = true;
            resources.ApplyResources(this.m_TreeList, "m_TreeList");
            this.m_TreeList.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_TreeList.Name = "m_TreeList";
            this.m_TreeList.SelectedTextColor = System.Drawing.Color.White;
            // 
            // BrowseTreeList
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.Controls.Add(this.m_TreeList);
            resources.ApplyResources(this, "$this");
            this.Name = "BrowseTreeList";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
