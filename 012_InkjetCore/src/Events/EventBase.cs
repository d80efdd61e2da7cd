using System;
using System.Collections.Generic;

namespace Inkjet.Core.Events
{
    /// <summary>
    /// A subscription held by an event.
    /// </summary>
    public interface IEventSubscription
    {
        SubscriptionToken SubscriptionToken { get; set; }

        /// <summary>
        /// Returns what to run on publish, or null once the subscriber is gone.
        /// </summary>
        Action<object[]> GetExecutionStrategy();
    }

    /// <summary>
    /// Base of the events the aggregator hands out: keeps the subscriptions and publishes to them.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> m_Subscriptions = new List<IEventSubscription>();

        protected ICollection<IEventSubscription> Subscriptions
        {
            get { return m_Subscriptions; }
        }

        protected virtual SubscriptionToken InternalSubscribe(IEventSubscription eventSubscription)
        {
            eventSubscription.SubscriptionToken = new SubscriptionToken();
            lock (m_Subscriptions)
            {
                m_Subscriptions.Add(eventSubscription);
            }
            return eventSubscription.SubscriptionToken;
        }

        /// <summary>
        /// Calls every live subscription with the arguments; subscriptions whose subscriber is gone
        /// are dropped.
        /// </summary>
        protected virtual void InternalPublish(params object[] arguments)
        {
            var strategies = new List<Action<object[]>>();
            lock (m_Subscriptions)
            {
                for (int i = m_Subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<object[]> strategy = m_Subscriptions[i].GetExecutionStrategy();
                    if (strategy == null)
                    {
                        m_Subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        strategies.Insert(0, strategy);
                    }
                }
            }

            foreach (Action<object[]> strategy in strategies)
            {
                strategy(arguments);
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (m_Subscriptions)
            {
                IEventSubscription subscription = m_Subscriptions.Find(s => s.SubscriptionToken.Equals(token));
                if (subscription != null)
                {
                    m_Subscriptions.Remove(subscription);
                }
            }
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (m_Subscriptions)
            {
                return m_Subscriptions.Exists(s => s.SubscriptionToken.Equals(token));
            }
        }
    }
}
