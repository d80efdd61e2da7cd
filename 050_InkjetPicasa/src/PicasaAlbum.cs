#region

using System;

#endregion

namespace Inkjet.Picasa
{
    /// <summary>
    /// An album of the user's Picasa feed.
    /// </summary>
    [Serializable]
    public class PicasaAlbum
    {
        /// <summary>
        /// The class is [Serializable], and binary serialization stores this enum as its integer,
        /// so reordering the members changes what stored albums read back as.
        /// </summary>
        public enum AccessLevel
        {
            Public,
            Private
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Author { get; set; }

        public string AuthorNickname { get; set; }

        public string Summary { get; set; }

        public AccessLevel Access { get; set; }

        public long BytesUsed { get; set; }

        public string CoverUrl { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Location { get; set; }

        public uint NumPhotos { get; set; }

        public uint NumPhotosRemaining { get; set; }
    }
}
