/*
 * Appends log entries as HTML paragraphs to a file styled by a Format.css, which is copied from an
 * embedded resource into the log's folder. The constructor validates the path, creates the folder
 * and stylesheet, and opens one shared-access FileStream with a UTF-8 writer. A newly created file
 * also gets an HTML head and a product header entry. Each WriteLog takes the base class mutex and
 * rotates the file once it exceeds 2 MiB, copying it to a .bak file and starting over. It then
 * appends at the current end and flushes. Failures while writing are swallowed so they do not
 * reach WriteLog's caller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using Inkjet.Configuration;

namespace Inkjet.Diagnostics.Logging
{
	public class HtmlLogWriter : AbstractLogWriter
	{
		/// <summary>
		/// The default folder is the machine-wide application data folder combined with a folder
		/// name from product configuration.
		/// </summary>
		private static readonly string m_DefaultLogPath
			= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
							ProductConfigService.Instance.GetStringValue("DefaultLogFolder", string.Empty));

		private static readonly string m_CSSFileName = "Format.css";
		/// <summary>
		/// 2 * 1024 * 1024 = 2,097,152 bytes; a file strictly larger than this is rotated on the
		/// next write.
		/// </summary>
		private static readonly long m_MaxLogSize = 2 * 1024 * 1024;
		private static readonly string m_DefaultLogFileName = AppInfo.ProductBase + ".html";

		private string m_LogFileFullPath;
		private FileStream m_LogStream;
		private StreamWriter m_LogWriter;


		public HtmlLogWriter()
			: this(Path.Combine(m_DefaultLogPath, m_DefaultLogFileName))
		{
		}

		public HtmlLogWriter(string logFilepath)
			: base(logFilepath)
		{
			// These checks run after the base constructor, so the base receives the untrimmed path
			// while this writer opens the trimmed one.
			if (logFilepath == null)
				throw new ArgumentNullException("logFilepath");

			logFilepath = logFilepath.Trim();
			if (logFilepath.Length == 0)
				throw new ArgumentException("logFilepath is empty or trimmed empty.", "logFilepath");
			m_LogFileFullPath = logFilepath;
			InitializeLogWriting();
		}


		public override void WriteLog(LogEntry logEntry)
		{
			// A null entry is ignored without taking the mutex.
			if (logEntry == null)
				return;

			// If the mutex cannot be obtained, the entry is dropped rather than written.
			bool mutexObtained = ObtainMutex();
			if (!mutexObtained)
				return ;
			// Rotation runs while the mutex is held but outside the try below; it catches its own
			// failures, so a file that cannot be backed up is simply appended to.
			CheckFileSize();
			try
			{
				// WriteLog already holds the mutex here; FlushWriter takes it and releases it once
				// more around the flush.
				FlushWriter();
				StringBuilder builder = new StringBuilder();
				string cssClass = GetCSSClass(logEntry.Category);
				builder.AppendLine(string.Format("<p class='{0}'>", cssClass));

				string category = logEntry.GetCategory();
				// Gives a bold line of priority in brackets, long date, long time and category
				// text, using the time of writing rather than a time stored in the entry.
				builder.AppendLine(string.Format("  <b>[{0}] {1} {2} - {3}</b>",
					logEntry.Priority,
					DateTime.Now.ToLongDateString(),
					DateTime.Now.ToLongTimeString(),
					category));
				builder.AppendLine("  <br/>");

				// Sender and message are escaped so that markup characters in them cannot break
				// the page.
				string sender = (logEntry.Sender != null) ? logEntry.Sender.ToString() : "NULL";
				sender = SubstituteCharsForHtml(sender);
				builder.AppendLine(string.Format("  Sender: {0}", sender));
				builder.AppendLine("  <br/>");

				string message = logEntry.LogMessage ?? string.Empty;
				message = SubstituteCharsForHtml(message);
				builder.AppendLine(string.Format("  {0}", message));

				builder.AppendLine("  <br/>");

				builder.AppendLine("</p>");

				// Seeks to the current end because the file is shared for read and write and may
				// have grown through another handle or been cut by rotation.
				m_LogStream.Seek(0, SeekOrigin.End);
				m_LogWriter.Write(builder);
				FlushWriter();
			}
			catch (Exception e) //ex
			{
				//caught all exception and ignore, because the logger should not affect
				//the main process of the programme
			}
			finally
			{
				ReleaseMutex();
			}
		}


		//init 
		private void InitializeLogWriting()
		{
			// Directory is null only for a path with no parent, such as a drive root.
			FileInfo logFileInfo = new FileInfo(m_LogFileFullPath);
			if (logFileInfo.Directory == null)
				throw new ArgumentException(string.Format("Invalid log file path: " + m_LogFileFullPath));
			if (!logFileInfo.Directory.Exists)
			{
				// For a newly created folder, permissions are granted on the log path; a failure
				// is logged at DEBUG level and does not stop initialisation.
				logFileInfo.Directory.Create();
				try
				{
					FileSecurityUtil.GrantUsersFullControl(m_LogFileFullPath);
				}
				catch (Exception ex)
				{
					LoggerManager.Write(ex.ToString(), 3, LogCategory.DEBUG, this);
				}
			}

			// The stylesheet is placed next to the log before the file is opened and given its
			// head, which links format.css.
			CreateCSSFile();
			OpenWriter();
		}


		//create css
		private void CreateCSSFile()
		{
			FileInfo logFileInfo = new FileInfo(m_LogFileFullPath);
			string cssFileName = Path.Combine(logFileInfo.DirectoryName, m_CSSFileName);
			// An existing stylesheet is kept as it is and never overwritten.
			if (File.Exists(cssFileName))
				return;

			using (Stream targetStream = File.Create(cssFileName))
			{
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                if (myAssembly == null)
                    return;

				using (Stream sourceStream = myAssembly.GetManifestResourceStream("Inkjet.Diagnostics.Logging.CSS.Format.css"))
				{
					// If the resource is missing, the file created above is left empty.
					if (sourceStream == null)
						return;
					// Copies in 2048-byte chunks until Read returns 0.
					byte[] bytes = new byte[2048];
					while (true)
					{
						int count = sourceStream.Read(bytes, 0, 2048);
						if (count == 0)
							break;
						targetStream.Write(bytes, 0, count);
					}
				}
			}

			try
			{
				FileSecurityUtil.GrantUsersFullControl(cssFileName);
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex.ToString(), 3, LogCategory.DEBUG, this);
			}
		}


		//open writer
		private void OpenWriter()
		{
			ObtainMutex();
			try
			{
				if (m_LogWriter != null)
					return;
				// Checked before the stream is opened, because OpenOrCreate creates the file and a
				// new file could no longer be told apart afterwards.
				bool exist = File.Exists(m_LogFileFullPath);
				m_LogStream = new FileStream(m_LogFileFullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
				m_LogStream.Seek(0, SeekOrigin.End);
				m_LogWriter = new StreamWriter(m_LogStream, Encoding.UTF8);
				// AutoFlush stays off; every write path calls FlushWriter itself.
				m_LogWriter.AutoFlush = false;

				if (!exist)
				{
					// Only a file created by this call gets the HTML head and header entry; an
					// existing file is appended to.
					InitializeLogFile();
				}
			}
			catch (Exception e) //ex
			{
				//caught all exceptions and ignore, because the logger should not affect the main 
				//process of the programme
			}
			finally
			{
				ReleaseMutex();
			}
		}


		// flush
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


		//close
		private void CloseWriter()
		{
			ObtainMutex();
			if (m_LogWriter == null)
				return;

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


		//init log file
		private void InitializeLogFile()
		{
			ObtainMutex();
			try
			{
				FlushWriter();
				// Cuts the file to zero length so the head starts a fresh document, both for a new
				// file and after rotation.
				m_LogStream.SetLength(0);

				StringBuilder builder = new StringBuilder();
				builder.AppendLine("<head>");
				builder.AppendLine("  <link href='format.css' rel='stylesheet' type='text/css' />");
				builder.AppendLine("  <meta http-equiv='Content-Type' content='text/html; charset=utf-8' />");

				string title = Path.GetFileNameWithoutExtension(m_LogFileFullPath);
				builder.AppendFormat("  <title>{0} File</title>", title);
				builder.AppendLine();
				builder.AppendLine("</head>");
				m_LogWriter.WriteLine(builder);

				FlushWriter();
			}
			catch (Exception e) //ex
			{
				//ignore ex, because the logger should not affect the main process of the software
			}
			finally
			{
				ReleaseMutex();
			}

			// Runs after the mutex is released, because WriteLog obtains it itself; the file is
			// now nearly empty, so WriteLog's size check does not rotate again.
			WriteLogHeader();


			try
			{
				FileSecurityUtil.GrantUsersFullControl(m_LogFileFullPath);
			}
			catch (Exception e)
			{
				LoggerManager.Write(e.ToString(), 3, LogCategory.DEBUG, this);
			}
		}

		private void CreateBackupFile()
		{
			if (!File.Exists(m_LogFileFullPath))
			{
				return;
			}

			try
			{
				// The backup path is the log path plus ".bak"; File.Copy overwrites any earlier
				// backup, so only one copy is kept.
				string destFileName = m_LogFileFullPath + ".bak";
				File.Copy(m_LogFileFullPath, destFileName, true);
                try
                {
                    FileSecurityUtil.GrantUsersFullControl(destFileName);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.DEBUG, this);
                }
			}
			catch (Exception exception)
			{
				//passed on so the caller keeps the current log when no backup was made
				throw;
			}
		}

		private string GetCSSClass(LogCategory category)
		{
			// Each category maps to a paragraph class; a category not listed gets "default".
			switch (category)
			{
				case LogCategory.DEBUG:
					return "debug";

				case LogCategory.INFO:
					return "info";

				case LogCategory.WARNING:
					return "warning";

				case LogCategory.EXCEPTION:
					return "exception";

				case LogCategory.ERROR:
					return "error";

				default:
					return "default";
			}
		}

		private void CheckFileSize()
		{
			try
			{
				FileInfo fileInfo = new FileInfo(m_LogFileFullPath);
				if (!fileInfo.Exists || fileInfo.Length <= m_MaxLogSize)
				{
					return;
				}
				// The backup is made first; if copying throws, the catch below skips
				// InitializeLogFile and the full log is not truncated.
				CreateBackupFile();
				InitializeLogFile();
			}
			catch (Exception e)
			{
				//caught all exception, ignores
			}
		}

		private string SubstituteCharsForHtml(string originString)
		{
			// "&" must be replaced first. Otherwise the entities added by later lines would be
			// escaped again, e.g. "<" → "&lt;" → "&amp;lt;".
			originString = originString.Replace("&", "&amp;");
			originString = originString.Replace("<", "&lt;");
			originString = originString.Replace(">", "&gt;");
			originString = originString.Replace("'", "&apos;");
			originString = originString.Replace("\"", "&quot;");
			// Spaces become &nbsp; so that runs of spaces and indentation survive HTML whitespace
			// collapsing.
			originString = originString.Replace(" ", "&nbsp;");
			// Windows line breaks are replaced before bare "\n", so "a\r\nb" becomes "a<br/>b"
			// with no stray "\r".
			originString = originString.Replace(Environment.NewLine, "<br/>");
			originString = originString.Replace("\n", "<br/>");

			return originString;
		}

		private void WriteLogHeader()
		{
			FileInfo fileInfo = new FileInfo(Application.ExecutablePath);
			// For an executable at ...\Tool.exe this gives "Tool".
			string productName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("Product Name: " + productName);
			builder.AppendLine("Product Version: " + Application.ProductVersion);
			builder.AppendLine("Application Location: " + Application.ExecutablePath);

			// Written as priority 1, INFO, so the header passes through the same formatting as any
			// entry.
			LogEntry header = new LogEntry(builder.ToString(), 1, LogCategory.INFO, this);
			WriteLog(header);
		}
		
		protected override void Dispose(bool disposing)
		{
			// Closing the writer and base disposal both happen under m_ObjectLock, and CloseWriter
			// also takes the mutex.
			lock(m_ObjectLock)
			{
				CloseWriter();
				base.Dispose(disposing);
			}
		}
	}
}
