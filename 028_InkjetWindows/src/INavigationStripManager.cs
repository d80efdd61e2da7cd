/*
 * Contract for an object that exposes the current navigation strip.
 */
namespace Inkjet.Windows
{
    public interface INavigationStripManager
    {
        INavigationStrip NavigationStrip { get; }
    }
}
