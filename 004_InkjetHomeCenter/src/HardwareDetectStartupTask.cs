/*
 * Execute has an empty body, so running this startup task does nothing.
 */
using Inkjet.Core;
using Inkjet.Diagnostics;

namespace Inkjet.HomeCenter
{
    public class HardwareDetectStartupTask : ITask 
    {
        public event TaskExecutedEventHandler Executed;

        #region ITask Members

        public void Execute()
        {
        }

        #endregion
    }
}
