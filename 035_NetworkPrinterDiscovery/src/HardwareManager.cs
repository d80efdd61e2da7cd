/*
 * Implements IHardwareManager by creating one AiOPrinters instance on the first read of the
 * property and returning that same instance afterwards.
 */
namespace NetworkPrinterDiscovery
{
    using Inkjet.Hardware;

    public class HardwareManager : IHardwareManager
    {
        private AiOPrinters m_AiOPrinters;

        public AiOPrinters AiOPrinters
        {
            get
            {
                if (m_AiOPrinters == null)
                {
                    m_AiOPrinters = new AiOPrinters();
                }

                return m_AiOPrinters;
            }
        }
    }
}
