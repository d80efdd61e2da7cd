/*
 * Assembles the firmware-update wizard from five pages added in a fixed order: release notes,
 * firmware available, info and progress, update complete and update failed. Each page gets Back,
 * Next and Cancel actions, and Back is disabled everywhere. The two Next actions built from
 * delegates choose their target when clicked rather than by page order. The progress page has all
 * three actions disabled because it navigates by itself.
 */
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;
using TorraTo.TORTAZAForm;
using CommonControls;

namespace TorraTo.Workflow
{
    /// <summary>
    /// This workflow defines the flows of flash workflow.
    /// </summary>
    public class TORTAZAWorkflow : AbstractWorkflow

    {
        /// <summary>
        /// The order of these AddForm calls sets the page indices, which AbstractWorkflow.Back uses
        /// as CurrentFormIndex - 1.
        /// </summary>
        public TORTAZAWorkflow()
            : base()
        {
            InstallReleaseNotesForm();
            InstallFirmwareAvaliableForm();
            InstallInfoAndProgressForm();
            InstallUpdateCompleteForm();
            InstallUpdateFailedForm();
        }

        /// <summary>
        /// Firmware available
        /// </summary>
        private void InstallFirmwareAvaliableForm()
        {
            TORTAZAFirmwareAvailableForm form = new TORTAZAFirmwareAvailableForm();

            // Back is a ReceedAction but stays disabled, so the user cannot return to the release
            // notes page from here.
            INavigateAction backAction = new ReceedAction();
            backAction.Text = Properties.Resources.Back;
            backAction.Enabled = false;

            // Runs at click time, so form.UpdateFW is read then: Next goes to the progress page
            // when the user chose to update, and otherwise runs a CancelAction.
            CustomeActionDelegate action = delegate
            {
                INavigateAction navigateAction;
                if(form.UpdateFW)
                {
                    navigateAction = new LocateAction(typeof(TORTAZAInfoAndProgressForm));
                }
                else
                {
                    navigateAction = new CancelAction();
                }
                // The action runs against this workflow, captured when the delegate was created in
                // the constructor.
                navigateAction.DoAction(this);
            };
            INavigateAction nextAction = new CustomAction(action);
            nextAction.Text = Properties.Resources.Next;
            nextAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Properties.Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(backAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(form);
        }

        /// <summary>
        /// Release notes
        /// </summary>
        private void InstallReleaseNotesForm()
        {
            TORTAZAReleaseNotesForm form = new TORTAZAReleaseNotesForm();

            INavigateAction backAction = new ReceedAction();
            backAction.Text = Properties.Resources.Back;
            backAction.Enabled = false;

            CustomeActionDelegate action = delegate
            {
                INavigateAction navigateAction;
                // Always moves to the firmware-available page by type, whatever the page order.
                navigateAction = new LocateAction(typeof(TORTAZAFirmwareAvailableForm));
                navigateAction.DoAction(this);
            };
            INavigateAction nextAction = new CustomAction(action);
            nextAction.Text = Properties.Resources.Next;
            nextAction.Enabled = true;
            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Properties.Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(backAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(form);
        }

        private void InstallInfoAndProgressForm()
        {
            TORTAZAInfoAndProgressForm form = new TORTAZAInfoAndProgressForm();

            // All three actions are disabled so the user cannot leave this page;
            // TORTAZAInfoAndProgressForm navigates on its own when flashing completes or no
            // printer qualifies.
            INavigateAction backAction = new ReceedAction();
            backAction.Text = Properties.Resources.Back;
            backAction.Enabled = false;

            INavigateAction nextAction =  new ProceedAction();
            nextAction.Text = Properties.Resources.Next;
            nextAction.Enabled = false;

            INavigateAction cancelAction = new CancelAction();
            cancelAction.Text = Properties.Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(backAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Properties.Resources.TORTAZAHeadText;
            
            AddForm(form);
        }

        /// <summary>
        /// update complete
        /// </summary>
        private void InstallUpdateCompleteForm()
        {
            TORTAZAUpdateCompleteForm form = new TORTAZAUpdateCompleteForm();

            INavigateAction backAction = new ReceedAction();
            backAction.Text = Properties.Resources.Back;
            backAction.Enabled = false;

            // Both Next and Cancel are FinishAction, but only Next is enabled on this page.
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Properties.Resources.Next;
            nextAction.Enabled = true;
            INavigateAction cancelAction = new FinishAction();
            cancelAction.Text = Properties.Resources.Cancel;
            cancelAction.Enabled = false;

            form.NavigateActions.Add(backAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(form);
        }

        /// <summary>
        /// update failed
        /// </summary>
        private void InstallUpdateFailedForm()
        {
            // No action built in this class navigates to this page.
            TORTAZAUpdateFailedForm form = new TORTAZAUpdateFailedForm();

            INavigateAction backAction = new ReceedAction();
            backAction.Text = Properties.Resources.Back;
            backAction.Enabled = false;

            // Same finish behaviour as the complete page, but Cancel stays enabled, so either
            // button closes the wizard.
            INavigateAction nextAction = new FinishAction();
            nextAction.Text = Properties.Resources.Next;
            nextAction.Enabled = true;
            INavigateAction cancelAction = new FinishAction();
            cancelAction.Text = Properties.Resources.Cancel;
            cancelAction.Enabled = true;

            form.NavigateActions.Add(backAction);
            form.NavigateActions.Add(nextAction);
            form.NavigateActions.Add(cancelAction);
            form.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(form);
        }
 
        /// <summary>
        /// Adds nothing to the base start logic.
        /// </summary>
        public override bool Start()
        {
            return base.Start();
        }
        
    }
}
