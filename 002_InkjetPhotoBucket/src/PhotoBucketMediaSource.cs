namespace Inkjet.PhotoBucket
{
    #region using directives
    using System.Windows.Forms;
    using Inkjet.Core.Media;
    using PhotoBucket.Properties;

    #endregion

    /// <summary>
    /// Defines the media source that contains all supported <see cref="IMediaLibrary"/> libraries.
    /// </summary>
    public class PhotoBucketMediaSource : MediaSource
    {
        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketMediaSource"/> class.
        /// </summary>
        public PhotoBucketMediaSource()
        {
            // Must come before the library is created, because the library copies this icon onto
            // its root folder.
            this.Icon = Resources.PhotoBucketIcon;

            // create libraries
            var library = new PhotoBucketImageMediaLibrary(this);

            // This source holds a single library, for images only.
            this.Libraries.Add(library);
        }
    }
}
