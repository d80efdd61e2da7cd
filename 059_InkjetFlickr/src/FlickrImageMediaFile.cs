/*
 * Wraps a FlickrPhoto as an image media file whose thumbnail is fetched over the web.
 * CreateThumbnail looks up the photo's size list through a shared FlickrManager, caches it in this
 * file's Properties and in PhotoSizes, picks a URL and downloads the bitmap. CreateMediaElement
 * then builds an Image element that carries the photo and PhotoSizes under the two property-name
 * keys and uses the shared FlickrImageSource. PhotoSizes holds a value only after CreateThumbnail
 * runs or a caller assigns it.
 */
namespace Inkjet.Flickr
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Net;
    
    using Core.Media;
    using Diagnostics.Logging;

    /// <summary>
    /// Defines a Media file that contains a Flickr photos.
    /// </summary>
    internal class FlickrImageMediaFile : ImageMediaFile
    {
        #region Fields and Constants
        /// <summary>
        /// Both keys are used in two places: this file's Properties, where the sizes key caches the
        /// size lookup, and the Properties of each element built by CreateMediaElement.
        /// </summary>
        public const string PhotoPropertyName = "FlickrPhoto";
        public const string PhotoSizesPropertyName = "FlickrPhotoSizes";

        /// <summary>
        /// Static, so a single manager and a single image source are shared by every Flickr media
        /// file.
        /// </summary>
        private static readonly FlickrManager m_FlickrManager = new FlickrManager();

        private static readonly IElementSource m_FlickrImageSource = new FlickrImageSource();
        #endregion

        #region Ctor
        /// <summary>
        /// Creates a new instance of if FlickrImageMediaFile
        /// </summary>
        /// <param name="photo">The Flickr photo.</param>
        public FlickrImageMediaFile(FlickrPhoto photo)
            : base(photo.Title, photo.Id)
        {
            Photo = photo;
        }

        /// <summary>
        /// Creates a new instance of if FlickrImageMediaFile
        /// </summary>
        /// <param name="photo">The Flickr photo.</param>
        public FlickrImageMediaFile(FlickrPhoto photo, MediaFolder folder)
            : base(photo.Title, photo.Id, folder)
        {
            Photo = photo;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the flickr photo.
        /// </summary>
        public FlickrPhoto Photo { get; private set; }

        /// <summary>
        /// Gets the flickr photo sizes
        /// </summary>
        public FlickrPhotoSizes PhotoSizes { get; set; }
        #endregion


        public override MediaElement CreateMediaElement()
        {
            // The thumbnail is cloned so the element owns its own bitmap; when CreateThumbnail
            // produced none, the element gets no bitmap.
            var thumbnail = Thumbnail;
            Core.Media.Image image = new Core.Media.Image(Name, FullPath, thumbnail == null ? null : (Bitmap) thumbnail.Clone(), m_FlickrImageSource);
            image.Properties[PhotoPropertyName] = Photo;
            image.Properties[PhotoSizesPropertyName] = PhotoSizes;
            return image;
        }

        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            // An out parameter must be assigned before any early return; the bitmap is never
            // scaled, so the ratio stays 1.0.
            zoomRatio = 1.0;

            if (Photo==null)
                return null;

            var photoSizes = GetPhotoSizes(Photo.Id);
            if (photoSizes == null)
                return null;

            PhotoSizes = photoSizes;

            var thumbnailUrl = GetThumbnailUrl(photoSizes);

            try
            {
                using (var webClient = new WebClient())
                {
                    byte[] data = webClient.DownloadData(thumbnailUrl);
                    // The stream is left undisposed because a GDI+ Bitmap built from a stream
                    // needs that stream to stay open for the bitmap's lifetime.
                    var stream = new MemoryStream(data);
                    return new Bitmap(stream);
                }
            }
            catch (Exception ex)
            {
                // Any download or decoding failure is logged and yields a null thumbnail instead
                // of throwing.
                LoggerManager.Write(ex, LoggingLevel.Error, this);
                return null;
            }
        }

        private FlickrPhotoSizes GetPhotoSizes(string photoPath)
        {
            FlickrPhotoSizes photoSizes;
            // Only the key's presence is checked, so a null result from the manager is cached and
            // returned again without a second request.
            if (!Properties.ContainsKey(PhotoSizesPropertyName))
            {
                photoSizes = m_FlickrManager.GetPhotoSizes(photoPath);
                Properties[PhotoSizesPropertyName] = photoSizes;
            }
            else
                photoSizes = Properties[PhotoSizesPropertyName] as FlickrPhotoSizes;

            return photoSizes;
        }

        /// <summary>
        /// Preference order is Small, then Thumbnail, then Medium. For example, sizes holding only
        /// Thumbnail and Medium give the Thumbnail URL, and none of the three gives an empty
        /// string.
        /// </summary>
        private string GetThumbnailUrl(FlickrPhotoSizes photoSizes ) {
            if (photoSizes.Small != null) return photoSizes.Small.PictureUrl;
            if (photoSizes.Thumbnail != null) return photoSizes.Thumbnail.PictureUrl;
            if (photoSizes.Medium != null) return photoSizes.Medium.PictureUrl;
            return string.Empty;
        }
    }
}
