/*
 * Base class for the content of one workflow page. Subclasses implement the reset, show and hide
 * steps, while this class stores the navigation flags and help id. Each of those properties raises
 * PropertyChanged only when its value actually changes. Subclasses ask the workflow to move by
 * passing a NavigateCommand to OnCommandGiven, which raises CommandGiven.
 */
namespace Inkjet.Core.Workflow
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    using Inkjet.Core;

    public abstract class WorkflowPageContent : IWorkflowPageContent, INotifyPropertyChanged
    {
        private bool m_CanGoBack;
        private bool m_CanGoNext;
        private bool m_CanCancel;
        private bool m_CanFinish;
        private string m_HelpID;
        public abstract void Reset();



        public abstract bool OnShowing();

        public abstract void Show();

        public abstract bool OnHiding();

        public abstract void Hide();
        #region IWorkflowPageContent Members

        public virtual bool CanGoBack
        {
            get
            {
                return this.m_CanGoBack;
            }
            set
            {
                // Setting the same value again raises no event. For example, setting CanGoBack to
                // true twice notifies once.
                if (this.m_CanGoBack == value)
                { return; }
                this.m_CanGoBack = value;
                OnPropertyChange("CanGoBack");
            }
        }

        public virtual bool CanGoNext
        {
            get
            {
                return this.m_CanGoNext;
            }
            set
            {
                if (this.m_CanGoNext == value)
                { return; }

                this.m_CanGoNext = value;
                OnPropertyChange("CanGoNext");
            }
        }


        public virtual bool CanCancel
        {
            get
            {
                return this.m_CanCancel;
            }
            set
            {
                if (this.m_CanCancel == value)
                { return; }
                this.m_CanCancel = value;
                OnPropertyChange("CanCancel");
            }
        }

        public virtual bool CanFinish
        {
            get
            {
                return this.m_CanFinish;
            }
            set
            {
                if (this.m_CanFinish == value)
                { return; }
                this.m_CanFinish = value;
                OnPropertyChange("CanFinish");
            }
        }
      
        public virtual string HelpID
        {
            get
            {
                return this.m_HelpID;
            }
            set
            {
                // String equality compares contents, so reassigning an equal string, or null over
                // null, raises no event.
                if (this.m_HelpID == value)
                { return; }
                this.m_HelpID = value;
                OnPropertyChange("HelpID");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// The name passed in must match the property's name for listeners that look properties up
        /// by name. The handler is copied locally before the null check.
        /// </summary>
        void OnPropertyChange(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

#region IWorkflowPageContent Members

        public event EventHandler<CommandGivenEventArgs> CommandGiven;

        #endregion

        /// <summary>
        /// Each call wraps the command in new event arguments. With no subscribers, the command is
        /// dropped without notice.
        /// </summary>
        protected void OnCommandGiven(NavigateCommand command)
        {
            EventHandler<CommandGivenEventArgs> handler = this.CommandGiven;
            if (handler != null) {
                handler(this, new CommandGivenEventArgs(command));
            }
        }
    }
}
