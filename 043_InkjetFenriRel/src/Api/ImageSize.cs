/*
 * Upper-case string names for the Unspecified, SlideShow and MaxImage image sizes.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class ImageSize
    {
        public const string Unspecified = "UNSPECIFIED";
        public const string SlideShow = "SLIDESHOW";
        public const string MaxImage = "MAX_IMAGE";
    }
}
