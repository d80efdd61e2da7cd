namespace Inkjet.Editing.Filters.FacialRetouch
{
    /// <summary>
    /// Ordered from no retouch to strongest; None is the default value 0.
    /// </summary>
    public enum FacialRetouchLevel
    {
        None,
        Low,
        Medium,
        High
    };
}
