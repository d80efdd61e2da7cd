using System;

namespace Inkjet.Diagnostics.ExceptionHandling
{
    /// <summary>
    /// This class manages exceptions.
    /// </summary>
    public class ExceptionManager
    {
        #region Private ReadOnly Fields
        private readonly ExceptionPolicy m_ExceptionPolicy;
        #endregion

        #region Private Fieilds

        private ExceptionEntry m_LastExceptionEntry;
        private Exception m_LastException;

        #endregion

        /// <summary>
        /// Default constructor,create a instance.
        /// </summary>
        private ExceptionManager()
        {
            // The policy is created once and kept for the life of the shared instance.
            m_ExceptionPolicy = new ExceptionPolicy();
        }

        /// <summary>
        /// This class is a singleton,use this method to get its only instance.
        /// </summary>
        private static ExceptionManager m_ExceptionManager = null;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ExceptionManager Default
        {
            get
            {
                if (m_ExceptionManager == null)
                {
                    m_ExceptionManager = new ExceptionManager();
                }
                return m_ExceptionManager;
            }
        }

        /// <summary>
        /// Replaces the exception which caused the exception by the message,and
        /// handled it.
        /// </summary>
        /// <param name="originalException">The original exception.</param>
        /// <param name="message">The message to replace the exception.</param>
        public void HandleException(Exception originalException, string message)
        {
            ExceptionEntry exceptionEntry = GetExceptionEntry(originalException, message);
            HandleException(exceptionEntry);
        }

        /// <summary>
        /// Hanldes the exception.
        /// </summary>
        /// <param name="exceptionEntry"></param>
        public void HandleException(ExceptionEntry exceptionEntry)
        {
            Exception isWrapException = null;

            // A new handler is created on every call and run in policy order. Each handler sees
            // the entry as the previous one left it, so a wrapped exception and rewritten message
            // reach later handlers.
            foreach (Type handlerType in m_ExceptionPolicy.AllExceptionHandlers)
            {
                IExceptionHandler handler = CreateHandler(handlerType);
                // Only the last handler's return value is kept; earlier returns are overwritten.
                isWrapException = handler.HandleException(exceptionEntry);
            }
            // A null result, including the case where the policy has no handlers, means the
            // exception is treated as handled and nothing is thrown.
            if (isWrapException == null)
            {
                return;
            }

            // The entry and exception are recorded before the throw, so they remain available
            // afterwards.
            m_LastExceptionEntry = exceptionEntry;
            m_LastException = isWrapException;

            throw isWrapException;
        }

        /// <summary>
        /// Invokes the constructor of IExceptionHanlder instance to create a
        /// instance of IExceptionHandler.
        /// </summary>
        /// <param name="handlerType">The IExceptionHandler type.</param>
        /// <returns>An instance of the IExceptionHandler</returns>
        private IExceptionHandler CreateHandler(Type handlerType)
        {
            // Activator.CreateInstance needs a public parameterless constructor on each handler
            // type.
            return Activator.CreateInstance(handlerType) as IExceptionHandler;
        }

        private ExceptionEntry GetExceptionEntry(Exception originalException, string message)
        {
            return new ExceptionEntry(originalException, message);
        }
    }
}
