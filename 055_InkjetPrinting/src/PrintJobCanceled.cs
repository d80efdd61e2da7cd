/*
 * Exception type signalling a cancelled print job, with the standard constructor set.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.Printing
{
    [Serializable]
    public class PrintJobCanceled : Exception
    {
        public PrintJobCanceled()
        {
        }

        public PrintJobCanceled(string message) : base(message)
        {
        }

        public PrintJobCanceled(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that goes with [Serializable] so the exception can be
        /// deserialized.
        /// </summary>
        protected PrintJobCanceled(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {      
        }
    }
}
