/*
 * Mutable holder for two layout rectangles: ImageRectangle and BorderRectangle.
 */
namespace CommonControls.Picture {
    #region using

    using System.Drawing;

    #endregion

    internal class PicturePreviewBoxPresentationInfo : IControlPresentationInfo {

        #region Fields
        public Rectangle ImageRectangle;
        public Rectangle BorderRectangle;

        #endregion
    }
}
