/*
 * Builds the logging pipeline from settings: three filters in a fixed order (enable switch,
 * priority 1 to 4, maximum category) and one writer chosen by file type. Disposing the policy,
 * explicitly or through the finalizer, disposes the writer and clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace Inkjet.Diagnostics.Logging
{
	internal class LogPolicy : IDisposable
	{
		private readonly List<ILogFilter> m_Filters = new List<ILogFilter>();



		public LogPolicy(bool enabled, int logLevel, LogFileType fileType, string logFilename)
		{
			LoadFilters(enabled, logLevel);
			LoadWriters(fileType, logFilename);
		}



		public IList<ILogFilter> Filters
		{
			get { return m_Filters; }
		}

		public AbstractLogWriter Writer { get; private set; }



		private void LoadFilters(bool enabled, int logLevel)
		{
			LogEnableFilter enableFilter = new LogEnableFilter(enabled);
			m_Filters.Add(enableFilter);

			ILogFilter priorityFilter = new PriorityFilter(1, 4, true);
			m_Filters.Add(priorityFilter);

			// Clamps the level to -3..2 before the cast, so 5 becomes 2 and -10 becomes -3;
			// CategoryFilter then passes entries whose category is at or below this value.
			logLevel = Math.Max(logLevel, -3);
			logLevel = Math.Min(logLevel, 2);
			LogCategory category = (LogCategory) logLevel;
			ILogFilter categoryFilter = new CategoryFilter(category, true);
			m_Filters.Add(categoryFilter);
		}

		private void LoadWriters(LogFileType fileType, string logFilename)
		{
			AbstractLogWriter writer;
			// Each known type ensures its extension and creates its writer; an unknown file type
			// leaves Writer null.
			switch (fileType)
			{
				case LogFileType.Html:
					logFilename = EnsureExtension(logFilename, ".html", ".htm");
					writer = new HtmlLogWriter(logFilename);
					break;
				case LogFileType.Txt:
					logFilename = EnsureExtension(logFilename, ".txt");
					writer = new PlainTextWriter(logFilename);
					break;
				case LogFileType.Xml:
					logFilename = EnsureExtension(logFilename, ".xml");
					writer = new XMLWriter(logFilename);
					break;
				default:
					writer = null;
					break;
			}
			// Any earlier writer is disposed before it is replaced, which releases its file.
			if (Writer != null)
			{
				Writer.Dispose();
			}
			Writer = writer;
		}

		private static string EnsureExtension(string filename, params string[] extensions)
		{
			if (extensions.Length == 0)
				return filename;

			// A null filename throws here. Under Html, "log.HTM" is kept, "log" becomes "log.html"
			// and "log.txt" becomes "log.txt.html", because a missing extension gets the first one
			// appended.
			string lowerName = filename.ToLower();

			bool hasExt = false;
			foreach (string ext in extensions)
			{
				if (lowerName.EndsWith(ext.ToLower()))
				{
					hasExt = true;
					break;
				}
			}

			if (!hasExt)
			{
				filename += extensions[0];
			}

			return filename;
		}

		/// <summary>
		/// Reclaim this instance's resource immediately.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// LogPolicy's destructor.
		/// </summary>
		~LogPolicy()
		{
			Dispose(false);
		}

		/// <summary>
		/// Called by the methods Dispose() and the destructor,and collecting the instance's resource.
		/// </summary>
		/// <param name="disposing">the flag indicates whether it's called by the method Dispose() or 
		/// by the instance's destructor.</param>
		protected virtual void Dispose(bool disposing)
		{
			AbstractLogWriter writer = Writer;
			if (writer != null)
			{
				writer.Dispose();
			}
			Writer = null;
		}
	}
}
