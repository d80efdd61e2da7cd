namespace Inkjet.Core.Events
{
    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}
