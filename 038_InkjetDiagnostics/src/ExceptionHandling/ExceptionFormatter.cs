using System;
using System.Text;

namespace Inkjet.Diagnostics.ExceptionHandling
{
	/// <summary>
	/// Text of an exception for the log: the message given with it, then for the exception and
	/// each inner one its type, message, source and stack trace.
	/// </summary>
	public static class ExceptionFormatter
	{
		public static string FormatMessage(ExceptionEntry exceptionEntry)
		{
			if (exceptionEntry == null)
				return string.Empty;
			StringBuilder builder = new StringBuilder();
			if (!string.IsNullOrEmpty(exceptionEntry.WrapMessage))
			{
				builder.AppendLine("Message: " + exceptionEntry.WrapMessage);
			}
			builder.Append(FormatMessage(exceptionEntry.OriginalException));
			return builder.ToString();
		}

		public static string FormatMessage(Exception exception)
		{
			StringBuilder builder = new StringBuilder();
			int depth = 0;
			for (Exception ex = exception; ex != null; ex = ex.InnerException, depth++)
			{
				if (depth > 0)
					builder.AppendLine("---- Inner exception " + depth + " ----");
				builder.AppendLine("Exception: " + ex.GetType().FullName);
				builder.AppendLine("Description: " + ex.Message);
				builder.AppendLine("Source: " + ex.Source);
				builder.AppendLine("StackTrace: " + ex.StackTrace);
			}
			return builder.ToString();
		}
	}
}
