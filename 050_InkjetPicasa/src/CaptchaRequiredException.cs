/*
 * Wraps a library captcha failure into an exception that PicasaApplication.Login throws, carrying
 * the captcha token and URL so the caller can retry with an answer.
 */
using System;
using System.Runtime.Serialization;

namespace Inkjet.Picasa
{
    [Serializable]
    public class CaptchaRequiredException : Exception
    {
        public CaptchaRequiredException(string captchaToken, string captchaUrl, Exception exception)
            : base(string.Empty, exception)
        {
            CaptchaUrl = captchaUrl;
            CaptchaToken = captchaToken;

            Data["CaptcharUrl"] = captchaUrl;
            Data["CaptchaToken"] = captchaToken;
        }

        // This constructor is needed for serialization.
        protected CaptchaRequiredException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        { }
        public string CaptchaUrl { get; private set; }
        public string CaptchaToken { get; private set; }        
    }

}
