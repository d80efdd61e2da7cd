/*
 * Downloads full-size Facebook photos into a temp folder and serves them to media elements as
 * bitmaps. Each element is matched to its Photo through the property that FacebookImageMediaFile
 * stores. A photo counts as transferred only once its id is in m_TransferredPhotoIds with a local
 * file path. Transfer downloads synchronously, while BeginTransfer downloads asynchronously and
 * reports progress and completion to the caller's handler, found through the two WebClient maps.
 * OnDispose deletes the file and forgets the id, so a later request downloads the photo again.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.Facebook
{
    class FacebookImageSource : IElementSource
    {
        #region Field

        /// <summary>
        /// Set once by the static constructor to the system temp path plus a package id containing
        /// the product version, so each version keeps its downloads in its own folder.
        /// </summary>
        private static readonly string m_TempFolder;

        /// <summary>
        /// Maps photo id to the downloaded file path. Entries are added only after a download has
        /// been written to disk.
        /// </summary>
        readonly System.Collections.Generic.IDictionary<string, string> m_TransferredPhotoIds = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Maps an element to its asynchronous client, used by CancelTransfer and, searched in
        /// reverse, to find the element when a client event fires.
        /// </summary>
        readonly System.Collections.Generic.IDictionary<MediaElement, WebClient> m_WebClients = new System.Collections.Generic.Dictionary<MediaElement, WebClient>();
        /// <summary>
        /// Maps a client to the handler passed to BeginTransfer for it; it may hold null, which the
        /// event handlers check for.
        /// </summary>
        readonly System.Collections.Generic.IDictionary<WebClient, ITransferEventHandler> m_TransferHandlers = new System.Collections.Generic.Dictionary<WebClient, ITransferEventHandler>();

        #endregion

        #region Constructor

        static FacebookImageSource()
        {
            var tempDir = Path.GetTempPath();
            Assembly asm = typeof (FacebookImageSource).Assembly;
            // Falls back to the fixed version string when no assembly location is available.
            string version = asm != null && asm.Location != null ? FileVersionInfo.GetVersionInfo(asm.Location).ProductVersion : "1.0.0.0";
            string packageId = "AiOHomeCenter." + version;
            m_TempFolder = Path.Combine(tempDir, packageId);
        }

        #endregion

        #region Implementation of IElementSource

        /// <summary>
        /// For a photo not yet transferred, asks the element's own ElementSource to transfer it
        /// synchronously and then loads the recorded file. Any failure during that transfer is
        /// logged and surfaced only as TransferNeededException. If the id is still unrecorded
        /// afterwards, the dictionary lookup below throws KeyNotFoundException.
        /// </summary>
        public Bitmap GetBitmap(MediaElement element)
        {
            var photo = element.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;
            if (!m_TransferredPhotoIds.ContainsKey(photo.PhotoId))
            {
                try
                {
                    var image = element as Image;
                    bool trasferNeeded = image.ElementSource != null && image.ElementSource.IsTransferNeeded(image);
                    if (trasferNeeded)
                    {
                        image.ElementSource.Transfer(image);
                    }
                }
                catch(Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Warning, this);

                    throw new TransferNeededException();
                }
            }
            string photoFile = m_TransferredPhotoIds[photo.PhotoId];
            // Returns a fresh copy, so the caller owns the bitmap and the file stays unlocked.
            return LoadBitmap(photoFile);
        }

        /// <summary>
        /// Elements without a Photo, or whose photo was never downloaded, are ignored. Delete
        /// errors are swallowed, but the id is still removed, so the next GetBitmap downloads to a
        /// new file.
        /// </summary>
        public void OnDispose(MediaElement element)
        {
            var photo = element.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;
            if (photo == null)
                return;
            string id = photo.PhotoId;
            if (!m_TransferredPhotoIds.ContainsKey(id))
                return;
            string file = m_TransferredPhotoIds[id];
            if (File.Exists(file))
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                }
            }
            m_TransferredPhotoIds.Remove(id);
        }

        public bool IsTransferNeeded(MediaElement element)
        {
            var photo = element.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;

            // Requires the element to carry a Photo; without one, photo is null and this line
            // throws NullReferenceException.
            return !m_TransferredPhotoIds.ContainsKey(photo.PhotoId);
        }

        /// <summary>
        /// Blocks until the largest rendition is on disk. The id is recorded only after
        /// DownloadFile returns, so a failed download leaves no entry and the exception reaches the
        /// caller.
        /// </summary>
        public void Transfer(MediaElement element)
        {
            var photo = element.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;
            if (m_TransferredPhotoIds.ContainsKey(photo.PhotoId))
                return;
            var webclient = new WebClient();
            var filepath = GetTempFilePath();
            // Keys ascend by pixel area, so the last one is the largest rendition; an empty
            // PhotoSizes makes the index -1 and throws.
            var maxPhoto = photo.PhotoSizes.Keys[photo.PhotoSizes.Count - 1];
            webclient.DownloadFile(maxPhoto.Url, filepath);
            m_TransferredPhotoIds[photo.PhotoId] = filepath;
        }

        /// <summary>
        /// Returns immediately. The data is downloaded into memory and written to a temp file only
        /// in WebClient_DownloadDataCompleted, which is also where the id gets recorded.
        /// </summary>
        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {

            var photo = element.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;
            if (m_TransferredPhotoIds.ContainsKey(photo.PhotoId))
                return;
            var webclient = new WebClient();
            webclient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            webclient.DownloadDataCompleted += WebClient_DownloadDataCompleted;
            // Both maps are filled before the download starts, so the event handlers can always
            // map the client back to its element and handler.
            m_WebClients[element] = webclient;
            m_TransferHandlers[webclient] = eventHandler;
            var maxPhoto = photo.PhotoSizes.Keys[photo.PhotoSizes.Count - 1];
            webclient.DownloadDataAsync(new Uri(maxPhoto.Url));
        }

        /// <summary>
        /// Affects only transfers started by BeginTransfer. After CancelAsync, the completed event
        /// fires with Cancelled set, and the handler is told so.
        /// </summary>
        public void CancelTransfer(MediaElement element)
        {
            if (!m_WebClients.ContainsKey(element))
                return;
            WebClient webClient = m_WebClients[element];
            webClient.CancelAsync();
        }

        /// <summary>
        /// Reports unavailable only when the map has an entry under the element's Path and that
        /// file no longer exists; anything not in the map counts as available.
        /// </summary>
        public bool Available(MediaElement element)
        {
            bool available = true;
            if(m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                available = File.Exists(m_TransferredPhotoIds[element.Path]);
            }

            return available;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Creates the temp folder on demand and retries random names until one is free. The file
        /// itself is created later by whoever writes to the path.
        /// </summary>
        private string GetTempFilePath()
        {
            if (!Directory.Exists(m_TempFolder))
                Directory.CreateDirectory(m_TempFolder);
            string path;
            do
            {
                path = Path.Combine(m_TempFolder, Path.GetRandomFileName());
            } while (File.Exists(path));
            return path;
        }

        /// <summary>
        /// A linear scan by reference. It returns null once the client is no longer registered,
        /// which makes the event handlers ignore the event.
        /// </summary>
        private MediaElement GetMediaElement(WebClient webClient)
        {
            foreach (var pair in m_WebClients)
            {
                if (ReferenceEquals(pair.Value, webClient))
                    return pair.Key;
            }

            return null;
        }

        private Bitmap LoadBitmap(string filePath)
        {
            // Image.FromFile keeps the file locked until the image is disposed, so the pixels are
            // copied into a new Bitmap. The source is then disposed, letting OnDispose delete the
            // file.
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(filePath))
            {
                return new Bitmap(image);
            }
        }

        #endregion 

        #region Event Handlers

        void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var webClient = sender as WebClient;
            if (webClient == null)
                return;
            MediaElement mediaElement = GetMediaElement(webClient);
            if (mediaElement == null)
                return;
            ITransferEventHandler handler = m_TransferHandlers[webClient];
            if (handler != null)
            {
                var transferEventArgs = new TransferProgressEventArgs(mediaElement, e.ProgressPercentage);
                handler.OnTransfer(transferEventArgs);
            }
        }

        void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            var webClient = sender as WebClient;
            if (webClient == null)
                return;
            MediaElement mediaElement = GetMediaElement(webClient);
            if (mediaElement == null)
                return;
            // e.Result throws when the download was cancelled or failed, so it is read only inside
            // this check; in those cases the handler is still notified below.
            if (!e.Cancelled && e.Error == null)
            {
                var photo = mediaElement.Properties[FacebookImageMediaFile.PhotoPropertyName] as Photo;
                string id = photo.PhotoId;
                if (string.IsNullOrEmpty(id))
                    return;
                string filepath = GetTempFilePath();
                using (var stream = new MemoryStream(e.Result))
                {
                    try
                    {
                        // Decoding checks that the bytes form an image before saving. A decode or
                        // save failure is only logged, leaves the id unrecorded, and the handler
                        // is still told the transfer completed without error.
                        System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
                        image.Save(filepath);
                        m_TransferredPhotoIds[id] = filepath;
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex.ToString(), LogCategory.Warning, LogArea.Media, this);
                    }
                }
            }
            // Reached after a successful save, a failed save, a cancellation or a download error.
            // The handler gets the cancel flag and error straight from the WebClient event.
            ITransferEventHandler handler = m_TransferHandlers[webClient];
            if (handler != null)
            {
                var eventArgs = new TransferCompletedEventArgs(mediaElement, e.Cancelled, e.Error);
                handler.OnTransferCompleted(eventArgs);
            }
        }

        #endregion 
    }
}
