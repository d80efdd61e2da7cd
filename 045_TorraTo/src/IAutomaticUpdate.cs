namespace TorraTo
{
    /// <summary>
    /// Values start at 1, so the default value 0 matches no member.
    /// </summary>
    public enum AutoUpdateType
    {
        Now = 1,
        Tomorrow = 2,
        OneWeek = 3,
        Never = 4
    }

    public interface IAutomaticUpdate
    {
        /// <summary>
        /// Gets if need to prompt a dialog for auto updateing
        /// </summary>
        bool NeedToPrompt { get; }

        /// <summary>
        /// Blocks the caller, with the exact condition left to the implementation.
        /// </summary>
        void WaitOne();
    }
}
