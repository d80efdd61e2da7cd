/*
 * Represents one level of the Flickr tree: the root folder (empty path) lists photosets as
 * subfolders, and each photoset folder (whose path is the photoset id) lists its photos as media
 * files. Photo ids serve as file paths. GetMediaFileList maps each id to its FlickrPhoto, which
 * IsSupportedFile, CreateMediaFile and ExtractThumbnail later look up, so it must run before them.
 * All folders share one static FlickrManager for the remote calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Inkjet.Core.Media;
using System.Drawing;
using System.Net;

namespace Inkjet.Flickr
{
    class FlickrMediaFolder : MediaFolder
    {
        private readonly static FlickrManager m_FlickrManager = new FlickrManager();

        private readonly Dictionary<String, FlickrPhoto> m_PhotoPathMapping = new Dictionary<string, FlickrPhoto>();
        private readonly Dictionary<String, FlickrPhotoSizes> m_PhotoSizesPathMapping = new Dictionary<string, FlickrPhotoSizes>();
        /// <summary>
        /// Photo of the most recent CreateMediaFile call, read back by LoadMediaFile for the date
        /// taken.
        /// </summary>
        private FlickrPhoto m_Photo;

        public FlickrMediaFolder(String name, String path, MediaFolder parent, MediaLibrary library)
            : base(name, path, parent, library)
        {
        }

        public override String DisplayPath
        {
            get;
            set;
        }

        protected override String[] GetMediaFileList()
        {
            // The root holds no photos, only photoset folders.
            if (String.IsNullOrEmpty(this.FullPath))
            {
                return new String[] { };
            }

            // A path starting with # is passed on as an empty photoset id; any other path is the
            // photoset id itself.
            String photoSetId = this.FullPath.StartsWith("#") ? String.Empty : this.FullPath;

            List<FlickrPhoto> photoList = m_FlickrManager.GetPhotos(photoSetId);
            String[] filePathList = new String[photoList.Count];

            for (int i = 0; i < photoList.Count; i++)
            {
                FlickrPhoto photo = photoList[i];
                filePathList[i] = photo.Id;
                // Later calls overwrite entries with the same id, so a refresh replaces mappings
                // rather than duplicating them.
                m_PhotoPathMapping[filePathList[i]] = photo;
            }

            return filePathList;
        }

        public override Boolean RefreshSubFolders()
        {
            // Clearing first means a photoset folder always ends with no subfolders, and the root
            // is rebuilt without duplicates on each refresh.
            this.SubFolders.Clear();
            
            if (!String.IsNullOrEmpty(this.FullPath))
            {
                return true;
            }

            List<FlickrPhotoset> photoSetList = m_FlickrManager.GetPhotoSetList();
            foreach (FlickrPhotoset photoSet in photoSetList)
            {
                MediaFolder photoSetFolder = this.CreateFlickrFolder(photoSet);
                this.SubFolders.Add(photoSetFolder);
            }

            return true;
        }

        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            fileList.Sort(new FileComparerByName());
        }

        protected override void LoadMediaFile(int index, MediaFile mediaFile)
        {
            if (mediaFile is FlickrImageMediaFile)
            {
                // Relies on CreateMediaFile having just run for this file, since m_Photo holds
                // only the last photo created.
                mediaFile.DateTaken = m_Photo.DateTaken;
                (mediaFile as FlickrImageMediaFile).PhotoSizes = this.GetPhotoSizes(mediaFile.FullPath);
            }
        }

        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            m_Photo = this.GetPhoto(filePath);
            MediaFile result = new FlickrImageMediaFile(m_Photo, this) { Tag = m_Photo };
            return result;
        }

        protected override Boolean IsSupportedFile(String filePath)
        {
            FlickrPhoto photo = this.GetPhoto(filePath);
            // Only ids already mapped by GetMediaFileList count as supported.
            return photo != null;
        }

        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            FlickrImageMediaFile flickrImageFile = file as FlickrImageMediaFile;
            if (flickrImageFile == null)
	        {
		        return null;
	        }

            FlickrPhoto photo = flickrImageFile.Photo;
            if (photo == null)
            {
                return null;
            }

            FlickrPhotoSizes photoSizes = this.GetPhotoSizes(photo.Id);
            if (photoSizes == null)
            {
                return null;
            }

            flickrImageFile.PhotoSizes = photoSizes;

            String thumbnailUrl = this.GetThumbnailUrl(photoSizes);
            try
            {                
                // Any download or decode failure is logged and yields a null thumbnail instead of
                // an exception; the stream stays open because a Bitmap built from a stream needs
                // it for its lifetime.
                using (WebClient client = new WebClient())
                {
                    Byte[] data = client.DownloadData(thumbnailUrl);
                    MemoryStream stream = new MemoryStream(data);
                    return new Bitmap(stream);
                }
            }
            catch (Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogLevel.Error, this);
                return null;
            }
        }

        private MediaFolder CreateFlickrFolder(FlickrPhotoset photoSet)
        {
            // The photoset id becomes the child's path, which GetMediaFileList later passes to
            // GetPhotos.
            FlickrMediaFolder result = new FlickrMediaFolder(photoSet.Title, photoSet.Id, this, this.Library)
            {
                DisplayPath = photoSet.Title
            };
            return result;
        }

        private FlickrPhoto GetPhoto(String photoPath)
        {
            if (!m_PhotoPathMapping.ContainsKey(photoPath))
            {
                return null;
            }

            return m_PhotoPathMapping[photoPath];
        }

        private FlickrPhotoSizes GetPhotoSizes(String photoPath)
        {
            // Without a mapped entry, the sizes are fetched from the manager on each call.
            if (!m_PhotoSizesPathMapping.ContainsKey(photoPath))
            {
                FlickrPhotoSizes photoSizes = m_FlickrManager.GetPhotoSizes(photoPath);
                return photoSizes;
            }

            return m_PhotoSizesPathMapping[photoPath];
        }

        private String GetThumbnailUrl(FlickrPhotoSizes photoSizes)
        {
            // Prefers a small image: Small, then Thumbnail, then Medium. For example, sizes with
            // only Medium give Medium's URL, and none of these three gives an empty string.
            if (photoSizes.Small != null)
	        {
		        return photoSizes.Small.PictureUrl;
	        }

            if (photoSizes.Thumbnail != null)
            {
                return photoSizes.Thumbnail.PictureUrl;
            }

            if (photoSizes.Medium != null)
            {
                return photoSizes.Medium.PictureUrl;
            }

            return String.Empty;
        }
    }
}
