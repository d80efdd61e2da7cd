using System.Drawing;

namespace CommonControls
{
    /// <summary>
    /// Layout the crop panel drawer hands back to the panel: where the rotate button was drawn.
    /// </summary>
    public class CropPanelPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// Area of the rotate button, used for hit tests.
        /// </summary>
        public RectangleF RotateButtonRegion;
    }
}
