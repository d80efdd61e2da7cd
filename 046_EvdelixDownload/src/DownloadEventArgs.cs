/*
 * Event argument types raised by downloaders and relayed by DownloadManager. Start and finish
 * events carry the job, progress events carry byte and file counts, and error events carry a
 * reason together with an exception.
 */
using System;

namespace Evdelix.Download
{
    public class DownloadEventArgs : EventArgs
    {
        #region public read only fields

        public readonly IJob Job;

        #endregion

        #region constructor

        public DownloadEventArgs(IJob job)
        {
            Job = job;
        }
        #endregion
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        // private fields

        private long m_totalSize;
        private long m_downloadedSize;
        private int m_totalFiles;
        private int m_downloadedFiles;

        #region public read only properties

        public long TotalSize
        {
            get { return m_totalSize; }
        }

        public long DownloadedSize
        {
            get { return m_downloadedSize; }
        }

        public int TotalFiles
        {
            get { return m_totalFiles; }
        }

        public int DownloadedFiles
        {
            get { return m_downloadedFiles; }
        }
        #endregion

        #region public read/write properties

        /// <summary>
        /// Cancel is the only writable member, so a progress handler can set it. Every other value
        /// is fixed by the constructor.
        /// </summary>
        bool m_cancel = false;
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Sizes come first and file counts second. AiODownloader passes byte counts cast from
        /// ulong.
        /// </summary>
        public DownloadProgressEventArgs(long totalSize, long downloadedSize, int totalFiles, int downloadedFiles)
        {
            m_totalSize = totalSize;
            m_downloadedSize = downloadedSize;
            m_totalFiles = totalFiles;
            m_downloadedFiles = downloadedFiles;
        }
        #endregion
    }

    public class DownloadErrorEventArgs : EventArgs
    {
        // private fields
        private DownloadErrorReason m_reason;
        private Exception m_exception;

        #region public read only properties

        public Exception Exception { get { return m_exception; } }
        public DownloadErrorReason Reason { get { return m_reason; } }
        #endregion

        #region constructor

        /// <summary>
        /// When raised by AiODownloader, ex is an AiODownloadException that carries the native
        /// error code in Code.
        /// </summary>
        public DownloadErrorEventArgs(DownloadErrorReason reason, Exception ex)
        {
            m_reason = reason;
            m_exception = ex;
        }
        #endregion
    }
}
