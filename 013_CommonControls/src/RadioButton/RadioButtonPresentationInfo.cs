using System.Drawing;

namespace CommonControls.RadioButton
{
    /// <summary>
    /// This holds the layout rectangles that the radio button drawer computes and then paints into.
    /// </summary>
    class RadioButtonPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// State picture rectangle area.
        /// </summary>
        public Rectangle StateBitmapRectangle;

        /// <summary>
        /// Text rectangle area.
        /// </summary>
        public Rectangle TextRectangle;

        /// <summary>
        /// Image rectangle area.
        /// </summary>
        public Rectangle ImageRectangle;
    }
}
