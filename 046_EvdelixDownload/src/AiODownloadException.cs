using System;

namespace Evdelix.Download
{
    /// <summary>
    /// Exception raised by the AiO downloader.
    /// </summary>
    public class AiODownloadException : DownloadException
    {
        #region constructors

        /// <summary>
        /// Creates a new instance of a AiODownloadException with a default text.
        /// </summary>
        public AiODownloadException() : base() { }

        /// <summary>
        /// Creates a new instance of AiODownloadException with the given messages
        /// </summary>
        /// <param name="message">the text to pass along with this object</param>
        public AiODownloadException(string message) : base(message) { }

        /// <summary>
        /// Creates a new instance of AiODownloadException with the given messages
        /// </summary>
        /// <param name="message">the text to pass along with this object</param>
        /// <param name="ex">the inner exception</param>
        public AiODownloadException(string message, Exception ex) : base(message, ex) { }

        /// <summary>
        /// Creates a new instance of AiODownloadException with the given error code
        /// </summary>
        /// <param name="errorCode">The error code</param>
        public AiODownloadException(uint errorCode)
        {
            // In the default unchecked context the bits are kept as they are, so codes with the
            // top bit set come out negative from Code.
            m_errorCode = (int)errorCode;
        }
        #endregion

        /// <summary>
        /// error code
        /// </summary>
        public int Code
        {
            get
            {
                return m_errorCode;
            }
        }

        /// <summary>
        /// This stays zero for instances built with the message constructors.
        /// </summary>
        private int m_errorCode;
    }
}
