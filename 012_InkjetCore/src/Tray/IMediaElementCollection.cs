using System.Collections.Generic;
using System.Collections.Specialized;
using Inkjet.Core.Media;

namespace Inkjet.Core.Tray
{
    /// <summary>
    /// Interface defining the interface of IMediaElementCollection,
    /// which is used in IMediaElementTray.
    /// </summary>
    public interface IMediaElementCollection : IEnumerable<MediaElement>, INotifyCollectionChanged
    {
        MediaElement this[int index] { get; }

        int Count { get; }

        bool Contains(MediaElement item);

        /// <summary>
        /// The caller's comparer sets the order; the result is a sequence, separate from this
        /// collection's indexer.
        /// </summary>
        IEnumerable<MediaElement> Sort(IComparer<MediaElement> comparer);
    }
}
