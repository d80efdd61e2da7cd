/*
 * The control view is bound to a PlaybackControlViewModel by calling SetModel.
 */
namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 视频回放中正在呈现的下层视图
    /// </summary>
    public interface IPlaybackControlView
    {
        void SetModel(PlaybackControlViewModel model);
    }

}
