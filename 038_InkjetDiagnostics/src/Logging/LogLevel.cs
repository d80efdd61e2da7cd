namespace Inkjet.Diagnostics.Logging
{
	// The severity argument of LoggerManager.Write/WriteLog is the entry's priority, which the
	// PriorityFilter passes from 1 to 4. Callers spell it under the names below; every member's
	// value is that priority (1 debug/trace, 2 information, 3 warning, 4 error/critical), so a
	// caller's "(int)LoggingLevel.Error" is a valid priority too.

	public enum LogLevel
	{
		Debug = 1, DEBUG = 1, Trace = 1, Verbose = 1,
		Info = 2, Information = 2, INF = 2, Normal = 2,
		Warning = 3, WARNING = 3, Warn = 3, Warnning = 3,
		Error = 4, ERROR = 4, Fatal = 4, FatalError = 4,
	}

	public enum LogPriority
	{
		Low = 1,
		Normal = 2, Medium = 2, Unknown = 2, Informational = 2,
		High = 3, HIGH = 3, HIGH_PRIORITY = 3, Warning = 3,
		Critical = 4, Error = 4,
	}

	public enum LogType
	{
		Debug = 1,
		Info = 2, SETTINGS = 2, CONTROL = 2,
		Warning = 3,
		Error = 4, Unhandled = 4, Critical = 4,
	}

	public enum LoggingLevel
	{
		debug = 1, Debug = 1,
		Normal = 2, Information = 2, info = 2,
		Warn = 3, Warning = 3,
		Error = 4, Critical = 4,
	}

	public enum LogSeverity
	{
		Info = 2, Information = 2,
		Warning = 3,
		Error = 4,
	}

	public enum LogSeverityLevel
	{
		Warning = 3,
		Error = 4,
	}

	public enum Severity
	{
		DEBUG = 1,
		Information = 2,
		Warning = 3,
		Error = 4, Critical = 4,
	}

	public enum LogVerbosity
	{
		LV2 = 2,
		LV3 = 3,
	}

	public enum Verbosity
	{
		level3 = 3,
	}

	public enum DiagnosticsFlag
	{
		Exception = 4,
	}

	public enum Priority
	{
		High = 3,
		Critical = 4,
	}

	public enum LoggerPriority
	{
		High = 3,
		Highest = 4,
	}

	public enum LogLevels
	{
		Debug = 1,
		Error = 4, ERROR = 4,
	}

	public enum LoggerLevel
	{
		Error = 4, Fatal = 4,
	}

	public enum LogPriorityID
	{
		CRITICAL = 4, FAILED = 4,
	}

	public enum LogEventType
	{
		Warning = 3,
		Emergency = 4,
	}

	public enum LoggerIndex
	{
		DEFAULT = 2,
	}

	public enum LogMask
	{
		Error = 4,
	}

	public enum Log_Type
	{
		Error = 4,
	}

	public enum LoggerSeverity
	{
		Error = 4,
	}

	// Category names: their values are LogCategory values.

	public enum Category
	{
		Basic = LogCategory.INFO, Information = LogCategory.INFO,
		Warning = LogCategory.WARNING,
		Exception = LogCategory.EXCEPTION,
		Error = LogCategory.ERROR,
	}

	public enum LoggingFlags
	{
		UserInterface = LogCategory.INFO,
	}

	public enum LoggingCategory
	{
		Error = LogCategory.ERROR,
		Software = LogCategory.INFO,
	}

	public enum LogCategories
	{
		UI = LogCategory.INFO,
	}

	public enum LogSource
	{
		Application = LogCategory.INFO,
	}

	public enum LogArea
	{
		Media = LogCategory.INFO,
	}

	/// <summary>
	/// Passed as a priority ("(int)CoreLogCategory.Media"), so its value is one.
	/// </summary>
	public enum CoreLogCategory
	{
		Media = 2,
	}

	/// <summary>
	/// A flag passed beside the category; it changes neither priority nor category.
	/// </summary>
	[System.Flags]
	public enum LogFlag2
	{
		Unclassified = 0,
		UploadingData = 1,
	}
}
