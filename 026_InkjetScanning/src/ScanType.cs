/*
 * Three distinct scan types, 0 to 2; every other name aliases one of them, so Photo_300dpi equals
 * Color and the two cannot be separate case labels in one switch.
 */
namespace Inkjet.Scanning
{
    public enum ScanType
    {
        BlackAndWhite = 0,

        Gray = 1,

        Color = 2,

        BlackWhite = BlackAndWhite,

        Grayscale = Gray,

        Colored = Color,

        ColorDetails = BlackAndWhite,

        AutoDetection = Color,

        Photo_300dpi = Color,

        Document_300dpi = Gray,

        Text_300dpi = BlackAndWhite,

        Lineart = BlackAndWhite,

        Faxing = BlackAndWhite,

        VelnetoService = Gray,

        Standard = Color
    }
}
