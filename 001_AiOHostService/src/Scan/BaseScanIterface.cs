using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning;

namespace AiOHostService.Scan
{
    /// <summary>
    /// One way of scanning (TWAIN or WIA): prepare the job, scan, collect the pages, release.
    /// The scan job reports through ScanEventHandler, which also ends a message loop DoScan runs.
    /// </summary>
    abstract class BaseScanIterface
    {
        private List<string> m_Images = new List<string>();
        private int m_ScanResult = ScanResult.Success;

        public IScanJob ScanJob { get; protected set; }

        /// <summary>
        /// The .norderix pages of the last scan.
        /// </summary>
        public List<string> Images
        {
            get { return m_Images; }
        }

        /// <summary>
        /// 0 when the last scan completed, else the code to report.
        /// </summary>
        public int ScanResultCode
        {
            get { return m_ScanResult; }
        }

        public abstract int BeforeScan(ScanToContext context);

        public abstract void DoScan(ScanToContext context);

        public virtual void AfterScan()
        {
            if (ScanJob != null && ScanJob.Images != null)
            {
                m_Images = new List<string>(ScanJob.Images);
            }
        }

        public virtual void CloseScan()
        {
        }

        protected void ScanEventHandler<T>(object sender, T e) where T : ScanEventArgs
        {
            Logger.Log(typeof(BaseScanIterface), "Scan event: " + e.EventType + " " + e.Message);
            switch (e.EventType)
            {
                case ScanEventType.ScanComplete:
                    m_ScanResult = ScanResult.Success;
                    break;
                case ScanEventType.Cancel:
                    m_ScanResult = ScanResult.Cancelled;
                    break;
                case ScanEventType.Error:
                case ScanEventType.Failure:
                case ScanEventType.WIAShowError:
                    m_ScanResult = ScanResult.FailScan;
                    break;
                default:
                    return;
            }
            if (Application.MessageLoop)
            {
                Application.ExitThread();
            }
        }

        protected void PowerManager_StandingByPrevented(object sender, EventArgs e)
        {
            Logger.Log(typeof(BaseScanIterface), "Standing by prevented while scanning");
        }

        protected static void Log(string message, int succ)
        {
            Logger.Log(typeof(BaseScanIterface), message, succ);
        }
    }

    /// <summary>
    /// WIA scanning: the job scans synchronously and reports before Scan returns.
    /// </summary>
    class WIAInterface : BaseScanIterface
    {
        public override int BeforeScan(ScanToContext context)
        {
            ScanJob = ScanJobManager.Default.CreateScanJob(false);
            ScanJob.Initialize(IntPtr.Zero, context.ScanToParameters.deviceID);
            ScanJob.ScanEvent += new EventHandler<ScanEventArgs>(ScanEventHandler<ScanEventArgs>);
            ScanJob.ScanSettings = context.ScanJobSettings;
            ScanJob.TransferPath = BaseScanToManager.ScanTemporaryDirectory;
            return ScanResult.Success;
        }

        public override void DoScan(ScanToContext context)
        {
            ScanJob.Scan();
        }

        public override void AfterScan()
        {
            base.AfterScan();
            ScanJob.ScanEvent -= new EventHandler<ScanEventArgs>(ScanEventHandler<ScanEventArgs>);
            ScanJob.Close();
        }
    }
}
