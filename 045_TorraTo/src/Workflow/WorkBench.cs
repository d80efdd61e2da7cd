using Inkjet.Windows;
using Inkjet.Windows.Workflow;

namespace TorraTo.Workflow
{
    /// <summary>
    /// The firmware wizard's work bench: each page its workflow switches to is shown in the
    /// container, with its heading text and navigate actions on the strips; when the workflow
    /// finishes (update done or cancelled) the container closes.
    /// </summary>
    public class WorkBench : WorkBenchBase
    {
        protected override void OnWorkflowFormChanged(object sender, FormChangedEventArgs args)
        {
            base.OnWorkflowFormChanged(sender, args);
            IWorkflowForm form = args.CurrentForm;
            if (form == null || (args.CurrentWorkflow != null && args.CurrentWorkflow != CurrentWorkflow))
            {
                return;
            }

            ServiceProvider serviceProvider = (ServiceProvider)ApplicationManager.ServiceProvider;
            serviceProvider.GetService<IHeadingStripManager>().HeadingStrip.NavigateText = form.NavigateText;
            serviceProvider.GetService<INavigationStripManager>().NavigationStrip.SetActions(form.NavigateActions, form.AcceptAction, form.CancelAction);
            serviceProvider.GetService<IWindowManager>().Show(form.Form);
        }

        protected override void OnWorkflowFinished(object sender, WorkflowFinishedEventArgs args)
        {
            base.OnWorkflowFinished(sender, args);
            if (CurrentWorkflow == null)
            {
                ((ServiceProvider)ApplicationManager.ServiceProvider).GetService<IWindowManager>().MainForm.Close();
            }
        }
    }
}
