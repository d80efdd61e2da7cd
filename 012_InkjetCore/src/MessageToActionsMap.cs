/*
 * Keeps, per message name, a list of handler methods whose targets are held weakly, and turns them
 * back into delegates on request. AddAction appends a WeakAction to the message's list, creating
 * the list on first use, so registering the same handler twice gives two entries. GetActions
 * prunes dead entries, builds delegates from the live ones and drops the message key once its list
 * is empty. Both methods lock the dictionary, so additions and lookups from different threads do
 * not interleave.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Inkjet.Core
{
    internal class MessageToActionsMap
    {
        private readonly Dictionary<string, List<WeakAction>> map = new Dictionary<string, List<WeakAction>>();

        internal void AddAction(string message, object target, MethodInfo method, Type actionType)
        {
            if (message == null) throw new ArgumentNullException("message");
            if (method == null) throw new ArgumentNullException("method");

            lock (map)
            {
                if (!map.ContainsKey(message))
                {
                    map[message] = new List<WeakAction>();
                }

                map[message].Add(new WeakAction(target, method, actionType));
            }
        }

        internal List<Delegate> GetActions(string message)
        {
            if (message == null) throw new ArgumentNullException("message");

            lock (map)
            {
                if (map.ContainsKey(message))
                {
                    List<WeakAction> weakActions = map[message];
                    List<Delegate> actions = new List<Delegate>(weakActions.Count);
                    // Walks backwards so RemoveAt does not shift items still to be visited; the
                    // delegates come out in reverse registration order.
                    for (int i = weakActions.Count - 1; i > -1; --i)
                    {
                        WeakAction weakAction = weakActions[i];

                        if (!weakAction.IsAlive)
                        {
                            // get rid of the listener if it is no longer in scope.
                            weakActions.RemoveAt(i);
                            continue;
                        }

                        // A target collected between the IsAlive check and this call adds a null
                        // entry.
                        actions.Add(weakAction.CreateAction());
                    }

                    // This map entry is now out of scope, remove it as well.
                    if (weakActions.Count == 0)
                    {
                        map.Remove(message);
                    }

                    return actions;
                }

                // Null, not an empty list, when the message has no list.
                return null;
            }
        }
    }
}
