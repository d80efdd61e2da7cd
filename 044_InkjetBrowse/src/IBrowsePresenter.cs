namespace Inkjet.Browse
{
    /// <summary>
    /// The presenter of the browse page (the "BrowsePageContain" workflow page).
    /// </summary>
    public interface IBrowsePresenter
    {
    }
}
