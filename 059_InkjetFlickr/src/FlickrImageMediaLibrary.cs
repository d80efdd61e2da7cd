/*
 * Exposes the Flickr account as an image library with two levels: a root folder with an empty
 * path, and below it the photoset folders. HasSubFolders reports subfolders only for the empty
 * path, so only the root can hold them.
 */
using System;

using Inkjet.Core.Media;
using Inkjet.Flickr.Properties;

namespace Inkjet.Flickr
{
    public class FlickrImageMediaLibrary : ImageMediaLibrary
    {
        public FlickrImageMediaLibrary(MediaSource source)
            : base(source)
        {
            // Only this constructor builds a root; the two-argument one takes a root that is
            // already made.
            this.InitializeRootFolder(source);
        }

        public FlickrImageMediaLibrary(MediaSource source, MediaFolder root)
            : base(source, root)
        {

        }

        public override bool HasSubFolders(MediaFolder folder)
        {
            return String.IsNullOrEmpty(folder.FullPath);
        }

        private void InitializeRootFolder(MediaSource source)
        {
            FlickrMediaFolder rootFolder = new FlickrMediaFolder(Resources.FlickrDisplayName, String.Empty, null, this)
            {
                DisplayPath = Resources.FlickrDisplayName
            };

            this.Root = rootFolder;
            this.Root.Icon = source.Icon;
        }
    }
}
