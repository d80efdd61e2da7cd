using System;

namespace Inkjet.PhotoBucket
{
    /// <summary>
    /// An image in a PhotoBucket album, with its media item and metadata values.
    /// </summary>
    public class PhotoBucketPhoto
    {
        public string BrowserUrl { get; set; }

        public string Description { get; set; }

        public string DescriptionId { get; set; }

        public bool IsPublic { get; set; }

        public string Name { get; set; }

        public string ThumbnailUrl { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string Comment { get; set; }

        public string Resolution { get; set; }

        public DateTime UploadTime { get; set; }
    }
}
