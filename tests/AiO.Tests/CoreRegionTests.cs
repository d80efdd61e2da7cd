using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class CoreRegionTests
    {
        [Fact]
        public void ViewsAddedToANamedRegionAppearInItsPanel()
        {
            var head = new Label();
            // HeadView is set before Run; the assertion below expects Run to have put this label
            // into HeadRegion.
            var shell = new CoreShell { HeadView = head };
            shell.Run();
            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();

            IRegion headRegion = regionManager.Regions["HeadRegion"];
            Assert.True(headRegion.Views.Contains(head));
            headRegion.Activate(head);
            Assert.Same(head, shell.Head.Controls[0]);

            IRegion workspace = regionManager.Regions["WorkspaceRegion"];
            var home = new UserControl();
            var edit = new UserControl();
            workspace.Add(home, "Home");
            workspace.Add(edit, "Edit");
            workspace.Activate(home);
            Assert.Same(home, shell.Workspace.Controls[0]);
            // Activating Edit replaces Home. The workspace panel shows one active view at a time,
            // so the count stays 1 and Home leaves ActiveViews.
            workspace.Activate(workspace.GetView("Edit"));
            Assert.Equal(1, shell.Workspace.Controls.Count);
            Assert.Same(edit, shell.Workspace.Controls[0]);
            Assert.False(workspace.ActiveViews.Contains(home));
            workspace.Deactivate(edit);
            Assert.Empty(shell.Workspace.Controls);

            // A view registered after the region exists is added to it at once.
            var later = new Button();
            regionManager.RegisterViewWithRegion("WorkspaceRegion", () => later);
            Assert.True(workspace.Views.Contains(later));
            // Nothing else disposes the shell's form, so the test does it once all checks are
            // done.
            shell.Form.Dispose();
        }
    }
}
