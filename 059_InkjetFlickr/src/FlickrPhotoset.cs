using System;

namespace Inkjet.Flickr
{
    /// <summary>
    /// A photoset (album) on the Flickr service; the "all photos" node is one with the id "#AllPhotos#".
    /// </summary>
    public class FlickrPhotoset
    {
        public String Id { get; set; }

        public String Title { get; set; }

        public String Description { get; set; }

        public int NumberOfPhotos { get; set; }

        public String OwnerId { get; set; }

        public String PrimaryPhotoId { get; set; }

        public String PhotosetUrl { get; set; }

        public String PhotosetSmallUrl { get; set; }

        public String PhotosetThumbnailUrl { get; set; }

        public String PhotosetSquareThumbnailUrl { get; set; }
    }
}
