/*
 * Base class for a named origin of media, holding its media libraries and an enable flag; both
 * constructors start the source enabled, and only subclasses can set Name and Icon.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Core.Media
{
    public abstract class MediaSource
    {
        private readonly List<MediaLibrary> m_Libraries = new List<MediaLibrary>(5);

        protected MediaSource() 
        {
            Enable = true;
        }

        protected MediaSource(string name) 
        {
            Name = name;
            Enable = true;
        }

        public string Name
        {
            get;
            protected set;
        }

        public Bitmap Icon
        {
            get;
            protected set;
        }

        public IList<MediaLibrary> Libraries
        {
            get
            {
                // The live list is returned, so callers add libraries to it directly.
                return m_Libraries;
            }
        }

        public bool Enable
        {
            get;
            set;
        }
    }
}
