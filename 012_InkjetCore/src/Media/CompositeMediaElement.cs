/*
 * Abstract media element that owns a list of child elements; each constructor only forwards its
 * path, thumbnail and element source to the matching MediaElement constructor.
 */
using System.Collections.Generic;
using System.Drawing;
using Inkjet.Core.Media.Imaging;

namespace Inkjet.Core.Media
{
    public abstract class CompositeMediaElement : MediaElement
    {
        private readonly List<MediaElement> m_Children = new List<MediaElement>(10);

        public CompositeMediaElement(string path)
            : base(path)
        {
        }

        public CompositeMediaElement(string path, IElementSource elementSource)
            : base(path, elementSource)
        {
        }

        public CompositeMediaElement(string path, Bitmap thumbnail)
            : base(path, thumbnail)
        {
        }

        public CompositeMediaElement(string path, Bitmap thumbnail, IElementSource elementSource)
            : base(path, thumbnail, elementSource)
        {
        }

        /// <summary>
        /// This element's child elements
        /// </summary>
        public IList<MediaElement> Children
        {
            // Returns the backing list itself, so callers add and remove children directly; the
            // capacity of 10 is only a starting size.
            get { return m_Children; }
        }
    }
}
