using System.ComponentModel;
using Inkjet.Core.Workflow;

namespace Inkjet.Core.Navigation
{
    /// <summary>
    /// The navigation bar's state: the running workflow and the commands of its current page.
    /// </summary>
    public interface INavigationService : INotifyPropertyChanged
    {
        ObservableObjectCollection<NavigateCommand> Commands { get; }

        IWorkflow CurrentWorkflow { get; set; }

        /// <summary>
        /// Setting it tells listeners to rebuild the command buttons.
        /// </summary>
        bool ResetCommands { get; set; }
    }
}
