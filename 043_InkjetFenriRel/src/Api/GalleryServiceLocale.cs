/*
 * The two regions a gallery service locale can be chosen from.
 */
namespace Inkjet.FenriRel.Api
{
    public enum GalleryServiceLocale
    {
        Americas,
        Europe
    }
}
