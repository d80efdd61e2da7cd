/*
 * Exception that carries a message meant for the user and an ErrorCode alongside the ordinary
 * exception data, keeping the user text apart from the base Message.
 */
using System;
using Inkjet.Diagnostics;

namespace HomeCenter.Core.Destination
{
    public class NotifyUserException : Exception
    {
        #region public properties

        private string m_ErrorMessage;
        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
            set { m_ErrorMessage = value; }
        }

        private ErrorCode m_ErrorCode;
        /// <summary>
        /// Gets or sets the type of error code
        /// </summary>
        public ErrorCode ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        /// <summary>
        /// The base Message stays null; only the inner exception goes to the base, and the user
        /// text lives in ErrorMessage.
        /// </summary>
        public NotifyUserException(Exception ex, string toUser, ErrorCode errCode)
            : base(null, ex)
        {
            this.ErrorMessage = toUser;
            this.ErrorCode = errCode;
        }

        /// <summary>
        /// toBase becomes the base Message; ErrorCode keeps the enum's default zero value.
        /// </summary>
        public NotifyUserException(string toBase, string toUser)
            : base(toBase)
        {
            this.ErrorMessage = toUser;
        }

        #endregion
    }
}
