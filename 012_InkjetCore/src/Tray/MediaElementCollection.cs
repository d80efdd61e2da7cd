/*
 * Presents a filtered, live view of an observable collection of MediaElementInfo objects. It holds
 * the MediaElement of each item that passes a predicate and raises CollectionChanged as that set
 * changes. The view follows additions and removals in the underlying collection and each item's
 * StateChanged event, after which the predicate is tested again. Init fills the view and
 * subscribes to every current item, and m_SubscribedItems records those subscriptions so a rebuild
 * can detach them all. The Add and Remove paths are protected virtual, so a derived class can
 * decide where items go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Inkjet.Core.Media;

namespace Inkjet.Core.Tray
{
    public partial class MediaElementCollection : IMediaElementCollection
    {
        /// <summary>
        /// 基础集合。
        /// </summary>
        private ObservableObjectCollection<MediaElementInfo> m_UnderlyingCollection;
        /// <summary>
        /// 待绑定的谓词。
        /// </summary>
        private readonly Predicate<MediaElementInfo> m_Predicate;
        /// <summary>
        /// 符合条件的媒体文件的集合。
        /// </summary>
        private readonly List<MediaElement> m_MediaElementCollection;
        /// <summary>
        /// 符合条件的媒体文件在基础集合中的索引。
        /// </summary>
        private readonly List<int> m_MediaElementIndexCollection;
        /// <summary>
        /// Underlying items currently subscribed to StateChanged.
        /// </summary>
        private readonly List<MediaElementInfo> m_SubscribedItems = new List<MediaElementInfo>();



        /// <summary>
        /// Both arguments are required. Capacities are sized to the underlying count, and the view
        /// is filled before it starts listening for collection changes.
        /// </summary>
        public MediaElementCollection(ObservableObjectCollection<MediaElementInfo> underlyingCollection, Predicate<MediaElementInfo> predicate)
        {
            if (underlyingCollection == null)
                throw new ArgumentNullException();
            if (predicate == null)
                throw new ArgumentNullException();

            m_UnderlyingCollection = underlyingCollection;
            m_Predicate = predicate;
            m_MediaElementCollection = new List<MediaElement>(underlyingCollection.Count);
            m_MediaElementIndexCollection = new List<int>(underlyingCollection.Count);
            Init();

            m_UnderlyingCollection.CollectionChanged += UnderlyingCollection_CollectionChanged;
        }

        private void UnderlyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<MediaElement> willChangeItems = new List<MediaElement>();
            var action = e.Action;
            switch (action)
            {
                // New items are subscribed even when they fail the predicate, so a later state
                // change can still bring them into view.
                case NotifyCollectionChangedAction.Add:
                    foreach (MediaElementInfo newItem in e.NewItems)
                    {
                        newItem.StateChanged += MediaItem_StateChanged;
                        m_SubscribedItems.Add(newItem);
                        if (m_Predicate(newItem))
                        {
                            willChangeItems.Add(newItem.MediaElement);
                        }
                    }
                    // Passing items are added in one batch with one Add event; the underlying
                    // start index is passed on, though the base AddRange appends at the end.
                    if (willChangeItems.Count > 0)
                        AddRange(willChangeItems, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (MediaElementInfo oldItem in e.OldItems)
                    {
                        oldItem.StateChanged -= MediaItem_StateChanged;
                        m_SubscribedItems.Remove(oldItem);
                        // Membership is checked by MediaElement, so only items actually in the
                        // view are removed, and an empty list raises no event.
                        if (m_MediaElementCollection.Contains(oldItem.MediaElement))
                        {
                            willChangeItems.Add(oldItem.MediaElement);
                        }
                    }
                    Remove(willChangeItems);
                    break;
                // Replace, Move and Reset rebuild the view. Handlers are detached from every
                // previously subscribed item and reattached by Init to the current items.
                default:
                    foreach (MediaElementInfo mediaItemInfo in m_SubscribedItems)
                    {
                        mediaItemInfo.StateChanged -= MediaItem_StateChanged;
                    }
                    m_SubscribedItems.Clear();
                    m_MediaElementCollection.Clear();
                    Init();
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
            }
        }
        private void Init()
        {
            foreach (MediaElementInfo item in m_UnderlyingCollection)
            {
                item.StateChanged += new EventHandler(MediaItem_StateChanged);
                m_SubscribedItems.Add(item);
                if (m_Predicate(item))
                {
                    m_MediaElementCollection.Add(item.MediaElement);
                }
            }
        }
        private void MediaItem_StateChanged(object sender, EventArgs e)
        {
            // There are four cases: in view and still passing, nothing happens; in view and now
            // failing, the item is removed; out of view and now passing, it is added through
            // OnAddingMediaItem; out of view and failing, nothing happens.
            MediaElementInfo mediaItemInfo = sender as MediaElementInfo;
            if (m_MediaElementCollection.Contains(mediaItemInfo.MediaElement))
            {
                if (!m_Predicate(mediaItemInfo))
                {
                    Remove(mediaItemInfo.MediaElement);
                }
            }
            else if (m_Predicate(mediaItemInfo))
            {
                OnAddingMediaItem(mediaItemInfo);
            }
        }

        /// <summary>
        /// A derived class may override this to change how a newly passing item enters the view;
        /// the base appends it.
        /// </summary>
        protected virtual void OnAddingMediaItem(MediaElementInfo mediaItemInfo)
        {
            Add(mediaItemInfo.MediaElement);
        }

        #region IMediaElementCollection 成员

        public MediaElement this[int index]
        {
            get { return m_MediaElementCollection[index]; }
        }

        public int Count
        {
            get { return m_MediaElementCollection.Count; }
        }

        public bool Contains(MediaElement item)
        {
            return m_MediaElementCollection.Contains(item);
        }


        public IEnumerator<MediaElement> GetEnumerator()
        {
            return m_MediaElementCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_MediaElementCollection.GetEnumerator();
        }

        #endregion




        #region INotifyCollectionChanged成员

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Handlers run synchronously on whichever thread raised the underlying collection or state
        /// event.
        /// </summary>
        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.CollectionChanged != null)
                CollectionChanged(this, e);
        }

        #endregion


        private void Add(MediaElement mediaItem)
        {
            Add(mediaItem, -1);
        }

        private void AddRange(List<MediaElement> mediaItems)
        {
            AddRange(mediaItems, -1);
        }

        /// <summary>
        /// Each single-item operation wraps the item in a one-element list, so it raises the same
        /// batch event as its range form.
        /// </summary>
        protected virtual void Add(MediaElement mediaItem, int indexInUnderlyingCollection)
        {
            AddRange(new List<MediaElement>(1) { mediaItem }, indexInUnderlyingCollection);
        }

        /// <summary>
        /// The base ignores indexInUnderlyingCollection and appends, so view order is the order in
        /// which items came to pass. The event carries only the items, with no index.
        /// </summary>
        protected virtual void AddRange(List<MediaElement> mediaItems, int indexInUnderlyingCollection)
        {
            if (mediaItems.Count > 0)
            {
                m_MediaElementCollection.AddRange(mediaItems);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, mediaItems));
            }
        }

        protected virtual void Remove(MediaElement mediaItem)
        {
            Remove(new List<MediaElement>(1) { mediaItem });
        }

        protected virtual void Remove(List<MediaElement> mediaItems)
        {
            if (mediaItems.Count > 0)
            {
                // A position is reported only for a single removal and is read before the item is
                // removed; removing [a, b] reports -1.
                int newStartingIndex = -1;
                if (mediaItems.Count == 1)
                    newStartingIndex = m_MediaElementCollection.IndexOf(mediaItems[0]);
                foreach (MediaElement mediaItem in mediaItems)
                {
                    m_MediaElementCollection.Remove(mediaItem);
                }
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, mediaItems, newStartingIndex));
            }
        }
    }
}
