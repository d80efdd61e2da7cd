namespace AiOPrinterTools
{
    /// <summary>
    /// Presenter for the settings view.
    /// </summary>
    public interface ISettingsPresenter
    {
        /// <summary>
        /// Gets the settings view.
        /// </summary>
        ISettingsView View { get; }
    }
}
