namespace Inkjet.Browse
{
    partial class BrowseView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseView));
            CommonControls.Label.StringFormatAdapter stringFormatAdapter1 = new CommonControls.Label.StringFormatAdapter();
            CommonControls.Label.StringFormatAdapter stringFormatAdapter2 = new CommonControls.Label.StringFormatAdapter();
            CommonControls.Label.StringFormatAdapter stringFormatAdapter3 = new CommonControls.Label.StringFormatAdapter();
            CommonControls.Label.StringFormatAdapter stringFormatAdapter4 = new CommonControls.Label.StringFormatAdapter();
            this.m_TopSplitter = new System.Windows.Forms.SplitContainer();
            this.m_BrowseTreeList = new BrowseTreeList();
            this.m_InfoPanel = new CommonControls.Panel.TransparentPanel();
            this.m_OffsetLabel = new System.Windows.Forms.Label();
            this.m_ZoomButton = new CommonControls.Button.SplitButton();
            this.m_SortButton = new CommonControls.Button.SplitButton();
            this.m_SelectAllCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_FolderInfoPanel = new System.Windows.Forms.Panel();
            this.m_FolderIconPictureBox = new System.Windows.Forms.PictureBox();
            this.m_FoldernameLabel = new CommonControls.Label.StringFormatLabel();
            this.m_VerticalBar = new System.Windows.Forms.PictureBox();
            this.m_ThumbnailViewerBorderPanel = new CommonControls.Border.BorderPanel();
            this.m_BrowseThumbnailViewer = new CommonControls.ThumbnailViewer.ThumbnailView();
            this.m_NoPictureLabel = new CommonControls.Label.StringFormatLabel();
            this.m_LoadingTextLabel = new CommonControls.Label.StringFormatLabel();
            this.m_LoadingProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_PromptBrowseLabel = new CommonControls.Label.StringFormatLabel();
            this.m_ThumbnailViewContextMenu = new CommonControls.Menu.CustomMenuStrip(this.components);
            this.m_SelectAllThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectAllThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SortThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ZoomInThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ZoomOutThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RefreshThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_NameAZThumbnailMenuItem = new CommonControls.Menu.CustomToolStripItem();
            this.m_NameZAThumbnailMenuItem = new CommonControls.Menu.CustomToolStripItem();
            this.m_DateOldNewThumbnailMenuItem = new CommonControls.Menu.CustomToolStripItem();
            this.m_DateNewOldThumbnailMenuItem = new CommonControls.Menu.CustomToolStripItem();
            this.m_TopSplitter.Panel1.SuspendLayout();
            this.m_TopSplitter.Panel2.SuspendLayout();
            this.m_TopSplitter.SuspendLayout();
            this.m_InfoPanel.SuspendLayout();
            this.m_FolderInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FolderIconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalBar)).BeginInit();
            this.m_ThumbnailViewerBorderPanel.SuspendLayout();
            this.m_BrowseThumbnailViewer.SuspendLayout();
            this.m_ThumbnailViewContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TopSplitter
            // 
            resources.ApplyResources(this.m_TopSplitter, "m_TopSplitter");
            this.m_TopSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_TopSplitter.Name = "m_TopSplitter";
            // 
            // m_TopSplitter.Panel1
            // 
            this.m_TopSplitter.Panel1.Controls.Add(this.m_BrowseTreeList);
            // 
            // m_TopSplitter.Panel2
            // 
            this.m_TopSplitter.Panel2.Controls.Add(this.m_InfoPanel);
            this.m_TopSplitter.Panel2.Controls.Add(this.m_VerticalBar);
            this.m_TopSplitter.Panel2.Controls.Add(this.m_ThumbnailViewerBorderPanel);
            // 
            // m_BrowseTreeList
            // 
            resources.ApplyResources(this.m_BrowseTreeList, "m_BrowseTreeList");
            this.m_BrowseTreeList.BackColor = System.Drawing.Color.Transparent;
            this.m_BrowseTreeList.Model = null;
            this.m_BrowseTreeList.Name = "m_BrowseTreeList";
            // 
            // m_InfoPanel
            // 
            resources.ApplyResources(this.m_InfoPanel, "m_InfoPanel");
            this.m_InfoPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_InfoPanel.Controls.Add(this.m_OffsetLabel);
            this.m_InfoPanel.Controls.Add(this.m_ZoomButton);
            this.m_InfoPanel.Controls.Add(this.m_SortButton);
            this.m_InfoPanel.Controls.Add(this.m_SelectAllCheckBox);
            this.m_InfoPanel.Controls.Add(this.m_FolderInfoPanel);
            this.m_InfoPanel.Name = "m_InfoPanel";
            // 
            // m_OffsetLabel
            // 
            resources.ApplyResources(this.m_OffsetLabel, "m_OffsetLabel");
            this.m_OffsetLabel.Name = "m_OffsetLabel";
            // 
            // m_ZoomButton
            // 
            resources.ApplyResources(this.m_ZoomButton, "m_ZoomButton");
            this.m_ZoomButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ZoomButton.Name = "m_ZoomButton";
            this.m_ZoomButton.SelectedItem = null;
            this.m_ZoomButton.ShowMenuStrip = false;
            this.m_ZoomButton.UseVisualStyleBackColor = true;
            this.m_ZoomButton.Click += new System.EventHandler(this.m_ZoomButton_Click);
            // 
            // m_SortButton
            // 
            resources.ApplyResources(this.m_SortButton, "m_SortButton");
            this.m_SortButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_SortButton.Name = "m_SortButton";
            this.m_SortButton.SelectedItem = null;
            this.m_SortButton.ShowCheckedIcon = true;
            this.m_SortButton.UseVisualStyleBackColor = true;
            // 
            // m_SelectAllCheckBox
            // 
            resources.ApplyResources(this.m_SelectAllCheckBox, "m_SelectAllCheckBox");
            this.m_SelectAllCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SelectAllCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_SelectAllCheckBox.Name = "m_SelectAllCheckBox";
            this.m_SelectAllCheckBox.UseVisualStyleBackColor = false;
            this.m_SelectAllCheckBox.CheckedChanged += new System.EventHandler(this.m_SelectAllCheckBox_CheckedChanged);
            // 
            // m_FolderInfoPanel
            // 
            resources.ApplyResources(this.m_FolderInfoPanel, "m_FolderInfoPanel");
            this.m_FolderInfoPanel.Controls.Add(this.m_FolderIconPictureBox);
            this.m_FolderInfoPanel.Controls.Add(this.m_FoldernameLabel);
            this.m_FolderInfoPanel.Name = "m_FolderInfoPanel";
            // 
            // m_FolderIconPictureBox
            // 
            this.m_FolderIconPictureBox.Image = global::Inkjet.Browse.Properties.Resources.FolderIcon;
            resources.ApplyResources(this.m_FolderIconPictureBox, "m_FolderIconPictureBox");
            this.m_FolderIconPictureBox.InitialImage = null;
            this.m_FolderIconPictureBox.Name = "m_FolderIconPictureBox";
            this.m_FolderIconPictureBox.TabStop = false;
            // 
            // m_FoldernameLabel
            // 
            resources.ApplyResources(this.m_FoldernameLabel, "m_FoldernameLabel");
            this.m_FoldernameLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_FoldernameLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_FoldernameLabel.Name = "m_FoldernameLabel";
            this.m_FoldernameLabel.ShowToolTip = true;
            stringFormatAdapter1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormatAdapter1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormatAdapter1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormatAdapter1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.m_FoldernameLabel.StringFormat = stringFormatAdapter1;
            // 
            // m_VerticalBar
            // 
            resources.ApplyResources(this.m_VerticalBar, "m_VerticalBar");
            this.m_VerticalBar.BackColor = System.Drawing.Color.FromArgb(81, 80, 81);
            this.m_VerticalBar.Name = "m_VerticalBar";
            this.m_VerticalBar.TabStop = false;
            // 
            // m_ThumbnailViewerBorderPanel
            // 
            resources.ApplyResources(this.m_ThumbnailViewerBorderPanel, "m_ThumbnailViewerBorderPanel");
            this.m_ThumbnailViewerBorderPanel.BorderColor = System.Drawing.Color.Transparent;
            this.m_ThumbnailViewerBorderPanel.BorderWidth = 2;
            this.m_ThumbnailViewerBorderPanel.Controls.Add(this.m_BrowseThumbnailViewer);
            this.m_ThumbnailViewerBorderPanel.Name = "m_ThumbnailViewerBorderPanel";
            // 
            // m_BrowseThumbnailViewer
            // 
            this.m_BrowseThumbnailViewer.AllowDrop = true;
            resources.ApplyResources(this.m_BrowseThumbnailViewer, "m_BrowseThumbnailViewer");
            this.m_BrowseThumbnailViewer.BackColor = System.Drawing.Color.Transparent;
            this.m_BrowseThumbnailViewer.Controls.Add(this.m_NoPictureLabel);
            this.m_BrowseThumbnailViewer.Controls.Add(this.m_LoadingTextLabel);
            this.m_BrowseThumbnailViewer.Controls.Add(this.m_LoadingProgressBar);
            this.m_BrowseThumbnailViewer.Controls.Add(this.m_PromptBrowseLabel);
            this.m_BrowseThumbnailViewer.DraggingEnabled = false;
            this.m_BrowseThumbnailViewer.EnableDeselection = false;
            this.m_BrowseThumbnailViewer.EnableSelectingUnavailableItems = false;
            this.m_BrowseThumbnailViewer.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_BrowseThumbnailViewer.InnerDisplayMargin = new System.Windows.Forms.Padding(10, 34, 10, 10);
            this.m_BrowseThumbnailViewer.Name = "m_BrowseThumbnailViewer";
            this.m_BrowseThumbnailViewer.SelectionDuringRegionSelection = false;
            this.m_BrowseThumbnailViewer.ShowDisableMask = false;
            this.m_BrowseThumbnailViewer.ShowFocusedRectangle = false;
            this.m_BrowseThumbnailViewer.ShowHoverEffect = false;
            this.m_BrowseThumbnailViewer.ShowName = true;
            this.m_BrowseThumbnailViewer.ShowThumbnailBorder = true;
            this.m_BrowseThumbnailViewer.ShowThumbnailReflection = true;
            this.m_BrowseThumbnailViewer.TabStop = false;
            this.m_BrowseThumbnailViewer.TextAlignment = System.Drawing.StringAlignment.Far;
            this.m_BrowseThumbnailViewer.ThumbnailAlignment = CommonControls.ThumbnailViewer.ThumbnailAlignment.Center;
            this.m_BrowseThumbnailViewer.ThumbnailItemDistance = new System.Drawing.Size(25, 15);
            // 
            // m_NoPictureLabel
            // 
            resources.ApplyResources(this.m_NoPictureLabel, "m_NoPictureLabel");
            this.m_NoPictureLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NoPictureLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_NoPictureLabel.Name = "m_NoPictureLabel";
            stringFormatAdapter2.Alignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormatAdapter2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter2.Trimming = System.Drawing.StringTrimming.Character;
            this.m_NoPictureLabel.StringFormat = stringFormatAdapter2;
            // 
            // m_LoadingTextLabel
            // 
            resources.ApplyResources(this.m_LoadingTextLabel, "m_LoadingTextLabel");
            this.m_LoadingTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_LoadingTextLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_LoadingTextLabel.Name = "m_LoadingTextLabel";
            stringFormatAdapter3.Alignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormatAdapter3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter3.Trimming = System.Drawing.StringTrimming.None;
            this.m_LoadingTextLabel.StringFormat = stringFormatAdapter3;
            // 
            // m_LoadingProgressBar
            // 
            resources.ApplyResources(this.m_LoadingProgressBar, "m_LoadingProgressBar");
            this.m_LoadingProgressBar.Name = "m_LoadingProgressBar";
            // 
            // m_PromptBrowseLabel
            // 
            resources.ApplyResources(this.m_PromptBrowseLabel, "m_PromptBrowseLabel");
            this.m_PromptBrowseLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PromptBrowseLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_PromptBrowseLabel.Name = "m_PromptBrowseLabel";
            stringFormatAdapter4.Alignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormatAdapter4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormatAdapter4.Trimming = System.Drawing.StringTrimming.Character;
            this.m_PromptBrowseLabel.StringFormat = stringFormatAdapter4;
            // 
            // m_ThumbnailViewContextMenu
            // 
            resources.ApplyResources(this.m_ThumbnailViewContextMenu, "m_ThumbnailViewContextMenu");
            this.m_ThumbnailViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_SelectAllThumbnailMenuItem,
            this.m_DeselectThumbnailMenuItem,
            this.m_DeselectAllThumbnailMenuItem,
            this.m_SortThumbnailMenuItem,
            this.m_ZoomInThumbnailMenuItem,
            this.m_ZoomOutThumbnailMenuItem,
            this.m_RefreshThumbnailMenuItem});
            this.m_ThumbnailViewContextMenu.Name = "m_ThumbnailViewContextMenu";
            this.m_ThumbnailViewContextMenu.SelectedItem = null;
            this.m_ThumbnailViewContextMenu.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SelectAllThumbnailMenuItem
            // 
            this.m_SelectAllThumbnailMenuItem.Name = "m_SelectAllThumbnailMenuItem";
            resources.ApplyResources(this.m_SelectAllThumbnailMenuItem, "m_SelectAllThumbnailMenuItem");
            this.m_SelectAllThumbnailMenuItem.Click += new System.EventHandler(this.m_SelectAllThumbnailMenuItem_Click);
            // 
            // m_DeselectThumbnailMenuItem
            // 
            this.m_DeselectThumbnailMenuItem.Name = "m_DeselectThumbnailMenuItem";
            resources.ApplyResources(this.m_DeselectThumbnailMenuItem, "m_DeselectThumbnailMenuItem");
            this.m_DeselectThumbnailMenuItem.Click += new System.EventHandler(this.m_DeselectThumbnailMenuItem_Click);
            // 
            // m_DeselectAllThumbnailMenuItem
            // 
            this.m_DeselectAllThumbnailMenuItem.Name = "m_DeselectAllThumbnailMenuItem";
            resources.ApplyResources(this.m_DeselectAllThumbnailMenuItem, "m_DeselectAllThumbnailMenuItem");
            this.m_DeselectAllThumbnailMenuItem.Click += new System.EventHandler(this.m_DeselectAllThumbnailMenuItem_Click);
            // 
            // m_SortThumbnailMenuItem
            // 
            this.m_SortThumbnailMenuItem.Name = "m_SortThumbnailMenuItem";
            resources.ApplyResources(this.m_SortThumbnailMenuItem, "m_SortThumbnailMenuItem");
            // 
            // m_ZoomInThumbnailMenuItem
            // 
            this.m_ZoomInThumbnailMenuItem.Name = "m_ZoomInThumbnailMenuItem";
            resources.ApplyResources(this.m_ZoomInThumbnailMenuItem, "m_ZoomInThumbnailMenuItem");
            this.m_ZoomInThumbnailMenuItem.Click += new System.EventHandler(this.m_ZoomInThumbnailMenuItem_Click);
            // 
            // m_ZoomOutThumbnailMenuItem
            // 
            this.m_ZoomOutThumbnailMenuItem.Name = "m_ZoomOutThumbnailMenuItem";
            resources.ApplyResources(this.m_ZoomOutThumbnailMenuItem, "m_ZoomOutThumbnailMenuItem");
            this.m_ZoomOutThumbnailMenuItem.Click += new System.EventHandler(this.m_ZoomOutThumbnailMenuItem_Click);
            // 
            // m_RefreshThumbnailMenuItem
            // 
            this.m_RefreshThumbnailMenuItem.Name = "m_RefreshThumbnailMenuItem";
            resources.ApplyResources(this.m_RefreshThumbnailMenuItem, "m_RefreshThumbnailMenuItem");
            this.m_RefreshThumbnailMenuItem.Click += new System.EventHandler(this.m_RefreshThumbnailMenuItem_Click);
            // 
            // m_NameAZThumbnailMenuItem
            // 
            this.m_NameAZThumbnailMenuItem.Name = "m_NameAZThumbnailMenuItem";
            resources.ApplyResources(this.m_NameAZThumbnailMenuItem, "m_NameAZThumbnailMenuItem");
            this.m_NameAZThumbnailMenuItem.Click += new System.EventHandler(this.m_NameAZThumbnailMenuItem_Click);
            // 
            // m_NameZAThumbnailMenuItem
            // 
            this.m_NameZAThumbnailMenuItem.Name = "m_NameZAThumbnailMenuItem";
            resources.ApplyResources(this.m_NameZAThumbnailMenuItem, "m_NameZAThumbnailMenuItem");
            this.m_NameZAThumbnailMenuItem.Click += new System.EventHandler(this.m_NameZAThumbnailMenuItem_Click);
            // 
            // m_DateOldNewThumbnailMenuItem
            // 
            this.m_DateOldNewThumbnailMenuItem.Name = "m_DateOldNewThumbnailMenuItem";
            resources.ApplyResources(this.m_DateOldNewThumbnailMenuItem, "m_DateOldNewThumbnailMenuItem");
            this.m_DateOldNewThumbnailMenuItem.Click += new System.EventHandler(this.m_DateOldNewThumbnailMenuItem_Click);
            // 
            // m_DateNewOldThumbnailMenuItem
            // 
            this.m_DateNewOldThumbnailMenuItem.Name = "m_DateNewOldThumbnailMenuItem";
            resources.ApplyResources(this.m_DateNewOldThumbnailMenuItem, "m_DateNewOldThumbnailMenuItem");
            this.m_DateNewOldThumbnailMenuItem.Click += new System.EventHandler(this.m_DateNewOldThumbnailMenuItem_Click);
            // 
            // BrowseView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_TopSplitter);
            resources.ApplyResources(this, "$this");
            this.Name = "BrowseView";
            this.m_TopSplitter.Panel1.ResumeLayout(false);
            this.m_TopSplitter.Panel2.ResumeLayout(false);
            this.m_TopSplitter.Panel2.PerformLayout();
            this.m_TopSplitter.ResumeLayout(false);
            this.m_InfoPanel.ResumeLayout(false);
            this.m_InfoPanel.PerformLayout();
            this.m_FolderInfoPanel.ResumeLayout(false);
            this.m_FolderInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FolderIconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalBar)).EndInit();
            this.m_ThumbnailViewerBorderPanel.ResumeLayout(false);
            this.m_BrowseThumbnailViewer.ResumeLayout(false);
            this.m_ThumbnailViewContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer m_TopSplitter;
        private CommonControls.Panel.TransparentPanel m_InfoPanel;
        private CommonControls.Button.SplitButton m_ZoomButton;
        private CommonControls.Button.SplitButton m_SortButton;
        private CommonControls.CheckBox.CustomCheckBox m_SelectAllCheckBox;
        private System.Windows.Forms.Panel m_FolderInfoPanel;
        private System.Windows.Forms.PictureBox m_FolderIconPictureBox;
        private CommonControls.Label.StringFormatLabel m_FoldernameLabel;
        private System.Windows.Forms.PictureBox m_VerticalBar;
        private CommonControls.Border.BorderPanel m_ThumbnailViewerBorderPanel;
        private CommonControls.ThumbnailViewer.ThumbnailView m_BrowseThumbnailViewer;
        private CommonControls.Label.StringFormatLabel m_NoPictureLabel;
        private CommonControls.Label.StringFormatLabel m_LoadingTextLabel;
        private System.Windows.Forms.ProgressBar m_LoadingProgressBar;
        private CommonControls.Label.StringFormatLabel m_PromptBrowseLabel;
        private BrowseTreeList m_BrowseTreeList;
        private CommonControls.Menu.CustomMenuStrip m_ThumbnailViewContextMenu;
        private CommonControls.Menu.CustomToolStripItem m_NameAZThumbnailMenuItem;
        private CommonControls.Menu.CustomToolStripItem m_NameZAThumbnailMenuItem;
        private CommonControls.Menu.CustomToolStripItem m_DateOldNewThumbnailMenuItem;
        private CommonControls.Menu.CustomToolStripItem m_DateNewOldThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_SelectAllThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectAllThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_SortThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_ZoomInThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_ZoomOutThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RefreshThumbnailMenuItem;
    }
}
