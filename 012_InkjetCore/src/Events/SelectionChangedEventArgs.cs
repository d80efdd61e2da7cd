/*
 * Event data for a selection change, holding the added and removed item collections exactly as
 * passed, without copying or null checks.
 */
using System;
using Inkjet.Core.Media;
using System.Collections.ObjectModel;

namespace Inkjet.Core.Events
{
    public class SelectionChangedEventArgs<T> : EventArgs
    {
        public Collection<T> AddedItems { get; private set; }
        public Collection<T> RemovedItems { get; private set; }

        public SelectionChangedEventArgs(Collection<T> addedItems, Collection<T> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }
    }
}
