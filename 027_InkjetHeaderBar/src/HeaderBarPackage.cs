/*
 * Package entry point, loaded once. SetUp registers a header service and a help file manager in
 * the container, then creates the presenter, which builds the header bar view and places it in the
 * head region.
 */
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using IHelpFileManager = AiOPrinterTools.IHelpFileManager;

namespace Inkjet.HeaderBar
{
    [PackageAttribute(Name = "HeaderBarPackage", LoadingMode = PackageLoadingMode.Once)]
    public class HeaderBarPackage : IPackage
    {

        #region IPackage Members

        public void SetUp(IAiOContainer container)
        {
            IHeaderService service = new HeaderService();
            container.Register(service);

            IHelpFileManager helpService = new HelpFileManager();
            container.Register(helpService);

            // The presenter is created after both services are registered, so the model and view
            // it builds are made with those services already in the container.
            HeaderBarPresenter presenter = new HeaderBarPresenter(container);
            container.Register(presenter);
        }
        #endregion
    }
}
