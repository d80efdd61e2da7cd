/*
 * Base for files shown in the media browser. It adds selection, status, capture date and a local
 * path to MediaItem, and leaves element creation to subclasses. Status and Selected raise
 * PropertyChanged only when the value actually changes.
 */
using System;
using System.Drawing;

using ShellLib;

namespace Inkjet.Core.Media
{
    public abstract class MediaFile : MediaItem
    {
        private bool m_Selected;
        private MediaStatus m_Status;
        private DateTime m_DateTaken;

        static MediaFile()
        {
            // Shared by every MediaFile, so changing it affects all thumbnails created afterwards.
            ThumbnailSize = new Size(256, 256);
        }

        protected MediaFile(string name, string fullPath, MediaFolder folder)
            : base(name, fullPath, folder)
        {
            m_Status = MediaStatus.Ready;
            // LocalPath starts out equal to the full path and is the path the thumbnail loaders
            // read.
            LocalPath = fullPath;
        }

        protected MediaFile(string name, string fullPath)
            : this(name, fullPath, null)
        {
        }

        public static Size ThumbnailSize
        {
            get;
            set;
        }

        public string LocalPath
        {
            get;
            set;
        }


        public DateTime DateTaken
        {
            get { return m_DateTaken; }
            set
            {
                m_DateTaken = value;
                // Mirrored into Properties so that a subclass's CreateMediaElement can copy it
                // onto the element.
                Properties["DateTaken"] = value;
            }
        }

        public MediaStatus Status
        {
            get { return m_Status; }
            set
            {
                if (m_Status != value)
                {
                    m_Status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }

        public bool Selected
        {
            get { return m_Selected; }
            set
            {
                if (m_Selected != value)
                {
                    m_Selected = value;
                    RaisePropertyChanged("Selected");
                }
            }
        }

        public abstract MediaElement CreateMediaElement();
    }
}
