/*
 * Downloads FenriRel photos into a per-version temporary folder and hands them out as bitmaps for
 * media elements. m_TransferredPhotoIds is the shared record of what is local: an element path
 * maps to its downloaded temp file, and that entry alone decides whether a transfer is needed.
 * Transfer downloads on the calling thread, while BeginTransfer starts an asynchronous download
 * whose callbacks find the element and handler through m_WebClients and m_TransferHandlers, save
 * the image and record it. GetBitmap starts a transfer when none is recorded, and OnDispose
 * deletes the temp file and forgets the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;

using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.FenriRel {
    /// <summary>
    /// Image source specific to FenriRel transferred images.
    /// </summary>
    internal class FenriRelImageSource : IElementSource {
        #region Constructors
        static FenriRelImageSource() {
            String tempFolder = Path.GetTempPath();
            Assembly assembly = typeof(FenriRelImageSource).Assembly;
            String version = (assembly != null && assembly.Location != null) ?
                FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion : "1.0.0.0";
            String privateTempFolder = "AiOHomeCenter." + version;
            m_TempFolder = Path.Combine(tempFolder, privateTempFolder);
        }
        #endregion // Constructors

        #region IElementSource Members

        /// <summary>
        /// Gets the bitmap from a transferred image source.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        /// <returns>A Bitmap object.</returns>
        public System.Drawing.Bitmap GetBitmap(MediaElement element) {
            // Asks the element's own source to transfer it; any failure, including a null
            // reference when the element is not an Image, is logged and rethrown as
            // TransferNeededException.
            if (!m_TransferredPhotoIds.ContainsKey(element.Path)) {
                try {
                    Inkjet.Core.Media.Image image = element as Inkjet.Core.Media.Image;
                    if (image.ElementSource != null && image.ElementSource.IsTransferNeeded(image)) {
                        image.ElementSource.Transfer(image);
                    }
                } catch (Exception e) {
                    LoggerManager.Write(e, LogLevel.Error, this);
                    throw new TransferNeededException();
                }
            }
            // Requires the path to be recorded by now; if the transfer went through another source
            // or was not needed, the indexer throws KeyNotFoundException.
            String tempFilePath = m_TransferredPhotoIds[element.Path];
            // LoadBitmap copies into a new Bitmap and disposes the loaded image, so the temp file
            // is not held open and OnDispose can delete it.
            Bitmap bitmap = LoadBitmap(tempFilePath);
            return bitmap;
        }

        /// <summary>
        /// Additional handling when MediaElement is disposed.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        public void OnDispose(MediaElement element) {
            String sourcePath = element.Path;
            if (!m_TransferredPhotoIds.ContainsKey(sourcePath)) {
                return;
            }

            String tempFilePath = m_TransferredPhotoIds[sourcePath];
            // A failed delete is ignored, but the mapping is still removed, so a later GetBitmap
            // downloads the photo again into a new file.
            if (File.Exists(tempFilePath)) {
                try {
                    File.Delete(tempFilePath);
                } catch {
                    // Failed to delete the temporary file silently.
                }
            }

            // Removed from collection.
            m_TransferredPhotoIds.Remove(sourcePath);
        }

        /// <summary>
        /// Checks whether the element needs to do transfer.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        /// <returns>true if transfer is needed; otherwise, false.</returns>
        public bool IsTransferNeeded(MediaElement element) {
            // Only checks the record, not whether the file still exists; Available does that
            // check.
            return !m_TransferredPhotoIds.ContainsKey(element.Path);
        }

        /// <summary>
        /// Synchronously transfers an element.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        public void Transfer(MediaElement element) {
            if (m_TransferredPhotoIds.ContainsKey(element.Path)) {
                return;
            }

            // The photo is read from the element's "FenriRelPhoto" property; unless it already
            // describes the MaxImage size, it is fetched again by id so ThumbUrl points at the
            // full image.
            Api.Photo photo = element.Properties["FenriRelPhoto"] as Api.Photo;
            if (photo.ThumbSizeType != Api.ImageSizeEnum.MaxImage) {
                photo = FenriRelManager.Instance.GetPhoto(photo.PhotoId);
            }

            WebClient webClient = new WebClient();
            String tempFilePath = GetTempFilePath();
            // Blocks until the download ends; on an exception the path is not recorded and the
            // error reaches the caller.
            webClient.DownloadFile(photo.ThumbUrl, tempFilePath);

            // Recorded only after the file is written, so a failed download leaves the element
            // still needing transfer.
            m_TransferredPhotoIds[element.Path] = tempFilePath;
        }

        /// <summary>
        /// Initiates an asynchronous transfer of an element.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        /// <param name="eventHandler">ITransferEventHandler object.</param>
        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler) {
            if (m_TransferredPhotoIds.ContainsKey(element.Path)) {
                return;
            }

            Api.Photo photo = element.Properties["FenriRelPhoto"] as Api.Photo;
            if (photo.ThumbSizeType != Api.ImageSizeEnum.MaxImage) {
                photo = FenriRelManager.Instance.GetPhoto(photo.PhotoId);
            }

            WebClient webClient = new WebClient();
            webClient.DownloadProgressChanged += this.WebClient_DownloadProgressChanged;
            webClient.DownloadDataCompleted += this.WebClient_DownloadDataCompleted;

            // Callbacks only receive the WebClient as sender, so these two maps let them find the
            // element and the handler that belong to it.
            m_WebClients[element] = webClient;
            m_TransferHandlers[webClient] = eventHandler;

            // Returns at once; progress and the result arrive through
            // WebClient_DownloadProgressChanged and WebClient_DownloadDataCompleted.
            webClient.DownloadDataAsync(new Uri(photo.ThumbUrl));
        }

        /// <summary>
        /// Cancels the current transfer.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        public void CancelTransfer(MediaElement element) {
            // Elements with no asynchronous download registered are ignored; a cancelled download
            // still reaches the completion callback with Cancelled set.
            if (!m_WebClients.ContainsKey(element)) {
                return;
            }

            WebClient webClient = m_WebClients[element];
            webClient.CancelAsync();
        }

        /// <summary>
        /// Gets the availability of an element.
        /// </summary>
        /// <param name="element">MediaElement object.</param>
        /// <returns>true if available; otherwise, false.</returns>
        public bool Available(MediaElement element) {
            // An element that was never transferred counts as available; a transferred one only
            // while its temp file exists.
            bool isAvailable = true;
            if (m_TransferredPhotoIds.ContainsKey(element.Path)) {
                isAvailable = File.Exists(m_TransferredPhotoIds[element.Path]);
            }
            return isAvailable;
        }
        #endregion // IElementSource Members

        #region Private Methods

        private String GetTempFilePath() {
            if (!Directory.Exists(m_TempFolder)) {
                Directory.CreateDirectory(m_TempFolder);
            }

            String filePath;
            // Random names are retried until one is unused in the folder.
            do {
                filePath = Path.Combine(m_TempFolder, Path.GetRandomFileName());
            } while (File.Exists(filePath));

            return filePath;
        }

        private MediaElement GetMediaElement(WebClient webClient) {
            // Linear reverse lookup; null means the client is not registered, and both callbacks
            // then drop the event.
            foreach (KeyValuePair<MediaElement, WebClient> pair in m_WebClients) {
                if (pair.Value == webClient) {
                    return pair.Key;
                }
            }

            return null;
        }

        private Bitmap LoadBitmap(String filePath) {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(filePath)) {
                return new Bitmap(image);
            }
        }
        #endregion // Private Methods

        #region Event Handling
        private void WebClient_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e) {
            WebClient webClient = sender as WebClient;
            if (webClient == null) {
                return;
            }

            MediaElement mediaElement = GetMediaElement(webClient);
            if (mediaElement == null) {
                return;
            }

            ITransferEventHandler eventHandler = m_TransferHandlers[webClient];
            if (eventHandler != null) {
                TransferProgressEventArgs args
                    = new TransferProgressEventArgs(mediaElement, e.ProgressPercentage);
                eventHandler.OnTransfer(args);
            }
        }

        private void WebClient_DownloadDataCompleted(Object sender, DownloadDataCompletedEventArgs e) {
            WebClient webClient = sender as WebClient;
            if (webClient == null) {
                return;
            }

            MediaElement mediaElement = GetMediaElement(webClient);
            if (mediaElement == null) {
                return;
            }

            // Only an uncancelled, error-free download is decoded and saved; a decode or save
            // failure is logged and leaves the path unrecorded, while the handler still hears of
            // completion.
            if (!e.Cancelled && e.Error == null) {
                String tempFilePath = GetTempFilePath();
                using (MemoryStream stream = new MemoryStream(e.Result)) {
                    try {
                        System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
                        image.Save(tempFilePath);

                        m_TransferredPhotoIds[mediaElement.Path] = tempFilePath;
                    }
                    catch(Exception ex) {
                        LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.Framework, this);
                    }
                }
            }

            // The handler is told of completion in every case that reaches here, with the cancel
            // flag and error from the download.
            ITransferEventHandler eventHandler = m_TransferHandlers[webClient];
            if (eventHandler != null) {
                eventHandler.OnTransferCompleted(new TransferCompletedEventArgs(mediaElement, e.Cancelled, e.Error));
            }
        }
        #endregion // Event Handling

        #region Fields
        /// <summary>
        /// Keyed by element Path, valued by the local temp file path.
        /// </summary>
        private readonly IDictionary<String, String> m_TransferredPhotoIds = new Dictionary<String, String>();
        private readonly IDictionary<MediaElement, WebClient> m_WebClients = new Dictionary<MediaElement, WebClient>();
        private readonly IDictionary<WebClient, ITransferEventHandler> m_TransferHandlers = new Dictionary<WebClient, ITransferEventHandler>();
        /// <summary>
        /// Set once by the static constructor and shared by all instances.
        /// </summary>
        private static readonly String m_TempFolder;
        #endregion // Fields
    }
}
