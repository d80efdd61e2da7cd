/*
 * Wraps one photo from a remote album as an image media file whose full path joins the album path
 * and the photo name with '#'. The thumbnail is downloaded from the photo's thumbnail URL each
 * time CreateThumbnail runs. CreateMediaElement turns the file into an image element that carries
 * the photo object under a fixed property key and points at one image source shared by every
 * instance.
 */
using System;
using System.Net;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using System.Drawing;

namespace Inkjet.PhotoBucket
{
    class PhotoBucketImageMediaFile : ImageMediaFile
    {
        public const string PhotoPropertyName = "PhotoBucketPhoto";

        /// <summary>
        /// The full path is the album path, '#', then the photo name: album path "a/b" and photo
        /// "x.jpg" give "a/b#x.jpg".
        /// </summary>
        public PhotoBucketImageMediaFile(string albumPath, PhotoBucketPhoto photo) : base(photo.Name, albumPath + "#" + photo.Name)
        {
            Photo = photo;
        }

        public PhotoBucketImageMediaFile(string albumPath, PhotoBucketPhoto photo, MediaFolder folder) : base(photo.Name, albumPath + "#" + photo.Name, folder)
        {
            Photo = photo;
        }

        public PhotoBucketPhoto Photo
        {
            get;
            private set;
        }

        public override MediaElement CreateMediaElement()
        {
            // The thumbnail is cloned so the element holds its own bitmap; when CreateThumbnail
            // produced none, the element gets no bitmap.
            var thumbnail = Thumbnail;
            var element = new Core.Media.Image(Name, FullPath, thumbnail == null ? null : (Bitmap)thumbnail.Clone(), m_PhotoBucketImageSource);
            // Stores the photo on the element so code holding only the element can get the photo
            // back.
            element.Properties[PhotoPropertyName] = Photo;

            return element;
        }

        public override Bitmap CreateThumbnail(System.Drawing.Size size, out double zoomRatio)
        {
            // The out parameter must be set before any return, and no path changes it, so the
            // ratio is 1.0 in every case.
            zoomRatio = 1.0;

            if (Photo == null)
            {
                return null;
            }

            try
            {
                using (WebClient client = new WebClient())
                {
                    var data = client.DownloadData(Photo.ThumbnailUrl);
                    var stream = new System.IO.MemoryStream(data);
                    // The memory stream is left open because a Bitmap built from a stream needs
                    // that stream for the bitmap's whole lifetime.
                    return new Bitmap(stream);
                }
            }
            catch (Exception exception)
            {
                // Any download or decode failure is logged and turned into a null thumbnail, so
                // callers see no exception.
                LoggerManager.Write(exception, LogType.Error, this);
                return null;
            }
        }


        /// <summary>
        /// Static, so one image source serves every element this class creates.
        /// </summary>
        static readonly IElementSource m_PhotoBucketImageSource = new PhotoBucketImageSource();
    }
}
