/*
 * Declares an exception for an invalid gallery source id, with a parameterless constructor and the
 * protected constructor used for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.FenriRel.Api
{
    [Serializable()]
    public class GalleryInvalidSourceIdException : Exception
    {
        public GalleryInvalidSourceIdException()
        {
        }

        protected GalleryInvalidSourceIdException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }
}
