/*
 * Starts the shared logger's logging stage with a rolling log file, using the file name and
 * registry key name from application settings, then returns true.
 */
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;

namespace AiOPrinterTools
{
    class LogManagerInitializor : IInitializor
    {
        #region IInitialize Members
        
        public bool Initialize()
        {
            LoggerManager.Default.EnterLoggingStage(Properties.Settings.Default.LogFileName, LogFileType.RollingFile, Properties.Settings.Default.LogRegistryKeyName);            
            return true;
        }
        #endregion            
    }
}
