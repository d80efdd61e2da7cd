using System;
using System.IO;
using Microsoft.Win32;
using Inkjet.Configuration;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// The logging facade. Each entry goes through the filters and the writer of the current
	/// <see cref="LogPolicy"/>. A program sets the policy with EnterLoggingStage (its log file
	/// and its registry key); before that, the writer named by the LogWriters setting writes to
	/// the default log file.
	/// </summary>
	public class LoggerManager
	{
		/// <summary>
		/// Per-program settings: HKCU\&lt;SoftwareRegKeyPath&gt;\Logging ("Logging Path") and its
		/// sub-key named by the program ("Enabled", "Level"), as the installer writes them.
		/// </summary>
		private const string LoggingKey = "Logging";
		private const int DefaultLevel = 1;

		private static LoggerManager m_LoggerManager;
		private static readonly object m_StaticLock = new object();

		[ThreadStatic]
		private static bool m_Writing;

		private readonly object m_ObjectLock = new object();
		private LogPolicy m_Policy;
		private bool m_PolicyLoaded;

		private LoggerManager()
		{
		}

		/// <summary>
		/// Created on first access and reused afterwards.
		/// </summary>
		public static LoggerManager Default
		{
			get
			{
				lock (m_StaticLock)
				{
					if (m_LoggerManager == null)
					{
						m_LoggerManager = new LoggerManager();
					}
					return m_LoggerManager;
				}
			}
		}

		/// <summary>
		/// Creates the shared instance for a program that registers its logging service.
		/// </summary>
		public static LoggerManager CreateSharedInstance(object service)
		{
			return Default;
		}

		#region Logging stage

		/// <summary>
		/// Starts logging to &lt;Logging Path&gt;\logFileName with the settings of the program's
		/// registry key.
		/// </summary>
		public void EnterLoggingStage(string logFileName, LogFileType fileType, string registryKeyName)
		{
			string resolvedName = ProductConfigService.Instance.ResolveString(logFileName);
			bool enabled = true;
			int level = DefaultLevel;
			string logFolder = DefaultLogFolder;

			try
			{
				string path = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
				using (RegistryKey loggingKey = Registry.CurrentUser.OpenSubKey(Path.Combine(path, LoggingKey)))
				{
					if (loggingKey != null)
					{
						logFolder = Convert.ToString(loggingKey.GetValue("Logging Path", logFolder));
						using (RegistryKey programKey = loggingKey.OpenSubKey(registryKeyName ?? string.Empty))
						{
							if (programKey != null)
							{
								enabled = Convert.ToInt32(programKey.GetValue("Enabled", 1)) != 0;
								level = Convert.ToInt32(programKey.GetValue("Level", DefaultLevel));
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// Unreadable settings leave the defaults.
			}

			SetPolicy(enabled, level, fileType, Path.Combine(logFolder, resolvedName));
		}

		/// <summary>
		/// Closes the log file of the current stage.
		/// </summary>
		public void ExitLoggingStage()
		{
			lock (m_ObjectLock)
			{
				if (m_Policy != null)
				{
					m_Policy.Dispose();
				}
				m_Policy = null;
				m_PolicyLoaded = true;
			}
		}

		private static string DefaultLogFolder
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
									ProductConfigService.Instance.GetStringValue("DefaultLogFolder", string.Empty));
			}
		}

		private void SetPolicy(bool enabled, int level, LogFileType fileType, string logFilename)
		{
			lock (m_ObjectLock)
			{
				if (m_Policy != null)
				{
					m_Policy.Dispose();
					m_Policy = null;
				}
				m_PolicyLoaded = true;
				try
				{
					m_Policy = new LogPolicy(enabled, level, fileType, logFilename);
				}
				catch (Exception)
				{
					// A log that cannot be opened must not stop the program.
				}
			}
		}

		/// <summary>
		/// The policy used before any stage: the first writer of the LogWriters setting.
		/// </summary>
		private void LoadDefaultPolicy()
		{
			LogFileType fileType = LogFileType.Html;
			var writers = Properties.Settings.Default.LogWriters;
			string writer = (writers != null && writers.Count > 0) ? writers[0] : "HtmlLogWriter";
			if (writer == "PlainTextWriter")
				fileType = LogFileType.Txt;
			else if (writer == "XMLWriter")
				fileType = LogFileType.Xml;
			SetPolicy(true, DefaultLevel, fileType, Path.Combine(DefaultLogFolder, AppInfo.ProductBase));
		}

		#endregion

		#region Writing

		public void WriteLog(string message, int priority, LogCategory category, object sender)
		{
			// A writer that logs while it is being built or written re-enters here; that
			// entry is dropped.
			if (m_Writing)
				return;
			m_Writing = true;
			try
			{
				lock (m_ObjectLock)
				{
					if (!m_PolicyLoaded)
					{
						LoadDefaultPolicy();
					}
					LogPolicy policy = m_Policy;
					if (policy == null || policy.Writer == null)
						return;

					LogEntry entry = new LogEntry(message, priority, category, sender);
					foreach (ILogFilter filter in policy.Filters)
					{
						if (!filter.Filter(entry))
							return;
					}
					policy.Writer.WriteLog(entry);
				}
			}
			catch (Exception)
			{
				// The logger never affects the program.
			}
			finally
			{
				m_Writing = false;
			}
		}

		public void WriteLog<TLevel, TCategory>(string message, TLevel level, TCategory category, object sender = null)
			where TLevel : struct, Enum
			where TCategory : struct, Enum
		{
			WriteLog(message, ToPriority(level, category), ToCategory(level, category), sender);
		}

		public void WriteLog<TLevel>(string message, TLevel level, object sender = null)
			where TLevel : struct, Enum
		{
			WriteLog(message, ToPriority(level), ToCategory(level), sender);
		}

		public void WriteException(Exception exception, int priority, object sender)
		{
			WriteLog(ExceptionFormatter.FormatMessage(exception), priority, LogCategory.EXCEPTION, sender);
		}

		public void WriteException<TLevel>(Exception exception, TLevel level, object sender = null)
			where TLevel : struct, Enum
		{
			LogCategory category = IsCategory(typeof(TLevel)) ? ToCategory(level) : LogCategory.EXCEPTION;
			WriteLog(ExceptionFormatter.FormatMessage(exception), ToPriority(level), category, sender);
		}

		public void WriteException(Exception exception, object sender = null)
		{
			WriteException(exception, 3, sender);
		}

		public static void Write(string message, int priority, LogCategory category, object sender = null)
		{
			Default.WriteLog(message, priority, category, sender);
		}

		public static void Write<TLevel, TCategory>(string message, TLevel level, TCategory category, object sender = null)
			where TLevel : struct, Enum
			where TCategory : struct, Enum
		{
			Default.WriteLog(message, level, category, sender);
		}

		public static void Write<TLevel>(string message, TLevel level, object sender = null)
			where TLevel : struct, Enum
		{
			Default.WriteLog(message, level, sender);
		}

		public static void Write(Exception exception, int priority, object sender = null)
		{
			Default.WriteException(exception, priority, sender);
		}

		public static void Write<TLevel>(Exception exception, TLevel level, object sender = null)
			where TLevel : struct, Enum
		{
			Default.WriteException(exception, level, sender);
		}

		public static void Write(Exception exception, object sender = null)
		{
			Default.WriteException(exception, sender);
		}

		public static void Write(Exception exception, string message, int priority, object sender = null)
		{
			Default.WriteLog(message + Environment.NewLine + ExceptionFormatter.FormatMessage(exception),
							 priority, LogCategory.EXCEPTION, sender);
		}

		public static void Write<TLevel>(Exception exception, string message, TLevel level, object sender = null)
			where TLevel : struct, Enum
		{
			LogCategory category = IsCategory(typeof(TLevel)) ? ToCategory(level) : LogCategory.EXCEPTION;
			Default.WriteLog(message + Environment.NewLine + ExceptionFormatter.FormatMessage(exception),
							 ToPriority(level), category, sender);
		}

		#endregion

		#region Level and category names

		private static bool IsCategory(Type type)
		{
			return type == typeof(LogCategory) || type == typeof(LoggingCategory)
				|| type == typeof(LogCategories) || type == typeof(LogSource)
				|| type == typeof(Category) || type == typeof(LoggingFlags);
		}

		private static bool IsLevel(Type type)
		{
			return !IsCategory(type) && type != typeof(LogFlag2);
		}

		/// <summary>
		/// A level name's value is the priority; a category gives the priority of its level.
		/// </summary>
		private static int ToPriority(Enum level)
		{
			if (IsLevel(level.GetType()))
				return Convert.ToInt32(level);
			switch (ToCategory(level))
			{
				case LogCategory.DEBUG:
					return 1;
				case LogCategory.INFO:
					return 2;
				case LogCategory.WARNING:
					return 3;
				default:
					return 4;
			}
		}

		/// <summary>
		/// A category name's value is a LogCategory; a level gives the category of its priority.
		/// </summary>
		private static LogCategory ToCategory(Enum level)
		{
			if (IsCategory(level.GetType()))
				return (LogCategory)Convert.ToInt32(level);
			switch (Convert.ToInt32(level))
			{
				case 1:
					return LogCategory.DEBUG;
				case 3:
					return LogCategory.WARNING;
				case 4:
					return LogCategory.ERROR;
				default:
					return LogCategory.INFO;
			}
		}

		// With two names the level comes first and the category second; where the first is
		// the only category given (LogCategory.Error, LogPriority.High) the roles swap.
		private static int ToPriority(Enum level, Enum category)
		{
			if (!IsLevel(level.GetType()) && IsLevel(category.GetType()))
				return ToPriority(category);
			return ToPriority(level);
		}

		private static LogCategory ToCategory(Enum level, Enum category)
		{
			return IsCategory(category.GetType()) ? ToCategory(category) : ToCategory(level);
		}

		#endregion
	}
}
