/*
 * Constructing the presenter creates the 3D printing service, registers it in the container as
 * I3DPrintingService, and then adds a new Order3DGlassesPanel to the region named Order3DRegion.
 * Any exception from these steps is logged, not rethrown, so construction itself does not fail.
 */
using System;

using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;

using Inkjet.Core.Media._3DPrinting;

using Inkjet._3DPrinting;

namespace Inkjet._3DPrinting
{
    public class ThreeDPrintingPresenter
    {
        private I3DPrintingService m_3DPrintingService;

        public ThreeDPrintingPresenter(IAiOContainer container)
        {
            try
            {
                m_3DPrintingService = new ThreeDPrintingService();
                // Registration comes before the region lookup, so if a later step throws, the
                // service stays registered even though the panel is never added.
                container.Register<I3DPrintingService>(m_3DPrintingService);

                // Order3DGlassView : start
                IRegionManager regionManager = container.Resolve<IRegionManager>();
                IRegion pagingRegion = regionManager.Regions["Order3DRegion"];
                Order3DGlassesPanel order3DGlassView = new Order3DGlassesPanel();
                pagingRegion.Add(order3DGlassView);
                // Order3DGlassView : end

            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
        }
    }
}
