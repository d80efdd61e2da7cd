/*
 * Presents Facebook as a two-level folder tree. The root (empty FullPath) lists one subfolder per
 * album, and each album folder (FullPath is the album id) lists its photos as "albumId#photoId"
 * paths. All folders share one static FacebookManager for remote lookups. GetMediaFileList caches
 * each path's Photo so that IsSupportedFile and CreateMediaFile can resolve paths without another
 * request. CreateMediaFile leaves its photo in m_Photo for LoadMediaFile, so for each file
 * CreateMediaFile must run before LoadMediaFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Facebook
{
    class FacebookMediaFolder : MediaFolder
    {
        #region Field

        /// <summary>
        /// Shared by every folder instance rather than created per folder.
        /// </summary>
        private static readonly FacebookManager m_FacebookManager = new FacebookManager();

        /// <summary>
        /// The photo from the most recent CreateMediaFile call, which LoadMediaFile reads.
        /// </summary>
        private Photo m_Photo;
        /// <summary>
        /// Filled by GetMediaFileList; re-listing overwrites entries with the same path but never
        /// removes any.
        /// </summary>
        private readonly Dictionary<string, Photo> m_PhotoPathMapping = new Dictionary<string, Photo>();

        #endregion

        #region Constructor

        public FacebookMediaFolder(string name, string path, MediaFolder parent, MediaLibrary library) : base(name, path, parent, library)
        {
        }

        #endregion

        #region MediaFolder Overrides

        public override string DisplayPath { get; set; }

        protected override string[] GetMediaFileList()
        {
            // The root holds only album folders, never files.
            if (string.IsNullOrEmpty(FullPath))
                return new string[0];
            List<Photo> photoList = m_FacebookManager.GetPhotoList(FullPath);
            var fileList = new string[photoList.Count];
            for (int i = 0; i < photoList.Count; i++)
            {
                Photo photo = photoList[i];
                // For example, album "123" and photo "456" give "123#456"; GetPhoto splits that
                // back into the album and photo ids.
                fileList[i] = FullPath + '#' + photo.PhotoId;
                m_PhotoPathMapping[fileList[i]] = photo;
            }
            return fileList;
        }

        public override bool RefreshSubFolders()
        {
            // Cleared first so repeated refreshes do not duplicate folders. Album folders then
            // return true with no subfolders.
            SubFolders.Clear();
            if (!string.IsNullOrEmpty(FullPath))
                return true;
            List<Album> albumList = m_FacebookManager.GetAlbumList();
            foreach (var album in albumList)
            {
                MediaFolder folder = CreateFacebookFolder(album);
                SubFolders.Add(folder);
            }
            return true;
        }

        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            fileList.Sort(new FileComparerByName());
        }

        protected override void LoadMediaFile(int index, MediaFile mediaFile)
        {
            // Precondition: CreateMediaFile must have run first, otherwise m_Photo is null and
            // this throws NullReferenceException.
            mediaFile.DateTaken = m_Photo.CreateDate;
        }

        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            m_Photo = GetPhoto(filePath);
            // The Photo is also kept in Tag, besides the file's own Photo property.
            var file = new FacebookImageMediaFile(m_Photo, this) {Tag = m_Photo};
            return file;
        }

        protected override bool IsSupportedFile(string filePath)
        {
            Photo photo = GetPhoto(filePath);
            return photo != null;
        }

        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            var facebookFile = file as FacebookImageMediaFile;
            if (facebookFile == null)
                return null;
            Photo photo = facebookFile.Photo;
            if (photo == null)
                return null;
            try
            {
                // Uses the same choice as FacebookImageMediaFile: the third-smallest rendition, or
                // the largest when there are fewer than three.
                var photoSize = photo.PhotoSizes.Keys[Math.Min(2, photo.PhotoSizes.Count - 1)];
                return (Bitmap) photoSize.GetImage();
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogCategory.Warning, this);
                return null;
            }
        }

        #endregion

        #region Utility

        private MediaFolder CreateFacebookFolder(Album album)
        {
            var folder = new FacebookMediaFolder(album.Name, album.AlbumId, this, Library) {DisplayPath = album.Name};
            return folder;
        }

        private Photo GetPhoto(string photoPath)
        {
            if (m_PhotoPathMapping.ContainsKey(photoPath))
                return m_PhotoPathMapping[photoPath];
            // For uncached paths, falls back to a lookup by album and photo id. A path without
            // exactly one '#' yields null, which IsSupportedFile reports as unsupported.
            string[] parts = photoPath.Split('#');
            if (parts.Length != 2)
                return null;
            return m_FacebookManager.GetPhoto(parts[0], parts[1]);
        }

        #endregion
    }
}
