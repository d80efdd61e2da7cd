namespace Inkjet.Windows.Window
{
    /// <summary>
    /// Represents a manager class to handle the navigation strip events.
    /// </summary>
    public class NavigationStripManager : INavigationStripManager
    {
        /// <summary>
        /// Readonly and set only in the constructor. Null is accepted.
        /// </summary>
        private readonly INavigationStrip m_NavigationStrip;

        /// <summary>
        /// Gets the navigation strip object managed in this manager.
        /// </summary>
        public INavigationStrip NavigationStrip
        {
            get { return m_NavigationStrip; }
        }

        /// <summary>
        /// Creates a NavigationStripManager instance with the specifed NavigationStrip.
        /// </summary>
        /// <param name="navigationStrip">The instance of navigationStrip.</param>
        public NavigationStripManager(INavigationStrip navigationStrip)
        {
            // No null check is made on the strip.
            m_NavigationStrip = navigationStrip;
        }
    }
}
