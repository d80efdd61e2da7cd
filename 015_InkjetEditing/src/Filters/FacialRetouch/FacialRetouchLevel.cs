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
        High,

        // the level an automatic retouch gives every face
        kDefaultLevel = Medium
    };
}
