/*
 * Event subscription that runs the subscriber's action on a BackgroundWorker thread, so
 * InvokeAction returns before the action completes; the action and filter references are handled
 * by the base class.
 */
using System;
using System.ComponentModel;

namespace Inkjet.Core.Events
{
    public class BackgroundEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        public BackgroundEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
            : base(actionReference, filterReference)
        {
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            BackgroundWorker task = new BackgroundWorker();
            task.DoWork += new DoWorkEventHandler((sender, e) => { action((TPayload)e.Argument); });
            task.RunWorkerAsync(argument);
        }
    }
}
