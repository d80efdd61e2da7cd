/*
 * Appends the ToString text of each entry to a UTF-16 text file opened with shared read/write
 * access. By default the file has a fixed name in the user's local application data folder. The
 * constructor opens the file and writes a product header entry, so every new writer adds a header
 * to the existing log. WriteLog takes the base mutex, rotates past 2 MiB into a single .bak copy,
 * appends at the end and flushes. Failures inside WriteLog are swallowed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Inkjet.Diagnostics.Logging
{
	public class PlainTextWriter : AbstractLogWriter
	{
		private static readonly string DefaultLogPath
			= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

		/// <summary>
		/// 2,097,152 bytes; a larger file is rotated on the next write.
		/// </summary>
		private static readonly long m_MaxLogSize = 2 * 1024 * 1024;

		private static readonly string DefaultLogFilename
			= "HomeCenterLog-589E9AB3A4E2.log";


		private string m_LogPath;
		private FileStream m_LogStream;
		private StreamWriter m_LogWriter;


		public PlainTextWriter()
            : this(Path.Combine(DefaultLogPath, DefaultLogFilename))
        {
        }

		public PlainTextWriter(string logPath)
			: base(logPath)
		{
			m_LogPath = logPath;
			// OpenWriter must run before WriteLogHeader, which writes through the stream it
			// creates; if opening fails, the fields stay null and the header write fails inside
			// WriteLog's try.
			OpenWriter();
			WriteLogHeader();
		}

		public string LogPath
		{
			get { return m_LogPath; }
		}

        public override void WriteLog(LogEntry logEntry)
        {
			// A null entry throws at ToString inside the try below and is dropped silently.
			bool mutexObtained = ObtainMutex();
			if (!mutexObtained)
				return;

			CheckFileSize();
			try
			{
                FlushWriter();
                // The stream is not positioned when opened, so this seek is what makes each write
                // append instead of overwriting the start of an existing file.
                m_LogStream.Seek(0, SeekOrigin.End);

				string message = logEntry.ToString();
				m_LogWriter.WriteLine(message);
				FlushWriter();
			}
			catch (Exception e) //ex
			{
                //一切的异常都捕获，不让LOG对软件有any "不好"的影响
			}
            finally
            {
                ReleaseMutex();
            }
        }


		private void CheckFileSize()
		{
			try
			{
				FileInfo fileInfo = new FileInfo(m_LogPath);
				if (!fileInfo.Exists || fileInfo.Length <= m_MaxLogSize)
				{
					return;
				}

				// If the backup throws, the catch below skips truncation and the log keeps
				// growing. Otherwise the same stream is cut to zero and a fresh header is written,
				// and that nested WriteLog sees a small file and does not rotate again.
				CreateBackupFile();
				m_LogStream.SetLength(0);
				WriteLogHeader();
			}
			catch (Exception exception)
			{
				//caught all exception, ignores
			}
		}
        private void OpenWriter()
        {
            ObtainMutex();
			try
			{
                if (m_LogWriter != null)
                    return;
                m_LogStream = new FileStream(m_LogPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                // Encoding.Unicode is UTF-16 little-endian, so each character takes at least two
                // bytes toward the size limit.
                m_LogWriter = new StreamWriter(m_LogStream, Encoding.Unicode);

                try
                {
                    // A permission failure is logged at DEBUG level through the shared logger and
                    // does not stop the file from opening.
                    FileSecurityUtil.GrantUsersFullControl(m_LogPath);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e.ToString(), 3, LogCategory.DEBUG, this);
                }
            }
            catch (Exception e)
			{
				//caught all exceptions and ignore, because the logger should not affect the main 
				//process of the programme
			}
			finally
			{
				ReleaseMutex();
			}
        }
        private void FlushWriter()
        {
			ObtainMutex();
			try
			{
				m_LogWriter.Flush();
				m_LogStream.Flush();
			}
			finally
			{
				ReleaseMutex();
			}
        }
        private void CloseWriter()
        {
			// If the writer is already closed or was never opened, there is nothing to release and
			// the mutex is not taken.
			if (m_LogWriter == null)
				return;
			
			ObtainMutex();
			try
			{
				m_LogWriter.Close();
			}
			catch
			{
			}
			finally
			{
				m_LogWriter = null;
				ReleaseMutex();
			}
		}

        private void CreateBackupFile()
        {
            if (!File.Exists(m_LogPath))
            {
                return;
            }

            try
            {
                string destFileName = m_LogPath + ".bak";
                // The backup is the log path plus ".bak", overwritten on each rotation, so only
                // the latest full log is kept.
                File.Copy(m_LogPath, destFileName, true);
                try
                {
                    FileSecurityUtil.GrantUsersFullControl(destFileName);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e.ToString(), 3, LogCategory.DEBUG, this);
                }
            }
            catch (Exception exception)
            {
                //passed on so the caller keeps the current log when no backup was made
                throw;
            }
        }

		private void WriteLogHeader()
		{
			FileInfo fileInfo = new FileInfo(Application.ExecutablePath);
			string productName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("Product Name: " + productName);
			builder.AppendLine("Product Version: " + Application.ProductVersion);
			builder.AppendLine("Application Location: " + Application.ExecutablePath);

			LogEntry header = new LogEntry(builder.ToString(), 1, LogCategory.INFO, this);
			WriteLog(header);
		}
		
		protected override void Dispose(bool disposing)
		{
			// Only the closing runs under m_ObjectLock; base disposal runs after the lock is
			// released.
			lock (m_ObjectLock)
			{
				CloseWriter();
			}
			base.Dispose(disposing);
		}
	}
}
