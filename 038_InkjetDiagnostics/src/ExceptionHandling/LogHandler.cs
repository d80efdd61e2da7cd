/*
 * Logs the formatted entry at priority 3 in the EXCEPTION category and returns the entry's current
 * exception, which ExceptionManager throws if this handler runs last.
 */
using System;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    public class LogHandler : IExceptionHandler
    {
        public Exception HandleException(ExceptionEntry exceptionEntry)
        {
            string message = ExceptionFormatter.FormatMessage(exceptionEntry);
            Inkjet.Diagnostics.Logging.LoggerManager.Default.WriteLog(message, 3, Logging.LogCategory.EXCEPTION, this);

            return exceptionEntry.OriginalException;
        }
    }
}
