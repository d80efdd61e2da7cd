/*
 * Acquires images from a connected WIA camera as an ITask, then raises Executed for any
 * subscriber.
 */
namespace Inkjet.HomeCenter.ShutdownTasks
{
    using System;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Utilities;
    using Inkjet.Utilities.WIA;

    public class TransferTask : ITask
    {
        public event TaskExecutedEventHandler Executed;

        /// <summary>
        /// Execute TransferTask
        /// </summary>
        public void Execute()
        {
            DoTransfer();

            if (Executed != null)
            {
                Executed();
            }
        }

        /// <summary>
        /// Transfer the image on camera connected
        /// </summary>
        public static void DoTransfer()
        {
            // A missing or failed camera becomes an exception that is logged and swallowed, so
            // Execute still raises Executed.
            try
            {
                if (!WiaUtilites.AcquireFromCamera())
                {
                    throw new Exception("No Wia camera found to transfer from. Device disconnected?");
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex);
            }
        }
    }
}
