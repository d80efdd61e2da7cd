using System;
using System.Collections.Generic;

using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Inkjet.FenriRel.Api;
using Inkjet.Utilities;
using Inkjet.Core;
using System.Net;
using System.IO;
using System.Drawing;


namespace Inkjet.FenriRel
{
    /// <summary>
    /// The root folder lists albums as sub-folders, and each album folder lists its photos by photo
    /// id.
    /// </summary>
    internal class FenriRelMediaFolder : MediaFolder
    {
        private static readonly FenriRelManager m_FenriRelManager = FenriRelManager.Instance;

        private Photo m_Photo = null;

        /// <summary>
        /// Caches photos fetched while listing, keyed by the photo id used as the file path, so
        /// later lookups avoid a service call per photo.
        /// </summary>
        private readonly Dictionary<string, Photo> m_PhotoPathMapping = new Dictionary<string, Photo>();

        public FenriRelMediaFolder(string name, string path, MediaFolder parent, MediaLibrary library) :
            base(name, path, parent, library)
        {

        }
        #region Virtual Methods Derived From MediaItem
        public override string DisplayPath
        {
            get;
            set;
        }
        #endregion

        #region Virtual Methods Derived From MediaFolder
        protected override string[] GetMediaFileList()
        {
            // The root has no photos of its own.
            if (string.IsNullOrEmpty(FullPath))
            {
                return new string[0];
            }
            else
            {
                List<Photo> photoList = m_FenriRelManager.GetPhotoList(FullPath);
                if (photoList == null)
                {
                    // A null list means the service could not be reached or no session was
                    // available.
                    return new string[0];
                }
                string[] filePathList = new string[photoList.Count];
                for (int i = 0; i < photoList.Count; ++i)
                {
                    Photo photo = photoList[i];
                    filePathList[i] = string.Concat(photo.PhotoId);
                    // Indexing instead of Add, so a repeated listing or a duplicate id overwrites
                    // the entry rather than throwing.
                    m_PhotoPathMapping[filePathList[i]] = photo;
                }
                return filePathList;
            }
        }

        public override bool RefreshSubFolders()
        {
            SubFolders.Clear();
            // Album folders have no sub-folders, so only the root asks the service for albums.
            if (!string.IsNullOrEmpty(FullPath))
            {
                return true;
            }
            List<Album> albumList = m_FenriRelManager.GetAlbumList();
            foreach (Album album in albumList)
            {
                MediaFolder fenriRelFolder = CreateFenriRelFolder(album);
                SubFolders.Add(fenriRelFolder);
            }
            return true;
        }

        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            // The shared field holds the photo of the most recent call, and LoadMediaFile reads
            // it, so it depends on the two being called in pairs for the same file.
            m_Photo = GetPhoto(filePath);
            // Create media file, using Photo instance as constuctor
            FenriRelImageMediaFile imageFile = new FenriRelImageMediaFile(m_Photo, this);
            // Set Photo object as tag
            imageFile.Tag = m_Photo;
            // m_Photo is used by LoadMediaFile()
            return imageFile;
        }

        protected override bool IsSupportedFile(string filePath)
        {
            Photo photo = GetPhoto(filePath);
            return photo != null;
        }

        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            FenriRelImageMediaFile imageFile = file as FenriRelImageMediaFile;
            if (imageFile == null)
            {
                return null;
            }
            // This local shadows the m_Photo field, so the field used by LoadMediaFile is left
            // untouched.
            Photo m_Photo = imageFile.Photo;
            if (m_Photo == null)
            {
                return null;
            }
            // Download the thumbnail data directly, because thumbnails could not be saved to disk.
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    // Thumbnails are fetched into memory on every call and are not cached here.
                    byte[] data = webClient.DownloadData(m_Photo.ThumbUrl);
                    // The stream is not disposed, because a Bitmap built from a stream needs that
                    // stream for its whole lifetime.
                    MemoryStream memoryStream = new MemoryStream(data);
                    return new Bitmap(memoryStream);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                // Any download or decode failure leaves the file without a thumbnail instead of
                // failing the listing.
                return null;
            }
        }

        private MediaFolder CreateFenriRelFolder(Album album)
        {
            FenriRelMediaFolder fenriRel = new FenriRelMediaFolder(
                album.Title,
                album.CollectionId,
                this,
                Library);
            fenriRel.DisplayPath = album.Title;
            return fenriRel;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the photo with photo Id.
        /// </summary>
        /// <param name="photoId">Photo Id.</param>
        /// <returns>The photo, or null if it could not be retrieved.</returns>
        private Photo GetPhoto(string photoId)
        {
            //Get from path_mapping first
            if (m_PhotoPathMapping.ContainsKey(photoId))
            {
                // Falls back to a per-photo service request that asks for the maximum image size
                // when the id was not seen during listing.
                return m_PhotoPathMapping[photoId];
            }
            return m_FenriRelManager.GetPhoto(photoId);
        }
        #endregion


        #region Virtual Methods Derived From MediaFolder
        /// <summary>
        /// Sort media file list.
        /// </summary>
        /// <param name="fileList">The media file list is requested to sort.</param>
        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            fileList.Sort(new FileComparerByName());
        }

        /// <summary>
        /// Loads thumbnail and metadata of the designated file at the designated index.
        /// </summary>
        /// <param name="index">The index of file is requested to load.</param>
        /// <param name="file">The media file is requested to load.</param>
        protected override void LoadMediaFile(int index, MediaFile file)
        {
            //Use the value stored in m_Photo which is set in CreateMediaFile
            file.DateTaken = m_Photo.CaptureDate.SysDateTime;
        }
        #endregion

    }
}
