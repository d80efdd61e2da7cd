using System;
using System.Windows.Forms;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents the base navigate action used in workflow framework.
    /// </summary>
    public abstract class AbstractNavigateAction : INavigateAction
    {
        /// <summary>
        /// This is a private backing delegate behind the public add and remove accessors.
        /// </summary>
        private event EventHandler<ActionStateChangedEventArgs> m_ActionStateChanged;

        /// <summary>
        /// Starts as empty rather than null.
        /// </summary>
        private string m_Text = string.Empty;

        /// <summary>
        /// Gets or sets the text value of this action, which can be
        /// showed in the UI when needed.
        /// </summary>
        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                // Raising the event inside the lock means handlers run while the lock is held, so
                // a handler that sets state on this action from another thread would block.
                lock (this)
                {
                    // The event fires only on a real change, so assigning the same text raises
                    // nothing.
                    if (m_Text != value)
                    {
                        m_Text = value;
                        OnActionStateChanged();
                    }
                }
            }
        }

        private bool m_Enabled = true;

        /// <summary>
        /// Gets or sets a value which holds the state of this action.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                lock (this)
                {
                    // Same rule as Text: no event is raised when the value does not change.
                    if (m_Enabled != value)
                    {
                        m_Enabled = value;
                        OnActionStateChanged();
                    }
                }
            }
        }

        private bool m_HandleUIDisable;

        /// <summary>
        /// Gets or sets a value indicating whether need to handle UI disable operation.
        /// </summary>
        public bool HandleUIDisable
        {
            get { return m_HandleUIDisable; }
            set { m_HandleUIDisable = value; }
        }

        /// <summary>
        /// Occurs once the state of this action has been changed.
        /// </summary>
        public event EventHandler<ActionStateChangedEventArgs> ActionStateChanged
        {
            add
            {
                m_ActionStateChanged += value;
            }
            remove
            {
                m_ActionStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets the extra padding area that will be added to this action.
        /// </summary>
        public Padding Padding { get; set; }

        /// <summary>
        /// Creates an new instance of AbstractNavigateAction.
        /// </summary>
        protected AbstractNavigateAction()
        {
            // Padding is a struct, so this sets the default to zero on every side.
            Padding = Padding.Empty;
        }

        /// <summary>
        /// Implements the actions need to be done.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public abstract void DoAction(IWorkflow workflow);

        /// <summary>
        /// Raises the ActionStateChanged event.
        /// </summary>
        private void OnActionStateChanged()
        {
            // The delegate is read twice without a local copy. The setters call this under the
            // lock, but add and remove take no lock.
            if (m_ActionStateChanged != null)
            {
                var args = new ActionStateChangedEventArgs(m_Enabled, m_Text);
                m_ActionStateChanged(this, args);
            }
        }
    }
}
