/*
 * Presentation model behind the header bar view. It looks up the header service once, when it is
 * constructed, and exposes two commands. Home cancels every workflow on the workbench. Help opens
 * the help topic of the current workflow page, or a default topic, through the help file manager.
 */
using System;
using Inkjet.Core;
using Inkjet.Core.Configuration;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using IHelpFileManager = AiOPrinterTools.IHelpFileManager;

namespace Inkjet.HeaderBar
{
    public class HeaderBarPresentationModel
    {
        public HeaderBarPresentationModel()
        {
            HeaderService = ServiceLocator.Current.GetService<IHeaderService>();
            GoHomeCommand = new DelegateCommand(OnGoHomeCommand);
            HelpCommand = new DelegateCommand(OnHelpCommand);
        }

        public IHeaderService HeaderService { get; private set; }
        public DelegateCommand GoHomeCommand { get; private set; }
        public DelegateCommand HelpCommand { get; private set; }

        private void OnGoHomeCommand()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            // When no workbench is registered, the Home command does nothing.
            if (workBench == null)
                return;
            workBench.CancelAllWorkflows();
        }

        private void OnHelpCommand()
        {
            // This topic is used when there is no current workflow or page. A page whose HelpID is
            // null or empty replaces it, and that leads to the table of contents instead.
            string helpLocation = "1";

            INavigationService navigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (navigationService.CurrentWorkflow != null && navigationService.CurrentWorkflow.CurrentPage != null)
            {
                helpLocation = navigationService.CurrentWorkflow.CurrentPage.HelpID;
            }

            IHelpFileManager service = ServiceLocator.Current.GetService<IHelpFileManager>();
            try
            {
                // OpenHelp throws ArgumentException for an empty id, so that case is sent to the
                // table of contents here.
                if (string.IsNullOrEmpty(helpLocation))
                {
                    service.OpenHelpTableOfContent();
                    return;
                }
                service.OpenHelp(helpLocation);
            }
            catch (Exception e)
            {
                // Failures from the help manager are logged and swallowed, so they don't propagate
                // out of the command.
                LoggerManager.Write(e, LogSeverity.Error, this);
            }
        }
    }
}
