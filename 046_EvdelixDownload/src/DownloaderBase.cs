/*
 * Abstract base for downloaders: it declares the download operations that subclasses must
 * implement and four progress events. Subclasses raise those events through the protected On*
 * methods, which pass this class instance as the sender to every subscribed handler.
 */
using System;

namespace Evdelix.Download
{
	/// <summary>
	/// Provides a Download class that uses events for progress Reports.
	/// </summary>
	public abstract class DownloaderBase : IDownloader
	{
		#region Members and Events

		// All Events defined
		public event DownloadStartedEventHandler DownloadStarted;

		public event DownloadProgressEventHandler DownloadProgress;

		public event DownloadFinishedEventHandler DownloadFinished;

		public event DownloadErrorEventHandler DownloadError;

		#endregion
		
		#region IDownload Members

		public abstract void Download(IJob job,TimeSpan maxWaitTime);

		public abstract void BeginDownload(IJob job);

		public abstract void BeginDownload(IJob job,JobPriority priority);

		public abstract void SuspendDownload(IJob job);

		public abstract void CancelDownload(IJob job);
		#endregion

		#region Events

		protected void OnDownloadStarted(DownloadEventArgs e)
		{
			// The delegate is copied into a local before the null check, so a handler removed
			// between the check and the call cannot leave a null delegate to be invoked.
			DownloadStartedEventHandler temp = DownloadStarted;

			if (temp != null)
            {
				temp(this, e);
            }
		}

		protected void OnDownloadFinished(DownloadEventArgs e)
		{
			DownloadFinishedEventHandler temp = DownloadFinished;

			if (temp != null)
            {
				temp(this, e);
            }
		}

		protected void OnDownloadProgress(DownloadProgressEventArgs e)
		{
			DownloadProgressEventHandler temp = DownloadProgress;

			if (temp != null)
            {
				temp(this, e);
            }
        }

        /// <summary>
        /// Unlike the other three raisers, this one takes error-specific event args.
        /// </summary>
        protected void OnDownloadError(DownloadErrorEventArgs e)
        {
            DownloadErrorEventHandler temp = DownloadError;

            if(temp != null)
            {
                temp(this,e);
            }
        }
		#endregion
	}
}
