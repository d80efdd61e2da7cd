/*
 * Keeps DelegateReference entries and calls them with DynamicInvoke. Entries whose Target is null
 * are pruned on every Raise and RemoveListener call. RemoveListener removes every entry equal to
 * the given delegate, not just the first.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Events;

namespace Inkjet.Core.Regions
{
    internal class WeakDelegatesManager
    {
        private readonly List<DelegateReference> listeners = new List<DelegateReference>();

        public void AddListener(Delegate listener)
        {
            listeners.Add(new DelegateReference(listener, false));
        }

       public void RemoveListener(Delegate listener)
        {
            listeners.RemoveAll(reference =>
            {
                Delegate target = reference.Target;
                return listener.Equals(target) || target == null;
            });
        }

        public void Raise(params object[] args)
        {
            listeners.RemoveAll(listener => listener.Target == null);

            // FindAll returns a new list, so adding or removing listeners during the loop does not
            // change it.
            List<DelegateReference> notDeadListeners = listeners.FindAll(listener => listener != null);

            foreach (DelegateReference reference in notDeadListeners)
            {
                // DynamicInvoke wraps a listener's exception in TargetInvocationException, which
                // UpdateRegions rethrows.
                reference.Target.DynamicInvoke(args);
            }}
    }
}
