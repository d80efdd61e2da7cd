/*
 * Contract for the browse view. Callers give it a presentation model and a media element tray, can
 * deactivate or initialise it, and read or set its maximum selection count and select-all
 * availability.
 */
using Inkjet.Core;
using Inkjet.Core.Tray;

namespace Inkjet.Browse
{
    internal interface IBrowseView
    {
        void SetModel(BrowsePresentationModel model);

        void SetMediaElementTray(IMediaElementTray mediaElementTray);

        void Deactivate();
        /// <summary>
        /// For null reference exception bug.
        /// </summary>
        void Initial();
        int MaxSelectNumber
        {
            get;
            set;
        }

        bool CanDoSelectAll { get; set; }
    }
}
