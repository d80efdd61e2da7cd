/*
 * Builds the navigator bar's model and view and hands the model to the view. It then adds the view
 * to the region named BottomRegion and activates it there. The presenter keeps the model and view
 * only as fields.
 */
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.NavigatorBar.Winform;

namespace Inkjet.NavigatorBar
{
    public class NavigatorBarPresenter
    {
        readonly NavigatorBarView m_View;

        readonly NavigatorBarPresentationModel m_Model;

        public NavigatorBarPresenter(IAiOContainer container)
        {
            m_Model = new NavigatorBarPresentationModel();
            m_View = new NavigatorBarView();
            m_View.ViewModel = m_Model;
            IRegionManager regionManager = container.Resolve<IRegionManager>();
            IRegion bottomRegion = regionManager.Regions["BottomRegion"];

            bottomRegion.Add(m_View);
            bottomRegion.Activate(m_View);
        }
    }
}
