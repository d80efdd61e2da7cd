/*
 * Initializes the shared error manager with the component ID from application settings and returns
 * true once that call completes.
 */
using Inkjet.Core;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace AiOPrinterTools
{
    class ErrorManagerInitializor : IInitializor
    {
        #region IInitialize Members               
        public bool Initialize()
        {
            ErrorManager.Default.Initialize(Properties.Settings.Default.ComponnetID);
            return true;
        }
        #endregion            
    }
}
