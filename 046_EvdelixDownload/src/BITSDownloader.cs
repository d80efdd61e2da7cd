using System;
using System.Threading;
using Evdelix.Utilities;

namespace Evdelix.Download
{
    /// <summary>
    /// Downloads a job through the Background Intelligent Transfer Service: one BITS job named
    /// after the job, holding all its items; a worker thread follows its progress and raises the
    /// events, and completes the BITS job when every file has arrived.
    /// </summary>
    public class BITSDownloader : DownloaderBase
    {
        /// <summary>
        /// Poll interval in milliseconds, used both by Download's wait and by the monitor thread.
        /// </summary>
        private const int PollInterval = 500;

        private IBackgroundCopyJob m_bitsJob;
        private IJob m_job;
        private volatile bool m_stopped;

        /// <summary>
        /// Blocks until the job stops or maxWaitTime passes. On timeout it returns while the BITS
        /// job keeps running.
        /// </summary>
        public override void Download(IJob job, TimeSpan maxWaitTime)
        {
            BeginDownload(job);
            DateTime deadline = DateTime.Now + maxWaitTime;
            while (!m_stopped && DateTime.Now < deadline)
            {
                Thread.Sleep(PollInterval);
            }
        }

        public override void BeginDownload(IJob job)
        {
            BeginDownload(job, JobPriority.Normal);
        }

        public override void BeginDownload(IJob job, JobPriority priority)
        {
            try
            {
                m_job = job;
                m_stopped = false;
                DownloadChecker.KillPreviousJob(job);

                IBackgroundCopyManager manager = (IBackgroundCopyManager)new BackgroundCopyManager();
                Guid jobId;
                manager.CreateJob(job.JobName, BG_JOB_TYPE.BG_JOB_TYPE_DOWNLOAD, out jobId, out m_bitsJob);
                m_bitsJob.SetDescription(job.JobName);
                // Every BITS job runs at normal priority, whatever priority was passed.
                m_bitsJob.SetPriority(BG_JOB_PRIORITY.BG_JOB_PRIORITY_NORMAL);
                foreach (IJobItem item in job.Items)
                {
                    m_bitsJob.AddFile(item.SourceName, item.TargetName);
                }
                // A new BITS job is created suspended, so all files are added first and nothing
                // transfers until Resume.
                m_bitsJob.Resume();

                OnDownloadStarted(new DownloadEventArgs(job));
                Thread monitor = new Thread(Monitor);
                // A background thread does not keep the process alive.
                monitor.IsBackground = true;
                monitor.Start();
            }
            catch (Exception ex)
            {
                // On a setup failure no monitor thread runs. m_stopped lets Download's wait return
                // at once.
                Logger.WriteError(this, ex.Message);
                m_stopped = true;
                OnDownloadError(new DownloadErrorEventArgs(DownloadErrorReason.ClientError, new DownloadException(ex.Message, ex)));
            }
        }

        public override void SuspendDownload(IJob job)
        {
            // Only the job this downloader started is affected; any other job is ignored.
            if (m_bitsJob != null && job.Equals(m_job))
            {
                // The flag is set before Suspend, so the monitor ends quietly instead of reporting
                // the suspended job.
                m_stopped = true;
                m_bitsJob.Suspend();
            }
        }

        public override void CancelDownload(IJob job)
        {
            if (m_bitsJob != null && job.Equals(m_job))
            {
                m_stopped = true;
                m_bitsJob.Cancel();
            }
        }

        private void Monitor()
        {
            try
            {
                while (!m_stopped)
                {
                    BG_JOB_STATE state;
                    BG_JOB_PROGRESS progress;
                    m_bitsJob.GetState(out state);
                    m_bitsJob.GetProgress(out progress);

                    // Casting a BytesTotal of ulong.MaxValue to long gives -1. BITS reports that
                    // value while the size is unknown.
                    DownloadProgressEventArgs args = new DownloadProgressEventArgs((long)progress.BytesTotal,
                        (long)progress.BytesTransferred, (int)progress.FilesTotal, (int)progress.FilesTransferred);
                    OnDownloadProgress(args);
                    // A progress handler can set Cancel to cancel the BITS job. No finished or
                    // error event follows.
                    if (args.Cancel)
                    {
                        CancelDownload(m_job);
                        return;
                    }

                    // Complete moves the files to their target names; until then BITS keeps them
                    // in temporary files.
                    if (state == BG_JOB_STATE.BG_JOB_STATE_TRANSFERRED)
                    {
                        m_bitsJob.Complete();
                        m_stopped = true;
                        OnDownloadFinished(new DownloadEventArgs(m_job));
                        return;
                    }
                    // Any other state keeps polling, including TRANSIENT_ERROR and SUSPENDED; BITS
                    // itself retries transient errors.
                    if (state == BG_JOB_STATE.BG_JOB_STATE_ERROR || state == BG_JOB_STATE.BG_JOB_STATE_CANCELLED)
                    {
                        m_stopped = true;
                        OnDownloadError(new DownloadErrorEventArgs(DownloadErrorReason.ServerError, new DownloadException("BITS job state " + state)));
                        return;
                    }
                    Thread.Sleep(PollInterval);
                }
            }
            catch (Exception ex)
            {
                // Any COM failure while polling ends monitoring as a client error.
                m_stopped = true;
                OnDownloadError(new DownloadErrorEventArgs(DownloadErrorReason.ClientError, new DownloadException(ex.Message, ex)));
            }
        }

        public override string ToString()
        {
            return "BITSDownloader";
        }
    }
}
