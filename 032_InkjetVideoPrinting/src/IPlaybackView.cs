/*
 * A composite playback view exposes its control and preview child views and is bound to a
 * PlaybackViewModel.
 */
namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 用于视频回放的统一界面
    /// </summary>
    public interface IPlaybackView
    {
        IPlaybackControlView PlaybackControlView
        {
            get;
        }

        IPlaybackPreviewView PlaybackPreviewView
        {
            get;
        }

        void SetModel(PlaybackViewModel model);        
    }        
}
