/*
 * Base for items in the media browser. It holds identity (name, full path and parent folder),
 * availability, a free-form Tag, a property bag created on first use and a thumbnail bitmap.
 * Setters raise PropertyChanged or ThumbnailChanged only when the value changes, and Tag and
 * Thumbnail are compared by reference. Dispose releases the thumbnail bitmap.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

namespace Inkjet.Core.Media
{
    public abstract class MediaItem : ObservableObject, IVisibleItem
    {
        private bool m_Available = true;
        private Bitmap m_Thumbnail;
        private object m_Tag;
        private IDictionary<string, object> m_Properties;

        protected MediaItem(string name, string path, MediaFolder parent)
        {
            Name = name;
            FullPath = path;
            Parent = parent;
        }

        public string FullPath
        {
            get;
            private set;
        }

        public virtual string DisplayPath
        {
            get
            {
                return FullPath;
            }
            // Writes are ignored here, and the getter reports FullPath unless a subclass overrides
            // it.
            set
            {
                //do nothing
            }
        }
        public MediaFolder Parent
        {
            get;
            internal set;
        }

        public object Tag
        {
            get { return m_Tag; }
            set
            {
                if (m_Tag == value)
                {
                    return;
                }

                m_Tag = value;
                RaisePropertyChanged("Tag");
            }
        }

        public event EventHandler ThumbnailChanged;

        public Bitmap Thumbnail
        {
            get { return m_Thumbnail; }
            // The previous bitmap is not disposed when a new one is assigned.
            set
            {
                if (ReferenceEquals(m_Thumbnail, value))
                {
                    return;
                }

                m_Thumbnail = value;
                OnThumbnailChanged();
            }
        }

        public void OnThumbnailChanged()
        {
            EventHandler eh = ThumbnailChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        public abstract Bitmap CreateThumbnail(Size size, out double zoomRatio);

        public IDictionary<string, object> Properties
        {
            get
            {
                // Created on first access with room for ten entries, so items that never store a
                // property allocate no dictionary.
                if (null == m_Properties)
                {
                    m_Properties = new Dictionary<string, object>(10);
                }

                return m_Properties;
            }
        }

        public string Name
        {
            get; protected set;
        }

        public virtual bool Available
        {
            get { return m_Available; }
            set
            {
                if (m_Available != value)
                {
                    m_Available = value;
                    RaisePropertyChanged("Available");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Two items are equal when their FullPath strings match exactly, with case counting.
            // The argument must be a MediaItem.
            return FullPath.Equals((obj as MediaItem).FullPath);
        }

        public void Dispose()
        {
            // Clears the field directly, so ThumbnailChanged is not raised when the thumbnail is
            // disposed.
            if (null != m_Thumbnail)
            {
                m_Thumbnail.Dispose();
                m_Thumbnail = null;
            }
        }
    }
}
