/*
 * Two display modes, where STATIC_IMAGE is an alias sharing STILL_FRAME's value of zero.
 */
namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// 画面显示模式
    /// </summary>
    public enum FrameShowModel
    {
        STILL_FRAME = 0,
        DYNAMIC_VIDEO = 1,
        STATIC_IMAGE = STILL_FRAME,
    }
}
