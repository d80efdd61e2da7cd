/*
 * Turns a host object into a named IRegion through a fixed sequence of hooks: CreateRegion,
 * naming, OnAdapt, AdaptRegion, AttachBehaviors and OnAdapted. Subclasses must implement
 * CreateRegion and AdaptRegion, and the other hooks do nothing unless overridden.
 */
using System;

using Inkjet.Core.Events;

namespace Inkjet.Core.Regions
{
    public abstract class RegionAdapterBase<T> : IRegionAdapter, IRegionAdapter<T> where T : class
    {
        protected RegionAdapterBase(IAttachedBehaviorFactory factory)
        {
            Factory = factory;
        }

        protected IAttachedBehaviorFactory Factory
        {
            get;
            set;
        }

        protected abstract IRegion CreateRegion();

        protected abstract void AdaptRegion(IRegion region, T regionTarget);

        public IRegion Adapt(T target, string name)
        {
            if (target == null)
            {
                throw new ArgumentNullException("regionTarget");
            }
            // An empty name is rejected in the same way as a null one.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("regionName");
            }

            IRegion region = CreateRegion();
            // The name is set before any hook runs, so every hook can rely on region.Name.
            region.Name = name;

            OnAdapt(region, target);

            AdaptRegion(region, target);

            AttachBehaviors(region, target);

            OnAdapted(region, target);

            return region;
        }

        public IRegion Adapt(object target, string name)
        {
            if (target == null)
            {
                throw new ArgumentNullException("regionTarget");
            }
            // A host of the wrong type throws InvalidOperationException instead of being adapted.
            T host = target as T;
            if (host == null)
            {
                throw new InvalidOperationException();
            }
            return Adapt(host, name);
        }

        protected virtual void OnAdapt(IRegion region, T regionTarget)
        {
        }
        
        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }
        
        protected virtual void OnAdapted(IRegion region, object regionTarget)
        {
        }
    }
}
