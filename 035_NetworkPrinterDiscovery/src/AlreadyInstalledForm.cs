/*
 * Workflow page that only shows two resource-driven labels; loading parameters adds nothing beyond
 * the WorkflowForm base behavior.
 */
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    public partial class AlreadyInstalledForm : WorkflowForm
    {
        public AlreadyInstalledForm()
        {
            InitializeComponent();
        }

        public override void LoadParameters()
        {
            base.LoadParameters();
        }

    }
}
