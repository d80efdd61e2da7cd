/*
 * Carries upload progress for the manager's UploadStarted and ImageUploading events: the step, the
 * images being sent, and an index that is -1 while a folder is being created.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.GoogleDoc
{
    public class SendToGoogleDocProgressChangedEventArgs : EventArgs
    {
        public SendToFenriRelStep CurrentStep { get; set; }
        public IList<Image> ImageList { get; set; }
        public int CurrentIndex { get; set; }
        public long CurrentImageBytesSent { get; set; }
        public long CurrentImageTotalBytesToSend { get; set; }
        public long CurrentImageBytesReceived { get; set; }
        public long CurrentImageTotalBytesToReceive { get; set; }
    }
}
