using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;

using Inkjet.Core;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// Provides base implementation of <see cref="ICommand"/> and executable with
    /// a specified <see cref="IWorkflow"/> instance.
    /// </summary>
    public abstract class NavigateCommand : INotifyPropertyChanged, ICommand
    {
        #region PropertyChanged event

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// The event starts with an empty handler, so it is never null and can be raised without a
        /// check.
        /// </summary>
        private void FirePropertyChangedEvent(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region CanExecuteChanged event

        /// <summary>
        /// Raised when the result of <see cref="CanExecute"/> is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        private void FireCanExecuteChangedEvent()
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Command implementation

        private bool m_Enabled;
        /// <summary>
        /// Gets or sets whether this command is enabled or not.
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            // Events fire only on a real change, PropertyChanged before CanExecuteChanged, so
            // handlers of either see the new value.
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                FirePropertyChangedEvent("Enabled");
                FireCanExecuteChangedEvent();
            }
        }

        public void Execute(object parameter)
        {
            // Any parameter that is not an IWorkflow reaches the typed overload as null.
            Execute(parameter as IWorkflow);
        }

        /// <summary>
        /// The parameter is ignored; only Enabled decides.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return Enabled;
        }

        /// <summary>
        /// Performs execution on a workflow.
        /// </summary>
        /// <param name="workflow">The workflow to executed on.</param>
        /// <returns><c>true</c> if the command actually performs the operation; otherwise, <c>false</c>.</returns>
        public virtual bool Execute(IWorkflow workflow)
        {
            // The base does nothing and reports success; FinishCommand and BackCommand return
            // false for a null workflow or a failure.
            return true;
        }

        #endregion

        #region Fields

        private string m_Text;
        /// <summary>
        /// Gets or sets a display name that may be shown on command UI.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                FirePropertyChangedEvent("Text");
            }
        }

        private Padding m_Padding;
        public Padding Padding
        {
            get { return m_Padding; }
            set
            {
                // Padding is a struct, so this compares by value.
                if (m_Padding == value)
                {
                    return;
                }
                m_Padding = value;
                FirePropertyChangedEvent("Padding");
            }
        }

        #endregion

        protected NavigateCommand()
        {
            // m_Enabled starts false, so this assignment goes through the setter and raises both
            // events once.
            Enabled = true;
        }
    }
}
