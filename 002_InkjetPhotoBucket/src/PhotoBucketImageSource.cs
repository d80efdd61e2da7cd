using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.PhotoBucket
{
	/// <summary>
	/// Downloads photos to temp files. A key in m_TransferredPhotoIds means the element's photo is
	/// on disk at the mapped path; no key means a transfer is still needed.
	/// </summary>
	internal class PhotoBucketImageSource : IElementSource
	{
		/// <summary>
		/// mapping between media path and photo file path.
		/// </summary>
		private readonly IDictionary<string, string> m_TransferredPhotoIds = new Dictionary<string, string>();

		/// <summary>
		/// mapping between media element and web client.
		/// </summary>
		private readonly IDictionary<MediaElement, WebClient> m_WebClients = new Dictionary<MediaElement, WebClient>();

		/// <summary>
		/// mapping between web client and event handler interface.
		/// </summary>
		private readonly IDictionary<WebClient, ITransferEventHandler> m_TransferHandlers = new Dictionary<WebClient, ITransferEventHandler>();

		/// <summary>
		/// Initializes the <see cref="PhotoBucketImageSource"/> class.
		/// </summary>
		static PhotoBucketImageSource()
		{
			string tempPath = Path.GetTempPath();
			Assembly assembly = typeof(PhotoBucketImageSource).Assembly;
			// The temp sub folder is named after the product version, e.g. "AiOHomeCenter.1.0.0.0"
			// when no version can be read.
			string version = (assembly != null && assembly.Location != null) ? FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion : "1.0.0.0";
			string subName = string.Format("AiOHomeCenter.{0}", version);
			m_TempFolder = Path.Combine(tempPath, subName);
		}

		/// <summary>
		/// Gets the bitmap.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		public Bitmap GetBitmap(MediaElement element)
		{
			// Not yet on disk, so download synchronously. Any failure is logged and surfaces to
			// the caller as TransferNeededException.
			if (!m_TransferredPhotoIds.ContainsKey(element.Path))
			{
				try
				{
					var image = element as Inkjet.Core.Media.Image;
					if (image.ElementSource != null && image.ElementSource.IsTransferNeeded(image))
					{
						image.ElementSource.Transfer(image);
					}
				}
				catch (Exception ex)
				{
					LoggerManager.Write(ex, LogLevel.Error, this);
					throw new TransferNeededException();
				}
			}
			string id = m_TransferredPhotoIds[element.Path];
			Bitmap bitmap = LoadBitmap(id);
			return bitmap;
		}

		/// <summary>
		/// Called when [dispose].
		/// </summary>
		/// <param name="element">The element.</param>
		public void OnDispose(MediaElement element)
		{
			string path = element.Path;
			if (!m_TransferredPhotoIds.ContainsKey(path))
			{
				return;
			}
			string id = m_TransferredPhotoIds[path];
			// Delete errors are ignored. The mapping is removed anyway, so the next access
			// downloads the photo again.
			if (File.Exists(id))
			{
				try
				{
					File.Delete(id);
				}
				catch
				{
				}
			}
			m_TransferredPhotoIds.Remove(path);
		}

		/// <summary>
		/// Determines whether [is transfer needed] [the specified element].
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>
		/// 	<c>true</c> if [is transfer needed] [the specified element]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsTransferNeeded(MediaElement element)
		{
			return !m_TransferredPhotoIds.ContainsKey(element.Path);
		}

		/// <summary>
		/// Transfers the specified element.
		/// </summary>
		/// <param name="element">The element.</param>
		public void Transfer(MediaElement element)
		{
			if (m_TransferredPhotoIds.ContainsKey(element.Path))
			{
				return;
			}
			// The folder must have put the photo into the element's properties under the key
			// "PhotoBucketPhoto".
			PhotoBucketPhoto photo = element.Properties["PhotoBucketPhoto"] as PhotoBucketPhoto;
			
			var client = new WebClient();
			string filePath = GetTempFilePath();
			client.DownloadFile(photo.Url, filePath);
			
			// Recorded only after DownloadFile returns, so a download that throws leaves the
			// element still needing transfer.
			m_TransferredPhotoIds[element.Path] = filePath;
		}

		/// <summary>
		/// Begins the transfer.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="eventHandler">The event handler.</param>
		public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
		{
			if (m_TransferredPhotoIds.ContainsKey(element.Path))
			{
				return;
			}
			PhotoBucketPhoto photo = element.Properties["PhotoBucketPhoto"] as PhotoBucketPhoto;
			var client = new WebClient();
			client.DownloadProgressChanged += WebClient_DownloadProgressChanged;
			client.DownloadDataCompleted += WebClient_DownloadDataCompleted;
			// Progress and completion events only carry the client. The element is found again by
			// searching this map, and the handler by the client key.
			m_WebClients[element] = client;
			m_TransferHandlers[client] = eventHandler; 
			client.DownloadDataAsync(new Uri(photo.Url));
		}

		/// <summary>
		/// Cancels the transfer.
		/// </summary>
		/// <param name="element">The element.</param>
		public void CancelTransfer(MediaElement element)
		{
			if (!m_WebClients.ContainsKey(element))
			{
				return;
			}
			WebClient client = m_WebClients[element];
			// The download then completes with Cancelled set, and the completion handler runs.
			client.CancelAsync();
		}

		/// <summary>
		/// Determines whether the specified element is available.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>
		/// 	<c>true</c> if the specified element is available; otherwise, <c>false</c>.
		/// </returns>
		public bool Available(MediaElement element)
		{
			bool valid = true;
			if (m_TransferredPhotoIds.ContainsKey(element.Path))
			{
				// An element counts as available unless its downloaded file has gone from disk; an
				// element never transferred is available.
				valid = File.Exists(m_TransferredPhotoIds[element.Path]);
			}
			return valid;
		}

		#region Utilities

		private static readonly string m_TempFolder;

		/// <summary>
		/// Gets the temp file path.
		/// </summary>
		/// <returns></returns>
		private string GetTempFilePath()
		{
			if (!Directory.Exists(m_TempFolder))
			{
				Directory.CreateDirectory(m_TempFolder);
			}
			string path;
			// Random names are retried until one is unused in the temp folder.
			do
			{
				path = Path.Combine(m_TempFolder, Path.GetRandomFileName());
			}
			while (File.Exists(path));
			return path;
		}

		/// <summary>
		/// Gets the media element.
		/// </summary>
		/// <param name="webClient">The web client.</param>
		/// <returns></returns>
		private MediaElement GetMediaElement(WebClient webClient)
		{
			foreach (var kvp in m_WebClients)
			{
				if (kvp.Value == webClient)
				{
					return kvp.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads the bitmap.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <returns></returns>
		private Bitmap LoadBitmap(string filePath)
		{
			// Copy into a new bitmap and dispose the file image, which releases the file so
			// OnDispose can delete it.
			using (System.Drawing.Image image = System.Drawing.Image.FromFile(filePath))
			{
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// Handles the DownloadProgressChanged event of the WebClient control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Net.DownloadProgressChangedEventArgs"/> instance containing the event data.</param>
		private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			WebClient client = sender as WebClient;
			if (client == null)
			{
				return;
			}
			MediaElement element = GetMediaElement(client);
			if (element == null)
			{
				return;
			}
			ITransferEventHandler eventHandler = m_TransferHandlers[client];
			if (eventHandler != null)
			{
				var eventArgs = new TransferProgressEventArgs(element, e.ProgressPercentage);
				eventHandler.OnTransfer(eventArgs);
			}
		}

		/// <summary>
		/// Handles the DownloadDataCompleted event of the WebClient control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Net.DownloadDataCompletedEventArgs"/> instance containing the event data.</param>
		private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			WebClient client = sender as WebClient;
			if (client == null)
			{
				return;
			}
			MediaElement element = GetMediaElement(client);
			if (element == null)
			{
				return;
			}
			// Decode the bytes and save them as an image file. The path is recorded only if both
			// steps succeed; otherwise the error is logged and the element still needs transfer.
			if (!e.Cancelled && e.Error == null)
			{
				string filePath = GetTempFilePath();
				using (MemoryStream stream = new MemoryStream(e.Result))
				{
					try
					{
						System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
						image.Save(filePath);
						m_TransferredPhotoIds[element.Path] = filePath;
					}
					catch (Exception ex)
					{
						LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.Exception, this);
					}
				}
			}
			ITransferEventHandler eventHandler = m_TransferHandlers[client];
			if (eventHandler != null)
			{
				var eventArgs = new TransferCompletedEventArgs(element, e.Cancelled, e.Error);
				eventHandler.OnTransferCompleted(eventArgs);
			}
		}

		#endregion
	}
}
