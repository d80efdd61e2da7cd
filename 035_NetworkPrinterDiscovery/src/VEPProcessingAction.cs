/*
 * Runs a VEP check on a BackgroundWorker for the printer named in the workflow's VEPParameter,
 * while DoAction reports progress of its own making in 2% steps. A ManualResetEvent ends the
 * progress loop; it is reset at the start of DoAction and set when the worker completes. On
 * success the action navigates to the form mapped to VEP. On failure it goes to the
 * PrinterInstalled form, or finishes the workflow if that entry is null.
 */
using System;
using System.Collections.Generic;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;
using NetworkPrinterDiscovery;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using NetworkPrinterDiscovery.Utility;
using System.Net.NetworkInformation;

namespace NetworkPrinterDiscovery
{
    class VEPProcessingAction : BackgroundWorkflowAction
    {
        int m_SearchingProgress;
        BackgroundWorker m_VEPWorker = new BackgroundWorker();
        /// <summary>
        /// Written by the worker thread and read in OnActionComplete after DoAction has waited for
        /// the worker.
        /// </summary>
        bool m_VEPStatus;

        readonly ManualResetEvent m_SearchingBlockEvent = new ManualResetEvent(true);
        readonly ManualResetEvent m_TroubleshootingBlockEvent = new ManualResetEvent(true);

        public VEPProcessingAction()
        {
            this.NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();
            m_VEPWorker.WorkerSupportsCancellation = true;
            m_VEPWorker.DoWork += new DoWorkEventHandler(m_VEPWorker_DoWork);
            m_VEPWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_VEPWorker_RunWorkerCompleted);
        }

        void m_VEPWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_SearchingBlockEvent.Set();
        }

        /// <summary>
        /// Must hold both the VEP and PrinterInstalled keys before completion; a missing key throws
        /// inside OnActionComplete, which then cancels the workflow.
        /// </summary>
        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }

        void m_VEPWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                VEPParameter vepPara = Workflow.Context.GetParameter<VEPParameter>(0);
                string printerName = vepPara.PrinterName;
                VEPInfo vepInfo = new VEPInfo();
                bool success = VEPUtility.DoVEP(printerName, ref vepInfo);
                if (success)
                {
                    // Copies the result's error code and port into the parameter and stores it
                    // back at slot 0 for later pages.
                    vepPara.VEPError = vepInfo.ErrorCode;
                    vepPara.ErrorPort = vepInfo.ErrorPort;
                    Workflow.Context.SetParameter<VEPParameter>(0, vepPara);
                    m_VEPStatus = true;
                }
                else
                {
                    LoggerManager.Write("Run VEP command in VEPWorker fail", LogPriority.HIGH, LogCategory.Exception, this);
                    m_VEPStatus = false;
                }
            }
            catch (Exception)
            {
                LoggerManager.Write("Run VEP command in VEPWorker fail", LogPriority.HIGH, LogCategory.Exception, this);
                m_VEPStatus = false;
            }
        }

        protected override object DoAction(object argument)
        {
            m_SearchingProgress = 0;
            m_SearchingBlockEvent.Reset();

            // RunWorkerAsync throws while the worker is busy, so a run still going from an earlier
            // call is left to finish rather than restarted.
            if (!m_VEPWorker.IsBusy)
            {
                m_VEPWorker.RunWorkerAsync();
            }

            // Each pass sleeps 100 ms and adds 2, so without completion the progress reaches 100
            // after 50 passes, about 5 seconds.
            while (m_SearchingProgress < 100 && !m_SearchingBlockEvent.WaitOne(0, false))
            {
                Thread.Sleep(100);
                ReportProgress(m_SearchingProgress += 2);
            }

            if (m_SearchingProgress >= 100)
            {
                // Gives the worker up to 10 more seconds; DoAction returns after that whether or
                // not the worker has finished.
                m_SearchingBlockEvent.WaitOne(10000, false);
            }

            return null;
        }

        protected override void OnActionComplete(Exception error, bool cancelled, object result)
        {
            try
            {
                if (m_VEPStatus)
                {
                    Type targetType = NavigateFormsDic[SearchingNavigateType.VEP];
                    INavigateAction lAction = new LocateAction(targetType);
                    lAction.DoAction(Workflow);
                }
                else
                {
                    Type targetType = NavigateFormsDic[SearchingNavigateType.PrinterInstalled];
                    if (targetType != null)
                    {
                        INavigateAction lAction = new LocateAction(targetType);
                        lAction.DoAction(Workflow);
                    }
                    else
                    {
                        Workflow.Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.Message, LogPriority.HIGH, LogCategory.Error, this);
                LoggerManager.Write("VEP Processing complete action go throught an exception", LogPriority.HIGH, LogCategory.Error, this);
                this.Workflow.Cancel();
            }
        }
    }
}
