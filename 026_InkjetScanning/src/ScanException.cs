using System;

namespace Inkjet.Scanning
{
    /// <summary>
    /// A scan failure with its kind; TWAIN failures also carry the return and condition codes.
    /// </summary>
    [Serializable]
    public class ScanException : Exception
    {
        private ScanErrorType m_ErrorType;
        private string m_ReturnCode;
        private string m_ConditionCode;

        /// <summary>
        /// ReturnCode and ConditionCode stay null with this constructor; it suits failures that do
        /// not come from a TWAIN call.
        /// </summary>
        public ScanException(string message, ScanErrorType errorType)
            : base(message)
        {
            m_ErrorType = errorType;
        }

        /// <summary>
        /// The codes go into the message as well as into their properties, e.g. "Open failed
        /// (return code 1, condition code 4)".
        /// </summary>
        public ScanException(string message, string returnCode, string conditionCode, ScanErrorType errorType)
            : base(string.Format("{0} (return code {1}, condition code {2})", message, returnCode, conditionCode))
        {
            m_ErrorType = errorType;
            m_ReturnCode = returnCode;
            m_ConditionCode = conditionCode;
        }

        public ScanErrorType ErrorType
        {
            get { return m_ErrorType; }
        }

        public string ReturnCode
        {
            get { return m_ReturnCode; }
        }

        public string ConditionCode
        {
            get { return m_ConditionCode; }
        }
    }
}
