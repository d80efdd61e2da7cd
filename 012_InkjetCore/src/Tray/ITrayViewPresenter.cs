namespace Inkjet.Core.Tray
{
    /// <summary>
    /// The tray view presenter, showing different tray contents, depending on the current workflow.
    /// </summary>
    public interface ITrayViewPresenter
    {
        /// <summary>
        /// Show the view.
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the view.
        /// </summary>
        void Hide();
    }
}
