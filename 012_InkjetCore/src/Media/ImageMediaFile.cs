/*
 * Represents an image file in a media folder: it builds the media element the rest of the program
 * works with and produces the file's thumbnail. Thumbnails come from the shell first and from
 * ImageHelper when the shell gives nothing, always at the shared MediaFile.ThumbnailSize. Values
 * recorded in the file's Properties, such as DateTaken and Dimensions, are copied onto the element
 * it creates.
 */
using System;
using System.Drawing;

using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Media;

using ShellLib;

namespace Inkjet.Core.Media
{
    public class ImageMediaFile : MediaFile
    {
        private bool m_ThumbnailCreated;

        public ImageMediaFile(string name, string fullPath)
            : base(name, fullPath)
        { }

        public ImageMediaFile(string name, string fullPath, MediaFolder folder)
            : base(name, fullPath, folder)
        { }

        /// <summary>
        /// The element gets its own clone of the thumbnail, so disposing one leaves the other
        /// intact. Paths ending in ".norderix", in any case, become a NorderixImage marked as edited.
        /// </summary>
        public override MediaElement CreateMediaElement()
        {
            MediaElement image = null;
            Bitmap thumbnail = object.ReferenceEquals(Thumbnail, null) ? null : Thumbnail.Clone() as Bitmap;
            if (FullPath.EndsWith(".norderix", true, null))
            {
                image = new NorderixImage(Name, FullPath, thumbnail);
                (image as NorderixImage).IsEdited = true;
            }
            else
                image = new Image(Name, FullPath, thumbnail);

            if (null != image)
            {
                // DateTaken reaches this dictionary through the MediaFile.DateTaken setter, and
                // the cast requires a DateTime stored under that key.
                if (Properties.ContainsKey("DateTaken"))
                {
                    (image as Image).DateTaken = (DateTime)Properties["DateTaken"];
                }
                // Dimensions must be stored as a System.Drawing.Size, whose Width and Height
                // become the element's size.
                if (Properties.ContainsKey("Dimensions"))
                {
                    (image as Image).Width = ((Size)Properties["Dimensions"]).Width;
                    (image as Image).Height = ((Size)Properties["Dimensions"]).Height;
                }
            }

            return image;
        }

        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1;
            // Returns the assigned Thumbnail once creation has been attempted; until a caller
            // assigns the result to Thumbnail, each call loads the image again.
            if (m_ThumbnailCreated && null != Thumbnail)
            {
                return Thumbnail;
            }
            m_ThumbnailCreated = true;

            Bitmap thumbnail = null;
            // Shell failures are swallowed so the ImageHelper loader below gets its chance;
            // zoomRatio stays 1 unless that loader sets it.
            try
            {
                thumbnail = ShellItem.GetThumbnail(LocalPath, ThumbnailSize);
            }
            catch (Exception)
            {
            }

            if (thumbnail == null)
            {
                thumbnail = ImageHelper.LoadThumbnail(LocalPath, ThumbnailSize, out  zoomRatio);
            }
            return thumbnail;
        }
    }
}
