using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Holds the regions of a shell and places views into them.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager Parent { get; }

        IRegionManager CreateRegionManager();

        IRegionManager AddToRegion(string regionName, object view);

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        IRegionManager RegisterViewWithRegion(string regionName, FindViewCallBack getViewDelegate);

        void CreateRegion(object element, string name);

        void SetRegionName(object regionTarget, string regionName);

        string GetRegionName(object target);

        IRegionManager GetRegionManager(Control target);

        void SetRegionManager(Control target, IRegionManager value);

        Dictionary<Control, string> RegionNameDictionary { get; set; }
    }

    /// <summary>
    /// Returns a view for a region when the region asks for it.
    /// </summary>
    public delegate object FindViewCallBack();
}
