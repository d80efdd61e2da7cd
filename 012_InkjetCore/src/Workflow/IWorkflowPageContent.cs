using System;
using System.ComponentModel;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// A workflow page represents a UI page(a view) to interact with the user, and update the system
    /// according to the user's input.
    /// </summary>

    public interface IWorkflowPageContent : INotifyPropertyChanged
    {
        /// <summary>
        /// These navigation flags can change while a page is shown; PropertyChanged lets the host
        /// refresh its buttons.
        /// </summary>
        bool CanGoBack
        { get; }

        bool CanGoNext
        { get; }

        bool CanCancel
        { get; }

        bool CanFinish
        { get; }

        string HelpID { get; set; }

        /// <summary>
        /// The page content uses this event to pass commands to its host.
        /// </summary>
        event EventHandler<CommandGivenEventArgs> CommandGiven;

        /// <summary>
        /// Rest the content to the initial state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Invoked before showing the view.
        /// </summary>
        /// <returns>true if the operation is Ok,</returns>
        bool OnShowing();

        /// <summary>
        /// Called after OnShowing reports that the operation is Ok.
        /// </summary>
        void Show();
     
        /// <summary>
        /// Invoked before hiding the view.
        /// </summary>
        /// <returns>true if the operation is Ok,</returns>
        bool OnHiding();

        /// <summary>
        /// Called after OnHiding reports that the operation is Ok.
        /// </summary>
        void Hide();
    }
}
