/*
 * Declares read-only view collections that raise INotifyCollectionChanged; the untyped form adds
 * indexing and Count, while the generic form adds only Contains.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
namespace Inkjet.Core.Regions
{
    public interface IViewCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        object this[int index] { get; }

        int Count { get; }
        bool Contains(object view);
    }

    /// <summary>
    /// defines a strongly typed view collection.
    /// </summary>
    public interface IViewCollection<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        bool Contains(T view);
    }
}
