/*
 * Progress event data that adds upload and download byte counts to the base percentage and user
 * state. The counts have public setters, so whoever raises the event fills them after
 * construction.
 */
using System.ComponentModel;

namespace Inkjet.FenriRel.Api
{
    internal class RequestProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public RequestProgressChangedEventArgs( int progressPercentage, object userState )
            : base( progressPercentage, userState )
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
