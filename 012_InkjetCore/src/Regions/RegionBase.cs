/*
 * Base for regions that hold views. It keeps a one-time name, a region manager and a context that
 * raise change notifications, plus lazily created view collections and a list of view types. Every
 * Add overload funnels into AddView, which calls the DoAddView hook and returns the region
 * manager. Removal by name looks the view up with GetView, and activation flips IsActive on the
 * view info a subclass supplies.
 */
using System;
using System.Collections.Generic;

using Inkjet.Core.Regions;

namespace Inkjet.Core.Regions
{
    public abstract class RegionBase : ObservableObject, IRegion
    {
        private String name;
        private IViewCollection views;
        private IViewCollection activeViews;
        private object context;
        private IRegionManager regionManager;
        IAttachedBehaviorCollection m_BehaviorCollection = null;
        private readonly List<Type> m_ViewTypes = new List<Type>();
        #region Constuctor

        public RegionBase()
        {
            // The behavior collection is created with a reference to this region and is never
            // replaced.
            m_BehaviorCollection = new AttachedBehaviorCollection(this);
        }
        #endregion

        #region IRegion

        public IRegionManager RegionManager
        {
            get { return this.regionManager; }
            set
            {
                // Uses reference comparison, so notification fires only when a different object is
                // assigned; Context works the same way.
                if (this.regionManager != value)
                {
                    this.regionManager = value;
                    this.RaisePropertyChanged("RegionManager");
                }
            }
        }

        public object Context
        {
            get { return this.context; }
            set
            {
                if (this.context != value)
                {
                    this.context = value;
                    this.RaisePropertyChanged("Context");
                }
            }
        }

        public String Name
        {
            get { return this.name; }
            set
            {
                // The name can be set only once. Reassigning the same value is allowed and
                // notifies again, while any different value after the first throws
                // InvalidOperationException, even an empty one; for example, "A" then "B" throws.
                if (this.name != null && this.name != value)
                {
                    throw new InvalidOperationException();
                }

                // Null or empty is rejected with ArgumentNullException when no name is set yet.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException();
                }

                this.name = value;

                this.RaisePropertyChanged("Name");
            }
        }

        public virtual IViewCollection Views
        {
            get
            {
                // Built on first access by the subclass factory and reused afterwards; ActiveViews
                // works the same way.
                if (this.views == null)
                {
                    this.views = this.CreateViewCollection();
                }

                return this.views;
            }
        }

        public virtual IViewCollection ActiveViews
        {
            get
            {
                if (this.activeViews == null)
                {
                    this.activeViews = this.CreateActiveViewCollection();
                }

                return this.activeViews;
            }
        }

        public virtual List<Type> ViewTypes
        {
            get
            {
                // Returns the live list, so callers add or remove view types in place.
                return m_ViewTypes;
            }
        }

        public IRegionManager Add(object view)
        {
            return this.Add(view, null);
        }

        public IRegionManager Add(object view, String viewName)
        {
            return this.AddView(view, viewName);
        }

        public virtual IRegionManager Add(Type viewType)
        {
            return Add(viewType, null);
        }

        public virtual IRegionManager Add(Type viewType, String viewName)
        {
            // The view is instantiated through ObjectActivator with the view name passed along,
            // then added like an instance.
            return this.AddView(new ObjectActivator().Instantiate(viewType, viewName), viewName);
        }

        protected virtual IRegionManager AddView(Object view, String viewName)
        {
            this.DoAddView(view, viewName);
            // Returns the region manager, which is null if none is assigned; DoAddView does
            // nothing unless overridden.
            return this.RegionManager;
        }

        protected virtual void DoAddView(Object view, string viewName)
        { }

        public abstract void Remove(Object view);

        public virtual void Remove(string viewName)
        { 
            // Whatever GetView returns, including for an unknown name, is passed straight to the
            // abstract Remove.
            this.Remove(this.GetView(viewName));
        }

        public abstract object GetView(string viewName);

        public virtual void Activate(Object view)
        {
            // A view this region cannot describe throws ArgumentException. IsActive is written
            // only when it actually changes, and Deactivate mirrors this.
            IViewInfo viewInfo = this.GetViewInfo(view);
            if (viewInfo == null)
            {
                throw new ArgumentException();
            }

            if (!viewInfo.IsActive)
            {
                viewInfo.IsActive = true;
            }
        }

        public virtual void Deactivate(Object view)
        {
            IViewInfo viewInfo = this.GetViewInfo(view);
            if (viewInfo == null)
            {
                throw new ArgumentException();
            }

            if (viewInfo.IsActive)
            {
                viewInfo.IsActive = false;
            }
        }
        #endregion

        #region override

        protected abstract ViewCollection CreateViewCollection();
        protected abstract ViewCollection CreateActiveViewCollection();
        protected abstract IViewInfo GetViewInfo(Object view);

        #endregion

        #region ISupportAttachedBehavior Members

        public IAttachedBehaviorCollection AttachedBahviors
        {
            get
            {
                return m_BehaviorCollection;
            }
        }

        #endregion
    }
}
