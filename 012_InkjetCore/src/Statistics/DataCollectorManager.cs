/*
 * Holds one DataCollector per manager. It is created on the first read of the DataCollector
 * property and returned on every later read.
 */
using Inkjet.Core.Statistics;
using Inkjet.Statistics;

namespace Inkjet.Core.Statistics
{
    class DataCollectorManager : IDataCollectorManager
    {
        #region IDataCollectorManager Members

        public Inkjet.Statistics.IDataCollector DataCollector
        {
            get 
            {
                if (m_DataCollector == null)
                    m_DataCollector = new DataCollector();
                return m_DataCollector;
            }
        }

        #endregion

        private IDataCollector m_DataCollector;
    }


}
