/*
 * Runs the start-up steps in a fixed order: logging, error manager, WIA, then the Arial check. It
 * stops at the first step that returns false and leaves the later steps unrun.
 */
using System.Collections.Generic;

namespace AiOPrinterTools
{
    internal class Initializors
    {
        public Initializors()
        {
            m_Initializor.Add(new LogManagerInitializor());
            m_Initializor.Add(new ErrorManagerInitializor());
            m_Initializor.Add(new WiaServiceInitializor());
            m_Initializor.Add(new FontInitializor());
        }

        public bool Initialize()
        {
            foreach (IInitializor i in m_Initializor)
            {
                if (!i.Initialize())
                {
                    return false;
                }
            }
            return true;
        }

        private List<IInitializor> m_Initializor = new List<IInitializor>();
    }
}
