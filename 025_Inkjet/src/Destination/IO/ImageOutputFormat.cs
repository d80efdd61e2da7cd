/*
 * File formats that images can be written out as.
 */
namespace Inkjet.Destination.IO
{
    public enum ImageOutputFormat
    {
        Jpeg,
        Bmp,
        Png,
        Tiff,
        Pdf,
        Rtf
    }
}
