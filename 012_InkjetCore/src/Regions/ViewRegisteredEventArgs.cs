/*
 * Event data naming a region and carrying a FindViewCallBack, not a view instance. Both values are
 * fixed at construction.
 */
namespace Inkjet.Core.Regions
{
    using System;

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, FindViewCallBack getViewDelegate)
        {
            this.GetView = getViewDelegate;
            this.RegionName = regionName;
        }

        public string RegionName { get; private set; }
        public FindViewCallBack GetView { get; private set; }
    }
}
