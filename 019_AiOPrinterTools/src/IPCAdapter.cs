using System;

namespace AiOPrinterTools
{
    /// <summary>
    /// IPCAdapter is a public class intended to facilitate inter-process communication
    /// </summary>
    public class IPCAdapter : MarshalByRefObject
    {
        public event EventHandler RunEvent;
        /// <summary>
        /// Raises RunEvent with null sender and args. A handler is needed for this to do anything.
        /// </summary>
        public void RunCloudPrintingSetup()
        {
            EventHandler handler = RunEvent;
            if (handler != null)
            {
                handler(null, null);
            }
        }
    }
}
