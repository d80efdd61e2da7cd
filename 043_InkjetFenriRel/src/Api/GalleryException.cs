/*
 * Two exception types that signal a rejected user id or password. Each has a parameterless
 * constructor and the protected serialization constructor that a [Serializable] exception needs.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.FenriRel.Api
{
    [Serializable]
    public class GalleryInvalidUserIdException : Exception
    {
        public GalleryInvalidUserIdException()
            : base()
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialized data, for example when it crosses
        /// an app domain boundary.
        /// </summary>
        protected GalleryInvalidUserIdException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }

    [Serializable]
    public class GalleryInvalidPasswordException : Exception
    {
        public GalleryInvalidPasswordException()
            : base()
        {
        }

        protected GalleryInvalidPasswordException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }
}
