/*
 * Drives a scan through a TWAIN source in four steps: BeforeScan, DoScan, AfterScan and CloseScan.
 * BeforeScan puts the device ID into an environment variable and creates a helper form whose
 * window handle the scan job and the power manager use. It then looks up the family's TWAIN source
 * and applies settings, the transfer directory and standby prevention. DoScan registers the job as
 * a message filter, starts the scan and runs a message loop on the calling thread. AfterScan
 * removes the filter and closes the form and job, and CloseScan turns standby back on, so both
 * rely on state that BeforeScan set.
 */
using System;
using System.Windows.Forms;
using Inkjet.Automation;
using Inkjet.Scanning;
using Inkjet.Utilities;
using AiOHostService.Properties;
using Inkjet.Diagnostics;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Destination;

namespace AiOHostService.Scan
{
    class TwainInterface : BaseScanIterface
    {
        private System.Windows.Forms.Form m_TempForm;

        private SystemPowerManager m_PowerManager;

        /// <summary>
        /// Returns an empty string when the device ID maps to no family, which BeforeScan reports
        /// as FailNoDevicePresent.
        /// </summary>
        private string GetTwainSource(string deviceID)
        {
            string result = string.Empty;

            DeviceIdUtility.FamilyList = ModelConfigurationService.Instance.FamilyMapElementList;

            FamilyMapElement map = DeviceIdUtility.GetFamily(deviceID);
            if (map != null)
            {
                result = map.TwainSource;
            }
            else
            {
                Log("Get twain source from deviceId fail", -1);
            }

            return result;
        }

        private void SetTwainEnvironmentVariable(string deviceID)
        {
            Environment.SetEnvironmentVariable("KDS_EXACTMATCHUNICODE", deviceID);
        }

        public override int BeforeScan(ScanToContext context)
        {
            // The device ID is placed in the process environment before the scan job is created
            // and initialized.
            SetTwainEnvironmentVariable(context.ScanToParameters.deviceID);           

            // The form is never shown; CreateControl forces its window handle so that
            // ScanJob.Initialize and DisableStandingBy have a handle to use.
            m_TempForm = new Form();
            if (!m_TempForm.Created)
            {
                m_TempForm.CreateControl();
            }

            // Any job left from an earlier scan is closed before a new one replaces it.
            if (ScanJob != null)
            {
                ScanJob.Close();
                ScanJob = null;
            }

            // Create ScanJob object with auto-feed switch off
            ScanJob = ScanJobManager.Default.CreateScanJob(false);
            try
            {               
                string deviceSource = GetTwainSource(context.ScanToParameters.deviceID);
                if (string.IsNullOrEmpty(deviceSource))
                {
                    // Returns before settings, transfer path and standby prevention are applied.
                    return ScanResult.FailNoDevicePresent;
                }

                ScanJob.Initialize(m_TempForm.Handle, deviceSource);
                ScanJob.ScanEvent += new EventHandler<ScanEventArgs>(ScanEventHandler<ScanEventArgs>);
            }
            catch (ScanException sex)
            {
                // A missing driver is reported through ErrorHandler first, and then every
                // ScanException, including that one, is rethrown to the caller.
                if (sex.ErrorType == ScanErrorType.NotInstalled)
                {
                    ErrorHandler.Default.HandleError(this, ErrorCode.ScanDriverMissing, Resources.ErrorMsgTwainDriverNotInstalled);
                }
                throw;
            }

            // assign scan settings
            ScanJob.ScanSettings = context.ScanJobSettings;

            // specify file transfer path
            ScanJob.TransferPath = BaseScanToManager.ScanTemporaryDirectory;

            // Prevent OS standing by until scanning commplete
            m_PowerManager = new SystemPowerManager();
            m_PowerManager.StandingByPrevented += new EventHandler(PowerManager_StandingByPrevented);
            // Standby stays disabled until CloseScan calls EnableStandingBy.
            m_PowerManager.DisableStandingBy(m_TempForm.Handle);

            return ScanResult.Success;
        }
        
        public override void AfterScan()
        {
            base.AfterScan();

            // Removing the handler with a new delegate works because delegate removal compares
            // target and method, not the delegate instance. Both here and in DoScan the job is
            // cast to IMessageFilter, so the job object must implement that interface.
            ScanJob.ScanEvent -= new EventHandler<ScanEventArgs>(ScanEventHandler<ScanEventArgs>);
            Application.RemoveMessageFilter((IMessageFilter)ScanJob);
            m_TempForm.Close();

            if (ScanJob != null)
            {
                ScanJob.Close();
                ScanJob = null;
            }
        }

        public override void CloseScan()
        {
            base.CloseScan();
            m_PowerManager.StandingByPrevented -= new EventHandler(PowerManager_StandingByPrevented);
            m_PowerManager.EnableStandingBy();
        }

        public override void DoScan(ScanToContext context)
        {
            // Add messageFilter for twain device
            Application.AddMessageFilter((IMessageFilter)ScanJob);
            ScanJob.Scan();
            // Application.Run blocks this thread in a message loop so that window messages pass
            // through the registered filter. DoScan returns only when that loop ends.
            Application.Run();
        }

    }
}
