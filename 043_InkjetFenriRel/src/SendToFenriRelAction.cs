/*
 * Uploads images to the gallery service, either synchronously through ExecuteIntenal or on a
 * background STA thread started by ExecuteAsync. Both paths save each image to a temporary JPEG
 * first, create an album when CreateNewAlbum is set, and then upload the files one by one. The
 * asynchronous path reports each step through ActionProgressChanged and ends with ActionCompleted,
 * which carries the error, the cancelled flag and the photo ids the server returned. The worker
 * thread and the uploader callbacks share m_CurrentWorkingImages, m_UploadedPictureIds and
 * m_UploadException, and they hand off through m_UploadJobFinishedEvent. FenriRelService with a
 * live session, plus AlbumId or AlbumName, must be set before either path runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using System.Drawing.Imaging;

using Inkjet.Core;
using Inkjet.Core.Media;

using Inkjet.Destination.IO;

using Inkjet.FenriRel.Api;

namespace Inkjet.FenriRel
{
	public class SendToFenriRelAction : AbstractDestinationAction
	{
		public FenriRelService FenriRelService { get; set; }
		public string AlbumId { get; set; }
		public string AlbumName { get; set; }
		/// <summary>
		/// When true, AlbumName is required and AlbumId is replaced by the id of the newly created
		/// album; when false, AlbumId is required.
		/// </summary>
		public bool CreateNewAlbum { get; set; }

		#region Overloaded Execute to upload photos to FenriRel

		protected override void ExecuteIntenal(IList<Image> images)
		{
			if (images == null)
			{
				throw new ArgumentNullException("images");
			}
			if (FenriRelService == null)
			{
				throw new InvalidOperationException("FenriRelService must be set before executing this action.");
			}
			if (!FenriRelService.IsSessionAlive())
			{
				throw new InvalidOperationException("A session to FenriRel must be established before executing this action.");
			}
			if (!CreateNewAlbum && string.IsNullOrEmpty(AlbumId))
			{
				throw new InvalidOperationException("CreateNewAlbum is false but AlbumId is null or empty.");
			}
			if (CreateNewAlbum && string.IsNullOrEmpty(AlbumName))
			{
				throw new InvalidOperationException("CreateNewAlbum is true but AlbumName is null or empty.");
			}

			// Every file is saved before any album is created, so a failure while saving leaves no
			// new album on the server.
			Dictionary<Image, string> imageFiles = SavePictures(images);


			if (CreateNewAlbum)
			{
				// The new id stays in AlbumId after the call.
				AlbumId = FenriRelService.CreateAlbum(AlbumName, string.Empty, Api.Date.Now);
			}

			foreach (Image image in images)
			{
				// Each upload runs in list order. An exception from Upload stops the loop and
				// propagates, so the images sent before it keep Sent set to true.
				string fileName = imageFiles[image];
				Api.DateTime dateTaken = new Api.DateTime(image.DateTaken);
				FenriRelUploader uploader =
					FenriRelService.GetPhotoUploader(fileName, AlbumId, AlbumName, image.DisplayName, dateTaken, false);

				// Perform the upload (synchronously)
				uploader.Upload();
				image.Sent = true;
			}
		}

		#endregion

		#region Overloaded ExecuteAsync

		/// <summary>
		/// Starts signaled, so a wait on it returns at once until an upload has called Reset.
		/// </summary>
		private readonly ManualResetEvent m_UploadJobFinishedEvent = new ManualResetEvent(true);
		private Thread m_ExecuteThread;

		/// <summary>
		/// Runs the same checks as the synchronous path, and also refuses to start while an earlier
		/// worker thread is still alive. Check failures are thrown to the caller; everything after
		/// Start is reported only through events.
		/// </summary>
		public void ExecuteAsync(IList<Image> images)
		{
			if (images == null)
			{
				throw new ArgumentNullException("images");
			}

			if (this.FenriRelService == null)
			{
				throw new InvalidOperationException("FenriRelService must be set before executing this action.");
			}
			if (!this.FenriRelService.IsSessionAlive())
			{
				throw new InvalidOperationException("A session to FenriRel must be established before executing this action.");
			}
			if (!this.CreateNewAlbum && string.IsNullOrEmpty(this.AlbumId))
			{
				throw new InvalidOperationException("CreateNewAlbum is false but AlbumId is null or empty.");
			}
			if (this.CreateNewAlbum && string.IsNullOrEmpty(this.AlbumName))
			{
				throw new InvalidOperationException("CreateNewAlbum is true but AlbumName is null or empty.");
			}
			if (m_ExecuteThread != null && m_ExecuteThread.IsAlive)  // Already executing
			{
				throw new InvalidOperationException("Asynchronous action is being executed.");
			}

			// Kept in a field because the uploader callbacks receive only the image's index,
			// through Tag, and must map it back to an Image.
			m_CurrentWorkingImages = images;
			m_ExecuteThread = new Thread(ExecuteThreadStart);
			m_ExecuteThread.IsBackground = true;
			// The apartment state must be set before Start; setting it on a running thread throws.
			m_ExecuteThread.SetApartmentState(ApartmentState.STA);

			m_IsCancelled = false;
			m_ExecuteThread.Start();
			Thread.Sleep(0);
		}

		/// <summary>
		/// Only raises a flag. The worker checks it between steps and between images, so an upload
		/// already in progress is not interrupted. The call is ignored when no worker thread is
		/// alive.
		/// </summary>
		public void CancelAsync()
		{
			if (m_ExecuteThread != null && m_ExecuteThread.IsAlive)
			{
				m_IsCancelled = true;
			}
		}

		/// <summary>
		/// Every way out of this method, including the early returns after a cancel, passes through
		/// the finally block, which raises ActionCompleted.
		/// </summary>
		private void ExecuteThreadStart()
		{
			Exception error = null;
			SendToGalleryProgressChangedEventArgs progressChangedArgs;

			try
			{
				// Prepare for the progress changed event object
				progressChangedArgs = new SendToGalleryProgressChangedEventArgs();
				IList<Image> argImages = m_CurrentWorkingImages;
				
				// 1. Initializing or saving max resolution files
				progressChangedArgs.CurrentStep = SendToFenriRelStep.SavingFiles;
				progressChangedArgs.ImageList = argImages;
				// An index of -1 means there is no current image; the progress form clears its
				// preview for a negative index.
				progressChangedArgs.CurrentIndex = -1;
				OnActionProgressChanged(progressChangedArgs);
				if (m_IsCancelled)
				{
					return;
				}

				Dictionary<Image, string> imageFiles = SavePictures(argImages);
				if (m_IsCancelled)
				{
					return;
				}

				// 2. Creating album
				if (CreateNewAlbum)
				{
					progressChangedArgs = new SendToGalleryProgressChangedEventArgs();
					progressChangedArgs.CurrentStep = SendToFenriRelStep.CreatingAlbum;
					progressChangedArgs.ImageList = argImages;
					progressChangedArgs.CurrentIndex = -1;

					OnActionProgressChanged(progressChangedArgs);
					// If a cancel arrives during this call, the album already exists and AlbumId
					// keeps its id.
					AlbumId = FenriRelService.CreateAlbum(
						AlbumName, string.Empty, Api.Date.Now);
					if (m_IsCancelled)
					{
						return;
					}
				}

				// 3. Upload picture one by one
				m_UploadedPictureIds = new Dictionary<Image, string>();
				for (int i = 0; i < argImages.Count; i++)
				{
					if (m_IsCancelled)
					{
						break;
					}

					Image image = argImages[i];

					progressChangedArgs = new SendToGalleryProgressChangedEventArgs();
					progressChangedArgs.CurrentStep = SendToFenriRelStep.Uploading;
					progressChangedArgs.ImageList = argImages;
					progressChangedArgs.CurrentIndex = i;

					// The byte totals are -1 until the uploader reports real sizes.
					progressChangedArgs.CurrentImageTotalBytesToReceive = -1;
					progressChangedArgs.CurrentImageTotalBytesToSend = -1;
					OnActionProgressChanged(progressChangedArgs);

					string fileName = imageFiles[image];
					Api.DateTime dateTaken = new Api.DateTime(image.DateTaken);
					FenriRelUploader uploader = FenriRelService.GetPhotoUploader(
						fileName, AlbumId, AlbumName, image.DisplayName, dateTaken, false);
					if (m_IsCancelled)
					{
						break;
					}

					// Perform the upload (asynchronously)
					uploader.UploadProgressChanged += Uploader_UploadProgressChanged;
					uploader.UploadCompleted += Uploader_UploadCompleted;
					// The handlers cast Tag back to int to find the image and to report
					// CurrentIndex.
					uploader.Tag = i;		// index in argImages collection

					// Reset must come before UploadAsync. If it came after, a fast completion's
					// Set could be cleared and the wait below would never return.
					m_UploadJobFinishedEvent.Reset();
					uploader.UploadAsync();

					// IMPORTANT: must wait for the upload thread to complete before upload next file
					// Because our thread is executed with STA (instead of default MTA) ApartmentState
					m_UploadJobFinishedEvent.WaitOne();

					// Prevent cross thread exception at the UI main thread
					if (m_UploadException != null)
					{
						// The first upload error ends the loop, and the field is cleared for the
						// next run. Because m_IsCancelled is still false, the CleaningUp step and
						// AfterExecute below still run, and the error is reported only through
						// ActionCompleted.
						error = m_UploadException;
						m_UploadException = null;
						break;
					}

					// Marked as sent even when the server returned no photo id; only an upload
					// error prevents it.
					image.Sent = true;

					if (m_IsCancelled)
					{
						break;
					}
				}

				// 4. Clean up
				if (m_IsCancelled)
				{
					// IMPORTANT: waiting for the netStream to discconect from server!
					progressChangedArgs = new SendToGalleryProgressChangedEventArgs();
					progressChangedArgs.CurrentStep = SendToFenriRelStep.Cancelling;
					progressChangedArgs.ImageList = argImages;
					progressChangedArgs.CurrentIndex = -1;
					OnActionProgressChanged(progressChangedArgs);
					m_UploadJobFinishedEvent.WaitOne();
				}
				else
				{
					progressChangedArgs = new SendToGalleryProgressChangedEventArgs();
					progressChangedArgs.CurrentStep = SendToFenriRelStep.CleaningUp;
					progressChangedArgs.ImageList = argImages;
					progressChangedArgs.CurrentIndex = -1;
					OnActionProgressChanged(progressChangedArgs);
					// Runs only when the run was not cancelled, including after an upload error.
					base.AfterExecute(argImages);
				}
			}
			catch (Exception error2)
			{
				// Exceptions from saving, creating the album or creating an uploader are caught
				// here and passed to ActionCompleted instead of escaping the worker thread.
				error = error2;
			}
			finally
			{
				// PictureIds is null when the run is cancelled or fails before step 3, because the
				// map is created only there.
				SendToGalleryCompletedEventArgs completedEventArgs =
					 new SendToGalleryCompletedEventArgs(error, m_IsCancelled, null);
				completedEventArgs.PictureIds = m_UploadedPictureIds;

				m_CurrentWorkingImages = null;
				m_UploadedPictureIds = null;

				OnActionCompleted(completedEventArgs);
				m_IsCancelled = false;
			}
		}

		/// <summary>
		/// Re-raises the uploader's byte counts as an Uploading progress event for the image whose
		/// index is stored in Tag.
		/// </summary>
		private void Uploader_UploadProgressChanged(object sender, GalleryUploadProgressChangedEventArgs e)
		{
			FenriRelUploader uploader = sender as FenriRelUploader;
			SendToGalleryProgressChangedEventArgs args = new SendToGalleryProgressChangedEventArgs();

			args.CurrentStep = SendToFenriRelStep.Uploading;
			args.ImageList = m_CurrentWorkingImages;
			args.CurrentIndex = (int)uploader.Tag;
			args.CurrentImageTotalBytesToReceive = e.TotalBytesToReceive;
			args.CurrentImageTotalBytesToSend = e.TotalBytesToSend;
			args.CurrentImageBytesSent = e.BytesSent;
			args.CurrentImageBytesReceived = e.BytesReceived;
			OnActionProgressChanged(args);
		}

		/// <summary>
		/// Unsubscribes both handlers, then records either the error or the returned photo id; an
		/// empty photo id is not recorded. Set runs even when the sender is not an uploader, so the
		/// waiting worker always resumes.
		/// </summary>
		private void Uploader_UploadCompleted(object sender, GalleryUploadCompletedEventArgs e)
		{
			FenriRelUploader uploader = sender as FenriRelUploader;
			if (uploader != null)
			{
				uploader.UploadProgressChanged -= Uploader_UploadProgressChanged;
				uploader.UploadCompleted -= Uploader_UploadCompleted;

				if (e.Error != null)
				{
					m_UploadException = e.Error;
				}
				else if(!string.IsNullOrEmpty(e.PhotoId))
				{
					int index = (int)uploader.Tag;
					Image image = m_CurrentWorkingImages[index];
					m_UploadedPictureIds[image] = e.PhotoId;
				}
			}

			m_UploadJobFinishedEvent.Set();
		}

		/// <summary>
		/// Written by the completion callback and read by the worker thread only after WaitOne
		/// returns.
		/// </summary>
		Exception m_UploadException = null;

		// Set when the ExecuteAsyc() method is called, reset to null when the operation is completed
		IList<Image> m_CurrentWorkingImages;
		// To trace the return picture IDs, should reset to empty collection at the beginning of each operation
		Dictionary<Image, string> m_UploadedPictureIds;


		// Set in the UI thread
		private bool m_IsCancelled = false;


		/// <summary>
		/// Saves every image under one shared temporary base path. Numbering is passed as true,
		/// together with index i, only when there is more than one image. Each file is registered
		/// as a temporary file. If an image appears twice, it is saved twice and its map entry
		/// keeps the last file name.
		/// </summary>
		private Dictionary<Image, string> SavePictures(IList<Image> images)
		{
			Dictionary<Image, string> map = new Dictionary<Image, string>(images.Count);
			string filePath = GetTempFilePath();
			bool numbering = images.Count > 1;

			for (int i = 0; i < images.Count; i++)
			{
				Image image = images[i];
				string fileName = FileOperator.SaveToFile(filePath, image, ImageFormat.Jpeg, false, 100, numbering, i);
				map[image] = fileName;
				RegisterTempFile(fileName);		// Cleanup the file later
			}

			return map;
		}

		/// <summary>
		/// Path.GetTempFileName creates a file in the temp folder and returns its path; only that
		/// file's base name is reused, with the JPEG extension, in the same folder. For example,
		/// tmp1A2B.tmp becomes tmp1A2B plus the JPEG extension.
		/// </summary>
		private string GetTempFilePath()
		{
			string tempFile = Path.GetTempFileName();
			ImageFormat format = ImageFormat.Jpeg;

			string ext = Path.GetFileNameWithoutExtension(tempFile)
				+ "." + FileOperator.GetExtension(format);
			return Path.Combine(Path.GetTempPath(), ext);
		}

		#endregion

		#region Event

		public event EventHandler<SendToGalleryProgressChangedEventArgs> ActionProgressChanged;

		/// <summary>
		/// The delegate is copied before the null check so that a handler removed between the check
		/// and the call cannot cause a NullReferenceException. In the asynchronous path, handlers
		/// run on the worker thread.
		/// </summary>
		private void OnActionProgressChanged(SendToGalleryProgressChangedEventArgs args)
		{
			EventHandler<SendToGalleryProgressChangedEventArgs> onActionProgressChanged = ActionProgressChanged;
			if (onActionProgressChanged != null)
			{
				onActionProgressChanged(this, args);
			}
		}

		public event EventHandler<SendToGalleryCompletedEventArgs> ActionCompleted;

		private void OnActionCompleted(SendToGalleryCompletedEventArgs args)
		{
			EventHandler<SendToGalleryCompletedEventArgs> onActionCompleted = ActionCompleted;
			if (onActionCompleted != null)
			{
				onActionCompleted(this, args);
			}
		}

		#endregion
	}
}
