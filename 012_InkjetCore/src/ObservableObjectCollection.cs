using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Inkjet.Core
{
    /// <summary>
    /// This class is a helper derived from ObservableCollection which allows multiple items to be
    /// added or removed and only single events will be raised for these methods.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservableObjectCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Names raised after each bulk change, matching the ones ObservableCollection raises for
        /// single changes.
        /// </summary>
        private const string CountString = "Count";
        private const string IndexerName = "Item[]";

        #region ObservableCollection Constructors
        /// <summary>
        /// Initializes a new instance of the ObservableObjectCollection class that is empty and has the default initial capacity
        /// </summary>
        public ObservableObjectCollection() : base() { }

        /// <summary>
        /// Initializes a new instance of the ObservableObjectCollection class as a wrapper for the specified list.
        /// </summary>
        public ObservableObjectCollection(IEnumerable<T> collection)
            : base(collection) { }

        /// <summary>
        /// Initializes a new instance of the ObservableObjectCollection class as a wrapper for the specified list.
        /// </summary>
        public ObservableObjectCollection(List<T> list)
            : base((list != null) ? new List<T>(list) : list) { }
        #endregion


        #region Add Range Of Items
        /// <summary>
        /// Adds the elements of the specified collection to the end of the ObservableCollection(Of T).
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException();
            }

            // Copied once so the sequence is enumerated a single time and the event carries a
            // fixed list.
            AddItems(new List<T>(items));
        }

        /// <summary>
        /// Adds the elements of the specified list to the end of the ObservableCollection(Of T).
        /// </summary>
        public void AddRange(List<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException();
            }

            AddItems(items);
        }

        /// <summary>
        /// Adds the elements of the specified list to the end of the ObservableCollection(Of T).
        /// </summary>
        protected void AddItems(List<T> items)
        {
            // An empty list raises no events.
            if (items.Count == 0) return;

            // Throws if a CollectionChanged handler changes the collection while several handlers
            // are attached.
            CheckReentrancy();

            foreach (T item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            // One Add event carries all the items, with no start index.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, items);
        }
        #endregion

        #region Move Items
        public void Move(List<T> items, int toPosition)
        {
            if (items == null)
            {
                throw new ArgumentNullException();
            }

            if (items.Count == 0)
            {
                return;
            }

            // toPosition may be at most Count less the number of moved items; it is checked before any item is removed.
            if (toPosition < 0 || toPosition > Count - items.Count)
            {
                throw new InvalidOperationException();
            }

            MoveItems(items, toPosition);
        }

        protected void MoveItems(List<T> items, int toPosition)
        {
            CheckReentrancy();

            //We want to notify that move of those items that really are moved within the collection
            //We don't want to notify the ones that can overwrite another when inserting
            int firstIndex = toPosition;
            // Read before removal, this is the old index of the first moved item, reported in the
            // event.
            int oldFirstIndex = this.IndexOf(items[0]);
            foreach (T item in items)
            {
                // Every item must be present: IndexOf returns -1 for a missing one and RemoveAt
                // then throws.
                int index = this.IndexOf(item);
                Items.RemoveAt(index);
            }
            foreach (T item in items)
            {
                Items.Insert(firstIndex++, item);
            }

            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            // A single Move event reports all items with the new start and the old start of the
            // first item.
            OnCollectionChanged(NotifyCollectionChangedAction.Move, items, toPosition, oldFirstIndex);
        }
        #endregion

        #region Remove Range Of Items
        /// <summary>
        /// Removes the first occurence of each item in the specified collection from the ObservableCollection(Of T).
        /// </summary>
        public void RemoveRange(IEnumerable<T> items)
        {
            RemoveRange(new List<T>(items));
        }

        /// <summary>
        /// Removes the first occurence of each item in the specified collection from the ObservableCollection(Of T).
        /// </summary>
        public void RemoveRange(List<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException();
            }

            if (items.Count == 0) return;

            RemoveItems(items);
        }

        /// <summary>
        /// Clears the items collection.
        /// </summary>
        public void ClearItems()
        {
            // Raises Remove with every old item instead of the Reset that Clear raises, so
            // listeners learn which items left.
            List<T> oldItems = new List<T>(Items);
            Items.Clear();

            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, oldItems);
        }

        /// <summary>
        /// Removes the first occurence of each item in the speicifed list from the ObservableCollection(Of T).
        /// </summary>
        protected void RemoveItems(List<T> items)
        {
            CheckReentrancy();

            //Remove items from underlying collection
            foreach (T item in items)
            {
                // Only the first match of each item is removed; an item not present is skipped.
                Items.Remove(item);
            }

            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, items);
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Sorts the item in the ObservableCollection(Of T) using the
        /// Comparison(Of T) specified.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            // Sorting works on a copy; List.Sort is not stable, so equal items may change order.
            List<T> sortedItems = new List<T>(Items);
            sortedItems.Sort(comparison);

            ApplySort(sortedItems);
        }

        /// <summary>
        /// Sorts the items in the ObservableCollection(Of T) using the
        /// IComparer(Of T) specified.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            List<T> sortedItems = new List<T>(Items);
            sortedItems.Sort(comparer);

            ApplySort(sortedItems);
        }

        private void ApplySort(IEnumerable<T> sortedItems)
        {
            // Each item in sorted order is moved to the next slot, and slots before toPosition are
            // already final. Each step raises its own Move event.
            int toPosition = 0;
            foreach (T item in sortedItems)
            {
                Move(this.IndexOf(item), toPosition++);
            }
        }
        #endregion

        #region Collection Notification Helpers
        /// <summary>
        /// Raise <see cref="ObservableCollection<T>.CollectionChanged"/> event to any listeners.
        /// Properties/methods modifying this ObservableCollection(Of T) will raise
        /// a collection changed event through this virtual method.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, IList items)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, items));
        }

        /// <summary>
        /// Helper to raise a CollectionChanged event for a collection.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, IList items, int newIndex)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, items, newIndex));
        }

        /// <summary>
        /// Helper to raise a CollectionChanged event for a collection.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, IList items, int newIndex, int oldIndex)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, items, newIndex, oldIndex));
        }

        /// <summary>
        /// Helper to raise a property changed event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion Collection Notification Helpers
    }
}
