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

        // Names callers use: each is an alias of the level its meaning calls for. Topic names
        // (Application, Hardware, UI, ...) log at INFO; trace and diagnostic names at DEBUG.
        None = NONE, Cleared = NONE,
        Error = ERROR, Failure = ERROR, Critical = ERROR, ErrorLowest = ERROR,
        Exception = EXCEPTION, HandledException = EXCEPTION, LOCALEXCEPTION = EXCEPTION, DataException = EXCEPTION,
        Warning = WARNING, Warn = WARNING,
        Info = INFO, Information = INFO, Normal = INFO, Norm = INFO, General = INFO, Default = INFO,
        DefaultLog = INFO, Unknown = INFO, Application = INFO, ApplicationManagement = INFO,
        ApplicationPerformance = INFO, ApplicationStatistics = INFO, ActivityLog = INFO, AppLog = INFO,
        SystemLog = INFO, BB = INFO, Business = INFO, Bussiness = INFO, Configuration = INFO,
        Desktop = INFO, Device = INFO, Edit = INFO, Editing = INFO, Engine = INFO, FIRMWARE = INFO,
        FORM_SHOW_HIDE = INFO, File = INFO, Framework = INFO, Hardware = INFO, InnerAction = INFO,
        Install = INFO, Job = INFO, Media = INFO, Performance = INFO, Printer = INFO, Program = INFO,
        Publish = INFO, Receive = INFO, ScanDevice = INFO, ScanService = INFO, Scanning = INFO,
        StartOnce = INFO, StartOperation = INFO, Startup = INFO, System = INFO, TORTAZA = INFO,
        Task = INFO, TroubleShoot = INFO, UI = INFO, Upgrade = INFO, UserApplication = INFO,
        UserInterface = INFO, Utility = INFO, Wia = INFO, Window = INFO, Workflow = INFO,
        Debug = DEBUG, DIAGNOSTIC = DEBUG, Diagnostic = DEBUG, Diagnostics = DEBUG, DebugInformation = DEBUG,
        DebugVital = DEBUG, Trace = DEBUG, TraceCommandDetail = DEBUG, TraceFlow = DEBUG, Verbose = DEBUG,
        MethodArgument = DEBUG, All = DEBUG,
    }

    /// <summary>
    /// No values are set explicitly, so the formats are numbered 0 to 2 in declaration order.
    /// </summary>
    public enum LogFileType
    {
        Html,
        Txt,
        Xml,

        // Names EnterLoggingStage callers pass: the product's writer is HtmlLogWriter (setting
        // LogWriters), so they all name the HTML log; TEXT names the plain-text one.
        TEXT = Txt,
        UsedTime = Html, Shared = Html, Prefix = Html, File = Html, LogFileName = Html,
        USEGILE_SETTING = Html, Log4Net = Html, RollingFile = Html, AppendFile = Html,
    }
}
