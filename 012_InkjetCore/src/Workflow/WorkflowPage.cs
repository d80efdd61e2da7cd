using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// One page of workflow.
    /// </summary>
    public class WorkflowPage
    {
        /// <summary>
        /// Occurs when user gave a command to this page.
        /// </summary>
        public event EventHandler<CommandGivenEventArgs> CommandGiven;
        private IWorkflowPageContent m_Content;
        private NavigateCommand m_BackCommand;
        private NavigateCommand m_NextCommand;
        private NavigateCommand m_CancelCommand;
        private NavigateCommand m_FinishCommand;
        private string m_HelpID;
        /// <summary>
        /// Constructor.
        /// </summary>
        public WorkflowPage(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name");
            }

            Name = name;
            NavigateCommands = new List<NavigateCommand>();
            NeedTray = false;
        }
        /// <summary>
        /// Gets the name of this workflow page by which it can be identified.
        /// This is required to be unique for each page in a workflow.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Gets or sets the display name of this workflow page.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the help file ID which refers to a specific topic within
        /// the help file when the F1 help is invoked for this workflow page.
        /// </summary>
        public string HelpID
        {
            get
            {
                return m_HelpID;
            }
            set
            {
                if (m_HelpID == value)
                {
                    return;
                }
                m_HelpID = value;
                // The help ID is pushed to the content that is current when it is set. Content
                // assigned later does not receive it.
                if (Content != null)
                {
                    Content.HelpID = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the real content of this page.
        /// </summary>
        public IWorkflowPageContent Content
        {
            get
            {
                return m_Content;
            }
            set
            {
                if (m_Content == value)
                {
                    return;
                }

                // The order matters: handlers are detached from the old content, then command
                // states are recomputed for the new content, and only then is the new content
                // subscribed. This keeps the old content from raising events into this page.
                UnsubscribeContentEvents();
                m_Content = value;
                UpdateCommandState();
                SubscribeContentEvents();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this page is in a workflow sub flow.
        /// </summary>
        public bool IsInSubFlow { get; set; }
        /// <summary>
        /// Gets a collection of additional navigate commands that available in this page.
        /// </summary>
        public IList<NavigateCommand> NavigateCommands { get; private set; }
        /// <summary>
        /// Gets or sets the back command.
        /// </summary>
        public NavigateCommand BackCommand
        {
            get
            {
                return m_BackCommand;
            }
            set
            {
                if (m_BackCommand == value)
                {
                    return;
                }
                m_BackCommand = value;
                UpdateCommandState();
            }
        }
        /// <summary>
        /// Gets or sets the next command.
        /// </summary>
        public NavigateCommand NextCommand
        {
            get
            {
                return m_NextCommand;
            }
            set
            {
                if (m_NextCommand == value)
                {
                    return;
                }
                m_NextCommand = value;
                UpdateCommandState();
            }
        }
        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public NavigateCommand CancelCommand
        {
            get
            {
                return m_CancelCommand;
            }
            set
            {
                if (m_CancelCommand == value)
                {
                    return;
                }
                m_CancelCommand = value;
                UpdateCommandState();
            }
        }
        /// <summary>
        /// Gets or sets the finish command.
        /// </summary>
        public NavigateCommand FinishCommand
        {
            get
            {
                return m_FinishCommand;
            }
            set
            {
                if (m_FinishCommand == value)
                {
                    return;
                }
                m_FinishCommand = value;
                UpdateCommandState();
            }
        }

        public bool NeedTray { get; set; }

        /// <summary>
        /// Called when this workflow page is about to be activated.
        /// </summary>
        public virtual bool OnActivating()
        {
            return Content == null || Content.OnShowing();
        }
        /// <summary>
        /// Activates this workflow page.
        /// </summary>
        public virtual void Activate()
        {
            if (Content != null)
            {
                Content.Show();
            }
        }
        /// <summary>
        /// Called when this workflow page is about to be deactivated.
        /// </summary>
        public virtual bool OnDeactivating()
        {
            return Content == null || Content.OnHiding();
        }
        /// <summary>
        /// Deactivates this workflow page.
        /// </summary>
        public virtual void Deactivate()
        {
            if (Content != null)
            {
                Content.Hide();
            }
        }
        /// <summary>
        /// Resets this workflow page.
        /// </summary>
        public virtual void Reset()
        {
            if (Content != null)
            {
                Content.Reset();
            }
        }
        private void SubscribeContentEvents()
        {
            if (Content == null)
            {
                return;
            }

            Content.CommandGiven += Content_CommandGiven;
            Content.PropertyChanged += Content_PropertyChanged;
        }
        private void UnsubscribeContentEvents()
        {
            if (Content == null)
            {
                return;
            }

            Content.CommandGiven -= Content_CommandGiven;
            Content.PropertyChanged -= Content_PropertyChanged;
        }
        /// <summary>
        /// With no content, every command is enabled. Otherwise each command follows the matching
        /// Can flag on the content.
        /// </summary>
        private void UpdateCommandState()
        {
            if (BackCommand != null)
            {
                BackCommand.Enabled = Content == null || Content.CanGoBack;
            }
            if (NextCommand != null)
            {
                NextCommand.Enabled = Content == null || Content.CanGoNext;
            }
            if (CancelCommand != null)
            {
                CancelCommand.Enabled = Content == null || Content.CanCancel;
            }
            if (FinishCommand != null)
            {
                FinishCommand.Enabled = Content == null || Content.CanFinish;
            }
        }
        /// <summary>
        /// Only the four Can properties are mirrored. Any other property change is ignored.
        /// </summary>
        private void Content_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CanGoBack":
                    if (BackCommand != null)
                    {
                        BackCommand.Enabled = Content.CanGoBack;
                    }
                    break;
                case "CanGoNext":
                    if (NextCommand != null)
                    {
                        NextCommand.Enabled = Content.CanGoNext;
                    }
                    break;
                case "CanCancel":
                    if (CancelCommand != null)
                    {
                        CancelCommand.Enabled = Content.CanCancel;
                    }
                    break;
                case "CanFinish":
                    if (FinishCommand != null)
                    {
                        FinishCommand.Enabled = Content.CanFinish;
                    }
                    break;
            }
        }
        private void Content_CommandGiven(object sender, CommandGivenEventArgs e)
        {
            FireCommandGivenEvent(e);
        }
        private void FireCommandGivenEvent(CommandGivenEventArgs args)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a NullReferenceException.
            EventHandler<CommandGivenEventArgs> handler = CommandGiven;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
