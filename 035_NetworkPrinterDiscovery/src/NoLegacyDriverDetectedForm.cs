using System.Windows.Forms;

using Inkjet.Windows;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    public partial class NoLegacyDriverDetectedForm : WorkflowForm
    {
        public NoLegacyDriverDetectedForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves parameters known to this form to the Workflow.
        /// </summary>
        public override void SaveParameters()
        {
            // This page keeps no parameters of its own. Both overrides only defer to the base
            // class.
            base.SaveParameters();
        }

        /// <summary>
        /// Extracts parameters, if any, known to this form from the Workflow Context.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();
        }
    }
}
