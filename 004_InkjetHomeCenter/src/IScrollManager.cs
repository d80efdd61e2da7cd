using System.Drawing;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// The main window's scroll position, for views drawn relative to the scrolled content.
    /// </summary>
    public interface IScrollManager
    {
        Point GetScrollBarPosition();
    }
}
