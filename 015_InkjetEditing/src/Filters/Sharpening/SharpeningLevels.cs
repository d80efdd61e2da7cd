/*
 * Lists four sharpening strengths, numbered 0 (None) through 3 (Maximum).
 */
namespace Inkjet.Editing.Filters.Sharpening
{
    public enum SharpeningLevels
    {
        None,
        Medium,
        High,
        Maximum
    }
}
