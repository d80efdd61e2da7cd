/*
 * Picks a firmware data collector for a printer from a table of version-keyed collectors held by
 * one shared instance. The table sorts its keys from highest to lowest, so the one-argument lookup
 * tries the newest version first and falls back to older ones. The two-argument lookup goes
 * straight to the requested version.
 */
using System;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;


namespace Inkjet.Statistics
{
    class FwDataCollector : IFwDataCollector
    {

        #region Private Member

        /// <summary>
        /// Registered Data Collector
        /// </summary>
        private readonly SortedList<int, IFwDataCollector> m_RegisteredCollectors =
            new SortedList<int, IFwDataCollector>(new DataVersionComparer());

        /// <summary>
        /// Private constructor for singleton pattern.
        /// </summary>
        FwDataCollector()
        {

            // Register Data Collectors of all versions
            m_RegisteredCollectors.Add(2, new FwV2DataCollector());
            // Insertion order does not matter, because the comparer places key 2 ahead of key 1
            // whichever is added first.
            m_RegisteredCollectors.Add(1, new FwV1DataCollector());
        }

        /// <summary>
        /// Static instance of FwDataCollector
        /// </summary>
        private static readonly FwDataCollector m_Instance = new FwDataCollector();

        #endregion
        #region IFwDataCollector Members

        /// <summary>
        /// Singleton instance of the FwDataCollector.
        /// </summary>
        public static FwDataCollector Instance
        {
            get
            {
                return m_Instance;
            }
        }


        public FwDiagnosticsData GetFwData(string printerName)
        {
            FwDiagnosticsData fwData = null;
            // Collectors are tried in descending version order and the first that returns ends the
            // loop. One that throws NotSupportedException is logged and the next is tried, and if
            // every collector throws it the method returns null. Other exceptions reach the
            // caller.
            foreach (KeyValuePair<int, IFwDataCollector> keyValuePair in m_RegisteredCollectors)
            {
                try
                {
                    IFwDataCollector fwDataCollector = keyValuePair.Value;
                    fwData = fwDataCollector.GetFwData(printerName);
                    break;
                }
                catch (NotSupportedException nse)
                {
                    LoggerManager.Write(nse.ToString(), 3, LogCategory.Exception, this);
                }
            }

            return fwData;
        }

        public FwDiagnosticsData GetFwData(string printerName, int dataVersion)
        {
            IFwDataCollector fwDataCollector;
            // An unregistered version, such as 3, finds no key and leads to NotSupportedException.
            bool getDataCollector = m_RegisteredCollectors.TryGetValue(dataVersion, out fwDataCollector);
            if (!getDataCollector)
            {
                throw new NotSupportedException("DataVersion " + dataVersion + " is not supported");
            }

            var fwData = fwDataCollector.GetFwData(printerName);
            return fwData;
        }
        #endregion

        private class DataVersionComparer : IComparer<int>
        {
            #region IComparer<int> Members

            public int Compare(int x, int y)
            {
                // Reversing the operands sorts keys from high to low: Compare(2, 1) gives -1, so 2
                // comes first. Equal keys give 0, which keyed lookup relies on.
                return y - x;
            }
            #endregion

        }

    }
}
