/*
 * Downloads Flickr photos to temporary files and serves them as bitmaps, keyed by photo id, with
 * each element carrying its FlickrPhoto and FlickrPhotoSizes in its Properties. Transfer downloads
 * synchronously, while BeginTransfer downloads asynchronously and reports progress and completion
 * to the caller's handler, found through maps from element to client and from client to handler. A
 * photo id is recorded only once its file has been written, and IsTransferNeeded, GetBitmap and
 * Transfer all check for that record; OnDispose deletes the file and forgets the id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;

using System.Drawing;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using System.Net;
using System.Windows.Forms;

namespace Inkjet.Flickr
{
    class FlickrImageSource : IElementSource
    {
        /// <summary>
        /// Shared by all instances: a subfolder of the system temp path whose name is a fixed
        /// prefix plus the assembly's product version.
        /// </summary>
        private static readonly String m_TempFolder;

        /// <summary>
        /// Maps a photo id to the temp file holding its downloaded image; an entry exists only
        /// after a download has been saved.
        /// </summary>
        private readonly IDictionary<String, String> m_TransferredPhotoIds = new Dictionary<String, String>();
        /// <summary>
        /// Filled only by BeginTransfer, so CancelTransfer and the event callbacks can go from
        /// element to client and back.
        /// </summary>
        private readonly IDictionary<MediaElement, WebClient> m_WebClients = new Dictionary<MediaElement, WebClient>();
        private readonly IDictionary<WebClient, ITransferEventHandler> m_TransferHandlers = new Dictionary<WebClient, ITransferEventHandler>();

        static FlickrImageSource()
        {
            string tempPath = Path.GetTempPath();
            Assembly assembly =  typeof(FlickrImageSource).Assembly;
            string version = (assembly != null) && (assembly.Location != null) ? FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion : "1.0.0.0";
            string targetFolder = "AiOHomeCenter." + version;
            m_TempFolder = Path.Combine(tempPath, targetFolder);
        }

        public Bitmap GetBitmap(MediaElement element)
        {
            // Solo pueden nuestros elementos a este origen.
            FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
            
            // Si el elemento no ha sido transferido, hacemos la transferencia.
            if (!m_TransferredPhotoIds.ContainsKey(photo.Id))
            {
                // Any exception here is logged and rethrown as TransferNeededException, so callers
                // see one exception type for a failed download.
                try
	            {
                    Inkjet.Core.Media.Image image = element as Inkjet.Core.Media.Image;
                    bool transferNeeded = (image.ElementSource != null) && image.ElementSource.IsTransferNeeded(image);
                    if (transferNeeded)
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

            // After a successful transfer the id is in the map; this indexer throws if the id is
            // still absent.
            String filePath = m_TransferredPhotoIds[photo.Id];
            
            Bitmap result = LoadBitmap(filePath);
            return result;
        }

        public void OnDispose(MediaElement element)
        {
            FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
            if (photo == null)
            {
                return;
            }

            string photoId = photo.Id;
            
            // Si el elemento ha sido transferido, se borra el fichero temporal.
            if (!m_TransferredPhotoIds.ContainsKey(photoId))
	        {
                return;
	        }

            String filePath = m_TransferredPhotoIds[photoId];
            
            if (File.Exists(filePath))
            {
                // A delete failure is ignored and the id is still removed, so a later GetBitmap
                // downloads the photo again into a new file.
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }

            m_TransferredPhotoIds.Remove(photoId);
        }

        public bool IsTransferNeeded(MediaElement element)
        {
            FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
            return !m_TransferredPhotoIds.ContainsKey(photo.Id);
        }

        public void Transfer(MediaElement element)
        {
            FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
            // Si el elemento ya ha sido transferido, no se repite la operación.
            if (m_TransferredPhotoIds.ContainsKey(photo.Id))
            {
                return;
            }

            FlickrPhotoSizes photoSizes = this.GetPhotoSizes(element);
            String transferUrl = this.GetTransferUrl(photoSizes);

            WebClient client = new WebClient();
            string filePath = GetTempFilePath();
            // Blocks until the whole file is written; the id is recorded only afterwards, so a
            // failed download leaves the photo marked as still needing transfer.
            client.DownloadFile(transferUrl, filePath);

            m_TransferredPhotoIds[photo.Id] = filePath;
        }

        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
            FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
            // Si el elemento ya ha sido transferido, no se repite la operación.
            if (m_TransferredPhotoIds.ContainsKey(photo.Id))
            {
                return;
            }
            
            FlickrPhotoSizes photoSizes = this.GetPhotoSizes(element);
            String transferUrl = this.GetTransferUrl(photoSizes);
            
            WebClient client = new WebClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
            client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(WebClient_DownloadDataCompleted);
            // The maps are filled before the download starts, so the first progress callback can
            // already resolve the element and its handler.
            m_WebClients[element] = client;
            m_TransferHandlers[client] = eventHandler;

            // Downloads into memory rather than to a file; the completion handler decodes the
            // bytes and writes the temp file.
            client.DownloadDataAsync(new Uri(transferUrl));
        }

        public void CancelTransfer(MediaElement element)
        {
            if (!m_WebClients.ContainsKey(element))
            {
                return;
            }

            WebClient client = m_WebClients[element];
            // CancelAsync makes the completion callback fire with Cancelled set, so the handler
            // still gets OnTransferCompleted and no file is recorded.
            client.CancelAsync();
        }

        public bool Available(MediaElement element)
        {
            // Returns true unless the element's Path has a recorded file and that file no longer
            // exists on disk.
            bool result = true;

            if (m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                String filePath = m_TransferredPhotoIds[element.Path];
                result = File.Exists(filePath);
            }

            return result;
        }

        private String GetTempFilePath()
        {
            if (!Directory.Exists(m_TempFolder))
            {
                Directory.CreateDirectory(m_TempFolder);
            }

            String tempPath;
            // Draws random file names until one does not already exist in the temp folder.
            do
            {
                tempPath = Path.Combine(m_TempFolder, Path.GetRandomFileName());
            }
            while (File.Exists(tempPath));

            return tempPath;
        }
        
        private MediaElement GetMediaElement(WebClient webClient)
        {
            // Linear reverse lookup from client to element; returns null for a client not started
            // by BeginTransfer.
            foreach (KeyValuePair<MediaElement, WebClient> item in m_WebClients)
            {
                if (item.Value == webClient)
	            {
                    return item.Key;
	            }
            }

            return null;
        }

        private Bitmap LoadBitmap(String filePath)
        {
            // Copies into a new Bitmap and disposes the decoded image, releasing the file so
            // OnDispose can delete it while the bitmap is still in use.
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(filePath))
            {
                return new Bitmap(image);
            }
        }

        private void WebClient_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            WebClient client = sender as WebClient;
            if (client == null)
            {
                return;
            }

            MediaElement element = this.GetMediaElement(client);
            if (element == null)
            {
                return;
            }

            ITransferEventHandler transferHandler = m_TransferHandlers[client];
            if (transferHandler != null)
            {
                TransferProgressEventArgs eventArgs = new TransferProgressEventArgs(element, e.ProgressPercentage);
                transferHandler.OnTransfer(eventArgs);
            }
        }

        private void WebClient_DownloadDataCompleted(Object sender, DownloadDataCompletedEventArgs e)
        {
            WebClient client = sender as WebClient;
            if (client == null)
            {
                return;
            }

            MediaElement element = this.GetMediaElement(client);
            if (element == null)
            {
                return;
            }

            // On cancel or error nothing is saved, but the handler below is still notified with
            // those flags.
            if (!e.Cancelled && e.Error == null)
            {
                FlickrPhoto photo = element.Properties["FlickrPhoto"] as FlickrPhoto;
                String photoId = photo.Id;
                // A photo without an id returns here, before the handler is notified.
                if (String.IsNullOrEmpty(photoId))
                {
                    return;
                }

                string filePath = GetTempFilePath();

                using (MemoryStream stream = new MemoryStream(e.Result))
                {
                    try
                    {
                        // Decoding first means only bytes that form a valid image are written and
                        // recorded; a decode or save failure is logged, the id stays unrecorded,
                        // and the handler is told of completion with no error.
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                        {
                            image.Save(filePath);
                        }
                        // La descarga se ha completado de forma correcta.
                        m_TransferredPhotoIds[photoId] = filePath;
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.General, this);
                    }
                }
            }
            
            // Se notifica a quien haya registrado el manejador de evento.
            ITransferEventHandler transferHandler = m_TransferHandlers[client];
            if (transferHandler != null)
            {
                TransferCompletedEventArgs eventArgs = new TransferCompletedEventArgs(element, e.Cancelled, e.Error);
                transferHandler.OnTransferCompleted(eventArgs);
            }
        }

        private FlickrPhotoSizes GetPhotoSizes(MediaElement element)
        {
            object value;
            // TryGetValue leaves value null when the key is missing, so this returns null rather
            // than throwing.
            element.Properties.TryGetValue("FlickrPhotoSizes", out value);
            FlickrPhotoSizes photoSizes = value as FlickrPhotoSizes;

            return photoSizes;
        }

        private String GetTransferUrl(FlickrPhotoSizes photoSizes)
        {
            // Prefers the largest size present: Original, then Large, Medium, Small and Thumbnail,
            // and Square is never used. For example, sizes with only Medium and Thumbnail give
            // Medium's URL, and none of them gives an empty string.
            if (photoSizes.Original != null)
            {
                return photoSizes.Original.PictureUrl;
            }

            if (photoSizes.Large != null)
            {
                return photoSizes.Large.PictureUrl;
            }

            if (photoSizes.Medium != null)
            {
                return photoSizes.Medium.PictureUrl;
            }

            if (photoSizes.Small != null)
            {
                return photoSizes.Small.PictureUrl;
            }

            if (photoSizes.Thumbnail != null)
            {
                return photoSizes.Thumbnail.PictureUrl;
            }

            return String.Empty;
        }
    }
}
