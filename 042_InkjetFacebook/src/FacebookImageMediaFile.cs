/*
 * Wraps a Facebook Photo as an image media file named by its caption and identified by its photo
 * id. CreateMediaElement puts the Photo into the element's properties under PhotoPropertyName and
 * attaches one FacebookImageSource shared by all such elements. That source reads the property
 * back to download and load the full image. Thumbnails come from a mid-sized rendition of the
 * photo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Media = Inkjet.Core.Media;

namespace Inkjet.Facebook
{
    class FacebookImageMediaFile : ImageMediaFile
    {
        #region Field

        /// <summary>
        /// Static, so the transfer bookkeeping (downloaded file per photo id) is shared by every
        /// element created here.
        /// </summary>
        private static readonly IElementSource m_FacebookImageSource = new FacebookImageSource();
        /// <summary>
        /// The key FacebookImageSource uses to find the Photo behind an element; both sides must
        /// use this same constant.
        /// </summary>
        public const string PhotoPropertyName = "FacebookPhoto";

        #endregion

        #region Constructor

        public FacebookImageMediaFile(Photo photo) : base(photo.Caption, photo.PhotoId)
        {
            Photo = photo;
        }

        public FacebookImageMediaFile(Photo photo, MediaFolder folder) : base(photo.Caption, photo.PhotoId, folder)
        {
            Photo = photo;
        }

        #endregion

        #region MediaFile Members

        public Photo Photo { get; private set; }

        public override MediaElement CreateMediaElement()
        {
            // The thumbnail is cloned so the element owns its own bitmap; when CreateThumbnail
            // produced none, the element gets no bitmap.
            var thumbnail = Thumbnail;
            var image = new Core.Media.Image(Name, FullPath, thumbnail == null ? null : (Bitmap)thumbnail.Clone(), m_FacebookImageSource);
            // Without this entry the image source could not tell which photo to download for the
            // element.
            image.Properties[PhotoPropertyName] = Photo;
            return image;
        }

        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            // The ratio is 1.0 on every path because the rendition is returned at its downloaded
            // size.
            zoomRatio = 1.0;
            if (Photo == null)
                return null;
            try
            {
                // PhotoSizes is sorted by pixel area from smallest to largest, so index 2 is the
                // third-smallest rendition. With fewer renditions it falls back to the largest:
                // Count 2 gives index 1. Count 0 gives index -1, which throws and is caught below.
                var photoSize = Photo.PhotoSizes.Keys[Math.Min(2, Photo.PhotoSizes.Count - 1)];
                return (Bitmap)photoSize.GetImage();
            }
            catch (Exception exception)
            {
                // Download or decode failures are logged as warnings and leave the file without a
                // thumbnail instead of propagating.
                LoggerManager.Write(exception, LogCategory.Warning, this);
                return null;
            }
        }

        #endregion
    }
}
