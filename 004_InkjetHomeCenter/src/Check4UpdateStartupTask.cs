using Inkjet.Utilities;
using System.Windows.Forms;

namespace Inkjet.HomeCenter
{
    internal class Check4UpdateStartupTask : ITask
    {
        #region ITask Members

        public event TaskExecutedEventHandler Executed;

        /// <summary>
        /// Update check runs on the start-up tasks' worker thread (AppEngine), so startup is not
        /// blocked; the Executed event is never raised.
        /// </summary>
        public void Execute()
        {
            //for Check4Update of TORTAZA , should use Async Operation
            MethodInvoker method = delegate 
            {
                Inkjet.Utilities.TortazaUtility.Check4Updates(TortazaUtility.VelnetoAiOProductCode, 0);
            };
            // Run in turn with the firmware check and the registration reminder after it: each
            // opens the installer registry key, and Mono's registry loses a key that another
            // thread opens and closes at the same time (the check then found no installer).
            method();

        }

        #endregion
    }
}
