using System;

namespace Inkjet.Flickr
{
    /// <summary>
    /// A photo on the Flickr service, as FlickrApplication reads it from the service.
    /// </summary>
    public class FlickrPhoto
    {
        public String Id { get; set; }

        public String Title { get; set; }

        public DateTime DateTaken { get; set; }

        public DateTime DateUploaded { get; set; }

        public String OwnerId { get; set; }

        public String OwnerName { get; set; }

        public String ImageFormat { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
