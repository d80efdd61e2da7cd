/*
 * Thumbnail item for a video file. It decorates the base thumbnail with a strip from the Edge
 * resource along the top and bottom, and builds tooltip text from the underlying IVisibleItem's
 * properties. GetImage returns the same decorated picture, and LoadThumbnail marks the item as
 * loaded. Cloning goes through the copy constructor, so the visible item and the loaded flag carry
 * over. File sizes in the tooltip are scaled by powers of 1024.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Inkjet.Core.Media;

namespace CommonControls.ThumbnailViewer
{
    using Image = System.Drawing.Image;
    /// <summary>
    /// Represents thumbnail image item of video file.
    /// </summary>
    public class VideoThumbnailItem : GeneralThumbnailItem
    {
        /// <summary>
        /// Initializes a new instance of the <b>VideoThumbnailItem</b> class with specified visible item.
        /// </summary>
        /// <param name="visibleItem">  The <b>IVisibleItem</b> represents the thumbnail image item.</param>
        public VideoThumbnailItem (IVisibleItem visibleItem)
            : base (visibleItem)
        {
            // Kept here as well so that ToString can read the item's Properties.
            m_VisibleItem = visibleItem;
        }

        /// <summary>
        /// Initializes a new instance of the <b>VideoThumbnailItem</b> class as a copy of given object.
        /// </summary>
        /// <param name="item">Item to copy.</param>
        public VideoThumbnailItem (VideoThumbnailItem item)
            : base (item)
        {
            m_VisibleItem = item.m_VisibleItem;
            // The loaded flag is copied because region selection in the thumbnail selector skips
            // items whose ThumbnailLoaded is false.
            ThumbnailLoaded = item.ThumbnailLoaded;
        }

        /// <override />
        public override Image GetThumbnail (Size thumbnailSize)
        {
            // The as cast gives null when the base returns no image or an image that is not a
            // Bitmap; null is then returned undecorated.
            Bitmap sourceImage = base.GetThumbnail (thumbnailSize) as Bitmap;
            if (sourceImage != null)
            {
                Bitmap edgeImage = Properties.Resources.Edge;
                // Drawing goes onto a clone, so the image returned by the base is left untouched.
                sourceImage = sourceImage.Clone () as Bitmap;
                // The strip height keeps the edge image's aspect ratio at the thumbnail's full
                // width. A 160-wide thumbnail with an 80x10 edge image gives a strip 20 high.
                float height = (1.0F * sourceImage.Width / edgeImage.Width * edgeImage.Height);
                ImageAttributes attributes = new ImageAttributes ();
                Color colorKey1 = Color.FromArgb (128, 128, 128);
                Color colorKey2 = Color.FromArgb (255, 255, 255);
                // Edge pixels whose red, green and blue components each lie between 128 and 255
                // are drawn transparent, so only the darker parts of the edge show.
                attributes.SetColorKey (colorKey1, colorKey2);

                Graphics graphics = Graphics.FromImage (sourceImage);
                RectangleF rectF = new RectangleF (0, 0, sourceImage.Width, height);
                PointF point1 = new PointF (0, 0);
                PointF point2 = new PointF (sourceImage.Width, 0);
                PointF point3 = new PointF (0, height);
                // The three points give the destination's upper-left, upper-right and lower-left
                // corners, which stretch the whole edge image over the top strip.
                PointF[] points = { point1, point2, point3 };
                graphics.DrawImage (edgeImage, points, new RectangleF (0, 0, edgeImage.Width, edgeImage.Height),
                                    GraphicsUnit.Pixel, attributes);
                rectF = new RectangleF (0, sourceImage.Height - height, sourceImage.Width, height);
                // The same strip is placed against the bottom edge, starting one strip height
                // above the bottom.
                point1 = new PointF (0, sourceImage.Height - height);
                point2 = new PointF (sourceImage.Width, sourceImage.Height - height);
                point3 = new PointF (0, sourceImage.Height);
                points = new PointF[] { point1, point2, point3 };
                graphics.DrawImage (edgeImage, points, new RectangleF (0, 0, edgeImage.Width, edgeImage.Height),
                                    GraphicsUnit.Pixel, attributes);
                graphics.Dispose ();
                return sourceImage;
            }

            return sourceImage;
        }

        /// <override />
        public override Image GetImage (Size bitmapSize)
        {
            // The full image is the same decorated thumbnail, produced at the requested size.
            return GetThumbnail (bitmapSize);
        }

        /// <override />
        public override Image LoadThumbnail (Size thumbnailSize)
        {
            Image sourceImage = base.LoadThumbnail (thumbnailSize);
            // Set after the base load returns, so the item counts as loaded even when the base
            // returned null.
            ThumbnailLoaded = true;
            return sourceImage;
        }

        #region IThumbnailItem Members

        /// <override />
        public override object Clone ()
        {
            return CloneItem ();
        }

        /// <override />
        public override ThumbnailItem CloneItem ()
        {
            // Cloning creates a new object through the copy constructor, which shares the same
            // IVisibleItem reference.
            return new VideoThumbnailItem (this);
        }
        #endregion

        /// <override />
        public override string ToString ()
        {
            StringBuilder sb = new StringBuilder ();
            // An unavailable file gets only the not-supported message.
            if (!Available)
            {
                sb.AppendFormat (Properties.Resources.FileNotSupport);
                return sb.ToString ().Trim ();
            }


            if (!string.IsNullOrEmpty (Name))
            {
                sb.AppendFormat (Properties.Resources.NameToolTipFormat, Name);
                sb.AppendLine ();
            }

            // Each property is read in its own try block, so a missing or differently typed value
            // drops only that line of the tooltip.
            try
            {
                if (m_VisibleItem.Properties.Keys.Contains ("DateTaken"))
                {
                    sb.AppendFormat (Properties.Resources.DateTakenToolTipFormat, m_VisibleItem.Properties["DateTaken"]);
                }
            }
            catch (Exception)
            {
                //Do nothing.
            }

            try
            {
                if (m_VisibleItem.Properties.Keys.Contains ("Dimensions"))
                {
                    // Unboxing requires the stored value to be a Size; anything else throws and is
                    // swallowed below.
                    Size size = (Size) (m_VisibleItem.Properties["Dimensions"]);
                    sb.AppendLine ();
                    sb.AppendFormat (Properties.Resources.DimensionsToolTipFormat, size.Width, size.Height);
                }
            }
            catch (Exception)
            {
                //Do nothing
            }

            try
            {
                if (m_VisibleItem.Properties.Keys.Contains ("FileSize"))
                {
                    long size = (long)m_VisibleItem.Properties["FileSize"];
                    // Sizes of zero or less are not shown.
                    if (size > 0)
                    {
                        sb.AppendLine ();
                        string convertedSizeString = GetFileSizeString (size);
                        sb.AppendFormat (Properties.Resources.FileSizeToolTipFormat, convertedSizeString);
                    }
                }
            }
            catch (Exception)
            {
                //Do nothing
            }



            // Trim removes line breaks left at the start or end when some lines were skipped.
            return sb.ToString ().Trim ();
        }

        private static string GetFileSizeString (long bytes)
        {
            int index = 0;
            double value = bytes;

            // For example, 1536000 bytes is divided twice, down to about 1.4648 with index 2, and
            // is shown as 1.46 with the megabyte label.
            while (value >= 1024)
            {
                value /= 1024;
                index++;
            }

            string unit;

            switch (index)
            {
                case 0:
                    unit = value > 1 ? Properties.Resources.Bytes : Properties.Resources.Bytes;
                    break;
                case 1:
                    unit = Properties.Resources.KiloByte;
                    break;
                case 2:
                    unit = Properties.Resources.MegaByte;
                    break;
                case 3:
                    unit = Properties.Resources.GigaByte;
                    break;
                default:
                    unit = Properties.Resources.Bytes;
                    break;
            }
            // Rounding to two decimals happens only after the unit has been chosen.
            value = Math.Round (value, 2);
            return string.Format (Properties.Resources.FileSizeFormat, value, unit);
        }

        private IVisibleItem m_VisibleItem;

    }
}
