using System;
using Inkjet.Diagnostics;

namespace Inkjet.Destination.IO
{
    #region Exceptions
    
    /// <summary>
    /// Carries a user-facing message and an ErrorCode. ErrorCode stays AML_Unknown when only the
    /// message constructor is used.
    /// </summary>
    public class Exceptions : Exception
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

        ErrorCode m_ErrorCode = ErrorCode.AML_Unknown;
        /// <summary>
        /// Gets or sets the type of error code
        /// </summary>
        public ErrorCode ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        /// <summary>
        /// The base message is null, so callers show ErrorMessage; ex is kept as the inner
        /// exception.
        /// </summary>
        public Exceptions(Exception ex, string toUser, ErrorCode errCode)
            : base(null, ex)
        {
            this.ErrorMessage = toUser;
            this.ErrorCode = errCode;
        }

        public Exceptions(string toUser)
        {
            this.ErrorMessage = toUser;            
        }
        #endregion
    }

    /// <summary>
    /// Exception class when folder path is invalid.
    /// </summary>
    public class ExceptionInvalidFolderPath : Exception { }

    /// <summary>
    /// Exception class when folder is read-only.
    /// </summary>
    public class ExceptionFolderIsReadonly : Exception { }

    /// <summary>
    /// Exception class when no write permission
    /// </summary>
    public class ExceptionNoWritePermission : Exception { }

    /// <summary>
    /// Exception class when file name is invalid.
    /// </summary>
    public class ExceptionInvalidFileName : Exception { }

    /// <summary>
    /// Exception class when full of the file is too long.
    /// </summary>
    public class ExceptionFullPathTooLong : Exception { }

    public class ExceptionAlbumAlreadyExist : Exception { }
    
    #endregion
}
