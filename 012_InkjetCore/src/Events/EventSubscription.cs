using System;

namespace Inkjet.Core.Events
{
    /// <summary>
    /// A subscription that calls its action on the publisher's thread when its filter accepts the
    /// payload.
    /// </summary>
    public class EventSubscription<TPayload> : IEventSubscription
    {
        private readonly IDelegateReference m_ActionReference;
        private readonly IDelegateReference m_FilterReference;

        public EventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
        {
            // The casts in Action and Filter rely on this check. A Target that later reads null
            // casts to null rather than throwing.
            if (actionReference == null || !(actionReference.Target is Action<TPayload>))
            {
                throw new ArgumentException("The action must be an Action<TPayload>.", "actionReference");
            }
            if (filterReference == null || !(filterReference.Target is Predicate<TPayload>))
            {
                throw new ArgumentException("The filter must be a Predicate<TPayload>.", "filterReference");
            }
            m_ActionReference = actionReference;
            m_FilterReference = filterReference;
        }

        public Action<TPayload> Action
        {
            get { return (Action<TPayload>)m_ActionReference.Target; }
        }

        public Predicate<TPayload> Filter
        {
            get { return (Predicate<TPayload>)m_FilterReference.Target; }
        }

        public SubscriptionToken SubscriptionToken { get; set; }

        public virtual Action<object[]> GetExecutionStrategy()
        {
            Action<TPayload> action = this.Action;
            Predicate<TPayload> filter = this.Filter;
            // Returns null if either reference's Target now reads null.
            if (action == null || filter == null)
            {
                return null;
            }
            // The closure holds action and filter strongly for as long as the returned strategy
            // lives.
            return arguments =>
            {
                // A missing, empty or null first argument reaches the filter as default(TPayload).
                // A non-null value of another type throws InvalidCastException.
                TPayload argument = default(TPayload);
                if (arguments != null && arguments.Length > 0 && arguments[0] != null)
                {
                    argument = (TPayload)arguments[0];
                }
                if (filter(argument))
                {
                    InvokeAction(action, argument);
                }
            };
        }

        /// <summary>
        /// Virtual, so a subclass can run the action elsewhere. This base version calls it on the
        /// publishing thread.
        /// </summary>
        public virtual void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            action(argument);
        }
    }
}
