/*
 * Exposes a media element tray taken from the service locator and forwards add and remove calls to
 * it. Add and Remove changes in the tray's collection are republished as
 * MediaElementChangedEventArgs through the event aggregator. File-browsing events are answered
 * with whether the path is already in the tray. While a change is being published, a flag makes
 * the remove calls do nothing. Setting TrayName switches to the named tray and moves the
 * collection handler with it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

using Inkjet.Core.Events;
using Inkjet.Core.Media;


namespace Inkjet.Core.Tray
{
	public class TrayService : ITrayService
	{
		/// <summary>
		/// Both the locator and a default IMediaElementTray are required. The default tray's
		/// collection is watched from construction on.
		/// </summary>
		public TrayService(IServiceLocator serviceLocator)
		{
			if (serviceLocator == null)
			{
				throw new ArgumentNullException();
			}

			m_ServiceLocator = serviceLocator;

			m_ElementTray = m_ServiceLocator.GetService<IMediaElementTray>();

			if(m_ElementTray == null)
			{
				throw new InvalidOperationException("Tray is not in the service container");
			}
			m_ElementTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
			
			// 建立对MediaFileBrowsing事件的订阅
			IEventAggregator eventAggregator = m_ServiceLocator.GetService<IEventAggregator>();
			Event<MediaFileBrowsingEventArgs> mediaFileBrowsingEvent
				= eventAggregator.GetEvent<Event<MediaFileBrowsingEventArgs>>();

			SubscriptionToken token =
					mediaFileBrowsingEvent.Subscribe(FileBrowsing);
			m_MediaFileBrowsingEvent = token;

		}

		public string TrayName
		{
			get
			{
				return m_TrayName;
			}
			set
			{
				// The handler is moved only when the name really changes. Removing it with a new
				// delegate works because delegates compare equal by target and method.
				if (m_TrayName != value)
				{
					m_TrayName = value;

					m_ElementTray.MediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
					m_ElementTray = m_ServiceLocator.GetService<IMediaElementTray>(m_TrayName); 
					m_ElementTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
				}
			}
		}

		void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Add and Remove are republished; Replace, Move and Reset changes are dropped.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Remove:
					OnMediaElementsRemoved(e.OldItems);
					break;
				case NotifyCollectionChangedAction.Add:
					OnMediaElementsAdded(e.NewItems);
					break;
				default:
					break;
			}
		}

		void OnMediaElementsAdded(IEnumerable elements)
		{
			// While the flag is set, calls to the Remove methods and RemoveAll made by subscribers
			// during Publish are ignored. Add and AddRange are not blocked.
			m_IsMyTriggerEvent = true;

			//　triger event
			IEventAggregator eventAggregator
				= m_ServiceLocator.GetService<IEventAggregator>();
			var paramEvent
				= eventAggregator.GetEvent<Event<MediaElementChangedEventArgs>>();
			// True marks an addition; the removal handler below passes false.
			paramEvent.Publish(new MediaElementChangedEventArgs(elements, true));

			m_IsMyTriggerEvent = false;
		}

		void OnMediaElementsRemoved(IEnumerable elements)
		{
			m_IsMyTriggerEvent = true;

			//　triger event
			IEventAggregator eventAggregator
				= m_ServiceLocator.GetService<IEventAggregator>();
			var paramEvent
				= eventAggregator.GetEvent<Event<MediaElementChangedEventArgs>>();
			paramEvent.Publish(new MediaElementChangedEventArgs(elements, false));

			m_IsMyTriggerEvent = false;

		}

		#region IMediaFileTray 成员


		public void Add(MediaElement element)
		{
			m_ElementTray.Add(element);
		}

		public void AddRange(IEnumerable<MediaElement> elements)
		{
			m_ElementTray.AddRange(elements);
		}

		public void Remove(MediaElement element)
		{
			if (!m_IsMyTriggerEvent)
			{
				m_ElementTray.Remove(element);
			}
		}

		public void RemoveRange(IEnumerable<MediaElement> elements)
		{
			if (!m_IsMyTriggerEvent)
			{
				m_ElementTray.RemoveRange(elements);
			}
		}
		
		/// <summary>
		/// Only the first element whose Path matches is removed, using an ordinal, case-sensitive
		/// comparison.
		/// </summary>
		public void Remove(string path)
		{
			if(!m_IsMyTriggerEvent)
			{
				foreach (MediaElement element in m_ElementTray.MediaElements)
				{
					if (element.Path == path)
					{
						Remove(element);
						break;
					}
				}
			}
		}

		public void RemoveRange(IEnumerable<string> paths)
		{
			if(!m_IsMyTriggerEvent)
			{
				for(int i = 0; i < m_ElementTray.MediaElements.Count; i++)
				{
					MediaElement element = m_ElementTray.MediaElements[i];
					foreach (string path in paths)
					{
						if (element.Path == path)
						{
							Remove(element);
							// Stepping i back re-examines the same index, so an element that moves
							// into that slot after a removal is not skipped.
							i--;
							break;
						}
					}
				}
			}
		}
		
		public void RemoveAll()
		{
			if(!m_IsMyTriggerEvent)
			{
				m_ElementTray.RemoveAll();
			}
		}


		public bool ContainsWithPath(string path)
		{
			foreach (MediaElement element in m_ElementTray.MediaElements)
			{
				if (element.Path == path)
				{
					return true;
				}
			}
			return false;
		}

		public MediaElement GetWithPath(string path)
		{
			foreach(MediaElement element in m_ElementTray.MediaElements)
			{
				if(element.Path == path)
				{
					return element;
				}
			}
			return null;
		}
	

		public bool IsTrayEmpty()
		{
			return m_ElementTray.MediaElements.Count == 0;
		}
		#endregion
		#region Private Members

		/// <summary>
		/// Selected reports whether the browsed path is already in the current tray.
		/// </summary>
		void FileBrowsing(MediaFileBrowsingEventArgs e)
		{
			if (ContainsWithPath(e.Path))
			{
				e.Selected = true;
			}else{
				e.Selected = false;
			}
		}

		IServiceLocator m_ServiceLocator;
		
		IMediaElementTray m_ElementTray;

		SubscriptionToken m_MediaFileBrowsingEvent;

		/// <summary>
		/// Volatile, so a read on another thread sees the latest value. It is true only while
		/// OnMediaElementsAdded or OnMediaElementsRemoved is publishing.
		/// </summary>
		volatile bool m_IsMyTriggerEvent = false;

		string m_TrayName;

		#endregion
	}
}
