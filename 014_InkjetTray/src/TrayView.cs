/*
 * Shows a tray's media elements as a horizontally scrolled strip of thumbnails and keeps it in
 * step with a TrayViewPresentationModel in both directions. After SetModel and Initial, model
 * collection and property events rebuild the strip, mirror selection, and enable or show the
 * buttons, check box and context menu items. Viewer events for selection, reordering and
 * double-click are pushed back into the model's MediaElementTray. ThumbnailItems are cached per
 * element so rebuilds reuse them. The shared m_bSupress flag stops the view from reacting to
 * changes it makes itself or that arrive during a chain operation. Holding a scroll arrow runs a
 * BackgroundWorker that keeps scrolling, faster after a while, until release or the end of the
 * strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommonControls;
using CommonControls.Button;
using CommonControls.CheckBox;
using CommonControls.Forms;
using CommonControls.Menu;
using CommonControls.ThumbnailViewer;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.MediaPreview;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Tray.Properties;
using System.Collections.Specialized;
using ThumbnailViewContextMenuController = Inkjet.Browse.ThumbnailViewContextMenuController;
using Logging = Inkjet.Diagnostics.Logging;

namespace Inkjet.Tray
{
    public class TrayView : UserControl , ITrayView
    {
        #region Private Members
        /// <summary>
        /// The auto-scroll timing works in 25 ms sleep steps: after a 500 ms hold delay there is
        /// one scroll step every 250 ms, dropping to every 75 ms once 3000 ms have passed since the
        /// worker began.
        /// </summary>
        private const int AutoScrollDelay = 500; // Unit: millisecond
        private const int AutoScrollAccelerateDelay = 3000; // Unit: millisecond
        private const int AutoScrollNormalTimeUnit = 250; // Unit: millisecond
        private const int AutoScrollAcceleratedTimeUnit = 75; // Unit: millisecond
        private const int AutoScrollSleepTimeUnit = 25; // Unit: millisecond
        private const string m_SettingFormatString = "{0}#{1}#{2}";
        private System.ComponentModel.IContainer components;
        private CommonControls.Menu.CustomMenuStrip m_CustomMenuStrip;
        private System.Windows.Forms.Panel m_BottomPanel;
        private System.Windows.Forms.PictureBox m_SplitterShadow;
        private CommonControls.Button.BitmapButton m_ScrollPreviousButton;
        private CommonControls.Button.BitmapButton m_ScrollNextButton;
        private CommonControls.Button.SplitButton m_RemoveButton;
        private System.Windows.Forms.Label m_SelectedImageLabel;
        private CommonControls.Border.BorderPanel m_PictureTrayBorderPanel;
        private CommonControls.ThumbnailViewer.PictureBin m_PictureTrayThumbnailViewer;
        private System.Windows.Forms.ToolStripMenuItem m_SelectAllPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectAllPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RemoveSelectPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RemoveAllPictureBinMenuItem;
        private CommonControls.CheckBox.CustomCheckBox m_CheckBoxPictureTraySelectAll;
        /// <summary>
        /// Thumbnail under the cursor at the last mouse-up on the viewer, or null when that click
        /// hit no item; the Deselect menu item acts on it and a double-click uses it to find the
        /// start index of the preview.
        /// </summary>
        private ThumbnailItem m_PictureBinDeselectItem;
        internal TrayViewPresentationModel m_TrayViewPresentationModel;

        /// <summary>
        /// Two separate workers give next and previous auto-scrolling their own busy and
        /// cancellation state; both are wired once in InitializeScrollWorkers.
        /// </summary>
        private readonly BackgroundWorker m_ScrollNextWorker = new BackgroundWorker();
        private readonly BackgroundWorker m_ScrollPreviousWorker = new BackgroundWorker();
        private ThumbnailViewContextMenuController m_PictureBinContextMenuController;
        private CustomToolStripItem m_RemoveSelectedItem;
        private CustomToolStripItem m_RemoveAllItem;
        /// <summary>
        /// Set while the view changes the viewer or check box itself, and for the length of a model
        /// chain operation; while it is true the selection, collection and check box handlers
        /// return early so those changes are not echoed back into the model.
        /// </summary>
        private bool m_bSupress;
        /// <summary>
        /// Guards the one-time setup in Initial so a second call does not create the popup items,
        /// context menu controller or worker handlers again.
        /// </summary>
        private bool m_bInitialized;
        /// <summary>
        /// Entries are added by GeneralItem and dropped only when RemoveAllItems clears the whole
        /// cache.
        /// </summary>
        private Dictionary<IVisibleItem, ThumbnailItem> m_ThumbnailItemDictionary;//Thumbnail cache for optimize change thumbnail 
        #endregion
        #region Protected Methods

        /// <summary>
        /// Overrides the dispose.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any components being used.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Runs whether or not disposing is true; it does nothing if Initial never created the
            // context menu controller.
            UninitializeRightClickMenu();
            base.Dispose(disposing);
        }
        #endregion
        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayView));
            this.m_BottomPanel = new System.Windows.Forms.Panel();
            this.m_CheckBoxPictureTraySelectAll = new CommonControls.CheckBox.CustomCheckBox();
            this.m_SplitterShadow = new System.Windows.Forms.PictureBox();
            this.m_ScrollPreviousButton = new CommonControls.Button.BitmapButton();
            this.m_ScrollNextButton = new CommonControls.Button.BitmapButton();
            this.m_RemoveButton = new CommonControls.Button.SplitButton();
            this.m_SelectedImageLabel = new System.Windows.Forms.Label();
            this.m_PictureTrayBorderPanel = new CommonControls.Border.BorderPanel();
            this.m_PictureTrayThumbnailViewer = new CommonControls.ThumbnailViewer.PictureBin();
            this.m_CustomMenuStrip = new CommonControls.Menu.CustomMenuStrip(this.components);
            this.m_SelectAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RemoveSelectPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RemoveAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitterShadow)).BeginInit();
            this.m_PictureTrayBorderPanel.SuspendLayout();
            this.m_CustomMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_BottomPanel
            // 
            resources.ApplyResources(this.m_BottomPanel, "m_BottomPanel");
            this.m_BottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_BottomPanel.Controls.Add(this.m_CheckBoxPictureTraySelectAll);
            this.m_BottomPanel.Controls.Add(this.m_SplitterShadow);
            this.m_BottomPanel.Controls.Add(this.m_ScrollPreviousButton);
            this.m_BottomPanel.Controls.Add(this.m_ScrollNextButton);
            this.m_BottomPanel.Controls.Add(this.m_RemoveButton);
            this.m_BottomPanel.Controls.Add(this.m_SelectedImageLabel);
            this.m_BottomPanel.Controls.Add(this.m_PictureTrayBorderPanel);
            this.m_BottomPanel.Name = "m_BottomPanel";
            // 
            // m_CheckBoxPictureTraySelectAll
            // 
            resources.ApplyResources(this.m_CheckBoxPictureTraySelectAll, "m_CheckBoxPictureTraySelectAll");
            this.m_CheckBoxPictureTraySelectAll.BackColor = System.Drawing.Color.Transparent;
            this.m_CheckBoxPictureTraySelectAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CheckBoxPictureTraySelectAll.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_CheckBoxPictureTraySelectAll.Name = "m_CheckBoxPictureTraySelectAll";
            this.m_CheckBoxPictureTraySelectAll.UseVisualStyleBackColor = false;
            // 
            // m_SplitterShadow
            // 
            resources.ApplyResources(this.m_SplitterShadow, "m_SplitterShadow");
            this.m_SplitterShadow.Image = global::Inkjet.Tray.Properties.Resources.FooterLine;
            this.m_SplitterShadow.Name = "m_SplitterShadow";
            this.m_SplitterShadow.TabStop = false;
            // 
            // m_ScrollPreviousButton
            // 
            resources.ApplyResources(this.m_ScrollPreviousButton, "m_ScrollPreviousButton");
            this.m_ScrollPreviousButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_ScrollPreviousButton.DisabledBitmap = global::Inkjet.Tray.Properties.Resources.LeftArrowDisabled;
            this.m_ScrollPreviousButton.DownBitmap = null;
            this.m_ScrollPreviousButton.HighlightBitmap = global::Inkjet.Tray.Properties.Resources.LeftArrowHighlighted;
            this.m_ScrollPreviousButton.Name = "m_ScrollPreviousButton";
            this.m_ScrollPreviousButton.ShowTooltip = true;
            this.m_ScrollPreviousButton.TabStop = false;
            this.m_ScrollPreviousButton.UpBitmap = global::Inkjet.Tray.Properties.Resources.LeftArrowNormal;
            this.m_ScrollPreviousButton.UseVisualStyleBackColor = true;
            this.m_ScrollPreviousButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_ScrollPreviousButton_KeyUp);
            this.m_ScrollPreviousButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ScrollPreviousButton_MouseDown);
            this.m_ScrollPreviousButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ScrollPreviousButton_MouseUp);
            this.m_ScrollPreviousButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ScrollPreviousButton_KeyDown);
            // 
            // m_ScrollNextButton
            // 
            resources.ApplyResources(this.m_ScrollNextButton, "m_ScrollNextButton");
            this.m_ScrollNextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_ScrollNextButton.DisabledBitmap = global::Inkjet.Tray.Properties.Resources.RightArrowDisabled;
            this.m_ScrollNextButton.DownBitmap = null;
            this.m_ScrollNextButton.HighlightBitmap = global::Inkjet.Tray.Properties.Resources.RightArrowHighlighted;
            this.m_ScrollNextButton.Name = "m_ScrollNextButton";
            this.m_ScrollNextButton.ShowTooltip = true;
            this.m_ScrollNextButton.TabStop = false;
            this.m_ScrollNextButton.UpBitmap = global::Inkjet.Tray.Properties.Resources.RightArrowNormal;
            this.m_ScrollNextButton.UseVisualStyleBackColor = true;
            this.m_ScrollNextButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_ScrollNextButton_KeyUp);
            this.m_ScrollNextButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ScrollNextButton_MouseDown);
            this.m_ScrollNextButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ScrollNextButton_MouseUp);
            this.m_ScrollNextButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ScrollNextButton_KeyDown);
            // 
            // m_RemoveButton
            // 
            resources.ApplyResources(this.m_RemoveButton, "m_RemoveButton");
            this.m_RemoveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_RemoveButton.Name = "m_RemoveButton";
            this.m_RemoveButton.SelectedItem = null;
            this.m_RemoveButton.UseVisualStyleBackColor = true;
            // 
            // m_SelectedImageLabel
            // 
            resources.ApplyResources(this.m_SelectedImageLabel, "m_SelectedImageLabel");
            this.m_SelectedImageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_SelectedImageLabel.Name = "m_SelectedImageLabel";
            // 
            // m_PictureTrayBorderPanel
            // 
            resources.ApplyResources(this.m_PictureTrayBorderPanel, "m_PictureTrayBorderPanel");
            this.m_PictureTrayBorderPanel.BorderColor = System.Drawing.Color.Transparent;
            this.m_PictureTrayBorderPanel.BorderWidth = 2;
            this.m_PictureTrayBorderPanel.Controls.Add(this.m_PictureTrayThumbnailViewer);
            this.m_PictureTrayBorderPanel.Name = "m_PictureTrayBorderPanel";
            // 
            // m_PictureTrayThumbnailViewer
            // 
            this.m_PictureTrayThumbnailViewer.AllowDrop = true;
            resources.ApplyResources(this.m_PictureTrayThumbnailViewer, "m_PictureTrayThumbnailViewer");
            this.m_PictureTrayThumbnailViewer.AsyncThumbnailLoading = false;
            this.m_PictureTrayThumbnailViewer.AtLeastOneSelectedItem = true;
            this.m_PictureTrayThumbnailViewer.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureTrayThumbnailViewer.CanDoSelectAll = true;
            this.m_PictureTrayThumbnailViewer.CheckMarkImage = global::Inkjet.Tray.Properties.Resources.RedCheckMark;
            this.m_PictureTrayThumbnailViewer.CheckMarkSize = new System.Drawing.Size(16, 16);
            this.m_PictureTrayThumbnailViewer.EnableDeselection = false;
            this.m_PictureTrayThumbnailViewer.EnableReorderByDragging = true;
            this.m_PictureTrayThumbnailViewer.InnerDisplayMargin = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_PictureTrayThumbnailViewer.MaxSelectedNumber = 2147483647;
            this.m_PictureTrayThumbnailViewer.Name = "m_PictureTrayThumbnailViewer";
            this.m_PictureTrayThumbnailViewer.SelectionDuringRegionSelection = false;
            this.m_PictureTrayThumbnailViewer.ShowCheckMark = true;
            this.m_PictureTrayThumbnailViewer.ShowDisableMask = false;
            this.m_PictureTrayThumbnailViewer.ShowFocusedRectangle = false;
            this.m_PictureTrayThumbnailViewer.ShowHoverEffect = false;
            this.m_PictureTrayThumbnailViewer.ShowScrollBar = false;
            this.m_PictureTrayThumbnailViewer.TabStop = false;
            this.m_PictureTrayThumbnailViewer.ThumbnailItemDistance = new System.Drawing.Size(30, 10);
            this.m_PictureTrayThumbnailViewer.ItemSelectionChanging += new System.EventHandler<CommonControls.ThumbnailViewer.ItemSelectionChangingEventArgs>(this.m_PictureTrayThumbnailViewer_ItemSelectionChanging);
            this.m_PictureTrayThumbnailViewer.ItemDoubleClicked += new System.EventHandler<CommonControls.ThumbnailViewer.ItemDoubleClickedEventArgs>(this.m_PictureTrayThumbnailViewer_ItemDoubleClicked);
            this.m_PictureTrayThumbnailViewer.ItemListChanged += new System.EventHandler(this.m_PictureTrayThumbnailViewer_ItemListChanged);
            this.m_PictureTrayThumbnailViewer.ScrollPositionChanged += new System.EventHandler<CommonControls.ThumbnailViewer.ScrollPositionChangedEventArgs>(this.m_PictureTrayThumbnailViewer_ScrollPositionChanged);
            this.m_PictureTrayThumbnailViewer.ItemsMoved += new System.EventHandler<CommonControls.ThumbnailViewer.ItemsEventArgs>(this.m_PictureTrayThumbnailViewer_ItemsMoved);
            this.m_PictureTrayThumbnailViewer.ItemSelectionChanged += new System.EventHandler<CommonControls.ThumbnailViewer.ItemSelectionChangedEventArgs>(this.m_PictureTrayThumbnailViewer_ItemSelectionChanged);
            // 
            // m_CustomMenuStrip
            // 
            resources.ApplyResources(this.m_CustomMenuStrip, "m_CustomMenuStrip");
            this.m_CustomMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_SelectAllPictureBinMenuItem,
            this.m_DeselectPictureBinMenuItem,
            this.m_DeselectAllPictureBinMenuItem,
            this.m_RemoveSelectPictureBinMenuItem,
            this.m_RemoveAllPictureBinMenuItem});
            this.m_CustomMenuStrip.Name = "m_CustomMenuStrip";
            this.m_CustomMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_CustomMenuStrip.SelectedItem = null;
            this.m_CustomMenuStrip.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SelectAllPictureBinMenuItem
            // 
            resources.ApplyResources(this.m_SelectAllPictureBinMenuItem, "m_SelectAllPictureBinMenuItem");
            this.m_SelectAllPictureBinMenuItem.Name = "m_SelectAllPictureBinMenuItem";
            this.m_SelectAllPictureBinMenuItem.ShortcutKeyDisplayString = null;
            this.m_SelectAllPictureBinMenuItem.Click += new System.EventHandler(this.m_SelectAllPictureBinMenuItem_Click);
            // 
            // m_DeselectPictureBinMenuItem
            // 
            resources.ApplyResources(this.m_DeselectPictureBinMenuItem, "m_DeselectPictureBinMenuItem");
            this.m_DeselectPictureBinMenuItem.Name = "m_DeselectPictureBinMenuItem";
            this.m_DeselectPictureBinMenuItem.ShortcutKeyDisplayString = null;
            this.m_DeselectPictureBinMenuItem.Click += new System.EventHandler(this.m_DeselectPictureBinMenuItem_Click);
            // 
            // m_DeselectAllPictureBinMenuItem
            // 
            resources.ApplyResources(this.m_DeselectAllPictureBinMenuItem, "m_DeselectAllPictureBinMenuItem");
            this.m_DeselectAllPictureBinMenuItem.Name = "m_DeselectAllPictureBinMenuItem";
            this.m_DeselectAllPictureBinMenuItem.ShortcutKeyDisplayString = null;
            this.m_DeselectAllPictureBinMenuItem.Click += new System.EventHandler(this.m_DeselectAllPictureBinMenuItem_Click);
            // 
            // m_RemoveSelectPictureBinMenuItem
            // 
            resources.ApplyResources(this.m_RemoveSelectPictureBinMenuItem, "m_RemoveSelectPictureBinMenuItem");
            this.m_RemoveSelectPictureBinMenuItem.Name = "m_RemoveSelectPictureBinMenuItem";
            this.m_RemoveSelectPictureBinMenuItem.ShortcutKeyDisplayString = null;
            this.m_RemoveSelectPictureBinMenuItem.Click += new System.EventHandler(this.m_RemoveSelectPictureBinMenuItem_Click);
            // 
            // m_RemoveAllPictureBinMenuItem
            // 
            resources.ApplyResources(this.m_RemoveAllPictureBinMenuItem, "m_RemoveAllPictureBinMenuItem");
            this.m_RemoveAllPictureBinMenuItem.Name = "m_RemoveAllPictureBinMenuItem";
            this.m_RemoveAllPictureBinMenuItem.ShortcutKeyDisplayString = null;
            this.m_RemoveAllPictureBinMenuItem.Click += new System.EventHandler(this.m_RemoveAllPictureBinMenuItem_Click);
            // 
            // TrayView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_BottomPanel);
            this.Name = "TrayView";
            this.m_BottomPanel.ResumeLayout(false);
            this.m_BottomPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitterShadow)).EndInit();
            this.m_PictureTrayBorderPanel.ResumeLayout(false);
            this.m_CustomMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region ITrayView Members

        /// <summary>
        /// Builds the designer controls and an empty thumbnail cache; nothing is bound to a model
        /// until SetModel and Initial are called.
        /// </summary>
        public TrayView()
        {
            InitializeComponent();
            m_ThumbnailItemDictionary = new Dictionary<IVisibleItem, ThumbnailItem>();
        }

        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SetModel(TrayViewPresentationModel model)
        {
            // Must be called before Initial, which dereferences this model throughout.
            m_TrayViewPresentationModel = model;
        }

        /// <summary>
        /// Initials this instance.
        /// </summary>
        public void Initial()
        {
            Location = Point.Empty;
            Dock = DockStyle.Fill;
            Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            // The tray itself is switched to single selection, while the viewer takes its
            // multi-selection flag from the model and follows later MultiSelect changes through
            // the PropertyChanged handler.
            m_TrayViewPresentationModel.MediaElementTray.MultiSelect = false;

            m_PictureTrayThumbnailViewer.EnableMultiSelection = m_TrayViewPresentationModel.MultiSelect;
            m_PictureTrayThumbnailViewer.EnableSelectingUnavailableItems = false;

            // Model collection changes drive the view: selection changes are mirrored item by
            // item, element list changes rebuild the whole strip, and the presentation model's own
            // collection event attaches or detaches per-element Sent tracking.
            m_TrayViewPresentationModel.MediaElementTray.SelectedMediaElements.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
            m_TrayViewPresentationModel.MediaElementTray.MediaElements.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);

            m_TrayViewPresentationModel.CollectionChangedEvent +=
                new NotifyCollectionChangedEventHandler(m_TrayViewPresentationModel_CollectionChangedEvent);

            // Elements already in the tray get their PropertyChanged hooked here, since only later
            // additions arrive through CollectionChangedEvent.
            if (m_TrayViewPresentationModel.MediaElementTray.MediaElements != null && m_TrayViewPresentationModel.MediaElementTray.MediaElements.Count > 0)
            {
                SetAllThumbnailItemProperty();
            }
            // Chain operations set m_bSupress so bulk changes skip per-change rebuilds; the strip
            // is rebuilt once when the chain ends.
            m_TrayViewPresentationModel.MediaElementTray.ChainOperationChanged +=
                new EventHandler(MediaElementTray_ChainOperationChanged);
            m_TrayViewPresentationModel.PropertyChanged += new PropertyChangedEventHandler(m_TrayViewPresentationModel_PropertyChanged);
            // This block must run before the enable flags below are applied, because
            // m_RemoveAllItem and m_RemoveSelectedItem are only created by InitializePopupMenus.
            // Deselection is enabled and the at-least-one rule cleared only after setup, and then
            // the strip is built from the current elements.
            if (!m_bInitialized)
            {
                InitializeScrollWorkers();
                InitializePopupMenus();
                InitializeRightClickMenu();
                m_bInitialized = true;
                m_PictureTrayThumbnailViewer.EnableDeselection = true;
                m_PictureTrayThumbnailViewer.AtLeastOneSelectedItem = false;
                UpdatePictureTrayViewerItems();
            }
            InitialSelectAllCheckBox();

            // Initial enabled states are copied from the model here; later changes arrive through
            // m_TrayViewPresentationModel_PropertyChanged.
            m_RemoveButton.Enabled = m_TrayViewPresentationModel.RemoveMenuEnable;
            m_RemoveAllItem.Enabled = m_TrayViewPresentationModel.RemoveAllEnable;
            m_RemoveAllPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.RemoveAllEnable;
            if (m_TrayViewPresentationModel != null)
            {
                m_RemoveSelectedItem.Enabled = m_TrayViewPresentationModel.RemoveSelectedEnable;
                m_RemoveSelectPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.RemoveSelectedEnable;
            }
        }

        /// <summary>
        /// Attaches or detaches the Sent-tracking handler for the elements listed in a collection
        /// change; a null list is ignored.
        /// </summary>
        private void SetThumbnailItemProperty(System.Collections.IList items, bool isAdd)
        {
            if (items == null)
            {
                return;
            }
            // On remove, the handler is detached from each listed element only.
            if (!isAdd)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    MediaElement removed = items[i] as MediaElement;
                    if (removed == null)
                    {
                        continue;
                    }
                    try
                    {
                        removed.PropertyChanged -= ThumbnailItem_PropertyChanged;
                    }
                    catch (Exception ex)
                    {
                        Logging.LoggerManager.Write(ex, Logging.Category.Information, this);
                    }
                }
                return;
            }
            // On add, only listed items that are also found in the tray's MediaElements are
            // hooked.
            foreach (MediaElement element in m_TrayViewPresentationModel.MediaElementTray.MediaElements)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (element == items[i] as MediaElement)
                    {
                        if (isAdd)
                        {
                            element.PropertyChanged += new PropertyChangedEventHandler(ThumbnailItem_PropertyChanged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hooks every element currently in the tray; Initial calls it for elements that were
        /// present before the CollectionChangedEvent subscription.
        /// </summary>
        private void SetAllThumbnailItemProperty()
        {
            foreach (MediaElement element in m_TrayViewPresentationModel.MediaElementTray.MediaElements)
            {
                element.PropertyChanged += new PropertyChangedEventHandler(ThumbnailItem_PropertyChanged);
            }
        }

        /// <summary>
        /// Mirrors an image's Sent flag onto the check mark of its cached ThumbnailItem. Senders
        /// that are not Core.Media.Image, and other property names, are ignored. The lookup expects
        /// GeneralItem to have cached the image already.
        /// </summary>
        private void ThumbnailItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Core.Media.Image image = sender as Core.Media.Image;
            if (image != null)
            {
                switch (e.PropertyName)
                {
                    case "Sent":
                        m_ThumbnailItemDictionary[image].Checked = image.Sent;
                        break;
                }
            }
        }



        /// <summary>
        /// Adds the five context menu items to m_CustomMenuStrip, all disabled until model property
        /// changes enable them, and attaches a ThumbnailViewContextMenuController linking the strip
        /// to the viewer. The MouseUp handler records the clicked item for the Deselect entry.
        /// </summary>
        private void InitializeRightClickMenu()
        {
            m_PictureTrayThumbnailViewer.MouseDown +=
                new MouseEventHandler(m_PictureBin_MouseDown);
            m_PictureTrayThumbnailViewer.MouseUp +=
                new MouseEventHandler(m_PictureTrayThumbnailViewer_MouseUp);
            m_CustomMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_SelectAllPictureBinMenuItem,
            this.m_DeselectPictureBinMenuItem,
            this.m_DeselectAllPictureBinMenuItem,
            this.m_RemoveSelectPictureBinMenuItem,
            this.m_RemoveAllPictureBinMenuItem});
            m_SelectAllPictureBinMenuItem.Enabled = false;
            m_DeselectPictureBinMenuItem.Enabled = false;
            m_DeselectAllPictureBinMenuItem.Enabled = false;
            m_RemoveSelectPictureBinMenuItem.Enabled = false;
            m_RemoveAllPictureBinMenuItem.Enabled = false;
            m_PictureBinContextMenuController = new ThumbnailViewContextMenuController(
                m_PictureTrayThumbnailViewer,
                m_CustomMenuStrip);
            m_PictureBinContextMenuController.Attach();
            m_CustomMenuStrip.AutoSize = true;

        }

        /// <summary>
        /// Builds the two entries of the Remove split button; both start disabled and are enabled
        /// from Initial and from the RemoveAllEnable and RemoveSelectedEnable property changes.
        /// </summary>
        private void InitializePopupMenus()
        {
            m_RemoveAllItem = new CustomToolStripItem(
                Properties.Resources.RemoveAllText);
            m_RemoveAllItem.Enabled = false;
            m_RemoveAllItem.Click += new EventHandler(m_RemoveAllItem_Click);
            m_RemoveButton.Items.Add(m_RemoveAllItem);

            m_RemoveSelectedItem = new CustomToolStripItem(
                Properties.Resources.RemoveSelectedText);
            m_RemoveSelectedItem.Enabled = false;
            m_RemoveSelectedItem.Click += new EventHandler(m_RemoveSelectedItem_Click);
            m_RemoveButton.Items.Add(m_RemoveSelectedItem);
        }

        /// <summary>
        /// Cancellation support is required because StopScrollNextWorker and
        /// StopScrollPreviousWorker end the scroll loops with CancelAsync.
        /// </summary>
        private void InitializeScrollWorkers()
        {
            this.m_ScrollNextWorker.DoWork += new DoWorkEventHandler(m_ScrollNextWorker_DoWork);
            this.m_ScrollNextWorker.WorkerSupportsCancellation = true;
            this.m_ScrollPreviousWorker.DoWork += new DoWorkEventHandler(m_ScrollPreviousWorker_DoWork);
            this.m_ScrollPreviousWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Detaches only when Initial created the controller, so disposing a view that was never
        /// initialized does nothing here.
        /// </summary>
        private void UninitializeRightClickMenu()
        {
            if (m_PictureBinContextMenuController != null)
            {
                m_PictureBinContextMenuController.Detach();
            }
        }

        /// <summary>
        /// The Click handler turns the check box state into SelectAll or DeselectAll on the tray.
        /// </summary>
        private void InitialSelectAllCheckBox()
        {
            m_CheckBoxPictureTraySelectAll.Click += new EventHandler(m_CheckBoxPictureTraySelectAll_Click);
        }

        /// <summary>
        /// Asks for confirmation only when some tray element is dirty; with none, dialogResult
        /// stays Yes and removal goes ahead. The thumbnail cache is cleared together with the
        /// removal.
        /// </summary>
        private void RemoveAllItems()
        {
            DialogResult dialogResult = DialogResult.Yes;
            if (m_TrayViewPresentationModel.MediaElementTray.DirtyMediaElements.Count > 0)
            {
                dialogResult = MessageForm.Show(this, Properties.Resources.RemoveEditedPictureConfirm, "<<ProductName>>", MessageBoxButtons.YesNo);
            }

            if (dialogResult == DialogResult.Yes)
            {
                m_TrayViewPresentationModel.RemoveAllCommand.Execute(null);
                m_ThumbnailItemDictionary.Clear();
            }
        }

        /// <summary>
        /// Same confirmation flow as RemoveAllItems, but limited to the selected elements, and it
        /// leaves the thumbnail cache untouched.
        /// </summary>
        private void RemoveSelectedItems()
        {
            DialogResult dialogResult = DialogResult.Yes;
            // Every selected element is checked for edits; one edited picture is enough to ask.
            bool hasDirty = false;
            foreach (MediaElement element in m_TrayViewPresentationModel.MediaElementTray.SelectedMediaElements)
            {
                if (m_TrayViewPresentationModel.MediaElementTray.DirtyMediaElements.Contains(element))
                {
                    hasDirty = true;
                    break;
                }
            }
            if (hasDirty)
            {
                dialogResult = MessageForm.Show(this, Properties.Resources.RemoveEditedPictureConfirm, "<<ProductName>>", MessageBoxButtons.YesNo);
            }

            if (dialogResult == DialogResult.Yes)
            {
                m_TrayViewPresentationModel.RemoveSelectedCommand.Execute(null);
            }
        }
        #endregion

        #region Private Methods/Functions

        /// <summary>
        /// The split button entries and the context menu entries share RemoveAllItems and
        /// RemoveSelectedItems, so both paths confirm edited pictures the same way.
        /// </summary>
        private void m_RemoveAllItem_Click(object sender, EventArgs e)
        {
            RemoveAllItems();
        }

        private void m_RemoveSelectedItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }
        private void m_RemoveAllPictureBinMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAllItems();
        }

        private void m_RemoveSelectPictureBinMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        private void m_DeselectAllPictureBinMenuItem_Click(object sender, EventArgs e)
        {
            m_TrayViewPresentationModel.MediaElementTray.DeselectAll();
        }

        /// <summary>
        /// Acts on the item recorded at the last mouse-up; with no item recorded it does nothing.
        /// </summary>
        private void m_DeselectPictureBinMenuItem_Click(object sender, EventArgs e)
        {
            if (m_PictureBinDeselectItem == null)
            {
                return;
            }
            m_TrayViewPresentationModel.MediaElementTray.Deselect(m_PictureBinDeselectItem.Item as MediaElement);
        }

        /// <summary>
        /// Select all goes through the model's command, while the check box and Deselect All call
        /// the tray directly.
        /// </summary>
        private void m_SelectAllPictureBinMenuItem_Click(object sender, EventArgs e)
        {
            m_TrayViewPresentationModel.SelectAllCommand.Execute(null);
        }

        /// <summary>
        /// While ChainOperation is true m_bSupress stays set, so collection and selection events
        /// are skipped; when it turns false the strip and label are rebuilt once from the final
        /// state.
        /// </summary>
        private void MediaElementTray_ChainOperationChanged(object sender, EventArgs e)
        {
            m_bSupress = m_TrayViewPresentationModel.MediaElementTray.ChainOperation;
            if (!m_bSupress)
            {
                UpdatePictureTrayViewerItems();
                UpdateSelectedImageLabelText();
            }
        }

        private void m_PictureBin_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Add attaches and Remove detaches the Sent handler; other actions such as Reset or
        /// Replace change nothing here.
        /// </summary>
        private void m_TrayViewPresentationModel_CollectionChangedEvent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                SetThumbnailItemProperty(e.NewItems, true);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                SetThumbnailItemProperty(e.OldItems, false);
            }
        }

        /// <summary>
        /// Any change to the element list rebuilds the whole strip unless suppressed, for example
        /// during a chain operation.
        /// </summary>
        private void MediaElements_CollectionChanged(object sender,
                                                    NotifyCollectionChangedEventArgs e)
        {
            if (m_bSupress)
            {
                return;
            }
            UpdatePictureTrayViewerItems();
        }

        /// <summary>
        /// Mirrors tray selection changes onto the cached thumbnails. Calls from another thread are
        /// re-run on the UI thread with Invoke, which blocks the caller until done; exceptions
        /// there are logged rather than thrown back to the caller.
        /// </summary>
        private void SelectedMediaElements_CollectionChanged(object sender,
                                                    NotifyCollectionChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker invokDelegate = delegate
                {
                    try
                    {
                        this.SelectedMediaElements_CollectionChanged(sender, e);
                    }
                    catch (System.Exception exception)
                    {
                        Logging.LoggerManager.Write(exception.ToString(), Logging.Category.Error, Logging.LogCategory.Exception, this);
                    }
                };
                this.Invoke(invokDelegate);
                return;
            }
            if (m_bSupress) return;

            // Suppression while setting Selected makes
            // m_PictureTrayThumbnailViewer_ItemSelectionChanged return early if the viewer raises
            // it, so the change is not sent back to the tray.
            m_bSupress = true;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (IVisibleItem item in e.NewItems)
                {
                    // GeneralItem returns the cached thumbnail, creating one if the element has
                    // none yet.
                    GeneralItem(item).Selected = true;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (IVisibleItem item in e.OldItems)
                {
                    GeneralItem(item).Selected = false;
                }
            }

            m_bSupress = false;

            UpdateSelectedImageLabelText();
            // Repaints at once so the new check marks show.
            Refresh();
        }

        /// <summary>
        /// Turns a user click into SelectAll or DeselectAll by the new Checked state; it returns
        /// early while the model's CheckBoxSelectAll value is being copied onto the box.
        /// </summary>
        private void m_CheckBoxPictureTraySelectAll_Click(object sender, EventArgs e)
        {
            if (m_bSupress)
            {
                return;
            }

            if (m_CheckBoxPictureTraySelectAll.Checked)
            {
                m_TrayViewPresentationModel.MediaElementTray.SelectAll();
            }
            else
            {
                m_TrayViewPresentationModel.MediaElementTray.DeselectAll();
            }
        }

        /// <summary>
        /// Only selects; unchecking does nothing here, and the IsAllSelected test avoids a
        /// SelectAll when everything is already selected.
        /// </summary>
        private void m_CheckBoxPictureTraySelectAll_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CheckBoxPictureTraySelectAll.Checked && !m_TrayViewPresentationModel.IsAllSelected)
            {
                m_TrayViewPresentationModel.MediaElementTray.SelectAll();
            }
        }

        /// <summary>
        /// Applies model property changes to controls on the UI thread. A property name not listed
        /// is ignored, and any exception while applying is logged at Information level.
        /// </summary>
        private void m_TrayViewPresentationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker invokDelegate = delegate
                {
                    m_TrayViewPresentationModel_PropertyChanged(sender, e);
                };
                this.Invoke(invokDelegate);
                return;
            }
            try
            {
                switch (e.PropertyName)
                {
                    case "IsAllSelected":
                        {
                            // Resets to false and sets true only when IsAllSelected holds, so the
                            // box ends up equal to the model value.
                            m_CheckBoxPictureTraySelectAll.Checked = false;
                            if (m_TrayViewPresentationModel.IsAllSelected)
                            {
                                m_CheckBoxPictureTraySelectAll.Checked = true;
                            }
                            break;
                        }
                    case "RemoveSelectedEnable":
                        {
                            m_RemoveSelectedItem.Enabled = m_TrayViewPresentationModel.RemoveSelectedEnable;
                            m_RemoveSelectPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.RemoveSelectedEnable;
                            break;
                        }
                    case "RemoveAllEnable":
                        {
                            m_RemoveAllItem.Enabled = m_TrayViewPresentationModel.RemoveAllEnable;
                            m_RemoveAllPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.RemoveAllEnable;
                            break;
                        }

                    case "SelectAllEnable":
                        {
                            m_SelectAllPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.SelectAllEnable;
                            break;
                        }
                    case "RemoveMenuEnable":
                        {
                            m_RemoveButton.Enabled = m_TrayViewPresentationModel.RemoveMenuEnable;
                            break;
                        }
                    case "Text":
                        {
                            m_SelectedImageLabel.Text = m_TrayViewPresentationModel.Text;
                            break;
                        }
                    case "CheckBoxSelectAll":
                        {
                            // Suppressed so m_CheckBoxPictureTraySelectAll_Click does not turn
                            // this model-driven state into a SelectAll or DeselectAll.
                            m_bSupress = true;
                            m_CheckBoxPictureTraySelectAll.Checked = m_TrayViewPresentationModel.CheckBoxSelectAll;
                            m_bSupress = false;
                            break;
                        }
                    case "CheckBoxSelectAllVisible":
                        {
                            m_CheckBoxPictureTraySelectAll.Visible =
                                m_TrayViewPresentationModel.CheckBoxSelectAllVisible;
                            break;
                        }
                    case "RemoveMenuVisible":
                        m_RemoveButton.Visible = m_TrayViewPresentationModel.RemoveMenuVisible;
                        break;
                    // Showing a workflow page makes the Remove button visible regardless of
                    // RemoveMenuVisible.
                    case "WorkflowPage":
                        m_RemoveButton.Visible = true;
                        break;
                    case "DeselectEnable":
                        {
                            m_DeselectPictureBinMenuItem.Enabled = m_TrayViewPresentationModel.DeselectEnable;
                            break;
                        }
                    case "DeselectAllEnable":
                        {
                            m_DeselectAllPictureBinMenuItem.Enabled =
                                m_TrayViewPresentationModel.DeselectAllEnable;
                            break;
                        }
                    case "MultiSelect":
                        {
                            m_PictureTrayThumbnailViewer.EnableMultiSelection = m_TrayViewPresentationModel.MultiSelect;
                            break;
                        }
                    case "AtLeastOneSelection":
                        {
                            // Any selection events raised while the viewer takes the new rule
                            // return early instead of being pushed back to the tray.
                            m_bSupress = true;
                            m_PictureTrayThumbnailViewer.AtLeastOneSelectedItem = m_TrayViewPresentationModel.MediaElementTray.AtLeastOneSelection;
                            m_bSupress = false;
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                Logging.LoggerManager.Write(exception, Logging.Category.Information, this);
            }
        }
        /// <summary>
        /// Copies the model's Text into the label, re-running itself on the UI thread when called
        /// from another one; failures are written to the console.
        /// </summary>
        private void UpdateSelectedImageLabelText()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateSelectedImageLabelText));
                return;
            }

            try
            {
                m_SelectedImageLabel.Text = m_TrayViewPresentationModel.Text;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the strip from scratch: clears the viewer, maps each tray element to its cached
        /// or new thumbnail in tray order, marks it selected exactly when it is in
        /// SelectedMediaElements, and adds them all in one AddRange. Clear and AddRange run with
        /// m_bSupress set so their selection events are not echoed to the tray. Because the list
        /// follows MediaElements order, a viewer index equals a tray index, which the double-click
        /// preview relies on.
        /// </summary>
        private void UpdatePictureTrayViewerItems()
        {
            ThumbnailItemList itemList = new ThumbnailItemList();

            m_bSupress = true;
            m_PictureTrayThumbnailViewer.Items.Clear();
            m_bSupress = false;

            foreach (MediaElement dp in m_TrayViewPresentationModel.MediaElementTray.MediaElements)
            {
                ThumbnailItem m = GeneralItem(dp);

                if (m_TrayViewPresentationModel.MediaElementTray.SelectedMediaElements.Contains(dp))
                {
                    m.Selected = true;
                }
                else
                {
                    m.Selected = false;
                }

                itemList.Add(m);
            }

            m_bSupress = true;
            m_PictureTrayThumbnailViewer.Items.AddRange(itemList);
            m_bSupress = false;
        }

        /// <summary>
        /// Returns the one ThumbnailItem kept for an element, reusing the cached one after
        /// re-pointing its Item, or else creating a VideoThumbnailItem when the tray type is
        /// VideoSource and a GeneralThumbnailItem otherwise. New items are marked ThumbnailLoaded
        /// when the element already has a thumbnail and are stored in the cache before returning.
        /// </summary>
        private ThumbnailItem GeneralItem(IVisibleItem visibleItem)
        {
            ThumbnailItem thumbnailItem = null;

            //check whether the cache dictionary contains the IVisibleItem,
            //if cache is Containsed, Update the ThumbnailItem's property and use it directly
            if (m_ThumbnailItemDictionary.ContainsKey(visibleItem))
            {
                m_ThumbnailItemDictionary[visibleItem].Item = visibleItem;
                thumbnailItem = m_ThumbnailItemDictionary[visibleItem];
            }

            //(thumbnailItem == null) indicate that the cache dictionary Contains not this visibleItem, need to create
            if (thumbnailItem == null)
            {
                MediaCenter mediaCenter = ServiceLocator.Current.GetService<MediaCenter>();
                SourceMediaType type = m_TrayViewPresentationModel.TrayMediaType;
                if (type == SourceMediaType.VideoSource)
                {
                    thumbnailItem = new VideoThumbnailItem(visibleItem);
                }
                else
                {
                    thumbnailItem = new GeneralThumbnailItem(visibleItem);
                }
                if (visibleItem.Thumbnail != null)
                {
                    thumbnailItem.ThumbnailLoaded = true;
                }
                m_ThumbnailItemDictionary[visibleItem] = thumbnailItem;
            }

            return thumbnailItem;
        }

        /// <summary>
        /// Hit-tests the current cursor position in viewer client coordinates. Deselect is offered
        /// only for a selected item when the tray does not demand at least one selection. For
        /// example, clicking a selected item with AtLeastOneSelection false enables Deselect, and
        /// clicking empty space stores null and disables it.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_MouseUp(object sender, MouseEventArgs e)
        {
            Point pt = m_PictureTrayThumbnailViewer.PointToClient(Cursor.Position);
            ThumbnailItem item = m_PictureTrayThumbnailViewer.ThumbnailItemHitTest(pt);
            m_DeselectPictureBinMenuItem.Enabled = item != null && item.Selected
                                                   &&
                                                   !m_TrayViewPresentationModel.MediaElementTray
                                                            .AtLeastOneSelection;
            m_PictureBinDeselectItem = item;
        }

        /// <summary>
        /// Opens a full-screen preview of all tray elements for image trays; video trays return at
        /// once.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_ItemDoubleClicked(object sender, ItemDoubleClickedEventArgs e)
        {
            if (m_TrayViewPresentationModel.TrayMediaType == SourceMediaType.VideoSource)
            {
                return;
            }

            IMediaPreviewService fullScreenService = ServiceLocator.Current.GetService<IMediaPreviewService>();

            MediaCenter mediaCenter = ServiceLocator.Current.GetService<MediaCenter>();
            SourceMediaType type = m_TrayViewPresentationModel.TrayMediaType;
            switch (type)
            {
                case SourceMediaType.ImageSource:
                    {
                        // Counts through the viewer up to the item recorded at mouse-up. For
                        // example, items A, B, C with B recorded give index 1. If the recorded
                        // item is not found the loop ends on the last index, and an empty viewer
                        // leaves -1.
                        int selectedItemIndex = -1;
                        foreach (ThumbnailItem thumbnailItem in m_PictureTrayThumbnailViewer.Items)
                        {
                            selectedItemIndex++;
                            if (thumbnailItem == m_PictureBinDeselectItem)
                            {
                                break;
                            }
                        }

                        // A copy of the element list is taken now, so the deferred preview sees
                        // the tray as it was at the double-click.
                        List<MediaElement> m_Elements = new List<MediaElement>();
                        m_Elements.AddRange(m_TrayViewPresentationModel.MediaElementTray.MediaElements);

                        MethodInvoker invokDelegate = delegate
                        {
                            fullScreenService.Preview(m_Elements, selectedItemIndex, !m_TrayViewPresentationModel.CheckBoxSelectAllVisible);
                            Logging.LoggerManager.Write("After fullScreenService.Preview()", Logging.Category.Information, Logging.LogCategory.Diagnostics, this);
                        };
                        // BeginInvoke defers the preview until this event handler has returned
                        // instead of running it inside the viewer's event.
                        this.BeginInvoke(invokDelegate);
                    }
                    break;
                case SourceMediaType.VideoSource:

                    break;
            }
        }

        /// <summary>
        /// Pushes user selection changes from the viewer into the tray, one item at a time. It
        /// returns early while m_bSupress is set, which is the case whenever the view itself
        /// changes Selected.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (m_bSupress || m_PictureTrayThumbnailViewer == null)
            {
                return;
            }
            UpdateSelectedImageLabelText();
            foreach (ThumbnailItem item in e.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        m_TrayViewPresentationModel.MediaElementTray.Select(item.Item as MediaElement);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    m_TrayViewPresentationModel.MediaElementTray.Deselect(item.Item as MediaElement);
                }
            }
        }

        /// <summary>
        /// Adding or removing items can change the scroll range, so the arrow states and the label
        /// are refreshed.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_ItemListChanged(object sender, EventArgs e)
        {
            UpdateScrollButtonState();
            UpdateSelectedImageLabelText();
        }

        private void m_PictureTrayThumbnailViewer_ItemSelectionChanging(object sender, ItemSelectionChangingEventArgs e)
        {
        }

        /// <summary>
        /// A null argument is ignored; otherwise the event's own position and bounds decide the
        /// arrow states.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_ScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            UpdateScrollButtonState(e.ScrollPosition, e.MinScrollPosition, e.MaxScrollPosition);
        }

        #region Move Items

        /// <summary>
        /// Translates a drag reorder into a tray move. The destination is where the first moved
        /// item now sits in the viewer; for example, if two items are dragged and the first lands
        /// at position 3, both elements move to index 3 in the tray. A null item list is ignored.
        /// </summary>
        private void m_PictureTrayThumbnailViewer_ItemsMoved(object sender, ItemsEventArgs e)
        {
            if (e.Items != null)
            {
                int destinationIndex = m_PictureTrayThumbnailViewer.Items.IndexOf(e.Items[0]);
                IList<MediaElement> movedElementList = new List<MediaElement>(e.Items.Count);
                for (int i = 0; i < e.Items.Count; i++)
                {
                    movedElementList.Add(e.Items[i].Item as MediaElement);
                }
                m_TrayViewPresentationModel.MediaElementTray.Move(movedElementList, destinationIndex);
            }
        }

        #endregion

        #region Button Operation Area

        #region ScrollNextButton Mouse Event Area

        /// <summary>
        /// A left press scrolls one step at once and then starts the worker that repeats scrolling
        /// while the button stays down; other mouse buttons are ignored.
        /// </summary>
        private void m_ScrollNextButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            m_PictureTrayThumbnailViewer.ScrollToNext();
            RunScrollNextWorker();
        }

        /// <summary>
        /// Release asks the worker to stop; it checks the request every 25 ms, so scrolling ends
        /// within one sleep step.
        /// </summary>
        private void m_ScrollNextButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            StopScrollNextWorker();
        }

        /// <summary>
        /// Space behaves like a left press. Key repeat raises KeyDown again, which scrolls one more
        /// step each time, but RunScrollNextWorker does not start a second worker while one is
        /// busy.
        /// </summary>
        private void m_ScrollNextButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
            {
                return;
            }
            m_PictureTrayThumbnailViewer.ScrollToNext();
            RunScrollNextWorker();
        }

        private void m_ScrollNextButton_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
            {
                return;
            }
            StopScrollNextWorker();
        }

        #endregion
        #region ScrollPreviousButton Mouse Event

        /// <summary>
        /// Mirror of the next-button handlers: the same press, release and Space behaviour,
        /// scrolling towards the start with m_ScrollPreviousWorker.
        /// </summary>
        private void m_ScrollPreviousButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            m_PictureTrayThumbnailViewer.ScrollToPrevious();
            RunScrollPreviousWorker();
        }

        private void m_ScrollPreviousButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            StopScrollPreviousWorker();
        }

        private void m_ScrollPreviousButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
            {
                return;
            }
            m_PictureTrayThumbnailViewer.ScrollToPrevious();
            RunScrollPreviousWorker();
        }

        private void m_ScrollPreviousButton_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
            {
                return;
            }
            StopScrollPreviousWorker();
        }

        #endregion

        #endregion

        #region Update ScrollButtonState
        /// <summary>
        /// Reads the current horizontal position and bounds from the viewer; used after the item
        /// list changes.
        /// </summary>
        private void UpdateScrollButtonState()
        {
            UpdateScrollButtonState(m_PictureTrayThumbnailViewer.ScrollPosition.X,
                m_PictureTrayThumbnailViewer.MinScrollPosition, m_PictureTrayThumbnailViewer.MaxScrollPosition);
        }

        /// <summary>
        /// Each arrow is enabled only when there is room to move that way. For example, position 0
        /// with bounds 0 and 400 disables Previous and enables Next, and position 400 does the
        /// reverse. Both arrows are hidden when the viewer reports no need to scroll.
        /// </summary>
        private void UpdateScrollButtonState(int scrollPosition, int minScrollPosition, int maxScrollPosition)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker invokDelegate = delegate
                {
                    UpdateScrollButtonState(scrollPosition, minScrollPosition, maxScrollPosition);
                };
                Invoke(invokDelegate);
                return;
            }
            m_ScrollPreviousButton.Enabled = scrollPosition > minScrollPosition;
            m_ScrollNextButton.Enabled = scrollPosition < maxScrollPosition;

            bool needScroll = m_PictureTrayThumbnailViewer.NeedScroll;
            m_ScrollPreviousButton.Visible = needScroll;
            m_ScrollNextButton.Visible = needScroll;
        }
        #endregion


        /// <summary>
        /// Runs on a worker thread while the next button is held. It waits 500 ms in 25 ms steps
        /// (20 sleeps), then scrolls one step on the UI thread and waits 250 ms (10 sleeps) between
        /// steps. Once more than 3000 ms have passed since start, the wait drops to 75 ms (3
        /// sleeps). It ends on cancellation or when a step reaches MaxScrollPosition.
        /// </summary>
        private void m_ScrollNextWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int beginTime = Environment.TickCount;
            bool isAccelerated = false;

            if (m_ScrollNextWorker.CancellationPending)
            {
                return;
            }

            for (int i = 0; i < AutoScrollDelay; i += AutoScrollSleepTimeUnit)
            {
                if (m_ScrollNextWorker.CancellationPending)
                {
                    return;
                }
                System.Threading.Thread.Sleep(AutoScrollSleepTimeUnit);
            }

            int timeUnit = AutoScrollNormalTimeUnit;
            while (!m_ScrollNextWorker.CancellationPending)
            {
                bool atEnd = false;
                // Invoke runs the scroll on the UI thread and blocks until it is done, so atEnd is
                // set before it is read.
                this.Invoke(new MethodInvoker(delegate
                {
                    m_PictureTrayThumbnailViewer.ScrollToNext();
                    atEnd = m_PictureTrayThumbnailViewer.ScrollPosition.X == m_PictureTrayThumbnailViewer.MaxScrollPosition;
                }));
                if (atEnd)
                {
                    break;
                }
                for (int i = 0; i < timeUnit; i += AutoScrollSleepTimeUnit)
                {
                    if (m_ScrollNextWorker.CancellationPending)
                    {
                        return;
                    }
                    // Changing timeUnit inside this loop takes effect at once because the loop
                    // bound is re-read: if acceleration starts when i is 100, one more 25 ms sleep
                    // runs and then the loop exits because 125 is not below 75.
                    if (!isAccelerated && Environment.TickCount - beginTime > AutoScrollAccelerateDelay)
                    {
                        isAccelerated = true;
                        timeUnit = AutoScrollAcceleratedTimeUnit;
                    }
                    System.Threading.Thread.Sleep(AutoScrollSleepTimeUnit);
                }
            }
        }

        /// <summary>
        /// Same timing as m_ScrollNextWorker_DoWork, scrolling backwards and stopping when a step
        /// reaches MinScrollPosition.
        /// </summary>
        private void m_ScrollPreviousWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int beginTime = Environment.TickCount;
            bool isAccelerated = false;

            if (m_ScrollPreviousWorker.CancellationPending)
            {
                return;
            }

            for (int i = 0; i < AutoScrollDelay; i += AutoScrollSleepTimeUnit)
            {
                if (m_ScrollPreviousWorker.CancellationPending)
                {
                    return;
                }
                System.Threading.Thread.Sleep(AutoScrollSleepTimeUnit);
            }

            int timeUnit = AutoScrollNormalTimeUnit;
            while (!m_ScrollPreviousWorker.CancellationPending)
            {
                bool atStart = false;
                this.Invoke(new MethodInvoker(delegate
                {
                    m_PictureTrayThumbnailViewer.ScrollToPrevious();
                    atStart = m_PictureTrayThumbnailViewer.ScrollPosition.X == m_PictureTrayThumbnailViewer.MinScrollPosition;
                }));
                if (atStart)
                {
                    break;
                }
                for (int i = 0; i < timeUnit; i += AutoScrollSleepTimeUnit)
                {
                    if (m_ScrollPreviousWorker.CancellationPending)
                    {
                        return;
                    }
                    if (!isAccelerated && Environment.TickCount - beginTime > AutoScrollAccelerateDelay)
                    {
                        isAccelerated = true;
                        timeUnit = AutoScrollAcceleratedTimeUnit;
                    }
                    System.Threading.Thread.Sleep(AutoScrollSleepTimeUnit);
                }
            }
        }

        /// <summary>
        /// Starting only when idle means a held key or a second press reuses the running worker
        /// instead of throwing from RunWorkerAsync.
        /// </summary>
        private void RunScrollNextWorker()
        {
            if (!m_ScrollNextWorker.IsBusy)
            {
                m_ScrollNextWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending; the worker notices it at its next check and
        /// returns.
        /// </summary>
        private void StopScrollNextWorker()
        {
            if (m_ScrollNextWorker.IsBusy)
            {
                m_ScrollNextWorker.CancelAsync();
            }
        }

        private void RunScrollPreviousWorker()
        {
            if (!m_ScrollPreviousWorker.IsBusy)
            {
                m_ScrollPreviousWorker.RunWorkerAsync();
            }
        }

        private void StopScrollPreviousWorker()
        {
            if (m_ScrollPreviousWorker.IsBusy)
            {
                m_ScrollPreviousWorker.CancelAsync();
            }
        }
        #endregion
    }
}
