/*
 * An event subscription that does not call the subscriber's action directly. Instead it passes the
 * action and its payload to an injected UI dispatcher through BeginInvoke.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Inkjet.Core.Events
{
    public class DispatcherEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        readonly IEventUIDispatcher dispatcher;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DispatcherEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference, IEventUIDispatcher dispatcher)
            : base(actionReference, filterReference)
        {
            this.dispatcher = dispatcher;
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            // This method never calls the action itself, so whether and when it runs is up to the
            // dispatcher.
            dispatcher.BeginInvoke(action, argument);
        }
    }
}
