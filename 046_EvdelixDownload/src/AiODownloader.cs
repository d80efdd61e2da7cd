/*
 * Drives one batch download through the native KDownload engine and reports it through the
 * DownloaderBase events. BeginDownload creates the engine, sets options, registers callbacks,
 * starts the engine, applies a proxy, adds one native job per job item and then starts them all.
 * Each native callback first updates the shared AiODownloadObserver, which tracks per-job state
 * and a started flag, and then raises an event for the single remembered job. Suspend and cancel
 * stop all native jobs only while a download is under way. Dispose unregisters the callbacks
 * before it releases the engine.
 */
using System;
using Evdelix.Utilities;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Evdelix.Download
{
    public class AiODownloader : DownloaderBase, IDisposable
    {
        public AiODownloader()
        {
        }

        /// <summary>
        /// The finalizer runs the same teardown as Dispose, so an instance that was never disposed
        /// still unhooks its callbacks and releases the engine when it is collected.
        /// </summary>
        ~AiODownloader()
        {
            Dispose();
        }

        /// <summary>
        /// Unhooks the callbacks while the handle is still valid and only then releases it. Errors
        /// are logged rather than thrown. Nulling m_helper turns later BeginDownload, HookCallbacks
        /// and UnhookCallback calls into no-ops.
        /// </summary>
        public void Dispose()
        {
            try
            {
                UnhookCallback();
                if (m_helper != null)
                    m_helper.ReleaseInstance();
                m_helper = null;
            }
            catch (Exception ex)
            {
                Logger.WriteWarning(this, ex.ToString());
            }
        }


        [FileIOPermission(SecurityAction.Demand)]
        public override void Download(IJob job, TimeSpan maxWaitTime)
        {
            m_candidateJob = job;

        }

        [FileIOPermission(SecurityAction.Demand)]
        public override void BeginDownload(IJob job)
        {
            BeginDownload(job, JobPriority.Normal);
        }

        [FileIOPermission(SecurityAction.Demand)]
        public override void BeginDownload(IJob job, JobPriority priority)
        {
            // After Dispose there is no helper, so this call raises no event at all.
            if (m_helper == null)
                return;
            try
            {
                m_candidateJob = job;

                // download service initialize
                if (!m_helper.CreateInstance())
                {
                    OnJobError(job, DownloadErrorReason.ClientError, 0x80200000u);
                    return;
                }

                string logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Quavilor Inkjet\Inkjet Logging\KDownload");
                // Options are set before Startup. The log directory sits under the machine-wide
                // application data folder, and the task limit is passed as the string "3".
                m_helper.SetOption(AiODownloadHelper.KDownloadOption_LogDirKey, logDir);
                m_helper.SetOption(AiODownloadHelper.KDownloadOption_TaskLimitedNumberKey, string.Format("{0}", 3));

                // Callbacks are registered before Startup, so the engine has them before any job
                // is added.
                HookCallbacks();

                if (!m_helper.Startup())
                {
                    OnJobError(job, DownloadErrorReason.ClientError, 0x80200000u);
                    return;
                }

                // The proxy is applied after Startup and before any job is added. Its own failures
                // are logged inside the method and do not stop the download.
                SetHttpProxyForLocalSystem();

                // add jobs
                foreach (IJobItem jobItem in job.Items)
                {
                    string us = jobItem.SourceName;
                    // FileInfo splits the target path into the directory and the file name that
                    // AddJobEx takes separately. For example, D:\x\a.bin gives D:\x and a.bin.
                    FileInfo ti = new FileInfo(jobItem.TargetName);
                    string directory = ti.DirectoryName;
                    string name = ti.Name;
                    Guid jobId = new Guid();

                    uint ec = m_helper.AddJobEx(ref jobId, us, directory, name, "");

                    // The uint status is read as signed, so any code with its top bit set counts
                    // as a failure: 0x80000001 becomes negative, while 0 stays 0. The first
                    // failing item ends the loop, and the items added before it are never started
                    // by this call.
                    if ((int)ec < 0)
                    {
                        OnJobError(job, DownloadErrorReason.ClientError, ec);
                        return;
                    }

                    // Records each native job id with the observer before any job is started.
                    m_observer.OnJobAdd(jobId);
                }

                // start download
                uint code = m_helper.StartAllJobs();

                if ((int)code < 0)
                {
                    OnJobError(job, DownloadErrorReason.ClientError, code);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is logged and reported as a client error
                // instead of propagating to the caller.
                Logger.WriteWarning(this, ex.ToString());
                OnJobError(job, DownloadErrorReason.ClientError, 0x80200000u);
            }
        }

        public override void SuspendDownload(IJob job)
        {
            // Does nothing when the job is not the one handed to Download or BeginDownload, when
            // the downloader has been disposed, or when the download has not started or is already
            // done. CancelDownload applies the same checks.
            bool b = job.Equals(m_candidateJob);
            if (!b)
                return;

            b = (m_helper == null);
            if (b)
                return;

            b = (!m_observer.DownloadStarted || m_observer.Done());
            if (!b)
            {
                m_helper.StopAllJobs();
            }
        }

        public override void CancelDownload(IJob job)
        {
            // download service cancel jobs
            bool b = job.Equals(m_candidateJob);
            if (!b)
                return;

            b = (m_helper == null);
            if (b)
                return;

            b = (!m_observer.DownloadStarted || m_observer.Done());
            if (!b)
            {
                m_helper.StopAllJobs();
            }
        }

        // components of callback
        private void HookCallbacks()
        {
            if (m_helper == null)
                return;

            // The delegates are kept in fields rather than as temporaries, so they stay reachable
            // while the engine holds their function pointers.
            m_startCallback = new AiODownloadHelper.KJobStartCallbackType(this.KJobStartCallback);
            m_progressCallback = new AiODownloadHelper.KJobProgressCallbackType(this.KJobProgressCallback);
            m_completedCallback = new AiODownloadHelper.KJobCompletedCallbackType(this.KJobCompletedCallback);
            m_errorCallback = new AiODownloadHelper.KJobErrorCallbackType(this.KJobErrorCallback);
            m_dpCallback = new AiODownloadHelper.KDownloadProgressCallbackType(this.KDownloadProgressCallback);

            m_helper.SetJobStartupCallback(m_startCallback, IntPtr.Zero);
            m_helper.SetJobProgressCallback(m_progressCallback, IntPtr.Zero);
            m_helper.SetJobCompletedCallback(m_completedCallback, IntPtr.Zero);
            m_helper.SetJobErrorCallback(m_errorCallback, IntPtr.Zero);
            m_helper.SetDownloadProgressCallback(m_dpCallback, IntPtr.Zero);
        }

        private void UnhookCallback()
        {
            if (m_helper == null)
                return;

            m_helper.SetJobStartupCallback(null, IntPtr.Zero);
            m_helper.SetJobProgressCallback(null, IntPtr.Zero);
            m_helper.SetJobCompletedCallback(null, IntPtr.Zero);
            m_helper.SetJobErrorCallback(null, IntPtr.Zero);
            m_helper.SetDownloadProgressCallback(null, IntPtr.Zero);
        }

        /// <summary>
        /// Every native job callback follows the same order: it updates the observer for the native
        /// job id, then raises the managed event for m_candidateJob. That way the event already
        /// reflects the counts from this callback.
        /// </summary>
        private void KJobStartCallback(Guid jobId, KDownloadJobInformation info, IntPtr lpContext)
        {
            m_observer.OnJobStart(jobId, info);

            OnJobStart(m_candidateJob);
        }

        private void KJobProgressCallback(Guid jobId, ulong nTotal, ulong nReceived, IntPtr lpContext)
        {
            m_observer.OnJobProgress(jobId, nTotal, nReceived);

            // Reports the observer's totals across all native jobs, not only the nTotal and
            // nReceived of the job that called back.
            OnJobProgress(m_candidateJob, m_observer.TotalCount(), m_observer.ReceivedCount(), m_observer.TotalSize(), m_observer.ReceivedSize());
        }

        private void KJobCompletedCallback(Guid jobId, KDownloadJobInformation info, IntPtr lpContext)
        {
            m_observer.OnJobCompleted(jobId, info);

            OnJobCompleted(m_candidateJob);
        }

        private void KJobErrorCallback(Guid jobId, uint nErrorCode, IntPtr lpContext)
        {
            m_observer.OnJobError(jobId, nErrorCode);

            // Errors from engine callbacks are classed as ServerError, whereas setup failures in
            // BeginDownload are classed as ClientError.
            OnJobError(m_candidateJob, DownloadErrorReason.ServerError, nErrorCode);
        }

        private void KDownloadProgressCallback(uint nTotalFiles, uint nCompletedFiles, ulong nTotalSize, ulong nReceivedSize)
        {
            // Passes the engine's whole-download figures straight through. The uint file counts
            // are cast to int, so a count above int.MaxValue would turn negative.
            OnJobProgress(m_candidateJob, (int)nTotalFiles, (int)nCompletedFiles, nTotalSize, nReceivedSize);
        }

		private void OnJobStart(IJob job)
		{
			// The observer's flag makes DownloadStarted fire once per download, even though each
			// native job reports its own start.
			if (!m_observer.DownloadStarted)
			{
				m_observer.DownloadStarted = true;
				OnDownloadStarted(new DownloadEventArgs(job));
			}
		}

		private void OnJobProgress(IJob job, int filesTotal, int filesTransferd, ulong bytesTotal, ulong bytesTransferred)
		{
			// The event args constructor takes the sizes first and the file counts second, and the
			// ulong byte counts become long.
			OnDownloadProgress(new DownloadProgressEventArgs((long)bytesTotal, (long)bytesTransferred, filesTotal, filesTransferd));
		}

		private void OnJobCompleted(IJob job)
		{
            // check job state
            Logger.WriteInfo(this, "One job was completed.");

			// DownloadFinished is raised only when the observer reports that everything is done,
			// not on each job's completion.
			if (m_observer.Done())
			{
                Logger.WriteInfo(this, "All jobs was completed.");
				OnDownloadFinished(new DownloadEventArgs(job));
			}
		}

		/// <summary>
		/// Stops every native job before raising the error, and wraps the uint code in an
		/// AiODownloadException whose Code exposes it as an int. For example, a code with its top
		/// bit set reads back as negative.
		/// </summary>
		private void OnJobError(IJob job, DownloadErrorReason reason, uint errorcode)
		{
			// clear
            m_helper.StopAllJobs();
            OnDownloadError(new DownloadErrorEventArgs(reason, new AiODownloadException(errorcode)));
		}

        private void SetHttpProxyForLocalSystem()
        {
            try
            {
                // A proxy is set only when the install data flags IsCurrentUserAsSystem and
                // IsCurrentUseHttpProxy are both true.
                bool isCurrentUserAsSystem = (bool)Runtime.InstallData.Default.Properties["IsCurrentUserAsSystem"];
                if (isCurrentUserAsSystem)
                {
                    bool isCurrentUseHttpProxy = (bool)Evdelix.Runtime.InstallData.Default.Properties["IsCurrentUseHttpProxy"];
                    if (isCurrentUseHttpProxy)
                    {
                        string proxyServer = (string)Runtime.InstallData.Default.Properties["CurrentUserHttpProxyServer"];

                        // Splits the server string on ':', so "host:8080" gives the host "host"
                        // and port 8080. A value with no colon keeps the default port 80. A
                        // non-numeric port throws, the exception is logged, and no proxy is set.
                        string[] proxyServerItems = proxyServer.Split(':');

                        if (proxyServerItems[0] != null)
                        {
                            uint proxyPort = 80;
                            if (proxyServerItems.Length > 1 && proxyServerItems[1] != null)
                                proxyPort = Convert.ToUInt32(proxyServerItems[1]);

                            m_helper.SetUserProxy(KDownloadProxyType.K_PROXY_HTTP, proxyServerItems[0], proxyPort, "", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteWarning(this, ex.ToString());
            }
        }

        public override string ToString()
        {
            return "AiODownloader";
        }

        #region callbacks
        private AiODownloadHelper.KJobStartCallbackType m_startCallback = null;
        private AiODownloadHelper.KJobProgressCallbackType m_progressCallback = null;
        private AiODownloadHelper.KJobCompletedCallbackType m_completedCallback = null;
        private AiODownloadHelper.KJobErrorCallbackType m_errorCallback = null;
        private AiODownloadHelper.KDownloadProgressCallbackType m_dpCallback = null;

        #endregion

        private object thisObject = new object();
        /// <summary>
        /// Created together with the downloader and set to null by Dispose, which the null checks
        /// elsewhere rely on.
        /// </summary>
        private AiODownloadHelper m_helper = new AiODownloadHelper();

        /// <summary>
        /// The single job that every event reports, set by Download and BeginDownload.
        /// </summary>
        private IJob m_candidateJob = null;
        /// <summary>
        /// Per-job state shared by the callbacks and by the suspend and cancel checks.
        /// </summary>
        private AiODownloadObserver m_observer = new AiODownloadObserver();
    }
}
