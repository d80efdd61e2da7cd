using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;

namespace Inkjet.Tray
{
    /// <summary>
    /// Puts one tray view in the "PictureTrayRegion" and makes it the region's active view on
    /// Show; the picture tray and the video tray each have one.
    /// </summary>
    public class TrayPresenter : ITrayViewPresenter
    {
        private readonly TrayView m_View;
        private readonly IRegion m_Region;

        public TrayPresenter(IAiOContainer container, IMediaElementTray tray, Inkjet.Core.Media.SourceMediaType trayMediaType)
        {
            Model = new TrayViewPresentationModel(tray, trayMediaType);
            m_View = new TrayView();
            m_View.SetModel(Model);
            m_View.Initial();

            m_Region = container.Resolve<IRegionManager>().Regions["PictureTrayRegion"];
            m_Region.Add(m_View);
        }

        public TrayViewPresentationModel Model { get; private set; }

        public TrayView View { get { return m_View; } }

        public void Show()
        {
            m_Region.Activate(m_View);
        }

        public void Hide()
        {
            m_Region.Deactivate(m_View);
        }
    }
}
