/*
 * Which rendition of an image is asked for: thumbnail, working, original or preview.
 */
namespace Inkjet.Printing
{
    public enum RequestImageBitmapType
    {
        Thumbnail,
        Working,
        Original,        
        Preview,
    }
}
