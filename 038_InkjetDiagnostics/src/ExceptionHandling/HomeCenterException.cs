using System;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    /// <summary>
    /// HomeCenter's custom exception class.
    /// </summary>
    [Serializable]
    public class HomeCenterException : Exception
    {
        private string m_AppendMessage;
        private Exception m_OriginalException;

        /// <summary>
        /// Default constructor,initializes the field members.
        /// </summary>
        /// <param name="appendMessage">The message of this exception.</param>
        /// <param name="originalException">The original exception.</param>
        public HomeCenterException(string appendMessage,Exception originalException)
            :base(appendMessage,originalException)
        {
            // The same two values are passed to the base constructor, so Message and
            // InnerException also return them.
            this.m_AppendMessage = appendMessage;
            this.m_OriginalException = originalException;
        }
    }
}
