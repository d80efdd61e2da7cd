using System;
using Inkjet.Scanning.Twain;
using Inkjet.Scanning.WIA;

namespace Inkjet.Scanning
{
    /// <summary>
    /// Creates the scan job for this machine: a WIA job where the vendor WIA library is present,
    /// otherwise a TWAIN job.
    /// </summary>
    public class ScanJobManager
    {
        private static ScanJobManager m_Default;
        private static bool? m_UsingWIA;

        public static ScanJobManager Default
        {
            get
            {
                if (m_Default == null)
                {
                    m_Default = new ScanJobManager();
                }
                return m_Default;
            }
        }

        /// <summary>
        /// True when the WIA scanner library can be created, which is then used for every scan.
        /// </summary>
        public static bool UsingWIA
        {
            get
            {
                if (m_UsingWIA == null)
                {
                    try
                    {
                        new InkjetWiaLib.ScannerManager();
                        m_UsingWIA = true;
                    }
                    catch (Exception)
                    {
                        m_UsingWIA = false;
                    }
                }
                return m_UsingWIA.Value;
            }
        }

        /// <summary>
        /// autoFeed asks for pages from the document feeder instead of the platen.
        /// </summary>
        public IScanJob CreateScanJob(bool autoFeed)
        {
            IScanJob scanJob;
            if (UsingWIA)
            {
                scanJob = new WIAScanJob();
            }
            else
            {
                scanJob = new TwainScanJob();
            }
            if (autoFeed && scanJob.ScanSettings != null)
            {
                scanJob.ScanSettings.PaperSource = ScanSource.AutomaticDocumentFeeder;
            }
            return scanJob;
        }
    }
}
