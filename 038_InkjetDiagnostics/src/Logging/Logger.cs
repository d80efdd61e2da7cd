using System;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// Short form of <see cref="LoggerManager"/>: a message (with its sender, and a success
	/// flag: 0 failed, otherwise succeeded) or an exception.
	/// </summary>
	public static class Logger
	{
		public static void Log(string message)
		{
			// Plain messages always log at level 2 under INFO, with no sender.
			LoggerManager.Default.WriteLog(message, 2, LogCategory.INFO, null);
		}

		public static void Log(string message, int succ)
		{
			Log(null, message, succ);
		}

		public static void Log(object sender, string message)
		{
			LoggerManager.Default.WriteLog(message, 2, LogCategory.INFO, sender);
		}

		public static void Log(object sender, string message, int succ)
		{
			// Only a flag of exactly 0 logs as an error at level 4; any other value, negative ones
			// included, logs like a plain message.
			if (succ == 0)
				LoggerManager.Default.WriteLog(message, 4, LogCategory.ERROR, sender);
			else
				LoggerManager.Default.WriteLog(message, 2, LogCategory.INFO, sender);
		}

		public static void Log(Exception exception)
		{
			Log(null, exception);
		}

		public static void Log(object sender, Exception exception)
		{
			LoggerManager.Default.WriteException(exception, 4, sender);
		}

		public static void Log(Exception exception, string message)
		{
			// Exception and message go together through the static Write, not through Default.
			LoggerManager.Write(exception, message, 4, null);
		}

		public static void Log(object sender, Exception exception, string message)
		{
			LoggerManager.Write(exception, message, 4, sender);
		}
	}
}
