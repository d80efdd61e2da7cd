namespace Inkjet.Core.Media
{
    using System.IO;

    /// <summary>
    /// Represents an image media library.
    /// </summary>
    public abstract class ImageMediaLibrary : MediaLibrary
    {
        #region Ctors
        /// <summary>
        /// Initializes an instance of the <see cref="ImageMediaLibrary"/> class with a specified media source.
        /// </summary>
        /// <param name="source">The media source.</param>
        protected ImageMediaLibrary(MediaSource source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ImageMediaLibrary"/> class with a specified media source and a root folder.
        /// </summary>
        /// <param name="source">The media source.</param>
        /// <param name="root">The root folder.</param>
        protected ImageMediaLibrary(MediaSource source, MediaFolder root)
            : base(source, root)
        {
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Determines whether is a supported file extension.
        /// </summary>
        /// <param name="extension">The extension to determine.</param>
        /// <returns>True, if the extension is supported.</returns>
        public static bool IsSupportedExtension(string extension)
        {
            bool result = false;

            // The match is case-insensitive, so ".JPG" is accepted. The extension must include its
            // leading dot.
            if (string.Compare(extension, ".bmp", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".jpg", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".jpeg", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".tif", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".tiff", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".gif", true) == 0)
            {
                result = true;
            }
            else if (string.Compare(extension, ".png", true) == 0)
            {
                result = true;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Check whether the media source supports the specified kind of media file.
        /// </summary>
        /// <param name="filePath">The path to a kind of media file.</param>
        /// <returns>True, if the media source supports the specified media file; otherwise, false.</returns>
        public override bool IsSupportedMediaFile(string filePath)
        {
            // Only the extension is checked; the file's existence and contents are not.
            return IsSupportedExtension(Path.GetExtension(filePath));
        }

        #region Conversion methods
        /// <summary>
        /// Create a media file from a specified path.
        /// </summary>
        /// <param name="filePath">A path to a supported media file.</param>
        /// <returns>A supported media file.</returns>
        public override MediaFile CreateFile(string filePath)
        {
            // Unsupported paths return null rather than throwing, so callers must check the
            // result.
            MediaFile result = null;

            if (IsSupportedMediaFile(filePath))
            {
                // This overload creates the file without a folder, unlike the desktop helper.
                result = new ImageMediaFile(Path.GetFileName(filePath), filePath);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Image libraries whose folders list their own sub folders have nothing to refresh here.
        /// </summary>
        public override bool RefreshSubFolders(MediaFolder folder)
        {
            return true;
        }
    }
}
