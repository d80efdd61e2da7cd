using System.Drawing;
using Inkjet.Core.Media.VideoOperation;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// Makes a thumbnail of a media file with a video operator from the factory.
    /// </summary>
    public interface IThumbnailExtractor
    {
        Bitmap ExtractThumbnail(MediaFile media, IVideoOperatorFactory factory);
    }
}
