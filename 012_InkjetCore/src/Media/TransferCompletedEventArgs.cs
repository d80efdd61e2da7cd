/*
 * Reports the end of one media element's transfer, whether it was cancelled and the exception that
 * ended it, if any; all values are fixed at construction.
 */
using System;

namespace Inkjet.Core.Media
{
    public class TransferCompletedEventArgs : EventArgs
    {
        public TransferCompletedEventArgs(MediaElement element, bool cancelled, Exception error)
        {
            Element = element;
            Cancelled = cancelled;
            Error = error;
        }
        public bool Cancelled { get; private set; }
        public Exception Error { get; private set; }
        public MediaElement Element { get; private set; }
    }
}
