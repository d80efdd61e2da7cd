using System.Collections.Generic;

namespace Inkjet.PhotoBucket
{
    public class PhotoBucketAlbum
    {
        public PhotoBucketAlbum()
        {
            // SubAlbums is never null; its setter is private, so the list is only ever created
            // here.
            SubAlbums = new List<PhotoBucketAlbum>();
        }

        ///<summary>Gets or sets the name of the album</summary>
        public string Name
        {
            get;
            set;
        }

        ///<summary>Gets or sets the album path of the album</summary>
        public string Path
        {
            get;
            set;
        }

        ///<summary>Gets or sets a count of the number of photos in the album</summary>
        public int PhotoCount
        {
            get;
            set;
        }

        ///<summary>Gets or sets the username of the album</summary>
        public string Username { get; set; }

        ///<summary>Gets or sets the privacy of the album</summary>
        public Privacy Privacy
        {
            get;
            set;
        }

        ///<summary>Gets the sub albums</summary>
        public List<PhotoBucketAlbum> SubAlbums
        {
            get;
            private set;
        }

        /// <summary>
        /// Equality depends only on Path, compared case-sensitively with the current culture. Name,
        /// count, owner and privacy are ignored, and two albums with null paths compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var album = obj as PhotoBucketAlbum;
            return album != null && string.Compare(Path, album.Path) == 0;
        }

        public override int GetHashCode()
        {
            // Path must be set before an album is hashed, e.g. used as a dictionary key.
            return Path.GetHashCode() + GetType().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("PhotoBucketAlbum Name = {0}, Path = {1}", Name, Path);
        }

        /// <summary>
        /// ReferenceEquals covers the case where both are null. The casts to object keep the null
        /// checks from recursing into this operator.
        /// </summary>
        public static bool operator ==(PhotoBucketAlbum lhs, PhotoBucketAlbum rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if ((object)lhs == null || (object)rhs == null)
            {
                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(PhotoBucketAlbum lhs, PhotoBucketAlbum rhs)
        {
            return !(lhs == rhs);
        }
    }
}
