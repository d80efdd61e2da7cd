/*
 * Progress event data holding the media file just browsed and a completion percent, both fixed at
 * construction by private setters.
 */
using System;

namespace Inkjet.Core.Media
{
    public class MediaBrowsedEventArgs : EventArgs
    {
        public MediaBrowsedEventArgs(MediaFile media, int percent)
        {
            Media = media;
            Percent = percent;
        }

        public MediaFile Media
        {
            get;
            private set;
        }

        public int Percent
        {
            get;
            private set;
        }
    }
}
