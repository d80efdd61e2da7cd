/*
 * Wraps a library credentials failure thrown by PicasaApplication.Login, reusing the inner
 * exception's message, or an empty message when there is no inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.Picasa
{
    [Serializable]
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException(Exception exception)
            : base(exception != null ? exception.Message : string.Empty, exception)
        {
        }

        // This constructor is needed for serialization.
        protected InvalidCredentialsException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) 
        { }
    }
}
