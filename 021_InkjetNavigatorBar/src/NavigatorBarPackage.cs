/*
 * Registers a new navigation service and then a presenter with the container. Building the
 * presenter creates the bar's model and view, and both fetch INavigationService from the service
 * locator.
 */
using Inkjet.Core.Packages;
using Inkjet.Core.Navigation;
using Inkjet.Core;

namespace Inkjet.NavigatorBar
{
    [PackageAttribute(LoadingMode = PackageLoadingMode.EnableAtConstruction, Name = "NavigatorBarPackage")]
    public class NavigatorBarPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            INavigationService navigationService = new NavigationService();
            container.Register<INavigationService>(navigationService);

            NavigatorBarPresenter presenter = new NavigatorBarPresenter(container);
            container.Register<NavigatorBarPresenter>(presenter);
        }
    }
}
