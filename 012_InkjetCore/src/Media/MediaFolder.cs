/*
 * Base class for folders of media files. A subclass supplies the raw listing, file creation,
 * loading, sorting and thumbnails, and the folder's MediaLibrary decides which paths are supported
 * and manages subfolders. BrowseMedias fills MediaFiles synchronously on the caller's thread.
 * BeginBrowseMedias captures a dispatcher and starts a worker thread that lists, sorts and loads
 * files. The worker adds each loaded file to MediaFiles through the dispatcher, then raises
 * BrowseCompleted. CancelBrowseMedias signals the worker through a volatile stop flag and waits
 * for it while pumping messages. The two volatile flags and m_BrowseThread are the only state the
 * worker and the caller share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Inkjet.Core.Events;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System.Runtime.CompilerServices;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// Represents a image folder.
    /// </summary>
    public abstract class MediaFolder : MediaItem
    {
        #region Constructors

        /// <summary>
        /// Folders are browsable by default. The subfolder collection is owned by this folder from
        /// the start, while MediaFiles is created lazily on first read.
        /// </summary>
        protected MediaFolder(string name, string path,
            MediaFolder parent, MediaLibrary library)
            : base(name, path, parent)
        {
            this.Browsable = true;
            this.Library = library;
            m_SubFolders = new MediaFolderCollection(this);
        }

        #endregion

        #region Fields

        private readonly MediaFolderCollection m_SubFolders;
        private MediaFileCollection m_SourceFiles;

        #endregion

        #region Singleton

        /// <summary>
        /// Shared placeholder with an empty name and path and no library. Its browse hooks throw
        /// NotSupportedException, CreateThumbnail returns null with a ratio of 1.0, and
        /// HasSubFolders is false because Library is null.
        /// </summary>
        public static readonly MediaFolder Dummy = new DummyMediaFolder();

        private class DummyMediaFolder : MediaFolder
        {
            internal DummyMediaFolder()
                : base(String.Empty, String.Empty, null, null) { }

            protected override string[] GetMediaFileList()
            {
                throw new NotSupportedException();
            }

            protected override MediaFile CreateMediaFile(int index,
                string filePath)
            {
                throw new NotSupportedException();
            }

            protected override void SortMediaFileList(List<MediaFile> fileList)
            {
                throw new NotSupportedException();
            }

            protected override Bitmap ExtractThumbnail(MediaFile file)
            {
                throw new NotSupportedException();
            }

            public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
            { 
                zoomRatio = 1.0;
                return null;
            }

            protected override void LoadMediaFile(int index, MediaFile file)
            {
                throw new NotSupportedException();
            }

            public override List<MediaFolder> CreateMediaFolderHierarchyByPath(string path)
            {
                throw new NotSupportedException();
            }
        }


        #endregion

        #region Delegates

        /// <summary>
        /// Lets MediaFileCreated be passed to the dispatcher's Invoke with the file boxed as
        /// object.
        /// </summary>
        private delegate void MediaFileBrowsedHandler(object image);

        #endregion

        #region Public Events

        /// <summary>
        /// Raised once per threaded browse, after the list is sorted and before any file is loaded,
        /// with the full list of created files.
        /// </summary>
        public event EventHandler<MediaFileListEventArgs> MediaFileListPopulating;

        /// <summary>
        /// Raised at the end of BrowseMedias when the raw listing was non-empty, at the end of a
        /// threaded browse that was not stopped, and by CancelBrowseMedias after it ends a running
        /// thread.
        /// </summary>
        public event EventHandler BrowseCompleted;

        #endregion

        #region Public Properties

        public bool Browsable { get; protected set; }

        public bool Visible { get; set; }

        public SortMethods SortMethod { get; set; }

        public MediaLibrary Library { get; private set; }

        public Bitmap Icon { get; set; }

        public MediaFolderCollection SubFolders
        {
            get { return m_SubFolders; }
        }

        /// <summary>
        /// The setter clears the outgoing collection before replacing it. Assigning the current
        /// collection back to itself therefore leaves it empty.
        /// </summary>
        public MediaFileCollection MediaFiles
        {
            get
            {
                if (m_SourceFiles == null)
                { m_SourceFiles = new MediaFileCollection(this); }

                return m_SourceFiles;
            }

            set
            {
                if (m_SourceFiles != null)
                { m_SourceFiles.Clear(); }

                m_SourceFiles = value;
            }
        }

        /// <summary>
        /// With no library this is false. Otherwise the library decides.
        /// </summary>
        public virtual bool HasSubFolders
        {
            get
            {
                if (this.Library == null)
                { return false; }

                return this.Library.HasSubFolders(this);
            }
        }

        /// <summary>
        /// Set by the threaded browse and by CancelBrowseMedias. The synchronous BrowseMedias does
        /// not change it.
        /// </summary>
        public bool IsBrowseCompleted
        {
            get { return m_BrowseComplete; }
        }

        #endregion

        #region Methods

        public virtual bool RefreshSubFolders()
        {
            return this.Library.RefreshSubFolders(this);
        }

        protected abstract string[] GetMediaFileList();

        /// <summary>
        /// The index passed to CreateMediaFile and LoadMediaFile is the file's position in the raw
        /// listing, counting unsupported entries. For example, with ["a.txt", "b.jpg"] and only
        /// .jpg supported, b.jpg receives index 1. This path neither sorts nor raises
        /// MediaFileListPopulating.
        /// </summary>
        public void BrowseMedias()
        {
            MediaFiles.Clear();

            string[] fileList = GetMediaFileList();

            if (fileList.Length > 0)
            {
                // Each file is loaded right after it is created, as online folders need.
                List<MediaFile> imageFileList = new List<MediaFile>();

                for (int i = 0; i < fileList.Length; i++)
                {
                    if (IsSupportedFile(fileList[i]))
                    {
                        MediaFile imageFile = CreateMediaFile(i, fileList[i]);
                        LoadMediaFile(i, imageFile);
                        imageFileList.Add(imageFile);
                    }
                }

                // Files are added in one AddRange after all of them are loaded, so the collection
                // never holds a half-loaded file.
                if (imageFileList.Count > 0)
                { MediaFiles.AddRange(imageFileList); }

                OnBrowseCompleted();
            }
        }

        #region Async Methods

        /// <summary>
        /// Does nothing unless a browse thread is alive.
        /// </summary>
        public void CancelBrowseMedias()
        {
            LoggerManager.Default.WriteLog("CancelBrowseMedias " + this.FullPath, 1, Inkjet.Diagnostics.Logging.LogCategory.Debug, null);

            if (m_BrowseThread != null && m_BrowseThread.IsAlive)
            {
                // The worker checks this flag between steps and returns without raising
                // BrowseCompleted, so this method raises the event itself further down.
                m_bStopFlag = true;
                
                HiPerfTimer timer = new HiPerfTimer();
                timer.Start();
                // Application.DoEvents keeps the UI thread pumping messages. The worker may be
                // inside a dispatcher Invoke that returns only once this thread processes
                // messages, and blocking here without pumping would leave both threads waiting.
                while ( m_BrowseThread.IsAlive)
                {
                    // Once timer.Peek() exceeds 5.0, the thread is aborted and the wait ends. An
                    // exception from Abort is logged, and the loop still breaks.
                    if (timer.Peek() > 5.0)
                    {
                        try
                        {
                            m_BrowseThread.Abort();
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex.ToString(), 2, LogCategory.Exception, this);
                        }
                        break;
                    }
                    Application.DoEvents();
                }
                m_BrowseThread = null;

                // The event is raised before m_BrowseComplete is set. Any worker still running
                // after an abort sees the flag and stops adding files.
                this.OnBrowseCompleted();
                m_BrowseComplete = true;
            }
        }
        public void BeginBrowseMedias()
        {
            LoggerManager.Default.WriteLog("BeginBrowseMedias " + this.FullPath, 1, Inkjet.Diagnostics.Logging.LogCategory.Debug, this);
       
            // A new dispatcher is created on the calling thread for each browse. The worker
            // compares against it with CheckAccess to decide whether to marshal each addition.
            m_Dispatcher = DispatcherProxy.CreateDispatcher();

            if (m_Handler == null)
            { m_Handler = new MediaFileBrowsedHandler(MediaFileCreated); }

            m_BrowseComplete = false;
            // Clearing happens before the thread starts, so the worker never races with this
            // clear.
            MediaFiles.Clear();
            
            m_BrowseThread = new Thread(InnerBrowseThread);
            m_BrowseThread.Name = "InnerBrowseThread";
            // SetApartmentState must be called before Start, and the worker runs in a
            // single-threaded apartment.
            m_BrowseThread.SetApartmentState(ApartmentState.STA);
            m_BrowseThread.Start();
        }

        private Thread m_BrowseThread;
        /// <summary>
        /// Exceptions from the browse are logged here instead of escaping the thread, since an
        /// unhandled exception on a worker thread would end the process.
        /// </summary>
        private void InnerBrowseThread()
        {
            m_bStopFlag = false;
            try
            {
                BrowseMediasAsync();
            }
            catch (Exception ex)
            { LoggerManager.Write(ex.ToString(), 2, LogCategory.Exception, this); }
        }

        /// <summary>
        /// The stop flag is checked before and after each slow step, namely listing, creating,
        /// waiting for the UI and loading each file. A stop anywhere returns silently.
        /// </summary>
        private void BrowseMediasAsync()
        {
            if (m_bStopFlag)
            {
                return;
            }

            string[] fileList = GetMediaFileList();

            if (m_bStopFlag)
            {
                return;
            }
            // Files are only created here. Loading happens one at a time in the loop below, so the
            // populating event can see the whole list early.
            List<MediaFile> imageFileList = OnGetMediaFileList(ref fileList);
            LoggerManager.Default.WriteLog("File list created", 3, LogCategory.Debug, null);
            // A view takes the list only once its window exists, which a browse begun before the
            // main window is shown (a command-line start) reaches first: a call through the
            // dispatcher returns once the UI thread runs its message loop.
            if (m_Dispatcher != null && !m_Dispatcher.CheckAccess())
            {
                m_Dispatcher.Invoke(new MethodInvoker(delegate { }));
            }
            if (m_bStopFlag)
            {
                return;
            }
            

            // Handlers see the sorted list before any file has been loaded.
            this.RaiseMediaFileListPopulating(imageFileList);

            // The loop also ends when m_BrowseComplete becomes true, which CancelBrowseMedias
            // sets.
            for (int i = 0; !m_BrowseComplete
                && i < imageFileList.Count; i++)
            {
                if (m_bStopFlag)
                {
                    return;
                }
                LoggerManager.Default.WriteLog("LoadMediaFile " + imageFileList[i].FullPath, 4, LogCategory.Debug, null);

                // Loading runs on the worker thread. Only the addition to MediaFiles and
                // OnMediaFileCreated are marshaled to the dispatcher's thread.
                this.LoadMediaFile(i, imageFileList[i]);

                if (m_bStopFlag)
                {
                    return;
                }
                if (!m_BrowseComplete)
                {
                    if (m_Dispatcher != null
                        && !m_Dispatcher.CheckAccess())
                    {
                        m_Dispatcher.Invoke(m_Handler, imageFileList[i]);
                    }
                    else
                    { this.MediaFileCreated(imageFileList[i]); }
                }
            }
            if (m_bStopFlag)
            {
                return;
            }
            // BrowseCompleted is raised here on the worker thread, not through the dispatcher.
            this.OnBrowseCompleted();
            m_BrowseComplete = true;
        }


        #endregion

        /// <summary>
        /// A null or empty listing gives an empty list. Indexes are raw positions, as in
        /// BrowseMedias. The ref parameter allows an override to replace the listing, although this
        /// base version leaves it unchanged.
        /// </summary>
        protected virtual List<MediaFile> OnGetMediaFileList(ref string[] fileList)
        {
            List<MediaFile> imageFileList = new List<MediaFile>();
            if (fileList != null && fileList.Length > 0)
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    if (IsSupportedFile(fileList[i]))
                    { imageFileList.Add(CreateMediaFile(i, fileList[i])); }
                }
            }
            return imageFileList;
        }

        private void MediaFileCreated(object image)
        {
            this.MediaFileCreated((MediaFile)image);
        }

        /// <summary>
        /// The file is added before the hook runs, so OnMediaFileCreated sees it already in
        /// MediaFiles.
        /// </summary>
        private void MediaFileCreated(MediaFile file)
        {
            this.MediaFiles.Add(file);

            this.OnMediaFileCreated(file);
        }

        /// <summary>
        /// Override this method to perform additional operation when a new image is created.
        /// </summary>
        protected virtual void OnMediaFileCreated(MediaFile image)
        { 
        }

        private void CalculateThumbnail(object image)
        {
            MediaFile imageFile = (MediaFile)image;
            imageFile.Thumbnail = ExtractThumbnail(imageFile);
        }

        /// <summary>
        /// The handler is copied to a local variable, so an unsubscribe between the null check and
        /// the call cannot leave a null delegate.
        /// </summary>
        protected virtual void OnBrowseCompleted()
        {
            EventHandler handler = this.BrowseCompleted;
            if (handler != null)
            {
                EventArgs e = new EventArgs();
                handler(this, e);
            }
        }

        /// <summary>
        /// Dereferences Library, so a folder created without a library cannot filter files this
        /// way.
        /// </summary>
        protected virtual bool IsSupportedFile(string filePath)
        {
            return Library.IsSupportedMediaFile(filePath);
        }

        /// <summary>
        /// Sorting happens whether or not anyone subscribes. The event arguments wrap the same list
        /// that the browse loop then walks.
        /// </summary>
        protected virtual void RaiseMediaFileListPopulating(List<MediaFile> fileList)
        {
            SortMediaFileList(fileList);

            EventHandler<MediaFileListEventArgs> handler = this.MediaFileListPopulating;
            if (handler != null)
            {
                MediaFileListEventArgs e = new MediaFileListEventArgs(fileList);
                handler(this, e);
                fileList = e.FileList;
            }
        }

        protected abstract void SortMediaFileList(List<MediaFile> fileList);

        /// <summary>
        /// The index is the file's position in the raw listing, including unsupported entries that
        /// were skipped.
        /// </summary>
        protected abstract MediaFile CreateMediaFile(int index, string filePath);

        protected abstract void LoadMediaFile(int index, MediaFile file);

        protected abstract Bitmap ExtractThumbnail(MediaFile file);

        /// <summary>
        /// Creates a thumbnail bitmap for the folder.
        /// </summary>
        /// <param name="size">The desired size of the thumbnail in logcal coordinates.</param>
        /// <returns>The thumbnail bitmap with the given size. If this item doesn't support this method
        /// null is returned.</returns>
        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1.0;
            return null;
        }

        /// <summary>
        /// Returns null here. Subclasses that can rebuild a folder chain from a path override this.
        /// </summary>
        public virtual List<MediaFolder> CreateMediaFolderHierarchyByPath(string path)
        { return null; }

        #endregion

        #region Browse Operation

        #region Fields

        /// <summary>
        /// Replaced by each BeginBrowseMedias call. It is null until the first threaded browse, and
        /// in that case the worker adds files directly.
        /// </summary>
        private DispatcherProxy m_Dispatcher;
        private MediaFileBrowsedHandler m_Handler;
        /// <summary>
        /// Volatile, because the worker reads it while the UI thread writes it during cancellation,
        /// without any lock.
        /// </summary>
        private volatile bool m_BrowseComplete;
        #endregion

        #region OtherStuff

        /// <summary>
        /// Set by CancelBrowseMedias, and cleared by the worker at its own start.
        /// </summary>
        private volatile bool m_bStopFlag;
        #endregion

        #endregion

        #region Compare

        /// <summary>
        /// Two folders are equal when their FullPath strings match exactly, whatever their concrete
        /// subclass.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = false;
            MediaFolder other = obj as MediaFolder;
            if (other != null)
            {
                if (this.FullPath == other.FullPath)
                {
                    ret = true;
                }
            }

            return ret;
        }
        #endregion

        #region SortMethods Enum

        public enum SortMethods
        {
            FileNameAsc,
            FileNameDesc,
            DateTakenAsc,
            DateTakenDesc
        }
        #endregion
    }
}
