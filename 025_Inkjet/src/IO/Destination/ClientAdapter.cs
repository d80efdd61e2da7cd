/*
 * Raises MyCompleted with empty arguments, reading the handler into a local once before the null
 * check and call.
 */
using System;

namespace Inkjet.IO.Destination
{
    public class ClientAdapter
    {
        public event EventHandler MyCompleted;

        public void OnCompleted()
        {
            EventHandler handler = MyCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
