/*
 * Defines the start-up step contract, where returning false halts start-up, and three steps. Two
 * steps create the shared error manager and logger instances and always report success; the third
 * creates the WIA wrapper.
 */
namespace AiOPrinterTools
{
    using Inkjet.Core.Services;
    using Inkjet.Diagnostics;
    using Inkjet.Diagnostics.Logging;

    internal interface IInitializor
    {
        bool Initialize();
    }

    internal class ErrorManagerInitializor : IInitializor
    {
        #region IInitializor Members

        public bool Initialize()
        {
            ErrorManager.CreateSharedInstance(new ErrorManagerService());
            return true;
        }

        #endregion
    }

    internal class LogManagerInitializor : IInitializor
    {
        #region IInitializor Members

        public bool Initialize()
        {
            LoggerManager.CreateSharedInstance(new LogManagerService());
            return true;
        }

        #endregion
    }

    internal class WiaServiceInitializor : IInitializor
    {
        #region IInitializor Members

        public bool Initialize()
        {
            try
            {
                WIAScanUtil.WiaWrapper.CreateInstanceWIA();
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                // A COM failure while creating the WIA wrapper shows a message box for its error
                // code and reports failure instead of throwing.
                UIAssert.WriteErrorMessageBox(ce.ErrorCode);
                return false;
            }
            return true;
        }

        #endregion
    }
}
