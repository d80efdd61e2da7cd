/*
 * Builds and sends a partner_login request. The caller picks an action and fills credential
 * parameters through validated properties. SendRequest then posts to the login URL for the
 * request's language and country and parses the reply into a LoginResponse. Parameter storage,
 * serialization and transport live in the GalleryRequest base, reached through GetParameterValue,
 * SetParameter and SendRequest(url); this class supplies only the keys, the checks and the
 * response parser.
 */
using System;

namespace Inkjet.FenriRel.Api
{
    internal class LoginRequest : GalleryRequest
    {
        /// <summary>
        /// Uses version 3.0, the same text as RequestVersion.DefaultVersion.
        /// </summary>
        public LoginRequest(string language, string country, string requestAction)
            : this(language, country, requestAction, "3.0")
        {
        }

        public LoginRequest(string language, string country, string requestAction, string requestVersion)
            : base(language, country, "partner_login", requestAction, requestVersion)
        {
            // Names the XML form part of the multipart body; same text as
            // ContentDisposition.OfotoXml.
            ContentDisposition = "form-data; name=\"ofoto_xml\"";
        }

        public string SourceId
        {
            get
            {
                // An unset parameter reads back as an empty string, never null; the other getters
                // here follow the same rule.
                object value = GetParameterValue("sourceid");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                // Null or empty values throw before SetParameter runs, so the earlier value stays
                // in place and a parameter cannot be cleared through this property.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("SourceId can not be null or empty.", "value");
                }

                SetParameter("sourceid", value);
            }
        }

        public string UserId
        {
            get
            {
                object value = GetParameterValue("userid");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("UserId can not be null or empty.", "value");
                }

                SetParameter("userid", value);
            }
        }

        public string Password
        {
            get
            {
                object value = GetParameterValue("password");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Password can not be null or empty.", "value");
                }

                SetParameter("password", value);
            }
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
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("SessionId can not be null or empty.", "value");
                }

                SetParameter("sessionid", value);
            }
        }

        public LoginResponse SendRequest()
        {
            string requestUrl = RequestUrl.GetLoginUrl(Language, Country);
            // The cast relies on the base passing the reply to ConstructResponse below, which
            // returns the result of LoginResponse.Parse.
            return (LoginResponse)SendRequest(requestUrl);
        }

        protected override GalleryResponse ConstructResponse(string responseContent)
        {
            // An empty reply is treated as an error rather than as an empty response.
            if (string.IsNullOrEmpty(responseContent))
            {
                throw new ArgumentException("responseContent can not be null or empty.", "responseContent");
            }

            GalleryResponse response = LoginResponse.Parse(responseContent);
            return response;
        }
    }
}
