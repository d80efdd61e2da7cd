namespace CommonControls.SimpleListView
{
    using System;
    using System.Collections;

    ///<summary>
    /// Class for the PrinterItemCollection collection.
    ///</summary>
    public class PrinterItemCollection : CollectionBase
    {
        /// <summary>
        /// Event fired when an item is added to the collection.
        /// </summary>
        public event EventHandler ItemAdded;

        /// <summary>
        /// Event fired when an item is removed from the collection.
        /// </summary>
        public event EventHandler ItemRemoved;

        /// <summary>
        /// Event fired when all items are added to the collection.
        /// </summary>
        public event EventHandler ItemAllAdded;

        /// <summary>
        /// Adds a CollectionBase value into the collection.
        /// </summary>
        /// <param name="value">value.</param>
        /// <returns>the added value.</returns>
        public PrinterInfoItem Add(PrinterInfoItem value)
        {
            // CollectionBase rejects a null value with ArgumentNullException, so ItemAdded is
            // never raised for null.
            this.List.Add(value);

            // The sender passed to ItemAdded is the added item, not the collection.
            if (ItemAdded != null)
            {
                ItemAdded(value, new EventArgs());
            }

            return value;
        }

        /// <summary>
        /// Adds a range of printers to the collection.
        /// </summary>
        /// <param name="values">values to add.</param>
        public void AddRange(PrinterInfoItem[] values)
        {
            // A null array throws here before any item is added. Each item raises its own
            // ItemAdded.
            foreach (var CurrentInfoItem in values)
            {
                this.Add(CurrentInfoItem);
            }

            // ItemAllAdded is raised once after the loop, with a null sender, even for an empty
            // array.
            if (ItemAllAdded != null)
            {
                ItemAllAdded(null, new EventArgs());
            }
        }

        /// <summary>
        /// Removes a printer from the collection.
        /// </summary>
        /// <param name="value">value to remove.</param>
        public void Remove(PrinterInfoItem value)
        {
            // CollectionBase throws ArgumentException when value is not present, so ItemRemoved is
            // raised only for an item that was actually removed.
            this.List.Remove(value);

            if (ItemRemoved != null)
            {
                ItemRemoved(value, new EventArgs());
            }
        }

        /// <summary>
        /// Inserts a collectionbase item into the collection.
        /// </summary>
        /// <param name="index">index.</param>
        /// <param name="value">value.</param>
        public void Insert(int index, PrinterInfoItem value)
        {
            // Raises the same ItemAdded event as Add. An index outside 0..Count throws before the
            // event is raised.
            this.List.Insert(index, value);

            if (ItemAdded != null)
            {
                ItemAdded(value, new EventArgs());
            }
        }

        /// <summary>
        /// Checks if a printer exists within the collection.
        /// </summary>
        /// <param name="value">value to find.</param>
        /// <returns>if the value exists in the collection.</returns>
        public bool Contains(PrinterInfoItem value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Allows access to the collection as an array.
        /// </summary>
        /// <param name="index">index on the collection.</param>
        /// <returns>the value at the index.</returns>
        public PrinterInfoItem this[int index]
        {
            get
            {
                // Returns null rather than throwing if the stored element is not a
                // PrinterInfoItem.
                return this.List[index] as PrinterInfoItem;
            }
        }

        /// <summary>
        /// Determines the index of an item in the collection.
        /// </summary>
        /// <param name="value">value to find.</param>
        /// <returns>value index.</returns>
        public int IndexOf(PrinterInfoItem value)
        {
            return this.List.IndexOf(value);
        }
    }
}
