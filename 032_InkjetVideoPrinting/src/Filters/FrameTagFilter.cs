/*
 * Filters frames by tag: a frame passes when its tag from the edit parameters appears, ignoring
 * case, within the intended tag text.
 */
using System;
using System.Linq;
using Inkjet.VideoPrinting.Editing;

namespace Inkjet.VideoPrinting.Filters
{
    class FrameTagFilter : IFrameFilter
    {
        #region Members
        public static readonly string FilterName = "FrameTagFilter";
        #endregion

        public bool DoFilter(IFrameFilterContext context, uint frameIndex)
        {
            FrameTagFilterParams parameter = context.EditParameters.Get<FrameTagFilterParams>(null, null);
            // Without tag parameters, every frame passes.
            if(parameter == null)
            {
                return true;
            }
            // Frames past the end of the tag list are rejected instead of being indexed.
            if(frameIndex >= parameter.FrameTagList.Count)
            {
                return false;
            }
            string frameTag = parameter.FrameTagList[(int)frameIndex];
            // Both sides are lowercased before a substring test, so intended text "Front Side"
            // accepts the tag "side".
            if(parameter.IntendFrameTag.ToLower().Contains(frameTag.ToLower()))
            {
                return true;
            }
            return false;
        }
    }
}
