using Inkjet.Diagnostics.Logging;
using Inkjet.HomeCenter.Properties;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Notes at start-up whether the last session ended through ShutDown (which sets
    /// HomeCenterExitNormally) or crashed, and arms the flag for this session.
    /// </summary>
    internal class ScanCrashRecoverStartupTask : ITask
    {
        public event TaskExecutedEventHandler Executed;

        /// <summary>
        /// True when the last session did not reach ShutDown.
        /// </summary>
        public bool LastSessionCrashed { get; private set; }

        public void Execute()
        {
            LastSessionCrashed = !Settings.Default.HomeCenterExitNormally;
            if (LastSessionCrashed)
            {
                LoggerManager.Write("The last session of the home center did not exit normally.", LogLevel.Warning, LogCategory.Exception, this);
            }

            Settings.Default.HomeCenterExitNormally = false;
            Settings.Default.Save();

            TaskExecutedEventHandler handler = Executed;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
