using Inkjet.Configuration.AiO;
using Inkjet.Utilities;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Encapsulates SDK selecting algorithms
    /// </summary>
    public class SDKService
    {
        /// <summary>
        /// Maps an SDK name from the model configuration to the factory that builds it; only "Tron"
        /// is registered.
        /// </summary>
        private static readonly Dictionary<string, GetSdkDelegate> m_GetSdkDelegates = new Dictionary<string, GetSdkDelegate>();

        /// <summary>
        /// Keyed by managed thread id, so each thread gets its own ComSDK. Access is guarded by
        /// locking the dictionary itself.
        /// </summary>
        private static readonly Dictionary<int, ComSDK> m_ThreadComSdkDictionary = new Dictionary<int, ComSDK>();

        static SDKService()
        {
            // GetPhoenixSdk is not registered, so an SDK name other than "Tron" gives null.
            m_GetSdkDelegates.Add("Tron", GetComSdk);
        }

        /// <summary>
        /// Get the SDK that can control the specified printer
        /// </summary>
        /// <param name="printerName">the printer that is controlled</param>
        public static IAiOSDK SelectUsingPrinterName(string printerName)
        {
            // Selection goes through the printer's driver name, because the model configuration is
            // looked up by driver name.
            return Select(Win32.GetPrinterInfo(printerName).pDriverName);
        }

        /// <summary>
        /// Get the SDK that can control the printer with the driver name
        /// </summary>
        public static IAiOSDK Select(string printerDriverName)
        {
            // Empty driver name, unknown model or unknown SDK name all give null rather than
            // throwing; callers must check for null.
            if (string.IsNullOrEmpty(printerDriverName))
            {
                return null;
            }

            ModelMapElement modelConfig = ModelConfigurationHelper.GetModelConfigurationByDriverName(printerDriverName);

            if (modelConfig == null)
            {
                return null;
            }

            return SelectUsingSdkName(modelConfig.SDKName);
        }

        /// <summary>
        /// Get the SDK with the sdk name
        /// </summary>
        public static IAiOSDK SelectUsingSdkName(string sdkName)
        {
            if (string.IsNullOrEmpty(sdkName) || (!m_GetSdkDelegates.ContainsKey(sdkName)))
            {
                return null;
            }

            IAiOSDK result = null;

            GetSdkDelegate sdkDelegate;
            // Repeats the key check above and also guards against a null delegate stored for the
            // name.
            if ((!string.IsNullOrEmpty(sdkName)) &&
                    m_GetSdkDelegates.TryGetValue(sdkName, out sdkDelegate) &&
                    (sdkDelegate != null))
            {
                result = sdkDelegate.Invoke();
            }

            return result;
        }

        private static IAiOSDK GetPhoenixSdk()
        {
            return Phoenix.Default;
        }

        private static IAiOSDK GetComSdk()
        {
            // Each calling thread gets and keeps its own instance, so repeated calls on one thread
            // return the same object.
            int threadId = Thread.CurrentThread.ManagedThreadId;
            ComSDK result;
            lock (m_ThreadComSdkDictionary)
            {
                if (!m_ThreadComSdkDictionary.TryGetValue(threadId, out result) ||
                    (result == null))
                {
                    result = new ComSDK();
                    m_ThreadComSdkDictionary[threadId] = result;
                }
            }

            return result;
        }

        private delegate IAiOSDK GetSdkDelegate();
    }
}
