namespace Inkjet.Flickr
{
    using Core.Media;

    /// <summary>
    /// Defines a media source for Flickr photos.
    /// </summary>
    public class FlickrMediaSource :MediaSource
    {
        /// <summary>
        /// Creates a new instance of FlickrMediaSource
        /// </summary>
        public FlickrMediaSource()
        {
            Icon = Properties.Resources.FlickrIcon;
            // Each source exposes one Flickr image library, which takes this source as its owner.
            var library = new FlickrImageMediaLibrary(this);
            Libraries.Add(library);
        }
    }

    
}
