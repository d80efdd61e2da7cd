using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Specialized;
using Inkjet.Diagnostics.Logging;
using System.Windows.Forms;


namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Mirrors every view in the region, active or not, as a child control of a Panel.
    /// </summary>
    public class SingleActivePanelRegionAdapter: RegionAdapter<Panel>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SingleActivePanelRegionAdapter"/>.
        /// </summary>
        /// <param name="regionBehaviorFactory">The factory used to create the region behaviors to attach to the created regions.</param>
        public SingleActivePanelRegionAdapter(IAttachedBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="SingleActiveRegion"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="SingleActiveRegion"/>.</returns>
        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }

        /// <summary>
        /// Adapts a <see cref="SingleActiveRegion"/> to a <see cref="Panel"/>. This
        /// class keeps the <see cref="Panel"/> synchronized with the region's views.
        /// </summary>
        /// <param name="region">The new region being used.</param>
        /// <param name="regionTarget">The object we're adapting to <see cref="IRegion"/>.</param>
        protected override void AdaptRegion(IRegion region, Panel regionTarget)
        {
            region.Views.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
            (sender, e) =>
            {
                // Collection changes may arrive on any thread. Windows Forms controls may only be
                // touched on their own thread, so the update is marshalled there.
                MethodInvoker action = new MethodInvoker(() =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (object view in e.NewItems)
                        {
                            regionTarget.Controls.Add(view as Control);
                            (view as Control).Size = regionTarget.Size;
                        }
                        if (regionTarget.Controls.Count > 0)
                        {
                            // The panel is shown when it has at least one control and hidden when
                            // the last one is removed.
                            regionTarget.Show();
                        }
                    }
                    else if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (object view in e.OldItems)
                        {
                            if (regionTarget.Controls.Contains(view as Control))
                            {
                                regionTarget.Controls.Remove(view as Control);
                            }
                        }
                        if (regionTarget.Controls.Count == 0)
                        {
                            regionTarget.Hide();
                        }
                    }
                });

                if (regionTarget.InvokeRequired)
                    regionTarget.Invoke(action);
                else
                    action();
               
                return;
            });

            // Changes to ActiveViews have no effect on this panel.
            region.ActiveViews.CollectionChanged += new NotifyCollectionChangedEventHandler(
               (sender, e) =>
               {
                   return;
               });
        }
       
    }
}
