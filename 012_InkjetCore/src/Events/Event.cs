namespace Inkjet.Core.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an event between classes and compoents, designed in publish/subscribe pattern.
    /// </summary>
    public class Event<T> : EventBase
    {
        #region Instance fields
        /// <summary>
        /// The dispatcher that routes events to UI thread.
        /// </summary>
        private IEventUIDispatcher uiDispatcher;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the IEventUIDispatcher that routes events to UI thread.
        /// </summary>
        /// <value>The IEventUIDispatcher.</value>
        private IEventUIDispatcher UIDispatcher 
        {
            get
            {
                // The default dispatcher is created lazily, on the first UI-thread subscription.
                if (this.uiDispatcher == null)
                {
                    this.uiDispatcher = new DefaultUIDispatcher();
                }

                return this.uiDispatcher;
            }
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Subscribe a listener with delegate in publisher thread.
        /// </summary>
        /// <param name="action">The delegate.</param>
        /// <returns>The received subscription token that can be used to unsubscribe.</returns>
        public SubscriptionToken Subscribe(Action<T> action)
        {
            // The default is to run on the publisher thread with keepSubscriberReferenceAlive set
            // to false.
            return this.Subscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// Subscribe a listener with delegate with given thread options.
        /// </summary>
        /// <param name="action">The delegate.</param>
        /// <param name="threadOption">The thread option indicates the thread which the delegate is executed. </param>
        /// <returns>The received subscription token that can be used to unsubscribe.</returns>
        public SubscriptionToken Subscribe(Action<T> action, ThreadOption threadOption)
        {
            return this.Subscribe(action, threadOption, false);
        }

        /// <summary>
        /// Subscribe a listener with delegate in publisher thread and whether determine to hold a strong reference to subscriber.
        /// </summary>
        /// <param name="action">The delegate.</param>
        /// <param name="keepSubscriberReferenceAlive">If <c>false</c> it will hold a strong reference to subscriber.</param>
        /// <returns>The received subscription token that can be used to unsubscribe.</returns>
        public SubscriptionToken Subscribe(Action<T> action, bool keepSubscriberReferenceAlive)
        {
            return this.Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        /// <summary>
        /// Subscribe a listener with delegate with given thread options as well as determine to 
        /// hold a strong reference to subscriber.
        /// </summary>
        /// <param name="action">The delegate.</param>
        /// <param name="threadOption">The thread option indicates the thread which the delegate is executed. </param>
        /// <param name="keepSubscriberReferenceAlive">If <c>false</c> it will hold a strong reference to subscriber.</param>
        /// <returns>The received subscription token that can be used to unsubscribe.</returns>
        public SubscriptionToken Subscribe(Action<T> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return this.Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Subscribe a listener with delegate with given thread options as well as determine to 
        /// hold a strong reference to subscriber and filter with a predicate.
        /// </summary>
        /// <param name="action">The delegate.</param>
        /// <param name="threadOption">The thread option indicates the thread which the delegate is executed. </param>
        /// <param name="keepSubscriberReferenceAlive">If <c>false</c> it will hold a strong reference to subscriber.</param>
        /// <param name="filter">The filter predict.</param>
        /// <returns>The received subscription token that can be used to unsubscribe.</returns>
        public virtual SubscriptionToken Subscribe(
            Action<T> action,
            ThreadOption threadOption,
            bool keepSubscriberReferenceAlive,
            Predicate<T> filter)
        {
            // The action and the filter are wrapped the same way, so the filter obeys the same
            // reference rule.
            IDelegateReference actionReference = new DelegateReference(action, keepSubscriberReferenceAlive);
            IDelegateReference filterReference;
            if (filter != null)
            {
                filterReference = new DelegateReference(filter, keepSubscriberReferenceAlive);
            }
            else
            {
                // With no filter given, an always-true predicate is held strongly, so it is never
                // collected.
                filterReference = new DelegateReference(new Predicate<T>(delegate(T t) { return true; }), true);
            }

            IEventSubscription subscription;

            switch (threadOption)
            {
                case ThreadOption.PublisherThread:
                    subscription = new EventSubscription<T>(actionReference, filterReference);
                    break;
                case ThreadOption.BackgroundThread:
                    subscription = new BackgroundEventSubscription<T>(actionReference, filterReference);
                    break;
                case ThreadOption.UIThread:
                    subscription = new DispatcherEventSubscription<T>(actionReference, filterReference, UIDispatcher);
                    break;
                // Unknown thread options fall back to publisher-thread delivery.
                default:
                    subscription = new EventSubscription<T>(actionReference, filterReference);
                    break;
            }

            return this.InternalSubscribe(subscription);
        }

        /// <summary>
        /// Publish a new event to the Event called.
        /// </summary>
        /// <param name="payload">The payload of the event.</param>
        public virtual void Publish(T payload)
        {
            this.InternalPublish(payload);
        }

        /// <summary>
        /// Unsubscribe a subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber to unsubscribe.</param>
        public virtual void Unsubscribe(Action<T> subscriber)
        {
            // Only subscriptions that are exactly EventSubscription<T> and whose action is
            // identical are matched; only the first match is removed, and removal ends the loop at
            // once.
            lock (this.Subscriptions)
            {
                foreach (IEventSubscription eventSubscription in this.Subscriptions)
                {
                    var subscription = eventSubscription as EventSubscription<T>;
                    if (subscription != null && subscription.Action == subscriber)
                    {
                        this.Subscriptions.Remove(subscription);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if an Action has already been subscribed to this Event
        /// </summary>
        /// <param name="subscriber">the action that may or may not be contained</param>
        /// <returns>a boolean, true if the action is already contained within the event</returns>
        public virtual bool Contains(Action<T> subscriber)
        {
            lock (this.Subscriptions)
            {
                // This uses the same matching as Unsubscribe; it returns false when the
                // subscription list is empty.
                foreach (IEventSubscription eventSubscription in this.Subscriptions)
                {
                    var subscription = eventSubscription as EventSubscription<T>;
                    if (subscription != null && subscription.Action == subscriber)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
