using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using Inkjet.Diagnostics.Logging;
using TorraTo.Properties;

namespace TorraTo
{
    /// <summary>
    /// Downloads the updater command file and the firmware binary of one feed entry into
    /// SavePath, one after the other, each under the file name its URL ends with. Reports
    /// progress per file, then ProgressFinished once both are saved, or Error.
    /// </summary>
    public class WebDownloader
    {
        private WebClient m_Client;
        private string m_SavePath = string.Empty;
        private string[] m_Urls;
        private int m_Current;
        private bool m_Cancelled;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler ProgressFinished;
        public event EventHandler<ErrorEventArgs> Error;

        public string SavePath
        {
            get { return m_SavePath; }
            set { m_SavePath = value; }
        }

        public void BeginDownloadFiles(string xmlUrl, string binUrl)
        {
            // The command file always goes first. The binary starts only after the command file
            // completes without error or cancel.
            m_Urls = new string[] { xmlUrl, binUrl };
            m_Current = 0;
            m_Cancelled = false;
            // Each call makes a new client and attaches the handlers to it alone.
            m_Client = new WebClient();
            m_Client.DownloadProgressChanged += Client_DownloadProgressChanged;
            m_Client.DownloadFileCompleted += Client_DownloadFileCompleted;
            DownloadCurrent();
        }

        public void CancelDownloadFiles()
        {
            // The flag is set before CancelAsync, so the completion that cancelling raises reports
            // nothing.
            m_Cancelled = true;
            if (m_Client != null)
            {
                m_Client.CancelAsync();
            }
        }

        private void DownloadCurrent()
        {
            Uri uri = new Uri(m_Urls[m_Current]);
            string target = Path.Combine(m_SavePath, Path.GetFileName(uri.LocalPath));
            LoggerManager.Default.WriteLog("Downloading " + uri + " to " + target, LogLevel.Info, LogCategory.FIRMWARE, this);
            m_Client.DownloadFileAsync(uri, target);
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                // The file number is 1-based, e.g. 2 of 2 for the binary. The percentage is per
                // file and starts again at 0 for the second file.
                string message = string.Format(Resources.WebFileProgress, m_Current + 1, m_Urls.Length);
                ProgressChanged(this, new ProgressChangedEventArgs(message, e.ProgressPercentage));
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled download raises neither Error nor ProgressFinished.
            if (m_Cancelled || e.Cancelled)
            {
                return;
            }
            // After an error the remaining file is not fetched.
            if (e.Error != null)
            {
                if (Error != null)
                {
                    Error(this, new ErrorEventArgs(e.Error.Message));
                }
                return;
            }
            m_Current++;
            if (m_Current < m_Urls.Length)
            {
                DownloadCurrent();
            }
            else if (ProgressFinished != null)
            {
                ProgressFinished(this, EventArgs.Empty);
            }
        }
    }
}
