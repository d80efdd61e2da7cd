/*
 * Exposes the current preview page of the media tray's selected elements. Page-index bounds come
 * from the selected element count, and Elements and PositionElements build fresh lists with at
 * most one entry, for the current page. AttachMediaTray fetches the tray from the service locator
 * and subscribes to both element collections and to chain-operation changes; DetachMediaTray
 * removes those subscriptions. Collection changes are ignored while the tray reports a chain
 * operation, and one refresh runs when the chain ends. Every refresh is announced through the
 * parameterless ElementChanged event.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;

using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Inkjet.Localization;

namespace Inkjet.Destination.Models
{
    public class PreviewModelImagePreview : ObservableObject
    {
        private Int32 m_PageIndexCurrent = 0;
        private IMediaElementTray m_MediaElementTray = null;

        /// <summary>
        /// Last valid page index, or -1 with no tray or an empty selection; 3 selected elements
        /// give 2.
        /// </summary>
        public int PageIndexMax { get { return (m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements.Count > 0) ? (m_MediaElementTray.SelectedMediaElements.Count - 1) : -1; } }
        /// <summary>
        /// Reads 0 when at least one element is selected and -1 otherwise, matching PageIndexMax.
        /// </summary>
        public int PageIndexMin { get { return (m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements.Count > 0) ? 0 : -1; } }
        /// <summary>
        /// The setter clamps into the current bounds: with 3 selected, 5 becomes 2 and -4 becomes
        /// 0; with none selected, any value becomes -1. The stored index is not re-clamped if the
        /// selection later shrinks, so the readers below check the bounds again.
        /// </summary>
        public int PageIndexCurrent
        {
            get { return m_PageIndexCurrent; }
            set {
                if (value > PageIndexMax) m_PageIndexCurrent = PageIndexMax;
                else if (value < PageIndexMin) m_PageIndexCurrent = PageIndexMin;
                else m_PageIndexCurrent = value;
            }
        }
        public int TotalPageCount { get { return (m_MediaElementTray != null) ? m_MediaElementTray.SelectedMediaElements.Count : 0; } }

        /// <summary>
        /// Returns one rectangle at the origin, sized to the current element's width and height, or
        /// an empty list when there is no tray or the index is out of range.
        /// </summary>
        public IList<RectangleF> PositionElements
        {
            get
            {
                List<RectangleF> posElements = new List<RectangleF>();
                
                if (m_MediaElementTray != null && m_PageIndexCurrent >= 0 && m_PageIndexCurrent <= PageIndexMax)
                    posElements.Add(new RectangleF
                    {
                        X = 0,
                        Y = 0,
                        Width = (float)m_MediaElementTray.SelectedMediaElements[m_PageIndexCurrent].Width,
                        Height = (float)m_MediaElementTray.SelectedMediaElements[m_PageIndexCurrent].Height
                    });

                return posElements;
            }
        }

        /// <summary>
        /// Wraps the current selected element for the view; the same bounds checks leave the list
        /// empty when the index is -1 or past the last element.
        /// </summary>
        public IList<PreviewModelElement> Elements
        {
            get
            {
                List<PreviewModelElement> elems = new List<PreviewModelElement>();
                if (m_MediaElementTray != null && PageIndexCurrent >= 0 && PageIndexCurrent >= PageIndexMin &&  PageIndexCurrent <= PageIndexMax) 
                    elems.Add(new PreviewModelElement(m_MediaElementTray.SelectedMediaElements[m_PageIndexCurrent]));
                return elems;
            }
        }
        
        public delegate void ElementChangedHandler();
        public event ElementChangedHandler ElementChanged;

        public PreviewModelImagePreview()
        {
            InitializeMediaTray();
        }        

        #region //Media Element tray event handler

        /// <summary>
        /// ElementChanged is raised once even when no tray is registered, so listeners can read the
        /// initial and possibly empty state.
        /// </summary>
        public void AttachMediaTray()
        {
            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();

            if (m_MediaElementTray != null)
            {
                ((INotifyCollectionChanged)m_MediaElementTray.MediaElements).CollectionChanged += MediaElements_CollectionChanged;
                ((INotifyCollectionChanged)m_MediaElementTray.SelectedMediaElements).CollectionChanged += MediaElements_CollectionChanged;

                m_MediaElementTray.ChainOperationChanged += new EventHandler(m_MediaElementTray_ChainOperationChanged);
            }
            
            OnMediaElementsListChanged();
        }

        /// <summary>
        /// Runs when the chain-operation flag changes and acts only once it is false, catching up
        /// on the collection changes skipped during the chain. The finalizer wait between the two
        /// collections lets objects freed by finalizers be reclaimed in the second pass.
        /// </summary>
        void m_MediaElementTray_ChainOperationChanged(object sender, EventArgs e)
        {
            if ((m_MediaElementTray != null) && (!m_MediaElementTray.ChainOperation))
            {
                OnMediaElementsListChanged();

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Removing a newly created EventHandler works because delegates compare equal by target
        /// and method.
        /// </summary>
        public void DetachMediaTray()
        {
            if (m_MediaElementTray != null)
            {
                ((INotifyCollectionChanged)m_MediaElementTray.MediaElements).CollectionChanged -= MediaElements_CollectionChanged;
                ((INotifyCollectionChanged)m_MediaElementTray.SelectedMediaElements).CollectionChanged -= MediaElements_CollectionChanged;

                m_MediaElementTray.ChainOperationChanged -= new EventHandler(m_MediaElementTray_ChainOperationChanged);
            }
        }

        

        private void InitializeMediaTray()
        {
        }

        /// <summary>
        /// Both the full and the selected collections route here; the refresh is skipped while a
        /// chain operation is running.
        /// </summary>
        void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((m_MediaElementTray != null) && (!m_MediaElementTray.ChainOperation))
            {
                OnMediaElementsListChanged();
            }
        }

        private void OnMediaElementsListChanged()
        {
            FireElementChangedEvent();
        }

        #endregion //Media element tray event handler
		
		#region Raise event
		
		/// <summary>
		/// The null check covers the case where no one has subscribed yet.
		/// </summary>
		private void FireElementChangedEvent()
        {
            if (ElementChanged != null)
            {
                ElementChanged();
            }
        }
		
		#endregion //Raise event
    }
}
