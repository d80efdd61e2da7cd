/*
 * Keeps one shared instance of each event type, so every caller asking for the same type gets the
 * same object. GetEvent looks for a stored instance and, on a miss, creates one with the
 * parameterless constructor and stores it.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Events
{
    public class EventAggregator : IEventAggregator
    {
        private readonly List<EventBase> _events = new List<EventBase>();

        public TEventType GetEvent<TEventType>()
            where TEventType : EventBase
        {
            TEventType event_object = default(TEventType);

            foreach (EventBase event_base in _events)
            {
                // The runtime type must match exactly, so a stored subclass instance does not
                // satisfy a request for its base type.
                if (event_base.GetType() == typeof(TEventType))
                {
                    event_object = event_base as TEventType;
                    break;
                }
            }

            if (event_object == null)
            {
                event_object = Activator.CreateInstance<TEventType>();

                _events.Add(event_object);
            }

            return event_object;
        }
    }
}
