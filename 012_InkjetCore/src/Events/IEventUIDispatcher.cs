using System;

namespace Inkjet.Core.Events
{
    /// <summary>
    /// Runs a delegate on the UI thread.
    /// </summary>
    public interface IEventUIDispatcher
    {
        void BeginInvoke(Delegate method, object arg);
    }
}
