namespace Evdelix.Runtime
{
    /// <summary>
    /// Where the installation runs from (property SOURCETYPE).
    /// </summary>
    public enum SourceType
    {
        None,
        DataCD
    }
}
