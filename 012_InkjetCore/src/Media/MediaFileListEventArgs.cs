/*
 * Carries a list of MediaFile objects with an event; the list is held by reference and can be
 * replaced through FileList.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Media
{
    public class MediaFileListEventArgs : EventArgs
    {
        public MediaFileListEventArgs(List<MediaFile> mediaFileList)
        {
            FileList = mediaFileList;
        }
        public List<MediaFile> FileList { get; set; }
    }
}
