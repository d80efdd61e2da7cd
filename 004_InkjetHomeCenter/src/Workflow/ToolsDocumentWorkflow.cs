/*
 * Defines a single-page tools workflow for the assistance category. The constructor adds one Tools
 * page with no navigation commands; Start loads the category's packages, then starts the base
 * workflow either at its default page or at the named page.
 */
using System.Windows.Forms;
using Inkjet.HomeCenter.Properties;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;
using Inkjet.Core.Packages;
using Inkjet.Core.Tray;
namespace Inkjet.HomeCenter.Workflow
{
    public class ToolsDocumentWorkflow : WorkflowBase
    {
        public ToolsDocumentWorkflow()
            : base()
        {
            InitializeToolsPage();

            this.IncludedCategories = new Categories[] { Categories.Assistance };
        }

        private void InitializeToolsPage()
        {
            WorkflowPage tools = new WorkflowPage("Tools");

            tools.DisplayName = Resources.ToolNavigationText;

            tools.HelpID = "8";

            this.Pages.Add(tools);
        }

        public override void Start(string pageName)
        {
            // load package
            this.LoadPackageByCategory();

            if (pageName == null)
            {
                base.Start();
            }
            else
            {
                base.Start(pageName);
            }
        }

        public override void Start()
        {
            // Forwards to Start(string) so package loading also runs for a parameterless start.
            this.Start(null);
        }

    }
}
