/*
 * Maps a file on disk into memory through the Win32 file-mapping calls and hands out raw pointers
 * to views of it. The constructor checks the path, records the file length and opens both the file
 * and one named mapping object. MapViewEntireFile and MapViewPartOfFile check the offset against
 * that length and the system allocation granularity, map a view and record its pointer. UnmapView
 * accepts only recorded pointers, while Dispose or the finalizer unmaps every view still recorded
 * and closes both handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;


namespace Inkjet.Core.Media.Imaging
{


    [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
    [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    public sealed class MemoryMap : IDisposable
    {


        /// <summary>
        /// With SetLastError set, the failure code is kept for Marshal.GetLastWin32Error, which is
        /// how OpenFileMapping reads it.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFile(String lpFileName, FileAccess dwDesiredAccess, FileShare dwShareMode, IntPtr lpSecurityAttributes, CreationDisposition dwCreationDisposition, FileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);


        [DllImport("kernel32.dll", EntryPoint = "OpenFileMapping", SetLastError = true)]
        private static extern IntPtr OpenFileMapping(UInt32 dwDesiredAccess,
                                                    [In, MarshalAs(UnmanagedType.Bool)] Boolean bInheritHandle,
                                                    String lpName);

        /// <summary>
        /// Passing zero for both size halves makes the mapping as large as the file is at the
        /// moment the mapping is created.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFileMapping", SetLastError = true)]
        private static extern IntPtr CreateFileMapping(IntPtr hFile,
                                                    IntPtr lpFileMappingAttributes,
                                                    Page flProtect,
                                                    UInt32 dwMaximumSizeHigh,
                                                    UInt32 dwMaximumSizeLow,
                                                    String lpName);

        /// <summary>
        /// The offset is split into high and low 32-bit halves and must be a multiple of the
        /// allocation granularity; a byte count of zero maps from the offset to the end of the
        /// mapping.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "MapViewOfFile", SetLastError = true)]
        private static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject,
                                                    UInt32 dwDesiredAccess,
                                                    UInt32 dwFileOffsetHigh,
                                                    UInt32 dwFileOffsetLow,
                                                    UInt32 dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", EntryPoint = "UnmapViewOfFile", SetLastError = true)]
        private static extern Boolean UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32", SetLastError = true)]
        private static extern Boolean CloseHandle(IntPtr handle);

        [DllImport("kernel32")]
        private static extern UInt32 GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern void GetSystemInfo([MarshalAs(UnmanagedType.Struct)] ref SYSTEM_INFO lpSystemInfo);


        [StructLayout(LayoutKind.Sequential)]
        private struct SECURITY_ATTRIBUTES
        {
            public UInt32 nLength;
            public IntPtr lpSecurityDescriptor;
            public Int32 bInheritHandle; // use Int32 instead of Boolean to avoid the unexpected memory alignment issues
        }


        /// <summary>
        /// Generic access rights, combined with | to request reading and writing together, as
        /// OpenFileMapping does.
        /// </summary>
        [Flags]
        public enum FileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000
        }
        [Flags]
        public enum FileShare : uint
        {
            None = 0x0,
            Read = 0x1,
            Write = 0x2,
            Delete = 0x4
        }
        /// <summary>
        /// Values match the Win32 creation dispositions; OpenAlways opens the file, or creates it
        /// when it is absent.
        /// </summary>
        public enum CreationDisposition : uint
        {
            New = 1,
            CreateAlways = 2,
            OpenExisting = 3,
            OpenAlways = 4,
            TruncateExisting = 5
        }
        [Flags]
        public enum FileAttributes : uint
        {
            Readonly = 0x00000001,
            Hidden = 0x00000002,
            System = 0x00000004,
            Directory = 0x00000010,
            Archive = 0x00000020,
            Device = 0x00000040,
            Normal = 0x00000080,
            Temporary = 0x00000100,
            SparseFile = 0x00000200,
            ReparsePoint = 0x00000400,
            Compressed = 0x00000800,
            Offline = 0x00001000,
            NotContentIndexed = 0x00002000,
            Encrypted = 0x00004000,
            Write_Through = 0x80000000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }


        /// <summary>
        /// Explicit layout overlays dwOemId with the architecture and reserved words at offsets 0
        /// and 2, as the union in the Win32 structure does.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct _PROCESSOR_INFO_UNION
        {
            [FieldOffset(0)]
            internal UInt32 dwOemId;
            [FieldOffset(0)]
            internal UInt16 wProcessorArchitecture;
            [FieldOffset(2)]
            internal UInt16 wReserved;
        }


        /// <summary>
        /// Field order and sizes must match the Win32 SYSTEM_INFO structure, since GetSystemInfo
        /// fills it in place; the last two fields are 16-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_INFO
        {
            internal _PROCESSOR_INFO_UNION uProcessorInfo;

            public UInt32 dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public IntPtr dwActiveProcessorMask;
            public UInt32 dwNumberOfProcessors;
            public UInt32 dwProcessorType;
            public UInt32 dwAllocationGranularity;


            public UInt16 dwProcessorLevel;
            public UInt16 dwProcessorRevision;
        }


        /// <summary>
        /// Filled once by the static constructor; view offsets must be multiples of this value.
        /// </summary>
        public static UInt32 AllocationGranularity
        {
            get { return m_SystemInfo.dwAllocationGranularity; }
        }


        /// <summary>
        /// Page protection for the mapping object; OpenFileMapping uses ReadWrite, which needs a
        /// file opened for both reading and writing.
        /// </summary>
        [Flags]
        public enum Page : uint
        {
            NoAccess = 0x01,
            ReadOnly = 0x02,
            ReadWrite = 0x04,
            WriteCopy = 0x08,
            Execute = 0x10,
            ExecuteRead = 0x20,
            ExecuteReadWrite = 0x40,
            ExecuteWriteCopy = 0x80,
            Guard = 0x100,
            NoCache = 0x200,
            WriteCombine = 0x400
        }


        /// <summary>
        /// Immutable offset and length of one mapped view, stored against its base pointer.
        /// </summary>
        private struct MappingViewRange
        {
            public MappingViewRange(UInt32 startIndex, UInt32 length)
            {
                m_StartIndex = startIndex;
                m_Length = length;
            }


            public UInt32 StartIndex
            {
                get { return m_StartIndex; }
            }


            public UInt32 Length
            {
                get { return m_Length; }
            }


            private readonly UInt32 m_StartIndex;
            private readonly UInt32 m_Length;
        }


        public MemoryMap(String filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }


            // The trimmed path is what is stored and later opened; a path that is empty after
            // trimming is rejected.
            m_FilePath = filePath.Trim();
            if (m_FilePath.Length == 0)
            {
                throw new ArgumentException("Can not be trimmed empty.", "filePath");
            }


            // Existence is checked here so that a missing file fails with ArgumentException, even
            // though CreateFile later opens with OpenAlways.
            var fileInfo = new System.IO.FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                throw new ArgumentException("The file specified does not exist.", "filePath");
            }
            // The full 64-bit length is kept, so the bounds checks hold for files of 4 GB or more.
            m_FileLength = fileInfo.Length;


            // The file and the mapping are opened at once, so a constructed instance always holds
            // both handles, or else the constructor has thrown.
            OpenFileMapping();
        }


        public void Dispose()
        {
            Dispose(true);


            // Suppressing finalization after explicit disposal keeps the finalizer from running
            // Dispose a second time.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Releases views and handles when Dispose was never called; it runs the same path, since
        /// the disposing flag is not consulted.
        /// </summary>
        ~MemoryMap()
        {
            Dispose(false);
        }


        public IntPtr MapViewEntireFile()
        {
            // A length of 0 maps up to the end of the file, so a file of 4 GB or more, whose
            // length does not fit the 32-bit view length, is mapped whole as well.
            return DoMapViewOfFile(0, 0);
        }


        /// <summary>
        /// Runs the same checks as the whole-file case. For example, with a granularity of 65536
        /// and a file of 100000 bytes, startIndex 65536 with length 34464 passes, while startIndex
        /// 4096 fails the granularity check.
        /// </summary>
        public IntPtr MapViewPartOfFile(UInt32 startIndex, UInt32 length)
        {
            return DoMapViewOfFile(startIndex, length);
        }


        public void UnmapView(IntPtr startPointer)
        {
            if (startPointer == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be a zero pointer.", "startPointer");
            }


            lock (m_ObjectLock)
            {
                if (!m_MemoryMapRecord.ContainsKey(startPointer))
                {
                    throw new ArgumentException("startPointer is not recorded in this memory map.", "startPointer");
                }
                // The record is removed before unmapping, so a pointer can be released only once;
                // a second call fails the lookup and throws.
                m_MemoryMapRecord.Remove(startPointer);


                UnmapViewOfFile(startPointer);
            }
        }




        private void OpenFileMapping()
        {
            // Returns at once when the file is already open.
            if (m_FileHandle != IntPtr.Zero)
            {
                return;
            }


            // Read and write access, with read and write sharing, lets other handles open the same
            // file while it is mapped.
            m_FileHandle = CreateFile(FilePath, FileAccess.GenericRead | FileAccess.GenericWrite, FileShare.Read | FileShare.Write, IntPtr.Zero, CreationDisposition.OpenAlways, FileAttributes.Normal, IntPtr.Zero);
            // CreateFile signals failure with INVALID_HANDLE_VALUE, which is -1, not with a null
            // handle.
            if (m_FileHandle == new IntPtr(INVALID_HANDLE))
            {
                Int32 code = Marshal.GetLastWin32Error();
                String msg = String.Format("Open the specified file failed with the error {0}.", code);
                throw new Win32Exception(code, msg);
            }


            // Interlocked.Increment returns the new count, so subtracting one gives each instance
            // a distinct number starting at 0. In process 1234 the first name is
            // Inkjet.Core.Media.Imaging.MemoryMap_1234_0, and the second ends in _1.
            String name = String.Format("{0}_{1}_{2}", GetType().FullName, Process.GetCurrentProcess().Id, System.Threading.Interlocked.Increment(ref m_MemoryMapCount) - 1);
            m_FileMappingHandle = CreateFileMapping(m_FileHandle, IntPtr.Zero, Page.ReadWrite, 0, 0, name);
            // CreateFileMapping reports failure with a null handle instead.
            if (m_FileMappingHandle == IntPtr.Zero)
            {
                Int32 code = Marshal.GetLastWin32Error();
                String msg = String.Format("Create the file mapping failed with the error {0}.", code);
                throw new Win32Exception(code, msg);
            }
        }


        /// <summary>
        /// Shared by both public map methods; every argument check runs before the lock is taken,
        /// so invalid arguments throw without touching the mapping.
        /// </summary>
        private IntPtr DoMapViewOfFile(UInt32 startIndex, UInt32 length)
        {
            if (startIndex >= m_FileLength)
            {
                throw new ArgumentException("Can not be equal to or greater than the length of the file.", "startIndex");
            }
            // MapViewOfFile requires the offset to be a multiple of the allocation granularity, so
            // an offset such as 4096 on a system with a granularity of 65536 is refused here
            // rather than by Windows.
            if (startIndex % AllocationGranularity != 0)
            {
                throw new ArgumentException("startIndex is not a multiple of the allocation granularity.", "startIndex");
            }
            // The check allows startIndex + length == m_FileLength, so a view can reach the last
            // byte; the sum is taken in 64 bits so it cannot wrap past this check.
            if ((Int64)startIndex + length > m_FileLength)
            {
                throw new ArgumentException("startIndex + length can not be equal to or greater than the length of the file.", "length");
            }


            lock (m_ObjectLock)
            {
                // The high offset half is always 0, so every view starts below 4 GB;
                // FILE_MAP_ALL_ACCESS asks for read and write access to the view.
                var viewPointer = MapViewOfFile(m_FileMappingHandle, FILE_MAP_ALL_ACCESS, 0, startIndex, length);
                if (viewPointer == IntPtr.Zero)
                {
                    Int32 code = Marshal.GetLastWin32Error();
                    String msg = String.Format("Create the file mapping view failed with the error {0}.", code);
                    throw new Win32Exception(code, msg);
                }


                var viewRange = new MappingViewRange(startIndex, length);
                // Each returned pointer is recorded so that UnmapView can check it and Dispose can
                // release it.
                m_MemoryMapRecord[viewPointer] = viewRange;


                return viewPointer;
            }
        }


        /// <summary>
        /// Runs from both Dispose and the finalizer under the instance lock. An exception while
        /// unmapping is swallowed, so the record is still cleared and both handles are still
        /// closed.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            lock (m_ObjectLock)
            {                
                try
                {
                    var keys = new List<IntPtr>(m_MemoryMapRecord.Keys);
                    foreach (var key in keys)
                    {
                        UnmapViewOfFile(key);
                    }
                }
                catch (Exception)
                {
                }
                m_MemoryMapRecord.Clear();
                // The mapping handle is closed before the file handle, and each handle is zeroed
                // after closing.
                CloseHandle(m_FileMappingHandle);
                m_FileMappingHandle = IntPtr.Zero;
                CloseHandle(m_FileHandle);
                m_FileHandle = IntPtr.Zero;
            }
        }


        /// <summary>
        /// Static counter shared by every instance; the lock guards each get and each set on its
        /// own, and OpenFileMapping takes the next number with an atomic increment.
        /// </summary>
        private static Int32 MemoryMapCount
        {
            get
            {
                lock (m_GlobalLock) { return m_MemoryMapCount; }
            }


            set
            {
                lock (m_GlobalLock) { m_MemoryMapCount = value; }
            }
        }


        private static Int32 m_MemoryMapCount;
        /// <summary>
        /// Set once by the static constructor through GetSystemInfo.
        /// </summary>
        private static SYSTEM_INFO m_SystemInfo;
        private static readonly Object m_GlobalLock;




        /// <summary>
        /// Guards m_MemoryMapRecord and the handles within one instance; the static m_GlobalLock
        /// guards only MemoryMapCount.
        /// </summary>
        private readonly Object m_ObjectLock = new Object();
        /// <summary>
        /// Maps the base address of each live view to its offset and length.
        /// </summary>
        private readonly Dictionary<IntPtr, MappingViewRange> m_MemoryMapRecord = new Dictionary<IntPtr, MappingViewRange>();




        public String FilePath
        {
            get { return m_FilePath; }
        }
        private readonly String m_FilePath;


        /// <summary>
        /// Both handles start as zero and are zeroed again by Dispose.
        /// </summary>
        private IntPtr m_FileHandle;
        private IntPtr m_FileMappingHandle;
        private readonly Int64 m_FileLength;
        private const Int32 INVALID_HANDLE = -1;
        private const UInt32 FILE_MAP_ALL_ACCESS = 0xF001F;


        private const UInt32 STANDARD_RIGHTS_REQUIRED = (0xF0000);
        private const UInt32 SECTION_QUERY = (0x0001);
        private const UInt32 SECTION_MAP_WRITE = (0x0002);
        private const UInt32 SECTION_MAP_READ = (0x0004);
        private const UInt32 SECTION_MAP_EXECUTE = (0x0008);
        private const UInt32 SECTION_EXTEND_SIZE = (0x0010);
        /// <summary>
        /// The flags combine to 0xF001F, the same value as FILE_MAP_ALL_ACCESS.
        /// </summary>
        private const UInt32 SECTION_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SECTION_QUERY |
                                                 SECTION_MAP_WRITE |
                                                 SECTION_MAP_READ |
                                                 SECTION_MAP_EXECUTE |
                                                 SECTION_EXTEND_SIZE);


        
      
               /// <summary>
               /// Runs once before the type is first used, creating the global lock and reading the
               /// system information that AllocationGranularity returns.
               /// </summary>
               static MemoryMap()
        {

            m_GlobalLock = new Object();
            GetSystemInfo(ref m_SystemInfo);
        }
    }
}
