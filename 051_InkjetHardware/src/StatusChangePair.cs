namespace Inkjet.Hardware
{
    /// <summary>
    /// Represents the connectivity status changing of a printer.
    /// </summary>
    public class StatusChangePair
    {
        /// <summary>
        /// Initializes a new instance of the StatusChangePair class.
        /// </summary>
        /// <param name="oldStatus">The connectivity status before changing.</param>
        /// <param name="newStatus">The connectivity status after changing.</param>
        public StatusChangePair(ConnectionStatus oldStatus,ConnectionStatus newStatus)
        {
            // A pair holding no real change is rejected, so every StatusChangePair describes an
            // actual transition.
            if (oldStatus == newStatus)
            {
                throw new System.ArgumentException(
                    "The connection status before and after changing are the same.");
            }

            // Both values are set only in this constructor, so a pair never changes after it is
            // created.
            OldStatus = oldStatus;
            NewStatus = newStatus;
        }

        /// <summary>
        /// Gets the connectivity status before changing.
        /// </summary>
        public ConnectionStatus OldStatus { get; private set; }

        /// <summary>
        /// Gets the connectivity status after changing.
        /// </summary>
        public ConnectionStatus NewStatus { get; private set; }
    }
}
