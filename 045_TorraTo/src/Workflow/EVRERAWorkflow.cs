/*
 * Defines the firmware-update wizard workflow and the parameter objects carried between its steps.
 * The parameters are a launch flag, the shared properties dictionary, error details and the target
 * printer name. EVRERAWorkflow registers five forms: release notes, firmware available,
 * info/progress, update complete and update failed. Each form gets Back, Next and Cancel actions.
 * Back is disabled on every form, Next moves on from release notes to firmware-available and then
 * to progress or cancels, and the two result forms finish the workflow.
 */
using System.Collections.Generic;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;
using Inkjet.Statistics;
using Inkjet.Windows;
using TorraTo.TORTAZAForm;
using TorraTo.Statistics;

namespace TorraTo.Workflow
{
    /// <summary>
    /// Carries whether the firmware updater should be launched; the value is fixed at construction.
    /// </summary>
    public class LaunchFWUpdaterParameter : AbstractWorkflowParameter
    {
        private bool m_NeedLaunchFWUpdater = false;

        public LaunchFWUpdaterParameter(bool needLaunchFWUpdater)
        {
            m_NeedLaunchFWUpdater = needLaunchFWUpdater;
        }

        public bool NeedLaunchFWUpdater
        {
            get { return m_NeedLaunchFWUpdater; }
        }
    }

    /// <summary>
    /// Wraps the shared properties dictionary, the same shape DownloadFwVersions writes its
    /// FWVersionsDownloaded flag into; the reference is stored as given.
    /// </summary>
    public class TORTAZAPropertyParameter : AbstractWorkflowParameter
    {
        private IDictionary<string, object> m_Properties = null;
        public TORTAZAPropertyParameter(IDictionary<string, object> properties)
        {
            m_Properties = properties;
        }
        public IDictionary<string, object> Properties
        {
            get { return m_Properties; }
        }
    }

    /// <summary>
    /// Immutable error details for a failed update: a message, an error code and a help URL.
    /// </summary>
    public class UpdateFWErrorInfo : AbstractWorkflowParameter
    {
        private readonly string m_ErrorInfo;
        private readonly string m_ErrorCode;
        private readonly string m_ErrorURL;

        public UpdateFWErrorInfo(string errorInfo, string errorCode, string url)
        {
            m_ErrorInfo = errorInfo;
            m_ErrorCode = errorCode;
            m_ErrorURL = url;
        }

        public string ErrorInfo
        {
            get { return m_ErrorInfo; }
        }

        public string ErrorCode
        {
            get { return m_ErrorCode; }
        }

        public string ErrorURL
        {
            get { return m_ErrorURL; }
        }
    }

    /// <summary>
    /// Names the printer whose firmware is to be updated.
    /// </summary>
    public class TobeUpdatePrinterInfo : AbstractWorkflowParameter
    {
        private string m_PrinterName = null;

        public TobeUpdatePrinterInfo(string _p)
        {
            m_PrinterName = _p;
        }

        public string PrinterName
        {
            get { return m_PrinterName; }
        }
    }

    public class EVRERAWorkflow : AbstractWorkflow
    {
        #region Construction and Finalization
        /// <summary>
        /// Each Install method builds one form, attaches its navigation actions and adds it to the
        /// workflow in this order.
        /// </summary>
        public EVRERAWorkflow()
        {
            InstallReleaseNotesForm();
            InstallFirmwareAvaliableForm();
            InstallInfoAndProgressForm();           
            InstallUpdateCompleteForm();
            InstallUpdateFailedForm();
        }
        #endregion

        #region method

        private void InstallFirmwareAvaliableForm()
        {
            TORTAZAFirmwareAvailableForm firmwareAvailableForm = new TORTAZAFirmwareAvailableForm();

            INavigateAction back = new ReceedAction();
            back.Text = Properties.Resources.Back;
            back.Enabled = false;

            // UpdateFW is read when Next is clicked, not when the action is built, so the user's
            // final choice on the form decides the route.
            INavigateAction next = new CustomAction(
                delegate()
                {
                    bool updateFW = firmwareAvailableForm.UpdateFW;

                    INavigateAction action;

                    if (updateFW)
                    {
                        // When an update is chosen, Next jumps to the progress form; otherwise it
                        // behaves like Cancel.
                        action = new LocateAction(typeof(TORTAZAInfoAndProgressForm));
                    }
                    else
                    {
                        action = new CancelAction();
                    }

                    action.DoAction(this);                    
                });
            next.Text = Properties.Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Properties.Resources.Cancel;
            cancel.Enabled = true;

            firmwareAvailableForm.NavigateActions.Add(back);
            firmwareAvailableForm.NavigateActions.Add(next);
            firmwareAvailableForm.NavigateActions.Add(cancel);
            firmwareAvailableForm.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(firmwareAvailableForm);            
        }

        private void InstallInfoAndProgressForm()
        {
            TORTAZAInfoAndProgressForm infoAndProgressForm = new TORTAZAInfoAndProgressForm();
            // All three actions start disabled, so the user cannot navigate away from this step
            // until something re-enables them.
            INavigateAction back = new ReceedAction();
            back.Text = Properties.Resources.Back;
            back.Enabled = false;

            INavigateAction next = new ProceedAction();
            next.Text = Properties.Resources.Next;
            next.Enabled = false;
            
            INavigateAction cancel = new CancelAction();
            cancel.Text = Properties.Resources.Cancel;
            cancel.Enabled = false;
           
            infoAndProgressForm.NavigateActions.Add(back);
            infoAndProgressForm.NavigateActions.Add(next);
            infoAndProgressForm.NavigateActions.Add(cancel);
            infoAndProgressForm.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(infoAndProgressForm);
        }

        private void InstallUpdateCompleteForm()
        {
            TORTAZAUpdateCompleteForm updateCompleteForm = new TORTAZAUpdateCompleteForm();
            INavigateAction back = new ReceedAction();
            back.Text = Properties.Resources.Back;
            back.Enabled = false;

            // Both Next and Cancel are FinishAction here, but only Next is enabled, so finishing
            // is the only exit.
            INavigateAction next = new FinishAction();
            next.Text = Properties.Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new FinishAction();
            cancel.Text = Properties.Resources.Cancel;
            cancel.Enabled = false;

            updateCompleteForm.NavigateActions.Add(back);
            updateCompleteForm.NavigateActions.Add(next);
            updateCompleteForm.NavigateActions.Add(cancel);
            updateCompleteForm.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(updateCompleteForm);
        }

        private void InstallUpdateFailedForm() 
        {
            TORTAZAUpdateFailedForm updateFailedForm = new TORTAZAUpdateFailedForm();

            INavigateAction back = new ReceedAction();
            back.Text = Properties.Resources.Back;
            back.Enabled = false;

            INavigateAction next = new FinishAction();
            next.Text = Properties.Resources.Next;
            next.Enabled = true;

            // Unlike the complete form, Cancel is enabled here, and it also finishes the workflow.
            INavigateAction cancel = new FinishAction();
            cancel.Text = Properties.Resources.Cancel;
            cancel.Enabled = true;

            updateFailedForm.NavigateActions.Add(back);
            updateFailedForm.NavigateActions.Add(next);
            updateFailedForm.NavigateActions.Add(cancel);
            updateFailedForm.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(updateFailedForm);
        }

        private void InstallReleaseNotesForm()
        {
            TORTAZAReleaseNotesForm releaseNotesForm = new TORTAZAReleaseNotesForm();

            INavigateAction back = new ReceedAction();
            back.Text = Properties.Resources.Back;
            back.Enabled = false;

            // Next always jumps to the firmware-available form by type, with no condition.
            INavigateAction next = new CustomAction(
                delegate
                {  
                    INavigateAction action = new LocateAction(typeof(TORTAZAFirmwareAvailableForm));

                    action.DoAction(this);  
                    
                });
            next.Text = Properties.Resources.Next;
            next.Enabled = true;

            INavigateAction cancel = new CancelAction();
            cancel.Text = Properties.Resources.Cancel;
            cancel.Enabled = true;

            releaseNotesForm.NavigateActions.Add(back);
            releaseNotesForm.NavigateActions.Add(next);
            releaseNotesForm.NavigateActions.Add(cancel);
            releaseNotesForm.NavigateText = Properties.Resources.TORTAZAHeadText;

            AddForm(releaseNotesForm);
        }
        #endregion

        #region IWorkflow Members

        /// <summary>
        /// Adds no behaviour; starting is left to AbstractWorkflow.
        /// </summary>
        public override bool Start()
        {
            return base.Start();
        }
        #endregion
    }
}
