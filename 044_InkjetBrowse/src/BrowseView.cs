/*
 * Shows a folder tree beside a thumbnail grid of media files and keeps both in step with a
 * BrowsePresentationModel. Callers pass the model with SetModel, and optionally the tray with
 * SetMediaElementTray, before Initial, because Initial and most handlers use the model without a
 * null check. Model events may arrive off the UI thread, so most handlers wrap their work in a
 * MethodInvoker and Invoke it on the control's thread. Thumbnail items are cached by full path in
 * m_ItemContainer and reused when the list is rebuilt. The m_bSurpass flag stops selection changes
 * from bouncing between the viewer and the model's selected-file collection.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Inkjet.Core;
using Inkjet.Core.Tray;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.MediaPreview;

using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Browse
{
    /// <summary>
    /// A view of media files.
    /// </summary>
    internal partial class BrowseView : UserControl, IBrowseView
    {
        #region Internal methods

        /// <summary>
        /// Constructor.
        /// </summary>
        internal BrowseView()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            // Fills the sort split button. This must follow InitializeComponent, because
            // m_SortButton is only created there.
            InitializePopupMenus();
            // Binds the zoom slider to m_ZoomButton and gives it the viewer's thumbnail size
            // range, so the popup can open from the button click.
            InitializeZoomMenu();

            // Setup the splitter container.
            InitializeTopSplitter();

            // Stays disabled until the first BrowseCompleted turns the panel back on, so sort,
            // zoom and select-all can't be used before any folder has been listed.
            m_InfoPanel.Enabled = false;
        }
        #endregion


        #region Internal properties to synchronize with parent item
        /// <summary>
        /// Indicate if any item is selected.
        /// </summary>
        internal event EventHandler<BoolFlagEventArgs> ItemSelectedChanged;

        /// <summary>
        /// Indicate if any item is selected.
        /// </summary>
        internal bool ItemSelected
        {
            get { return m_ItemSelected; }
            set
            {
                // Only real transitions raise ItemSelectedChanged. Setting true twice in a row
                // raises the event once.
                if (m_ItemSelected == value)
                    return;
                m_ItemSelected = value;
                FireItemSelectedChangedEvent(m_ItemSelected);
            }
        } 
        #endregion
        #region Public methods

        /// <summary>
        /// Only stores the model. No events are attached until Initial runs, and MaxSelectNumber
        /// and Initial dereference this field directly.
        /// </summary>
        public void SetModel(BrowsePresentationModel model)
        {
            m_BrowsePresentationModel = model;
        }

        /// <summary>
        /// Set the tray.
        /// </summary>
        public void SetMediaElementTray(IMediaElementTray mediaElementTray)
        {
            // The tray may stay null. In that case the selection handlers skip recomputing
            // MaxSelectNumber from the tray's remaining room.
            m_MediaElementTray = mediaElementTray;
        }


        public void StopBrowsing()
        {
            try
            {
                // Halts the viewer's background thumbnail loading. A failure is logged at level 1
                // instead of thrown, so Deactivate and the StopBrowse handler still finish.
                m_BrowseThumbnailViewer.RunAsyncThumbnailLoading(false);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 1, this);
            }
        }

        /// <summary>
        /// Releases every cached thumbnail item and empties the cache before stopping the loader.
        /// The next list population then builds fresh items through GeneralItem. The cache is null
        /// until Initial runs, hence the check.
        /// </summary>
        public void Deactivate()
        {
            if (m_ItemContainer != null)
            {
                foreach (string key in m_ItemContainer.Keys)
                {
                    m_ItemContainer[key].Dispose();
                }
                m_ItemContainer.Clear();
            }
            StopBrowsing();
        }

        /// <summary>
        /// Get or set the max select number.
        /// </summary>
        public int MaxSelectNumber
        {
            // Passes straight through to the model, so this throws NullReferenceException if
            // SetModel has not been called yet.
            get { return m_BrowsePresentationModel.MaxSelectNumber; }
            set { m_BrowsePresentationModel.MaxSelectNumber = value; }
        }

        
        public bool CanDoSelectAll
        {
            // Passes through to the viewer. Initial sets this to false when the 3D printing
            // service is running and to true otherwise.
            get { return m_BrowseThumbnailViewer.CanDoSelectAll; }
            set { m_BrowseThumbnailViewer.CanDoSelectAll = value; }
        }

        
        /// <summary>
        /// Raises the System.Windows.Forms.Control.Layout event.
        /// </summary>
        /// <param name="levent">A System.Windows.Forms.LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The base layout runs first so the splitter already has its new width when the clamp
            // below reads it.
            base.OnLayout(levent);

            // Layout can be requested while the splitter field is still unset; there is nothing to
            // clamp then.
            if (m_TopSplitter == null)
                return;

            try
            {
                // This is the widest the left panel may be while the right panel keeps
                // Panel2MinSize. For example, a width of 800 with a splitter width of 4 and a
                // minimum of 452 gives 344.
                int availableWidth = m_TopSplitter.Width - m_TopSplitter.SplitterWidth - m_TopSplitter.Panel2MinSize;
                if (availableWidth > 0)
                {
                    // The splitter only ever moves left here. With 344 available, a distance of
                    // 220 stays at 220; if the control shrinks until only 144 is available, the
                    // distance drops to 144.
                    m_TopSplitter.SplitterDistance = Math.Min(m_TopSplitter.SplitterDistance, availableWidth);
                }
            }
            catch (Exception ex)
            {
                // Any exception the splitter raises for the new distance is logged at level 3 and
                // the layout pass carries on.
                LoggerManager.Write(ex, 3, this);
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches the model handlers so the model no longer calls into this control's child
            // controls after they are disposed. Each detach block swallows its own exceptions so
            // disposal always reaches base.Dispose.
            if (disposing)
            {
                if (m_BrowsePresentationModel != null)
                {
                    try
                    {
                        m_BrowsePresentationModel.MediaFileCollection.CollectionChanged -= MediaFileCollection_CollectionChanged;
                        m_BrowsePresentationModel.PropertyChanged -= m_BrowsePresentationModel_PropertyChanged;
                        m_BrowsePresentationModel.SelectedFileCollection.CollectionChanged -= SelectedFileCollection_CollectionChanged;

                        m_BrowsePresentationModel.BrowseCompleted -= m_BrowsePresentationModel_BrowseCompleted;
                        m_BrowsePresentationModel.StopBrowse -= m_BrowsePresentationModel_StopBrowse;
                        m_BrowsePresentationModel.SelectedCompleted -= m_BrowsePresentationModel_SelectedCompleted;
                        m_BrowsePresentationModel.SortCompleted -= m_BrowsePresentationModel_SortCompleted;
                        // It is necessary to use the event, because presentation model clears the media file collection without processing anything.
                        // The collection changed event cannot be checked
                        m_BrowsePresentationModel.MediaFileListPopulating -= m_BrowsePresentationModel_MediaFileListPopulating;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Detaching here stops the viewer from raising the over-limit warning against a
                // disposed view.
                if (m_BrowseThumbnailViewer != null)
                {
                    try
                    {
                        m_BrowseThumbnailViewer.OverMaxSelectedNumber -= m_BrowseThumbnailViewer_OverMaxSelectedNumber;
                    }
                    catch (Exception) { }
                }

                // The cached thumbnail items are released the same way Deactivate releases them.
                if (m_ItemContainer != null)
                {
                    foreach (string key in m_ItemContainer.Keys)
                    {
                        m_ItemContainer[key].Dispose();
                    }
                    m_ItemContainer.Clear();
                }

                // components owns the context menu, which was created with this container in
                // InitializeComponent.
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion


        #region Internal methods

        /// <summary>
        /// Creates a new, empty thumbnail cache and binds the tree to the model's tree model. The
        /// model handlers are attached on every call, while the viewer, tree and menu wiring inside
        /// the m_bInitialized block runs only on the first call.
        /// </summary>
        public void Initial()
        {
            m_ItemContainer = new Dictionary<string, CommonControls.ThumbnailViewer.ThumbnailItem>();
            // The tree list shows whatever SourceTreeViewModel holds; choosing a node there
            // changes the folder the model browses.
            m_BrowseTreeList.Model = m_BrowsePresentationModel.SourceTreeViewModel;
            
            // Attach events.
            m_BrowsePresentationModel.PropertyChanged += m_BrowsePresentationModel_PropertyChanged;
            
            // Additions drive the loading counter text, and removals take the matching thumbnails
            // out of the viewer.
            m_BrowsePresentationModel.MediaFileCollection.CollectionChanged += MediaFileCollection_CollectionChanged;
            // Selection changes made on the model side are mirrored back onto the thumbnails.
            m_BrowsePresentationModel.SelectedFileCollection.CollectionChanged += SelectedFileCollection_CollectionChanged;

            // These lifecycle events toggle the progress bar, the wait cursor and the enabled
            // state of the controls.
            m_BrowsePresentationModel.BrowseStarted += m_BrowsePresentationModel_BrowseStarted;
            m_BrowsePresentationModel.BrowseCompleted += m_BrowsePresentationModel_BrowseCompleted;
            m_BrowsePresentationModel.StopBrowse += m_BrowsePresentationModel_StopBrowse;
            m_BrowsePresentationModel.SelectedCompleted += m_BrowsePresentationModel_SelectedCompleted;
            m_BrowsePresentationModel.SortCompleted += m_BrowsePresentationModel_SortCompleted;
            // A refresh disables deselect-all until a later UpdateRightClickMenuState call
            // re-enables it.
            m_BrowsePresentationModel.RefreshStarted += m_BrowsePresentationModel_RefreshStarted;
            // It is necessary to use the event, because presentation model clears the media file collection without processing anything.
            // The collection changed event cannot be checked
            m_BrowsePresentationModel.MediaFileListPopulating += m_BrowsePresentationModel_MediaFileListPopulating;
            // The following snippets run only one time.
            if (!m_bInitialized)
            {
                // This handler is attached only once, so the folder panel listener is never
                // doubled when Initial is called again.
                m_BrowseTreeList.SelectedItemChanged += m_BrowseTreeList_SelectedItemChanged;

                // When the 3D printing service reports it is running, select-all is taken away in
                // every form: the checkbox, the viewer capability and the context menu entry.
                I3DPrintingService service = ServiceLocator.Current.GetService<I3DPrintingService>();
                if (service != null && service.IsRunning)
                {
                    m_SelectAllCheckBox.Visible = false;

                    // The offset label's width stands in for the gap the hidden checkbox leaves.
                    // Both buttons shift right by that width, e.g. a 60-pixel label moves a button
                    // from X=300 to X=360.
                    int selectAllCheckBoxWidth = m_OffsetLabel.Width;
                    m_SortButton.Location = new Point(m_SortButton.Location.X + selectAllCheckBoxWidth, m_SortButton.Location.Y);
                    m_ZoomButton.Location = new Point(m_ZoomButton.Location.X + selectAllCheckBoxWidth, m_ZoomButton.Location.Y);

                    m_NoPictureLabel.Text = Properties.Resources.NoPictureLabelTextFor3DWorkFlow;
                    // This goes through the CanDoSelectAll property, which forwards the value to
                    // the viewer.
                    CanDoSelectAll = false;
                    m_ThumbnailViewContextMenu.Items.Remove(m_SelectAllThumbnailMenuItem);
                }
                else
                {
                    m_SelectAllCheckBox.Visible = true;
                    CanDoSelectAll = true;

                }

                // Multi-selection is switched on before UpdateRightClickMenuState runs below,
                // because that method disables select-all and deselect-all when multi-selection is
                // off.
                m_BrowseThumbnailViewer.EnableMultiSelection = true;
                // Selections made in the viewer reach the model through these two handlers, unless
                // m_bSurpass is set.
                m_BrowseThumbnailViewer.SelectedItems.ItemsAdded += SelectedItems_ItemsAdded;
                m_BrowseThumbnailViewer.SelectedItems.ItemsRemoved += SelectedItems_ItemsRemoved;
                // Mouse-up records the thumbnail under the cursor. Deselect and the preview start
                // index both rely on that record.
                m_BrowseThumbnailViewer.MouseUp += m_BrowseThumbnailViewer_MouseUp;
                m_BrowseThumbnailViewer.ItemDoubleClicked += m_BrowseThumbnailViewer_ItemDoubleClicked;
                m_BrowseThumbnailViewer.OverMaxSelectedNumber += m_BrowseThumbnailViewer_OverMaxSelectedNumber;
                m_BrowseThumbnailViewer.LoadingCompleted += m_BrowseThumbnailViewer_LoadingCompleted;

                // The order here is the order the sort submenu shows. UpdateContextMenuItem marks
                // one of these items according to the model's SortMethod.
                m_SortThumbnailMenuItem.DropDownItems.Add(m_NameAZThumbnailMenuItem);
                m_SortThumbnailMenuItem.DropDownItems.Add(m_NameZAThumbnailMenuItem);
                m_SortThumbnailMenuItem.DropDownItems.Add(m_DateNewOldThumbnailMenuItem);
                m_SortThumbnailMenuItem.DropDownItems.Add(m_DateOldNewThumbnailMenuItem);

                // The controller receives both the viewer and its context menu. It is kept in a
                // field for the lifetime of the view.
                m_ThumbnailViewContextMenuController = new ThumbnailViewContextMenuController(m_BrowseThumbnailViewer, m_ThumbnailViewContextMenu);
                m_ThumbnailViewContextMenuController.Attach();

                // It is really a tricky thing. The system seems always get preferred size of the menu as width 0 and height 0, and becomes a small menu.
                // So we set its autosize to true.
                m_ThumbnailViewContextMenu.AutoSize = true;

                // Brings the checked sort entries and the enabled menu items into line with the
                // model before the user first opens a menu.
                UpdateContextMenuItem();
                UpdateRightClickMenuState();


                // Sets IsSelected again on the tree model's current item, so a folder chosen
                // before Initial ran is applied to this view.
                if (m_BrowsePresentationModel.SourceTreeViewModel.SelectedItem != null)
                {
                    m_BrowsePresentationModel.SourceTreeViewModel.SelectedItem.IsSelected = true;
                }
                // From here on, the one-time block is skipped and the selection, mouse-up and
                // double-click handlers stop ignoring events.
                m_bInitialized = true;
            }
        }

        /// <summary>
        /// Loading complition event handler.
        /// Set the checked state of the thumbnails.
        /// </summary>	
        private void  m_BrowseThumbnailViewer_LoadingCompleted(object sender, EventArgs e)
        {
            // Runs when the viewer finishes loading thumbnails; the model call that sets the
            // checked state of the thumbnails is wrapped so a failure is only logged.
            try
            {
                //Set the checked state of the thumbnails
                m_BrowsePresentationModel.LoadThumbnailFinished();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        /// <summary>
        /// Refresh started event handler
        /// </summary>
        private void m_BrowsePresentationModel_RefreshStarted(object sender, EventArgs e)
        {
            // Runs on whatever thread raises RefreshStarted. Deselect-all stays off until the menu
            // state is recomputed after the refresh.
            m_DeselectAllThumbnailMenuItem.Enabled = false;
        }

        /// <summary>
        /// The Browse Started event handler.
        /// </summary>
        private void m_BrowsePresentationModel_BrowseStarted(object sender, EventArgs e)
        {
            // Re-enters itself through Invoke, so the code in the else branch always runs on the
            // UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(m_BrowsePresentationModel_BrowseStarted), new object[] { sender, e });
            }
            else
            {
                m_NoPictureLabel.Visible = false;
                // The progress bar's Value must stay within this 0 to 50 range. The
                // collection-changed handler later writes the loaded-file count into Value.
                m_LoadingProgressBar.Minimum = 0;
                m_LoadingProgressBar.Maximum = 50;
                m_LoadingProgressBar.Style = ProgressBarStyle.Marquee;
                m_LoadingProgressBar.Visible = true;
            }

        }

        /// <summary>
        /// The Stop Browse event handler.
        /// </summary>
        private void m_BrowsePresentationModel_StopBrowse(object sender, EventArgs e)
        {
            // Marshals StopBrowsing to the UI thread, because the viewer's loader is controlled
            // from there.
            MethodInvoker del = new MethodInvoker(() => StopBrowsing());

            if (this.InvokeRequired)
            {
                this.Invoke(del);
            }
            else
            {
                del();
            }
        }

        /// <summary>
        /// The SortCompleted event handler.
        /// </summary>
        private void m_BrowsePresentationModel_SortCompleted(object sender, EventArgs e)
        {
            // After the model has re-sorted its files, the viewer is rebuilt on the UI thread so
            // the thumbnails follow the new order.
            MethodInvoker del = new MethodInvoker(() =>
            {
                ReloadThumbnailViewer();
            });

            if (this.InvokeRequired)
            {
                this.Invoke(del);
            }
            else
            {
                del();
            }
        }

        /// <summary>
        /// The SelectedCompleted event handler.
        /// </summary>
        private void m_BrowsePresentationModel_SelectedCompleted(object sender, EventArgs e)
        {
             // A null event argument bypasses the Reset check, so this forces a full re-sync of
             // the thumbnail selection with the model.
             this.SelectedFileCollection_CollectionChanged(this, null);
        }

        /// <summary>
        /// Create subcomponents of pop ups.
        /// </summary>
        private void InitializePopupMenus()
        {
            // Each sort item sets the model's SortMethod to one of four strings.
            // UpdateContextMenuItem maps those strings back to these same fields to mark the
            // current choice.
            m_SortNameAZItem = new CommonControls.Menu.CustomToolStripItem(Properties.Resources.SortNameAZ);
            m_SortNameAZItem.Click += m_SortNameAZItem_Click;
            m_SortButton.Items.Add(m_SortNameAZItem);

            m_SortNameZAItem = new CommonControls.Menu.CustomToolStripItem(Properties.Resources.SortNameZA);
            m_SortNameZAItem.Click += m_SortNameZAItem_Click;
            m_SortButton.Items.Add(m_SortNameZAItem);
            
            m_SortDateNewOldItem = new CommonControls.Menu.CustomToolStripItem(Properties.Resources.SortDateNewestToOldest);
            m_SortDateNewOldItem.Click += m_SortDateNewOldItem_Click;
            m_SortButton.Items.Add(m_SortDateNewOldItem);

            m_SortDateOldNewItem = new CommonControls.Menu.CustomToolStripItem(Properties.Resources.SortDateOldestToNewest);
            m_SortDateOldNewItem.Click += m_SortDateOldNewItem_Click;
            m_SortButton.Items.Add(m_SortDateOldNewItem);
        }


        /// <summary>
        /// Create subcomponents of zoom.
        /// </summary>
        private void InitializeZoomMenu()
        {
            // The zoom popup is tied to m_ZoomButton and shown from its click handler.
            m_ZoomMenu = new CommonControls.Menu.Zoom.CustomZoomMenu();
            m_ZoomPopup = new CommonControls.Menu.Zoom.Popup(m_ZoomMenu, m_ZoomButton);
            m_ZoomPopup.ShowShadow = true;
            // The slider range runs from the minimum to the maximum thumbnail width, and each step
            // is 32 pixels.
            m_ZoomMenu.Maximum = CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width;
            m_ZoomMenu.Minimum = CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width;
            m_ZoomMenu.SmallChange = ThumbnailViewZoomUnit;
            m_ZoomMenu.LargeChange = ThumbnailViewZoomUnit;
            // The slider starts at the smallest size. m_ZoomButton_Click copies the viewer's
            // actual size into it before each opening.
            m_ZoomMenu.Value = CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width;
            m_ZoomMenu.ValueChanged += m_ZoomMenu_ValueChanged;
        }


        /// <summary>
        /// Initializes the top horizontal splitter.
        /// </summary>
        private void InitializeTopSplitter()
        {
            // Set the min. sizes of the splitter panels.
            m_TopSplitter.Panel1MinSize = 220;
            // The right panel needs 452 pixels, so the whole control needs at least 220 plus 452
            // plus the splitter width. OnLayout clamps the splitter distance against this minimum.
            m_TopSplitter.Panel2MinSize = 452;
            // The left panel width should't change when the form is resizing.
            m_TopSplitter.SplitterDistance = 220;
        }

        /// <summary>
        /// Synchronize the selection of the thumbnails with the selected files.
        /// </summary>
        private void SelectedFileCollection_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Exits while this view is itself pushing a selection change (m_bSurpass) and on a
            // Reset notification. Internal callers pass null, which always goes through.
            if (m_bSurpass || (e != null && e.Action == NotifyCollectionChangedAction.Reset))
            {
                return;
            }

            MethodInvoker del = new MethodInvoker(() =>
            {
                try
                {
                    // While the flag is set, the SelectedItems changes below do not echo back into
                    // the model through ItemsAdded and ItemsRemoved.
                    m_bSurpass = true;

                    // Each thumbnail's selection follows whether its MediaFile is in
                    // SelectedFileCollection. For example, with thumbnails A, B and C and a
                    // collection holding only B, A is removed, B is added and C is removed.
                    foreach (CommonControls.ThumbnailViewer.ThumbnailItem thumbnailItem in m_BrowseThumbnailViewer.Items)
                    {
                        if ((m_BrowsePresentationModel.SelectedFileCollection).Contains(thumbnailItem.Item as MediaFile))
                        {
                            m_BrowseThumbnailViewer.SelectedItems.Add(thumbnailItem);
                        }
                        else
                        {
                            m_BrowseThumbnailViewer.SelectedItems.Remove(thumbnailItem);
                        }
                    }
                    if (m_MediaElementTray != null)
                    {
                        // The limit is the room left in the tray. A tray with MaxNumber 20 that
                        // already holds 5 elements gives 15; the MaxSelectNumber case of the
                        // property handler forwards this to the viewer.
                        m_BrowsePresentationModel.MaxSelectNumber = m_MediaElementTray.MaxNumber - m_MediaElementTray.MediaElements.Count;
                    }
                    m_bSurpass = false;

                    // Both menus are refreshed after the sync, because deselect and deselect-all
                    // depend on the viewer's selected count.
                    UpdateRightClickMenuState();
                    UpdateContextMenuItem();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                }
            });


            // Runs the sync on the UI thread whether the change came from a worker thread or from
            // the UI.
            if (this.InvokeRequired)
            {
                this.Invoke(del);
            }
            else
            {
                del.Invoke();
            }
        }

        /// <summary>
        /// Preview event when double clicking.
        /// </summary>
        private void m_BrowseThumbnailViewer_ItemDoubleClicked(Object sender, CommonControls.ThumbnailViewer.ItemDoubleClickedEventArgs e)
        {
            // A double-click does nothing before Initial, on an empty spot, on an unavailable or
            // not-yet-loaded thumbnail, or while the browse mode is Video.
            if (!m_bInitialized
                || e.Item == null || !e.Item.Available
                || !e.Item.ThumbnailLoaded
                || m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                return;
            IErrorHandler errorHandler;

            // The thumbnail itself reports available, but the wrapped media item does not. The
            // user gets an error for the current browse mode, the thumbnail is deselected, and the
            // file is dropped from the model's collection.
            if (e.Item.Item != null && !(e.Item.Item as IVisibleItem).Available)
            {
                errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                    errorHandler.HandleError(this, ErrorCode.SomoVideosInVideoTrayUnavailable, Properties.Resources.SomeVideosInVideoTrayUnavailable);
                else if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Image)
                    errorHandler.HandleError(this, ErrorCode.SomePicturesInPictureTrayUnavailable, Properties.Resources.SomePicturesInPictureTrayUnavailable);
                e.Item.Selected = false;
                // Removing the file raises CollectionChanged, and the removal branch there takes
                // the thumbnail out of the viewer.
                m_BrowsePresentationModel.MediaFileCollection.Remove(e.Item.Item as MediaFile);
                return;
            }

            // Get Media preview service
            IMediaPreviewService serv = ServiceLocator.Current.GetService<IMediaPreviewService>(); 

            // Not Start Media Preview when BrowseType is Video.
            if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                return;

            // Media Preview
            if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Image)
            {
                // Finds the position of the item recorded at the last mouse-up among available
                // thumbnails only. For example, with A (available), B (unavailable) and C
                // (available) and the click on C, the count goes -1, 0, 0, 1 and stops at 1.
                int movedIndex = -1;
                foreach (CommonControls.ThumbnailViewer.ThumbnailItem item in m_BrowseThumbnailViewer.Items)
                {
                    if ((item.Item as IVisibleItem).Available)
                        movedIndex++;
                    // If the recorded item is not among the viewer items, the loop runs to the end
                    // and the index becomes the number of available items minus one.
                    if (item == m_BrowseDeselectItem)
                        break;
                }
                try
                {
                    // The preview list is built from the model's collection while the index was
                    // counted over the viewer's items, so both must list the available files in
                    // the same order.
                    List<MediaElement> liMediaElement = new List<MediaElement>();

                    foreach (MediaFile imgFile in m_BrowsePresentationModel.MediaFileCollection)
                    {
                        if (imgFile.Available)
                            liMediaElement.Add(imgFile.CreateMediaElement());
                    }

                    // Any failure while building the list or starting the preview is logged at
                    // level 2 and the double-click is dropped.
                    serv.Preview(liMediaElement, movedIndex,true);                    
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 2, this);
                }
            }
        }


        /// <summary>
        /// Item selection changed event.
        /// </summary>
        private void FireItemSelectedChangedEvent(bool isSelected)
        {
            // Copying the delegate first means a handler detaching between the null check and the
            // call cannot cause a null invocation.
            var itemSelectedChangedEvent = ItemSelectedChanged;
            if (itemSelectedChangedEvent != null)
            {
                itemSelectedChangedEvent(this, new BoolFlagEventArgs(isSelected));
            }
        }


        /// <summary>
        /// Deselections made in the viewer are pushed to the model one file at a time. The tray
        /// room is then recomputed, and ItemSelected drops to false once the model holds no
        /// selected file.
        /// </summary>
        private void SelectedItems_ItemsRemoved(object sender, CommonControls.ThumbnailViewer.ItemsEventArgs e)
        {
            // Skipped while the view is applying the model's own selection to the thumbnails.
            if (m_bSurpass)
                return;

            foreach (CommonControls.ThumbnailViewer.ThumbnailItem item in e.Items)
            {
                m_BrowsePresentationModel.SelectFile(item.Item as MediaFile, false);
            }

            if (m_MediaElementTray != null)
            {
                m_BrowsePresentationModel.MaxSelectNumber = m_MediaElementTray.MaxNumber - m_MediaElementTray.MediaElements.Count;
            }

            if (m_BrowsePresentationModel.SelectedFileCollection.Count <= 0)
                this.ItemSelected = false;
        }

        /// <summary>
        /// Also ignored until Initial's first pass completes, so thumbnails built as already
        /// selected do not re-select their files in the model.
        /// </summary>
        private void SelectedItems_ItemsAdded(object sender, CommonControls.ThumbnailViewer.ItemsEventArgs e)
        {
            if (m_bSurpass || !m_bInitialized)
                return;
            foreach (CommonControls.ThumbnailViewer.ThumbnailItem item in e.Items)
            {
                m_BrowsePresentationModel.SelectFile(item.Item as MediaFile, true);
            }

            if (m_MediaElementTray != null)
            {
                m_BrowsePresentationModel.MaxSelectNumber = m_MediaElementTray.MaxNumber - m_MediaElementTray.MediaElements.Count;
            }

            // ItemSelected turns true only once the model actually holds a selected file.
            if (m_BrowsePresentationModel.SelectedFileCollection.Count > 0)
                this.ItemSelected = true;
        }

        /// <summary>
        /// Runs before the model fills its collection with a new file list. It prunes the cache,
        /// then builds the viewer's items from e.FileList.
        /// </summary>
        private void m_BrowsePresentationModel_MediaFileListPopulating(object sender, MediaFileListEventArgs e)
        {
            MethodInvoker del = new MethodInvoker(() =>
            {
                try
                {
                    // Remove the cache not in e.FileList.
                    Dictionary<string, CommonControls.ThumbnailViewer.ThumbnailItem> existing = new Dictionary<string, CommonControls.ThumbnailViewer.ThumbnailItem>(m_ItemContainer);
                    m_ItemContainer.Clear();
                    foreach (string key in existing.Keys)
                    {
                        // Only cache entries whose MediaFile appears in the new list are kept. For
                        // a cache holding a, b and c and a new list of b and d, a and c are
                        // disposed, b is kept, and d is created later by GeneralItem. A null
                        // argument or list disposes them all.
                        if (e == null || e.FileList == null || e.FileList.Contains(existing[key].Item as MediaFile) == false)
                        {
                            existing[key].Dispose();
                        }
                        else
                        {
                            m_ItemContainer[key] = existing[key];
                        }
                    }	

                    // The wait cursor stays until BrowseCompleted restores the default cursor.
                    this.Cursor = Cursors.WaitCursor;

                    if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                        m_NoPictureLabel.Text = Properties.Resources.NoVideoLabel;
                    // The no-picture label shows exactly when the new list is empty.
                    m_NoPictureLabel.Visible = e.FileList.Count == 0;

                    // This total is the denominator in the loading counter text, which the
                    // collection-changed handler updates.
                    m_iBrowseFileAmount = e.FileList.Count;

                    m_LoadingProgressBar.Hide();
                    // GeneralItem reuses a cached item when the path matches and copies each
                    // file's Selected flag onto its thumbnail.
                    CommonControls.ThumbnailViewer.ThumbnailItemList items = new CommonControls.ThumbnailViewer.ThumbnailItemList(m_BrowseThumbnailViewer);
                    foreach (MediaFile arg in e.FileList)
                    {
                        items.Add(GeneralItem(arg));
                    }
                    // The handle of the thumbnail view may have been discarded, in which case it
                    // will not update the pictures.
                    if (m_BrowseThumbnailViewer.IsHandleCreated)
                    {
                        m_BrowseThumbnailViewer.Items.Clear();
                        m_BrowseThumbnailViewer.Items.AddRange(items);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                }
            });

            // The whole handler is skipped while the viewer has no handle, and in that case the
            // cache is not pruned either.
            if (m_BrowseThumbnailViewer != null && m_BrowseThumbnailViewer.IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(del);
                }
                else
                {
                    del();
                }
            }
        }

        /// <summary>
        /// The Browse Completed event handler.
        /// </summary>
        private void m_BrowsePresentationModel_BrowseCompleted(object sender, EventArgs e)
        {
            // Invoke needs a window handle, so without one the handler runs directly on the
            // calling thread.
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                this.Invoke(new EventHandler(m_BrowsePresentationModel_BrowseCompleted), new object[] { sender, e });
            }
            else
            {
                try
                {
                    // Hides the loading indicators and resets the counters, so the next browse
                    // starts counting from zero.
                    m_LoadingProgressBar.Hide();
                    m_LoadingTextLabel.Hide();

                    if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                        m_NoPictureLabel.Text = Properties.Resources.NoVideoLabel;
                    m_NoPictureLabel.Visible = (m_BrowsePresentationModel.MediaFileCollection.Count == 0);

                    // The info panel's Enabled property holds the non-empty test for a moment:
                    // sort and zoom are enabled only when files were found, and then the panel
                    // itself is enabled.
                    m_InfoPanel.Enabled = (m_BrowsePresentationModel.MediaFileCollection.Count != 0);
                    m_SortButton.Enabled = m_InfoPanel.Enabled;
                    m_ZoomButton.Enabled = m_InfoPanel.Enabled;
                    m_InfoPanel.Enabled = true;
                    m_iLoadedFileCount = 0;
                    m_iBrowseFileAmount = 0;

                    // Recomputed now that the viewer's items and the collection count are final.
                    UpdateRightClickMenuState();

                    this.Cursor = Cursors.Default;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                }
            }  
        }

        /// <summary>
        /// Thumbnail size changing event, when Zoom button is clicked.
        /// </summary>
        private void m_ZoomMenu_ValueChanged(object sender, EventArgs e)
        {
            // The slider value is the side of a square thumbnail. Zoom-in is turned off at the
            // maximum width and zoom-out at the minimum.
            m_BrowseThumbnailViewer.ThumbnailSize = new Size(m_ZoomMenu.Value, m_ZoomMenu.Value);

            m_ZoomInThumbnailMenuItem.Enabled = (m_BrowseThumbnailViewer.ThumbnailSize.Width != CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width);
            m_ZoomOutThumbnailMenuItem.Enabled = (m_BrowseThumbnailViewer.ThumbnailSize.Width != CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width);

        }

        /// <summary>
        /// Records which thumbnail, if any, sits under the cursor after a click. The deselect menu
        /// item and the double-click preview index both use it.
        /// </summary>
        private void m_BrowseThumbnailViewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_bInitialized)
                return;
            // The live cursor position, converted to viewer coordinates, is used for the hit test
            // instead of the event's location.
            Point mouseLocation = m_BrowseThumbnailViewer.PointToClient(Cursor.Position);
            CommonControls.ThumbnailViewer.ThumbnailItem item = m_BrowseThumbnailViewer.ThumbnailItemHitTest(mouseLocation);

            // Deselect is offered only when the click landed on a thumbnail that is already
            // selected. A click on empty space stores null.
            m_DeselectThumbnailMenuItem.Enabled = (item != null) && item.Selected;
            m_BrowseDeselectItem = item;
        }

        /// <summary>
        /// Collection changed event handler.
        /// </summary>
        private void MediaFileCollection_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handles add, remove and reset notifications from the model's media collection. Only
            // the add branch changes the loading counters.
            MethodInvoker del = new MethodInvoker(() =>
            {
                if (e.NewItems != null)
                {
                    // The counter text advances only while the loading label is visible. For
                    // example, 3 new files with 10 expected produce the text for 3 of 10.
                    if (m_LoadingTextLabel.Visible)
                    {
                        m_iLoadedFileCount += e.NewItems.Count;
                        if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Image)
                        {
                            m_LoadingTextLabel.Text = String.Format(Properties.Resources.LoadingPicturesFormat,
                            m_iLoadedFileCount, m_iBrowseFileAmount);
                        }
                        else if (m_BrowsePresentationModel.BrowseModel == SourceMediaType.Video)
                        {
                            m_LoadingTextLabel.Text = String.Format(Properties.Resources.LoadingVideosFormat,
                            m_iLoadedFileCount, m_iBrowseFileAmount);
                        }
                    }
                    // The bar's value follows the loaded count only while it is below the
                    // announced total.
                    if (m_LoadingProgressBar.Visible && m_iLoadedFileCount < m_iBrowseFileAmount)
                    {
                        m_LoadingProgressBar.Value = m_iLoadedFileCount;
                    }
                }
                else if (e.OldItems != null)
                {
                    foreach (MediaFile arg in e.OldItems)
                    {
                        // Removal looks the thumbnail up through m_ItemContainer by FullPath; files
                        // without a cached entry, or not shown in the viewer, are skipped.
                        CommonControls.ThumbnailViewer.ThumbnailItem removedItem;
                        // Removal looks the thumbnail up in m_ItemContainer by FullPath, so the
                        // cache must hold the same key the file had when its item was built.
                        if (!m_ItemContainer.TryGetValue(arg.FullPath, out removedItem))
                            continue;
                        int index = m_BrowseThumbnailViewer.Items.IndexOf(removedItem);
                        if (index >= 0)
                            m_BrowseThumbnailViewer.Items.RemoveAt(index);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // A reset empties the viewer but leaves the cache as it is.
                    m_BrowseThumbnailViewer.Items.Clear();
                }
            });

            // Nothing happens without a viewer handle, so additions made before the handle exists
            // never advance the loading counter.
            if (m_BrowseThumbnailViewer != null && m_BrowseThumbnailViewer.IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(del);
                }
                else
                {
                    del();
                }
            }
        }

        /// <summary>
        /// Property changed event handler.
        /// </summary>
        private void m_BrowsePresentationModel_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The case labels must match the property names exactly as the model raises them. Any
            // unknown name is ignored.
            switch (e.PropertyName)
            {
                case "FolderPath":
                    // The desktop is recognised by comparing its full path. It gets the desktop
                    // icon and the shell's display name.
                    if (Environment.GetFolderPath(Environment.SpecialFolder.Desktop) == m_BrowsePresentationModel.FolderPath)
                    {
                        m_FolderIconPictureBox.Image = Properties.Resources.DesktopIcon;
                        // This is the fallback if the shell lookup throws; a path ending in
                        // Desktop yields the text Desktop.
                        String folderName = System.IO.Path.GetFileNameWithoutExtension(m_BrowsePresentationModel.FolderPath);
                        try
                        {
                            folderName = ShellLib.ShellItem.GetShellItem(ShellLib.ShellItem.SpecialFolder.Desktop).Name;
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, 3, this);
                        }
                        m_FoldernameLabel.Text = folderName;
                    }
                    else
                    {
                        m_FoldernameLabel.Text = m_BrowsePresentationModel.FolderPath;
                        m_FolderIconPictureBox.Image = Properties.Resources.FolderIcon;
                    }

                    // The folder panel becomes visible once the label has text.
                    if (m_FoldernameLabel.Text != null)
                        m_FolderInfoPanel.Visible = true;
                    break;

                case "SortMethod":
                    // A new sort order rebuilds the thumbnails on the UI thread. The two menu
                    // updates after it run on the thread that raised the change.
                    MethodInvoker del = new MethodInvoker(() =>
                    {
                        ReloadThumbnailViewer();
                    });

                    if (m_BrowseThumbnailViewer != null)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(del);
                        }
                        else
                        {
                            del();
                        }
                    }
                    UpdateContextMenuItem();
                    UpdateRightClickMenuState();
                    break;

                case "MediaFileCollection":
                    // Handled in an alternative event.
                    break;


                // A new browse mode rebuilds the tree's base nodes and empties the viewer. The
                // folder panel stays hidden until a tree selection shows it again.
                case "BrowseModel":
                    m_BrowseTreeList.InitializeBaseNodes();
                    m_BrowseThumbnailViewer.Items.Clear();
                    m_FolderInfoPanel.Hide();
                    break;

                case "SelectAll":
                    MethodInvoker selectAll = new MethodInvoker(() =>
                    {
                        // Setting Checked to the value the model already holds makes the checkbox
                        // handler find nothing to push back.
                        m_SelectAllCheckBox.Checked = m_BrowsePresentationModel.SelectAll;
                    });

                    if (m_BrowseThumbnailViewer != null)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(selectAll);
                        }
                        else
                        {
                            selectAll();
                        }
                    }

                    // Clears the flag that the checkbox or select-all menu handler set before
                    // changing SelectAll. The null-argument call that follows then copies the
                    // model's selection onto the thumbnails.
                    m_bSurpass = false;
                    this.SelectedFileCollection_CollectionChanged(this, null);

                    break;

                case "SelectAllEnable":
                    MethodInvoker enableSelectAll = new MethodInvoker(() =>
                    {
                        // The checkbox and the context-menu item are enabled together from the
                        // same model flag.
                        m_SelectAllCheckBox.Enabled = m_BrowsePresentationModel.SelectAllEnable;
                        m_SelectAllThumbnailMenuItem.Enabled = m_BrowsePresentationModel.SelectAllEnable;
                    });

                    if (this.InvokeRequired)
                    {
                        this.Invoke(enableSelectAll);
                    }
                    else
                    {
                        enableSelectAll();
                    }
                    break;

                case "SortMethodEnable":

                    MethodInvoker enableSortMethod = new MethodInvoker(() =>
                    {
                        // The sort button and the sort submenu are enabled together from the same
                        // model flag.
                        m_SortButton.Enabled = m_BrowsePresentationModel.SortMethodEnable;
                        m_SortThumbnailMenuItem.Enabled = m_BrowsePresentationModel.SortMethodEnable;
                    });

                    if (this.InvokeRequired)
                    {
                        this.Invoke(enableSortMethod);
                    }
                    else
                    {
                        enableSortMethod();
                    }
                    break;

                case "ZoomEnable":
                    MethodInvoker enableZoomButton = new MethodInvoker(() =>
                    {
                        // Only the toolbar button follows ZoomEnable; the zoom menu items follow
                        // UpdateRightClickMenuState.
                        m_ZoomButton.Enabled = m_BrowsePresentationModel.ZoomEnable;
                    });

                    if (this.InvokeRequired)
                    {
                        this.Invoke(enableZoomButton);
                    }
                    else
                    {
                        enableZoomButton();
                    }
                    break;

                case "MaxSelectNumber":
                    if (m_BrowseThumbnailViewer != null && m_BrowsePresentationModel != null)
                    {
                        // The viewer enforces this limit, and going past it raises
                        // OverMaxSelectedNumber, whose handler here shows a warning.
                        m_BrowseThumbnailViewer.MaxSelectedNumber = m_BrowsePresentationModel.MaxSelectNumber;
                    }
                    break;
                default:
                    break;
            }
        }

        private void m_BrowseTreeList_SelectedItemChanged(Object sender, EventArgs e)
        {
            // The folder panel is shown only once its handle exists.
            if (m_FolderInfoPanel.IsHandleCreated)
            {
                m_FolderInfoPanel.Visible = true;
            }
        }

        private void m_SelectAllCheckBox_CheckedChanged(Object sender, EventArgs e)
        {
            // Skipped while a select-all change started by this view is still in progress.
            if (m_bSurpass)
                return;

            // Pushes only a real difference. The flag set next keeps the selection changes that
            // follow from echoing back, until the SelectAll property case clears it.
            if (m_BrowsePresentationModel.SelectAll != m_SelectAllCheckBox.Checked)
            {
                m_bSurpass = true;
                m_BrowsePresentationModel.SelectAll = m_SelectAllCheckBox.Checked;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F5:
                    // The check reads m_timer.Peek() and swallows F5 whenever the value lies
                    // strictly between 0 and 1.
                    if (m_timer.Peek() < 1 && m_timer.Peek() > 0)
                        return true;
                    // Restarts the timer, then asks the model to refresh the folder and the
                    // current folder, in that order. Returning true marks the key as handled.
                    m_timer.Start();
                    m_BrowsePresentationModel.RefreshFolder();
                    m_BrowsePresentationModel.RefreshCurrentFolder();
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Is Max Selected Number Event.
        /// </summary>
        private void m_BrowseThumbnailViewer_OverMaxSelectedNumber(object sender, EventArgs e)
        {
            // Shown whenever the viewer refuses a selection past MaxSelectedNumber.
            CommonControls.Forms.MessageForm.Show(Properties.Resources.MaxNumberSelectedPicturesWarningMsg, "<<ProductName>>");
        }

        /// <summary>  
        /// Get the thumbnail item of the media item.
        /// </summary>
        private CommonControls.ThumbnailViewer.ThumbnailItem GeneralItem(MediaFile mediaFile)
        {
            CommonControls.ThumbnailViewer.ThumbnailItem item = null;

            // On a cache hit the item is rebound to the MediaFile passed in, because a refresh can
            // supply a new object for the same path.
            if (m_ItemContainer.ContainsKey(mediaFile.FullPath))
            {
                item = m_ItemContainer[mediaFile.FullPath];
                item.Item = mediaFile;
            }
            else
            {
                // Files without a thumbnail get the placeholder image, so the viewer has something
                // to draw before loading.
                if (mediaFile.Thumbnail == null)
                {
                    mediaFile.Thumbnail = Properties.Resources.ThumbnailPlaceHolder;
                }
                SourceMediaType mediaType = this.m_BrowsePresentationModel.BrowseModel;
                // Video mode gets VideoThumbnailItem; every other mode gets GeneralThumbnailItem.
                switch (mediaType)
                {
                    case SourceMediaType.Video:
                        item = new CommonControls.ThumbnailViewer.VideoThumbnailItem(mediaFile);
                        break;
                    default:
                        item = new CommonControls.ThumbnailViewer.GeneralThumbnailItem(mediaFile);
                        break;
                }
                // Items are keyed by full path, so two MediaFile objects with the same path share
                // one thumbnail item.
                m_ItemContainer[mediaFile.FullPath] = item;
            }

            if (item != null && mediaFile != null)
            {
                // The thumbnail's selection follows the file's own Selected flag each time the
                // item is handed out.
                item.Selected = mediaFile.Selected;
            }
            return item;
        }

        /// <summary>  
        /// Get the thumbnail item of the file. 
        /// </summary>
        private CommonControls.ThumbnailViewer.ThumbnailItem GeneralItem(String filePath)
        {
            // Always builds a new image item with the placeholder thumbnail and stores it under
            // the given path, replacing any cached entry for that path.
            MediaFile mediaFile = new ImageMediaFile(System.IO.Path.GetFileName(filePath), filePath);
            mediaFile.Thumbnail = Properties.Resources.ThumbnailPlaceHolder;
            m_ItemContainer[filePath] = new CommonControls.ThumbnailViewer.GeneralThumbnailItem(mediaFile);
            return m_ItemContainer[filePath];
        }

        /// <summary>
        /// Updates the browse panel.
        /// </summary>
        private void ReloadThumbnailViewer()
        {
            // Rebuilds the thumbnails in the model's collection order, reusing cached items. It
            // does nothing until the viewer has a window handle.
            try
            {
                if (!m_BrowseThumbnailViewer.IsHandleCreated)
                {
                    return;
                }

                // Set while the items are cleared and re-added, so the resulting selection events
                // do not reach the model.
                m_bSurpass = true;

                // Stop loading thumbnails
                m_BrowseThumbnailViewer.RunAsyncThumbnailLoading(false);

                // Prepare new thumbnail items (will trigger thumbnail loading)
                m_BrowseThumbnailViewer.Items.Clear();

                // Each thumbnail will contain a reference to a media file.
                CommonControls.ThumbnailViewer.ThumbnailItemList items = new CommonControls.ThumbnailViewer.ThumbnailItemList(m_BrowseThumbnailViewer);
                foreach (MediaFile mediaFile in m_BrowsePresentationModel.MediaFileCollection)
                {
                    items.Add(GeneralItem(mediaFile));
                }

                m_BrowseThumbnailViewer.Items.AddRange(items);

                m_BrowseThumbnailViewer.RunAsyncThumbnailLoading(true);

                m_bSurpass = false;
            }
            catch (Exception ex)
            {
                // Any failure during the rebuild is logged at level 1.
                LoggerManager.Write(ex, 1, this);
            }
        }


        /// <summary>
        /// Selects all the thumbnails.
        /// </summary>
        private void m_SelectAllThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // Uses the same flag pattern as the checkbox. The SelectAll property case clears the
            // flag and re-syncs the thumbnails.
            if (!m_BrowsePresentationModel.SelectAll)
            {
                m_bSurpass = true;
                m_BrowsePresentationModel.SelectAll = true;
            }
        }

        /// <summary>
        /// Deselects the selected thumbnail.
        /// </summary>
        private void m_DeselectThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // Acts on the thumbnail recorded at the last mouse-up. Deselecting it raises
            // ItemsRemoved, which updates the model.
            if (m_BrowseDeselectItem == null)
                return;
            m_BrowseDeselectItem.Selected = false;
        }


        /// <summary>
        /// Deselects all the thumbnails.
        /// </summary>
        private void m_DeselectAllThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // The flag holds while the model clears its selection and its SelectAll state. The
            // manual re-sync afterwards makes the thumbnails match the model.
            m_bSurpass = true;
            m_BrowsePresentationModel.DoSelectAll(false);
            //Set this method for fix the issue : 
            //the select all box is checked on the right side of the screen, 
            //but at the right-bottom of the screen show another selected icon.
            m_BrowsePresentationModel.SelectAll = false;
            m_bSurpass = false;
            this.SelectedFileCollection_CollectionChanged(this, null);
        }

        private void m_NameAZThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // The four sort strings are the only values UpdateContextMenuItem recognises; each
            // menu item and its sort-button twin set the same one.
            m_BrowsePresentationModel.SortMethod = "nameasc";
        }

        private void m_NameZAThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "namedesc";
        }

        private void m_DateOldNewThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "dateasc";
        }


        private void m_DateNewOldThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "datedesc";
        }

        private void m_ZoomInThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // Grows the thumbnails by one 32-pixel step, capped at the maximum width; for example,
            // a width of 100 becomes 132 unless the cap is lower.
            Size curSize = m_BrowseThumbnailViewer.ThumbnailSize;
            int side = Math.Min(CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width, curSize.Width + ThumbnailViewZoomUnit);
            m_BrowseThumbnailViewer.ThumbnailSize = new Size(side, side);

            // The zoom slider is not updated here; m_ZoomButton_Click copies the current size into
            // it before the popup opens.
            m_ZoomInThumbnailMenuItem.Enabled = (side != CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width);
            m_ZoomOutThumbnailMenuItem.Enabled = (side != CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width);
        }

        private void m_ZoomOutThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            Size curSize = m_BrowseThumbnailViewer.ThumbnailSize;
            // Shrinks the thumbnails by one 32-pixel step, but never below the minimum width.
            int side = Math.Max(CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width, curSize.Width - ThumbnailViewZoomUnit);
            m_BrowseThumbnailViewer.ThumbnailSize = new Size(side, side);

            m_ZoomInThumbnailMenuItem.Enabled = (side != CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width);
            m_ZoomOutThumbnailMenuItem.Enabled = (side != CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width);
        }

        /// <summary>
        /// Sets which context-menu items are enabled from the collection size, the viewer's
        /// selected count, the multi-selection setting and the thumbnail size. Select-all is only
        /// ever turned off here; the SelectAllEnable property case turns it back on.
        /// </summary>
        private void UpdateRightClickMenuState()
        {
            if (m_BrowsePresentationModel.MediaFileCollection.Count > 0)
            {
                //Perfom "DeSelected" when at least one Item be selected.
                m_DeselectThumbnailMenuItem.Enabled = m_BrowseThumbnailViewer.SelectedItems.Count > 0;
                //Perfom "Sort" only when at least one Item existed.
                m_SortThumbnailMenuItem.Enabled = m_BrowseThumbnailViewer.AvailableItemCount > 0;
                //Perfom "deselect all" when some item be selected.
                m_DeselectAllThumbnailMenuItem.Enabled = m_BrowseThumbnailViewer.SelectedItems.Count > 0;
            }
            else
            {
                m_SelectAllThumbnailMenuItem.Enabled = false;
                m_DeselectThumbnailMenuItem.Enabled = false;
                m_DeselectAllThumbnailMenuItem.Enabled = false;
                m_SortThumbnailMenuItem.Enabled = false;
            }

            //When ,explicitly,multiselection not allowed, we'll disable
            //"SelectAll" and "DeSelectAll",if still enabled.
            if (!m_BrowseThumbnailViewer.EnableMultiSelection)
            {
                // With multi-selection off, the bulk items are disabled whatever the branch above
                // decided.
                m_SelectAllThumbnailMenuItem.Enabled = false;
                m_DeselectAllThumbnailMenuItem.Enabled = false;
            }

            // Zoom in/out items are only enabled if the collection is not empty.
            if (m_BrowseThumbnailViewer.Items == null || m_BrowseThumbnailViewer.Items.Count == 0)
            {
                // Zooming is pointless with no thumbnails, so both items are off and the size
                // checks below are skipped.
                m_ZoomInThumbnailMenuItem.Enabled = false;
                m_ZoomOutThumbnailMenuItem.Enabled = false;
                return;
            }
            // With thumbnails present, each zoom direction is enabled unless the size already sits
            // at that limit.
            m_ZoomInThumbnailMenuItem.Enabled = (m_BrowseThumbnailViewer.ThumbnailSize.Width != CommonControls.ThumbnailViewer.ThumbnailViewBase.MaximumThumbnailsize.Width);
            m_ZoomOutThumbnailMenuItem.Enabled = (m_BrowseThumbnailViewer.ThumbnailSize.Width != CommonControls.ThumbnailViewer.ThumbnailViewBase.MinimumThumbnailsize.Width);
        }

        private void m_SortDateOldNewItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "dateasc";
        }

        private void m_SortDateNewOldItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "datedesc";
        }

        private void m_SortNameZAItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "namedesc";
        }

        private void m_SortNameAZItem_Click(Object sender, EventArgs e)
        {
            m_BrowsePresentationModel.SortMethod = "nameasc";
        }

        private void m_ZoomButton_Click(Object sender, EventArgs e)
        {
            // Copies the actual size into the slider first, because the context-menu zoom items
            // change the size without moving the slider.
            m_ZoomMenu.Value = m_BrowseThumbnailViewer.ThumbnailSize.Width;
            m_ZoomPopup.Show();
        }

        private void m_RefreshThumbnailMenuItem_Click(Object sender, EventArgs e)
        {
            // Unlike F5, this calls only RefreshCurrentFolder on the model.
            m_BrowsePresentationModel.RefreshCurrentFolder();
        }

        private void UpdateContextMenuItem()
        {
            // Turns the model's sort string into the marked item in both the split button and the
            // context submenu. A null or unknown value leaves both unchanged.
            switch (m_BrowsePresentationModel.SortMethod as string)
            {
                case "nameasc":
                    m_SortButton.SelectedItem = m_SortNameAZItem;
                    CommonControls.Menu.CustomDropDown sortMenu = m_SortThumbnailMenuItem.DropDown as CommonControls.Menu.CustomDropDown;
                    sortMenu.SelectedItem = m_NameAZThumbnailMenuItem;
                    break;
                case "namedesc":
                    m_SortButton.SelectedItem = m_SortNameZAItem;
                    sortMenu = m_SortThumbnailMenuItem.DropDown as CommonControls.Menu.CustomDropDown;
                    sortMenu.SelectedItem = m_NameZAThumbnailMenuItem;
                    break;
                case "dateasc":
                    m_SortButton.SelectedItem = m_SortDateOldNewItem;
                    sortMenu = m_SortThumbnailMenuItem.DropDown as CommonControls.Menu.CustomDropDown;
                    sortMenu.SelectedItem = m_DateOldNewThumbnailMenuItem;
                    break;
                case "datedesc":
                    m_SortButton.SelectedItem = m_SortDateNewOldItem;
                    sortMenu = m_SortThumbnailMenuItem.DropDown as CommonControls.Menu.CustomDropDown;
                    sortMenu.SelectedItem = m_DateNewOldThumbnailMenuItem;
                    break;
            }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Read and restarted by ProcessDialogKey to decide whether an F5 press is acted on.
        /// </summary>
        private Inkjet.Utilities.HiPerfTimer m_timer = new Inkjet.Utilities.HiPerfTimer();

        /// <summary>
        /// Thumbnail item offset for enabling SelectAllCheckBox. For better view.
        /// </summary>
        private Label m_OffsetLabel;

        /// <summary>
        /// May stay null; the selection handlers use it to compute the tray's remaining room.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;

        /// <summary>
        /// Set by SetModel. Nearly every handler uses it without a null check.
        /// </summary>
        private BrowsePresentationModel m_BrowsePresentationModel;

        /// <summary>
        /// Holds the controller created once in Initial from the viewer and the context menu.
        /// </summary>
        private ThumbnailViewContextMenuController m_ThumbnailViewContextMenuController;

        private CommonControls.Menu.CustomToolStripItem m_SortNameAZItem;

        private CommonControls.Menu.CustomToolStripItem m_SortNameZAItem;

        private CommonControls.Menu.CustomToolStripItem m_SortDateNewOldItem;

        private CommonControls.Menu.CustomToolStripItem m_SortDateOldNewItem;

        private CommonControls.Menu.Zoom.CustomZoomMenu m_ZoomMenu;

        private CommonControls.Menu.Zoom.Popup m_ZoomPopup;

        /// <summary>
        /// Cache of thumbnail items keyed by MediaFile.FullPath, created in Initial. Entries are
        /// disposed by Deactivate, by Dispose, and by the pruning step during list population.
        /// </summary>
        private Dictionary<String, CommonControls.ThumbnailViewer.ThumbnailItem> m_ItemContainer;

        /// <summary>
        /// Set at the end of Initial's first pass; until then, selection, mouse-up and double-click
        /// events are ignored.
        /// </summary>
        private bool m_bInitialized = false;

        /// <summary>
        /// The thumbnail under the cursor at the last mouse-up, or null. It feeds the deselect item
        /// and the preview start index.
        /// </summary>
        private CommonControls.ThumbnailViewer.ThumbnailItem m_BrowseDeselectItem;

        /// <summary>
        /// Set while this view is pushing a selection change, so the matching model or viewer
        /// notification is not applied a second time.
        /// </summary>
        private bool m_bSurpass = false;

        /// <summary>
        /// Backing value for ItemSelected; it changes only through the property so the event fires.
        /// </summary>
        private bool m_ItemSelected = false;

        /// <summary>
        /// Expected file count and running loaded count for the loading text; both go back to zero
        /// on BrowseCompleted.
        /// </summary>
        private int m_iBrowseFileAmount = 0;
        private int m_iLoadedFileCount = 0;

        /// <summary>
        /// The thumbnail size unit about ctrl+=/ctrl+-.
        /// </summary>
        private const int ThumbnailViewZoomUnit = 32;
        #endregion
    }
}
