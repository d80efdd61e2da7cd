/*
 * Sends a partner_query request. Only the session id is added here. SendRequest posts to the query
 * URL for the request's language and country, and the reply is parsed into a QueryResponse.
 * Parameter storage and transport come from GalleryRequest.
 */
using System;

namespace Inkjet.FenriRel.Api
{
    internal class QueryRequest : GalleryRequest
    {
        public QueryRequest(string language, string country, string requestAction)
            : this(language, country, requestAction, "3.0")
        {
        }

        public QueryRequest(string language, string country, string requestAction, string requestVersion)
            : base(language, country, "partner_query", requestAction, requestVersion)
        {
            ContentDisposition = "form-data; name=\"ofoto_xml\"";
        }

        public string SessionId
        {
            get
            {
                object value = GetParameterValue("sessionid");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                // Null or empty ids throw before SetParameter, so the previous session id stays in
                // place.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("SessionId can not be null or empty.", "value");
                }

                SetParameter("sessionid", value);
            }
        }

        public QueryResponse SendRequest()
        {
            string requestUrl = RequestUrl.GetQueryUrl(Language, Country);
            // The cast matches ConstructResponse, which returns QueryResponse.Parse's result.
            return (QueryResponse)SendRequest(requestUrl);
        }

        protected override GalleryResponse ConstructResponse(string responseContent)
        {
            // An empty reply throws rather than yielding an empty response.
            if (string.IsNullOrEmpty(responseContent))
            {
                throw new ArgumentException("responseContent can not be null or empty.", "responseContent");
            }

            GalleryResponse response = QueryResponse.Parse(responseContent);
            return response;
        }
    }
}
