using System.Drawing;

namespace CommonControls.Reticals
{
    internal class ReticalPresentationInfo
    {
        /// <summary>
        /// The region of the button on which cropimage user control has to perform the corresponding action.
        /// </summary>
        private RectangleF m_RotateButtonRegion = new RectangleF();

        /// <summary>
        /// Returns the region of the button on which cropimage user control has to perform the corresponding action.
        /// </summary>
        public RectangleF RotateButtonRegion
        {
            // Hit-test area for the rotate button, in the crop control's coordinates; empty until
            // it is laid out.
            get { return m_RotateButtonRegion; }
            set { m_RotateButtonRegion = value; }
        }
    }
}
