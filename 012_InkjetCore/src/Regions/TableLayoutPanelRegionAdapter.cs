/*
 * Shows a region's views as a vertical stack in a TableLayoutPanel. It reacts to Add and Remove
 * changes in the region's view collection and ignores other kinds of change. The panel is shown
 * while it holds controls and hidden when the last one is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using Inkjet.Core.Events;

namespace Inkjet.Core.Regions
{
    public class TableLayoutPanelRegionAdapter : RegionAdapter<TableLayoutPanel>
    {
        public TableLayoutPanelRegionAdapter(IAttachedBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        { }
        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

        protected override void AdaptRegion(IRegion region, TableLayoutPanel regionTarget)
        {
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Items that are not Controls are skipped.
                    foreach (object item in e.NewItems)
                    {
                        Control view = item as Control;
                        if (view != null)
                        {
                            // Each view gets a new row at the bottom of column 0: with RowCount 2,
                            // the count becomes 3 and the view goes into row 2. The row sizes to
                            // its content, and the anchor stretches the view to the panel's width.
                            regionTarget.RowCount++;
                            regionTarget.Controls.Add(view, 0, regionTarget.RowCount - 1);
                            regionTarget.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                            view.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                        }
                    }

                    if (regionTarget.Controls.Count > 0)
                    {
                        regionTarget.Show();
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (object item in e.OldItems)
                    {
                        // Only the control is removed; its row and row style stay in the panel.
                        if (regionTarget.Controls.Contains(item as Control))
                            regionTarget.Controls.Remove(item as Control);
                    }

                    if (regionTarget.Controls.Count == 0)
                    {
                        regionTarget.Hide();
                    }
                }
            };
        }
    }
}
