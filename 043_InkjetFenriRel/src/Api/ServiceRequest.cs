using System;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Represents a service locator request.
    /// </summary>
    internal class ServiceRequest : GalleryRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRequest"/> class.
        /// </summary>
        /// <param name="requestAction">Type of the request action.</param>
        public ServiceRequest(String requestAction) : this(requestAction, "3.0") {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRequest"/> class.
        /// </summary>
        /// <param name="requestAction">Type of the request action.</param>
        /// <param name="requestVersion">Type of the request version.</param>
        public ServiceRequest(String requestAction, String requestVersion) : base("en", "US", "service_locator", requestAction, requestVersion) {
            // Every service request uses en/US. The XML is sent as the form part named
            // "ofoto_xml".
            ContentDisposition = "form-data; name=\"ofoto_xml\"";
        }

        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        /// <value>The source id.</value>
        public String SourceId {
            set {
                // An empty source id is rejected. A valid one is stored as the "sourceid"
                // parameter and written as a <sourceid> element.
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentException("SourceId can not be null or empty.", "value");
                }

                SetParameter("sourceid", value);
            }

            get {
                Object sourceIdObj = GetParameterValue("sourceid");
                // An unset source id reads as an empty string, not null.
                return (sourceIdObj == null) ? String.Empty : sourceIdObj.ToString();
            }
        }

        /// <summary>
        /// Sends the request.
        /// </summary>
        /// <returns>An instance of the ServiceResponse class.</returns>
        public new ServiceResponse SendRequest() {
            // The cast succeeds only if the parsed response is a ServiceResponse. Otherwise it
            // throws InvalidCastException.
            return (ServiceResponse)(Object)SendRequest(RequestUrl.Service);
        }

        /// <summary>
        /// Constructs the response.
        /// </summary>
        /// <param name="responseContent">Content of the response.</param>
        /// <returns>An instanc of a response objct.</returns>
        protected override GalleryResponse ConstructResponse(String responseContent) {
            if (String.IsNullOrEmpty(responseContent)) {
                throw new ArgumentException("responseContent can not be null or empty.", "responseContent");
            }

            // The override makes both send paths parse the body as a ServiceResponse.
            GalleryResponse response = ServiceResponse.Parse(responseContent);
            return response;
        }
    }
}
