using System;

namespace Evdelix.Download
{
    public delegate void DownloadStartedEventHandler(object sender, DownloadEventArgs e);
    public delegate void DownloadFinishedEventHandler(object sender, DownloadEventArgs e);
    public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);
    public delegate void DownloadErrorEventHandler(object sender, DownloadErrorEventArgs e);

    public enum JobPriority
    {
        /// <summary>
        /// The only priority. BITSDownloader runs every job at normal priority anyway.
        /// </summary>
        Normal
    }

    public enum DownloadErrorReason
    {
        /// <summary>
        /// In BITSDownloader, ClientError covers failures on this machine: setup, or an exception
        /// while polling.
        /// </summary>
        ClientError,
        /// <summary>
        /// In BITSDownloader, ServerError means the BITS job reached the error or cancelled state.
        /// </summary>
        ServerError
    }

    public enum ComponentDonwloadStatus
    {
        Completed,
        InCompleted,
        NeverDownload
    }

    /// <summary>
    /// A download engine.
    /// </summary>
    public interface IDownloader
    {
        event DownloadStartedEventHandler DownloadStarted;
        event DownloadProgressEventHandler DownloadProgress;
        event DownloadFinishedEventHandler DownloadFinished;
        event DownloadErrorEventHandler DownloadError;

        /// <summary>
        /// In BITSDownloader this blocks for at most maxWaitTime. The BeginDownload forms return
        /// once the job has started.
        /// </summary>
        void Download(IJob job, TimeSpan maxWaitTime);
        void BeginDownload(IJob job);
        void BeginDownload(IJob job, JobPriority priority);
        void SuspendDownload(IJob job);
        void CancelDownload(IJob job);
    }

    /// <summary>
    /// A download failed.
    /// </summary>
    public class DownloadException : Exception
    {
        public DownloadException() : base() { }
        public DownloadException(string message) : base(message) { }
        public DownloadException(string message, Exception ex) : base(message, ex) { }
    }
}
