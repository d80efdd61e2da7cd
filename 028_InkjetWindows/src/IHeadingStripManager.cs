/*
 * Contract for an object that exposes the current heading strip.
 */
namespace Inkjet.Windows
{
    public interface IHeadingStripManager
    {
        IHeadingStrip HeadingStrip { get; }
    }
}
