/*
 * Builds a two-page VEP wizard, a welcome page and a processing page, each with Back, Next and
 * Cancel actions in that order, and asks for confirmation before cancelling.
 */
using Inkjet.Windows;
using Inkjet.Windows.Workflow;
using Inkjet.Windows.Action;
using CommonControls.Utility;
using Inkjet.Diagnostics.Logging;
namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The workflow for VEP
    /// </summary>
    class VEPWorkflow : Workflow.AbstractWorkflow
    {
        /// <summary>
        /// VEPWorkflow ctor
        /// </summary>
        public VEPWorkflow()
        {
            // Forms are added in this order, which fixes their positions for index-based
            // navigation such as AbstractWorkflow.Back.
            this.InstallVEPForm();
            this.InstallVEPProcessingForm();
        }

        /// <summary>
        /// Install the VEP welcome form
        /// </summary>
        private void InstallVEPForm()
        {
            var form = new KBIVEPForm(this);
            INavigateAction action1 = new ReceedAction();
            action1.Text = Properties.Resources.Back;
            action1.Enabled = false;

            // Next on the welcome page does not advance; it calls VEPHandler, which finishes the
            // workflow.
            INavigateAction action2 = new CustomAction(this.VEPHandler);
            action2.Text = Properties.Resources.Next;
            action2.Enabled = true;

            INavigateAction action3 = new CancelAction();
            action3.Text = Properties.Resources.Cancel;
            action3.Enabled = true;

            form.NavigateActions.Add(action1);
            form.NavigateActions.Add(action2);
            form.NavigateActions.Add(action3);
            form.NavigateText = Properties.Resources.C4UKBIHeadingText;
            this.AddForm(form);
        }

        /// <summary>
        /// Install the processing form for VEP
        /// </summary>
        private void InstallVEPProcessingForm()
        {
            var form = new KBIVEPProcessingForm();
            INavigateAction action1 = new ReceedAction();
            action1.Text = Properties.Resources.Back;
            action1.Enabled = false;

            INavigateAction action2 = new ProceedAction();
            action2.Text = Properties.Resources.Next;
            // Next starts disabled on the processing page, and Back is disabled on both pages.
            action2.Enabled = false;

            INavigateAction action3 = new CancelAction();
            action3.Text = Properties.Resources.Cancel;
            action3.Enabled = true;

            form.NavigateActions.Add(action1);
            form.NavigateActions.Add(action2);
            form.NavigateActions.Add(action3);
            form.NavigateText = Properties.Resources.C4UKBIHeadingText;

            var am = new VEPProcessingAction();
            // Maps navigation outcomes to target pages for the processing action: VEP goes back to
            // the welcome page, and PrinterInstalled maps to null.
            am.NavigateFormsDic.Add(Workflow.SearchingNavigateType.VEP, typeof(KBIVEPForm));
            am.NavigateFormsDic.Add(Workflow.SearchingNavigateType.PrinterInstalled, null);
            form.Action = am;

            this.AddForm(form);
        }

        private void VEPHandler()
        {
            LoggerManager.Write("User cancel the VEP workflow", LoggingLevel.Critical, LogCategory.Business, this);
            this.Finish();
        }

        /// <summary>
        /// Cancel the whole wizard
        /// </summary>
        /// <returns></returns>
        public override bool Cancel()
        {
            var result = TORTAZAConfirmDlg.ShowDlg(this.CurrentForm.Form.Parent as System.Windows.Forms.Form);
            // The && short-circuits, so base.Cancel runs only when the user confirms with OK;
            // otherwise the wizard stays open.
            return result == System.Windows.Forms.DialogResult.OK && base.Cancel();
        }
    }
}
