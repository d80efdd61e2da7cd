using Inkjet.Core.Media;

namespace Inkjet.Browse
{
    /// <summary>
    /// When some folders not exists, call the method to modify state and refresh.
    /// </summary>
    public interface IBrowseService 
    {
        /// <summary>
        /// Called when folders are missing, so the browse state can be updated and refreshed for
        /// the given folder.
        /// </summary>
        void BrowseFolder(MediaFolder folder);
    }
}
