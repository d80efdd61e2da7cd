namespace Inkjet.Windows.Window
{
    /// <summary>
    /// Represents a manager class to handle the heading strip events.
    /// </summary>
    public class HeadingStripManager : IHeadingStripManager
    {
        /// <summary>
        /// Set once in the constructor and never replaced. A null strip is accepted as passed.
        /// </summary>
        private readonly IHeadingStrip m_HeadingStrip;

        /// <summary>
        /// Gets the Heading Strip object managed in this manager.
        /// </summary>
        public IHeadingStrip HeadingStrip
        {
            get { return m_HeadingStrip; }
        }

        /// <summary>
        /// Creates a HeadingStripManager instance with the specifed HeadingStrip.
        /// </summary>
        /// <param name="headingStrip">The instance of HeadingStrip.</param>
        public HeadingStripManager(IHeadingStrip headingStrip)
        {
            // No null check is made, so a manager can wrap a null strip.
            m_HeadingStrip = headingStrip;
        }
    }
}
