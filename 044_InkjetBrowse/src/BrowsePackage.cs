/*
 * A silently loaded system package that, when SetUp runs, registers BrowsePresenter in the
 * container as the workflow page content under the key "BrowsePageContain".
 */
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;
using Inkjet.Core;

namespace Inkjet.Browse
{
    [Package(Name = "BrowsePackage",
    BelongToCategories = new Categories[] { Categories.System }, LoadingMode = PackageLoadingMode.Silent)]
    public class BrowsePackage : IPackage
    {
        #region IPackage Members

        public void SetUp(IAiOContainer container)
        {
            container.Register<IWorkflowPageContent, BrowsePresenter>("BrowsePageContain");
        }
        #endregion
    }
}
