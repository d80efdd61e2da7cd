using System;
namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Holds additional information about an element which needs to be shared with regions
    /// and shouldn't be stored within the element itself.
    /// </summary>
    public interface IViewInfo
    {
        event EventHandler StateChanged;

        /// <summary>
        /// The element this information describes, which is kept outside the element itself.
        /// </summary>
        object View { get; }

        string Name { get; set; }

        bool IsActive { get; set; }
    }
}
