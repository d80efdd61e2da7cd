/*
 * Package setup that registers a single EditWorkspace instance as IEditWorkspace and maps
 * IWorkflowPageContent, under the name "EditPageContain", to EditPresenter.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;

namespace Inkjet.Editing
{
    [Package(Name = "EditPackage", BelongToCategories = new[] { Categories.Workflow }, LoadingMode = PackageLoadingMode.Debut)]
    public class EditPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            IEditWorkspace workspace = new EditWorkspace();
            container.Register<IEditWorkspace>(workspace);

            container.Register<IWorkflowPageContent, EditPresenter>("EditPageContain");
        }
    }
}
