using System;
using System.ComponentModel;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using System.IO;
using System.Drawing.Imaging;

namespace HighResolutionInterplate
{
	/// <summary>
	/// Summary description for MemoryMap.
	/// 
	/// Modifications:
	/// 2010/10/21 Instead of open a memory map file and create this file to memory.
	///			   In this part modification, MemoryMap class will open a memory map file and
	///			   allocate a memory space that the size is the same like the mapping file.
	///			   And clean up this memory space when dispose this instance.
	/// </summary>
	public class MemoryMap : IDisposable
		{
			/// <summary>
			/// Values follow the Win32 CreateFile dwCreationDisposition codes 1 through 5. New is
			/// pinned to 1 and the rest count on from it, so do not reorder the members.
			/// </summary>
			public enum CreationDisposition : uint
			{
				/// <summary>
				/// Creates a new file. The function fails if a specified file exists.
				/// </summary>
				New = 1,

				/// <summary>
				/// Creates a new file, always. 
				/// If a file exists, the function overwrites the file, clears the existing attributes, combines the specified file attributes, 
				/// and flags with FILE_ATTRIBUTE_ARCHIVE, but does not set the security descriptor that the SECURITY_ATTRIBUTES structure specifies.
				/// </summary>
				CreateAlways,

				/// <summary>
				/// Opens a file. The function fails if the file does not exist.
				/// </summary>
				OpenExisting,

				/// <summary>
				/// Opens a file, always. 
				/// If a file does not exist, the function creates a file as if dwCreationDisposition is CREATE_NEW.
				/// </summary>
				OpenAlways,

				/// <summary>
				/// Opens a file and truncates it so that its size is 0 (zero) bytes. The function fails if the file does not exist.
				/// The calling process must open the file with the GENERIC_WRITE access right.
				/// </summary>
				TruncateExisting
			}

		#region File Access Flags

		/// <summary>
		/// File Access Flags
		/// </summary>
		[Flags]
		public enum FileAccess : uint
		{
			/// <summary>
			/// Win32 generic access rights. Only GenericRead is used by this class.
			/// </summary>
			GenericRead = 0x80000000,
			GenericWrite = 0x40000000,
			GenericExecute = 0x20000000,
			GenericAll = 0x10000000,
		}

		#endregion

		#region File Attributes

		/// <summary>
		/// File Attributes
		/// </summary>
		[Flags]
		public enum FileAttributes : uint
		{
			/// <summary>
			/// CreateFile takes attributes and FILE_FLAG bits in one DWORD, so both share this
			/// enum. The flags use the high bits and the attributes use the low bits.
			/// </summary>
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

		#endregion

		#region File Share Flags

		/// <summary>
		/// File Share Flags
		/// </summary>
		[Flags]
		public enum FileShare : uint
		{
			/// <summary>
			/// None denies other opens. The constructor combines Read and Write so the file can
			/// stay open elsewhere while it is mapped.
			/// </summary>
			None = 0x00000000,
			Read = 0x00000001,
			Write = 0x00000002,
			Delete = 0x00000004,
		}

		#endregion

		#region SECURITY_ATTRIBUTES

		/// <summary>
		/// The field layout must match the Win32 SECURITY_ATTRIBUTES struct, so do not reorder the
		/// fields. The calls here pass IntPtr.Zero instead of this struct.
		/// </summary>
		[SuppressMessage("Microsoft.Style", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Used via pinvoke")]
		private struct SECURITY_ATTRIBUTES
		{
			public uint nLength;
			public IntPtr lpSecurityDescriptor;
			public int bInheritHandle;
		}

		#endregion

		#region Page

		/// <summary>
		/// Page
		/// </summary>
		[Flags]
		public enum Page : uint
		{
			/// <summary>
			/// Page protection codes for CreateFileMapping. The protection must not exceed the
			/// access of the file handle, which is opened read-only here.
			/// </summary>
			NoAccess = 0x001,
			ReadOnly = 0x002,
			ReadWrite = 0x004,
			WriteCopy = 0x008,
			Execute = 0x010,
			ExecuteRead = 0x020,
			ExecuteReadWrite = 0x040,
			ExecuteWriteCopy = 0x080,
			Guard = 0x100,
			NoCache = 0x200,
			WriteCombine = 0x400,
		}

		#endregion

		#region constant

		private const uint STANDARD_RIGHTS_REQUIRED = 0x000F0000;
		private const uint SECTION_QUERY = 0x0001;
		private const uint SECTION_MAP_WRITE = 0x0002;
		private const uint SECTION_MAP_READ = 0x0004;
		private const uint SECTION_MAP_EXECUTE = 0x0008;
		private const uint SECTION_EXTEND_SIZE = 0x0010;
		/// <summary>
		/// Combines to 0x000F0000 | 0x1F = 0x000F001F.
		/// </summary>
		private const uint SECTION_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SECTION_QUERY |
			SECTION_MAP_WRITE |
			SECTION_MAP_READ |
			SECTION_MAP_EXECUTE |
			SECTION_EXTEND_SIZE);

		private const uint FILE_MAP_ALL_ACCESS = SECTION_ALL_ACCESS;

		/// <summary>
		/// CreateFile returns -1 on failure. CreateFileMapping and MapViewOfFile return zero
		/// instead, and they are checked against IntPtr.Zero.
		/// </summary>
		private const int INVALID_HANDLE = -1;

		#endregion

		#region Variables

		/// <summary>
		/// A static counter that gives each mapping object created in this process its own name.
		/// </summary>
		private static int m_MemoryMapCount = 0;

		private IntPtr m_Handle;
		private IntPtr m_FileHandle;
		private IntPtr m_Memory;
		private bool m_Disposed;

		#endregion

		#region DllImport

		/// <summary>
		/// Creates a new File and returns a handle to the file.
		/// </summary>
		/// <param name="lpFileName">Name of the file to be created.</param>
		/// <param name="dwDesiredAccess">Access mode requested for the file.</param>
		/// <param name="dwShareMode">Share mode of the file.</param>
		/// <param name="lpSecurityAttributes">Can be NULL.</param>
		/// <param name="dwCreationDisposition">Notice the File must already exist for us to Open it.</param>
		/// <param name="dwFlagsAndAttributes">No special attributes, this is a standard file.</param>
		/// <param name="hTemplateFile">This must be NULL.</param>
		/// <returns>The handle to the created file.</returns>
		/// <remarks>http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/fs/createfile.asp</remarks>
		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern IntPtr CreateFile(
			string lpFileName, // name of the file
			FileAccess dwDesiredAccess, // access mode
			FileShare dwShareMode, // share mode
			IntPtr lpSecurityAttributes, // SD
			CreationDisposition dwCreationDisposition, // how to create
			FileAttributes dwFlagsAndAttributes, // file attributes
			IntPtr hTemplateFile); // handle to template file

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr OpenFileMapping(
		  uint dwDesiredAccess,
		  bool bInheritHandle,
		  string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr CreateFileMapping(
			IntPtr hFile,
			IntPtr lpFileMappingAttributes,
			Page flProtect,
			uint dwMaximumSizeHigh,
			uint dwMaximumSizeLow,
			 string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr MapViewOfFile(
			IntPtr hFileMappingObject,
			uint dwDesiredAccess,
			uint dwFileOffsetHigh,
			uint dwFileOffsetLow,
			uint dwNumberOfBytesToMap);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool UnmapViewOfFile(
			IntPtr lpBaseAddress);

		[DllImport("kernel32", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		#endregion



		/// <summary>
		/// The finalizer releases the native view and handles if Dispose was never called. It
		/// touches no managed objects, so it is valid with disposing false.
		/// </summary>
		~MemoryMap()
		{
			Dispose(false);
		}

		public MemoryMap(string path)
		{
			// The file length is read once, before mapping, and becomes the size of the view.
			FileInfo fileInfo = new FileInfo(path);

			// The path is marshaled as ANSI. Sharing Read and Write lets other handles keep the
			// file open for writing during the mapping.
			m_FileHandle = CreateFile(path, FileAccess.GenericRead, FileShare.Read | FileShare.Write, IntPtr.Zero, CreationDisposition.OpenExisting, FileAttributes.Normal, IntPtr.Zero);
			if (m_FileHandle == (IntPtr)INVALID_HANDLE)
			{
				throw new Exception(string.Format("MemoryMap.CreateFile could not open file {0} error was {1}.", path, Marshal.GetLastWin32Error()));
			}

			// if you set dwMaximumSizeHigh and dwMaximumSizeLow to 0 (zero), the maximum size of the file mapping object
			// is equal to the current size of the file that hFile identifies.
			string mapMemory = "HighResolution.HRIntp.Interop.MemoryMap " + m_MemoryMapCount++;
			// Zero high and low sizes make the mapping as large as the file. A zero-length file
			// therefore makes CreateFileMapping fail.
			m_Handle = CreateFileMapping(m_FileHandle, IntPtr.Zero, Page.ReadOnly, 0, 0, null);
			if (m_Handle == IntPtr.Zero)
			{
				throw new Exception(string.Format("MemoryMap.CreateFileMapping could not create file mapping error was {0}.", Marshal.GetLastWin32Error()));
			}

			// Maps the file read-only from offset zero. SECTION_MAP_READ matches the ReadOnly page
			// protection.
			m_Memory = MapViewOfFile(m_Handle, SECTION_MAP_READ, 0, 0, (uint)fileInfo.Length);
			if (m_Memory == IntPtr.Zero)
			{
				// Win32 error 8 is ERROR_NOT_ENOUGH_MEMORY. It is raised as OutOfMemoryException
				// so callers can tell address-space exhaustion apart from other failures.
				if (Marshal.GetLastWin32Error() == 8)
				{
					throw new OutOfMemoryException("MemoryMap.MapViewOfFile");
				}
				else
				{
					throw new Exception(string.Format("MemoryMap.MapViewOfFile failed error was {0}.", Marshal.GetLastWin32Error()));
				}
			}
		}

		/// <summary>
		/// Dispose unmaps whatever pointer this property holds at that time.
		/// </summary>
		public IntPtr Memory
		{
			get
			{
				return m_Memory;
			}
			set
			{
				m_Memory = value;
			}
		}

		/// <summary>
		/// SuppressFinalize stops the finalizer from releasing the handles a second time.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases in reverse order of creation: the view first, then the mapping, then the file
		/// handle.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				// Free memory
				if (m_Memory != IntPtr.Zero)
				{
					UnmapViewOfFile(m_Memory);
					m_Memory = IntPtr.Zero;
				}

				if (m_Handle != (IntPtr)INVALID_HANDLE)
				{
					CloseHandle(m_Handle);
					m_Handle = IntPtr.Zero;
				}

				if (m_FileHandle != (IntPtr)INVALID_HANDLE)
				{
					CloseHandle(m_FileHandle);
					m_FileHandle = IntPtr.Zero;
				}
			}

			// Set after release, so any later Dispose call does nothing.
			m_Disposed = true;
		}
	}
}
