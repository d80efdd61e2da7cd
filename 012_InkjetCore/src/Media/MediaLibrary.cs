namespace Inkjet.Core.Media
{
    /// <summary>
    /// Media library.
    /// </summary>
    public abstract class MediaLibrary
    {

        #region Instance methods
        /// <summary>
        /// Check whether the specified folder has sub folders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>True, if the specified folder has sub folders.</returns>
        public abstract bool HasSubFolders(MediaFolder folder);

        /// <summary>
        /// Refreshs the sub folders of a specifed folder.
        /// </summary>
        /// <param name="folder">The folder which to return.</param>
        /// <returns>True, if updated successfully; otherwise, false.</returns>
        public abstract bool RefreshSubFolders(MediaFolder folder);
        #endregion

        #region Supported file related instance methods
        /// <summary>
        /// Check whether the media source supports the specified kind of media file.
        /// </summary>
        /// <param name="filePath">The path to a kind of media file.</param>
        /// <returns>True, if the media source supports the specified media file; otherwise, false.</returns>
        public abstract bool IsSupportedMediaFile(string filePath);

        /// <summary>
        /// Creates a supported media file from a specified path.
        /// </summary>
        /// <param name="filePath">The path to a supported media file.</param>
        /// <returns>A supported media file.</returns>
        public abstract MediaFile CreateFile(string filePath);
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes an instance of the <see cref="MediaLibrary"/> class with a specified media source.
        /// </summary>
        /// <param name="source">The media source.</param>
        protected MediaLibrary(MediaSource source)
            : this(source, null)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="MediaLibrary"/> class with a specified media source and a root folder.
        /// </summary>
        /// <param name="source">The media source.</param>
        /// <param name="root">The root folder.</param>
        protected MediaLibrary(MediaSource source, MediaFolder root)
        {
            // The root may be null when the single-argument constructor is used; a subclass can
            // set it later.
            this.Source = source;
            this.Root = root;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the media source.
        /// </summary>
        public MediaSource Source { get; private set; }

        /// <summary>
        /// Gets or sets the root folder.
        /// </summary>
        public MediaFolder Root { get; set; }
        #endregion
    }
}
