namespace Evdelix.Utilities
{
    /// <summary>
    /// State of a time estimater.
    /// </summary>
    public enum EsStatus
    {
        Stop,
        Estimating,
        Pause
    }
}
