/*
 * Exposes Facebook as an image library with one root folder whose empty path stands for the user's
 * album list. Album folders use their album id as their path, which is how the library tells the
 * two apart.
 */
using Inkjet.Core.Media;
using Properties = Inkjet.Facebook.Properties;

namespace Inkjet.Facebook
{
    public class FacebookImageMediaLibrary : ImageMediaLibrary
    {
        public FacebookImageMediaLibrary(MediaSource source) : base(source)
        {
            InitializeRootFolder(source);
        }

        /// <summary>
        /// This overload keeps the supplied root and skips InitializeRootFolder.
        /// </summary>
        public FacebookImageMediaLibrary(MediaSource source, MediaFolder root) : base(source, root)
        {
        }

        public override bool HasSubFolders(MediaFolder folder)
        {
            // Only the root has an empty FullPath; album folders carry an album id and hold photos
            // only.
            return string.IsNullOrEmpty(folder.FullPath);
        }

        private void InitializeRootFolder(MediaSource source)
        {
            // The empty path and null parent mark this as the root. The source's Icon must already
            // be set, since it is copied to the root below.
            var mediaFolder = new FacebookMediaFolder(Properties.Resources.FacebookDisplayName, string.Empty, null, this)
                                  {DisplayPath = Properties.Resources.FacebookDisplayName};
            Root = mediaFolder;
            Root.Icon = source.Icon;
        }
    }
}
