/*
 * Contract for a navigation action: its text, enabled state, padding, a state-change event and
 * what it does to a workflow.
 */
using System;
using System.Windows.Forms;

namespace Inkjet.Windows
{
    public interface INavigateAction
    {
        string Text { get; set; }

        bool Enabled { get; set; }

        bool HandleUIDisable { get; set; }

        Padding Padding { get; set; }

        event EventHandler<ActionStateChangedEventArgs> ActionStateChanged;

        void DoAction(IWorkflow workflow);
    }
}
