/*
 * Lets callers in other application domains, through MarshalByRefObject, raise
 * HelperMemoryoutEvent; subscribers receive a null sender and null arguments.
 */
using System;

namespace Inkjet.Core.OCR
{
    public class IPCAdapter : MarshalByRefObject
    {
        public event EventHandler HelperMemoryoutEvent;

        public void RunHelperMemoryout()
        {
            if (this.HelperMemoryoutEvent != null)
            {
                this.HelperMemoryoutEvent(null, null);
            }
        }
    }
}
