using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Defines a read-only collection of views which are filtered based on a provided <see cref="Predicate{IViewInfo}"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="ViewCollection"/> provides a consumer access to a collection of views 
    /// belonging to a region that match a provided predicate. 
    /// Every time the collection of views within a region is modified, all items are iterated evaluating
    /// the provided predicate in order to determine if they are witin the filter.
    /// Views which match the filter are added and views that originally matched the filter and do not
    /// not are removed.
    /// </remarks> 
    public class ViewCollection : IViewCollection
    {
        private ObservableCollection<IViewInfo> m_UnderlyingCollection;
        private readonly Predicate<IViewInfo> m_Predicate;
        /// <summary>
        /// Holds the View objects of matching items, not the IViewInfo entries, in the order they
        /// started to match.
        /// </summary>
        private readonly List<object> m_ViewCollection = new List<object>();
        /// <summary>
        /// Holds every IViewInfo that currently has a StateChanged handler attached.
        /// </summary>
        private readonly List<IViewInfo> m_SubscribedInfos = new List<IViewInfo>();

        /// <summary>
        /// Initializes a new instance of <see cref="ViewCollection"/>. 
        /// </summary>
        /// <param name="underlyingCollection">The collection of view to track.</param>
        /// <param name="predicate">The filter to apply to all views in the collection.</param>
        public ViewCollection(ObservableCollection<IViewInfo> underlyingCollection, Predicate<IViewInfo> predicate)
        {
            if (underlyingCollection == null) throw new ArgumentNullException();
            if (predicate == null) throw new ArgumentNullException();
            
            m_UnderlyingCollection = underlyingCollection;
            m_Predicate = predicate;

            // Init attaches a StateChanged handler to every item already present, matching or not.
            Init();

            m_UnderlyingCollection.CollectionChanged += UnderlyingCollection_CollectionChanged;
        }

        /// <summary>
        /// Handles changes to the observable collection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UnderlyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<object> changedViews = new List<object>();
            
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Every new item gets a handler so a later state change can let it in;
                    // matching views go to the end, not to the item's position in the source.
                    foreach (IViewInfo info in e.NewItems)
                    {
                        info.StateChanged += new EventHandler(ViewInfo_StateChanged);
                        m_SubscribedInfos.Add(info);
                        if (m_Predicate.Invoke(info)) changedViews.Add(info.View);
                    }
                    Add(changedViews);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Only views that are currently shown are reported as removed.
                    foreach (IViewInfo info in e.OldItems)
                    {
                        info.StateChanged -= new EventHandler(ViewInfo_StateChanged);
                        m_SubscribedInfos.Remove(info);
                        if (m_ViewCollection.Contains(info.View)) changedViews.Add(info.View);
                    }
                    Remove(changedViews);
                    break;

                // Replace, Move and Reset rebuild the whole list. Handlers are detached from every
                // item that has one first so Init does not attach a second one; listeners get a single
                // Reset.
                default:
                    foreach (IViewInfo info in m_SubscribedInfos)
                    {
                        info.StateChanged -= new EventHandler(ViewInfo_StateChanged);
                    }
                    m_SubscribedInfos.Clear();

                    m_ViewCollection.Clear();
                    Init();
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
            }
        }

        /// <summary>
        /// Initial set up of the ViewCollection from the underlying collection using a predicate.
        /// </summary>
        private void Init()
        {
            foreach (var info in m_UnderlyingCollection)
            {
                info.StateChanged += new EventHandler(ViewInfo_StateChanged);
                m_SubscribedInfos.Add(info);

                if (m_Predicate.Invoke(info))
                {
                    m_ViewCollection.Add(info.View);
                }
            }
        }

        /// <summary>
        /// Re-checks the predicate for one item and adds or removes its view on its own.
        /// </summary>
        private void ViewInfo_StateChanged(object sender, EventArgs e)
        {
            IViewInfo info = sender as IViewInfo;

            if (m_ViewCollection.Contains(info.View))
            {
                if (!m_Predicate.Invoke(info))
                {
                    Remove(info.View);
                }
            }
            else if (m_Predicate.Invoke(info))
            {
                Add(info.View);
            }
        }

        /// <summary>
        /// Determines if the ViewCollection contains a given view.
        /// </summary>
        /// <param name="value">The view to find.</param>
        /// <returns><see langword="true"/> if the view is found.</returns>
        public bool Contains(object value)
        {
            return m_ViewCollection.Contains(value);
        }

        /// <summary>
        /// Enumerates the live list, so a change raised during enumeration makes the enumerator
        /// throw.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            return m_ViewCollection.GetEnumerator();
        }

        #region IEnumerable Members 

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
        
        #region INotifyCollectionChanged Members
        
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
        
        #region change tracking

        private void Add(object view)
        {
            List<object> views = new List<object>(1);
            views.Add(view);

            Add(views);
        }

        private void Remove(object view)
        {
            List<object> views = new List<object>(1);
            views.Add(view);

            Remove(views);
        }

        /// <summary>
        /// An empty list changes nothing and raises no event.
        /// </summary>
        private void Add(IList views)
        {
            if (views.Count > 0)
            {
                // update our collection
                foreach (object view in views)
                {
                    m_ViewCollection.Add(view);
                }

                // fire the changed event
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, views));
            }
        }

        private void Remove(IList views)
        {
            if (views.Count > 0)
            {
                // The old index is only known for a single view and must be read before removal;
                // with several views it stays -1, meaning no position. Example: removing the view
                // at index 2 reports 2; removing two views reports -1.
                int oldIndex = -1;
                
                if (views.Count == 1)
                {
                    oldIndex = m_ViewCollection.IndexOf(views[0]);
                }
                
                // update our collection
                foreach (object view in views)
                {
                    m_ViewCollection.Remove(view);
                }

                // fire the changed event
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, views, oldIndex));
            }
        }

        #endregion

        #region Indexer Implementation
        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element.</param>
        public object this[int index]
        {
            get { return m_ViewCollection[index]; }
        }

        public int Count
        {
            get
            {
                return m_ViewCollection.Count;
            }
        }

        #endregion
    }
}
