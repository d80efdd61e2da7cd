/*
 * Plain data record of a collapsible header's measured content size and the rectangles for its
 * text, underline, top line, icon and expand mark.
 */
using System.Drawing;

namespace CommonControls.Panel
{
    internal class CollapsibleHeaderLabelInfo : IControlPresentationInfo
    {
        public System.Drawing.Size ContentSize;
        public System.Drawing.Rectangle TextRectangle;
        public System.Drawing.Rectangle UnderlineRectangle;
        public System.Drawing.Rectangle ToplineRectangle;
        public System.Drawing.Rectangle IconRectangle;
        public System.Drawing.Rectangle ExpandMarkRectangle;
    }
}
