namespace Inkjet.VideoPrinting.Editing
{
    /// <summary>
    /// An edit parameter kept in an EditParameterList (for example the frame tag filter's).
    /// </summary>
    public interface IEditParameter
    {
    }
}
