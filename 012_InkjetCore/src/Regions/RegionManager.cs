/*
 * Holds named regions for a Windows Forms control tree and creates child managers that keep a weak
 * link to their parent. Region access goes through the nested RegionCollection, which calls the
 * static UpdateRegions before most reads and writes, so listeners on UpdatingRegions can act
 * before the list is used. Looking up an unknown name returns a DummyRegion placeholder that is
 * stored under that name. A later Add of a real region with the same name moves the placeholder's
 * views and view types into it. CreateRegion maps a control to a name in RegionNameDictionary and
 * then attaches a RegionCreator taken from the service locator.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Implementation of a IRegionManager that holds regions.
    /// </summary>
    
    public class RegionManager :IRegionManager
    {
        private readonly IRegionCollection m_RegionStore;
        /// <summary>
        /// Weak, so a child manager does not keep its parent alive; Parent returns null once the
        /// parent has been collected.
        /// </summary>
        private WeakReference m_Parent;
        private Dictionary<Control, string> m_RegionNameDictionary;
        public RegionManager()
        {
            m_RegionStore = new RegionCollection(this);
        }
        #region 
        private class RegionCollection : IRegionCollection
        {
            private readonly IRegionManager m_RegionManager;
            private readonly List<IRegion> m_Regions;

            public RegionCollection(IRegionManager regionManager)
            {
                m_RegionManager = regionManager;
                m_Regions = new List<IRegion>();
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                // Iteration is preceded by an update, so regions added by listeners appear in the
                // enumeration.
                UpdateRegions();

                return m_Regions.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public IRegion this[string regionName]
            {
                get
                {
                    UpdateRegions();

                    IRegion region = GetRegionByName(regionName);

                    if (region == null)
                    {
                        // the idea of lazy here is that even if you dont find a region
                        // we should still return a non-null dummy one without checking all the regions
                        // every time. The next time when somebody calls Add(), this dummy region will be filled.
                        region = new DummyRegion();
                        region.RegionManager = m_RegionManager;
                        region.Name = regionName;
                        // The placeholder is stored, so Count includes it and Contains reports
                        // this name as present from now on.
                        m_Regions.Add(region);
                    }
                    return region;
                }
            }

            public int Count
            {
                get { return m_Regions.Count; }
            }

            public void Add(IRegion region)
            {
                IRegion existingRegion = GetRegionByName(region.Name);
                // Only a placeholder is merged; an existing real region with the same name is kept
                // and makes the duplicate check below throw ArgumentException.
                if (existingRegion != null && existingRegion is DummyRegion)
                {
                    // copy the views
                    foreach (object view in existingRegion.Views)
                    {
                        region.Add(view);
                    }

                    // copy the viewTypes
                    foreach (Type viewType in existingRegion.ViewTypes)
                    {
                        region.Add(viewType);
                    }

                    // remove the dummy region
                    existingRegion.ViewTypes.Clear();
                    // Removing the placeholder before the duplicate check lets the real region
                    // take over its name.
                    m_Regions.Remove(existingRegion);
                }

                RegionManager.UpdateRegions();

                // now normal add

                if (region.Name == null)
                {
                    throw new InvalidOperationException("Region Name can not be null");
                }

                // backward compat requires that we check our list
                if (GetRegionByName(region.Name) != null)
                {
                    throw new ArgumentException("Region already exists.");
                }

                m_Regions.Add(region);
                // The region is pointed at this manager only after it has been added to the list.
                region.RegionManager = m_RegionManager;
            }

            /// <summary>
            /// Returns false for an unknown name; a removed region has its RegionManager cleared so
            /// it no longer points back here.
            /// </summary>
            public bool Remove(string regionName)
            {
                RegionManager.UpdateRegions();

                bool removed = false;

                IRegion region = GetRegionByName(regionName);

                if (region != null)
                {
                    removed = true;
                    m_Regions.Remove(region);
                    region.RegionManager = null;
                }

                return removed;
            }

            public bool Contains(string regionName)
            {
                RegionManager.UpdateRegions();

                return (GetRegionByName(regionName) != null);
            }

            /// <summary>
            /// Linear search with string ==, case-sensitive; the first match wins, and a null name
            /// matches a region whose Name is null.
            /// </summary>
            private IRegion GetRegionByName(string regionName)
            {
                foreach (IRegion region in m_Regions)
                {
                    if (region.Name == regionName)
                    {
                        return region;
                    }
                }

                return null;
            }
        }
        #endregion
        public IRegionManager Parent
        {
            get
            {
                if (m_Parent == null || !m_Parent.IsAlive)
                    return null;

                return (IRegionManager)m_Parent.Target;
            }
            private set
            {
                // Reuses the existing WeakReference when there is one, changing only its target.
                if (m_Parent == null)
                    m_Parent = new WeakReference(value);
                else
                    m_Parent.Target = value;
            }
        }

        public IRegionCollection Regions
        {
            get
            {
                return m_RegionStore;
            }
        }

        /// <summary>
        /// The child gets its own empty region collection; only the weak parent link connects it to
        /// this manager.
        /// </summary>
        public IRegionManager CreateRegionManager()
        {
            return new RegionManager { Parent = this };
        }

        /// <summary>
        /// Static, so every RegionManager instance raises the event to the same set of listeners.
        /// </summary>
        private static readonly WeakDelegatesManager m_UpdatingRegionsListeners = new WeakDelegatesManager();
        public static event EventHandler UpdatingRegions
        {
            add { m_UpdatingRegionsListeners.AddListener(value); }
            remove { m_UpdatingRegionsListeners.RemoveListener(value); }
        }

        /// <summary>
        /// Static flag shared by all instances; while it is set, calls from any manager return
        /// without raising the event.
        /// </summary>
        private static bool m_bSuppressing = false;

        /// <summary>
        /// The flag blocks re-entry, so a listener that reads Regions during the update does not
        /// raise the event again. The flag is cleared when the update ends, even if a listener
        /// throws.
        /// </summary>
        public static void UpdateRegions()
        {
            if (m_bSuppressing) return;

            try
            {
                m_bSuppressing = true;
                m_UpdatingRegionsListeners.Raise(null, EventArgs.Empty);
            }
            catch (System.Reflection.TargetInvocationException)
            {
                // Just respond to the exception being raised
                throw;
            }
            finally
            {
                m_bSuppressing = false;
            }
        }

        /// <summary>
        /// Throws ArgumentException for a name not present. A name fetched earlier through the
        /// indexer counts as present because of its placeholder. Returns whatever region.Add
        /// returns.
        /// </summary>
        public IRegionManager AddToRegion(string regionName, object view)
        {
            if (!Regions.Contains(regionName))
            {
                throw new ArgumentException();
            }

            IRegion region = Regions[regionName];

            return region.Add(view);
        }

        /// <summary>
        /// Registration goes to the IRegionViewStore service, not to this manager's regions;
        /// returning this allows calls to be chained.
        /// </summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            IRegionViewStore regionViewStore = ServiceLocator.Current.GetService<IRegionViewStore>();

            regionViewStore.RegisterView(regionName, viewType);

            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, FindViewCallBack getViewDelegate)
        {
            IRegionViewStore regionViewStore = ServiceLocator.Current.GetService<IRegionViewStore>();

            regionViewStore.RegisterView(regionName, getViewDelegate);

            return this;
        }

        public void CreateRegion(object element, string name)
        {
            // Elements that are not Controls are ignored. The name is recorded before the
            // RegionCreator gets its TargetElement and is attached.
            if (element is Control)
            {
                SetRegionName(element as Control, name);
                
                IServiceLocator svcLocator = ServiceLocator.Current;
                RegionCreator regionCreator = svcLocator.GetService<RegionCreator>();

                regionCreator.TargetElement = element as Control;
                regionCreator.Attach();
            }
        }

        private static bool IsInDesignMode(Control element)
        {
            return false;
        }

        public void SetRegionName(object regionTarget, string regionName)
        {
            if (regionTarget is Control)
            {
                // A later call for the same control overwrites its name.
                RegionNameDictionary[regionTarget as Control] = regionName;
            }
        }

        public Dictionary<Control, string> RegionNameDictionary
        {
            get
            {
                // Created on first access; the setter can replace the whole map.
                if (m_RegionNameDictionary == null)
                {
                    m_RegionNameDictionary = new Dictionary<Control, string>();
                }
                return m_RegionNameDictionary;
            }
            set
            {
                if (m_RegionNameDictionary != value)
                {
                    m_RegionNameDictionary = value;
                }
            }
        }

        /// <summary>
        /// Returns null when the target is not a Control or has no name recorded.
        /// </summary>
        public string GetRegionName(object target)
        {
            Control element = target as Control;
            string result = null;
            if (element != null && RegionNameDictionary.ContainsKey(element))
            {
                result = RegionNameDictionary[element];
            }

            return result;
        }
        public IRegionManager GetRegionManager(Control target)
        {
            // Dictionary.ContainsKey throws ArgumentNullException on a null target. Otherwise this
            // returns the RegionManager of the region named for the control, which may not be this
            // manager, or null when either lookup fails.
            if (RegionNameDictionary.ContainsKey(target) && Regions.Contains(RegionNameDictionary[target]))
            {
                return Regions[RegionNameDictionary[target]].RegionManager;
            }

            return null;
        }

        public void SetRegionManager(Control target, IRegionManager value)
        {
            
        }
    }
}
