/*
 * Wraps the exports of the native KDownload.dll in instance methods that all pass one stored
 * engine handle. CreateInstance must run first, because it stores the handle that every other
 * wrapper sends, and ReleaseInstance hands that handle back. Strings cross as wide-character
 * strings. The uint results are status codes that are returned to callers uninterpreted, and the
 * bool results are success flags. The nested delegate types describe the native callback
 * signatures. A caller builds delegate instances, registers them through the Set...Callback
 * wrappers and must keep them referenced while they are registered, because the native side holds
 * only a function pointer that the garbage collector cannot see.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Evdelix.Download
{
    internal class AiODownloadHelper
    {
        #region exports of KDownload.dll

        /// <summary>
        /// CharSet.Unicode on every import marshals string arguments as wide-character strings. The
        /// imports use the DllImport default calling convention, whereas the callback delegates
        /// below name theirs explicitly.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr KDownload_CreateInstance();

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_ReleaseInstance(IntPtr hInstance);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern bool KDownload_Startup(IntPtr hInstance);

        /// <summary>
        /// Returns the new job id directly. AddJobEx below instead writes the id through a ref
        /// parameter and returns a status code.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern Guid KDownload_AddJob(IntPtr hInstance, string source, string location, string name, string md5Value);

        /// <summary>
        /// The native call writes jobId, and the uint result is the status that AiODownloader reads
        /// as signed to detect failure.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_AddJobEx(IntPtr hInstance, ref Guid jobId, string source, string location, string name, string md5Value);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_StartJob(IntPtr hInstance, Guid jobId);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_StopJob(IntPtr hInstance, Guid jobId);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_PauseJob(IntPtr hInstance, Guid jobId);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_ResumeJob(IntPtr hInstance, Guid jobId);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_StartAllJobs(IntPtr hInstance);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_StopAllJobs(IntPtr hInstance);

        /// <summary>
        /// jobInfo is passed by ref so the native call fills the caller's struct in place.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern uint KDownload_GetJobInfo(IntPtr hInstance, Guid jobId, ref KDownloadJobInformation jobInfo);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_SetJobStartupCallback(IntPtr hInstance, KJobStartCallbackType callback, IntPtr lpContext);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_SetJobProgressCallback(IntPtr hInstance, KJobProgressCallbackType callbacl, IntPtr lpContext);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_SetJobCompletedCallback(IntPtr hInstance, KJobCompletedCallbackType callback, IntPtr lpContext);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_SetJobErrorCallback(IntPtr hInstance, KJobErrorCallbackType callback, IntPtr lpContext);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern void KDownload_SetDownloadProgressCallback(IntPtr hInstance, KDownloadProgressCallbackType callback, IntPtr lpContext);

        /// <summary>
        /// Sets the proxy type, server, port and credentials in one call, and the bool result
        /// reports whether the engine accepted them.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern bool KDownload_SetUserProxy(IntPtr hInstance, KDownloadProxyType proxyType,
                                                            string proxyServer, uint proxyPort,
                                                            string proxyUser, string proxyPassword);

        /// <summary>
        /// The StringBuilder is an output buffer sized by the caller, and bufferLength tells the
        /// native side its capacity.
        /// </summary>
        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern bool KDownload_GetOption(IntPtr hInstance, string key, StringBuilder buffer, uint bufferLength);

        [DllImport("KDownload.dll", CharSet = CharSet.Unicode)]
        private static extern bool KDownload_SetOption(IntPtr hInstance, string key, string value);

        #endregion

        /// <summary>
        /// These option keys are passed unchanged to SetOption and GetOption. AiODownloader sets a
        /// log directory and a task limit of 3 under them before Startup.
        /// </summary>
        public const string KDownloadOption_LogDirKey = "KDownloadOption.LogDir";
        public const string KDownloadOption_TaskLimitedNumberKey = "KDownloadOption_TaskLimitedNumber";

        /// <summary>
        /// Every callback delegate below uses this constant, so all the function pointers handed to
        /// the engine use StdCall. KDownloadProgressCallbackType is the only one without an
        /// lpContext parameter.
        /// </summary>
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;
        #region Callback types definition

        // Delegate declaration.
        [UnmanagedFunctionPointerAttribute(AiODownloadHelper.CALLING_CONVENTION)]
        public delegate void KJobStartCallbackType(Guid jobId,
                                                    KDownloadJobInformation info,
                                                    IntPtr lpContext);

        // Delegate declaration.
        [UnmanagedFunctionPointerAttribute(AiODownloadHelper.CALLING_CONVENTION)]
        public delegate void KJobProgressCallbackType(Guid jobId,
                                                        ulong nTotal,
                                                        ulong nReceived,
                                                        IntPtr lpContext);

        // Delegate declaration.
        [UnmanagedFunctionPointerAttribute(AiODownloadHelper.CALLING_CONVENTION)]
        public delegate void KJobCompletedCallbackType(Guid jobId,
                                                        KDownloadJobInformation info,
                                                        IntPtr lpContext);

        // Delegate declaration.
        [UnmanagedFunctionPointerAttribute(AiODownloadHelper.CALLING_CONVENTION)]
        public delegate void KJobErrorCallbackType(Guid jobId,
                                                    uint nErrorCode,
                                                    IntPtr lpContext);

        // Delegate declaration.
        [UnmanagedFunctionPointerAttribute(AiODownloadHelper.CALLING_CONVENTION)]
        public delegate void KDownloadProgressCallbackType(uint nTotalFiles,
                                                            uint nCompletedFiles,
                                                            ulong nTotalSize,
                                                            ulong nReceivedSize);
        #endregion

        /// <summary>
        /// Holds the engine handle from CreateInstance. It is IntPtr.Zero until then and is the
        /// first argument of every native call.
        /// </summary>
        private IntPtr m_hDownloadInstance = IntPtr.Zero;

        #region Wrap

        /// <summary>
        /// Stores whatever handle the engine returns and reports success only when that handle is
        /// non-zero. The other wrappers should be used only after this returns true.
        /// </summary>
        public bool CreateInstance()
        {
            m_hDownloadInstance = KDownload_CreateInstance();
            return (m_hDownloadInstance != IntPtr.Zero);
        }

        public void ReleaseInstance()
        {
            KDownload_ReleaseInstance(m_hDownloadInstance);
        }

        /// <summary>
        /// AiODownloader calls this after setting options and callbacks and before adding any job.
        /// </summary>
        public bool Startup()
        {
            return KDownload_Startup(m_hDownloadInstance);
        }

        public Guid AddJob(string source, string location, string name, string md5Value)
        {
            return KDownload_AddJob(m_hDownloadInstance, source, location, name, md5Value);
        }

        /// <summary>
        /// AiODownloader calls this once per job item with an empty md5Value.
        /// </summary>
        public uint AddJobEx(ref Guid jobId, string source, string location, string name, string md5Value)
        {
            return KDownload_AddJobEx(m_hDownloadInstance, ref jobId, source, location, name, md5Value);
        }

        /// <summary>
        /// The per-job wrappers from here through ResumeJob forward the id and return the engine's
        /// status code unchanged, and none of them checks it.
        /// </summary>
        public uint StartJob(Guid jobId)
        {
            return KDownload_StartJob(m_hDownloadInstance, jobId);
        }

        public uint StopJob(Guid jobId)
        {
            return KDownload_StopJob(m_hDownloadInstance, jobId);
        }

        public uint PauseJob(Guid jobId)
        {
            return KDownload_PauseJob(m_hDownloadInstance, jobId);
        }

        public uint ResumeJob(Guid jobId)
        {
            return KDownload_ResumeJob(m_hDownloadInstance, jobId);
        }

        /// <summary>
        /// StartAllJobs and StopAllJobs act on every job added under this handle.
        /// </summary>
        public uint StartAllJobs()
        {
            return KDownload_StartAllJobs(m_hDownloadInstance);
        }

        public uint StopAllJobs()
        {
            return KDownload_StopAllJobs(m_hDownloadInstance);
        }

        public uint GetJobInfo(Guid jobId, ref KDownloadJobInformation jobInfo)
        {
            return KDownload_GetJobInfo(m_hDownloadInstance, jobId, ref jobInfo);
        }

        /// <summary>
        /// Each Set...Callback wrapper passes the delegate and its context straight through.
        /// AiODownloader unregisters a callback by passing null here.
        /// </summary>
        public void SetJobStartupCallback(KJobStartCallbackType callback, IntPtr lpContext)
        {
            KDownload_SetJobStartupCallback(m_hDownloadInstance, callback, lpContext);
        }

        public void SetJobProgressCallback(KJobProgressCallbackType callbacl, IntPtr lpContext)
        {
            KDownload_SetJobProgressCallback(m_hDownloadInstance, callbacl, lpContext);
        }

        public void SetJobCompletedCallback(KJobCompletedCallbackType callback, IntPtr lpContext)
        {
            KDownload_SetJobCompletedCallback(m_hDownloadInstance, callback, lpContext);
        }

        public void SetJobErrorCallback(KJobErrorCallbackType callback, IntPtr lpContext)
        {
            KDownload_SetJobErrorCallback(m_hDownloadInstance, callback, lpContext);
        }

        public void SetDownloadProgressCallback(KDownloadProgressCallbackType callback, IntPtr lpContext)
        {
            KDownload_SetDownloadProgressCallback(m_hDownloadInstance, callback, lpContext);
        }

        /// <summary>
        /// AiODownloader passes empty strings for the user and password when it sets an HTTP proxy.
        /// </summary>
        public bool SetUserProxy(KDownloadProxyType proxyType, string proxyServer, uint proxyPort, string proxyUser, string proxyPassword)
        {
            return KDownload_SetUserProxy(m_hDownloadInstance, proxyType, proxyServer, proxyPort, proxyUser, proxyPassword);
        }

        /// <summary>
        /// Allocates a builder with a capacity of bufferLength characters for the native call to
        /// write into. buffer is replaced only when the call succeeds, so on failure the caller
        /// keeps its original string. For example, a bufferLength of 260 gives the native side room
        /// for 260 characters.
        /// </summary>
        public bool GetOption(string key, ref string buffer, uint bufferLength)
        {
            StringBuilder valueBuffer = new StringBuilder((int)bufferLength);
            bool result = KDownload_GetOption(m_hDownloadInstance, key, valueBuffer, bufferLength);
            if (result)
            {
                buffer = valueBuffer.ToString();
            }
            return result;
        }

        public bool SetOption(string key, string value)
        {
            return KDownload_SetOption(m_hDownloadInstance, key, value);
        }

        #endregion
    }
}
