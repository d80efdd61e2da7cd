/*
 * Binds a SingleViewRegion to a SinglePanel. Only views that become active are added to the panel,
 * docked to fill it, and removed when they are deactivated. After each change, the panel is
 * visible exactly when it holds at least one control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Collections.Specialized;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Regions
{
    public class SinglePanelRegionAdapter : RegionAdapter<SinglePanel>
    {
        public SinglePanelRegionAdapter(IAttachedBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }


        protected override IRegion CreateRegion()
        {
            return new SingleViewRegion();
        }

        protected override void AdaptRegion(IRegion region, SinglePanel regionTarget)
        {
            // Adding to Views does not touch the panel's controls, so this only refreshes
            // visibility; a view appears only once ActiveViews reports it.
            region.Views.CollectionChanged += new NotifyCollectionChangedEventHandler((sender, e) =>
            {
                if (regionTarget != null)
                    regionTarget.Visible = (regionTarget.Controls.Count == 0) ? false : true;
            }); 
             
            region.ActiveViews.CollectionChanged += new NotifyCollectionChangedEventHandler((sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (object view in e.NewItems)
                    {
                        regionTarget.Controls.Add(view as Control);
                        (view as Control).Dock = DockStyle.Fill;
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (object view in e.OldItems)
                    {
                        // Views the panel does not host are skipped.
                        if (regionTarget.Controls.Contains(view as Control))
                        {
                            regionTarget.Controls.Remove(view as Control);
                        }
                    }
                }
                // Runs after the panel's controls change, so visibility follows the new count.
                if (regionTarget != null)
                    regionTarget.Visible = (regionTarget.Controls.Count == 0) ? false : true;
            });
        }
    }
}
