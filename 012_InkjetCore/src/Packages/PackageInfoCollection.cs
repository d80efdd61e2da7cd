namespace Inkjet.Core.Packages
{
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of <see cref="PackageInfo">Package info Objects</see>, which notifies the change of collection.
    /// </summary>
    internal class PackageInfoCollection : Collection<PackageInfo>, INotifyCollectionChanged
    {
        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Inserts an item into the collection at the specified index and notifies the change.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        protected override void InsertItem(int index, PackageInfo item)
        {
            // The item is inserted before the event fires, so handlers already see it in the
            // collection. Only insertion is overridden, so removal, replacement and clearing raise
            // no event.
            base.InsertItem(index, item);
            this.OnNotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event.
        /// </summary>
        /// <param name="eventArgs">The event data.</param>
        protected void OnNotifyCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // check and the call cannot lead to a null invocation.
            NotifyCollectionChangedEventHandler handler = this.CollectionChanged;

            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
