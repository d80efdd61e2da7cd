using System;
using Inkjet.Diagnostics;

namespace Inkjet.Core
{
    /// <summary>
    /// Reports an error to the user and to the logs.
    /// </summary>
    public interface IErrorHandler
    {
        void HandleError(Object sender, ErrorCode errorCode, String errorMessage);
    }
}
