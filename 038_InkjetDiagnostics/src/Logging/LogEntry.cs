using System;

namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// One log entry: the message, its priority (1 to 4), its category, the sender and the time
	/// it was made.
	/// </summary>
	public class LogEntry
	{
		private readonly string m_LogMessage;
		private readonly int m_Priority;
		private readonly LogCategory m_Category;
		private readonly object m_Sender;
		private readonly DateTime m_Time;

		public LogEntry(string logMessage, int priority, LogCategory category, object sender)
		{
			m_LogMessage = logMessage;
			m_Priority = priority;
			m_Category = category;
			m_Sender = sender;
			m_Time = DateTime.Now;
		}

		public string LogMessage
		{
			get { return m_LogMessage; }
		}

		public int Priority
		{
			get { return m_Priority; }
		}

		public LogCategory Category
		{
			get { return m_Category; }
		}

		public object Sender
		{
			get { return m_Sender; }
		}

		public DateTime Time
		{
			get { return m_Time; }
		}

		/// <summary>
		/// The name of the category's level (NONE, ERROR, EXCEPTION, WARNING, INFO, DEBUG), or
		/// its number when it is none of them.
		/// </summary>
		public string GetCategory()
		{
			switch (m_Category)
			{
				case LogCategory.NONE: return "NONE";
				case LogCategory.ERROR: return "ERROR";
				case LogCategory.EXCEPTION: return "EXCEPTION";
				case LogCategory.WARNING: return "WARNING";
				case LogCategory.INFO: return "INFO";
				case LogCategory.DEBUG: return "DEBUG";
				default: return ((int)m_Category).ToString();
			}
		}

		/// <summary>
		/// "[priority] date time - CATEGORY - Sender: sender - message", one line per entry.
		/// </summary>
		public override string ToString()
		{
			string sender = (m_Sender != null) ? m_Sender.ToString() : "NULL";
			return string.Format("[{0}] {1} {2} - {3} - Sender: {4} - {5}",
				m_Priority, m_Time.ToShortDateString(), m_Time.ToLongTimeString(),
				GetCategory(), sender, m_LogMessage);
		}
	}
}
