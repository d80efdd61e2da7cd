/*
 * Declares exception types for discovery, installation, Wi-Fi configuration, locking and
 * status-monitor failures. Every constructor only passes its arguments to the base class and adds
 * no state.
 */
namespace Inkjet.Hardware
{
    using System;

    public class DiscoveryServiceException : Exception
    {
        public DiscoveryServiceException(string message)
            : base(message)
        {
        }
    }
    
    /// <summary>
    /// Unlike the other types here, it derives from ApplicationException, so a handler that catches
    /// ApplicationException receives it but none of the others.
    /// </summary>
    public class InstallationException : ApplicationException
    {
        public InstallationException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class WifiConfigServiceException : Exception
    {
        public WifiConfigServiceException()
        {
        }

        public WifiConfigServiceException(string message)
            : base(message)
        {
        }

        public WifiConfigServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Together with the Serializable attribute, this protected constructor lets runtime
        /// serialization rebuild the exception.
        /// </summary>
        protected WifiConfigServiceException(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    public class LockFailedException : Exception
    {
        public LockFailedException(string msg) : base(msg)
        {

        }
    }


    public class EKStatusMonitorRunTimeException : Exception
    {
        public EKStatusMonitorRunTimeException(string msg) : base(msg)
        {

        }
    }
}
