/*
 * Logs an error with its numeric code and name, then shows it in a dialog together with the code
 * string and URL looked up from ErrorManager. The static Handle forwards to one shared instance
 * that is created when the type loads.
 */
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using CommonControls.Forms;

namespace Inkjet.Destination
{
    public class ErrorHandler
    {
        private static readonly ErrorHandler m_Default = new ErrorHandler();

        public static ErrorHandler Default
        {
            get
            {
                return m_Default;
            }
        }

        public static void Handle(object sender, ErrorCode errorCode, string  errorMessage)
        {
            Default.HandleError(sender, errorCode, errorMessage);
        }

        public void HandleError(object sender, ErrorCode errorCode, string errorMessage)
        {
            // The code is written twice in the log line: once as its uint value and once as its
            // enum name.
            var errorMessageForLog = string.Format(
                "Error [{0} {1}] {2}",
                (uint)errorCode,
                errorCode,
                errorMessage);

            LoggerManager.Write(errorMessageForLog, 3, LogCategory.All, sender);

            var errorCodeStr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            var errorUrl = ErrorManager.Default.GetErrorURL((int)errorCode);

            ErrorMessageForm.ShowErrorMessage(errorMessage, "<<ProductName>>", errorCodeStr, errorUrl);
        }
    }
}
