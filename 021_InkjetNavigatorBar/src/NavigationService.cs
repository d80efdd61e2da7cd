/*
 * Holds the navigation state that the navigator bar shares: the current workflow and the list of
 * commands offered by that workflow's current page. Assigning a different workflow refills the
 * command list from the current page and then raises a change notification. The view listens for
 * that notification to rebuild its buttons. ResetCommands only stores a flag and raises a
 * notification, so listeners can rebuild from the same list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;

namespace Inkjet.NavigatorBar
{
    public class NavigationService : ObservableObject, INavigationService, INotifyPropertyChanged
    {
        private IWorkflow m_CurrentWorkflow;

        private bool m_ResetCommands;

        public NavigationService()
        {
            Commands = new ObservableObjectCollection<NavigateCommand>();
        }

        /// <summary>
        /// Set only in the constructor; its contents are cleared and refilled in place, so a
        /// reference the view caches stays valid.
        /// </summary>
        public ObservableObjectCollection<NavigateCommand> Commands { get; private set; }

        public IWorkflow CurrentWorkflow
        {
            get
            {
                return m_CurrentWorkflow;
            }

            set
            {
                // Reassigning the same workflow returns with no refresh and no notification;
                // setting ResetCommands forces a rebuild instead.
                if (m_CurrentWorkflow == value)
                    return;

                m_CurrentWorkflow = value;
                // A null workflow skips the refresh, so the previous commands stay in the list
                // while the notification still fires.
                if (m_CurrentWorkflow != null && Commands != null)
                {
                    if (Commands.Count > 0)
                    {
                        Commands.Clear();
                    }

                    if (m_CurrentWorkflow.CurrentPage != null)
                    {
                        ObservableObjectCollection<NavigateCommand> commands =
                                        new ObservableObjectCollection<NavigateCommand>();
                        foreach (NavigateCommand command in m_CurrentWorkflow.CurrentPage.NavigateCommands)
                        {
                            commands.Add(command);
                        }

                        Commands.AddRange(commands);
                    }
                }

                RaisePropertyChanged("CurrentWorkflow");
            }
        }

        public bool ResetCommands
        {
            get
            {
                return m_ResetCommands;
            }
            set
            {
                // Notifies even when the value is unchanged, so writing the same value still
                // triggers a rebuild.
                m_ResetCommands = value;
                RaisePropertyChanged("ResetCommands");
            }
        }
    }
}
