/*
 * Drives the edit page inside a workflow. On its first Show it creates the edit view and its three
 * view models, and places the view in the region named WorkspaceRegion. While the page is visible,
 * it sets the shared media element tray to single selection. OnShowing lets the page open only
 * when the selected tray element is an image with a loaded bitmap, and OnHiding drops unavailable
 * elements before the page is left. Show subscribes to the tray's collection changes; Hide
 * unsubscribes, and an emptied tray also unsubscribes and restarts the workflow. Reset tears the
 * view and models down so the next Show rebuilds them.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CommonControls;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Settings;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Editing.UI;
using Inkjet.Printing;
using Inkjet.Utilities;
using System.Drawing;
using System.Drawing.Imaging;
using Inkjet.Editing.Winform.Properties;
using Inkjet.Editing.Winform;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Editing.Filters.Rotation;

namespace Inkjet.Editing
{
	internal class EditPresenter : WorkflowPageContent
	{
		private EditViewModel m_EditViewModel;
		private EditOperationViewModel m_OperationViewModel;
		private EditPreviewViewModel m_PreviewViewModel;

		public EditView View { get; private set; }

		private IMediaElementTray m_MediaElementTray;
		private INavigationService m_NavigationService;

		private IRegion m_EditPageRegion;

		/// <summary>
		/// Only services and navigation flags are set here; the view and models are built by Show,
		/// so a page that is never shown creates no UI.
		/// </summary>
		public EditPresenter()
		{
			View = null;

			m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
			
			m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();

			InitializeNavigation();
		}
		/// <summary>
		/// Initialize the view model
		/// </summary>
		private void InitializeViewAndModel()
		{
			// The child models must exist before EditViewModel, whose constructor wires their
			// events and sets their parent links.
			m_OperationViewModel  = new EditOperationViewModel();
			m_PreviewViewModel = new EditPreviewViewModel();
			m_EditViewModel = new EditViewModel(m_OperationViewModel, m_PreviewViewModel);

			View = new EditView();

			IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
			m_EditPageRegion = regionManager.Regions["WorkspaceRegion"];
		}
		private void InitializeViews()
		{
			// SetModel must precede Initial; both run only while the view is not yet in the
			// region, so a view reused after Hide is not initialised twice.
			View.SetModel(m_EditViewModel, m_OperationViewModel, m_PreviewViewModel);
			View.Initial();
		}
		private void InitializeNavigation()
		{
			// Back, Next and Cancel start enabled and Finish disabled; CanGoBack is recomputed
			// from the workflow by CheckCanGoBack after each Show.
			CanGoBack = true;
			CanGoNext = true;
			CanCancel = true;
			CanFinish = false;
		}
		private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only the change to an empty tray is handled: the view is reset and detached if it
			// exists, a RestartCommand is issued, and the handler unsubscribes itself so the
			// restart is requested once until Show subscribes it again.
			if (m_MediaElementTray.MediaElements.Count == 0)
			{
				if (View != null)
				{
					View.ResetCollapsiblePanel();
					View.DetachMediaElementTray();
				}
				
				OnCommandGiven(new RestartCommand());
				
				m_MediaElementTray.MediaElements.CollectionChanged -=
					new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
			}
		}
		
		
		public override void Reset()
		{
			// Clear edit workspace
			IEditWorkspace editWorkspace = ServiceLocator.Current.GetService<IEditWorkspace>();
			// Teardown order: clear the workspace, remove the view from the region, detach,
			// dispose and null it, then drop the models; the next Show then takes the View == null
			// path and rebuilds everything.
			editWorkspace.ClearWorkspace();

			if (View != null)
			{
				m_EditPageRegion.Remove(View);
			}
			//Clean edit page UI
			if (View != null)
			{
				if (View != null)
				{
					View.DetachMediaElementTray();

					View.Dispose();

					View = null;
				}
			}

			if (m_EditViewModel != null)
			{
				m_OperationViewModel  = null;
				m_PreviewViewModel = null;
				m_EditViewModel = null;
			}
		}

		public override bool OnShowing()
		{
			bool result = false;

			if (m_MediaElementTray.MediaElements.Count > 0)
			{
				// AtLeastOneSelection is forced on only while the selected element is read and is
				// then restored, so the tray keeps its previous setting.
				bool oldAtLeastOneSelection = m_MediaElementTray.AtLeastOneSelection;
				m_MediaElementTray.AtLeastOneSelection = true;

				var image = m_MediaElementTray.SelectedMediaElement as Inkjet.Core.Media.Image;
				// An empty tray or a selection that is not an Image returns false; an Image whose
				// Bitmap is null is reported, removed from the tray and returns false; an Image
				// with a Bitmap returns true.
				if (image == null || image.Bitmap == null)
				{
					//GetPictureByPath Failed
					if (image != null)
					{
						IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();

						errorHandler.HandleError(this, ErrorCode.LoadPictureGenericFailed, Resources.ErrorMsgLoadPictureGenericFailed);

						m_MediaElementTray.Remove(image);
					}

					result = false;
				}
				else
				{
					result = true;
				}

				m_MediaElementTray.AtLeastOneSelection = oldAtLeastOneSelection;            
			}

			return result;
		}
		public override void Show()
		{
			try{
				LoggerManager.Default.WriteLog("Show Edit Page", LogSeverity.Information, LogCategory.Application,
											   this);

				if (View == null)
				{
					InitializeViewAndModel();
				}

				// Adding only when absent means a view that Hide merely deactivated is
				// reactivated, not added a second time.
				if (m_EditPageRegion != null && m_EditPageRegion.Views.Contains(View) == false)
				{
					InitializeViews();

					m_EditPageRegion.Add(View);
				}

				//  Attach the MediaElementTray
				m_MediaElementTray.MediaElements.CollectionChanged +=
					new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);

				// While the page is visible the tray allows one selection, hides select-all and
				// shows remove; Hide restores multi-select.
				if (m_MediaElementTray != null)
				{
					bool oldAtLeastOneSelection = m_MediaElementTray.AtLeastOneSelection;
					m_MediaElementTray.AtLeastOneSelection = true;

					m_MediaElementTray.MultiSelect = false;
					m_MediaElementTray.SelectAllVisible = false;
					m_MediaElementTray.SelectAllEnable = false;
					m_MediaElementTray.RemoveVisible = true;
					m_MediaElementTray.TrayStatusTextFormat = Resources.TrayStatusTextFormat;
				}
				
				//  Attach the MediaElementTray
				View.AttachMediaElementTray();

				if (m_EditPageRegion != null)
				{
					m_EditPageRegion.Activate(View);
					View.Refresh();
				}

				IHeaderService headerService = ServiceLocator.Current.GetService<IHeaderService>();
				if (headerService == null)
				{
					// This return exits before the background CanGoBack check below, so that check
					// runs only when a header service exists or an exception was caught.
					return;
				}

				headerService.NavigationText = Resources.EditNavigateText;
			}
			catch (Exception ecp)
			{
				// Exceptions are logged and not rethrown.
				LoggerManager.Default.WriteLog("In EditPresenter "+ecp, LogSeverity.Error, LogCategory.Exception, null);
			}
			// CanGoBack is recomputed on a separate thread after a 100 ms delay, not inline in
			// Show.
			new System.Threading.Thread(new ThreadStart(() =>
			{
				CheckCanGoBack();
				return;
			})).Start();
		}

		void CheckCanGoBack()
		{
			System.Threading.Thread.Sleep(100);
			IWorkBench workbench = ServiceLocator.Current.GetService<IWorkBench>();
			if (workbench != null && workbench.CurrentWorkflow != null)
			{
				CanGoBack = workbench.CurrentWorkflow.CanGoBack();
			}
		}
		public override bool OnHiding()
		{
			EditPresenter presenter = this;

			bool result = true;

			// Unavailable elements are gathered first so the tray is not changed while being
			// enumerated.
			List<MediaElement> arrayListUnAvailableElements = new List<MediaElement>();
			foreach (MediaElement element in m_MediaElementTray.MediaElements)
			{
				if (element.Available == false)
				{
					arrayListUnAvailableElements.Add(element);
				}
			}

			IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();

			if (arrayListUnAvailableElements.Count > 0)
			{
				// Some unavailable gives one error code and all unavailable gives the other; both
				// cases remove them in one RemoveRange. Example: 2 of 5 unavailable gives the
				// partial message, 5 of 5 the full one.
				if (arrayListUnAvailableElements.Count < m_MediaElementTray.MediaElements.Count)
				{
					errorHandler.HandleError(presenter, ErrorCode.SomePicturesInPictureTrayUnavailable, Resources.SomePicturesInPictureTrayUnavailable);
				}
				else if(arrayListUnAvailableElements.Count == m_MediaElementTray.MediaElements.Count)
				{
					errorHandler.HandleError(presenter, ErrorCode.AllPicturesInPictureTrayUnavailableNotBrowsing,
											 Resources.AllPicturesInPictureTrayUnavailableNotBrowsing);
				}
				m_MediaElementTray.RemoveRange(arrayListUnAvailableElements);
			}
			// result is never set to false, so OnHiding never blocks leaving the page.
			return result;
		}

		/// <summary>
		/// Dismiss the Edit page
		/// </summary>
		public override void Hide()
		{
			// The CollectionChanged handler added by Show is removed here; the view is only
			// deactivated and stays in the region for the next Show.
			if (View != null)
			{
				View.ResetCollapsiblePanel();
				//  Detach the MediaElementTray
				m_MediaElementTray.MediaElements.CollectionChanged -=
					new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);

				View.DetachMediaElementTray();

				if (m_EditPageRegion != null)
				{
					m_EditPageRegion.Deactivate(View);
				}
			}

			
			if (m_MediaElementTray != null)
			{
				// Undoes Show's tray settings: no forced selection and multi-select again.
				m_MediaElementTray.AtLeastOneSelection = false;
				m_MediaElementTray.MultiSelect = true;
			}
		}


	}
}
