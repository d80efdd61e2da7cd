using System;
using Inkjet.Core;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Invalid photo Id exception.
    /// </summary>
    [Serializable]
    public class GalleryInvalidPhotoIdException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryInvalidPhotoIdException"/> class.
        /// </summary>
        public GalleryInvalidPhotoIdException()
            : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryInvalidPhotoIdException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds 
        /// the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="ctxt">
        /// The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains 
        /// contextual information about the source or destination.
        /// </param>
        protected GalleryInvalidPhotoIdException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt) {
        }
    }

    /// <summary>
    /// Invalid collection Id exception.
    /// </summary>
    [Serializable]
    public class GalleryInvalidCollectionIdException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryInvalidCollectionIdException"/> class.
        /// </summary>
        public GalleryInvalidCollectionIdException()
            : base() {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryInvalidCollectionIdException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds 
        /// the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="ctxt">
        /// The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains 
        /// contextual information about the source or destination.
        /// </param>
        protected GalleryInvalidCollectionIdException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt) {
        }
    }
}
