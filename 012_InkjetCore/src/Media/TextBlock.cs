/*
 * Media element holding text, color and font; its thumbnail is always null with a zoom ratio of
 * 1.0.
 */
using Inkjet.Core.Media.Imaging;
using System.Drawing;

namespace Inkjet.Core.Media
{
    public class TextBlock : MediaElement
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }

        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1.0;
            return null;
        }


    }

}
