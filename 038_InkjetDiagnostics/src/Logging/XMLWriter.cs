using System;
using System.IO;
using System.Security;
using System.Text;

namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// Writes each entry as one &lt;LogEntry&gt; element on its own line (UTF-8).
	/// </summary>
	public class XMLWriter : AbstractLogWriter
	{
		private readonly string m_LogPath;

		public XMLWriter(string logPath)
			: base(logPath)
		{
			m_LogPath = logPath;
		}

		public override void WriteLog(LogEntry logEntry)
		{
			if (logEntry == null || !ObtainMutex())
				return;
			try
			{
				string sender = (logEntry.Sender != null) ? logEntry.Sender.ToString() : "NULL";
				string line = string.Format("<LogEntry priority=\"{0}\" category=\"{1}\" time=\"{2:s}\" sender=\"{3}\">{4}</LogEntry>",
					logEntry.Priority, logEntry.GetCategory(), logEntry.Time,
					SecurityElement.Escape(sender), SecurityElement.Escape(logEntry.LogMessage ?? string.Empty));
				File.AppendAllText(m_LogPath, line + Environment.NewLine, Encoding.UTF8);
			}
			catch (Exception)
			{
				// The logger should not affect the program.
			}
			finally
			{
				ReleaseMutex();
			}
		}
	}
}
