using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Packages;
using Inkjet.Core.Tray;

namespace Inkjet.Tray
{
    /// <summary>
    /// The picture tray at the bottom of the main window: one view for the picture tray (the
    /// default IMediaElementTray) and one for the "VideoTray", the picture tray shown first.
    /// </summary>
    [Package(Name = "TrayPackage", LoadingMode = LoadingMode.OnStart)]
    public class TrayPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            // The picture tray's view goes into the tray region first: the region's Activate(null),
            // used by pages that need a tray, shows its first view.
            TrayPresenter picturePresenter = new TrayPresenter(container,
                container.Resolve<IMediaElementTray>(), SourceMediaType.ImageSource);
            TrayPresenter videoPresenter = new TrayPresenter(container,
                container.Resolve<IMediaElementTray>("VideoTray"), SourceMediaType.VideoSource);

            container.Register<ITrayViewPresenter>(picturePresenter);
            container.Register<ITrayViewPresenter>("VideoTrayView", videoPresenter);
        }
    }
}
