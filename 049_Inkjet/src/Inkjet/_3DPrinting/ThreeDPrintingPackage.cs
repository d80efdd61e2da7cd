/*
 * Plugs the 3D printing feature into the package loader. The attribute marks it for full loading
 * under the ThreeDPrinting category.
 */
using System.Security.Permissions;
using Inkjet.Utilities;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Configuration;

namespace Inkjet._3DPrinting
{
    [Package(LoadingMode = LoadingMode.Full, Name = "ThreeDPrintingPackage", BelongToCategories = new Categories[] { Categories.ThreeDPrinting })]
    public class ThreeDPrintingPackage : IPackage
    {
        #region Public Methods

        public void SetUp(IAiOContainer container)
        {
            // A single presenter is created per SetUp call and registered as an instance, so later
            // lookups get that object.
            var presenter = new ThreeDPrintingPresenter(container);
            container.Register<ThreeDPrintingPresenter>(presenter);
        }

        #endregion Public Methods
    }
}
