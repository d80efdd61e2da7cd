namespace Inkjet.Printing
{
    /// <summary>
    /// Tray choices offered through the localized tray list.
    /// </summary>
    public enum PaperTray // papertraysource
    {
        Top,
        Bottom,
        TopTray = Top, DefaultTray = Top,
    }
}
