/*
 * Registers DestinationPresenter in the container as the IWorkflowPageContent keyed
 * "FinishPageContain". The attribute declares the package as loaded immediately and placed in the
 * Destination category.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;

namespace Inkjet.Destination
{
    [Package(Name = "DestinationPackage", LoadingMode = LoadingMode.Immediate, BelongToCategories = new Categories[] { Categories.Destination })]
    public class DestinationPackage : IPackage
    {
        #region IPackage 成员

        public void SetUp(IAiOContainer container)
        {
            // Regist FinishPage
            container.Register<IWorkflowPageContent, DestinationPresenter>("FinishPageContain");
        }

        #endregion
    }
}
