using Inkjet.Windows;
using Inkjet.Windows.Workflow;

namespace NetworkPrinterDiscovery.Workflow
{
    /// <summary>
    /// The setup utility's work bench: each page its workflow switches to is shown in the main
    /// window, with its heading text and its navigate actions on the strips; when the last
    /// workflow finishes (Done or Cancel) the window closes.
    /// </summary>
    public class WorkBench : WorkBenchBase
    {
        protected override void OnWorkflowFormChanged(object sender, FormChangedEventArgs args)
        {
            base.OnWorkflowFormChanged(sender, args);

            // Form changes from a workflow that is not on top are ignored.
            if (args.CurrentWorkflow != null && args.CurrentWorkflow != CurrentWorkflow)
            {
                return;
            }
            IWorkflowForm form = args.CurrentForm;
            if (form == null)
            {
                return;
            }

            ServiceProvider serviceProvider = ApplicationManager.ServiceProvider;
            IHeadingStripManager headingStripManager = serviceProvider.GetService<IHeadingStripManager>();
            if (headingStripManager != null && headingStripManager.HeadingStrip != null)
            {
                headingStripManager.HeadingStrip.NavigateText = form.NavigateText;
            }

            INavigationStripManager navigationStripManager = serviceProvider.GetService<INavigationStripManager>();
            if (navigationStripManager != null && navigationStripManager.NavigationStrip != null)
            {
                navigationStripManager.NavigationStrip.SetActions(form.NavigateActions, form.AcceptAction, form.CancelAction);
            }

            IWindowManager windowManager = serviceProvider.GetService<IWindowManager>();
            if (windowManager != null)
            {
                windowManager.Show(form.Form);
            }
        }

        protected override void OnWorkflowFinished(object sender, WorkflowFinishedEventArgs args)
        {
            base.OnWorkflowFinished(sender, args);
            if (CurrentWorkflow != null)
            {
                return;
            }

            IWindowManager windowManager = ApplicationManager.ServiceProvider.GetService<IWindowManager>();
            if (windowManager != null && windowManager.MainForm != null)
            {
                windowManager.MainForm.Close();
            }
        }
    }
}
