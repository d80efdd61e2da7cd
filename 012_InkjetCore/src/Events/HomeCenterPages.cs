namespace Inkjet.Core.Events
{
    /// <summary>
    /// The pages of the home center that navigation events name.
    /// </summary>
    public enum HomeCenterPages
    {
        Home,
    }
}
