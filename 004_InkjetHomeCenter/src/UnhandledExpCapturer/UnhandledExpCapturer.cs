using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace UnhandledExpCapturer
{
    public partial class UnhandledExpCapturer
    {
        /// <summary>
        /// succ is the dump result, errCode the Win32 error when it failed (0 otherwise), and
        /// dmpFileFullPath the path that was tried.
        /// </summary>
        public delegate void CapturerEventHandler(bool succ, int errCode, string dmpFileFullPath);
        public static event CapturerEventHandler CapturerEvent;

        /// <summary>
        /// Initial the UnhandledExpcapturer, using the default .dmp file path and default type
        /// default .dmp file full path format: {LocalApplicationDataPath}\{CompanyName}\{ProductName}\{File Version}__{yyyy_MM_dd_HH_mm_ss}.dmp
        /// default .dmp file type: normal
        /// </summary>
        public static bool Initialize()
        {
            return Initialize(DefaultDmpFilePath, MINIDUMP_TYPE.Normal);
        }

        /// <summary>
        /// Initial the UnhandledExpcapturer, using passed .dmp file path and default type(MiniDumpNormal)
        /// </summary>
        /// <param name="dmpFileFullPath">Full path of the .dmp file</param>
        public static bool Initialize(string dmpFileFullPath)
        {
            return Initialize(dmpFileFullPath, MINIDUMP_TYPE.Normal);
        }

        /// <summary>
        /// Initial the UnhandledExpcapturer, using passed MiniDumpType and default dmp file path
        /// </summary>
        /// <param name="type">Dump file type, see &lt;minidumpapiset.h&gt; for details</param>

        public static bool Initialize(MINIDUMP_TYPE type)
        {
            return Initialize(DefaultDmpFilePath, type);
        }

        /// <summary>
        /// Initial the UnhandledExpcapturer, using passed dmpFile path and MiniDumpType
        /// </summary>
        /// <param name="dmpFileFullPath">Full path of the .dmp file</param>
        /// <param name="type">Dump file type, see &lt;minidumpapiset.h&gt; for details</param>
        public static bool Initialize(string dmpFileFullPath, MINIDUMP_TYPE type)
        {
            // Stored in statics read by the filter at crash time, so calling Initialize again
            // replaces the earlier path and type.
            m_DmpFileFullPath = dmpFileFullPath;
            m_MiniDumpType = type;

            // The delegate is held in a static field so it stays alive while native code keeps a
            // reference to it.
            m_FilterDelegate = new FilterDelegateHandler(FilterDelegate);
            SetUnhandledExceptionFilter(m_FilterDelegate);

            return true;
        }

        #region Initialize parameters

        // Dump file path and Dump file type
        static string m_DmpFileFullPath = String.Empty;
        /// <summary>
        /// Normal is zero, the smallest dump type; other values are bit flags that can be combined.
        /// </summary>
        static MINIDUMP_TYPE m_MiniDumpType = MINIDUMP_TYPE.Normal;

        // Retrieve Dump file path by reflection  
        static string DefaultDmpFilePath
        {
            // Computed on each read, so the timestamp is taken when Initialize runs, not when the
            // crash happens.
            get
            {
                //construct path
                string localAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyName);
                localAppDataPath = Path.Combine(localAppDataPath, ProductName);

                if (!Directory.Exists(localAppDataPath))
                {
                    try
                    {
                        Directory.CreateDirectory(localAppDataPath);
                    }
                    catch(Exception e)
                    {
                        // Returns null if the folder cannot be created, which leaves the dump
                        // without a path.
                        return null;
                    }
                }

                string dmpFile = string.Format("{0}__{1}.dmp", FileVersion, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"));
                return Path.Combine(localAppDataPath, dmpFile);
            }
        }

        static string CompanyName
        {
            get
            {
                // Reads attributes of the assembly holding this class, not the host executable.
                Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                if (Attribute.IsDefined(currentAssembly, typeof(AssemblyCompanyAttribute)))
                {
                    AssemblyCompanyAttribute attr = (AssemblyCompanyAttribute) Attribute.GetCustomAttribute(currentAssembly, typeof(AssemblyCompanyAttribute));

                    return attr.Company;
                }
                else
                {
                    return null;
                }
            }
        }

        static string ProductName
        {
            get
            {
                Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                if (Attribute.IsDefined(currentAssembly, typeof(AssemblyProductAttribute)))
                {
                    AssemblyProductAttribute attr = (AssemblyProductAttribute) Attribute.GetCustomAttribute(currentAssembly, typeof(AssemblyProductAttribute));

                    return attr.Product;
                }
                else
                {
                    return null;
                }
            }
        }

        static string FileVersion
        {
            get
            {
                Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                if (Attribute.IsDefined(currentAssembly, typeof(AssemblyFileVersionAttribute)))
                {
                    AssemblyFileVersionAttribute attr = (AssemblyFileVersionAttribute) Attribute.GetCustomAttribute(currentAssembly, typeof(AssemblyFileVersionAttribute));

                    return attr.Version;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region Dump file  CreateFile

        /// <summary>
        /// Runs on the crashing thread inside the native exception filter, so it must never throw
        /// back into native code.
        /// </summary>
        static int FilterDelegate(IntPtr expInfoPtr)
        {
            bool isSucc = false;
            int errCode = 0;
            try
            {
                isSucc = Dump(m_DmpFileFullPath, m_MiniDumpType, expInfoPtr);
                if (!isSucc)
                {
                    // Read right after the failed call, before any other call can overwrite the
                    // last error.
                    errCode = Marshal.GetLastWin32Error();
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                try
                {
                    // Subscribers are told even if Dump threw; isSucc then stays false and errCode
                    // 0.
                    if (CapturerEvent != null)
                    {
                        CapturerEvent(isSucc, errCode, m_DmpFileFullPath);
                    }
                }
                catch (Exception e1)
                {
                    Console.WriteLine(e1);
                }
            }

            // Tells Windows the exception is handled, so the process terminates without the
            // default error dialog.
            return EXCEPTION_EXECUTE_HANDLER;
        }

        /// <summary>
        /// Dump file
        /// </summary>
        /// <param name="dmpPath">full path of the .dmp file</param>
        /// <param name="dmpType">type of .dmp file</param>
        /// <param name="expInfoPtr">unhandled Exception Pointer</param>
        /// <returns>is dump creatation successful</returns>
        static bool Dump(string dmpPath, MINIDUMP_TYPE dmpType, IntPtr expInfoPtr)
        {
            //create dump file
            using (FileStream stream = new FileStream(dmpPath, FileMode.Create))
            {
                MINIDUMP_EXCEPTION_INFORMATION exInfo;
                exInfo = new MINIDUMP_EXCEPTION_INFORMATION();
                // The ID of the native thread is required; a managed thread ID would not match the
                // exception's thread.
                exInfo.ThreadId = (uint) GetCurrentWin32ThreadId();
                exInfo.ExceptionPointers = expInfoPtr;
                // The exception pointers belong to this process, which is also the one being
                // dumped.
                exInfo.ClientPointers = true;

                //dump Exception file
                Process curProcess = Process.GetCurrentProcess();

                // The process writes its own dump while still inside the faulting thread.
                bool dumpeRes = MiniDumpWriteDump(curProcess.Handle,
                    (uint) curProcess.Id,
                    stream.SafeFileHandle.DangerousGetHandle(),
                    dmpType,
                    ref exInfo,
                    IntPtr.Zero, IntPtr.Zero);

                //when app is exited, .dmp file is still in use
                stream.Flush();

                // The file stream is closed on return even when the dump failed, leaving an empty
                // or partial file.
                return dumpeRes;
            }
        }

        #endregion
    }

    #region Define const variable

    // Error handle parameter
    partial class UnhandledExpCapturer
    {
        // const variable
        //Exception filter return value EXCEPTION_EXECUTE_HANDLER
        const int EXCEPTION_EXECUTE_HANDLER = 1;
    }

    #endregion

    #region Invoke functions in Kernel32.dll

    // filter unhandled exception by Kernel32.dll SetUnhandledExceptionFilter
    partial class UnhandledExpCapturer
    {
        delegate int FilterDelegateHandler(IntPtr expInfo);

        static FilterDelegateHandler m_FilterDelegate;

        [DllImport("kernel32.dll")]
        static extern FilterDelegateHandler SetUnhandledExceptionFilter(FilterDelegateHandler lpTopLevelExceptionFilter);

        [DllImport("Kernel32", EntryPoint = "GetCurrentThreadId", ExactSpelling = true)]
        static extern int GetCurrentWin32ThreadId();
    }

    #endregion

    #region Invok function in DbgHelp.dll

    partial class UnhandledExpCapturer
    {
        // Get .dmp file from DbgHelp.dll MiniDumpWriteDump
        [DllImport("DbgHelp.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool MiniDumpWriteDump(IntPtr hProcess,
                                             uint ProcessId,
                                             IntPtr hFile,
                                             MINIDUMP_TYPE DumpType,
                                             ref MINIDUMP_EXCEPTION_INFORMATION ExceptionParam,
                                             IntPtr UserStreamParam,
                                             IntPtr CallbackParam);

        /// <summary>
        /// Field order and types must match the native structure for the ref marshalling to work.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct MINIDUMP_EXCEPTION_INFORMATION
        {
            public uint ThreadId;
            public IntPtr ExceptionPointers;
            public bool ClientPointers;
        }

        /// see minidumpapiset.h for details
        public enum MINIDUMP_TYPE
        {
            /// <summary>
            /// This value is outside the flag range used by the other members and should not be
            /// combined with them.
            /// </summary>
            None = 0x00010000,
            Normal = 0x00000000,
            WithDataSegs = 0x00000001,
            WithFullMemory = 0x00000002,
            WithHandleData = 0x00000004,
            FilterMemory = 0x00000008,
            ScanMemory = 0x00000010,
            WithUnloadedModules = 0x00000020,
            WithIndirectlyReferencedMemory = 0x00000040,
            FilterModulePaths = 0x00000080,
            WithProcessThreadData = 0x00000100,
            WithPrivateReadWriteMemory = 0x00000200,
            WithoutOptionalData = 0x00000400,
            WithFullMemoryInfo = 0x00000800,
            WithThreadInfo = 0x00001000,
            WithCodeSegs = 0x00002000,
        }
    }
    #endregion
}
