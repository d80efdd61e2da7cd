/*
 * Bundles the Graphics and clip rectangle of one paint with an optional per-control
 * presentation-info object for the drawer. The first two are fixed at construction, and the info
 * is set afterwards.
 */
namespace CommonControls
{
    using System.Drawing;
    using System.Windows.Forms;

    public class PresentationArgs
    {
        public Graphics Graphics { get; private set; }

        public Rectangle ClipRectangle { get; private set; }

        internal IControlPresentationInfo PresenatationInfo { get; set; }

        public PresentationArgs(Graphics graphics, Rectangle clipRectangle)
        {
            this.Graphics = graphics;
            this.ClipRectangle = clipRectangle;
        }
    }
}
