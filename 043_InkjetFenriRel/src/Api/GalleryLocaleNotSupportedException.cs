/*
 * Exception thrown for a gallery status of locale_not_supported; the protected constructor lets it
 * be rebuilt during runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.FenriRel.Api
{
    [Serializable]
    public class GalleryLocaleNotSupportedException : Exception
    {
        public GalleryLocaleNotSupportedException()
        {
        }
    
        protected GalleryLocaleNotSupportedException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
        }
    }
}
