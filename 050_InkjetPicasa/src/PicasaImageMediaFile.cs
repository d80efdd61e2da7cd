/*
 * Adapts a PicasaPhoto to the media framework as an image file identified by the album id and
 * photo id joined by "#", e.g. album 5 and photo 9 give "5#9". CreateThumbnail downloads the
 * smallest listed thumbnail over HTTP. CreateMediaElement wraps the photo in an Image that carries
 * the PicasaPhoto under PhotoPropertyName and shares one static PicasaImageSource.
 */
using System;
using System.IO;
using System.Net;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Image = Inkjet.Core.Media.Image;


namespace Inkjet.Picasa
{
    internal class PicasaImageMediaFile : ImageMediaFile
    {
        public PicasaImageMediaFile(PicasaPhoto photo)
            : base(photo.Summary, photo.AlbumId + "#" + photo.Id)
        {
            Photo = photo;
        }

        public PicasaImageMediaFile(PicasaPhoto photo, MediaFolder folder)
            : base(photo.Summary, photo.AlbumId + "#" + photo.Id, folder)
        {
            Photo = photo;
        }

        public PicasaPhoto Photo
        {
            get;
            private set;
        }

        /// <summary>
        /// Key under which CreateMediaElement stores the photo in the image's properties.
        /// </summary>
        public const string PhotoPropertyName = "PicasaPhoto";

        public override MediaElement CreateMediaElement()
        {
            // Hands the image a clone of the thumbnail so it does not share the bitmap this file
            // holds; when CreateThumbnail produced none, the image gets no bitmap.
            var thumbnail = Thumbnail;
            var image = new Image(Name, FullPath, thumbnail == null ? null : (System.Drawing.Bitmap)thumbnail.Clone() , m_PicasaImageSource);
            image.Properties[PhotoPropertyName] = Photo;
            return image;
        }

        private static readonly IElementSource m_PicasaImageSource = new PicasaImageSource();

        /// <summary>
        /// Ignores the requested size and always reports a zoom ratio of 1. It picks the entry with
        /// the smallest width, and the strict comparison keeps the first of equal widths; e.g.
        /// widths 288 and 1024 select the 288 URL.
        /// </summary>
        public override System.Drawing.Bitmap CreateThumbnail(System.Drawing.Size size, out double zoomRatio)
        {
            zoomRatio = 1.0d;
            if (Photo == null)
            {
                return null;
            }

            int idealThumbnailWidth = int.MaxValue;        // target thumbnail width
            string thumbnailUrl = string.Empty;
            foreach (var pair in Photo.ThumbnailUrls)
            {           
                if (pair.Key.Width < idealThumbnailWidth)
                {
                    idealThumbnailWidth = pair.Key.Width;
                    thumbnailUrl = pair.Value;
                }
            }

            try
            {
                using (var webClient = new WebClient())
                {
                    var bytes = webClient.DownloadData(thumbnailUrl);
                    var ms = new MemoryStream(bytes);

                    // The stream is left open because a GDI+ Bitmap reads from its source stream
                    // for as long as it lives.
                    return new System.Drawing.Bitmap(ms);
                }
            }
            catch (Exception exception)
            {
                // Any download or decode failure is logged and yields no thumbnail.
                LoggerManager.Write(exception, LogLevel.Error, this);
                return null;
            }
        }
    }
}
