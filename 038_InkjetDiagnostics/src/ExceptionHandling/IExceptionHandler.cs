/*
 * Declares a one-method contract that turns an ExceptionEntry into an Exception.
 */
using System;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    interface IExceptionHandler
    {
        Exception HandleException(ExceptionEntry exceptionEntry);
    }
}
