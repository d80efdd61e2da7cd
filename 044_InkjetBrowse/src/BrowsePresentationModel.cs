/*
 * Presents the media files of one folder at a time for browsing and selection, and keeps each
 * file's Selected flag, the selected-file list and a shared tray in agreement. BrowseFolder stops
 * the previous folder, hooks the new folder's events and starts its scan; each file that the
 * folder reports is routed through the event aggregator for an initial selection before it joins
 * MediaFileCollection. Selection changes flow both ways: a file's Selected change updates the
 * tray, and tray change events set Selected on matching files. The m_bSurpass flag is shared state
 * that mutes these handlers while code sets flags in bulk, so one change does not echo back
 * through the others. AttachMediaElementTray and DetachMediaElementTray bracket the time the tray
 * subscription is live.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Events;
using Inkjet.Core.Sources;
using Inkjet.Core.Workflow;
using Inkjet.Core.Tray;
using Inkjet.Browse.Properties;
using Inkjet.Browse.Presentation;
using Inkjet.Diagnostics.Logging;
using ShellLib;

namespace Inkjet.Browse
{
    /// <summary>
    /// Acts as the browse service and as the tray adapter, so it is both the source of selection
    /// changes and the listener for tray changes.
    /// </summary>
    class BrowsePresentationModel : ObservableObject, IBrowseService, ITrayAdapter
    {
        private MediaCenter m_MediaCenter;
        private SourceTreeViewModel m_SourceTreeViewModel;
        private bool m_SelectAll;
        private bool m_SelectAllEnable = true;
        private bool m_SortMethodEnable = true;
        private bool m_ZoomEnable = true;
        private string m_FolderPath;
        /// <summary>
        /// Boxed string key that Sort matches case-insensitively against nameasc, namedesc, dateasc
        /// and datedesc.
        /// </summary>
        private object m_SortMethod = "nameasc";
        private double m_ItemDelta;
        private MediaFolder m_CurrentMediaFolder;
        private ObservableObjectCollection<MediaFile> m_CurrentMediaFileCollection;
        private ObservableObjectCollection<MediaFile> m_AvailableMediaFiles = new ObservableObjectCollection<MediaFile>();
        /// <summary>
        /// Files currently selected in the shown folder, kept apart from the tray contents and
        /// rebuilt wholesale by DoSelectAll.
        /// </summary>
        private ObservableObjectCollection<MediaFile> m_SelectedFileCollection;
        private SourceMediaType m_BrowseModel;
        /// <summary>
        /// Starts unlimited and is narrowed only when a tray change event reports the tray capacity
        /// left.
        /// </summary>
        private int m_MaxSelectNumber = int.MaxValue;
        /// <summary>
        /// Reentrancy guard: while true, MediaFile_PropertyChanged ignores every notification and
        /// DoSelectAll does nothing, so flags set here do not loop back through the tray.
        /// </summary>
        private bool m_bSurpass = false;
        /// <summary>
        /// When no IWorkBench service is found this stays null, and both the start-up tree
        /// selection and the recent-folder save are skipped.
        /// </summary>
        private IWorkBench PathSaver;

        internal event EventHandler RefreshStarted;
        internal event EventHandler BrowseStarted;
        internal event EventHandler BrowseCompleted;
        internal event EventHandler StopBrowse;
        internal event EventHandler SelectedCompleted;
        internal event EventHandler SortCompleted;
        internal event EventHandler<MediaFileListEventArgs> MediaFileListPopulating;

        internal BrowsePresentationModel(MediaCenter center)
        {
            if (center == null)
            {
                // Guarded before any field is set, because the browse model and the source tree
                // both read from the center.
                throw new ArgumentNullException();
            }
            m_MediaCenter = center;
            m_BrowseModel = m_MediaCenter.SourceMedia;
            this.PathSaver = ServiceLocator.Current.GetService<IWorkBench>();

            m_SourceTreeViewModel = new SourceTreeViewModel(center);
            // Static hook, so the most recently constructed model is the one the folder tree items
            // reach.
            FolderTreeViewItemModel.InternalBrowser = this;
            m_SelectedFileCollection = new ObservableObjectCollection<MediaFile>();
            try
            {
                // Failures while choosing the start folder are logged at level 3 and swallowed, so
                // the model is still usable with no tree item selected.
                LoadBrowseTreeListSelection();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 3, LogCategory.Error, this);
            }
        }

        public SourceMediaType BrowseModel
        {
            get
            {
                return m_BrowseModel;
            }
            set
            {
                if (m_BrowseModel != value)
                {
                    m_BrowseModel = value;
                    // Written through to the media center, so the source type stays shared with
                    // everything else that reads SourceMedia.
                    m_MediaCenter.SourceMedia = value;
                    RaisePropertyChanged("BrowseModel");
                }
            }
        }

        public ITrayService TrayService { get; set; }

        public void RefreshFolder()
        {            
            // Only raises RefreshStarted; re-reading the folder is up to subscribers, unlike
            // RefreshCurrentFolder.
            FireRefreshStartedEvent();
        }

        public void RefreshCurrentFolder()
        {
            // With no folder browsed yet this passes null, which BrowseFolder turns into a logged
            // ArgumentNullException rather than a thrown one.
            BrowseFolder(m_CurrentMediaFolder);
        }

        public void BrowseFolder(MediaFolder folder)
        {
            try
            {
                if (folder == null)
                {
                    // Thrown inside the try, so callers never see it; it only reaches the log at
                    // level 2.
                    throw new ArgumentNullException();
                }
                // Stop, switch, clear and start run as one step, so that no other locked caller
                // can see the old folder's handlers paired with the new folder.
                lock (this)
                {
                    StopBrowseCurrentFolder();
                    m_CurrentMediaFolder = folder;
                    // Cleared before the new browse starts, so files that OnMediaFileBrowsing
                    // selects while it starts stay in the list.
                    m_SelectedFileCollection.Clear();
                    BeginBrowseCurrentFolder();
                    // Runs after the browse has started, so the saved default path is the folder
                    // that is now being shown.
                    this.AddRecentFolderToSettings(folder);
                }
                GC.Collect();
            }
            catch (Exception exc)
            {
                LoggerManager.Write(exc.ToString(), 2, LogCategory.Error, this);
            }
        }

        public void LoadThumbnailFinished()
        {
            // Called once thumbnails finish; with zero available files the select-all control
            // stays disabled.
            SelectAllEnable = AvailableMediaFiles.Count == 0 ? false : true;
        }
        private void StopBrowseCurrentFolder()
        {
            if (m_CurrentMediaFolder != null)
            {
                // Subscribers hear StopBrowse before the scan is cancelled or any handler is
                // detached.
                FireStopBrowseEvent();
                //if the first scanning has not completed, wait a moment
                if (!m_CurrentMediaFolder.IsBrowseCompleted)
                {
                    // One fixed 100 ms grace period for a nearly finished scan, so a short folder
                    // can complete instead of being cancelled.
                    Thread.Sleep(100);
                }
                //check the first scanning  to see whether it has been fininshed, if not, cancel it.
                if (!m_CurrentMediaFolder.IsBrowseCompleted)
                {
                    // Only the cancel path re-enables select-all and sort here; a finished scan
                    // has already set them in its completion handler.
                    m_CurrentMediaFolder.CancelBrowseMedias();
                    SelectAllEnable = true;
                    SortMethodEnable = true;
                }

                //Detach the related event handler
                try
                {
                    // Detaching from the collection and from every file stops the old folder's
                    // items from changing the selection or the tray after the switch; errors here
                    // are ignored so the new folder can still start.
                    m_CurrentMediaFolder.MediaFiles.CollectionChanged -= MediaFileCollection_CollectionChanged;
                    foreach (MediaFile mediaFile in m_CurrentMediaFolder.MediaFiles)
                    {
                        mediaFile.PropertyChanged -= MediaFile_PropertyChanged;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void BeginBrowseCurrentFolder()
        {
            FolderPath = m_CurrentMediaFolder.DisplayPath;
            if (m_CurrentMediaFileCollection == null)
            {
                // On later browses the same instance is cleared instead of replaced, so no
                // MediaFileCollection change notification is raised.
                m_CurrentMediaFileCollection = new ObservableObjectCollection<MediaFile>();
            }
            else
            {
                m_CurrentMediaFileCollection.Clear();
            }
            // All three handlers are attached before BeginBrowseMedias, so files added at the very
            // start of the scan are still caught.
            m_CurrentMediaFolder.MediaFileListPopulating += m_CurrentMediaFolder_MediaFileListPopulating;
            m_CurrentMediaFolder.MediaFiles.CollectionChanged += MediaFileCollection_CollectionChanged;
            m_CurrentMediaFolder.BrowseCompleted += m_CurrentMediaFolder_BrowseCompleted;

            // Select-all, sort and zoom stay disabled until the completion handler sees how many
            // files are available.
            SelectAllEnable = false;
            SortMethodEnable = false;
            ZoomEnable = false;
            m_CurrentMediaFolder.BeginBrowseMedias();
            FireBrowseStartedEvent();
        }


        /// <summary>
        /// One-shot relay: it forwards the populating notice once and then unhooks itself, so each
        /// browse forwards it at most once.
        /// </summary>
        private void m_CurrentMediaFolder_MediaFileListPopulating(object sender, MediaFileListEventArgs e)
        {
            if (this.MediaFileListPopulating != null)
            {
                this.MediaFileListPopulating(this, e);
            }
            m_CurrentMediaFolder.MediaFileListPopulating -= m_CurrentMediaFolder_MediaFileListPopulating;
        }

        /// <summary>
        /// Runs when the scan ends; it unhooks itself, then sets the controls from the final counts
        /// and applies the default name order.
        /// </summary>
        private void m_CurrentMediaFolder_BrowseCompleted(object sender, EventArgs e)
        {
            FireBrowseCompletedEvent();
            m_CurrentMediaFolder.BrowseCompleted -= m_CurrentMediaFolder_BrowseCompleted;
            // With the guard set, assigning SelectAll only updates the checkbox state; DoSelectAll
            // returns at once and touches no file or tray.
            m_bSurpass = true;
            // True only when every available file is selected and there is at least one; for
            // example 4 of 4 gives true, 0 of 0 gives false.
            SelectAll = m_SelectedFileCollection.Count == AvailableMediaFiles.Count && AvailableMediaFiles.Count > 0 ? true : false;
            SortMethodEnable = AvailableMediaFiles.Count == 0 ? false : true;
            ZoomEnable = AvailableMediaFiles.Count == 0 ? false : true;
            m_bSurpass = false;
            // A different key is reset to nameasc through the setter, which sorts without raising
            // SortCompleted; an unchanged key sorts here and raises it only if the order moved.
            if (SortMethod.ToString() != "nameasc")
            {
                SortMethod = "nameasc";
            }
            else
            {
                if (Sort(SortMethod))
                {
                    FireSortCompletedEvent();
                }
            }
        }


        private void FireRefreshStartedEvent()
        {
            if (this.RefreshStarted != null)
            {
                this.RefreshStarted(this, EventArgs.Empty);
            }
        }

        private void FireBrowseStartedEvent()
        {
            if (this.BrowseStarted != null)
            {
                this.BrowseStarted(this, EventArgs.Empty);
            }
        }

        private void FireBrowseCompletedEvent()
        {
            if (this.BrowseCompleted != null)
            {
                this.BrowseCompleted(this, new EventArgs());
            }
        }

        private void FireStopBrowseEvent()
        {
            if (this.StopBrowse != null)
            {
                this.StopBrowse(this, new EventArgs());
            }
        }

        private void FireSelectedCompletedEvent()
        {
            if (this.SelectedCompleted != null)
            {
                this.SelectedCompleted(this, new EventArgs());
            }
        }

        private void FireSortCompletedEvent()
        {
            if (this.SortCompleted != null)
            {
                this.SortCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only Add is handled; removals, moves and resets in the folder's list leave
        /// MediaFileCollection and the selection untouched.
        /// </summary>
        private void MediaFileCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (MediaFile file in e.NewItems)
                    {
                        OnMediaFileBrowsing(file);
                    }
                    break;
            }
        }

        /// <summary>
        /// Decides the initial selection of a newly found file, then adds it to the shown list and
        /// starts watching it.
        /// </summary>
        private void OnMediaFileBrowsing(MediaFile file)
        {
            // Redirect the media file to event subscriber which will handles the 
            // number of file restrictions.
            MediaFileBrowsingEventArgs fileBrowsingEventArgs =
                new MediaFileBrowsingEventArgs(file.FullPath);
            if (ServiceLocator.Current != null)
            {
                 IEventAggregator eventAggregator =
                    ServiceLocator.Current.GetService<IEventAggregator>();

                Event<MediaFileBrowsingEventArgs> aggregatedEvent = eventAggregator.GetEvent<Event<MediaFileBrowsingEventArgs>>();

                // Subscribers decide on the args object whether the file starts selected, for
                // example to respect a limit on file count.
                aggregatedEvent.Publish(fileBrowsingEventArgs);

                // This assignment happens before the PropertyChanged handler is attached below, so
                // the initial selection does not push the file into the tray.
                file.Selected = fileBrowsingEventArgs.Selected;
            }


            if (file.Selected)
            {
                // Files chosen here are recorded in the selected list directly, since the Selected
                // handler is not yet listening.
                this.m_SelectedFileCollection.Add(file);
            }

            if (file.Thumbnail == null)
            {
                // A file with no thumbnail is shown with the corrupted-image resource instead of
                // an empty tile.
                file.Thumbnail = Resources.CorruptedImage;
            }
            MediaFileCollection.Add(file);
            file.PropertyChanged += MediaFile_PropertyChanged;
        }

        private void MediaFile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Everything is ignored while the guard is set, which is how bulk updates in
            // DoSelectAll and the completion handler stay silent.
            if (m_bSurpass) return;

            if (e.PropertyName == "Selected")
            {
                OnMediaFileSelectionChanged((MediaFile)sender);
                return;
            }
            else if (e.PropertyName == "Available")
            {
                // An availability change alters the available count, so the select-all checkbox is
                // recomputed with DoSelectAll muted.
                if (!m_bSurpass)
                {
                    m_bSurpass = true;
                    SelectAll = m_SelectedFileCollection.Count == AvailableMediaFiles.Count && AvailableMediaFiles.Count > 0 ? true : false;
                    m_bSurpass = false;
                }
            }
        }

        /// <summary>
        /// Mirrors one file's Selected flag into the selected list and the tray, then refreshes the
        /// select-all checkbox.
        /// </summary>
        private void OnMediaFileSelectionChanged(MediaFile file)
        {
            if (this.TrayService == null)
            {
                return;
            }
            // The tray name is chosen from the source type: null for images and VideoTray for
            // video; other types leave it unchanged.
            if (this.BrowseModel == SourceMediaType.Image)
            {
                this.TrayService.TrayName = null;
            }
            else if (this.BrowseModel == SourceMediaType.Video)
            {
                this.TrayService.TrayName = "VideoTray";
            }
            ITrayService tray = this.TrayService;

            if (file.Selected)
            {
                //selected MediaFile Collection 
                if (!this.m_SelectedFileCollection.Contains(file))
                {
                    this.m_SelectedFileCollection.Add(file);
                }
                // Only available files not already present by path are added, so tray-originated
                // changes that set Selected do not create duplicates.
                if (!tray.ContainsWithPath(file.FullPath) && file.Available)
                {
                    tray.Add(file.CreateMediaElement());
                }
            }
            else
            {
                if (this.m_SelectedFileCollection.Contains(file))
                {
                    this.m_SelectedFileCollection.Remove(file);
                }
                // Removal is by path, which matches how the tray was checked before adding.
                if (tray.ContainsWithPath(file.FullPath))
                {
                    tray.Remove(file.FullPath);
                }
            }

            if (!m_bSurpass)
            {
                m_bSurpass = true;
                // Guarded so that changing the checkbox here does not select or clear every file
                // through DoSelectAll.
                SelectAll = m_SelectedFileCollection.Count == AvailableMediaFiles.Count && AvailableMediaFiles.Count > 0 ? true : false;
                m_bSurpass = false;
            }
        }

        /// <summary>
        /// Sorts MediaFileCollection in place and reports whether any position changed; a null or
        /// unknown key sorts nothing and yields false.
        /// </summary>
        private bool Sort(object sortByProperty)
        {
            bool sorted = false;
            if (sortByProperty == null)
            {
                return sorted;
            }
            List<MediaFile> beforeItems = new
            List<MediaFile>(this.MediaFileCollection);
            // Lower-cased first, so NameAsc and nameasc choose the same comparer; the ascending
            // keys pass false to the comparer and the descending keys pass true.
            switch (sortByProperty.ToString().ToLower())
            {
                case "nameasc":
                    MediaFileNameComparer ascMediaFileNameComparer = new
                    MediaFileNameComparer(false);
                    this.MediaFileCollection.Sort(ascMediaFileNameComparer);
                    break;
                case "namedesc":
                    MediaFileNameComparer descMediaFileNameComparer = new
                    MediaFileNameComparer(true);
                    this.MediaFileCollection.Sort(descMediaFileNameComparer);
                    break;
                case "dateasc":
                    MediaFileDateTakenComparer ascMediaFileDateTakenComparer =
                    new MediaFileDateTakenComparer(false);
                    this.MediaFileCollection.Sort(ascMediaFileDateTakenComparer);
                    break;
                case "datedesc":
                    MediaFileDateTakenComparer descMediaFileDateTakenComparer =
                    new MediaFileDateTakenComparer(true);
                    this.MediaFileCollection.Sort(descMediaFileDateTakenComparer);
                    break;
            }
            // Compares item by item against the snapshot; for [b, a] sorted by nameasc the result
            // is [a, b], position 0 differs, so the method returns true.
            for (int i = 0; i < this.MediaFileCollection.Count; i++)
            {
                if (beforeItems[i] != this.MediaFileCollection[i])
                {
                    sorted = true;
                    break;
                }
            }

            return sorted;
        }

        private void OnSelectAll(object state)
        {
            DoSelectAll(true);
        }

        /// <summary>
        /// Selects or clears every available file in bulk and updates the tray in one AddRange or
        /// RemoveRange call instead of one call per file.
        /// </summary>
        internal void DoSelectAll(bool selected)
        {
            // Does nothing while muted or when no tray is attached, which is what lets the
            // SelectAll setter be used to update the checkbox alone.
            if (m_bSurpass || this.TrayService == null)
            {
                return;
            }
            // Shares the lock with BrowseFolder, so a bulk selection cannot run while the current
            // folder is being switched.
            lock (this)
            {
                ObservableObjectCollection<MediaElement> elements = new ObservableObjectCollection<MediaElement>();
                if (this.BrowseModel == SourceMediaType.Image)
                {
                    this.TrayService.TrayName = null;
                }
                else if (this.BrowseModel == SourceMediaType.Video)
                {
                    this.TrayService.TrayName = "VideoTray";
                }
                ITrayService tray = this.TrayService;
                // The selected list is rebuilt from scratch: all available files when selecting,
                // empty when clearing.
                m_SelectedFileCollection.ClearItems();
                if (selected)
                {
                    m_SelectedFileCollection.AddRange(AvailableMediaFiles);
                    foreach (MediaFile file in MediaFileCollection)
                    {
                        if (file.Available)
                        {
                            // Each flag is set with the guard on, so MediaFile_PropertyChanged
                            // does not also add the file to the tray one by one.
                            m_bSurpass = true;
                            file.Selected = selected;
                            m_bSurpass = false;
                            if (!tray.ContainsWithPath(file.FullPath) && file.Available)
                            {
                                elements.Add(file.CreateMediaElement());
                            }
                        }
                    }
                    tray.AddRange(elements);
                }
                else
                {
                    foreach (MediaFile file in MediaFileCollection)
                    {
                        if (file.Available)
                        {
                            m_bSurpass = true;
                            file.Selected = selected;
                            m_bSurpass = false;
                            if (tray.ContainsWithPath(file.FullPath))
                            {
                                // The tray's own element is collected, so RemoveRange gets the
                                // instances the tray holds rather than newly created ones.
                                elements.Add(tray.GetWithPath(file.FullPath));
                            }
                        }
                    }
                    tray.RemoveRange(elements);
                }
            }
        }

        /// <summary>
        /// Handles tray changes made elsewhere: each added or removed element sets Selected on the
        /// file with the same path, which then flows through OnMediaFileSelectionChanged.
        /// </summary>
        private void OnTrayElementsChanged(MediaElementChangedEventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }
            MediaElement element;
            foreach (object item in e.Elements)
            {
                element = (MediaElement)item;
                foreach (MediaFile file in this.MediaFileCollection)
                {
                    if (element.Path == file.FullPath)
                    {
                        // Not muted, so the selected list and checkbox follow; the tray check in
                        // OnMediaFileSelectionChanged keeps an added element from being added
                        // again.
                        file.Selected = e.IsMediaElementIsAdded;
                        break;
                    }
                }
            }
            IMediaElementTray mediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            if (mediaElementTray != null)
            {
                // Remaining room in the tray; for example a maximum of 50 with 12 elements present
                // gives 38.
                MaxSelectNumber = mediaElementTray.MaxNumber - mediaElementTray.MediaElements.Count;
            }
        }

        /// <summary>
        /// The loop only checks that a file with the same path is shown; the flag is then set on
        /// the passed object itself, and nothing happens when no path matches.
        /// </summary>
        internal void SelectFile(MediaFile selectFile, bool selected)
        {
            if (selectFile != null)
            {
                foreach (MediaFile mediaFile in this.MediaFileCollection)
                {
                    if (selectFile.FullPath == mediaFile.FullPath)
                    {
                        selectFile.Selected = selected;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the tree item to select at start-up; it needs the workbench service and returns
        /// without selecting anything when it is missing.
        /// </summary>
        internal void LoadBrowseTreeListSelection()
        {
            if (this.PathSaver == null) return;
            string contentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string browseFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            try
            {
                if (this.BrowseModel == SourceMediaType.Video)
                {
                    // For video sources the shell's videos folder replaces the pictures folder;
                    // any failure here just drops this candidate.
                    browseFolder = ShellItem.GetShellItem(ShellItem.SpecialFolder.MyVideos).Path;
                }
            }
            catch (Exception)
            {
                browseFolder = null;
            }
            if (browseFolder != null && !Directory.Exists(browseFolder))
            {
                browseFolder = null;
            }
            string defaultFolder = browseFolder;
            // The desktop is preferred; the pictures or videos folder is the fallback only when
            // the desktop path does not exist.
            if (contentFolder != null)
            {
                defaultFolder = contentFolder;
                if (!Directory.Exists(defaultFolder))
                {
                    defaultFolder = browseFolder;
                }
            }

            if (defaultFolder == null || defaultFolder.Length == 0)
            {
                // With neither folder available, the first root item is expanded and selected
                // instead.
                this.m_SourceTreeViewModel.FirstGeneration[0].IsExpanded = true;
                this.m_SourceTreeViewModel.SelectedItem = this.m_SourceTreeViewModel.FirstGeneration[0] as FolderTreeViewItemModel;
                return;
            }

            FolderTreeViewItemModel desktopTreeViewItemModel;
            foreach (TreeViewItemModel rootTreeViewItemModel in this.m_SourceTreeViewModel.FirstGeneration)
            {
                desktopTreeViewItemModel = rootTreeViewItemModel as FolderTreeViewItemModel;
                // Whichever folder was chosen above, selection goes to the root item whose folder
                // is a DesktopMediaFolder; if none exists, nothing is selected.
                if (desktopTreeViewItemModel.MediaFolder is DesktopMediaFolder)
                {
                    desktopTreeViewItemModel.IsExpanded = true;
                    this.m_SourceTreeViewModel.SelectedItem = desktopTreeViewItemModel;
                    break;
                }
            }
        }

        private void AddRecentFolderToSettings(MediaFolder selectFolder)
        {
            // Saves the folder just browsed as the default browse path, only when the workbench
            // service exists.
            if (this.PathSaver == null) return;
            string strNewRecentFolder = selectFolder.FullPath;
            this.PathSaver.DefaultBrowsePath = strNewRecentFolder;
        }

        internal SourceTreeViewModel SourceTreeViewModel
        {
            get { return m_SourceTreeViewModel; }
        }

        public string FolderPath
        {
            get { return m_FolderPath; }
            set
            {
                if (m_FolderPath != value)
                {
                    m_FolderPath = value;
                    RaisePropertyChanged("FolderPath");
                }
            }
        }

        public ObservableObjectCollection<MediaFile> MediaFileCollection
        {
            get
            {
                // Created lazily so readers never get null, even before any folder has been
                // browsed.
                if (m_CurrentMediaFileCollection == null)
                {
                    m_CurrentMediaFileCollection = new ObservableObjectCollection<MediaFile>();
                }
                return m_CurrentMediaFileCollection;
            }
            set
            {
                if (m_CurrentMediaFileCollection != value)
                {
                    m_CurrentMediaFileCollection = value;
                    RaisePropertyChanged("MediaFileCollection");
                }
            }
        }

        /// <summary>
        /// Recomputed on every read: the same instance is cleared and refilled with the files whose
        /// Available flag is set, so each read costs a pass over MediaFileCollection.
        /// </summary>
        private ObservableObjectCollection<MediaFile> AvailableMediaFiles
        {
            get
            {
                if (m_AvailableMediaFiles != null)
                {
                    m_AvailableMediaFiles.Clear();
                    foreach (MediaFile file in MediaFileCollection)
                    {
                        if (file.Available)
                        {
                            m_AvailableMediaFiles.Add(file);
                        }
                    }
                }
                return m_AvailableMediaFiles;
            }
            set
            {
                if (m_AvailableMediaFiles != value)
                {
                    m_AvailableMediaFiles = value;
                }
            }
        }

        public ObservableObjectCollection<MediaFile> SelectedFileCollection
        {
            get
            {
                if (m_SelectedFileCollection == null)
                {
                    m_SelectedFileCollection = new ObservableObjectCollection<MediaFile>();
                }
                return m_SelectedFileCollection;
            }
            set
            {
                if (m_SelectedFileCollection != value)
                {
                    m_SelectedFileCollection = value;
                    RaisePropertyChanged("SelectedFileCollection");
                }
            }
        }

        public bool SelectAll
        {
            get { return m_SelectAll; }
            set
            {
                if (m_SelectAll != value)
                {
                    m_SelectAll = value;
                    // Runs before the change notification, so listeners see the files and tray
                    // already updated; while the guard is set only the flag and notification
                    // change.
                    DoSelectAll(m_SelectAll);
                    RaisePropertyChanged("SelectAll");
                }
            }
        }

        public bool SelectAllEnable
        {
            get { return m_SelectAllEnable; }
            set
            {
                if (m_SelectAllEnable != value)
                {
                    m_SelectAllEnable = value;
                    RaisePropertyChanged("SelectAllEnable");
                }
            }
        }

        public object SortMethod
        {
            get { return m_SortMethod; }
            set
            {
                // Null is ignored, and a value counts as new by reference, since both sides are
                // typed as object.
                if (m_SortMethod != value&&value!=null)
                {
                    m_SortMethod = value;
                    // Sorts at once but, unlike the completion path, never raises SortCompleted.
                    Sort(m_SortMethod);
                    RaisePropertyChanged("SortMethod");
                }
            }
        }

        public bool SortMethodEnable
        {
            get { return m_SortMethodEnable; }
            set
            {
                if (m_SortMethodEnable != value)
                {
                    m_SortMethodEnable = value;
                    RaisePropertyChanged("SortMethodEnable") ;
                }
            }
        }

        public bool ZoomEnable
        {
            get { return m_ZoomEnable; }
            set
            {
                if (m_ZoomEnable != value)
                {
                    m_ZoomEnable = value;
                    RaisePropertyChanged("ZoomEnable");
                }
            }
        }

        public double ItemDelta
        {
            get { return m_ItemDelta; }
            set
            {
                if (m_ItemDelta != value)
                {
                    m_ItemDelta = value;
                    RaisePropertyChanged("ItemDelta");
                }
            }
        }
        public int MaxSelectNumber
        {
            get { return m_MaxSelectNumber; }
            set
            {
                if (m_MaxSelectNumber != value)
                {
                    m_MaxSelectNumber = value;
                    RaisePropertyChanged("MaxSelectNumber");
                }
            }
        }

        /// <summary>
        /// Connects to the tray: sets each shown file's Selected from tray membership, then starts
        /// listening for tray changes.
        /// </summary>
        public void AttachMediaElementTray()
        {
            if (this.TrayService == null)
            {
                return;
            }
            if (this.BrowseModel == SourceMediaType.Image)
            {
                this.TrayService.TrayName = null;
            }
            else if (this.BrowseModel == SourceMediaType.Video)
            {
                this.TrayService.TrayName = "VideoTray";
            }
            ITrayService tray = this.TrayService;
            foreach (MediaFile file in MediaFileCollection)
            {
                // Not muted, so each change runs OnMediaFileSelectionChanged; files already in the
                // tray are not added twice, and files outside it are removed from the selected
                // list.
                file.Selected = tray.ContainsWithPath(file.FullPath);
            }
            
            // Subscribe media element colleciton changed event of MediaElementTray.
            IEventAggregator eventAggregator =
                    ServiceLocator.Current.GetService<IEventAggregator>();

            Event<MediaElementChangedEventArgs> aggregatedEvent =
                eventAggregator.GetEvent<Event<MediaElementChangedEventArgs>>();

            // Must be balanced by DetachMediaElementTray, which removes this same handler.
            aggregatedEvent.Subscribe(OnTrayElementsChanged);
        }

        /// <summary>
        /// Undoes AttachMediaElementTray: cancels an unfinished scan, empties the shown and
        /// selected lists and stops listening for tray changes.
        /// </summary>
        public void DetachMediaElementTray()
        {
            //Cancel current browse action.
            if (m_CurrentMediaFolder != null && !m_CurrentMediaFolder.IsBrowseCompleted)
            {
                m_CurrentMediaFolder.CancelBrowseMedias();
                try
                {
                    // Unhooked so a cancelled scan that still completes does not reset sorting and
                    // controls on emptied lists; errors here are ignored.
                    m_CurrentMediaFolder.BrowseCompleted -= m_CurrentMediaFolder_BrowseCompleted;
                }
                catch (Exception)
                {
                }
            }
            if (m_SelectedFileCollection != null)
            {
                // Cleared directly, without touching file flags or the tray, so tray contents stay
                // as they are after detaching.
                m_SelectedFileCollection.Clear();
            }
            if (m_CurrentMediaFileCollection != null)
            {
                m_CurrentMediaFileCollection.Clear();
            }
            // Unsubscribe media element colleciton changed event of MediaElementTray.
            IEventAggregator eventAggregator =
                    ServiceLocator.Current.GetService<IEventAggregator>();

            Event<MediaElementChangedEventArgs> aggregatedEvent =
                eventAggregator.GetEvent<Event<MediaElementChangedEventArgs>>();

            aggregatedEvent.Unsubscribe(OnTrayElementsChanged);
        }
    }
}
