using System;

namespace Inkjet.Core.Media
{
    public class MediaBrowseCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// All values are fixed at construction. Error may be null, and nothing ties Cancelled to
        /// Error, so handlers check both.
        /// </summary>
        public MediaBrowseCompletedEventArgs(MediaFile media, bool cancelled, Exception error)
        {
            Media = media;
            Cancelled = cancelled;
            Error = error;
        }

        /// <summary>
        /// Gets the media file that has been browsed.
        /// </summary>
        public MediaFile Media
        {
            get;
            private set;
        }

        /// <summary>
        /// Value Return if an operation was canceled.
        /// </summary>
        public bool Cancelled
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the exception the async operation encountered while getting the specified media file.
        /// </summary>
        public Exception Error
        {
            get;
            private set;
        }
    }
}
