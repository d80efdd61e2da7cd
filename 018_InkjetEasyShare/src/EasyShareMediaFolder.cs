using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Media;

namespace Inkjet.EasyShare
{
    /// <summary>
    /// Every folder shares one static platform object; the root folder has an empty FullPath and
    /// each child folder uses an album caption as its path.
    /// </summary>
    internal class EasyShareMediaFolder : MediaFolder
    {
        #region Fields

        static readonly EasySharePlatform m_EasySharePlatform;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Installation checks that throw are only logged, so the platform field stays null when
        /// the organizer is absent or the check fails.
        /// </summary>
        static EasyShareMediaFolder()
        {
            try
            {
                if (EasySharePlatform.IsEasyShareInstalled())
                {
                    m_EasySharePlatform = EasySharePlatform.Instance;
                }
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(EasyShareMediaFolder));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EasyShareMediaFolder"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="library">The library.</param>
        public EasyShareMediaFolder(string name, string path, MediaFolder parent, MediaLibrary library)
            : base(name, path, parent, library)
        {

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the display path.
        /// </summary>
        /// <value>The display path.</value>
        public override string DisplayPath
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the list of media files from the current folder synchronously.
        /// </summary>
        /// <returns>The collection of media file full names.</returns>
        protected override string[] GetMediaFileList()
        {
            // The root folder holds no pictures of its own, only album subfolders, so it reports
            // an empty list.
            if (string.IsNullOrEmpty(FullPath))
            {
                return new string[0];
            }


            // Initialization is deferred until a folder is actually browsed and runs without
            // showing the organizer's window.
            if (!m_EasySharePlatform.Initialized)
            {
                m_EasySharePlatform.Initialize(false);
            }

            ZenviTro.EasyShare.Album album = 
                m_EasySharePlatform.GetAlbumByName(FullPath);

            // The array is sized to the album's image count and filled by index, so the order
            // follows the album's collection before sorting.
            string[] mediaFileList = new string[album.ImageCollection.Count];
            for (int i = 0; i < mediaFileList.Length; i++)
            {
                ZenviTro.EasyShare.Image image = album.ImageCollection[i];
                mediaFileList[i] = image.Filename;
            }

            return mediaFileList;
        }

        /// <summary>
        /// Refreshes the subfolders.
        /// </summary>
        /// <returns><c>true</c> if succeed; otherwise <c>false</c>.</returns>
        public override bool RefreshSubFolders()
        {
            // Subfolders are cleared first so a refresh never keeps albums that were removed or
            // renamed.
            SubFolders.Clear();

            // Album folders are leaves; only the root lists albums as subfolders.
            if (!string.IsNullOrEmpty(FullPath))
            {
                return true;
            }

            if (!m_EasySharePlatform.Initialized)
            {
                m_EasySharePlatform.Initialize(false);
            }

            foreach (ZenviTro.EasyShare.Album album in m_EasySharePlatform.AlbumCollection)
            {
                MediaFolder folder = CreateFolder(album);
                SubFolders.Add(folder);
            }

            return true;
        }

        /// <summary>
        /// Sorts the media file list.
        /// </summary>
        /// <param name="fileList">The list of media files in current folder.</param>
        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            fileList.Sort(new FileComparerByName());
        }

        /// <summary>
        /// Loads the media file.
        /// </summary>
        /// <param name="index">The index of media file of current folder.</param>
        /// <param name="file">The media file to be loaded.</param>
        protected override void LoadMediaFile(int index, MediaFile file)
        {
            // Only the capture date is read here; thumbnails come from ExtractThumbnail.
            file.DateTaken = Inkjet.Core.Media.Imaging.ExifHelper.GetDateTaken(file.FullPath);
        }

        /// <summary>
        /// Creates the media file.
        /// </summary>
        /// <param name="index">The index of media file of current folder.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns><c>MediaFile</c> object.</returns>
        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            return new ImageMediaFile(Path.GetFileName(filePath), filePath, this);
        }

        /// <summary>
        /// Determines whether a file format is supported or not.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// 		<c>true</c> if a file format is supported; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsSupportedFile(string filePath)
        {
            // get extension
            string ext = Path.GetExtension(filePath).ToLower();

            // The extension is lower-cased first, so ".JPG" and ".jpg" match the same case.
            switch (ext)
            {
                case ".bmp":
                case ".jpg":
                case ".jpeg":
                case ".tif":
                case ".tiff":
                case ".gif":
                case ".png":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// extract thumbnail 
        /// </summary>
        /// <param name="file"></param>
        /// <returns>thumbnail image</returns>
        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            try
            {
                // Any failure to get a shell thumbnail returns null instead of an exception,
                // leaving the caller to handle a missing thumbnail.
                return ShellLib.ShellItem.GetThumbnail(file.LocalPath, MediaFile.ThumbnailSize);
            }
            catch
            {
                return null;
            }
        }
        #endregion Methods

        #region Helpers



        private MediaFolder CreateFolder(ZenviTro.EasyShare.Album album)
        {
            // The caption serves as both name and path, so album lookup by FullPath relies on
            // captions being unique.
            MediaFolder folder = new EasyShareMediaFolder(album.Caption, album.Caption, this, Library);
            folder.DisplayPath = album.Caption;
            return folder;
        }

        #endregion
    }
}
