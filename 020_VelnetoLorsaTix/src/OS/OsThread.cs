using System;
using System.Runtime.InteropServices;

namespace Velneto.LorsaTix.OS
{
    /// <summary>
    /// This is an OS wrapper class to allow one to handle Thread-related things in a
    /// platform-independent way.
    /// </summary>
    public class OsThread
    {
        #region OS Specific Function Declaration
        /// <summary>
        /// The kernel32 entry points are called only when OsCfg reports Windows, and the libc ones
        /// otherwise. P/Invoke binds a library on first call, so the unused set is never loaded.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId")]
        private static extern uint GetCurrentProcessId();

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern System.IntPtr GetCurrentThreadId();

        [DllImport("libc", SetLastError = true)]
        private static extern int getpid();
        [DllImport("libc", SetLastError = true)]
        private static extern int syscall(int number);
        #endregion OS Specific Function Declarations

        #region System Call Numbers
        /// <summary>
        /// System call numbers used on non-Windows platforms.
        /// </summary>
        [Flags]
        private enum SysCallOption
        {
            /// <summary>
            /// This is the fallback for any architecture not matched in GetThreadId. Of those, the
            /// number is right only for 32-bit x86 and ARM.
            /// </summary>
            SYS_gettid = 224,    // the gettid system call number on 32-bit x86 and ARM
            SYS_gettid_x64 = 186,    // the gettid system call number on x86-64
            SYS_gettid_arm64 = 178,    // the gettid system call number on ARM64
        }
        #endregion System Call Numbers

        #region Method: getProcessID()
        /// <summary>
        /// This method provides a platform-independent way for a thread to
        /// be queried as to what its process id is.
        /// </summary>
        /// <returns>The current process id.</returns>
        public static int GetProcessId()
        {
            //
            // Establish OS platform.
            //
            if (OsCfg.IsWindows())
            {
                UInt32 pi = GetCurrentProcessId();

                return ((int)pi);
            }
            else
            {
                return (getpid());
            }
        }
        #endregion  getProcessID()

        #region Method: getThreadID()
        /// <summary>
        /// This method provides a platform-independent way for a thread to
        /// be queried as to what its thread id is.
        /// </summary>
        /// <returns>The current thread's unique id if successful.</returns>
        public static int GetThreadId()
        {
            //
            // Establish OS platform.
            //
            if (OsCfg.IsWindows())
            {
                IntPtr ti = GetCurrentThreadId();

                return ((int)ti);

            }
            else
            {
                // gettid is called through syscall by number, and the number differs per
                // architecture. It is picked from the running process's architecture.
                SysCallOption gettid = SysCallOption.SYS_gettid;
                if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
                    gettid = SysCallOption.SYS_gettid_x64;
                else if (RuntimeInformation.ProcessArchitecture == Architecture.Arm64)
                    gettid = SysCallOption.SYS_gettid_arm64;
                return (syscall((Int32)gettid));
            }
        }
        #endregion getThreadID()
    }
}
