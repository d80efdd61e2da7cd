/*
 * Four processing kinds numbered 0 to 3, from Color through Segment.
 */
namespace Inkjet.Scanning.Hippo
{
    public enum ProcessType
    {
        Color = 0,

        Grayscale,

        Bitonal,

        Segment,
    }
}
