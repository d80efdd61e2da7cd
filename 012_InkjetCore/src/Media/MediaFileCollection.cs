namespace Inkjet.Core.Media
{
    /// <summary>
    /// The media files of a folder.
    /// </summary>
    public class MediaFileCollection : MediaFileCollectionBase
    {
        public MediaFileCollection(MediaFolder folder)
        {
            Folder = folder;
        }

        public MediaFolder Folder { get; private set; }
    }
}
