#region Using directives

using Inkjet.Diagnostics;
using CommonControls.Forms;
using Inkjet.Diagnostics.Logging;
#endregion

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// ErrorHandler is used to handle all error logging and message popups.
    /// </summary>
    public class ErrorHandler
    {
        /// <summary>
        /// Default Error Handler
        /// </summary>
        public static ErrorHandler Default
        {
            get
            {
                return m_Default;
            }
        }

        /// <summary>
        /// One shared instance serves every caller of the static Handle.
        /// </summary>
        private static readonly ErrorHandler m_Default = new ErrorHandler();

        /// <summary>
        /// Error logging handler
        /// </summary>
        public static void Handle(object sender, ErrorCode errorCode, string errorMessage)
        {
            Default.HandleError(sender, errorCode, errorMessage);
        }

        /// <summary>
        /// Error logging handler
        /// </summary>
        public void HandleError(object sender, ErrorCode errorCode, string errorMessage)
        {
            // The code is written both as its unsigned number and as its enum name, so the log
            // entry can be matched either way.
            string log = string.Format("Error [{0} {1}] {2}", (uint)errorCode, errorCode, errorMessage);
            // The entry is logged before the dialog opens, so it is recorded even while the modal
            // message is up.
            LoggerManager.Write(log, 3, Inkjet.Diagnostics.Logging.LogCategory.Bussiness, sender);

            // The code text and help link are looked up by the same integer value so the dialog
            // shows matching details.
            string strCode = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string url = ErrorManager.Default.GetErrorURL((int)errorCode);

            ErrorMessageForm.ShowErrorMessage(errorMessage, "<<ProductName>>", strCode, url);
        }
    }
}
