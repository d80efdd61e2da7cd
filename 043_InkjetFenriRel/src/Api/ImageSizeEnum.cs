/*
 * Kinds of image size; Photo uses it to record its thumbnail's size type.
 */
namespace Inkjet.FenriRel.Api
{
    public enum ImageSizeEnum
    {
        Unspecified,
        Thumbnail,
        SlideShow,
        MaxImage
    }
}
