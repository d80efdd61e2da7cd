/*
 * Registers the home screen when the package loads. One HomePresenter is built from the container
 * and stored back in it under its own type.
 */
using Inkjet.Core.Packages;
using Inkjet.Core;

namespace Inkjet.Home
{
    [Package(Name = "HomePackage", 
                   LoadingMode = PackageLoadingMode.EagerLoading)]
    public class HomePackage : IPackage
    {
        #region IPackage Member

        public void SetUp(IAiOContainer container)
        {
            HomePresenter presenter = new HomePresenter(container);

            container.Register<HomePresenter>(presenter);
        }

        #endregion
    }
}
