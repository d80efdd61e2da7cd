using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;

namespace AiO.Tests
{
    /// <summary>
    /// A shell built by ApplicationEngine.Run the way the home center is: its form holds the
    /// workspace, tray and head panels, each made a region.
    /// </summary>
    public class CoreShell : ApplicationEngine
    {
        public readonly SinglePanel Workspace = new SinglePanel();
        public readonly SinglePanel Tray = new SinglePanel();
        public readonly SinglePanel Head = new SinglePanel();
        public readonly System.Collections.Generic.Dictionary<string, IWorkflow> Workflows =
            new System.Collections.Generic.Dictionary<string, IWorkflow>();

        /// <summary>Views registered for the head region before the shell exists.</summary>
        public object HeadView;

        public Form Form { get; private set; }

        protected override void RegisterWorkflows()
        {
            IWorkBench workbench = Container.Resolve<IWorkBench>();
            foreach (var workflow in Workflows)
            {
                workbench.Register(workflow.Key, workflow.Value);
            }
        }

        protected override object CreateShell()
        {
            var regionManager = Container.Resolve<IRegionManager>();
            if (HeadView != null)
            {
                regionManager.RegisterViewWithRegion("HeadRegion", () => HeadView);
            }
            Form = new Form();
            Form.Controls.Add(Workspace);
            Form.Controls.Add(Tray);
            Form.Controls.Add(Head);
            regionManager.CreateRegion(Workspace, "WorkspaceRegion");
            regionManager.CreateRegion(Tray, "PictureTrayRegion");
            regionManager.CreateRegion(Head, "HeadRegion");
            return Form;
        }
    }
}
