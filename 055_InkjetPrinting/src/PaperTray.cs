/*
 * Paper trays a job can draw from; TopTray and DefaultTray alias Top.
 */
namespace Inkjet.Printing
{
    public enum PaperTray // papertraysource
    {
        Top,
        Bottom,
        Auto,
        TopTray = Top, DefaultTray = Top,
    }
}
