/*
 * Exposes one AiOPrinters instance, created on the first read of the property and returned on
 * every later read.
 */
using Inkjet.Hardware;

namespace Inkjet.Core
{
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
