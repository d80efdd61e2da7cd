/*
 * Exposes to the view the navigation service, fetched once from the service locator at
 * construction.
 */
using Inkjet.Core;
using Inkjet.Core.Navigation;

namespace Inkjet.NavigatorBar
{
    public class NavigatorBarPresentationModel : ObservableObject
    {
        public NavigatorBarPresentationModel()
        {
            NavigationService = ServiceLocator.Current.GetService<INavigationService>();
        }

        public INavigationService NavigationService { get; private set; }
    }
}
