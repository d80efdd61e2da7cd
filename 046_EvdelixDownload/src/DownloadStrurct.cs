/*
 * Managed mirrors of native BG_ structures and enumerations, with their layouts and values fixed
 * for marshalling. None of them contains logic.
 */
using System;

using System.Runtime.InteropServices;
using System.Runtime;

namespace Evdelix.Download
{
    /// <summary>
    /// Sequential layout keeps the two strings in declared order, each marshalled as a pointer to a
    /// wide-character string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct BG_FILE_INFO
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string RemoteName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalName;
    };

    /// <summary>
    /// Pack = 8 places the two 64-bit counters at offsets 0 and 8 and puts Completed at offset 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    struct BG_FILE_PROGRESS
    {
        public ulong BytesTotal;
        public ulong BytesTransferred;
        public int Completed;
    };

    /// <summary>
    /// Explicit offsets put the user name pointer at 0 and the password pointer at 4, within a
    /// fixed size of 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 8)]
    struct BG_BASIC_CREDENTIALS
    {
        [FieldOffset(0), MarshalAs(UnmanagedType.LPWStr)]
        public string UserName;
        [FieldOffset(4), MarshalAs(UnmanagedType.LPWStr)]
        public string Password;
    };

    enum BG_AUTH_SCHEME
    {
        BG_AUTH_SCHEME_BASIC = 1,
        BG_AUTH_SCHEME_DIGEST = 2,
        BG_AUTH_SCHEME_NTLM = 3,
        BG_AUTH_SCHEME_NEGOTIATE = 4,
        BG_AUTH_SCHEME_PASSPORT = 5,
    };

    enum BG_AUTH_TARGET
    {
        BG_AUTH_TARGET_SERVER = 1,
        BG_AUTH_TARGET_PROXY = 2,
    };

    /// <summary>
    /// Only the basic-credential member is declared, at offset 0, so the union occupies the same 8
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 8)]
    struct BG_AUTH_CREDENTIALS_UNION
    {
        [FieldOffset(0)]
        public BG_BASIC_CREDENTIALS Basic;
    };

    /// <summary>
    /// Target at offset 0 and Scheme at offset 4 are 4-byte enum values. The 8-byte credential
    /// union follows at offset 8, giving the fixed size of 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=4, Size=16)]
    struct BG_AUTH_CREDENTIALS
    {
        [FieldOffset(0)]
        public BG_AUTH_TARGET Target;
        [FieldOffset(4)]
        public BG_AUTH_SCHEME Scheme;
        [FieldOffset(8)]
        public BG_AUTH_CREDENTIALS_UNION Credentials;
    };

    enum BG_JOB_PRIORITY
    {
        BG_JOB_PRIORITY_FOREGROUND = 0,
        BG_JOB_PRIORITY_HIGH = 1,
        BG_JOB_PRIORITY_NORMAL = 2,
        BG_JOB_PRIORITY_LOW = 3,
    };

    enum BG_ERROR_CONTEXT
    {
        BG_ERROR_CONTEXT_NONE = 0,
        BG_ERROR_CONTEXT_UNKNOWN = 1,
        BG_ERROR_CONTEXT_GENERAL_QUEUE_MANAGER = 2,
        BG_ERROR_CONTEXT_QUEUE_MANAGER_NOTIFICATION = 3,
        BG_ERROR_CONTEXT_LOCAL_FILE = 4,
        BG_ERROR_CONTEXT_REMOTE_FILE = 5,
        BG_ERROR_CONTEXT_GENERAL_TRANSPORT = 6,
        BG_ERROR_CONTEXT_REMOTE_APPLICATION = 7,
    };

    /// <summary>
    /// Each value is a single bit, so notification types can be combined with bitwise OR.
    /// </summary>
    [Flags]
    enum BG_JOB_NOTIFICATION_TYPE : uint
    {
        BG_NOTIFY_JOB_TRANSFERRED = 1,
        BG_NOTIFY_JOB_ERROR = 2,
        BG_NOTIFY_DISABLE = 4,
        BG_NOTIFY_JOB_MODIFICATION = 8,
    };
}
