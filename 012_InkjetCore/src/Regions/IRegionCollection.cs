using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// The regions of a region manager, by name.
    /// </summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        int Count { get; }

        void Add(IRegion region);

        bool Remove(string regionName);

        bool Contains(string regionName);
    }
}
