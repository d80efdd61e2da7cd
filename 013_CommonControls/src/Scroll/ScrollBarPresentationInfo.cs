using System.Drawing;

namespace CommonControls.Scroll
{
    /// <summary>
    /// Contains data used to paint a <c>ScrollBar</c> control.
    /// </summary>
    public class ScrollBarPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// A value representing an <i>n</i> units step the content need to 
        /// scroll when scroll.
        /// </summary>
        public double ValueDisplayUnit;

        /// <summary>
        /// Represents the position rectangle of the scroll box.
        /// </summary>
        public Rectangle ScrollBoxRectangle;

        /// <summary>
        /// A value indicating whether the scroll box is on actived state.
        /// </summary>
        public bool ScrollBoxActived;

    }
}
