/*
 * Presents Picasa albums as a media library. A root folder with an empty path lists albums as
 * subfolders. Each album folder, whose path is the album Id, lists its photos as virtual paths of
 * the form albumId#photoId. Lookups go through a static PicasaManager, so browsing can trigger a
 * session check or a login dialog. PicasaImageSource downloads full photos into a temp folder tied
 * to the product version, records which photo Ids have a local file, and deletes that file when
 * the element is disposed; thumbnails are fetched into memory only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Inkjet.Picasa.Properties;

namespace Inkjet.Picasa
{
    /// <summary>
    /// An empty FullPath marks the root folder; any other FullPath is used as an album Id.
    /// </summary>
    internal class PicasaMediaFolder : MediaFolder
    {
        #region Constructors

        public PicasaMediaFolder(string name, string path, MediaFolder parent, MediaLibrary library)
            : base(name, path, parent, library)
        {
        }

        #endregion

        #region Properties

        public override string DisplayPath { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// For album A with photos p1 and p2, this returns A#p1 and A#p2. Each photo is cached
        /// under its path, so later GetPhoto calls for those paths need no network request.
        /// </summary>
        protected override string[] GetMediaFileList()
        {
            // Create internal photo list if null - first call for the method
            if (string.IsNullOrEmpty(FullPath))
            {
                // No file list need for a photo acync container folder
                return new string[0];
            }

            var photos = m_PicasaManager.GetPhotoList(FullPath);
            var fileList = new string[photos.Count];
            for (var i = 0; i < photos.Count; i++)
            {
                var photo = photos[i];
                fileList[i] = FullPath + "#" + photo.Id;
                m_PhotoPathMapping[fileList[i]] = photo;
            }
            return fileList;
        }

        /// <summary>
        /// Subfolders are cleared first so repeated refreshes do not duplicate albums. Album
        /// folders return with no subfolders, which matches HasSubFolders in the library.
        /// </summary>
        public override bool RefreshSubFolders()
        {
            SubFolders.Clear();
            if (!string.IsNullOrEmpty(FullPath)) return true;
            var pAlbums = m_PicasaManager.GetAlbumList();
            MediaFolder albumFolder;
            foreach (var s in pAlbums)
            {
                albumFolder = CreatePicasaFolder(s);
                SubFolders.Add(albumFolder);
            }
            return true;
        }

        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            fileList.Sort(new FileComparerByName());
        }
        /// <summary>
        /// Uses the photo stored by the most recent CreateMediaFile call, so this relies on being
        /// called for the file that was just created.
        /// </summary>
        protected override void LoadMediaFile(int index, MediaFile mediaFile)
        {
            mediaFile.DateTaken = m_Photo.Timestamp;
        }

        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            // Stores the photo in m_Photo for LoadMediaFile, and also on the file as its Tag.
            m_Photo = GetPhoto(filePath);
            return new PicasaImageMediaFile(m_Photo, this) { Tag = m_Photo };
        }

        /// <summary>
        /// Any path that resolves to a photo, from the cache or from the manager, counts as
        /// supported.
        /// </summary>
        protected override bool IsSupportedFile(string filePath)
        {
            var photo = GetPhoto(filePath);
            return photo != null;
        }

        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            var imageFile = file as PicasaImageMediaFile;
            if (imageFile == null)
            {
                return null;
            }

            var photo = imageFile.Photo;
            if (photo == null)
            {
                return null;
            }

            int maxWidth       = int.MaxValue;
            string purl = string.Empty;
            // Keeps the thumbnail with the smallest width. With widths 288, 72 and 144, the loop
            // ends on 72. On equal widths the first one seen is kept, because ties are skipped. If
            // there are no thumbnails, purl stays empty.
            foreach (var thumb in photo.ThumbnailUrls)
            {
                if (thumb.Key.Width >= maxWidth)
                {
                    continue;
                }

                maxWidth = thumb.Key.Width;
                purl = thumb.Value;
            }
            try
            {
                // The thumbnail is downloaded and decoded in memory; no temp file is written for
                // it. Download or decode errors are logged and give null.
                using (var webClient = new WebClient())
                {
                    byte[] bytes = webClient.DownloadData(purl);
                    var stream = new MemoryStream(bytes);
                    return new Bitmap(stream);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return null;
            }
        }

        #region Utility

        private MediaFolder CreatePicasaFolder(PicasaAlbum album)
        {
            // The album Id becomes FullPath, which is what GetMediaFileList later passes to the
            // manager; the title is only for display.
            var albumFolder = new PicasaMediaFolder(album.Title, album.Id, this, Library)
            {
                DisplayPath = album.Title
            };
            return albumFolder;
        }

        /// <summary>
        /// Paths from GetMediaFileList come from the cache. Any other path must split on '#' into
        /// exactly two parts, so a string with no '#' or with more than one gives null. For A#p1,
        /// the manager is asked for album A, photo p1.
        /// </summary>
        private PicasaPhoto GetPhoto(string photoPath)
        {
            if (m_PhotoPathMapping.ContainsKey(photoPath))
            {
                return m_PhotoPathMapping[photoPath];
            }

            var path = photoPath.Split(new[] { '#' });
            if (path.Length != 2)
            {
                return null;
            }
            var albumId = path[0];
            var photoId = path[1];
            return m_PicasaManager.GetPhoto(albumId, photoId);
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Entries are added or overwritten but not removed in this class, so photos from earlier
        /// listings stay resolvable.
        /// </summary>
        private readonly Dictionary<string, PicasaPhoto> m_PhotoPathMapping = 
            new Dictionary<string, PicasaPhoto>();
        private PicasaPhoto m_Photo;
        /// <summary>
        /// Static, so all folders share one manager and, through it, one session.
        /// </summary>
        private static readonly PicasaManager m_PicasaManager = new PicasaManager();

        #endregion
    }

    /// <summary>
    /// Works on each element through its PicasaPhoto property. A photo counts as transferred once
    /// its Id maps to a local temp file in m_TransferredPhotoIds.
    /// </summary>
    internal class PicasaImageSource : IElementSource
    {
        #region Constructors

        /// <summary>
        /// Temp files go in a subfolder of the system temp path named after the assembly's product
        /// version; without an assembly location the name becomes AiOHomeCenter.1.0.0.0.
        /// </summary>
        static PicasaImageSource()
        {
            // Get application version to set temp files version
            var tempPath = Path.GetTempPath();
            var assembly = typeof(PicasaImageSource).Assembly;
            var version = (assembly != null && assembly.Location != null)
                ? System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion
                : "1.0.0.0";
            var subFolder = "AiOHomeCenter." + version;
            m_TempFolder = Path.Combine(tempPath, subFolder);
        }

        #endregion

        #region IElementSource Members

        /// <summary>
        /// When the photo has no local copy yet, the transfer goes through the element's own
        /// ElementSource, and any failure becomes TransferNeededException. The bitmap is then
        /// loaded from the temp file mapped to the photo Id.
        /// </summary>
        public Bitmap GetBitmap(MediaElement element)
        {
            var picasaPhoto = element.Properties["PicasaPhoto"] as PicasaPhoto;
            if (!m_TransferredPhotoIds.ContainsKey(picasaPhoto.Id))
            {
                try
                {
                    // local copy needed
                    var image = element as Inkjet.Core.Media.Image;
                    if (image.ElementSource != null &&
                            image.ElementSource.IsTransferNeeded(image))
                    {
                        image.ElementSource.Transfer(image);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                    throw new TransferNeededException();
                }
            }
            string filePath = m_TransferredPhotoIds[picasaPhoto.Id];
            var bitmap = LoadBitmap(filePath);
            return bitmap;
        }

        /// <summary>
        /// Deletes the temp file if it exists, ignoring errors, and then drops the mapping so the
        /// next use of that photo downloads it again.
        /// </summary>
        public void OnDispose(MediaElement element)
        {
            var picasaPhoto = element.Properties["PicasaPhoto"] as PicasaPhoto;
            if (picasaPhoto == null)
            {
                return;
            }

            var photoId = picasaPhoto.Id;
            if (!m_TransferredPhotoIds.ContainsKey(photoId))
            {
                return;
            }

            var filePath = m_TransferredPhotoIds[photoId];
            if (File.Exists(filePath))
            {
                // Release used temp file from temp folder
                try
                {
                    File.Delete(filePath);
                }
                catch { /* ignore temp file delete error*/ }
            }

            // Remove image media file from temp file list
            m_TransferredPhotoIds.Remove(photoId);
        }

        public bool IsTransferNeeded(MediaElement element)
        {
            // Check tranfered image list
            var picasaPhoto = element.Properties["PicasaPhoto"] as PicasaPhoto;
            return !m_TransferredPhotoIds.ContainsKey(picasaPhoto.Id);
        }

        /// <summary>
        /// Synchronous download straight to a fresh temp file. The mapping is added only after
        /// DownloadFile returns, so a download that throws leaves the photo untransferred.
        /// </summary>
        public void Transfer(MediaElement element)
        {
            var picasaPhoto = element.Properties["PicasaPhoto"] as PicasaPhoto;
            if (m_TransferredPhotoIds.ContainsKey(picasaPhoto.Id))
            {
                return;
            }
            var webClient = new WebClient();
            var filePath = GetTempFilePath();
            webClient.DownloadFile(picasaPhoto.Url, filePath);
            m_TransferredPhotoIds[picasaPhoto.Id] = filePath;
        }

        /// <summary>
        /// Asynchronous path. The client is stored by element so CancelTransfer can find it, and
        /// the handler is stored by client so the event callbacks can report to it. The completed
        /// callback, not this method, records the temp file.
        /// </summary>
        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
            var photo = element.Properties["PicasaPhoto"] as PicasaPhoto;
            if (m_TransferredPhotoIds.ContainsKey(photo.Id))
            {
                return;
            }
            var webClient = new WebClient();
            webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            webClient.DownloadDataCompleted += WebClient_DownloadDataCompleted;
            m_WebClients[element] = webClient;
            m_TransferHandlers[webClient] = eventHandler;
            webClient.DownloadDataAsync(new Uri(photo.Url));
        }

        /// <summary>
        /// Only requests cancellation; completion still arrives through
        /// WebClient_DownloadDataCompleted with Cancelled set.
        /// </summary>
        public void CancelTransfer(MediaElement element)
        {
            if (!m_WebClients.ContainsKey(element))
            {
                return;
            }

            var webClient = m_WebClients[element];
            webClient.CancelAsync();
        }

        /// <summary>
        /// Looks up by the element's Path and returns false only when an entry exists for it but
        /// its file is no longer on disk.
        /// </summary>
        public bool Available(MediaElement element)
        {
            var available = true;
            if (m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                available = File.Exists(m_TransferredPhotoIds[element.Path]);
            }
            return available;
        }

        #endregion

        #region Utility

        /// <summary>
        /// Creates the folder on first use, then draws random names until one does not exist yet,
        /// so a new transfer does not reuse an existing file name.
        /// </summary>
        private string GetTempFilePath()
        {
            // First use of the temp folder
            if (!Directory.Exists(m_TempFolder))
            {
                Directory.CreateDirectory(m_TempFolder);
            }
            string filePath;
            do
            {
                filePath = Path.Combine(m_TempFolder, Path.GetRandomFileName());
            }
            while (File.Exists(filePath));
            return filePath;
        }

        /// <summary>
        /// Reverse lookup by a linear scan of the element-to-client map; returns null when the
        /// client is not registered.
        /// </summary>
        private MediaElement GetMediaElement(WebClient webClient)
        {
            foreach (var item in m_WebClients)
            {
                if (item.Value == webClient)
                {
                    return item.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies into a new Bitmap and disposes the loaded image. Image.FromFile holds the file
        /// open until disposal, so the copy lets OnDispose delete the file.
        /// </summary>
        private Bitmap LoadBitmap(string filePath)
        {
            using (var image = System.Drawing.Image.FromFile(filePath))
            {
                return new Bitmap(image);
            }
        }

        #region Events

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var webClient = sender as WebClient;
            if (webClient == null)
            {
                return;
            }
            var mediaElement = GetMediaElement(webClient);
            if (mediaElement == null)
            {
                return;
            }
            // Progress is forwarded only when a handler was registered; the percentage comes
            // straight from WebClient.
            var handler = m_TransferHandlers[webClient];
            if (handler != null)
            {
                var args = new TransferProgressEventArgs(mediaElement, e.ProgressPercentage);
                handler.OnTransfer(args);
            }
        }

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            var webClient = sender as WebClient;
            if (webClient == null)
            {
                return;
            }
            var mediaElement = GetMediaElement(webClient);
            if (mediaElement == null)
            {
                return;
            }
            // Only a download that finished without cancellation or error is decoded and written
            // to a temp file. A decode or save failure is logged and leaves the photo unmapped,
            // and the handler below is still called.
            if (!e.Cancelled && e.Error == null)
            {
                var picasaPhoto = mediaElement.Properties["PicasaPhoto"] as PicasaPhoto;
                var photoId = picasaPhoto.Id;
                if (string.IsNullOrEmpty(photoId))
                {
                    return;
                }
                var filePath = GetTempFilePath();
                using (var stream = new MemoryStream(e.Result))
                {
                    try
                    {
                        var image = System.Drawing.Image.FromStream(stream);
                        image.Save(filePath);
                        m_TransferredPhotoIds[photoId] = filePath;
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.Engine, this);
                    }
                }
            }
            var handler = m_TransferHandlers[webClient];
            if (handler != null)
            {
                // always call OnTransferCompleted not to break image source usages
                var args = new TransferCompletedEventArgs(mediaElement, e.Cancelled, e.Error);
                handler.OnTransferCompleted(args);
            }
        }

        #endregion

        #endregion

        #region Fields

        private readonly IDictionary<string, string> m_TransferredPhotoIds = new Dictionary<string, string>();
        private readonly IDictionary<MediaElement, WebClient> m_WebClients = new Dictionary<MediaElement, WebClient>();
        private readonly IDictionary<WebClient, ITransferEventHandler> m_TransferHandlers = new Dictionary<WebClient, ITransferEventHandler>();

        private static readonly string m_TempFolder;

        #endregion
    }

    /// <summary>
    /// The one-argument constructor builds the Picasa root itself; the two-argument one uses the
    /// root it is given.
    /// </summary>
    public class PicasaImageMediaLibrary : ImageMediaLibrary
    {
        #region Constructors

        public PicasaImageMediaLibrary(MediaSource source)
            : base(source)
        {
            // Initialize root node for Picasa media folders
            InitializeRootFolder(source);
        }

        public PicasaImageMediaLibrary(MediaSource source, MediaFolder root)
            : base(source, root)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the root, recognised by its empty FullPath, reports subfolders; album folders never
        /// list any.
        /// </summary>
        public override bool HasSubFolders(MediaFolder folder)
        {
            return string.IsNullOrEmpty(folder.FullPath);
        }

        #endregion

        #region Functions

        /// <summary>
        /// The empty path is what PicasaMediaFolder treats as the album-list level, and the source
        /// icon is applied to it.
        /// </summary>
        private void InitializeRootFolder(MediaSource source)
        {
            // Initialize Picasa root folder as a special case
            Root = new PicasaMediaFolder(Resources.PicasaDisplayName, string.Empty, null, this)
            {
                DisplayPath = Resources.PicasaDisplayName
            };
            // Set root folder icon (Picasa root folder is used a source separator)
            Root.Icon = source.Icon;
        }

        #endregion
    }
}
