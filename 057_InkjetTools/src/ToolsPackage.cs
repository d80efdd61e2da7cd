/*
 * Marked as a package loaded at power-on in the AppContent category. SetUp builds a ToolsView,
 * wraps it in a ToolsPresenter and registers that presenter with the container passed in.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using Inkjet.Tools.Properties;

namespace Inkjet.Tools
{
    /// <summary>
    /// tools package
    /// </summary>
    [Package(Name = "ToolsPackage", BelongToCategories = new Categories[] { Categories.AppContent },LoadingMode = Inkjet.Core.Packages.LoadingMode.PowerOn )]
    public class ToolsPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            ToolsView view = new ToolsView();
            ToolsPresenter presenter = new ToolsPresenter(view);
            // Only the presenter is registered; the view is reached through it.
            container.Register(presenter);

            //home center setting
            HomeCenterSettingsPresenter hcsPresenter = new HomeCenterSettingsPresenter();
        }
    }
}
