/*
 * Frame filters receive a shared context holding edit parameters, plus a frame index.
 */
namespace Inkjet.VideoPrinting.Filters
{
    public interface IFrameFilter
    {
        bool DoFilter(IFrameFilterContext context, uint frameIndex);
    }
}
