using System.Collections.Generic;
using System.Collections.Specialized;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// A list of media files that reports its changes.
    /// </summary>
    public interface IMediaFileCollection : IEnumerable<MediaFile>, INotifyCollectionChanged
    {
        MediaFile this[int index] { get; }

        int Count { get; }

        bool Contains(MediaFile item);
    }
}
