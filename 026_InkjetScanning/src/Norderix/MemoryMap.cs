/*
 * Wraps Win32 file mapping for one existing file through kernel32 calls. The constructor checks
 * the path, records the file length and opens the file for reading and writing, then creates a
 * read-write mapping object with a per-process unique name; views over the whole file or over a
 * granularity-aligned range are then mapped on demand and returned as raw pointers. Each view
 * pointer is recorded, so UnmapView accepts only pointers this instance returned, and Dispose or
 * the finalizer unmaps the rest before closing the mapping and file handles. A per-instance lock
 * guards the record and handles, while the allocation granularity comes from SYSTEM_INFO read once
 * for all instances.
 */
namespace Inkjet.Scanning.Norderix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 内存映射 主要是对内存映射 API 的简单包装.
    /// </summary>
    public sealed class MemoryMap : IDisposable
    {
        /// <summary>
        /// 用于创建一个文件映射对象.
        /// </summary>
        [Flags]
        public enum Page : uint
        {
            /// <summary>
            /// Protection flags for CreateFileMapping; OpenFileMapping passes ReadWrite.
            /// </summary>
            NoAccess = 0x1, ReadOnly = 0x2, ReadWrite = 0x04,
            WriteCopy = 0x08, Execute = 0x10, ExecuteRead = 0x20,
            ExecuteReadWrite = 0x40, ExecuteWriteCopy = 0x80,
            Guard = 0x100, NoCache = 0x200, WriteCombine = 0x400,
        }

        /// <summary>
        /// 用于打开或创建一个文件映射对象.
        /// </summary>
        [Flags]
        public enum FileAccess : uint
        {
            /// <summary>
            /// Desired access for CreateFile; this class opens the file with read and write
            /// together.
            /// </summary>
            GenericRead = 0x80000000, GenericWrite = 0x40000000,
            GenericExecute = 0x20000000, GenericAll = 0x10000000
        }

        /// <summary>
        /// 用于打开或创建一个文件映射对象.
        /// </summary>
        [Flags]
        public enum FileShare : uint
        {
            /// <summary>
            /// The file is opened with Read and Write sharing, so other handles may read and write
            /// it meanwhile but not delete it.
            /// </summary>
            None = 0x0, Read = 0x1, Write = 0x2, Delete = 0x4,
        }

        /// <summary>
        /// 同 <seealso cref="http://msdn.microsoft.com/en-us/library/aa363858(v=VS.85).aspx"/> 中参数 dwCreationDisposition.
        /// </summary>
        public enum CreationDisposition : uint
        {
            /// <summary>
            /// OpenAlways would create a missing file, but the constructor has already rejected
            /// paths that do not exist.
            /// </summary>
            New = 1, CreateAlways = 2, OpenExisting = 3,
            OpenAlways = 4, TruncateExisting = 5
        }

        /// <summary>
        /// 同 <seealso cref="http://msdn.microsoft.com/en-us/library/aa363902(v=VS.85).aspx"/> 中参数 dwFlagsAndAttributes.
        /// </summary>
        [Flags]
        public enum FileAttributes : uint
        {
            Readonly = 0x00000001, Hidden = 0x00000002, System = 0x00000004,
            Directory = 0x00000010, Archive = 0x00000020, Device = 0x00000040,
            Normal = 0x00000080, Temporary = 0x00000100, SparseFile = 0x00000200,
            ReparsePoint = 0x00000400, Compressed = 0x00000800, Offline = 0x00001000,
            NotContentIndexed = 0x00002000, Encrypted = 0x00004000, Write_Through = 0x80000000,
            Overlapped = 0x40000000, NoBuffering = 0x20000000, RandomAccess = 0x10000000,
            SequentialScan = 0x08000000, DeleteOnClose = 0x04000000, BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000, OpenReparsePoint = 0x00200000, OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }

        /// <summary>
        /// 文件的内存映射粒度.
        /// </summary>
        public static uint AllocationGranularity
        {
            // Start offsets of partial views must be multiples of this value, commonly 65536 on
            // Windows: then a start of 131072 passes and 4096 is rejected.
            get { return m_SystemInfo.dwAllocationGranularity; }
        }

        public string FilePath
        {
            get { return m_FilePath; }
        }

        /// <summary>
        /// 进程级内存映射计数器.
        /// 作为命名内存映射的一部分.
        /// </summary>
        private static int MemoryMapCount
        {
            get { lock (m_GlobalLock) { return m_MemoryMapCount; } }
            set { lock (m_GlobalLock) { m_MemoryMapCount = value; } }
        }

        /// <summary>
        /// CreateFile signals failure with INVALID_HANDLE (-1), while CreateFileMapping and
        /// MapViewOfFile signal it with a zero pointer; SetLastError lets Marshal.GetLastWin32Error
        /// read the error code afterwards.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFile(
            System.String lpFileName, FileAccess dwDesiredAccess, FileShare dwShareMode,
            IntPtr lpSecurityAttributes, CreationDisposition dwCreationDisposition,
            FileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenFileMapping(
            uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateFileMapping(
            IntPtr hFile, IntPtr lpFileMappingAttributes, Page flProtect, uint dwMaximumSizeHigh,
            uint dwMaximumSizeLow, string lpName);

        /// <summary>
        /// The 64-bit view offset is split into high and low halves; this class passes high 0, so
        /// views start within the first 4 GB.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr MapViewOfFile(
            IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh,
            uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32")]
        static extern uint GetLastError();

        // -------- system information related ------------------------
        // 该值被 Win32 函数调用使用，主要返回系统信息。
        // 存储系统信息的结构
        public struct SYSTEM_INFO
        {
            /// <summary>
            /// Fields are declared in the native SYSTEM_INFO order, since GetSystemInfo fills the
            /// struct by reference using its default sequential layout.
            /// </summary>
            internal _PROCESSOR_INFO_UNION uProcessorInfo;
            public uint dwPageSize;        //页面大小和粒度
            public System.IntPtr lpMinimumApplicationAddress;    //指向最小的用户空间地址的指针
            public System.IntPtr lpMaximumApplicationAddress;     //指向最大的用户空间地址的指针
            public System.IntPtr dwActiveProcessorMask; //所有在系统活跃的处理器的掩码
            public uint dwNumberOfProcessors;    //当前活跃处理器数目
            public uint dwProcessorType;     // windowsCE已经废弃
            public uint dwAllocationGranularity;
            public ushort dwProcessorLevel;
            public ushort dwProcessorRevision;
        }

        //每一种处理器的类型定义体系结构信息联合体
        [StructLayout(LayoutKind.Explicit)]
        public struct _PROCESSOR_INFO_UNION
        {
            /// <summary>
            /// A union: dwOemId shares its first two bytes with wProcessorArchitecture and its last
            /// two with wReserved.
            /// </summary>
            [FieldOffset(0)]
            internal System.UInt32 dwOemId;
            [FieldOffset(0)]
            internal ushort wProcessorArchitecture;
            [FieldOffset(2)]
            internal ushort wReserved;
        }

        //  SYSTEM_INFO的指针
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern void GetSystemInfo(
                [MarshalAs(UnmanagedType.Struct)] ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// 记录一个内存映射视图的映射范围.
        /// </summary>
        private struct MappingViewRange
        {
            /// <summary>
            /// Start and length exactly as requested; an entire-file view is recorded with start 0
            /// and length 0.
            /// </summary>
            private readonly UInt32 m_StartIndex;
            private readonly UInt32 m_Length;

            public MappingViewRange(UInt32 startIndex, UInt32 length)
            {
                this.m_StartIndex = startIndex;
                this.m_Length = length;
            }

            public UInt32 StartIndex
            {
                get { return this.m_StartIndex; }
            }

            public UInt32 Length
            {
                get { return this.m_Length; }
            }
        }

        #region Win32 definitions

        const uint SECTION_QUERY = 0x0001;
        const uint SECTION_MAP_WRITE = 0x0002;
        const uint SECTION_MAP_READ = 0x0004;
        const uint SECTION_MAP_EXECUTE = 0x0008;
        const uint SECTION_EXTEND_SIZE = 0x0010;
        /// <summary>
        /// Combines to 0x000F001F; FILE_MAP_ALL_ACCESS takes the same value and is the access
        /// passed for every mapped view.
        /// </summary>
        const uint SECTION_ALL_ACCESS = 0x000f0000 | SECTION_QUERY
            | SECTION_MAP_WRITE | SECTION_MAP_READ | SECTION_MAP_EXECUTE | SECTION_EXTEND_SIZE;
        const int INVALID_HANDLE = -1;
        const uint STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        const uint FILE_MAP_ALL_ACCESS = SECTION_ALL_ACCESS;

        private struct SECURITY_ATTRIBUTES
        {
            public uint nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }

        #endregion

        /// <summary>
        /// Trimmed path, passed to CreateFile.
        /// </summary>
        private readonly string m_FilePath = null;
        /// <summary>
        /// Guards the view record and both handles across mapping, unmapping and disposal.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// Maps each view's base pointer to its range; only pointers in here can be unmapped
        /// through UnmapView, and Dispose unmaps everything left.
        /// </summary>
        private readonly Dictionary<IntPtr, MappingViewRange> m_MemoryMapRecord =
                new Dictionary<IntPtr, MappingViewRange>();

        private IntPtr m_FileHandle = IntPtr.Zero;
        private IntPtr m_FileMappingHandle = IntPtr.Zero;
        private readonly Int64 m_FileLength = 0;

        /// <summary>
        /// 进程级内存映射计数.
        /// </summary>
        private static int m_MemoryMapCount = 0;

        /// <summary>
        /// Filled once by the static constructor and shared by all instances.
        /// </summary>
        private static SYSTEM_INFO m_SystemInfo;
        private static readonly Object m_GlobalLock = new Object();

        #region Construction and Dispose

        static MemoryMap()
        {
            // Runs before any instance or static member is used, so AllocationGranularity is
            // filled before a view is checked against it.
            GetSystemInfo(ref m_SystemInfo);
        }

        public MemoryMap(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            // Leading and trailing spaces are dropped, and a path of only whitespace is rejected
            // below.
            this.m_FilePath = filePath.Trim();
            if (this.m_FilePath.Length == 0)
            {
                throw new ArgumentException(
                    "Can not be trimmed empty.", "filePath");
            }

            System.IO.FileInfo info = new System.IO.FileInfo(filePath);
            if (!info.Exists)
            {
                throw new ArgumentException(
                    "The file specified does not exist.", "filePath");
            }
            // The length is captured once at construction. All view bounds are checked against it,
            // so growth of the file afterwards is not visible to this instance. The full 64-bit
            // length is kept, so the checks hold for files of 4 GB or more.
            this.m_FileLength = info.Length;

            // 这里只打开内存映射，还不持有映射视图；
            // 映射视图无需绑定到内存映射，实际上完全可以同时创建多个映射视图.
            OpenFileMapping();
        }

        public void Dispose()
        {
            // Dispose(bool) does not read its flag, so explicit disposal and finalization do the
            // same cleanup; suppressing finalization afterwards keeps the finalizer from repeating
            // it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 析构器.
        /// </summary>
        ~MemoryMap()
        {
            // Unmaps views and closes handles even when Dispose was never called.
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// 整个文件的映射视图.
        /// </summary>
        public IntPtr MapViewEntireFile()
        {
            // A length of 0 maps up to the end of the file, so a file of 4 GB or more, whose length
            // does not fit the 32-bit view length, is mapped whole as well. An empty file is
            // rejected before mapping, because startIndex 0 is not less than length 0.
            return this.DoMapViewOfFile(0, 0);
        }

        /// <summary>
        /// 文件的一部映射视图.
        /// </summary>
        /// <param name="startIndex">映射范围的起点索引，必须是实际系统内存映射粒度的整数倍</param>
        /// <param name="length">映射范围长度，(startIndex + length) 必须小于文件长度</param>
        public IntPtr MapViewPartOfFile(UInt32 startIndex, UInt32 length)
        {
            // Same checks as the entire-file case: with granularity 65536 and a 200,000-byte file,
            // start 65536 with length 65536 maps, while start 65536 with length 150,000 ends at
            // 215,536 and is rejected; length 0 maps from the start to the end of the file.
            return this.DoMapViewOfFile(startIndex, length);
        }

        public void UnmapView(IntPtr startPointer)
        {
            // Checked before taking the lock, since zero is never a recorded view.
            if (startPointer == IntPtr.Zero)
            {
                throw new ArgumentException(
                    "Can not be a zero pointer.", "startPointer");
            }

            lock (this.m_ObjectLock)
            {
                // A pointer from another instance, or one already unmapped, is rejected, so
                // unmapping the same view twice throws.
                if (!this.m_MemoryMapRecord.ContainsKey(startPointer))
                {
                    throw new ArgumentException(
                    "startPointer is not recorded in this memory map.", "startPointer");
                }
                
                // 直接撤销对当前进程存储空间的映射，无需调用方传递映射范围.
                this.m_MemoryMapRecord.Remove(startPointer);
                // The record entry is removed first, and the result of UnmapViewOfFile is not
                // checked.
                UnmapViewOfFile(startPointer);
            }
        }

        /// <summary>
        /// 打开内存映射.
        /// 循环内部重复调用本方法只会打开一个内存映射对象.
        /// </summary>
        private void OpenFileMapping()
        {
            // Called from the constructor; a further call would find the file handle set and keep
            // the existing handles.
            if (this.m_FileHandle != IntPtr.Zero)
            {
                return;
            }

            // 先映射文件
            // ---------------------------------------------------
            this.m_FileHandle = CreateFile(
                    FilePath,
                    FileAccess.GenericRead | FileAccess.GenericWrite,
                    FileShare.Read | FileShare.Write,
                    // hSecurity Attributes not supported , set to NULL
                    IntPtr.Zero,
                    CreationDisposition.OpenAlways,
                    FileAttributes.Normal,
                    // must pass null here for WCE
                    IntPtr.Zero);
            // CreateFile failure is -1, not zero, hence the comparison with INVALID_HANDLE.
            if (this.m_FileHandle == new IntPtr(INVALID_HANDLE))
            {
                int errorCode = Marshal.GetLastWin32Error();
                string promot = string.Format(
                        "Open the specified file failed with the error {0}.", errorCode);
                throw new Win32Exception(errorCode, promot);
            }

            // 根据映射文件再创建映射视图
            // ----------------------------------------------------
            string uniqueName = string.Format(
                    "{0}_{1}_{2}", this.GetType().FullName,
                    Process.GetCurrentProcess().Id, System.Threading.Interlocked.Increment(ref m_MemoryMapCount));
            // The mapping name joins the type name, process id and a counter raised with
            // Interlocked.Increment, e.g. ending _1234_1 and then _1234_2 for the next instance,
            // so names differ across instances and processes. Maximum size 0, 0 makes the mapping
            // as large as the file is now.
            this.m_FileMappingHandle = CreateFileMapping(
                            this.m_FileHandle,
                            IntPtr.Zero,
                            Page.ReadWrite,
                            0,
                            0,
                            uniqueName);
            // CreateFileMapping reports failure as a zero handle.
            if (this.m_FileMappingHandle == IntPtr.Zero)
            {
                int errorCode = Marshal.GetLastWin32Error();
                string promot = string.Format(
                        "Create the file mapping failed with the error {0}.", errorCode);
                throw new Win32Exception(errorCode, promot);
            }
        }

        private IntPtr DoMapViewOfFile(UInt32 startIndex, UInt32 length)
        {
            // 初步判断参数是否符合要求，剩余的错误信息由 MapViewOfFile 返回.
            if (startIndex >= m_FileLength)
            {
                throw new ArgumentException(
                    "Can not be equal to or greater than the length of the file.", "startIndex");
            }

            // startIndex 0 passes for any granularity, so whole-file views are never rejected
            // here.
            if (startIndex % AllocationGranularity != 0)
            {
                throw new ArgumentException(
                    "startIndex is not a multiple of the allocation granularity.", "startIndex");
            }

            // Widening to Int64 before adding keeps the sum from wrapping: 0xFFFF0000 + 0x20000
            // would wrap to 0x10000 in 32 bits. A range ending exactly at the file's end is
            // allowed.
            if ((Int64)startIndex + length > m_FileLength)
            {
                throw new ArgumentException(
                    "startIndex + length can not be equal to or greater than the length of the file.",
                    "length");
            }

            // Mapping and recording share the lock with UnmapView and Dispose, so Dispose cannot
            // run between mapping a view and recording it.
            lock (this.m_ObjectLock)
            {
                // 扩展的文件映射视图，将部分映射范围内的数据映射到当前进程的存储空间
                IntPtr memoryPointer = MapViewOfFile(
                            this.m_FileMappingHandle,
                            FILE_MAP_ALL_ACCESS,
                            0,
                            startIndex,
                            length);
                if (memoryPointer == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    string promot = string.Format(
                            "Create the file mapping view failed with the error {0}.", errorCode);
                    throw new Win32Exception(errorCode, promot);
                }

                // 记录新创建的映射.
                MappingViewRange viewRange = new MappingViewRange(startIndex, length);
                // Recording the pointer is what lets UnmapView and Dispose release this view
                // later.
                this.m_MemoryMapRecord[memoryPointer] = viewRange;

                return memoryPointer;
            }
        }

        private void Dispose(bool disposing)
        {
            lock (this.m_ObjectLock)
            {
                // Any exception while unmapping is swallowed so both handles are still closed.
                try
                {
                    // 撤销这个文件上的所有内存映射
                    List<IntPtr> startPointers =
                            new List<IntPtr>(this.m_MemoryMapRecord.Keys);
                    foreach (IntPtr startPointer in startPointers)
                    {
                        UnmapViewOfFile(startPointer);
                    }
                    this.m_MemoryMapRecord.Clear();
                }
                catch (Exception)
                {
                }

                // 关闭文件映射的后无法打开新的映射
                CloseHandle(this.m_FileMappingHandle);
                // Zeroed after closing, so a second Dispose passes zero handles to CloseHandle,
                // whose result is ignored; the mapping is closed before the file handle it was
                // built on.
                this.m_FileMappingHandle = IntPtr.Zero;

                // 关闭文件映射的句柄
                CloseHandle(this.m_FileHandle);
                this.m_FileHandle = IntPtr.Zero;
            }
        }
    }
}
