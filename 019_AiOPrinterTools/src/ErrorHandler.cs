/*
 * Reports errors through one shared default handler, which the static Handle overloads forward to.
 * Each path logs, then looks up a code string and help URL for the error code from ErrorManager
 * and shows them in the error dialog together with the caller's message and the application icon.
 */
using System;

using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;

using AiOPrinterTools.Properties;

using CommonControls.Forms;

namespace AiOPrinterTools
{
    public class ErrorHandler
    {
        static readonly ErrorHandler m_Default = new ErrorHandler();
        public static ErrorHandler Default { get { return m_Default; } }

        public static void Handle(object sender, ErrorCode errorCode, string errorMessage)
        {
            Default.HandleError(sender, errorCode, errorMessage);
        }

        public static void Handle(object sender, ErrorCode errorCode, string errorMessage, Exception ex)
        {
            Default.HandleException(sender, errorCode, errorMessage, ex);
        }

        public static void Handle(object sender, ErrorCode errorCode, string errorMessage, Exception ex, string description)
        {
            Default.HandleException(sender, errorCode, errorMessage, ex, description);
        }

        public void HandleError(object sender, ErrorCode errorCode, string errorMessage)
        {
            // Writes the code both as its unsigned number and as its enum name, followed by the
            // message, and logs at priority 3.
            string msg = string.Format("Error [{0} {1}] {2}", (uint)errorCode, errorCode, errorMessage);
            LoggerManager.Write(msg, 3, LogCategory.Error, sender);

            string str = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage, "<<VELNETOAiOPrinterTools>>", str, url, Resources.AiO);
        }

        public void HandleException(object sender, ErrorCode errorCode, string errorMessage, Exception ex)
        {
            // Logs the exception object at CRITICAL priority instead of the formatted message; the
            // dialog step is identical to HandleError.
            LoggerManager.Write(ex, (int)LogPriorityID.CRITICAL, sender);

            string str = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage, "<<VELNETOAiOPrinterTools>>", str, url, Resources.AiO);
        }

        public void HandleException(object sender, ErrorCode errorCode, string errorMessage, Exception ex, string description)
        {
            // Same as the overload above, but passes the description to the logger along with the
            // exception.
            LoggerManager.Write(ex, description, (int)LogPriorityID.CRITICAL, sender);

            string str = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage, "<<VELNETOAiOPrinterTools>>", str, url, Resources.AiO);
        }
    }
}
