/*
 * Builds an Album from a Graph API album JSON object. The id, the name and the owner id under
 * "from" are read directly, while the cover photo, the count and the two timestamps are read only
 * when their keys are present.
 */
using System;
using Facebook;

namespace Inkjet.Facebook
{
    [Serializable]
    public class Album
    {
        public string AlbumId { get; set; }

        public string CoverPhotoId { get; set; }

        public string OwnerUserId { get; set; }

        public string Name { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Holds -1 when the album JSON has no "count", so -1 means unknown rather than an empty
        /// album.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// An absent "cover_photo" gives null, and an absent "created_time" or "updated_time" gives
        /// DateTime.MinValue.
        /// </summary>
        public static Album FromJsonObject(JsonObject jObject)
        {
            return new Album
                       {
                           AlbumId = (string) jObject["id"],
                           Name = (string) jObject["name"],
                           OwnerUserId = (string) ((JsonObject) jObject["from"])["id"],
                           CoverPhotoId = jObject.ContainsKey("cover_photo") ? (string) jObject["cover_photo"] : null,
                           Size = jObject.ContainsKey("count") ? (int) (long) jObject["count"] : -1,
                           CreateDate =
                               jObject.ContainsKey("created_time")
                                   ? DateTime.Parse((string) jObject["created_time"])
                                   : DateTime.MinValue,
                           ModifiedDate =
                               jObject.ContainsKey("updated_time")
                                   ? DateTime.Parse((string) jObject["updated_time"])
                                   : DateTime.MinValue
                       };
        }
    }
}
