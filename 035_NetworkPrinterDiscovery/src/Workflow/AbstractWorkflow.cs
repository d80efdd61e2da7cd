/*
 * Gives this project's wizards a Back action that steps one position back in the form sequence.
 */
using Inkjet.Windows.Workflow;
using Inkjet.Windows;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;
using Inkjet.Windows.Action;
using Microsoft.Win32;
using Inkjet.Utilities;
using NetworkPrinterDiscovery.Utility;
using CommonControls.Utility;
using Inkjet.Hardware;
using System.Windows.Forms;
using System.Net.Sockets;
namespace NetworkPrinterDiscovery.Workflow
{
    public abstract class AbstractWorkflow : WorkflowBase
    {
        #region Methods

        /// <summary>
        /// Go back to previous form in the form sequence
        /// </summary>
        public override IWorkflowForm Back()
        {
            // From form index 2, this asks Goto for index 1.
            return base.Goto(base.CurrentFormIndex - 1);
        }
        #endregion Methods
    }
}
