/*
 * The grab view is bound to the shared playback control view model through SetModel.
 */
namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 抓图视图
    /// </summary>
    public interface IGrabView
    {
        void SetModel(PlaybackControlViewModel model);
    }
}
