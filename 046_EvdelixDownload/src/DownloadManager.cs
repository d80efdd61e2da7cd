/*
 * Picks a downloader for each request, subscribes to its four events and re-raises them with
 * itself as sender. Download and BeginDownload ask for a fresh downloader, while SuspendDownload
 * and CancelDownload reuse the current one. Subscriptions are removed when a downloader finishes
 * or fails, and after every suspend or cancel whether or not that call threw.
 */
using System;
using Evdelix.Utilities;
using Evdelix.Runtime;

namespace Evdelix.Download
{
	public sealed class DownloadManager
	{
        #region private fields
        IDownloader m_downloader = null;
        #endregion

        #region public properties
		public event DownloadStartedEventHandler DownloadStarted;
		public event DownloadProgressEventHandler DownloadProgress;
		public event DownloadFinishedEventHandler DownloadFinished;
		public event DownloadErrorEventHandler DownloadError;

		// event relay methods
		private void OnDownloadStarted(object sender, DownloadEventArgs e)
		{
			// Each relay checks for subscribers first, because invoking an event that has none
			// would throw NullReferenceException.
			if (this.DownloadStarted != null) { DownloadStarted(this, e); }
		}

		private void OnDownloadFinished(object sender, DownloadEventArgs e)
		{
			if (this.DownloadFinished != null) { DownloadFinished(this, e); }
			// Finishing and failing end a download, so the manager detaches from that downloader
			// here. Start and progress events leave the subscription in place.
			if (sender is IDownloader) { UnHookEvents(sender as IDownloader); }
		}

		private void OnDownloadProgress(object sender, DownloadProgressEventArgs e)
		{
			if (this.DownloadProgress != null) { DownloadProgress(this, e); }
		}

		private void OnDownloadError(object sender, DownloadErrorEventArgs e)
		{
			if (this.DownloadError != null) { DownloadError(this, e); }
			if (sender is IDownloader) { UnHookEvents(sender as IDownloader); }
		}
        #endregion

        #region private methods

        private void HookEvents(IDownloader downloader)
		{
			//event registrations
			downloader.DownloadStarted += new DownloadStartedEventHandler(this.OnDownloadStarted);
			downloader.DownloadProgress += new DownloadProgressEventHandler(this.OnDownloadProgress);
			downloader.DownloadFinished += new DownloadFinishedEventHandler(this.OnDownloadFinished);
			downloader.DownloadError += new DownloadErrorEventHandler(this.OnDownloadError);
		} 

		/// <summary>
		/// Removing a newly built delegate works because delegate equality compares the target and
		/// the method, so it matches the handler added in HookEvents.
		/// </summary>
		private void UnHookEvents(IDownloader downloader)
		{
			// event detach
			downloader.DownloadStarted -= new DownloadStartedEventHandler(this.OnDownloadStarted);
			downloader.DownloadProgress -= new DownloadProgressEventHandler(this.OnDownloadProgress);
			downloader.DownloadFinished -= new DownloadFinishedEventHandler(this.OnDownloadFinished);
			downloader.DownloadError -= new DownloadErrorEventHandler(this.OnDownloadError);
		}
        #endregion

        #region public methods
		public void Download(IJob job, TimeSpan maxWaitTime)
		{			
			// Each download request gets a fresh downloader, and any previous AiO downloader is
			// disposed first.
			IDownloader downloader = GetDownloader(true);

            downloader.Download(job, maxWaitTime);
		}

		public void BeginDownload(IJob job)
		{
			IDownloader downloader = GetDownloader(true);

            downloader.BeginDownload(job);
		}

        public void SuspendDownload(IJob job)
        {
            IDownloader downloader = GetDownloader();
            
            try
            {
                downloader.SuspendDownload(job);

            }
            finally
            {
                // Unhooks even if SuspendDownload throws. Unlike in CancelDownload, the exception
                // still reaches the caller.
                UnHookEvents(downloader);

            }
           
        }

		public void CancelDownload(IJob job)
		{
			IDownloader downloader = GetDownloader();
            
			try
			{
				downloader.CancelDownload(job);
			}
            catch(Exception ex)
            {
                // Cancel failures are logged and swallowed.
                Logger.WriteInfo(this, ex.Message);
                ex.ToString();
            }
			finally
			{
				UnHookEvents(downloader);
			}
		}
        #endregion

        #region private method

        private IDownloader GetDownloader(bool requireNew)
        {
            // The native AiO engine is chosen when the install data flags IsCurrentUserAsSystem or
            // the logged-on user is not an admin. Otherwise a new BITSDownloader is created on
            // every call.
            bool isCurrentUserAsSystem = (bool)Evdelix.Runtime.InstallData.Default.Properties["IsCurrentUserAsSystem"];

            bool isLoggedOnUserAdmin = Inkjet.Utilities.ProcessUtils.IsLoggedOnUserAdmin();

            if (isCurrentUserAsSystem || !isLoggedOnUserAdmin)
            {
                // With requireNew, the previous AiO downloader is disposed, releasing its native
                // engine, before a new one replaces it. Without requireNew, the existing
                // downloader is reused, or created if there is none.
                if (m_downloader != null && requireNew)
                {
                    if (m_downloader is AiODownloader)
                    {
                        AiODownloader aioDownloader = (AiODownloader)m_downloader;
                        aioDownloader.Dispose();
                    }

                    m_downloader = null;
                }

                if (m_downloader == null)
                {
                    m_downloader = new AiODownloader();
                }
            }
            else
            {
                m_downloader = new BITSDownloader();
            }

				// Events are hooked on every call, including the reuse path taken by suspend and
				// cancel.
				HookEvents(m_downloader);		// post: events handled for this downloader				
			
			return m_downloader;
        }

        private IDownloader GetDownloader()
        {
            return GetDownloader(false);
        }
        #endregion
    }
}
