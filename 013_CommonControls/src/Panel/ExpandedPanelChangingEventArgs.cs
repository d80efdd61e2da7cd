using System;
using System.ComponentModel;

namespace CommonControls.Panel
{
    public class ExpandedPanelChangingEventArgs : CancelEventArgs
    {
        private CollapsiblePanel m_OldPanel;
        private CollapsiblePanel m_NewPanel;
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandedPanelChangingEventArgs"/> class.
        /// </summary>
        /// <param name="oldPanel">The old panel.</param>
        /// <param name="newPanel">The new panel.</param>
        public ExpandedPanelChangingEventArgs(CollapsiblePanel oldPanel, CollapsiblePanel newPanel)
        {
            // The same panel for old and new is rejected, so two nulls are rejected too.
            if (oldPanel == newPanel)
            {
                throw new ArgumentException("oldPanel and newPanel can not refer the same panel.");
            }
            this.m_OldPanel = oldPanel;
            this.m_NewPanel = newPanel;
        }
        /// <summary>
        /// Gets or sets the old panel.
        /// </summary>
        /// <value>The old panel.</value>
        public CollapsiblePanel OldPanel
        {
            get { return m_OldPanel; }
            set { m_OldPanel = value; }
        }
        /// <summary>
        /// Gets or sets the new panel.
        /// </summary>
        /// <value>The new panel.</value>
        public CollapsiblePanel NewPanel
        {
            get { return m_NewPanel; }
            set { m_NewPanel = value; }
        }

    }
}
