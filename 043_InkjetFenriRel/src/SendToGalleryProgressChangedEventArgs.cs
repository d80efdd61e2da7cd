/*
 * Carries progress data for sending images to the gallery; FenriRelManager receives these
 * arguments from the send action and hands them unchanged to the progress form mapped to that
 * action.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.FenriRel
{
    /// <summary>
    /// Provides data for a progress changed event.
    /// </summary>
    public class SendToGalleryProgressChangedEventArgs : EventArgs
    {
        public SendToFenriRelStep CurrentStep { get; set; }
        public IList<Inkjet.Core.Media.Image> ImageList { get; set; }
        public int CurrentIndex { get; set; }
        public long CurrentImageBytesSent { get; set; }
        public long CurrentImageTotalBytesToSend { get; set; }
        public long CurrentImageBytesReceived { get; set; }
        public long CurrentImageTotalBytesToReceive { get; set; }
    }
}
