/*
 * Registers the three scan workflow page presenters with the container under string keys. The
 * attribute loads the package actively in the Scan category.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;
using Inkjet.Core.Regions;

namespace Inkjet.Scan
{
    [Package(Name="ScanPackage", LoadingMode=PackageMode.Active, BelongToCategories=new Categories[]{Categories.Scan })]
    public class ScanPackage : IPackage
    {
        #region IPackage 成员

        public void SetUp(IAiOContainer container)
        {
            container.Register<IWorkflowPageContent, ScanNoImagePresenter>("ScanNoImagePageContain");
            container.Register<IWorkflowPageContent, ScanPreviewPresenter>("ScaPreviewPageContain");
            container.Register<IWorkflowPageContent, ScanFixPresenter>("ScanFixPageContain");
        }
        #endregion
    }
}
