/*
 * Parses a Graph API photo object into a Photo and collects each image rendition into PhotoSizes.
 * That list is kept sorted by pixel area, so index 0 is the smallest and the last index is the
 * largest. Width and Height copy the largest rendition, or are -1 when there are none. Other code
 * picks renditions by index into this ordering.
 */
using System;
using System.Collections.Generic;
using Facebook;

namespace Inkjet.Facebook
{
    [Serializable]
    public class Photo
    {
        public Photo()
        {
            // The comparer orders keys by width times height, which makes the positional picks
            // elsewhere meaningful.
            PhotoSizes = new SortedList<PhotoSize, string>(new PhotoSizeComparer());
        }

        public string PhotoId { get; set; }

        public string OwnerUserId { get; set; }

        public Uri Link { get; set; }

        /// <summary>
        /// The value repeats the key's own Url.
        /// </summary>
        public SortedList<PhotoSize, string> PhotoSizes { get; private set; }

        public string Caption { get; set; }

        public DateTime CreateDate { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public static Photo FromJsonObject(JsonObject jObject)
        {
            var photo = new Photo();
            photo.PhotoId = (string) jObject["id"];
            photo.OwnerUserId = (string)((JsonObject)jObject["from"])["id"];
            // A photo without "name" gets an empty caption, which becomes its media file name.
            photo.Caption = jObject.ContainsKey("name") ? (string)jObject["name"] : string.Empty;
            photo.Link = new Uri((string) jObject["link"]);
            photo.CreateDate = jObject.ContainsKey("created_time") ? DateTime.Parse((string)jObject["created_time"]) : DateTime.MinValue;
            var images = (JsonArray) jObject["images"];
            foreach (JsonObject image in images)
            {
                PhotoSize photoSize = PhotoSize.FromJsonObject(image);
                // Renditions of equal area compare as the same key. For example, 100x200 followed
                // by 200x100 leaves one entry: the first key with the second rendition's URL.
                photo.PhotoSizes[photoSize] = photoSize.Url;
            }

            PhotoSize maxSize;
            if (photo.PhotoSizes.Count > 0)
            {
                // The last key is the largest by area, for example 720x480 ahead of 130x87.
                maxSize = photo.PhotoSizes.Keys[photo.PhotoSizes.Count - 1];
                photo.Width = maxSize.Width;
                photo.Height = maxSize.Height;
            }
            else
            {
                photo.Width = -1;
                photo.Height = -1;
            }

            return photo;
        }

        #region Nested Types

        private class PhotoSizeComparer : IComparer<PhotoSize>
        {
            #region IComparer<PhotoSize> Members

            public int Compare(PhotoSize x, PhotoSize y)
            {
                // A null sorts before any rendition.
                if (ReferenceEquals(x, y))
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                // Returns the difference in areas: 720x480 against 130x87 gives 345600 - 11310, so
                // a positive result places the larger rendition after the smaller.
                return x.Width*x.Height - y.Width*y.Height;
            }

            #endregion
        }

        #endregion
    }
}
