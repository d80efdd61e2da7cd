using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS
{
  /// <summary>
  /// Memory shared between processes through a mapped file, plus the copy and marshalling
  /// helpers used on it. Every process that names the same file sees the same bytes. The lock
  /// is a byte-range lock on the file, so it is held per process, not per thread.
  /// </summary>
  public class OsMem
  {
    #region Public Enumerations
    public enum OsSharedAlloc
    {
      /// <summary>Create the file; fail if it already exists. Deleted when freed.</summary>
      CreateNewTemp,
      /// <summary>Open an existing file; a size of zero maps the whole file.</summary>
      Open,
      /// <summary>Create or truncate the file. Deleted when freed.</summary>
      CreateTemp,
      /// <summary>Open the file, creating it if needed, and grow it to the size asked.</summary>
      OpenCreate,
      /// <summary>Create or truncate the file.</summary>
      Create
    }

    public enum OsSharedLock
    {
      /// <summary>The memory is not locked on allocation; callers use SharedLock.</summary>
      Never
    }
    #endregion


    #region Private Data Members
    private string                   m_szFile;
    private bool                     m_blTemp;
    private bool                     m_blLocked;
    private FileStream               m_filestream;
    private MemoryMappedFile         m_memorymappedfile;
    private MemoryMappedViewAccessor m_memorymappedviewaccessor;
    private IntPtr                   m_intptr;
    #endregion


    #region Public Methods
    /// <summary>
    /// Maps a_u32Len bytes at a_u32Off of the file a_szFile, which is created or opened as
    /// a_ossharedalloc says with at least a_u32Size bytes. Returns IntPtr.Zero on failure.
    /// </summary>
    public unsafe IntPtr SharedAlloc(OsSharedAlloc a_ossharedalloc, string a_szFile, uint a_u32Size, uint a_u32Off, uint a_u32Len, OsSharedLock a_ossharedlock)
    {
      FileMode filemode;

      if (m_intptr != IntPtr.Zero)
      {
        Log.WriteMessage("mem>>> already allocated...");
        return IntPtr.Zero;
      }
      switch (a_ossharedalloc)
      {
        default:
        case OsSharedAlloc.Open:          filemode = FileMode.Open;      break;
        case OsSharedAlloc.CreateNewTemp: filemode = FileMode.CreateNew; break;
        case OsSharedAlloc.CreateTemp:
        case OsSharedAlloc.Create:        filemode = FileMode.Create;    break;
        case OsSharedAlloc.OpenCreate:    filemode = FileMode.OpenOrCreate; break;
      }
      m_blTemp = (a_ossharedalloc == OsSharedAlloc.CreateNewTemp) || (a_ossharedalloc == OsSharedAlloc.CreateTemp);

      try
      {
        string szDirectory = Path.GetDirectoryName(a_szFile);
        if (!string.IsNullOrEmpty(szDirectory) && !Directory.Exists(szDirectory))
        {
          Directory.CreateDirectory(szDirectory);
        }
        m_szFile = a_szFile;
        m_filestream = new FileStream(a_szFile, filemode, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
        if (m_filestream.Length < a_u32Size)
        {
          m_filestream.SetLength(a_u32Size);
        }
        long lLen = (a_u32Len != 0) ? a_u32Len : (m_filestream.Length - a_u32Off);
        if (lLen <= 0)
        {
          Log.WriteMessage("mem>>> nothing to map in " + a_szFile);
          Free();
          return IntPtr.Zero;
        }
        m_memorymappedfile = MemoryMappedFile.CreateFromFile(m_filestream, null, 0, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, true);
        m_memorymappedviewaccessor = m_memorymappedfile.CreateViewAccessor(a_u32Off, lLen, MemoryMappedFileAccess.ReadWrite);
        byte* pb = null;
        m_memorymappedviewaccessor.SafeMemoryMappedViewHandle.AcquirePointer(ref pb);
        m_intptr = new IntPtr(pb + m_memorymappedviewaccessor.PointerOffset);
        return m_intptr;
      }
      catch (Exception exception)
      {
        Log.WriteMessage("mem>>> SharedAlloc failed: " + a_szFile + " " + exception.Message);
        Free();
        return IntPtr.Zero;
      }
    }

    /// <summary>
    /// Takes the lock without waiting; Busy when another process holds it.
    /// </summary>
    public OsStatus.OsSts SharedLock()
    {
      if (m_filestream == null)
      {
        return OsStatus.OsSts.Fail;
      }
      try
      {
        m_filestream.Lock(0, 1);
        m_blLocked = true;
        return OsStatus.OsSts.Success;
      }
      catch (IOException)
      {
        return OsStatus.OsSts.Busy;
      }
    }

    public void SharedUnlock()
    {
      if ((m_filestream != null) && m_blLocked)
      {
        m_blLocked = false;
        m_filestream.Unlock(0, 1);
      }
    }

    /// <summary>
    /// Unmaps the memory and closes the file; a temporary file is deleted.
    /// </summary>
    public void Free()
    {
      SharedUnlock();
      if (m_memorymappedviewaccessor != null)
      {
        if (m_intptr != IntPtr.Zero)
        {
          m_memorymappedviewaccessor.SafeMemoryMappedViewHandle.ReleasePointer();
        }
        m_memorymappedviewaccessor.Dispose();
        m_memorymappedviewaccessor = null;
      }
      if (m_memorymappedfile != null)
      {
        m_memorymappedfile.Dispose();
        m_memorymappedfile = null;
      }
      if (m_filestream != null)
      {
        m_filestream.Close();
        m_filestream = null;
        if (m_blTemp)
        {
          try { File.Delete(m_szFile); } catch (Exception) { }
        }
      }
      m_intptr = IntPtr.Zero;
    }

    public static int SizeOf(Type a_type)
    {
      return Marshal.SizeOf(a_type);
    }

    public static int SizeOf(object a_object)
    {
      return Marshal.SizeOf(a_object);
    }

    /// <summary>
    /// Copies a_i32Len bytes from a_abSrc[a_i32SrcOff] to a_intptrDst + a_i32DstOff.
    /// </summary>
    public static void Cpy(IntPtr a_intptrDst, int a_i32DstOff, byte[] a_abSrc, int a_i32SrcOff, int a_i32Len)
    {
      if (a_i32Len > 0)
      {
        Marshal.Copy(a_abSrc, a_i32SrcOff, new IntPtr(a_intptrDst.ToInt64() + a_i32DstOff), a_i32Len);
      }
    }

    /// <summary>
    /// Copies a_i32Len bytes from a_intptrSrc + a_i32SrcOff to a_abDst[a_i32DstOff].
    /// </summary>
    public static void Cpy(byte[] a_abDst, int a_i32DstOff, IntPtr a_intptrSrc, int a_i32SrcOff, int a_i32Len)
    {
      if (a_i32Len > 0)
      {
        Marshal.Copy(new IntPtr(a_intptrSrc.ToInt64() + a_i32SrcOff), a_abDst, a_i32DstOff, a_i32Len);
      }
    }

    /// <summary>
    /// Copies the first a_i32Len bytes of the structure a_objectSrc into a_abDst.
    /// </summary>
    public static void Cpy(byte[] a_abDst, object a_objectSrc, int a_i32Len)
    {
      int i32Size = Marshal.SizeOf(a_objectSrc);
      IntPtr intptr = Marshal.AllocHGlobal(i32Size);
      try
      {
        Marshal.StructureToPtr(a_objectSrc, intptr, false);
        Marshal.Copy(intptr, a_abDst, 0, Math.Min(Math.Min(a_i32Len, i32Size), a_abDst.Length));
      }
      finally
      {
        Marshal.FreeHGlobal(intptr);
      }
    }

    public static object StructureRead(Type a_type, IntPtr a_intptr, int a_i32Off)
    {
      return Marshal.PtrToStructure(new IntPtr(a_intptr.ToInt64() + a_i32Off), a_type);
    }

    public static object StructureRead(Type a_type, byte[] a_abData, int a_i32Off)
    {
      GCHandle gchandle = GCHandle.Alloc(a_abData, GCHandleType.Pinned);
      try
      {
        return Marshal.PtrToStructure(new IntPtr(gchandle.AddrOfPinnedObject().ToInt64() + a_i32Off), a_type);
      }
      finally
      {
        gchandle.Free();
      }
    }

    public static void StructureWrite(IntPtr a_intptr, int a_i32Off, object a_object)
    {
      Marshal.StructureToPtr(a_object, new IntPtr(a_intptr.ToInt64() + a_i32Off), false);
    }
    #endregion
  }
}
