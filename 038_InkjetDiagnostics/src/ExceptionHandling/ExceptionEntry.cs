using System;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    /// <summary>
    /// Stores information about exception,contains an exception and the
    /// explantion message about this exption.
    /// </summary>
    public class ExceptionEntry
    {
        #region Private ReadOnlt Fields

        private const string m_OriginalExceptionInvalid = "The arugment originalException is null";
        private const string m_MessageInvalid = "The argument message is null";

        #endregion

        #region Private Fields

        private Exception m_OriginalException;
        private string m_WrapMessage;

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the original exception or set this exception.
        /// </summary>
        public Exception OriginalException
        {
            get { return m_OriginalException; }
            set { m_OriginalException = value; }
        }

        /// <summary>
        /// Get the exception message or set this message
        /// </summary>
        public string WrapMessage
        {
            get { return m_WrapMessage; }
            set { m_WrapMessage = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, wrap a exception to a ExceptionEntry instance.
        /// </summary>
        /// <param name="originalException">The exception</param>
        /// <param name="message">Exception explation message</param>
        public ExceptionEntry(Exception originalException, string message)
        {
            #region Argument Assertion

            // A null argument is passed to ExceptionManager instead of being thrown here.
            // Construction goes on only if the handlers return null. The nested entry built for
            // argEx has non-null arguments, so this check does not recurse further.
            if (originalException == null)
            {
                ArgumentException argEx = new ArgumentNullException("originalException");
                ExceptionManager.Default.HandleException(argEx, m_OriginalExceptionInvalid);
            }

            if (message == null)
            {
                ArgumentException argEx = new ArgumentNullException("message");
                ExceptionManager.Default.HandleException(argEx, m_MessageInvalid);
            }

            #endregion

            this.m_OriginalException = originalException;
            this.m_WrapMessage = message;
        }

        #endregion

        /// <summary>
        /// 返回异常的详细信息
        /// </summary>
        /// <returns>返回的是异常格式化后的信息</returns>
        public override string ToString()
        {
            // Uses the same formatter as LogHandler, so ToString matches the logged text.
            return ExceptionFormatter.FormatMessage(this);
        }
    }
}
