/*
 * Turns exceptions from a Google Docs send into a user message and an error code, shows them
 * through the registered error handler on the main form's thread, and logs them.
 * ProcessSendToGalleryException tests the exception type in a fixed order, and the first match
 * wins. A GetImageBitmapException is mapped by its InnerExp through ProcessDestinationException,
 * and a shared trailing text is added to its message. Every path ends by logging the exception it
 * was given.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using CommonControls.Forms;
using Google.GData.Client;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using System.Windows.Forms;

namespace Inkjet.GoogleDoc
{
    class ErrorHandler
    {
        /// <summary>
        /// Called from the upload worker's catch block, already moved to the UI thread, so
        /// NotifyUser's Invoke runs on the form's own thread.
        /// </summary>
        internal static void ProcessSendToGalleryException(Exception ex)
        {
            if (ex is OutOfMemoryException)
            {
                NotifyUser(Properties.Resources.OutofMemoryDestination, ErrorCode.OutOfMemory);
            }
            else if (ex is AuthenticationException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGoogleDocInvalidSessionId, ErrorCode.SendToGoogleDocsInvalidSessionId);
            }
            else if (ex is GDataRequestException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGoogleDocApiError, ErrorCode.SendToGoogleDocsApiError);
            }
            else if (ex is WebException)
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGoogleDocWebError, ErrorCode.SendToGoogleDocsWebError);
            }
            else if (ex is ArgumentOutOfRangeException && (ex as ArgumentOutOfRangeException).ParamName == "FileSize")
            {
                // Only this ParamName counts as too large; any other ArgumentOutOfRangeException
                // falls through to the generic failure branch.
                NotifyUser(Properties.Resources.ErrorMsgSendToGoogleDocFileTooLarge, ErrorCode.SendToGoogleDocsFileTooLarge);
            }
            else if (ex is GetImageBitmapException)
            {
                bool isExist = false;
                ErrorCode errorCode;
                string errorMessage;
                GetImageBitmapException processException = (GetImageBitmapException)ex;
                // Returns false when the inner exception matches none of the known types, so the
                // Unknown fallback below is used.
                isExist = ProcessDestinationException(processException, out errorCode, out errorMessage);
                if (!isExist)
                {
                    errorMessage = Properties.Resources.ErrorMsgSendToGoogleDocFailed;
                    errorCode = ErrorCode.Unknown;
                }
                // The trailing text is appended to both the matched message and the fallback
                // message.
                string message = string.Format(CultureInfo.CurrentCulture, "{0}{1}", errorMessage, Properties.Resources.ErrorMsgGetOriginalBitmapFailTrailingMsg);
                NotifyUser(message, errorCode);
                // Both the inner exception here and the outer one below get logged.
                Log(processException.InnerExp);
            }
            else
            {
                NotifyUser(Properties.Resources.ErrorMsgSendToGoogleDocFailed, ErrorCode.SendToGoogleDocsFailed);
            }
            Log(ex);
        }
        /// <summary>
        /// Returns true and sets both outputs when InnerExp matches a known type; otherwise it
        /// returns false with an empty message and Unknown. ArgumentOutOfRangeException derives
        /// from ArgumentException, so it maps to the invalid-format message here.
        /// </summary>
        private static bool ProcessDestinationException(GetImageBitmapException ex, out ErrorCode errorCode, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool isMatch = true;
            errorCode = ErrorCode.Unknown;
            if (ex.InnerExp is FileLoadException)
            {
                errorMessage = Properties.Resources.ErrorMsgLoadPictureGenericFailed;
                errorCode = ErrorCode.FileLoadFailed;
            }
            else if (ex.InnerExp is FileNotFoundException)
            {
                errorMessage = Properties.Resources.ErrorMsgFileNotFound;
                errorCode = ErrorCode.SelectedImageFilesNotFoundInDestination;
            }
            else if (ex.InnerExp is OutOfMemoryException)
            {
                errorMessage = Properties.Resources.OutofMemoryDestination;
                errorCode = ErrorCode.OutOfMemory;
            }
            else if (ex.InnerExp is ArgumentException)
            {
                errorMessage = Properties.Resources.ErrorMsgLoadPictureInvalidPictureFormat;
                errorCode = ErrorCode.InvalidPictureFormat;
            }
            else
            {
                isMatch = false;
            }
            return isMatch;
        }
        /// <summary>
        /// Shows the message in a MessageForm over the given parent; null or empty messages are
        /// ignored.
        /// </summary>
        internal static void NotifyUser(Control parent, string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                MessageForm.Show(parent, message, "<<ProductName>>");
            }
        }
        internal static void NotifyUser(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                MessageForm.Show(null, message, "<<ProductName>>");
            }
        }
        /// <summary>
        /// Nothing is shown if no control is registered as "MainForm", if the message is empty, or
        /// if no IErrorHandler service exists.
        /// </summary>
        internal static void NotifyUser(string message, ErrorCode errorCode)
        {
            Control control = ServiceLocator.Current.GetService<Control>("MainForm");
            MethodInvoker method = delegate
            {
                if (!string.IsNullOrEmpty(message))
                {
                    IErrorHandler handler = ServiceLocator.Current.GetService<IErrorHandler>();
                    if (handler != null)
                    {
                        handler.HandleError(typeof(ErrorHandler), errorCode, message);
                    }
                }
            };
            if (control != null)
            {
                // Invoke is synchronous, so the caller waits until the handler has finished.
                control.Invoke(method);
            }
        }
        /// <summary>
        /// All three Log overloads record SendToGoogleDocPanel as the source type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(SendToGoogleDocPanel), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(SendToGoogleDocPanel), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(SendToGoogleDocPanel), message, succ);
        }
    }
}
