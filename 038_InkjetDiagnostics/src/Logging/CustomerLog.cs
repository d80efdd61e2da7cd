using System;

namespace Inkjet.Diagnostics.Logging
{
    public interface ILogFilter
    {
        /// <summary>
        /// Decides per entry whether the entry passes the filter.
        /// </summary>
        bool Filter(LogEntry logEntry);

    }
	/// <summary>
	/// LogCategory Incidates the meaning of the log.
	/// </summary>
	[Flags]
    public enum LogCategory
    {
        /// <summary>
        /// Values rise from NONE (-3) to DEBUG (2), so numeric comparison orders the categories by
        /// this sequence.
        /// </summary>
        NONE = -3,
        ERROR = -2,
        EXCEPTION = -1,
        WARNING = 0,
        INFO = 1,
        DEBUG = 2,
    }

    /// <summary>
    /// No values are set explicitly, so the formats are numbered 0 to 2 in declaration order.
    /// </summary>
    public enum LogFileType
    {
        Html,
        Txt,
        Xml,
    }
}
