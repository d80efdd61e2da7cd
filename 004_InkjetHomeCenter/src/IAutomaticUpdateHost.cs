namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Information shared with the installer about update prompting.
    /// </summary>
    public interface IAutomaticUpdateHost
    {
        /// <summary>
        /// Gets or sets whether an update prompt is needed.
        /// </summary>
        bool NeedToPrompt
        {
            // Implementations may share this value with other processes.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether prompting is held back.
        /// </summary>
        bool HoldPromption
        {
            get;
            set;
        }
    }
}
