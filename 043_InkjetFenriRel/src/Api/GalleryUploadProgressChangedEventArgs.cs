/*
 * Progress event arguments for an upload. Besides the percentage and user state of
 * ProgressChangedEventArgs, they carry byte counts for the request being sent and the response
 * being received. The counts are freely settable and are not checked against each other or against
 * the percentage.
 */
using System.ComponentModel;

namespace Inkjet.FenriRel.Api
{
    public class GalleryUploadProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public GalleryUploadProgressChangedEventArgs(int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
        }

        public long BytesSent
        {
            get;
            set;
        }

        public long TotalBytesToSend
        {
            get;
            set;
        }

        public long BytesReceived
        {
            get;
            set;
        }

        public long TotalBytesToReceive
        {
            get;
            set;
        }
    }
}
