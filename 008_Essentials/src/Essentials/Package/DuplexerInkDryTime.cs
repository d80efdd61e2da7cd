namespace Essentials.Package
{
    /// <summary>
    /// Ink dry time before the duplexer turns a page, in the order the printer settings page lists
    /// them (1, 2, 5, 10 and 30 seconds on the printer).
    /// </summary>
    public enum DuplexerInkDryTime
    {
        Short,
        Medium_Short,
        Medium,
        Medium_Long,
        Long
    }
}
