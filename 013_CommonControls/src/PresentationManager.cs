namespace CommonControls
{
    /// <summary>
    /// Dispatches the drawing of controls to their drawers.
    /// </summary>
    public class PresentationManager : IPresentationManager
    {
        private IDrawerFactory m_DrawerFactory = new DrawerFactory();

        /// <summary>
        /// Static instance
        /// </summary>
        private static IPresentationManager m_Instance;

        /// <summary>
        /// Gets the static instance of the manager.
        /// </summary>
        public static IPresentationManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Update the presentation manager.
        /// </summary>
        public static void UpdatePresentationManager()
        {
            // A new manager is created on each call, which also gives it a new drawer factory.
            m_Instance = new PresentationManager();
        }

        /// <summary>
        /// The static constructor makes sure Instance is set before first use, so controls can draw
        /// without any setup call.
        /// </summary>
        static PresentationManager() 
        {
            UpdatePresentationManager();
        }

        /// <summary>
        /// Draw the given control with given presentation information.
        /// </summary>
        /// <param name="control">control to be draw.</param>
        /// <param name="args">information for presentation.</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            var drawer = m_DrawerFactory.GetDrawer(control.GetType());
            // Control types with no registered drawer are silently left unpainted, with nothing
            // logged.
            if (drawer == null)
            {
                return;
            }
            drawer.Draw(control, args);
        }

        /// <summary>
        /// Draw the given control with given presentation information.
        /// </summary>
        /// <param name="control">control to be draw.</param>
        /// <param name="styleId">ID of the control's style.</param>
        /// <param name="args">information for presentation.</param>
        public void Draw(IPresentationSeparated control, int styleId, PresentationArgs args)
        {
            // The style id lets one control type pick among several drawers; a missing combination
            // also draws nothing.
            var drawer = m_DrawerFactory.GetDrawer(control.GetType(), styleId);
            if (drawer == null)
            {
                return;
            }
            drawer.Draw(control, args);
        }
    }
}
