using System;
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow.Exceptions;
using Evdelix.Utilities;

namespace Evdelix.Snowplow
{
    /// <summary>
    /// Decides what a policy does after an error: a command marked Ignore, or an element without
    /// user assistance, goes on (Ignore); otherwise the user chooses Retry, Ignore or Abort.
    /// </summary>
    public static class SNEventHandler
    {
        public static SNErrcode ProcessException(Command cmd, Element ele, Exception ex)
        {
            Logger.WriteError("SNEventHandler", string.Format("{0} on {1} failed: {2}", cmd.Name, ele, ex.Message));
            if (cmd.Ignore || !ele.UserAssistance)
            {
                return SNErrcode.Ignore;
            }

            SNException exception = ele is Registry ? new RegistryException(cmd, ele, ex) : new SNException(cmd, ele, ex);
            return exception.ProcessException();
        }
    }
}
