namespace Inkjet.PhotoBucket
{
    #region using directives
    using Inkjet.Core.Media;
    using PhotoBucket.Properties;

    #endregion
    /// <summary>
    /// The Photobucket image library with support for Photobucket albums and photos.
    /// </summary>
    public class PhotoBucketImageMediaLibrary : ImageMediaLibrary
    {
        #region constructors
        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketImageMediaLibrary"/> class.
        /// </summary>
        /// <param name="source">The <see cref="PhotoBucketMediaSource"/> that contains this library.</param>
        public PhotoBucketImageMediaLibrary(MediaSource source)
            : base(source)
        {
            // Only this constructor builds the root folder; the other one takes its root from the
            // caller.
            this.InitializeRootFolder(source);
        }

        /// <summary>
        /// Initializes the instance of the <see cref="PhotoBucketImageMediaLibrary"/> class.
        /// </summary>
        /// <param name="source">The <see cref="PhotoBucketMediaSource"/> that contains this library.</param>
        /// <param name="root">Root folder for this library.</param>
        public PhotoBucketImageMediaLibrary(MediaSource source, MediaFolder root)
            : base(source, root)
        {
        }
        #endregion

        #region public members

        /// <summary>
        /// Checks if specified folder has any sub-folders.
        /// </summary>
        /// <param name="folder">The folder to verify.</param>
        /// <returns>True if the specified folder has any sub-folders; otherwise, false.</returns>
        /// <remarks>
        /// It must be noted that this will be called a lot to update the display
        /// so this shouldn't do anything that would take a long time or slow the
        /// user interface.
        /// </remarks>
        public override bool HasSubFolders(MediaFolder folder)
        {
            // only the root folder (empty path) reports sub-folders
            return string.IsNullOrEmpty(folder.FullPath);
        }
        #endregion

        #region private helper methods

        void InitializeRootFolder(MediaSource source)
        {
            // The root has an empty path, which is exactly what HasSubFolders tests for.
            var folder = new PhotoBucketMediaFolder(Resources.PhotoBucketDisplayName, string.Empty, null, this);
            folder.DisplayPath = Resources.PhotoBucketDisplayName;
            this.Root = folder;

            // The source's icon has to be set before this runs, which is why the media source
            // assigns it before creating the library.
            this.Root.Icon = source.Icon;
        }
        #endregion
    }
}
