/*
 * Creates the full-screen service and registers it in the container under the media preview
 * interface, so callers resolve it by that interface.
 */
using System;
using Inkjet.Core;
using Inkjet.Core.MediaPreview;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.FullScreen
{
    public class FullScreenPresenter
    {
        private FullScreenService m_FullScreenService;

        public FullScreenPresenter(IAiOContainer container)
        {
            try
            {
                m_FullScreenService = new FullScreenService();
                container.Register<IMediaPreviewService>(m_FullScreenService);
            }
            catch (Exception ex)
            {
                // A failure is only logged, so construction still completes and package setup
                // carries on.
                LoggerManager.Write(ex, LogPriority.Low, this);
            }
        }
    }
}
