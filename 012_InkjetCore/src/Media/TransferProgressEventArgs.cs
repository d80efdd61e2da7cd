/*
 * Reports transfer progress for one media element as an integer, with both values fixed at
 * construction.
 */
using System;

namespace Inkjet.Core.Media
{
    public class TransferProgressEventArgs : EventArgs
    {
        public TransferProgressEventArgs(MediaElement element, int progress)
        {
            Element = element;
            Progress = progress;
        }
        public int Progress { get; private set; }
        public MediaElement Element { get; private set; }
    }
}
