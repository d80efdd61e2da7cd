using System.Drawing;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.FenriRel
{
    /// <summary>
    /// The image synchronization strategy supporting FenriRel.
    /// </summary>
    public class FenriRelImageMediaLibrary : ImageMediaLibrary
    {
        /// <summary>
        /// Initializes a new instance of the FenriRelImageMediaLibrary class.
        /// </summary>
        /// <param name="source"> The source has FenriRel set as SourceType. </param>
        public FenriRelImageMediaLibrary(MediaSource source)
            : base(source)
        {
            // Only this constructor builds a root; the two-argument one keeps the root it is
            // handed.
            InitializeRootFolder(source);
        }

        /// <summary>
        /// Initializes a new instance of the FenriRelImageMediaLibrary class.
        /// </summary>
        /// <param name="source"> The source has FenriRel set as SourceType. </param>
        /// <param name="root"> The root folder. </param>
        public FenriRelImageMediaLibrary(MediaSource source, MediaFolder root)
            : base(source, root)
        {
        }

        /// <summary>
        /// Indicates whether the specified folder has sub-folders.
        /// </summary>
        /// <param name="folder">The specified folder.</param>
        /// <returns>
        /// True if the folder is the root folder, otherwise, false.
        /// </returns>
        public override bool HasSubFolders(MediaFolder folder)
        {
            // Only the root carries an empty path, so only the root lists albums as sub-folders;
            // albums themselves never nest.
            return string.IsNullOrEmpty(folder.FullPath);
        }

        private void InitializeRootFolder(MediaSource source)
        {
            // The empty path and null parent mark this folder as the root that HasSubFolders and
            // the album folders test for.
            Root = new FenriRelMediaFolder(Inkjet.FenriRel.Properties.Resources.FenriRelDisplayName, string.Empty, null, this);
            Root.DisplayPath = Inkjet.FenriRel.Properties.Resources.FenriRelDisplayName;
            Root.Icon = source.Icon;
        }
    }
}
