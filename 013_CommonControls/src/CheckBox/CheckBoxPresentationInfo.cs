/*
 * Holds the rectangles for a check box's state bitmap, text and image areas.
 */
using System.Drawing;

namespace CommonControls.CheckBox
{
    internal class CheckBoxPresentationInfo : IControlPresentationInfo
    {
        public Rectangle StateBitmapRectangle;
         
        public Rectangle TextRectangle;
         
        public Rectangle ImageRectangle;
    }
}
