namespace Inkjet.PhotoBucket
{
    /// <summary>
    /// Represents privacy options for album.
    /// </summary>
    public enum Privacy
    {
        /// <summary>
        /// Public.
        /// </summary>
        Public,

        /// <summary>
        /// Private.
        /// </summary>
        Private
    }
}
