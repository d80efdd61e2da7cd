/*
 * Region in which every view is always active: ActiveViews returns the whole Views collection, and
 * deactivating a view throws InvalidOperationException.
 */
namespace Inkjet.Core.Regions
{
    using System;

    public class AllActiveRegion : DefaultRegion
    {
        public override IViewCollection ActiveViews
        {
            get
            {
                return this.Views;
            }
        }

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException();
        }
    }
}
