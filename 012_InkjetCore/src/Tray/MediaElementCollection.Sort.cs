using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.Core.Tray
{
    public partial class MediaElementCollection
    {
        /// <summary>
        /// Returns the elements in the comparer's order; the collection itself keeps its order.
        /// </summary>
        public IEnumerable<MediaElement> Sort(IComparer<MediaElement> comparer)
        {
            var sorted = new List<MediaElement>(m_MediaElementCollection);
            sorted.Sort(comparer);
            return sorted;
        }
    }
}
