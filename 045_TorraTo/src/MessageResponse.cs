namespace TorraTo
{
    /// <summary>
    /// Message Response class extends to save more information about the message response.
    /// associate it with request.
    /// </summary>
    public class MessageResponse
    {
        /// <summary>
        /// Keeps the originating request so the response can be matched back to it.
        /// </summary>
        public MessageRequest MessageRequest;

        /// <summary>
        /// The message response
        /// </summary>
        public string Response;

        /// <summary>
        /// Status for  Device Failure / Success / Partial Failure
        /// </summary>
        public ResponseStatus Status;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageResponse"/> class.
        /// </summary>
        /// <param name="messageRequest">The message request.</param>
        /// <param name="response">The response.</param>
        /// <param name="status">The status.</param>
        public MessageResponse(MessageRequest messageRequest, string response, ResponseStatus status)
        {
            MessageRequest = messageRequest;
            Response = response;
            Status = status;
        }
    }
}
