/*
 * Registers the full-screen feature at startup: the immediately loaded package builds a presenter,
 * which creates and registers the preview service.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;

namespace Inkjet.FullScreen
{
    [Package(Name="FullScreenPackage", LoadingMode=LoadingMode.Immediate)]
    public class FullScreenPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            FullScreenPresenter fullScreenPresenter = new FullScreenPresenter(container);
            container.Register(fullScreenPresenter);
        }
    }
}
