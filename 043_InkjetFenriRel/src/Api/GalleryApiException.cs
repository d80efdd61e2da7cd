using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Represents the errors associated with calls to the FenriRel web services.
    /// </summary>
    public class GalleryApiException : Exception {
        /// <summary>
        /// Constructs a new instance of the GalleryApiException for serialization.
        /// </summary>
        public GalleryApiException() {
        }

        /// <summary>
        /// Constructs a new instance of the GalleryApiException with a specified error message.
        /// </summary>
        /// <param name="status">Status code of error.</param>
        /// <param name="errorMessage">Error message.</param>
        public GalleryApiException(String status, String errorMessage) {
            // This constructor does not pass a message to the base class. The Message override
            // builds its text from Status and ErrorMessage alone.
            Status = status;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Constructs a new instance of the GalleryApiException class
        /// default properties, including the global default MessageString, and a reference to the inner exception responsible for this exception.
        /// </summary>
        /// <param name="status">Status code of error.</param>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">Exception object.</param>
        public GalleryApiException(String status, String message, Exception innerException) : base(message, innerException) {
            // The message goes to the base class and is also kept as ErrorMessage, so the Message
            // override reports it next to Status.
            Status = status;
            ErrorMessage = message;
        }

        /// <summary>
        /// Implements the serialization constructor for GalleryApiException.
        /// </summary>
        /// <param name="info">SerializationInfo a container that holds all the data for object serialization or deserialization.</param>
        /// <param name="ctxt">StreamingContext an execution context in the serialization stream.</param>
#pragma warning disable 1591
        protected GalleryApiException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) {
        }
#pragma warning restore 1591

        /// <summary>
        /// Gets or sets the error code returned by the FenriRel.
        /// </summary>
        public String Status {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the error message of the error.
        /// </summary>
        public String ErrorMessage {
            set;
            get;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> representing the current Exception state.
        /// </summary>
        public override String Message {
            get {
                // For example, Status "401" and ErrorMessage "denied" give "Status: 401, Message =
                // denied". A null property formats as an empty string.
                return String.Format("Status: {0}, Message = {1}",
                    Status, ErrorMessage);
            }
        }
    }
}
