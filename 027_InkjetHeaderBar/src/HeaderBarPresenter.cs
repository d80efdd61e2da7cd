/*
 * Builds the header bar's model and WinForms view and links them. It then publishes the view in
 * the container and shows it in the head region.
 */
using System.Resources;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;


namespace Inkjet.HeaderBar
{
    public class HeaderBarPresenter
    {
        private readonly HeaderBarPresentationModel m_Model;
        private readonly Winform.HeaderBarView m_View;

        public HeaderBarPresenter(IAiOContainer container)
        {
            m_Model = new HeaderBarPresentationModel();

            Winform.HeaderBarView view = new Winform.HeaderBarView();
            // The ViewModel setter subscribes the view to change events from the model's header
            // service.
            view.ViewModel = m_Model;
            m_View = view;

            // Publish the View so it is accessible globally.
            container.Register<System.Windows.Forms.Control>("HeaderBarView", m_View);

            // Get the region manager.
            IRegionManager regionManager = container.Resolve<IRegionManager>();

            // The view is looked up by the region name HeadRegion, added to it, and only then
            // activated.
            IRegion headerRegion = regionManager.Regions["HeadRegion"];
            headerRegion.Add(m_View);
            headerRegion.Activate(m_View);
        }
    }
}
