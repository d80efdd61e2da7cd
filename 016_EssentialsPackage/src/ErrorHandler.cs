/*
 * Defines the package's exception types and a shared handler that logs an error or exception and
 * then shows it to the user. The static Handle overloads forward to the single
 * ErrorHandler.Default instance. Each handling path writes to LoggerManager first and then looks
 * up the code text and URL from ErrorManager. Those two values, with the message, go to
 * ErrorMessageForm.ShowErrorMessage.
 */
using System;

using Essentials.Package.Properties;
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using CommonControls.Forms;

namespace Essentials.Package
{
    /// <summary>
    /// Keeps the user-facing text in ErrorMessage rather than in the base Message, and pairs it
    /// with an ErrorCode.
    /// </summary>
    public class Exceptions : Exception
    {
        public string ErrorMessage
        {
            get;
            set;
        }

        public ErrorCode ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Passes a null message to the base so that only the inner exception is recorded there,
        /// while the user text goes to ErrorMessage.
        /// </summary>
        public Exceptions(Exception ex, string toUser, ErrorCode errCode)
            : base(null, ex)
        {
            this.ErrorMessage = toUser;
            this.ErrorCode = errCode;
        }

        /// <summary>
        /// Has no inner exception, and the code is fixed to ErrorCode.Unknown.
        /// </summary>
        public Exceptions(string toUser)
            : base()
        {
            this.ErrorCode = ErrorCode.Unknown;
            this.ErrorMessage = toUser;
        }
    }

    public class ExceptionInvalidFolderPath : Exception
    {
        public ExceptionInvalidFolderPath()
            : base()
        {
        }
    }

    public class ExceptionFolderIsReadonly : Exception
    {
        public ExceptionFolderIsReadonly()
            : base()
        {
        }
    }

    public class ExceptionNoWritePermission : Exception
    {
        public ExceptionNoWritePermission()
            : base()
        {
        }
    }
    public class ExceptionInvalidFileName : Exception
    {
        public ExceptionInvalidFileName()
            : base()
        {
        }
    }

    public class ExceptionFullPathTooLong : Exception
    {
        public ExceptionFullPathTooLong()
            : base()
        {
        }
    }

    /// <summary>
    /// The static Handle methods and direct calls on Default reach the same instance, so behaviour
    /// is identical either way.
    /// </summary>
    public class ErrorHandler
    {
        /// <summary>
        /// Built once during type initialisation, so Default never returns null.
        /// </summary>
        static readonly ErrorHandler m_Default = new ErrorHandler();
        public static ErrorHandler Default
        {
            get { return m_Default; }
        }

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

        /// <summary>
        /// Logs at Error priority in the Application category and then shows the dialog; an error
        /// code with numeric value 12 is logged as "Error [12 &lt;enum name&gt;] &lt;message&gt;".
        /// </summary>
        public void HandleError(object sender, ErrorCode errorCode, string errorMessage)
        {
            string errorString = string.Format("Error [{0} {1}] {2}", (UInt32)errorCode, errorCode, errorMessage);
            LoggerManager.Write(errorString, LogPriority.Error, LogCategory.Application, sender);

            // ErrorManager takes the code as an int, so both lookups cast the enum.
            string errorCodestr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage,
                                              "<<VELNETOAiOPrinterTools>>",
                                              errorCodestr, url, Resources.AiO);
        }

        /// <summary>
        /// Logs only the exception, at Warning priority, so errorMessage reaches the dialog but not
        /// the log.
        /// </summary>
        public void HandleException(object sender, ErrorCode errorCode, string errorMessage, Exception ex)
        {
            LoggerManager.Write(ex, LogPriority.Warning, sender);
            string errorCodestr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage,
                "<<VELNETOAiOPrinterTools>>",
                errorCodestr, url, Resources.AiO);
        }
        /// <summary>
        /// Same as the overload above, except the description is passed to the logger alongside the
        /// exception.
        /// </summary>
        public void HandleException(object sender, ErrorCode errorCode, string errorMessage, Exception ex, string description)
        {
            LoggerManager.Write(ex, description, LogPriority.Warning, sender);
            string errorCodestr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);
            ErrorMessageForm.ShowErrorMessage(errorMessage,
                "<<VELNETOAiOPrinterTools>>",
                errorCodestr, url, Resources.AiO);
        }
    }
}
