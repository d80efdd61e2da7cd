using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.EasyShare.Properties;

namespace Inkjet.EasyShare
{
    /// <summary>
    /// EasyShare image media library.
    /// </summary>
    public class EasyShareImageMediaLibrary : ImageMediaLibrary
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EasyShareImageMediaLibrary"/> class.
        /// </summary>
        /// <param name="source">The media source.</param>
        public EasyShareImageMediaLibrary(MediaSource source) : base(source)
        {
            // The root is built here rather than passed in; the two-argument constructor leaves
            // root setup to the caller.
            InitializeRootFolder(source);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EasyShareImageMediaLibrary"/> class.
        /// </summary>
        /// <param name="source">The media source.</param>
        /// <param name="root">The root folder.</param>
        public EasyShareImageMediaLibrary(MediaSource source, MediaFolder root) : base(source, root)
        {
            
        }

        #endregion Constructors

        #region Mothods

        /// <summary>
        /// Determines whether a folder has sub-folders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns><c>true</c> if has sub-folders; otherwise <c>false</c>.</returns>
        public override bool HasSubFolders(MediaFolder folder)
        {
            // Only the root, whose path is empty, has subfolders; album folders never do.
            return string.IsNullOrEmpty(folder.FullPath);
        }

        #endregion Methods

        #region Helpers

        private void InitializeRootFolder(MediaSource source)
        {
            MediaFolder folder = 
                new EasyShareMediaFolder(Resources.EasyShareDisplayName, string.Empty, null, this);
            folder.DisplayPath = Resources.EasyShareDisplayName;
            Root = folder;
            // The root takes the source's icon so the tree shows the source's own image.
            Root.Icon = source.Icon;
        }

        #endregion Helpers
    }
}
