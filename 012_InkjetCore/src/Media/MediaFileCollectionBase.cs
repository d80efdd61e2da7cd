/*
 * Keeps media files in an ordered list and raises CollectionChanged after each batch change. Added
 * items go out in one Add event, removed items in one Remove event, and clearing raises Reset.
 * Single Add and Remove wrap the file in a one-item list and go through the batch methods, so they
 * raise the same kind of event. Subclasses reach the list directly and can override the indexed
 * AddRange.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.Specialized;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System.Collections;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// Defines the operations for new collection implementation.
    /// </summary>
    public class MediaFileCollectionBase : IMediaFileCollection
    {
        protected readonly List<MediaFile> m_MediaFiles;

        /// <summary>
        /// Starts with room for 100 files; the list still grows past that.
        /// </summary>
        public MediaFileCollectionBase()
            : this(100)
        {

        }

        public MediaFileCollectionBase(int capacity)
        {
            m_MediaFiles = new List<MediaFile>(capacity);
        }
        #region IEnumerable<MediaElement> Members

        public IEnumerator<MediaFile> GetEnumerator()
        {
            return m_MediaFiles.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_MediaFiles.GetEnumerator();
        }

        #endregion

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        #endregion

        public MediaFile this[int index]
        {
            get
            {
                // An index outside 0..Count-1 returns null instead of throwing.
                if (index >= 0 && index < m_MediaFiles.Count)
                {
                    return m_MediaFiles[index];
                }
                return null;
            }
        }

        public int Count
        {
            get
            {
                return m_MediaFiles.Count;
            }
        }

        public bool Contains(MediaFile item)
        {
            return m_MediaFiles.Contains(item);
        }

        public void AddRange(List<MediaFile> items)
        {
            // Passes -1 as the position; the base implementation ignores it and appends at the
            // end.
            AddRange(items, -1);
        }

        protected virtual void AddRange(List<MediaFile> mediaItems, int indexInUnderlyingCollection)
        {
            // An empty batch changes nothing and raises no event. Otherwise the items are appended
            // in order, and the event lists them without an index.
            if (mediaItems.Count > 0)
            {
                m_MediaFiles.AddRange(mediaItems);                    
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, mediaItems));
            }
        }

        public bool RemoveRange(List<MediaFile> items)
        {
            if (items.Count > 0)
            {
                // Remove drops only the first match of each item. The event reports the whole
                // requested list, whether or not each item was found, and the method returns true
                // in every case.
                foreach (MediaFile item in items)
                {
                    m_MediaFiles.Remove(item);
                }
                
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove, items));                
            }
            return true;
        }

        public bool RemoveRange(IList items)
        {
            if (items.Count > 0)
            {
                foreach (object item in items)
                {
                    // Each entry is cast to MediaFile. A non-MediaFile entry throws
                    // InvalidCastException partway through, after earlier entries are already
                    // removed and before any event is raised.
                    m_MediaFiles.Remove((MediaFile)item);
                }

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove, items));
            }
            return true;
        }

        public void Add(MediaFile file)
        {
            AddRange(new List<MediaFile>() { file });
        }

        public bool Remove(MediaFile file)
        {
            // Returns true even when the file was not in the collection.
            return RemoveRange(new List<MediaFile>() { file });
        }

        public void Clear()
        {
            // Clearing an empty collection raises no event; otherwise listeners get Reset rather
            // than a list of the removed files.
            if (m_MediaFiles.Count > 0)
            {
                m_MediaFiles.Clear();
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }        
    }
}
