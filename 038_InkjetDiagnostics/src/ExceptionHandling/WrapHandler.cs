/*
 * Wraps the entry's exception in a HomeCenterException that carries the entry's message, then
 * rewrites the entry so later handlers see the wrapper and a message naming the wrapped type; an
 * InvalidOperationException, for example, gives "InvalidOperationException is wrapped".
 */
using System;
using System.Text;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    public class WrapHandler : IExceptionHandler
    {
        private const string m_WrapMessage = "{0} is wrapped";

        public Exception HandleException(ExceptionEntry exceptionEntry)
        {
            HomeCenterException ex = new HomeCenterException(exceptionEntry.WrapMessage, exceptionEntry.OriginalException);

            Exception originalException = exceptionEntry.OriginalException;
            string exTypeName = originalException.GetType().Name;

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(m_WrapMessage, exTypeName);
            exceptionEntry.WrapMessage = builder.ToString();
            exceptionEntry.OriginalException = ex;

            return ex; 
        }
    }
}
