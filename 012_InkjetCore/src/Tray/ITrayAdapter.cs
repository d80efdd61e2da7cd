namespace Inkjet.Core.Tray
{
    /// <summary>
    /// this interface is provided by the class, who want to integrate the view with the related media element tray.
    /// </summary>
    public interface ITrayAdapter
    {
        /// <summary>
        /// Attach one view on MediaElementTray,
        /// who will pass all necessary properties of mediaElementTray to the view, and provide handlers for the events.
        /// </summary>
        void AttachMediaElementTray();

        /// <summary>
        /// Detach the attached instance.
        /// </summary>
        void DetachMediaElementTray();
    }
}
