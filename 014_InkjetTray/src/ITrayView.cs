namespace Inkjet.Tray
{
    /// <summary>
    /// A tray view: takes its presentation model, then hooks itself to it in Initial.
    /// </summary>
    public interface ITrayView
    {
        void SetModel(TrayViewPresentationModel model);

        void Initial();
    }
}
