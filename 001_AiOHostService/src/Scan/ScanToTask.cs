using System;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning;

namespace AiOHostService.Scan
{
    /// <summary>
    /// One scan-to job: scan with the given interface, then hand the pages to the destination.
    /// </summary>
    class ScanToTask
    {
        private readonly BaseScanIterface m_ScanInterface;
        private readonly IScanToDestination m_Destination;
        private readonly ScanToContext m_Context;

        public ScanToTask(BaseScanIterface scanInterface, IScanToDestination destination, ScanToContext context)
        {
            m_ScanInterface = scanInterface;
            m_Destination = destination;
            m_Context = context;
        }

        public bool Complete { get; private set; }

        /// <summary>
        /// Returns 0 when the pages reached the destination (or the scanner gave none), else the
        /// code of the step that failed.
        /// </summary>
        public int Run()
        {
            int result;
            try
            {
                result = m_ScanInterface.BeforeScan(m_Context);
                if (result != ScanResult.Success)
                {
                    return result;
                }
                try
                {
                    m_ScanInterface.DoScan(m_Context);
                    m_ScanInterface.AfterScan();
                }
                finally
                {
                    m_ScanInterface.CloseScan();
                }
            }
            catch (ScanException ex)
            {
                Logger.Log(typeof(ScanToTask), ex);
                return ScanResult.FailScan;
            }

            result = m_ScanInterface.ScanResultCode;
            if (result != ScanResult.Success)
            {
                return result;
            }

            m_Destination.SendToContext = new SendToContext
            {
                NorderixFiles = m_ScanInterface.Images,
                ScanToContext = m_Context
            };
            result = m_Destination.SendTo();
            Complete = true;
            return result;
        }
    }
}
