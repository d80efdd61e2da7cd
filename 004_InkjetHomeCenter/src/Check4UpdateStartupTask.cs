using Inkjet.Utilities;
using System.Windows.Forms;

namespace Inkjet.HomeCenter
{
    internal class Check4UpdateStartupTask : ITask
    {
        #region ITask Members

        public event TaskExecutedEventHandler Executed;

        /// <summary>
        /// Update check runs on a thread-pool thread through BeginInvoke so startup is not blocked;
        /// EndInvoke is never called and the Executed event is never raised.
        /// </summary>
        public void Execute()
        {
            //for Check4Update of TORTAZA , should use Async Operation
            MethodInvoker method = delegate 
            {
                Inkjet.Utilities.TortazaUtility.Check4Updates(TortazaUtility.VelnetoAiOProductCode, 0);
            };
            // No callback or state; any exception from the check stays on the worker and is not
            // seen here.
            method.BeginInvoke(null,null);

        }

        #endregion
    }
}
