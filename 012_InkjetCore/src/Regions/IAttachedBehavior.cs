using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// A behaviour attached to a region.
    /// </summary>
    public interface IAttachedBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    /// <summary>
    /// A behaviour attached to a region and to the control that hosts it.
    /// </summary>
    public interface IAttachedBehavior<T> : IAttachedBehavior
    {
        T TargetControl { get; set; }
    }

    /// <summary>
    /// The behaviours of a region, by key.
    /// </summary>
    public interface IAttachedBehaviorCollection : IEnumerable<KeyValuePair<string, IAttachedBehavior>>
    {
        IAttachedBehavior this[string key] { get; }

        void Add(string key, IAttachedBehavior behavior);

        bool ContainsKey(string key);
    }

    /// <summary>
    /// Creates behaviours from the keys they were registered under.
    /// </summary>
    public interface IAttachedBehaviorFactory
    {
        void Register(string behaviorKey, Type behaviorType);

        IAttachedBehavior CreateFromKey(string key);

        bool ContainsKey(string behaviorKey);

        IEnumerable<string> BehaviorKeys { get; }
    }

    /// <summary>
    /// A view that is told when its region activates or deactivates it.
    /// </summary>
    public interface IActivable
    {
        bool IsActive { get; set; }
    }
}
