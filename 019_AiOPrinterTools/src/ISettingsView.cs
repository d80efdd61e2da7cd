namespace AiOPrinterTools
{
    /// <summary>
    /// The view an ISettingsPresenter shows.
    /// </summary>
    public interface ISettingsView
    {
    }
}
