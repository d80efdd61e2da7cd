using System;
using System.Runtime.CompilerServices;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Uploads a photo to the gallery using a prepared upload request.
    /// </summary>
    public class FenriRelUploader {
        private readonly UploadRequest m_UploadRequest;

        internal FenriRelUploader(UploadRequest uploadRequest) {
            // Check arguments
            if (uploadRequest == null) {
                throw new ArgumentNullException("uploadRequest");
            }

            // Remember request
            m_UploadRequest = uploadRequest;

            // Both handlers are attached once, in the constructor, so every send through this
            // uploader raises the public events.
            m_UploadRequest.RequestProgressChanged += new EventHandler<RequestProgressChangedEventArgs>(UploadRequest_RequestProgressChanged);
            m_UploadRequest.RequestCompleted += new EventHandler<RequestCompletedEventArgs>(UploadRequest_RequestCompleted);
        }

        /// <summary>
        /// Gets path of the file to be uploaded.
        /// </summary>
        public string FilePath {
            get {
                return m_UploadRequest.FilePath;
            }
        }

        /// <summary>
        /// Gets caption of this photo.
        /// </summary>
        public string Caption {
            get {
                // Returns the file path, the same value as FilePath.
                return m_UploadRequest.FilePath;
            }
        }

        /// <summary>
        /// Gets the collection Id that contains this photo.
        /// </summary>
        public string CollectionId {
            get {
                return m_UploadRequest.CollectionId;
            }
        }

        /// <summary>
        /// Gets the collection name that contains this photo.
        /// </summary>
        public string CollectionName {
            get {
                return m_UploadRequest.CollectionName;
            }
        }

        /// <summary>
        /// Gets the capture date of this photo.
        /// </summary>
        public DateTime CaptureDate {
            get {
                return m_UploadRequest.CaptureDate;
            }
        }

        /// <summary>
        /// Indicates whether the photo could be viewed by public or not.
        /// </summary>
        public bool TagFavorite {
            get {
                return m_UploadRequest.TagFavorite;
            }
        }

        #region Public Properties
        /// <summary>
        /// Gets and sets the user defined data.
        /// </summary>
        public object Tag {
            get;
            set;
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Occurs when upload file progress changed.
        /// </summary>
        public event EventHandler<GalleryUploadProgressChangedEventArgs> UploadProgressChanged;

        /// <summary>
        /// Occurs when upload file completed, whether successfully or not.
        /// </summary>
        public event EventHandler<GalleryUploadCompletedEventArgs> UploadCompleted;
        #endregion

        #region Event Handlers
        private void UploadRequest_RequestCompleted(object sender, RequestCompletedEventArgs e) {
            // Translate internal event to public event.
            GalleryUploadCompletedEventArgs args = new GalleryUploadCompletedEventArgs(
                e.Error, e.Cancelled, e.UserState);
            // Collection and photo ids are filled only on success; a failed or cancelled upload
            // leaves them unset.
            if (e.Error == null) {
                // Retrieve upload response
                UploadResponse response = (UploadResponse)e.Response;
                args.CollectionId = response.CollectionId;
                args.PhotoId = response.PhotoId;
            }
            OnUploadCompleted(args);
        }

        private void UploadRequest_RequestProgressChanged(object sender, RequestProgressChangedEventArgs e) {
            // Translate internal event to public event.
            GalleryUploadProgressChangedEventArgs args = new GalleryUploadProgressChangedEventArgs(
                e.ProgressPercentage, e.UserState);
            args.BytesSent = e.BytesSent;
            args.TotalBytesToSend = e.TotalBytesToSend;
            args.BytesReceived = e.BytesReceived;
            args.TotalBytesToReceive = e.TotalBytesToReceive;
            OnUploadProgressChanged(args);
        }
        #endregion

        #region Public Methods part
        /// <summary>
        /// Sends prepared request synchronously.
        /// </summary>
        /// <returns>The Id of the uploaded photo.</returns>
        public string Upload() {
            // Blocks the calling thread until the request returns.
            UploadResponse response = m_UploadRequest.SendRequest();
            return response.PhotoId;
        }

        /// <summary>
        /// Sends prepared request, will not block the calling thread.
        /// </summary>
        public void UploadAsync() {
            m_UploadRequest.SendRequestAsync();
        }
        #endregion

        #region Private Methods Part
        private void OnUploadProgressChanged(GalleryUploadProgressChangedEventArgs args) {
            // Copying to a local first avoids a race if a handler is removed between the null
            // check and the call.
            EventHandler<GalleryUploadProgressChangedEventArgs> temp = UploadProgressChanged;
            if (temp != null) {
                temp(this, args);
            }
        }

        private void OnUploadCompleted(GalleryUploadCompletedEventArgs args) {
            EventHandler<GalleryUploadCompletedEventArgs> temp = UploadCompleted;
            if (temp != null) {
                temp(this, args);
            }
        }
        #endregion
    }
}
