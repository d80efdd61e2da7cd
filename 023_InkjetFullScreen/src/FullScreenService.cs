/*
 * Shows media elements in a full-screen view, building a fresh view model and view on every call.
 * Each Preview overload fills a new view model with elements, sets the start index, hands the
 * model to a new view and shows it. It then disposes the view and clears both fields. The
 * overloads that take a playback control also turn off multi-select on the video tray while the
 * form is shown, then put back the previous setting.
 */
using System.Collections.Generic;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.MediaPreview;
using Inkjet.Core.Tray;
using Inkjet.Diagnostics.Logging;
using Inkjet.FullScreen.Models;

namespace Inkjet.FullScreen
{
	public class FullScreenService : IMediaPreviewService
	{
		/// <summary>
		/// Both fields are set only inside a Preview call and are null again once it returns.
		/// </summary>
		private FullScreenViewModel m_FullScreenViewModel;
		private FullScreenView m_FullScreenView;

		/// <summary>
		/// currentIndex is passed to the view model without any range check here.
		/// </summary>
		public virtual void Preview(List<MediaElement> elements, int currentIndex, bool enableAddToPictureTray)
		{
			m_FullScreenViewModel = new FullScreenViewModel();
			m_FullScreenViewModel.MediaElements.Clear();
			m_FullScreenViewModel.MediaElements.AddRange(elements);
			m_FullScreenViewModel.CurrentPreviewElementIndex = currentIndex;
            m_FullScreenView = new FullScreenView(enableAddToPictureTray);
			m_FullScreenView.SetFullScreenViewModel(m_FullScreenViewModel);

			LoggerManager.Write("m_FullScreenView.SetFullScreenViewModel(m_FullScreenViewModel);", LogPriority.Low, LogCategory.Information, this);

			m_FullScreenView.ShowFullScreenPreview();

			LoggerManager.Write("m_FullScreenView.ShowFullScreenPreview();", LogPriority.Low, LogCategory.Information, this);

			m_FullScreenView.Dispose();
			m_FullScreenView = null;
			m_FullScreenViewModel = null;
			
			LoggerManager.Write(" m_FullScreenViewModel = null;", LogPriority.Low, LogCategory.Information, this);
		}

		public void Preview(ISimplePlaybackControl simplePlaybackControl, int currentIndex)
		{
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            // The tray's setting is saved before it is forced off, so it can be restored after the
            // form has been shown.
            bool trayMultiSelect = tray.MultiSelect;
            tray.MultiSelect = false;

            m_FullScreenViewModel = new FullScreenViewModel();
			m_FullScreenViewModel.MediaElements.Clear();
            // Elements come from the tray, not from the caller, so currentIndex is a position in
            // the tray's list.
            m_FullScreenViewModel.MediaElements.AddRange(tray.MediaElements);
			m_FullScreenViewModel.CurrentPreviewElementIndex = currentIndex;
			m_FullScreenView = new FullScreenView(simplePlaybackControl);
			m_FullScreenView.SetFullScreenViewModel(m_FullScreenViewModel);
			m_FullScreenView.ShowFullScreenForm();

            tray.MultiSelect = trayMultiSelect;

            m_FullScreenView.Dispose();
			m_FullScreenView = null;
			m_FullScreenViewModel = null;
		}

		public void Preview(ISimplePlaybackControl simplePlaybackControl, List<MediaElement> elements, int currentIndex)
		{
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            // Without the video tray nothing is shown, and the call returns without doing
            // anything.
            if (tray == null)
            {
                return;
            }
            
            bool trayMultiSelect = tray.MultiSelect;
            tray.MultiSelect = false;

            m_FullScreenViewModel = new FullScreenViewModel();
            m_FullScreenViewModel.MediaElements.Clear();
            m_FullScreenViewModel.MediaElements.AddRange(elements);
            m_FullScreenViewModel.CurrentPreviewElementIndex = currentIndex;
            m_FullScreenView = new FullScreenView(simplePlaybackControl);
            m_FullScreenView.SetFullScreenViewModel(m_FullScreenViewModel);
            // Unlike the tray-based overload, this one marks the view as a video preview.
            m_FullScreenView.IsVideoPreview = true;
            m_FullScreenView.ShowFullScreenForm();
            tray.MultiSelect = trayMultiSelect;

			m_FullScreenView.Dispose();
			m_FullScreenView = null;
			m_FullScreenViewModel = null;
		}

		private bool m_IsPreviewing;
		public bool IsPreviewing
		{
			get
			{
				return m_IsPreviewing;
			}
			set
			{
				if (m_IsPreviewing == value)
					return;
				m_IsPreviewing = value;
			}
		}

		/// <summary>
		/// Gives the element's position in the current view model's list, compared with ==. It
		/// returns 0 when there is no model or the list is empty. When the element is absent it
		/// returns the list length, for example 3 for a three-item list.
		/// </summary>
		private int ElementIndex(MediaElement element)
		{
			int i = 0;
			if (m_FullScreenViewModel != null)
			{
				if (m_FullScreenViewModel.MediaElements.Count > 0)
				{
					foreach (MediaElement currentElement in m_FullScreenViewModel.MediaElements)
					{
						if (currentElement == element)
							return i;
						i++;
					}
				}
			}
			return i;
		}
	}
}
