using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.Core.MediaPreview
{
    /// <summary>
    /// Shows media elements, or a video view, full screen.
    /// </summary>
    public interface IMediaPreviewService
    {
        void Preview(List<MediaElement> elements, int currentIndex, bool enableAddToPictureTray);

        void Preview(ISimplePlaybackControl simplePlaybackControl, int currentIndex);

        void Preview(ISimplePlaybackControl simplePlaybackControl, List<MediaElement> elements, int currentIndex);

        bool IsPreviewing { get; set; }
    }
}
