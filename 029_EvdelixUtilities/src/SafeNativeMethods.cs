using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Handle of a named file mapping (shared memory).
    /// </summary>
    public sealed class SafeFileMappingHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeFileMappingHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return SafeNativeMethods.CloseHandle(handle);
        }
    }

    /// <summary>
    /// Address of a mapped view of a file mapping.
    /// </summary>
    public sealed class SafeViewOfFileHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeViewOfFileHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return SafeNativeMethods.UnmapViewOfFile(handle);
        }
    }

    /// <summary>
    /// kernel32 file mapping functions.
    /// </summary>
    public static class SafeNativeMethods
    {
        [Flags]
        public enum FILE_MAP : uint
        {
            WRITE = 0x0002,
            READ = 0x0004
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFileMappingW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern SafeFileMappingHandle CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect,
            uint dwMaximumSizeHigh, int dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", EntryPoint = "OpenFileMappingW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern SafeFileMappingHandle OpenFileMapping(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern SafeViewOfFileHandle MapViewOfFile(SafeFileMappingHandle hFileMappingObject, uint dwDesiredAccess,
            uint dwFileOffsetHigh, uint dwFileOffsetLow, UIntPtr dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
    }

    /// <summary>
    /// kernel32 memory copy.
    /// </summary>
    public static class Win32Native
    {
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr destination, IntPtr source, int length);
    }
}
