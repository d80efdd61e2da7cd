/*
 * Color modes for printing: black-and-white, grayscale or full color.
 */
namespace Inkjet.Printing
{
    public enum PrintColorType
    {
        BlackAndWhite,
        Gray,
        Color,
    }
}
