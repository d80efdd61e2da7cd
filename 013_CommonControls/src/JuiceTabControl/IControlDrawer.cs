/*
 * Contract for painting a presentation-separated control onto the Graphics in args.
 */
namespace CommonControls.JuiceTabControl
{
    internal interface IControlDrawer
    {
        void Draw(IPresentationSeparated control, PresentationArgs args);
    }
}
