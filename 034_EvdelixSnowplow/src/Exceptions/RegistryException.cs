/*
 * Adds registry detail to the retry prompt built by SNException, appending the inner exception's
 * message and the failing registry key.
 */
using System;

using Evdelix.Runtime;
using Evdelix.Runtime.UI;

namespace Evdelix.Snowplow.Exceptions
{
    class RegistryException : SNException
    {
        public RegistryException(Evdelix.Snowplow.Data.Command command,
                                 Evdelix.Snowplow.Data.Element element,
                                 Exception exception)
            : base(command, element, exception)
        {

        }

        public override void GetMessageParam(ref string message)
        {
            Exception ie = base.InnerException;
            // The cast assumes the wrapped element is a Registry; any other element type throws
            // InvalidCastException while the message is built.
            Evdelix.Snowplow.Data.Registry reg = (Evdelix.Snowplow.Data.Registry)base.InnerElement;

            // The key follows the message with no separator.
            message = message + " \r\n" + ie.Message + reg.Key;
        }

        private void GetSecurityExceptionMessage(ref string message)
        {
            Evdelix.Snowplow.Data.Registry reg = (Evdelix.Snowplow.Data.Registry)base.InnerElement;
            message = "The current user does not have the permissions required to read the registry key. " + reg.Key;

        }
    }
}
