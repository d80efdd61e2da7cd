/*
 * Data holder for one photo whose identity is its Id alone. Equals, GetHashCode and both operators
 * compare only Id, ignoring title, size and the other fields. ThumbnailUrls maps a pixel size to
 * the URL of that thumbnail.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;

#endregion

namespace Inkjet.Picasa
{
    public class PicasaPhoto
    {
        public PicasaPhoto()
        {
            ThumbnailUrls = new Dictionary<Size, string>();
        }

        public string Id { get; set; }

        public string AlbumId { get; set; }

        public string Title { get; set; }

        public DateTime Timestamp { get; set; }

        public string Summary { get; set; }

        public long Size { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public double Rotation { get; set; }

        public double Position { get; set; }

        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }
        /// <summary>
        /// The private setter keeps the dictionary created in the constructor, so callers add
        /// entries instead of replacing it.
        /// </summary>
        public Dictionary<Size, string> ThumbnailUrls { get; private set; }

        public override bool Equals(object obj)
        {
            var photo = obj as PicasaPhoto;
            // string.Compare is culture-sensitive and returns 0 for equal strings, so two photos
            // with Id "a" are equal, and two photos whose Ids are both null also compare equal.
            return photo != null && string.Compare(Id, photo.Id) == 0;
        }

        public override int GetHashCode()
        {
            // Requires a non-null Id, because Id.GetHashCode is called on it. Equal Ids give equal
            // hashes, which matches Equals.
            return Id.GetHashCode() + GetType().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("PicasaPhoto Id = {0}, Title = {1}", Id, Title);
        }

        public static bool operator ==(PicasaPhoto lhs, PicasaPhoto rhs)
        {
            // Handles nulls before Equals: two null references are equal, and one null against an
            // instance is not.
            if (ReferenceEquals(lhs, rhs)) return true;
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return false;
            return lhs.Equals(rhs);
        }

        public static bool operator !=(PicasaPhoto lhs, PicasaPhoto rhs)
        {
            return !(lhs == rhs);
        }
    }
}
