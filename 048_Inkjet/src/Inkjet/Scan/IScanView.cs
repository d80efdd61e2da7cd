/*
 * Lets a view receive its scan presentation model and attach or detach its event handlers.
 */
using Inkjet.Scan.PresentationModel;

namespace Inkjet.Scan
{
    internal interface IScanView
    {
        void SetModel(ScanPresentationModel model);

        void SubscribEvents();

        void UnsubscribEvents();
    }
}
