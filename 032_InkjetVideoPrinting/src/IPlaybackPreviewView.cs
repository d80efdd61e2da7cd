/*
 * The preview view is bound to a PlaybackPreviewViewModel through SetModel.
 */
namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 视频预览视图
    /// </summary>
    public interface IPlaybackPreviewView
    {
        void SetModel(PlaybackPreviewViewModel model);
    }
}
