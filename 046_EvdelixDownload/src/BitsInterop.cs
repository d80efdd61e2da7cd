using System;
using System.Runtime.InteropServices;

namespace Evdelix.Download
{
    /// <summary>
    /// Background Intelligent Transfer Service COM interfaces (bits.h). The runtime calls through
    /// the vtable in declaration order, so every method stands in its slot; parameters of methods
    /// the downloader never calls are declared as IntPtr.
    /// </summary>
    enum BG_JOB_TYPE
    {
        /// <summary>
        /// Values match bits.h, because CreateJob receives the number itself.
        /// </summary>
        BG_JOB_TYPE_DOWNLOAD = 0,
        BG_JOB_TYPE_UPLOAD = 1,
        BG_JOB_TYPE_UPLOAD_REPLY = 2
    }

    enum BG_JOB_STATE
    {
        /// <summary>
        /// GetState writes the raw number, so every value must match bits.h.
        /// </summary>
        BG_JOB_STATE_QUEUED = 0,
        BG_JOB_STATE_CONNECTING = 1,
        BG_JOB_STATE_TRANSFERRING = 2,
        BG_JOB_STATE_SUSPENDED = 3,
        BG_JOB_STATE_ERROR = 4,
        BG_JOB_STATE_TRANSIENT_ERROR = 5,
        BG_JOB_STATE_TRANSFERRED = 6,
        BG_JOB_STATE_ACKNOWLEDGED = 7,
        BG_JOB_STATE_CANCELLED = 8
    }

    /// <summary>
    /// The field order and widths must match bits.h: two 64-bit byte counts, then two 32-bit file
    /// counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct BG_JOB_PROGRESS
    {
        public ulong BytesTotal;
        public ulong BytesTransferred;
        public uint FilesTotal;
        public uint FilesTransferred;
    }

    /// <summary>
    /// Casting a new BackgroundCopyManager to this interface queries the object for this IID.
    /// </summary>
    [ComImport]
    [Guid("5CE34C0D-0DC9-4C1F-897C-DAA1B78CEE7C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IBackgroundCopyManager
    {
        /// <summary>
        /// CreateJob is the first slot after IUnknown. The order of these four methods must not
        /// change.
        /// </summary>
        void CreateJob([MarshalAs(UnmanagedType.LPWStr)] string DisplayName, BG_JOB_TYPE Type, out Guid pJobId, out IBackgroundCopyJob ppJob);
        void GetJob(ref Guid jobID, out IBackgroundCopyJob ppJob);
        void EnumJobs(uint dwFlags, out IEnumBackgroundCopyJobs ppEnum);
        void GetErrorDescription(int hResult, uint LanguageId, [MarshalAs(UnmanagedType.LPWStr)] out string pErrorDescription);
    }

    [ComImport]
    [Guid("37668D37-507E-4160-9316-26306D150B12")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IBackgroundCopyJob
    {
        /// <summary>
        /// AddFileSet must stay first, although only AddFile after it is called.
        /// </summary>
        void AddFileSet(uint cFileCount, IntPtr pFileSet);
        void AddFile([MarshalAs(UnmanagedType.LPWStr)] string RemoteUrl, [MarshalAs(UnmanagedType.LPWStr)] string LocalName);
        void EnumFiles(out IEnumBackgroundCopyFiles pEnum);
        void Suspend();
        void Resume();
        void Cancel();
        void Complete();
        void GetId(out Guid pVal);
        void GetType(out BG_JOB_TYPE pVal);
        void GetProgress(out BG_JOB_PROGRESS pVal);
        /// <summary>
        /// An IntPtr holds the slot without marshalling anything; these outputs are never read.
        /// </summary>
        void GetTimes(IntPtr pVal);
        void GetState(out BG_JOB_STATE pVal);
        void GetError(IntPtr ppError);
        void GetOwner(IntPtr pVal);
        void SetDisplayName([MarshalAs(UnmanagedType.LPWStr)] string Val);
        void GetDisplayName(IntPtr pVal);
        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string Val);
        void GetDescription([MarshalAs(UnmanagedType.LPWStr)] out string pVal);
        void SetPriority(BG_JOB_PRIORITY Val);
        void GetPriority(out BG_JOB_PRIORITY pVal);
        void SetNotifyFlags(uint Val);
        void GetNotifyFlags(out uint pVal);
        void SetNotifyInterface(IntPtr Val);
        void GetNotifyInterface(IntPtr pVal);
        void SetMinimumRetryDelay(uint Seconds);
        void GetMinimumRetryDelay(out uint Seconds);
        void SetNoProgressTimeout(uint Seconds);
        void GetNoProgressTimeout(out uint Seconds);
        void GetErrorCount(out uint Errors);
        void SetProxySettings(int ProxyUsage, IntPtr ProxyList, IntPtr ProxyBypassList);
        void GetProxySettings(IntPtr pProxyUsage, IntPtr pProxyList, IntPtr pProxyBypassList);
        void TakeOwnership();
    }

    [ComImport]
    [Guid("1AF4F612-3B71-466F-8F58-7B6F73AC57AD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEnumBackgroundCopyJobs
    {
        /// <summary>
        /// With a single out element, only a celt of 1 fits.
        /// </summary>
        void Next(uint celt, out IBackgroundCopyJob rgelt, out uint pceltFetched);
        void Skip(uint celt);
        void Reset();
        void Clone(out IEnumBackgroundCopyJobs ppenum);
        void GetCount(out uint puCount);
    }

    [ComImport]
    [Guid("CA51E165-C365-424C-8D41-24AAA4FF3C40")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEnumBackgroundCopyFiles
    {
        void Next(uint celt, out IBackgroundCopyFile rgelt, out uint pceltFetched);
        void Skip(uint celt);
        void Reset();
        void Clone(out IEnumBackgroundCopyFiles ppenum);
        void GetCount(out uint puCount);
    }

    [ComImport]
    [Guid("01B7BD23-FB88-4A77-8490-5891D3E4653A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IBackgroundCopyFile
    {
        void GetRemoteName([MarshalAs(UnmanagedType.LPWStr)] out string pVal);
        void GetLocalName([MarshalAs(UnmanagedType.LPWStr)] out string pVal);
        void GetProgress(out BG_FILE_PROGRESS pVal);
    }

    /// <summary>
    /// The BITS service object (CLSID_BackgroundCopyManager).
    /// </summary>
    [ComImport]
    [Guid("4991D34B-80A1-4291-83B6-3328366B9097")]
    class BackgroundCopyManager
    {
    }
}
