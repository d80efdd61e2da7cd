/*
 * Defines an exception that carries a captcha token and captcha URL, exposed both as read-only
 * properties and as entries in the exception's Data dictionary. Its message is empty and the
 * triggering exception becomes the inner exception.
 */
namespace Inkjet.GoogleDoc
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class DocCaptchaRequiredException : Exception
    {
        public DocCaptchaRequiredException(string captchaToken, string captchaUrl, Exception exception)
            : base(string.Empty, exception)
        {
            this.CaptchaUrl = captchaUrl;
            this.CaptchaToken = captchaToken;
            // The Data dictionary keys are spelled exactly as written here, so readers of Data
            // must use these exact strings.
            Data["CaptcharUrl"] = captchaUrl;
            Data["CaptchaToken"] = captchaToken;
        }

        protected DocCaptchaRequiredException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) { }

        public string CaptchaUrl { get; private set; }

        public string CaptchaToken { get; private set; }
    }
}
