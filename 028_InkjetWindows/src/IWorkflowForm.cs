/*
 * Contract for one page of a workflow: its control, its navigation, accept and cancel actions,
 * heading text, image name and help id, loading and saving parameters, and hooks called around
 * switching the page in and out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Inkjet.Windows
{
    public interface IWorkflowForm
    {
        IWorkflow Workflow { get; set; }

        Control Form { get; }

        bool IsSubForm { get; set; }

        List<INavigateAction> NavigateActions { get; }

        INavigateAction AcceptAction { get; set; }

        INavigateAction CancelAction { get; set; }

        String NavigateText { get; set; }

        String NavigateImageName { get; set; }

        String HelpId { get; set; }

        void LoadParameters();

        void SaveParameters();

        bool OnFormSwitchingIn();

        bool OnFormSwitchingOut();

        void OnFormSwitchedIn();

        void OnFormSwitchedOut();
    }
}
