namespace Inkjet.Core.Sources
{
    using System.IO;
    using Inkjet.Core.Media;
    using ShellLib;

    /// <summary>
    /// Represents a image media source.
    /// </summary>
    public class DesktopImageMediaLibrary : ImageMediaLibrary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopImageMediaLibrary"/> class with a specified media source.
        /// </summary>
        /// <param name="source">The desktop source.</param>
        public DesktopImageMediaLibrary(DesktopMediaSource source)
            : base(source)
        {
            // The root is built from the shell Desktop special folder and takes the source's icon.
            var desktop = ShellItem.GetShellItem(ShellItem.SpecialFolder.Desktop);
            Root = new DesktopMediaFolder(desktop, null, this);
            Root.Icon = source.Icon;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopImageMediaLibrary"/> class with a specified media source and a root folder.
        /// </summary>
        /// <param name="source">The desktop source.</param>
        /// <param name="root">The root folder.</param>
        public DesktopImageMediaLibrary(DesktopMediaSource source, MediaFolder root)
            : base(source, root)
        {
        }

        /// <summary>
        /// Creates an image media file in the specified folder from a specified path.
        /// </summary>
        /// <param name="folder">The folder that contains the file.</param>
        /// <param name="filePath">The specified file path.</param>
        /// <returns>The created media file.</returns>
        private MediaFile CreateMediaFile(MediaFolder folder, string filePath)
        {
            // The display name is the file name taken from the path. The file is linked to its
            // folder, and its local path is set equal to its full path.
            var file = new ImageMediaFile(System.IO.Path.GetFileName(filePath), filePath, folder);
            file.LocalPath = file.FullPath;
            return file;
        }

        /// <summary>
        /// Check whether the specified folder has sub folders.
        /// </summary>
        /// <param name="folder">The specified folder.</param>
        /// <returns>True, if the specified folder has sub folders.</returns>
        public override bool HasSubFolders(MediaFolder folder)
        {
            // This library does not support this query; callers get a NotSupportedException.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Refreshs the sub folders of a specifed folder.
        /// </summary>
        /// <param name="folder">The folder which to return.</param>
        /// <returns>True, if updated successfully; otherwise, false.</returns>
        public override bool RefreshSubFolders(MediaFolder folder)
        {
            // Refresh is likewise unsupported; callers get a NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
