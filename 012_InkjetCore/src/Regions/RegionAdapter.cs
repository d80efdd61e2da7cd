/*
 * Base for region adapters over Windows Forms controls. During adaptation it registers the
 * region's name on the hosting control through the IRegionManager, then attaches each behavior the
 * factory knows that the region does not yet have. Subclasses supply the region type and override
 * AdaptRegion to place views in the control.
 */
using System.Windows.Forms;

namespace Inkjet.Core.Regions
{
    public abstract class RegionAdapter<T> : RegionAdapterBase<T> where T : class
    {
        private IRegionManager m_RegionManager;
        public RegionAdapter(IAttachedBehaviorFactory factory)
            : base(factory)
        {
            // Resolved once, at construction, so ServiceLocator.Current must be set before any
            // adapter is created.
            m_RegionManager = ServiceLocator.Current.GetService<IRegionManager>();
        }

        protected override void OnAdapt(IRegion region, T regionTarget)
        {
            SetObservableRegionOnHostingControl(region, regionTarget);
        }

        protected override void OnAdapted(IRegion region, object regionTarget)
        {
            IAttachedBehaviorFactory factory = Factory;
            if (factory != null)
            {
                Control targetControl = regionTarget as Control;
                foreach (string key in factory.BehaviorKeys)
                {
                    // Keys that are already attached, for example by AttachBehaviors, are kept
                    // rather than replaced.
                    if (!region.AttachedBahviors.ContainsKey(key))
                    {
                        IAttachedBehavior behavior = factory.CreateFromKey(key);
                        // Behaviors that target a Control receive the host control; other
                        // behaviors are attached without one.
                        if (targetControl != null)
                        {
                            IAttachedBehavior<Control> behaviorWithTargetControl = behavior as IAttachedBehavior<Control>;
                            if (behaviorWithTargetControl != null)
                            {
                                behaviorWithTargetControl.TargetControl = targetControl;
                            }
                        }
                        region.AttachedBahviors.Add(key, behavior);
                    }
                }
            }
        }

        private void SetObservableRegionOnHostingControl(IRegion region, T regionTarget)
        {
            Control control = regionTarget as Control;
            if (control != null)
            {
                // Only hosts that are Controls get the name; other targets are left unregistered.
                m_RegionManager.SetRegionName(regionTarget as Control, region.Name);
            }
        }

        protected override void AdaptRegion(IRegion region, T regionTarget)
        {
            //Nothing to do
        }
    }
}
