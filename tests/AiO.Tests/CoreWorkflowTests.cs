using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Xunit;

namespace AiO.Tests
{
    /// <summary>A page content that shows its view in the workspace region, as the packages' presenters do.</summary>
    public class CorePageContent : WorkflowPageContent
    {
        public readonly UserControl View = new UserControl();

        public void Give(NavigateCommand command) { OnCommandGiven(command); }

        public override void Reset() { }
        public override bool OnShowing() { return true; }
        public override bool OnHiding() { return true; }

        public override void Show()
        {
            IRegion workspace = ServiceLocator.Current.GetService<IRegionManager>().Regions["WorkspaceRegion"];
            // Show runs on every visit to the page, but the view is added to the region only the
            // first time.
            if (!workspace.Views.Contains(View))
            {
                workspace.Add(View);
            }
            // Activating this view replaces whatever page view the workspace was showing.
            workspace.Activate(View);
        }

        public override void Hide()
        {
            // Hide only deactivates the view and leaves it in the region, so the next Show just
            // activates it again.
            ServiceLocator.Current.GetService<IRegionManager>().Regions["WorkspaceRegion"].Deactivate(View);
        }
    }

    [Collection("ProductConfig")]
    public class CoreWorkflowTests
    {
        private static WorkflowPage Page(WorkflowBase workflow, string name, bool needTray)
        {
            // Each page gets its own command instances, so enabling or disabling one page's Back
            // does not affect another page.
            var page = new WorkflowPage(name)
            {
                Content = new CorePageContent(),
                NeedTray = needTray,
                BackCommand = new BackCommand(),
                CancelCommand = new CancelCommand(),
                FinishCommand = new FinishCommand(),
            };
            workflow.Pages.Add(page);
            return page;
        }

        private static UserControl ViewOf(WorkflowPage page)
        {
            return ((CorePageContent)page.Content).View;
        }

        [Fact]
        public void WorkBenchStepsAWorkflowThroughItsPages()
        {
            var edit = new WorkflowBase();
            WorkflowPage browse = Page(edit, "Browse", true);
            WorkflowPage editPage = Page(edit, "Edit", true);
            WorkflowPage print = Page(edit, "Print", false);
            var other = new WorkflowBase();
            Page(other, "Tools", false);
            var shell = new CoreShell();
            shell.Workflows.Add("Edit", edit);
            shell.Workflows.Add("Tools", other);
            shell.Run();
            IWorkBench workbench = ServiceLocator.Current.GetService<IWorkBench>();
            // Browse's content is kept for later, to give the Finish command once the workflow is
            // back on Browse.
            var content = (CorePageContent)browse.Content;

            // The arguments are the workflow name, then the page name. Starting on Edit skips
            // Browse, so there is no earlier page and Back is disabled.
            workbench.StartWorkflow("Edit", "Edit");
            Assert.Same(editPage, edit.CurrentPage);
            Assert.Same(ViewOf(editPage), shell.Workspace.Controls[0]);
            Assert.False(editPage.BackCommand.Enabled);

            ((CorePageContent)editPage.Content).Give(new LocateCommand("Print"));
            // LocateCommand moves to a page by its name.
            Assert.Same(print, edit.CurrentPage);
            Assert.Same(ViewOf(print), shell.Workspace.Controls[0]);
            ((CorePageContent)print.Content).Give(print.BackCommand);
            // Back returns to the page visited before Print.
            Assert.Same(editPage, edit.CurrentPage);
            ((CorePageContent)editPage.Content).Give(new CustomCommand(edit.GoNext));
            // GoNext follows the order of Pages, where Print comes after Edit.
            Assert.Same(print, edit.CurrentPage);
            ((CorePageContent)print.Content).Give(new RestartCommand());
            // Restart goes to the first page, Browse, not to the page the workflow was started on.
            Assert.Same(browse, edit.CurrentPage);

            workbench.DefaultBrowsePath = "/tmp/pictures";
            Assert.Equal("/tmp/pictures", workbench.DefaultBrowsePath);

            content.Give(browse.FinishCommand);
            // Finishing stops the workflow and hides its page, so the workspace panel is left
            // empty.
            Assert.False(edit.IsRunning);
            Assert.Empty(shell.Workspace.Controls);

            workbench.StartWorkflow("Edit");
            // Tools starts while Edit is still running and becomes the current workflow.
            workbench.StartWorkflow("Tools");
            Assert.Same(other, workbench.CurrentWorkflow);
            // This must stop every running workflow, not only the current one.
            workbench.CancelAllWorkflows();
            Assert.False(other.IsRunning);
            Assert.False(edit.IsRunning);
            shell.Form.Dispose();
        }
    }
}
