/*
 * Backs the 3D printing tips view. On construction it resolves the 3D printing service once and
 * builds an always-enabled command that opens the configured more-info address. It also exposes
 * the service's show-tips setting for binding.
 */
using System;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet._3DPrinting.Models
{
    public class TipsFor3DPrintingModel : ObservableObject
    {
        private I3DPrintingService m_3DPrintingService = null;

        #region Commands for controls

        public DelegateCommand<object> OpenMoreInfoURLCommand { get; set; }

        #endregion  

        public TipsFor3DPrintingModel()
        {
            Initial();
        }

        /// <summary>
        /// Reads true when no service was found, so the tips form stays allowed. Writes are dropped
        /// in that case rather than kept locally.
        /// </summary>
        public bool CanOpen3DPrintingTipsForm
        {
            get
            {
                return m_3DPrintingService == null || m_3DPrintingService.CanShow3DPrintingTipsForm;
            }
            set
            {
                if (m_3DPrintingService != null)
                {
                    m_3DPrintingService.CanShow3DPrintingTipsForm = value;
                }
            }
        }

        private void Initial()
        {
            m_3DPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
            OpenMoreInfoURLCommand = new DelegateCommand<object>(DoOpenMoreInfoURL, CanDoOpenMoreInfoURL);
        }

        public void DoOpenMoreInfoURL(object param)
        {
            // Any failure, including having no browser to handle the address, is logged and
            // reported to the user with the product name as caption instead of propagating.
            try
            {
                WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("ThreeDPrintingUrl", String.Empty));
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, LogType.Error, this);
                CommonControls.Forms.MessageForm.Show(Properties.Resources.NoDefaultBrowser, Properties.Resources.ProductName);    
            }
        }

        public bool CanDoOpenMoreInfoURL(object param)
        {
            return true;
        }
    }
}
