using System;

namespace TorraTo
{
    /// <summary>
    /// This is the argument class for Error message 
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        // Holds the error message
        private String m_ErrorMessage;

        /// <summary>
        /// Constructor to initialize the class.
        /// </summary>
        /// <param name="errorMsg"></param>
        public ErrorEventArgs(String errorMsg)
        {
            // Stores the text as given. A null message is not replaced and reaches the handler as
            // null.
            m_ErrorMessage = errorMsg;
        }

        /// <summary>
        /// Property to return the Error message.
        /// </summary>
        public String ErrorMessage
        {
            // Read-only, so the message cannot be changed between handlers.
            get
            {
                return m_ErrorMessage;
            }
        }
    }
}
