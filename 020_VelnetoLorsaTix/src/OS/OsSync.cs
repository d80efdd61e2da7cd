/*
 * Provides events and mutexes that several processes can share. On Linux they are backed by a
 * memory-mapped file in the common root directory; on Windows they use EventWaitHandle, and Create
 * and the mutex calls return Fail there. The mapped file holds an OsSyncGroup: a public table of
 * 16 object slots and 8 flags, followed by the raw bytes of a pthread mutex and condition variable
 * used by every process that maps it. Create or Open maps the file and claims a slot through
 * RegisterObject. After that, each operation brackets its work with Lock, which takes the pthread
 * mutex and copies the table into m_ossyncpublic, and Unlock, which writes the copy back and
 * releases the mutex. Setting an event or releasing a mutex marks a flag and broadcasts the
 * condition, and WaitGnu wakes, reloads the table and consumes the flag; entries of processes or
 * threads that are gone are found through /proc inode numbers and cleared by
 * RemoveStaleObjectsAndFlags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Velneto.LorsaTix.OS.Logging;


namespace Velneto.LorsaTix.OS
{
  /// <summary>
  /// An instance stands for one object. After a successful create or open it owns one slot
  /// (m_iObject) in the shared table, and while it holds a mutex flag it owns the matching entry of
  /// m_blIsOurMutex. EventClose or MutexClose releases both and resets the instance through
  /// ZeroOsSync, so it can be created or opened again.
  /// </summary>
  public class OsSync
  {
    /// <summary>
    /// Values passed as the clock of clock_gettime. Only REALTIME is used, because the deadlines
    /// handed to pthread_cond_timedwait are absolute times on that clock.
    /// </summary>
    private enum Clock : Int32
    {
      REALTIME             = 0,
      MONOTONIC            = 1,
      PROCESS_CPUTIME_ID   = 2,
      THREAD_CPUTIME_ID    = 3,
    }

    /// <summary>
    /// OS_MAX_PATH is the width Dump reports for szName and matches that field's 512-character
    /// SizeConst. INFINITE is the -1 timeout that WaitGnu turns into a deadline 31536000 seconds
    /// ahead.
    /// </summary>
    private const Int32   OS_MAX_PATH                       = 512;
    private const Int32   INFINITE                          = -1;
    /// <summary>
    /// Capacities of every shared file: OS_MAX_FLAGS flags and OS_MAX_OBJECTS slots. The
    /// FieldOffset values of OsSyncGroup and OsSyncPublic are computed from these, so changing
    /// either moves the pthread area and the table layout for every process mapping the same file.
    /// </summary>
    private const Int32   OS_MAX_FLAGS                      = 8;
    private const Int32   OS_MAX_OBJECTS                    = 16;
    /// <summary>
    /// Process-wide counter stamped into u64Object by RegisterObject with a pre-increment, so the
    /// first object a process registers gets 4097. The duplicate and open scans only require this
    /// value to be nonzero.
    /// </summary>
    private static UInt64 ms_u64Object                      = 4096;
    /// <summary>
    /// Byte sizes reserved for the pthread attribute and object types. The attribute buffers are
    /// managed arrays; the mutex and condition bytes live inside OsSyncPrivate in the mapped file.
    /// </summary>
    private const Int32   SIZEOF_PTHREAD_MUTEX_ATTR_T_LINUX = 512;
    private const Int32   SIZEOF_PTHREAD_COND_ATTR_T_LINUX  = 512;
    private const Int32   SIZEOF_PTHREAD_MUTEX_T_LINUX      = 128;
    private const Int32   SIZEOF_PTHREAD_COND_T_LINUX       = 128;

    /// <summary>
    /// Flags typing the st_mode field of Stat, in the usual octal-derived layout; for example
    /// S_IRWXU 0x01c0 is S_IRUSR 0x0100 | S_IWUSR 0x0080 | S_IXUSR 0x0040.
    /// </summary>
    [Flags]
    private enum FilePermissions : UInt32
    {
      S_ISUID    = 0x0800,           // set user id
      S_ISGID    = 0x0400,           // set group id
      S_ISVTX    = 0x0200,           // sticky
      S_IRUSR    = 0x0100,           // read by owner
      S_IWUSR    = 0x0080,           // write by owner
      S_IXUSR    = 0x0040,           // execute by owner
      S_IRGRP    = 0x0020,           // read by group
      S_IWGRP    = 0x0010,           // write by group
      S_IXGRP    = 0x0008,           // execute by group
      S_IROTH    = 0x0004,           // read by other
      S_IWOTH    = 0x0002,           // write by other
      S_IXOTH    = 0x0001,           // execute by other

      S_IRWXG    = 0x0038,           // rwx by group
      S_IRWXU    = 0x01c0,           // rwx by owner
      S_IRWXO    = 0x0007,           // rwx by other

      ACCESSPERMS = 0x01ff,         // 111111111
      ALLPERMS    = 0x0fff,         // 111111111111
      DEFFILEMODE = 0x01b6,         // 110110110

      S_IFMT    = 0xf000,           // type of file
      S_IFDIR   = 0x4000,           // directory
      S_IFCHR   = 0x2000,           // character special
      S_IFBLK   = 0x6000,           // block special
      S_IFREG   = 0x8000,           // regular
      S_IFIFO   = 0x1000,           // fifo
      S_IFLNK   = 0xA000,           // symbolic link
      S_IFSOCK  = 0xC000,           // socket
    }

    /// <summary>
    /// Sequential layout filled by Mono_Posix_Syscall_stat. _padding_ after the 32-bit st_mode
    /// keeps st_nlink on an 8-byte boundary. The liveness checks read only st_ino: the inode number
    /// of a /proc entry serves as the stamp of a pid or thread.
    /// </summary>
    private struct Stat
    {
      public UInt64 st_dev;
      public UInt64 st_ino;
      public FilePermissions st_mode;
      private UInt32 _padding_;
      public UInt64 st_nlink;
      public UInt32 st_uid;
      public UInt32 st_gid;
      public UInt64 st_rdev;
      public Int64 st_size;
      public Int64 st_blksize;
      public Int64 st_blocks;
      public Int64 st_atime;
      public Int64 st_mtime;
      public Int64 st_ctime;
    }

    /// <summary>
    /// Two 64-bit fields, 16 bytes in total, passed by ref to clock_gettime and
    /// pthread_cond_timedwait.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct Timespec
    {
      [FieldOffset(0)]
      public UInt64 tv_sec;

      [FieldOffset(8)]
      public UInt64 tv_nsec;
    }


    /// <summary>
    /// Fills ts with the current time of the given clock; WaitGnu uses it to build its absolute
    /// deadlines.
    /// </summary>
    [DllImport("librt.so.1", SetLastError=true)]
 			private static extern Int32 clock_gettime(Clock clock, ref Timespec ts);

    /// <summary>
    /// One 552-byte flag of the shared table: the type at 0, the name in 512 bytes at 8, then four
    /// 64-bit values at 520, 528, 536 and 544. A flag with u64OsSyncType 0 is free, and
    /// RegisterObject hands out flags whose reference count is 0. The name is what Open searches
    /// for and what a wait reports back.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct OsSyncFlag
    {
      [FieldOffset(0)]
      public UInt64 u64OsSyncType;

      [FieldOffset(0+  8)]
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
      public String szName;

      /// <summary>
      /// Number of slots pointing at this flag. RemoveStaleObjectsAndFlags recomputes it from the
      /// table, and UnregisterObject clears the flag when it drops to zero.
      /// </summary>
      [FieldOffset(  8+512  )]
      public UInt64 u64ReferenceCount;

      /// <summary>
      /// Nonzero while the flag is signalled. EventSet and MutexRelease store 1, and a waiter that
      /// consumes the signal stores 0.
      /// </summary>
      [FieldOffset(  8+512+8*1  )]
      public UInt64 vi64Condition;

      [FieldOffset(  8+512+8*2  )]
      public UInt64 vi64ManualReset;

      /// <summary>
      /// Holder of the flag's mutex, stored as slot index plus one so that 0 means unowned;
      /// LockManager maintains it.
      /// </summary>
      [FieldOffset(  8+512+8*3  )]
      public UInt64 vu64Mutex;
    }

    /// <summary>
    /// Whole content of the mapped file. The offset of ossyncprivate is 16 + 552*8 + 56*16 = 5328,
    /// exactly where OsSyncPublic ends, so the pthread bytes follow the table. With the 256-byte
    /// private part, each mapping is 5584 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct OsSyncGroup
    {
      [FieldOffset(0)]
      public OsSyncPublic ossyncpublic;

      [FieldOffset(0+8+8+((8+512+32)*OS_MAX_FLAGS)+((8*7)*OS_MAX_OBJECTS))]
      public OsSyncPrivate ossyncprivate;
    }

    /// <summary>
    /// Explicit layout with two 64-bit header values at 0 and 8, eight 64-bit handles at 16 through
    /// 79, and a name area from offset 80.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct OsSyncGroupWindows
    {
      [FieldOffset(0)]
      public UInt64 u64OsSyncGroup;

      [FieldOffset(8)]
      public UInt64 u64Lock;

      [FieldOffset(16)]
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
      public UInt64[] u64Handle;

      [FieldOffset(80)]
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
      private String aszName;
    }

    private enum OsSyncLockManager : Int32
    {
      Undefined = 0,
      MutexLock,
      MutexUnlock,
      Last,
    }

    /// <summary>
    /// Mode of an instance and of each shared slot. A slot whose u64OsSyncMode is 0 (Undefined) is
    /// free, and WaitGnu chooses which flags to watch by whether its slot is Create or Open.
    /// </summary>
    private enum OsSyncMode : Int32
    {
      Undefined = 0,
      Create,
      Open,
      Last,
    }

    /// <summary>
    /// One 56-byte slot of the shared table, seven 64-bit values. RegisterObject fills it for the
    /// registering process and thread. An unused or cleared slot has u64Pid 0, which
    /// RemoveStaleObjectsAndFlags and LockManager rely on.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct OsSyncObject
    {
      [FieldOffset(0)]
      public UInt64 u64OsSyncMode;

      [FieldOffset(0+8)]
      public UInt64 u64Pid;

      [FieldOffset(0+8+8)]
      public UInt64 u64Tid;

      /// <summary>
      /// Inode numbers of /proc/&lt;pid&gt; and /proc/&lt;pid&gt;/task/&lt;tid&gt; taken at
      /// registration. IsPidThreadRunning compares them later to tell whether the same process and
      /// thread still exist.
      /// </summary>
      [FieldOffset(0+8+8+8)]
      public UInt64 u64PidTime;

      [FieldOffset(0+8+8+8+8)]
      public UInt64 u64TidTime;

      [FieldOffset(0+8+8+8+8+8)]
      public UInt64 u64Object;

      /// <summary>
      /// Index into aossyncflag of the flag this slot signals and waits on. An Open slot shares the
      /// index of the creator it found.
      /// </summary>
      [FieldOffset(0+8+8+8+8+8+8)]
      public UInt64 u64FlagIndex;
    }

    /// <summary>
    /// Raw storage for the pthread_mutex_t and pthread_cond_t inside the mapping. The pthread calls
    /// work on pointers computed into the mapped bytes; only DumpShare copies these arrays out.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    private struct OsSyncPrivate
    {
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_PTHREAD_MUTEX_T_LINUX)]
      [FieldOffset(0)]
      public byte[] pthreadmutext;

   	  [FieldOffset(SIZEOF_PTHREAD_MUTEX_T_LINUX)]
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_PTHREAD_COND_T_LINUX)]
      public byte[] pthreadcondt;
    }

    /// <summary>
    /// Header and tables copied in and out by Lock and Unlock. u64Size and u64OsSyncStruct are set
    /// by the first creator of a file; aossyncobject starts at 16 and aossyncflag at 16 + 56*16 =
    /// 912.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=8)]
    private struct OsSyncPublic
    {
      [FieldOffset(0)]
      public UInt64 u64Size;

      [FieldOffset(8)]
      public UInt64 u64OsSyncStruct;

      [FieldOffset(16)]
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = OS_MAX_OBJECTS)]
      public OsSyncObject[] aossyncobject;

      [FieldOffset(16+56*OS_MAX_OBJECTS)]
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = OS_MAX_FLAGS)]
      public OsSyncFlag[] aossyncflag;
    }

    /// <summary>
    /// Kind of backing file. Unnamed uses a private temporary file, Named one file per name, and
    /// Group one file shared by several named members reached through hard links.
    /// </summary>
    private enum OsSyncStruct : Int32
    {
      Undefined = 0,
      Unnamed,
      Named,
      Group,
      Last,
    }

    /// <summary>
    /// Public object type. Its numeric value is also what a flag stores in u64OsSyncType, with 0
    /// meaning no flag.
    /// </summary>
    public enum OsSyncType :Int32
    {
      Undefined = 0,
      Event,
      Mutex,
      Last,
    }

    /// <summary>
    /// Values of the pshared attribute; Create passes the literal 1, equal to SHARED, for named and
    /// group objects.
    /// </summary>
    private enum PthreadProcess : Int32
    {
      PRIVATE = 0,
      SHARED,
    }

    /// <summary>
    /// Options for waitpid; IsPidThreadRunning passes WNOHANG so that the check returns at once.
    /// </summary>
    [Flags]
    private enum WaitOptions : Int32
    {
      WNOHANG   = 1,
      WUNTRACED = 2,
    }

    /// <summary>
    /// Linux errno values, compared against pthread_cond_timedwait results and against
    /// Marshal.GetLastWin32Error after waitpid.
    /// </summary>
    private enum errno : int
    {
      ECHILD     = 10,
      ETIMEDOUT  = 110,
    }


    /// <summary>
    /// link creates a hard link; CreateGnuLink uses it to give a group member a file path of its
    /// own name.
    /// </summary>
    [DllImport("libc",          SetLastError=true, EntryPoint="link"                  )] private static extern Int32 link(String file, String newlink);
    /// <summary>
    /// pthread_cond_timedwait takes an absolute deadline, releases the mutex while blocked and
    /// holds it again on return, timeout included.
    /// </summary>
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_cond_timedwait"       )] private static extern Int32 pthread_cond_timedwait(IntPtr cond, IntPtr mutex, ref Timespec ts);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutex_lock"           )] private static extern Int32 pthread_mutex_lock(IntPtr mutex);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutex_unlock"         )] private static extern Int32 pthread_mutex_unlock(IntPtr mutex);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutex_destroy"        )] private static extern Int32 pthread_mutex_destroy(IntPtr mutex);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_cond_broadcast"       )] private static extern Int32 pthread_cond_broadcast(IntPtr cond);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_cond_destroy"         )] private static extern Int32 pthread_cond_destroy(IntPtr cond);
    /// <summary>
    /// The init calls take the attribute buffers prepared in Create; the pshared setting decides
    /// whether the objects work across processes.
    /// </summary>
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutex_init"           )] private static extern Int32 pthread_mutex_init(IntPtr mutex, Byte[] pthreadmutexattrt);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_cond_init"            )] private static extern Int32 pthread_cond_init(IntPtr cond, Byte[] pthreadcondattrt);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutexattr_init"       )] private static extern Int32 pthread_mutexattr_init(Byte[] pthreadmutexattrt);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_condattr_init"        )] private static extern Int32 pthread_condattr_init(Byte[] pthreadcondattrt);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_mutexattr_setpshared" )] private static extern Int32 pthread_mutexattr_setpshared(Byte[] pthreadmutexattrt, Int32 flag);
    [DllImport("libpthread.so.0",SetLastError=true, EntryPoint="pthread_condattr_setpshared"  )] private static extern Int32 pthread_condattr_setpshared(Byte[] pthreadcondattrt, Int32 flag);
    /// <summary>
    /// waitpid reports only on children of this process; for other pids it fails with ECHILD, which
    /// IsPidThreadRunning accepts.
    /// </summary>
    [DllImport("libc",          SetLastError=true, EntryPoint="waitpid"                   )] private static extern Int32 waitpid(Int32 pid, ref Int32 status, WaitOptions waitoptions);
    /// <summary>
    /// Mono helper that fills Stat for a path and returns 0 on success.
    /// </summary>
    [DllImport("MonoPosixHelper", SetLastError=true                                                  )] private static extern Int32 Mono_Posix_Syscall_stat(String file_name, out Stat buf);
  

    /// <summary>
    /// Attribute buffers created and initialised in Create and handed to pthread_mutex_init and
    /// pthread_cond_init by CreateGnu; the Open path does not use them.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=SIZEOF_PTHREAD_MUTEX_ATTR_T_LINUX)]
    private Byte[] m_pthreadmutexattrt;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst=SIZEOF_PTHREAD_COND_ATTR_T_LINUX)]
    private Byte[] m_pthreadcondattrt;

    /// <summary>
    /// Name and group given to Create or Open, returned by GetName and GetGroup.
    /// </summary>
    private String             m_szName;
    private String             m_szGroup;
    private OsSyncMode         m_ossyncmode;
    private OsSyncStruct       m_ossyncstruct;
    private OsSyncType         m_ossynctype;
    /// <summary>
    /// Process watched by WaitGnu on Linux, with its /proc stamp; a value of 0 means no watch.
    /// </summary>
    private UInt64             m_u64ProcessId;
    private UInt64             m_u64PidTime;
    private UInt64             m_u64ThreadId;
    /// <summary>
    /// Windows only: the opened event, and an auto-reset event that the Exited handler of m_process
    /// sets, so EventWait can wait on both.
    /// </summary>
    private EventWaitHandle    m_ewhEvent;
    private EventWaitHandle    m_ewhProcessEvent;
    private Process            m_process;
    private Boolean            m_blDelegateAdded;

    /// <summary>
    /// Path of the mapped file and, for a group creator, of the hard link pointing to it;
    /// UnregisterObject deletes them.
    /// </summary>
    private String             m_szFileGroup;
    private String             m_szFileLink;
    private IntPtr             m_intptrFile;
    /// <summary>
    /// Owner of the mapping; Free in Close unmaps it.
    /// </summary>
    private OsMem              m_osmem;
    /// <summary>
    /// Pointers into the mapping: the public table, the private area, and the pthread mutex and
    /// condition inside the private area.
    /// </summary>
    private IntPtr             m_intptrOssyncpublic;
    private IntPtr             m_intptrOssyncprivate;
    /// <summary>
    /// Managed copy of the shared table, valid only between Lock and Unlock. Changes to it reach
    /// other processes only when Unlock or StructureWrite copies it back.
    /// </summary>
    private OsSyncPublic       m_ossyncpublic;
    private OsSyncPrivate      m_ossyncprivate;
    /// <summary>
    /// Index of this instance's slot in aossyncobject; -1 after unregistering.
    /// </summary>
    private Int32              m_iObject;

    private IntPtr m_intptrPthreadmutext;
    private IntPtr m_intptrPthreadcondt;
    /// <summary>
    /// Per flag index, whether this instance holds that flag's mutex. LockManager uses it to treat
    /// a repeated claim by the same instance as success.
    /// </summary>
    private volatile Boolean[] m_blIsOurMutex;


    /// <summary>
    /// Counter for DumpShare file names; starting at -1 makes the first file ossync000.
    /// </summary>
    private static Int32       s_iDumpShareCount = -1;

    private void Close()
    {
      Close(false);
    }

    /// <summary>
    /// Releases what the instance holds and returns it to the state of a new instance through
    /// ZeroOsSync. On Windows, a_blProcessOnly true skips closing m_ewhEvent. On Linux, the slot is
    /// unregistered under the shared lock, and when UnregisterObject reports that no slot uses the
    /// file any more, the mutex and condition are destroyed.
    /// </summary>
    private void Close(Boolean a_blProcessOnly)
    {
      if (OsCfg.IsWindows())
      {
        if (m_process != null)
        {
          // Removing the handler first stops ProcessExitDelegate from being called for this
          // instance once the process object is closed.
          if (m_blDelegateAdded)
          {
            m_blDelegateAdded = false;
            m_process.Exited -= new System.EventHandler(ProcessExitDelegate);
          }
          m_process.Close();
          m_process = null;
        }
        if (m_ewhProcessEvent != null)
        {
          m_ewhProcessEvent.Close();
          m_ewhProcessEvent = null;
        }
        if ((!a_blProcessOnly) && (m_ewhEvent != null))
        {
          m_ewhEvent.Close();
          m_ewhEvent = null;
        }
      }
      else
      {
        Boolean blFinal;

        blFinal = false;

        // Both checks keep Close from touching the table when nothing is mapped or this instance
        // has already unregistered.
        if ((m_intptrOssyncpublic != IntPtr.Zero) && (m_iObject != -1))
        {
          // Lock reloads m_ossyncpublic, so the flag index and type read next are current.
          Lock();
          {
            UInt64 u64FlagIndex;

            u64FlagIndex = m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex;
            if (m_ossyncpublic.aossyncflag[u64FlagIndex].u64OsSyncType == (UInt64)OsSyncType.Mutex)
            {
              LockManager(OsSyncLockManager.MutexLock, m_iObject, (Int32)u64FlagIndex);
            }
          }
          // UnregisterObject changes only the local copy, and Unlock publishes it. It returns
          // false only when it deleted the file because no slot remains in use.
          blFinal = UnregisterObject();
          Unlock();
          if (!blFinal)
          {
            // Destroyed after Unlock, because a pthread mutex must not be locked when it is
            // destroyed; reached only by the last user of the file.
            pthread_mutex_destroy(m_intptrPthreadmutext);
            pthread_cond_destroy(m_intptrPthreadcondt);
          }
          m_iObject = -1;
        }
        // The mapping is freed only after unregistering, since Unlock writes through
        // m_intptrOssyncpublic.
        if (m_osmem != null)
        {
          m_osmem.Free();
          m_osmem = null;
        }
      }
      ZeroOsSync();
    }

    /**
    * Creates an OSSync object.
    * 
    * @param String a_szName                      The primary name of the OSSync object.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    private OsStatus.OsSts Create(OsSyncType a_ossynctype, String a_szName, String a_szGroup)
    {
      Log.WriteDebugMessage("sync>>> Create(" + a_ossynctype.ToString() + "," + a_szName + "," + a_szGroup + ")");


      {
        // An unnamed object gets a private temporary file in CreateGnu() that no group can share,
        // so a group without a name is rejected.
        if ((a_szName == null) || (a_szName == ""))
        {
          if ((a_szGroup != null) && (a_szGroup != ""))
          {
            Log.WriteMessage("sync>>> cannot specify a group for an unnamed event...");
            return OsStatus.OsSts.Fail;
          }
        }
      }


      // The unnamed path in CreateGnu() registers only events, so a mutex must be named.
      if (a_ossynctype == OsSyncType.Mutex)
      {
        if ((a_szName == null) || (a_szName == ""))
        {
          Log.WriteMessage("sync>>> a mutex must have a name...");
          return OsStatus.OsSts.Fail;
        }
      }


      // The mode is reset only by ZeroOsSync, so an instance must be closed before it is created
      // again.
      if (m_ossyncmode != OsSyncMode.Undefined)
      {
        Log.WriteMessage("sync>>> this object is already in use...");
        return OsStatus.OsSts.Fail;
      }
 
      


      m_ossyncmode    = OsSyncMode.Create;
      m_ossynctype    = a_ossynctype;
      m_u64ThreadId   = (UInt64)OsThread.GetThreadId();
      m_szName        = a_szName;
      m_szGroup       = a_szGroup;


      // Example: ("a","g") gives Group, ("a","") gives Named and ("","") gives Unnamed.
      if(m_szGroup != "")
      {
        m_ossyncstruct = OsSyncStruct.Group;
      }
      else 
      {
        if (m_szName != "")
        {
         m_ossyncstruct = OsSyncStruct.Named;
        }
        else
        {
          m_ossyncstruct = OsSyncStruct.Unnamed;
        }
      }

      // On Windows nothing can be created here; only existing events can be opened.
      if (OsCfg.IsWindows())
      {
        Log.WriteMessage("sync>>> create not implemented...");
        return OsStatus.OsSts.Fail;
      }
      else
      {
        OsStatus.OsSts osst;
        
        osst = OsStatus.OsSts.Success;

        // Attribute buffers are initialised on each create. For named and group objects they are
        // then set to process-shared below; the unnamed path keeps the default attributes.
        m_pthreadmutexattrt   = new Byte[SIZEOF_PTHREAD_MUTEX_ATTR_T_LINUX];
        m_pthreadcondattrt    = new Byte[SIZEOF_PTHREAD_COND_ATTR_T_LINUX];
        pthread_mutexattr_init(m_pthreadmutexattrt);
        pthread_condattr_init(m_pthreadcondattrt);


        // Unnamed: a new temporary file with a GUID in its name, so no other object maps it.
        if (m_szName == "")
        {
          osst = CreateGnu();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> Create failed...");
            Close();
            return OsStatus.OsSts.Fail;
          }
        }
        else
        {
          Int32 iStatus;

          // 1 is the pshared value SHARED. It is needed because the mutex and condition in a named
          // or group file are used by several processes.
          iStatus = pthread_mutexattr_setpshared(m_pthreadmutexattrt, 1);
          if (iStatus != 0)
          {
            Log.WriteMessage("sync>>> pthread_mutexattr_setpshared failed...");
            Close();
            return OsStatus.OsSts.Fail;
          }

          iStatus = pthread_condattr_setpshared(m_pthreadcondattrt, 1);
          if (iStatus != 0)
          {
            Log.WriteMessage("sync>>> pthread_condattr_setpshared failed...");
            Close();
            return OsStatus.OsSts.Fail;
          }

          if (m_szGroup == "")
          {
            osst = CreateGnu(a_ossynctype, OsSyncStruct.Named, a_szName, "");
            if (osst != OsStatus.OsSts.Success)
            {
              Log.WriteMessage("sync>>> Create failed...");
              Close();
              return OsStatus.OsSts.Fail;
            }
          }
          else
          {
            // A group member maps group_<group>, then gets event_<name> or mutex_<name>
            // hard-linked to it, so Open by that name reaches the group file. Example:
            // EventCreate("a","g") maps group_g and links event_a to it.
            osst = CreateGnu(a_ossynctype, OsSyncStruct.Group, a_szName, a_szGroup);
            if (osst != OsStatus.OsSts.Success)
            {
              Log.WriteMessage("sync>>> Create failed...");
              Close();
              return OsStatus.OsSts.Fail;
            }

            osst = CreateGnuLink(a_ossynctype, a_szName);
            if (osst != OsStatus.OsSts.Success)
            {
              Log.WriteMessage("sync>>> CreateGnuLink failed...");
              Close();
              return OsStatus.OsSts.Fail;
            }
          }
        }
      }
      return OsStatus.OsSts.Success;
    }





    /**
    * Opens an OSSync object.
    * 
    * @param String a_szName                      The primary name of the OSSync object.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    private OsStatus.OsSts Open(OsSyncType a_ossynctype, String a_szName)
    {
      Log.WriteDebugMessage("sync>>> Open(" + a_ossynctype.ToString() + "," + a_szName + ")");
      if (string.IsNullOrEmpty(a_szName))
      {
        Log.WriteMessage("sync>>> a_szName is null or empty...");
        return OsStatus.OsSts.Fail;
      }
      
      


      m_ossynctype = a_ossynctype;
      m_szName      = a_szName;

      if (OsCfg.IsWindows())
      {
        String szfullname = null;

        if (m_ewhEvent != null)
        {
          Log.WriteMessage("Event already opened...");
          Close();
          return OsStatus.OsSts.Fail;
        }
        switch (m_ossynctype)
        {
          default:
          {
            Log.WriteMessage("sync>>> unrecognzied m_ossynctype..." + a_ossynctype.ToString());
            Close();
            return OsStatus.OsSts.Fail;
          }
          case OsSyncType.Event:
          {
            if (!string.IsNullOrEmpty(a_szName))
            {
              // The Global\ prefix opens the event in the namespace shared by all sessions.
              szfullname = "Global\\" + a_szName;
            }
            try
            {
              m_ewhEvent = EventWaitHandle.OpenExisting(szfullname);
            }
            catch (Exception e)
            {
              Log.WriteMessage("EventOpen: " + e.Message);
              return OsStatus.OsSts.Fail;
            }
            return OsStatus.OsSts.Success;
          }
          case OsSyncType.Mutex:
          {
            Log.WriteMessage("sync>>> mutex not implemented...");
            Close();
            return OsStatus.OsSts.Fail;
          }
        }
      }
      else
      {
        OsStatus.OsSts status;

        // Only the Linux path checks the mode, since only it ever sets m_ossyncmode.
        if (m_ossyncmode != OsSyncMode.Undefined)
        {
          Log.WriteMessage("sync>>> this object is already in use...");
          return OsStatus.OsSts.Fail;
        }

        // OpenGnu maps the file the creator made and registers an Open slot that shares the
        // creator's flag.
        status = OpenGnu(a_ossynctype, a_szName);
        if (status != OsStatus.OsSts.Success)
        {
          Log.WriteMessage("sync>>> Open failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }
        m_ossyncmode = OsSyncMode.Open;
        Log.WriteDebugMessage("sync>>> Open was successful...");
      }
      return OsStatus.OsSts.Success;
    }

    /**
    * Includes a process id.
    *
    * Causes the watch to be kicked out when the include process died.
    *
    * @param UInt64 a_u64ProcessId                The process id. If zero, ignore a previously set process id.
    *
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts IncludeProcessId(UInt64 a_u64ProcessId)
    {

      if (OsCfg.IsWindows())
      {
        // Zero drops the watch: Close(true) disposes the process and its exit event but skips
        // m_ewhEvent.
        if (a_u64ProcessId == 0)
        {
          Close(true);
          return OsStatus.OsSts.Success;
        }
        try
        {
          // Auto-reset, so one exit signal is consumed by one WaitAny.
          m_ewhProcessEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
          m_process = Process.GetProcessById((Int32)a_u64ProcessId);
          m_process.Exited += new System.EventHandler(ProcessExitDelegate);
          m_blDelegateAdded = true;
          // Exited is raised only once EnableRaisingEvents is true, and the handler is already
          // attached at that point.
          m_process.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
          Close(true);
          Log.WriteMessage("GetProcessById failed. " + "ProcessId = " + a_u64ProcessId + ": " + ex.Message);
          return OsStatus.OsSts.Fail;
        }
        return OsStatus.OsSts.Success;
      }
      // On Linux the pid and its /proc stamp are only stored. WaitGnu then polls once a second and
      // returns ProcessExited when the stamp no longer matches.
      if (a_u64ProcessId == 0)
      {
        m_u64ProcessId = 0;
        m_u64PidTime   = 0;
      }
      else
      {
        OsStatus.OsSts osst;
        
        m_u64ProcessId = a_u64ProcessId;
        // Fails when /proc/<pid> or its main thread's task entry cannot be stat'ed, so a pid that
        // is not running is rejected.
        osst = GetPidThreadCreationTimes(m_u64ProcessId, ref m_u64PidTime);
        if (osst != OsStatus.OsSts.Success)
        {
          Log.WriteMessage("sync>>> there is no process with that pid..." + m_u64ProcessId);
          m_u64ProcessId = 0;
          m_u64PidTime   = 0;
          return OsStatus.OsSts.Fail;
        }
        Log.WriteDebugMessage("sync>>> watching pid " + m_u64ProcessId + " " + m_u64PidTime);
      }
      return OsStatus.OsSts.Success;
    }


    /// <summary>
    /// Runs when Process.Exited is raised; setting m_ewhProcessEvent makes WaitAny in EventWait
    /// return index 1.
    /// </summary>
    private void ProcessExitDelegate(object a_object, EventArgs a_eventargs)
    {
      if (m_ewhProcessEvent == null || !m_ewhProcessEvent.Set())
      {
        Log.WriteDebugMessage("Failed to set process event when process exited");
      }
    }

    /// <summary>
    /// Puts every field in the state of a new instance, including a fresh m_blIsOurMutex. It
    /// releases nothing, so Close runs it after the handles and mapping are gone.
    /// </summary>
    private void ZeroOsSync()
    {
      m_szName              = "";
      m_szGroup             = "";
      m_ossyncmode          = OsSyncMode.Undefined;
      m_ossyncstruct        = OsSyncStruct.Undefined;
      m_ossynctype          = OsSyncType.Undefined;
      m_u64ProcessId        = 0;
      m_u64PidTime          = 0;
      m_u64ThreadId         = 0;
      m_ewhEvent            = null;
      m_ewhProcessEvent     = null;
      m_process             = null;
      m_blDelegateAdded     = false;
      m_szFileGroup         = "";
      m_szFileLink          = "";
      m_intptrFile          = IntPtr.Zero;
      m_osmem               = null;
      m_intptrOssyncpublic  = IntPtr.Zero;
      m_intptrOssyncprivate = IntPtr.Zero;
      m_iObject             = 0;
      m_intptrPthreadmutext = IntPtr.Zero;
      m_intptrPthreadcondt  = IntPtr.Zero;
      m_blIsOurMutex        = new Boolean[OS_MAX_FLAGS];
    }

    /// <summary>
    /// Clears a slot in the local copy; a zero u64Pid and u64OsSyncMode mark it free to every scan.
    /// </summary>
    private void ZeroOsSyncObject(Int32 a_iObject)
    {
      m_ossyncpublic.aossyncobject[a_iObject].u64FlagIndex    = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64Object       = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64OsSyncMode   = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64Pid          = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64PidTime      = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64Tid          = 0;
      m_ossyncpublic.aossyncobject[a_iObject].u64TidTime      = 0;
    }

    /// <summary>
    /// Clears a flag in the local copy; u64OsSyncType 0 marks it free.
    /// </summary>
    private void ZeroOsSyncFlag(Int32 a_iFlagIndex)
    {
      m_ossyncpublic.aossyncflag[a_iFlagIndex].szName             = "";
      m_ossyncpublic.aossyncflag[a_iFlagIndex].u64OsSyncType      = 0;
      m_ossyncpublic.aossyncflag[a_iFlagIndex].u64ReferenceCount  = 0;
      m_ossyncpublic.aossyncflag[a_iFlagIndex].vi64Condition      = 0;
      m_ossyncpublic.aossyncflag[a_iFlagIndex].vi64ManualReset    = 0;
      m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex          = 0;
    }

    /// <summary>
    /// Takes the process-shared mutex and loads the whole public table into m_ossyncpublic. When no
    /// mutex pointer is set yet, nothing is locked or loaded and Success is returned. Callers pair
    /// it with Unlock, including on failure paths after it.
    /// </summary>
    private OsStatus.OsSts Lock()
    {
      if (m_intptrPthreadmutext != IntPtr.Zero)
      {
       	Int32 i32Status;
        
        i32Status = pthread_mutex_lock(m_intptrPthreadmutext);
        if (i32Status != 0)
        {
          Log.WriteMessage("sync>>> pthread_mutex_lock failed...");
          return OsStatus.OsSts.Fail;
        }
        m_ossyncpublic = (OsSyncPublic)OsMem.StructureRead(typeof(OsSyncPublic), m_intptrOssyncpublic, 0);
      }
      return OsStatus.OsSts.Success;
    }

    /// <summary>
    /// Writes m_ossyncpublic back to the mapping before releasing the mutex, so the next holder's
    /// Lock sees every change. Writing after unlocking could overwrite an update another process
    /// made in between.
    /// </summary>
    private void Unlock()
    {
      OsMem.StructureWrite(m_intptrOssyncpublic, 0, m_ossyncpublic);
      if (m_intptrPthreadmutext != IntPtr.Zero)
      {
        pthread_mutex_unlock(m_intptrPthreadmutext);
      }
    }

    /// <summary>
    /// Creates an unnamed event: a new mapping in a temporary file named event_&lt;guid&gt;, a
    /// mutex and condition initialised with the attributes from Create, and one Create slot
    /// registered with an empty name. Example with mapping base B: public table at B, private area
    /// at B + 5328, mutex at B + 5328, condition at B + 5456.
    /// </summary>
    private OsStatus.OsSts CreateGnu()
    {
      OsSyncGroup osyncgroup;

      m_szFileGroup = OsFile.PathSet(OsCfg.GetRootCommonDirectory());
      m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "event_" + Guid.NewGuid().ToString());

      m_osmem                 = new OsMem();
      osyncgroup              = new OsSyncGroup();
      m_intptrOssyncpublic    = m_osmem.SharedAlloc(OsMem.OsSharedAlloc.CreateTemp, m_szFileGroup, (UInt32)Marshal.SizeOf(osyncgroup), 0, (UInt32)Marshal.SizeOf(osyncgroup), OsMem.OsSharedLock.Never);
      if (m_intptrOssyncpublic == IntPtr.Zero)
      {
        Log.WriteMessage("sync>>> m_osmem.SharedAlloc failed...");
        return OsStatus.OsSts.Fail;
      }
      // The public part sits at offset 0 of OsSyncGroup, so this pointer keeps the base. The
      // private part is then reached from it.
      m_intptrOssyncpublic    = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncpublic").ToInt64());
      m_intptrOssyncprivate   = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncprivate").ToInt64());

      m_intptrPthreadmutext   = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadmutext").ToInt64());
      m_intptrPthreadcondt    = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadcondt").ToInt64());

      {
        Int32 i32Status;

        // Initialisation comes before Lock, because Lock locks this very mutex.
        i32Status = pthread_mutex_init(m_intptrPthreadmutext, m_pthreadmutexattrt);
        if (i32Status != 0)
        {
          Log.WriteMessage("sync>>> pthread_mutex_init failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }

        i32Status = pthread_cond_init(m_intptrPthreadcondt, m_pthreadcondattrt);
        if (i32Status != 0)
        {
          Log.WriteMessage("sync>>> pthread_cond_init failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }
 
        {
          OsStatus.OsSts osst;
        
          osst = Lock();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> Lock failed...");
            Close();
            return OsStatus.OsSts.Fail;
          }
 
          // Set under the lock, so Unlock writes the header and the new slot together.
          m_ossyncpublic.u64Size            = (UInt64)Marshal.SizeOf(osyncgroup);
          m_ossyncpublic.u64OsSyncStruct    = (UInt64)OsSyncStruct.Unnamed;
 
          osst = RegisterObject(OsSyncMode.Create, OsSyncType.Event, "");
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> RegisterObject failed...");
            Unlock();
            Close();
            return OsStatus.OsSts.Fail;
          }
          Unlock();
          return OsStatus.OsSts.Success;
        }
      }
    }

    /// <summary>
    /// Maps the file for a named object (event_&lt;name&gt; or mutex_&lt;name&gt;) or a group
    /// (group_&lt;group&gt;) in the common root directory, reusing the file when it already exists.
    /// Whether the pthread objects are initialised depends on whether a live object is still
    /// registered there. The first creator then sets the header, and a Create slot is registered
    /// with the given type and name.
    /// </summary>
    private OsStatus.OsSts CreateGnu(OsSyncType a_ossynctype, OsSyncStruct a_ossyncstruct, String a_szName, String a_szGroup)
    {
      OsSyncGroup osyncgroup;

      m_szFileGroup = OsFile.PathSet(OsCfg.GetRootCommonDirectory());
      switch (a_ossyncstruct)
      {
        default:
        {
          Log.WriteMessage("sync>>> unrecognized m_eossyncstruct..." + a_ossyncstruct);
          Close();
          return OsStatus.OsSts.Fail;
        }

        case OsSyncStruct.Named:
        {
          switch (a_ossynctype)
          {
            default:
            {
              Log.WriteMessage("sync>>> unrecognized m_eossynctype..." + a_ossynctype);
              Close();
              return OsStatus.OsSts.Fail;
            }

            case OsSyncType.Event:
            {
              m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "event_");
              break;
            }
 
            case OsSyncType.Mutex:
            {
              m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "mutex_");
              break;
            }
          }
          // Example: MutexCreate("m") gives <root>/mutex_m, while a group "g" gives <root>/group_g
          // whatever the member name.
          m_szFileGroup = m_szFileGroup + a_szName;
          break;
        }

        case OsSyncStruct.Group:
        {
          m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "group_");
          m_szFileGroup = m_szFileGroup + a_szGroup;
          break;
        }
      }

      Log.WriteDebugMessage("sync>>> creating " + m_szFileGroup);

      m_osmem               = new OsMem();
      osyncgroup            = new OsSyncGroup();
      // OpenCreate maps an existing file, so members of one group, or a named object created
      // again, share one table.
      m_intptrOssyncpublic  = m_osmem.SharedAlloc(File.Exists(m_szFileGroup) ? OsMem.OsSharedAlloc.OpenCreate : OsMem.OsSharedAlloc.Create, m_szFileGroup, (UInt32)Marshal.SizeOf(osyncgroup), 0, (UInt32)Marshal.SizeOf(osyncgroup), OsMem.OsSharedLock.Never);
      if (m_intptrOssyncpublic == IntPtr.Zero)
      {
        Log.WriteMessage("sync>>> m_osmem.SharedAlloc failed...");
        return OsStatus.OsSts.Fail;
      }
      m_intptrOssyncpublic  = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncpublic").ToInt64());
      m_intptrOssyncprivate = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncprivate").ToInt64());

      m_intptrPthreadmutext = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadmutext").ToInt64());
      m_intptrPthreadcondt  = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadcondt").ToInt64());

      // Read without the lock, because the mutex may not be valid yet; this copy only decides
      // whether to initialise it.
      m_ossyncpublic = (OsSyncPublic)OsMem.StructureRead(typeof(OsSyncPublic), m_intptrOssyncpublic, 0);

      // With true, the scan returns as soon as one registered pid and thread is still alive. If
      // none is, the file is new or left over, and the mutex and condition are initialised afresh;
      // otherwise they are in use, and initialising them again is not allowed by POSIX. Lock below
      // reloads the table, so slots cleared during this scan are not written back.
      if (!RemoveStaleObjectsAndFlags(true))
      {
       	Int32 i32Status;

        i32Status = pthread_mutex_init(m_intptrPthreadmutext, m_pthreadmutexattrt);
        if (i32Status != 0)
        {
          Log.WriteMessage("sync>>> pthread_mutex_init failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }

        i32Status = pthread_cond_init(m_intptrPthreadcondt, m_pthreadcondattrt);
        if (i32Status != 0)
        {
          Log.WriteMessage("sync>>> pthread_cond_init failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }
      }
 
      {
        OsStatus.OsSts osst;

        osst = Lock();
        if (osst != OsStatus.OsSts.Success)
        {
          Log.WriteMessage("sync>>> Lock failed...");
          Close();
          return OsStatus.OsSts.Fail;
        }

        // u64OsSyncStruct is 0 only in a table nobody has set up, so later creators in a group
        // keep the first creator's header.
        if (m_ossyncpublic.u64OsSyncStruct == 0)
        {
          m_ossyncpublic.u64Size            = (UInt64)Marshal.SizeOf(osyncgroup);
          m_ossyncpublic.u64OsSyncStruct    = (UInt64)a_ossyncstruct;
        }

        // Returns FileAlreadyExists when a live slot already has a flag of this type and name;
        // Create turns any failure into Fail after Close.
        osst = RegisterObject(OsSyncMode.Create, a_ossynctype, a_szName);
        if (osst != OsStatus.OsSts.Success)
        {
          Log.WriteMessage("sync>>> RegisterObject failed...");
          Unlock();
          Close();
          return OsStatus.OsSts.Fail;
        }
        Unlock();
        return OsStatus.OsSts.Success;
      }
    }

    /// <summary>
    /// Makes event_&lt;name&gt; or mutex_&lt;name&gt; a hard link to the group file in
    /// m_szFileGroup. OpenGnu builds that path from the name and so maps the group's table. The
    /// link path is kept in m_szFileLink for UnregisterObject to delete.
    /// </summary>
    private OsStatus.OsSts CreateGnuLink(OsSyncType a_ossynctype, String a_szLinkName)
    {
      m_szFileLink = OsFile.PathSet(OsCfg.GetRootCommonDirectory());
      switch (a_ossynctype)
      {
        default:
        {
          Log.WriteMessage("sync>>> unrecognized m_eossynctype..." + a_ossynctype);
          m_szFileLink = "";
          return OsStatus.OsSts.Fail;
        }

        case OsSyncType.Event:
        {
          m_szFileLink = OsFile.PathAppend(m_szFileLink, "event_");
          break;
        }
 
        case OsSyncType.Mutex:
        {
          m_szFileLink = OsFile.PathAppend(m_szFileLink, "mutex_");
          break;
        }       
      }

      m_szFileLink = m_szFileLink + a_szLinkName;

      Log.WriteDebugMessage("sync>>> linking <" + m_szFileLink + "> to <" + m_szFileGroup + ">");

      // link fails when the new path exists, so any earlier file of this name is removed first;
      // File.Delete does not throw for a missing file.
      File.Delete(m_szFileLink);

      {
        Int32 i32Link;
       
        // link returns 0 on success and -1 on error.
        i32Link = link(m_szFileGroup, m_szFileLink);
        if (i32Link != 0)
        {
          Log.WriteMessage("sync>>> link failed...<" + m_szFileLink+ "> <" + m_szFileGroup + ">");
          m_szFileLink = "";
          return OsStatus.OsSts.Fail;
        }
      }

      return OsStatus.OsSts.Success;
    }

    /// <summary>
    /// Maps the existing file event_&lt;name&gt; or mutex_&lt;name&gt; and initialises nothing,
    /// since the creator already set up the mutex and condition in it. For a group member that path
    /// is the hard link, so the opener shares the group's table. The slot is then registered in
    /// Open mode under the lock.
    /// </summary>
    private OsStatus.OsSts OpenGnu(OsSyncType a_ossynctype, String a_szName)
    {
      m_szFileGroup = OsFile.PathSet(OsCfg.GetRootCommonDirectory());
      switch (a_ossynctype)
      {
        default:
        {
          Log.WriteMessage("sync>>> unrecognized m_eossynctype..." + a_ossynctype);
          return OsStatus.OsSts.Fail;
        }

        case OsSyncType.Event:
        {
          m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "event_");
          break;
        }
 
        case OsSyncType.Mutex:
        {
          m_szFileGroup = OsFile.PathAppend(m_szFileGroup, "mutex_");
          break;
        }
      }
      // Example: EventOpen("a") maps <root>/event_a.
      m_szFileGroup = m_szFileGroup + a_szName;
      Log.WriteDebugMessage("sync>>> opening " + m_szFileGroup);

      m_osmem               = new OsMem();
      // Open mode with zero sizes: the mapping comes from the file the creator made.
      m_intptrOssyncpublic  = m_osmem.SharedAlloc(OsMem.OsSharedAlloc.Open, m_szFileGroup, 0, 0, 0, OsMem.OsSharedLock.Never);
      if (m_intptrOssyncpublic == IntPtr.Zero)
      {
        Log.WriteMessage("sync>>> m_osmem.SharedAlloc failed...");
        return OsStatus.OsSts.Fail;
      }

      {
        OsSyncGroup osyncgroup;

        osyncgroup            = new OsSyncGroup();
        m_intptrOssyncpublic  = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncpublic").ToInt64());
        m_intptrOssyncprivate = (IntPtr)(m_intptrOssyncpublic.ToInt64() + Marshal.OffsetOf(osyncgroup.GetType(), "ossyncprivate").ToInt64());

        m_intptrPthreadmutext = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadmutext").ToInt64());
        m_intptrPthreadcondt  = (IntPtr)(m_intptrOssyncprivate.ToInt64() + Marshal.OffsetOf(m_ossyncprivate.GetType(), "pthreadcondt").ToInt64());

        {
          OsStatus.OsSts osst;
        
          osst = Lock();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> Lock failed...");
            return OsStatus.OsSts.Fail;
          }

          osst = RegisterObject(OsSyncMode.Open, a_ossynctype, a_szName);
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> RegisterObject failed...");
            Unlock();
            Close();
            return OsStatus.OsSts.Fail;
          }
          Unlock();
          return OsStatus.OsSts.Success;
        }
      }
    }

    private Boolean RemoveStaleObjectsAndFlags()
    {
      return RemoveStaleObjectsAndFlags(false);
    }

    /// <summary>
    /// Works on the local copy, so callers hold the lock and publish with Unlock. Each used slot
    /// (nonzero pid) is tested with IsPidThreadRunning unless a lower slot still holds the same pid
    /// and tid, and a dead one is cleared. With a_blTestForOneLiveObject, it returns true at the
    /// first live slot and false otherwise, skipping the flag pass. Without it, each typed flag is
    /// cleared when no used slot points at it, or else gets its count set to the number that do.
    /// </summary>
    private Boolean RemoveStaleObjectsAndFlags(Boolean a_blTestForOneLiveObject)
    {
      Boolean blOneLiveObject;

      blOneLiveObject = false;

      for (Int32 iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
      {
        Boolean blHighestInstance;

        if (m_ossyncpublic.aossyncobject[iObject].u64Pid == 0)
        {
          continue;
        }

        blHighestInstance = true;
        // Example: slots 2 and 5 both hold pid 700 and tid 701. If slot 2 is alive, slot 5 is not
        // tested; if slot 2 is dead and cleared, slot 5 no longer matches it and is tested in
        // turn.
        for (Int32 ix = 0; ix < iObject; ix += 1)
        {
          if ((m_ossyncpublic.aossyncobject[ix].u64Pid == m_ossyncpublic.aossyncobject[iObject].u64Pid) && (m_ossyncpublic.aossyncobject[ix].u64Tid == m_ossyncpublic.aossyncobject[iObject].u64Tid))
          {
            blHighestInstance = false;
            break;
          }
        }

        if (blHighestInstance)
        {
          Boolean blIsRunning;

          blIsRunning = IsPidThreadRunning(m_ossyncpublic.aossyncobject[iObject].u64Pid, m_ossyncpublic.aossyncobject[iObject].u64PidTime, m_ossyncpublic.aossyncobject[iObject].u64Tid, m_ossyncpublic.aossyncobject[iObject].u64TidTime);
          if (a_blTestForOneLiveObject)
          {
           	if (blIsRunning)
            {
              return true;
            }
          }
          else 
          {
            if (blIsRunning)
            {
              blOneLiveObject = true;
            }
          }

          if (!blIsRunning)
          {
            Log.WriteMessage("Removing stale object at index=" + iObject);
            ZeroOsSyncObject(iObject);
          }
        }
      }

      if (a_blTestForOneLiveObject)
      {
        // we use the flags to determine live state.
        return false;
      }

      for (Int32 iFlagIndex = 0; iFlagIndex < OS_MAX_FLAGS; iFlagIndex += 1)
      {
        // Example: flag 1 with reference count 3 but only two used slots whose u64FlagIndex is 1
        // gets its count set to 2; with no such slot it is cleared.
        if (m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType != 0)
        {
          Int32 iObjectsUsingFlag;
          
          iObjectsUsingFlag = 0;
          for (Int32 iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
          {
            if ((m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode != 0) && ((Int64)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex == iFlagIndex))
            {
              iObjectsUsingFlag += 1;
            }
          }
          if (iObjectsUsingFlag == 0)
          {
            Log.WriteMessage("Removing stale flag at index=" + iFlagIndex);
            ZeroOsSyncFlag(iFlagIndex);
          }
          else
          {
            if ((Int64)m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount != iObjectsUsingFlag)
            {
              m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount = (UInt64)iObjectsUsingFlag;
            }
          }
        }
      }
      return blOneLiveObject;
    }

    /// <summary>
    /// Called under the lock. Sweeps stale entries, checks the name against live slots, then fills
    /// the first free slot with this process and thread and binds it to a flag. A Create takes the
    /// first flag with count 0 and writes type and name into it; an Open reuses the flag of the
    /// live slot it found. Example: a creator on a fresh file gets slot 0 and flag 0 with count 1,
    /// and an opener of the same name gets slot 1, flag 0, count 2.
    /// </summary>
    private OsStatus.OsSts RegisterObject(OsSyncMode a_ossyncmode, OsSyncType a_ossynctype, String a_szName)
    {
      Int32 iFlagIndex;
      
      iFlagIndex = -1;

      RemoveStaleObjectsAndFlags();

      m_iObject = -1;
      switch (a_ossyncmode)
      {
        default:
        {
          Log.WriteMessage("sync>>> unrecognized a_eossyncmode..." + a_ossyncmode);
          return OsStatus.OsSts.Fail;
        }
        case OsSyncMode.Create:
        {
          for (Int32 iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
          {
            // A slot holds the name only when its flag matches type and name and pid, tid, both
            // stamps and u64Object are all nonzero. A free slot's flag index is 0, so flag 0 is
            // looked up for it, but its zero pid excludes it.
            if (((Int32)m_ossyncpublic.aossyncflag[(Int32)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex].u64OsSyncType == (Int32)a_ossynctype) && (m_ossyncpublic.aossyncflag[(Int32)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex].szName == a_szName) && (m_ossyncpublic.aossyncobject[iObject].u64Pid != 0) && (m_ossyncpublic.aossyncobject[iObject].u64PidTime != 0) && (m_ossyncpublic.aossyncobject[iObject].u64Tid != 0) && (m_ossyncpublic.aossyncobject[iObject].u64TidTime != 0) && (m_ossyncpublic.aossyncobject[iObject].u64Object != 0))
           {
              Log.WriteMessage("sync>>> <" + a_szName + "> unrecognized a_eossyncmode..." + a_szName);
              return OsStatus.OsSts.FileAlreadyExists;
            }
          }
          break;
        }
        case OsSyncMode.Open:
        {
          Int32 iObject;

          for (iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
          {
            if (((Int32)m_ossyncpublic.aossyncflag[(Int32)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex].u64OsSyncType == (Int32)a_ossynctype) && (m_ossyncpublic.aossyncflag[(Int32)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex].szName == a_szName) && (m_ossyncpublic.aossyncobject[iObject].u64Pid != 0) && (m_ossyncpublic.aossyncobject[iObject].u64PidTime != 0) && (m_ossyncpublic.aossyncobject[iObject].u64Tid != 0) && (m_ossyncpublic.aossyncobject[iObject].u64TidTime != 0) && (m_ossyncpublic.aossyncobject[iObject].u64Object != 0))
            {
              iFlagIndex = (Int32)m_ossyncpublic.aossyncobject[iObject].u64FlagIndex;
              break;
            }
          }
          // The index reaches OS_MAX_OBJECTS only when no live slot carries a flag of this type
          // and name.
          if (iObject >= OS_MAX_OBJECTS)
          {
            Log.WriteMessage("sync>>> <" + a_szName + "> not found..." + a_szName);
            return OsStatus.OsSts.FileNotFound;
          }
          break;
        }
      }

      {
        Int32 iObject;

        // The first slot with mode 0 is free; with all 16 in use the call fails with LowMemory.
        for (iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
        {
          if (m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode == 0)
          {
            break;
          }
        }
        if (iObject >= OS_MAX_OBJECTS)
        {
          Log.WriteMessage("sync>>> no room for a new object...<" + a_szName +">");
          return OsStatus.OsSts.LowMemory;
        }
        // A flag is reusable when its count is 0. The sweep above rebuilt the counts, so flags of
        // dead objects are available here.
        if (a_ossyncmode == OsSyncMode.Create)
        {
          iFlagIndex = 0;
          for (; iFlagIndex < OS_MAX_FLAGS; iFlagIndex += 1)
          {
            if (m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount == 0)
            {
              break;
            }
          }
          if (iFlagIndex >= OS_MAX_FLAGS)
          {
            Log.WriteMessage("sync>>> no room for a new flag...<" + a_szName + ">");
            return OsStatus.OsSts.LowMemory;
          }
        }
        m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode   = (UInt64)a_ossyncmode;
        m_ossyncpublic.aossyncobject[iObject].u64Pid          = (UInt64)OsThread.GetProcessId();
        m_ossyncpublic.aossyncobject[iObject].u64Tid          = (UInt64)OsThread.GetThreadId();
        // The counter is per process, so two processes can stamp the same value; only its being
        // nonzero is tested.
        m_ossyncpublic.aossyncobject[iObject].u64Object       = ++ms_u64Object;
        m_ossyncpublic.aossyncobject[iObject].u64FlagIndex    = (UInt64)iFlagIndex;
        // Stores the inode numbers of /proc/<pid> and /proc/<pid>/task/<tid>; the thread id from
        // OsThread must name an entry under that task directory for its stamp to be set.
        GetPidThreadCreationTimes(m_ossyncpublic.aossyncobject[iObject].u64Pid, ref m_ossyncpublic.aossyncobject[iObject].u64PidTime, m_ossyncpublic.aossyncobject[iObject].u64Tid, ref m_ossyncpublic.aossyncobject[iObject].u64TidTime);

        if (a_ossyncmode == OsSyncMode.Create)
        {
          ZeroOsSyncFlag(iFlagIndex);
          m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType = (UInt64)a_ossynctype;
          m_ossyncpublic.aossyncflag[iFlagIndex].szName        = a_szName;
        }
        m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount += 1;

        m_iObject = iObject;
        Log.WriteDebugMessage("sync>>> RegisterObject(" + a_ossyncmode + "," + a_ossynctype + "," + a_szName);
        Log.WriteDebugMessage("sync>>> iObject=" + iObject);
        Log.WriteDebugMessage("sync>>> iFlagIndex=" + iFlagIndex);
      }

      return OsStatus.OsSts.Success;
    }

    /// <summary>
    /// Called under the lock. Drops this instance's slot and its share of the flag, deletes a group
    /// creator's link, then deletes the mapped path if no slot in the table is still in use.
    /// Returns false only in that last case, which tells Close to destroy the pthread objects; true
    /// means the file is still in use or nothing was mapped.
    /// </summary>
    private Boolean UnregisterObject()
    {
      if (m_intptrOssyncpublic == IntPtr.Zero)
      {
        return true;
      }

      // unregister this object.
      if (m_iObject != -1)
      {
        
        // Sweeping first makes the flag's count match the live slots before this object's share is
        // taken off.
        RemoveStaleObjectsAndFlags();

        // unregister our flag.
        {
          Int32 iFlagIndex;
        
          // Example: a count of 2 becomes 1 and the flag stays for the other user; a count of 1
          // becomes 0 and the flag is cleared for RegisterObject to reuse.
          iFlagIndex = (Int32)m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex;
          if (m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount > 0)
          {
            m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount -= 1;
            if (m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount == 0)
            {
              ZeroOsSyncFlag(iFlagIndex);
            }
          }
        }

        // unregister our object.
        ZeroOsSyncObject(m_iObject);
        m_iObject = -1;

        // if we were a named or group object we need to remove our link.
        if (m_szFileLink != null && m_szFileLink != "")
        {
          // Removing the link stops later Opens of this name from reaching the group file.
          File.Delete(m_szFileLink);
          m_szFileLink = "";
        }
      }

      // if we are a named or group object we need to check to see if there are any other objects using this structure.
      // if not we need to delete the object, otherwse leave it alone for the next guy to use it.
      if ((m_szFileGroup != null) && (m_szFileGroup != ""))
      {
        // Any slot with a nonzero mode means another user still needs the file, so it is kept.
        for (Int32 iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
        {
          if (m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode != 0)
          {
            return true;
          }
        }

        // Last user: the path this instance mapped is deleted; for an Open of a group member, that
        // is the link name.
        File.Delete(m_szFileGroup);
        m_szFileGroup = "";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Shared wait for EventWait and MutexClaim. It turns the timeout into an absolute deadline,
    /// takes the lock and first consumes a signal or mutex that is already available. Without a
    /// watched process or mutex, it then blocks on the condition until the deadline. Otherwise it
    /// wakes at least once a second to check the deadline, the watched pid, stale entries and free
    /// mutexes. a_szName receives the name of the flag that satisfied the wait.
    /// </summary>
    private OsStatus.OsSts WaitGnu(Int32 a_iTimeoutMilliseconds, ref String a_szName)
    {
      Int32 i32Status;
      Int32 iFlagIndex;
      Timespec now;
      Timespec start;
      Timespec stop;

      iFlagIndex = (Int32)m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex;
      now       = new Timespec();
      start     = new Timespec();
      stop      = new Timespec();

      // -1 is INFINITE; the deadline becomes 31536000 seconds past the current time.
      if (a_iTimeoutMilliseconds == -1)
      {
         				clock_gettime(Clock.REALTIME, ref start);
                start.tv_sec       += 31536000; // a year.
                start.tv_nsec       = 0;
      }
      else
      {
        Int32 iSeconds;
        Int32 iNanoSeconds;

        // Example: a 2500 ms timeout gives 2 s and 500000000 ns. With tv_nsec at 700000000 the sum
        // passes one second, so tv_sec grows by 3 and tv_nsec becomes 200000000.
        clock_gettime(Clock.REALTIME, ref start);
        iSeconds      = a_iTimeoutMilliseconds / 1000;
        iNanoSeconds  = (a_iTimeoutMilliseconds - (iSeconds * 1000)) * 1000000;
        if (((Int64)start.tv_nsec + iNanoSeconds) < 1000000000)
        {
          start.tv_sec    += (UInt32)iSeconds;
          start.tv_nsec   += (UInt32)iNanoSeconds;
        }
        else
        {
          start.tv_sec    += (UInt32)iSeconds + 1;
          start.tv_nsec    = (UInt32)((Int64)start.tv_nsec + iNanoSeconds - 1000000000);
        }
      }

       {
        OsStatus.OsSts osst;

        // Held from here to every return; the timed waits release it only while blocked.
        osst = Lock();
        if (osst != OsStatus.OsSts.Success)
        {
          Log.WriteMessage("sync>>> Lock failed...");
          return OsStatus.OsSts.Fail;
        }

        // One blocking wait to the deadline is used only when no process is watched and no mutex
        // flag is involved; for a Create slot that means none anywhere in the table, for an Open
        // slot not its own flag. Otherwise the one-second polling loop below runs.
        Boolean blCheckForProcessExit = true;

        if (m_u64ProcessId != 0)
        {
          blCheckForProcessExit = false;
        }

        // A Create slot takes the first mutex-type flag in the table for this check and falls back
        // to its own flag when there is none.
        if (m_ossyncpublic.aossyncobject[m_iObject].u64OsSyncMode == (UInt64)OsSyncMode.Create)
        {
          iFlagIndex = 0;
          for (; iFlagIndex < OS_MAX_FLAGS; iFlagIndex += 1)
          {
            if (m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType == (UInt64)OsSyncType.Mutex)
            {
              blCheckForProcessExit = false;
              break;
            }
          }
          if (iFlagIndex >= OS_MAX_FLAGS)
          {
            iFlagIndex = (Int32)m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex;
          }
        }
        else
        {
          if (m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType == (UInt64)OsSyncType.Mutex)
          {
            blCheckForProcessExit = false;
          }
        }

				// A flag of type 0, cleared since this slot registered, ends in the default branch
				// and fails the wait.
				switch ((OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType)
        {
          default:
          {
            Log.WriteMessage("sync>>> unrecognized aeosynctype..." + (OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType);
            Unlock();
            return OsStatus.OsSts.Fail;
          }
          case OsSyncType.Event:
          {
            // An event already set is consumed here, which gives auto-reset behaviour: one wait
            // clears the condition.
            if (m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition != 0)
            {
            	if (a_szName != null)
              {
                a_szName = m_ossyncpublic.aossyncflag[iFlagIndex].szName;
              }
              m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition = 0;
              Unlock();
              return OsStatus.OsSts.Success;
            }
            break;
          }
          case OsSyncType.Mutex:
          {
            // A mutex that is free, or already held by this instance, is taken without waiting;
            // otherwise the old condition is cleared before blocking.
            osst = LockManager(OsSyncLockManager.MutexLock, m_iObject, iFlagIndex);
            if (osst == OsStatus.OsSts.Success)
            {
            	if (a_szName != null)
              {
                a_szName = m_ossyncpublic.aossyncflag[iFlagIndex].szName;
              }
              m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition = 0;
              Unlock();
              return OsStatus.OsSts.Success;
            }
            m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition = 0;
            break;
          }
        }
       
        if (blCheckForProcessExit)
        {
          // no need to check for events being
          // triggered at a 1 second interval.

          Log.WriteDebugMessage("Wait the requested time...");
          for ( ; ; )
          {
            // The timed wait releases the mutex while blocked, so the table is reloaded on each
            // return to see other processes' updates. The same absolute deadline is reused, so
            // wakeups that bring no signal for this object do not lengthen the total wait.
            i32Status = pthread_cond_timedwait(m_intptrPthreadcondt, m_intptrPthreadmutext, ref start);
            m_ossyncpublic = (OsSyncPublic)OsMem.StructureRead(typeof(OsSyncPublic), m_intptrOssyncpublic, 0);
            errno eErrno;

            eErrno = (errno)i32Status;
            // On timeout the mutex is held again, so Unlock publishes the table before Timeout is
            // returned.
            if (eErrno == errno.ETIMEDOUT)
            {
              Unlock();
              return OsStatus.OsSts.Timeout;
            }
            if (eErrno != 0)
            {
              Log.WriteMessage("sync>>> unexpected status, assuming the thread is dead..." + i32Status);
              Unlock();
              return OsStatus.OsSts.Fail;
            }

            iFlagIndex  = -1;

            // A Create slot takes the first signalled flag anywhere in the table, so a group
            // creator learns which member was set; an Open slot looks only at its own flag.
            if (m_ossyncpublic.aossyncobject[m_iObject].u64OsSyncMode == (UInt64)OsSyncMode.Create)
            {
              for (Int32 i = 0; i < OS_MAX_FLAGS; i += 1)
              {
                if (m_ossyncpublic.aossyncflag[i].vi64Condition != 0)
                {
                  iFlagIndex = i;
                  break;
                }
              }
            }
            else
            {
              iFlagIndex = (Int32)m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex;
              if (m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition == 0)
              {
                iFlagIndex = -1;
              }
            }
            // No signalled flag of interest, from another flag's broadcast or a spurious wakeup,
            // so wait again.
            if (iFlagIndex == -1)
            {
              continue;
            }

            switch ((OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType)
            {
              default:
              {
                Log.WriteMessage("sync>>> unrecognized aeosynctype..." + (OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType);
                Unlock();
                return OsStatus.OsSts.Fail;
              }

              case OsSyncType.Event:
              {
                if (a_szName != null)
                {
                  a_szName = m_ossyncpublic.aossyncflag[iFlagIndex].szName;
                }
                m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition = 0;
                Unlock();
                return OsStatus.OsSts.Success;
              }
            }
          }
        }

        // Example: at 100.7 s realtime the wait deadline becomes 101.0 s, so each wait ends at the
        // next whole second, 0 to 1 s later.
        for ( ; ; )
        {
          clock_gettime(Clock.REALTIME, ref now);
          now.tv_sec  += 1;
          now.tv_nsec = 0;


          // one second to see if process has died.
          i32Status = pthread_cond_timedwait(m_intptrPthreadcondt, m_intptrPthreadmutext, ref now);
          m_ossyncpublic = (OsSyncPublic)OsMem.StructureRead(typeof(OsSyncPublic), m_intptrOssyncpublic, 0);
          switch ((errno)i32Status)
          {
            case 0:
            {
              iFlagIndex  = -1;
              // In this loop any signalled flag in the table satisfies the wait, in either mode.
              for (Int32 i = 0; i < OS_MAX_FLAGS; i += 1)
              {
                if (m_ossyncpublic.aossyncflag[i].vi64Condition != 0)
                {
                  iFlagIndex = i;
                  break;
                }
              }
              if (iFlagIndex == -1)
              {
                continue;
              }

              // Cleared before the claim attempt, so a lost claim does not leave the flag
              // signalled.
              m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition = 0;
              if (m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType == (UInt64)OsSyncType.Mutex)
              {
                osst = LockManager(OsSyncLockManager.MutexLock, m_iObject, iFlagIndex);
                if (osst != OsStatus.OsSts.Success)
                {
                  // Publishes the cleared flag without unlocking. The next timed wait releases the
                  // mutex, and the reload after it would otherwise discard the change.
                  OsMem.StructureWrite(m_intptrOssyncpublic, 0, m_ossyncpublic);
                  continue;
                }
              }
              if (a_szName != null)
              {
                a_szName = m_ossyncpublic.aossyncflag[iFlagIndex].szName;
              }
              Unlock();
              return OsStatus.OsSts.Success;
            }
 
            case errno.ETIMEDOUT:
            {
              break;
            }
 
            default:
            {
              Log.WriteMessage("sync>>> unexpected status, assuming the thread is dead..." + i32Status);
              Unlock();
              return OsStatus.OsSts.Fail;
            }
          }

          clock_gettime(Clock.REALTIME, ref stop);
          // Reached only after a one-second timeout; the deadline has passed when start is not
          // later than stop.
          if (start.tv_sec < stop.tv_sec || (start.tv_sec == stop.tv_sec && start.tv_nsec <= stop.tv_nsec))
          {
            break;
          }

          // A watched process whose /proc stamp no longer matches ends the wait with
          // ProcessExited.
          if (m_u64ProcessId != 0)
          {
            Boolean blIsRunning;

            blIsRunning = IsPidThreadRunning(m_u64ProcessId, m_u64PidTime, 0, 0);
            if (!blIsRunning)
            {
              Log.WriteMessage("sync>>> our process died..." + m_u64ProcessId + " " + m_u64PidTime);
              Unlock();
              return OsStatus.OsSts.ProcessExited;
            }
          }
          // Clearing dead slots lets LockManager below take over a mutex whose holder's slot is
          // now empty.
          RemoveStaleObjectsAndFlags();

          // Every mutex-type flag is tried, so the wait can end on a mutex other than this slot's
          // own flag.
          iFlagIndex = 0;
          for (; iFlagIndex < OS_MAX_FLAGS; iFlagIndex += 1)
          {
            switch ((OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType)
            {
              case OsSyncType.Mutex:
              {
                osst = LockManager(OsSyncLockManager.MutexLock, m_iObject, iFlagIndex);
                if (osst == OsStatus.OsSts.Success)
                {
                  if (a_szName != null)
                  {
                    a_szName = m_ossyncpublic.aossyncflag[iFlagIndex].szName;
                  }
                  Unlock();
                  return OsStatus.OsSts.Success;
                }
                break;
              }
            }
          }
          // Publishes the sweep and other local changes before the next timed wait releases the
          // mutex.
          OsMem.StructureWrite(m_intptrOssyncpublic, 0, m_ossyncpublic);
        }
      }
      // Leaving the polling loop means the deadline passed.
      Unlock();
      return OsStatus.OsSts.Timeout;
    }

    /// <summary>
    /// Ownership of a flag's mutex is the shared vu64Mutex value, holder slot plus one, together
    /// with this instance's m_blIsOurMutex entry. MutexLock succeeds when this instance already
    /// holds it, when it is free, or when the holder's slot was cleared by the stale sweep;
    /// otherwise it returns Busy. MutexUnlock clears the value only if this instance holds it.
    /// Callers hold the lock and publish with Unlock.
    /// </summary>
    private OsStatus.OsSts LockManager(OsSyncLockManager a_ossynclockmanager, Int32 a_iObject, Int32 a_iFlagIndex)
    {
      if ((a_iFlagIndex < 0) || (a_iFlagIndex >= OS_MAX_FLAGS))
      {
        Log.WriteMessage("a_iFlagIndex out of range..." + a_iFlagIndex);
        return OsStatus.OsSts.Fail;
      }

      switch (a_ossynclockmanager)
      {
        default:
        {
          Log.WriteMessage("unrecognized a_eossynclockmanager..." + a_ossynclockmanager);
          return OsStatus.OsSts.Fail;
        }

        case OsSyncLockManager.MutexLock:
        {
          if (m_blIsOurMutex[a_iFlagIndex])
          {
            return OsStatus.OsSts.Success;
          }

          if (m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex == 0)
          {
            // Example: slot 3 claiming a free flag stores 4, which keeps 0 for unowned.
            m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex  = (UInt64)(a_iObject + 1);
            m_blIsOurMutex[a_iFlagIndex]                          = true;
            return OsStatus.OsSts.Success;
          }
  
          RemoveStaleObjectsAndFlags();

          // Busy when the marker is outside 1..16 or the holder slot still has a pid; only a
          // holder slot emptied by the sweep lets this object take over.
          if (((m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex < 1) || (m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex > OS_MAX_OBJECTS) || (m_ossyncpublic.aossyncobject[m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex - 1].u64Pid != 0)))
          {
            return OsStatus.OsSts.Busy;
          }
          m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex  = (UInt64)(a_iObject + 1);
          m_blIsOurMutex[a_iFlagIndex]              = true;
          return OsStatus.OsSts.Success;
        }

        case OsSyncLockManager.MutexUnlock:
        {
          if (!m_blIsOurMutex[a_iFlagIndex])
          {
            return OsStatus.OsSts.Success;
          }
          m_ossyncpublic.aossyncflag[a_iFlagIndex].vu64Mutex  = 0;
          m_blIsOurMutex[a_iFlagIndex]              = false;
          return OsStatus.OsSts.Success;
        }
      }
    }

    /// <summary>
    /// Passes the pid as the thread id, so /proc/&lt;pid&gt;/task/&lt;pid&gt;, the main thread's
    /// entry, must exist too, and its stamp is discarded. Example: pid 1234 stats /proc/1234 and
    /// /proc/1234/task/1234.
    /// </summary>
    private OsStatus.OsSts GetPidThreadCreationTimes(UInt64 a_pidt, ref UInt64 a_u64PidTime)
    {
      UInt64 thread;
      UInt64 u64ThreadTime;

      thread = a_pidt;
      u64ThreadTime = 0;
      return GetPidThreadCreationTimes(a_pidt, ref a_u64PidTime, thread, ref u64ThreadTime);
    }

    /// <summary>
    /// Stamps a pid, and a thread when a_pthreadt is nonzero, with the inode numbers of their /proc
    /// entries. Fails when the pid is 0 or an entry cannot be stat'ed.
    /// </summary>
    private OsStatus.OsSts GetPidThreadCreationTimes(UInt64 a_pidt, ref UInt64 a_u64PidTime, UInt64 a_pthreadt, ref UInt64 a_u64ThreadTime)
    {
      if (a_pidt == 0)
      {
        Log.WriteMessage("sync>>> bad pid arguments...");
        return OsStatus.OsSts.Fail;
      }

      {
        String szFile;

        szFile = OsFile.PathSet("/proc/" + a_pidt);
 
            
        Stat stat;
        Int32 i32Status;

        i32Status = Mono_Posix_Syscall_stat(szFile, out stat);
        if (i32Status != 0)
        {
          return OsStatus.OsSts.Fail;
        }
        // The inode number of /proc/<pid> serves as the process stamp; IsPidThreadRunning compares
        // the same field later.
        a_u64PidTime = (UInt32)stat.st_ino;
        if (a_pthreadt == 0)
        {
          return OsStatus.OsSts.Success;
        }
      }

      {
        String szFile;

        szFile = OsFile.PathSet("/proc/" + a_pidt + "/task/" + a_pthreadt);

        Stat stat;
        Int32 i32Status;

        i32Status = Mono_Posix_Syscall_stat(szFile, out stat);
        if (i32Status != 0)
        {
          return OsStatus.OsSts.Fail;
        }
        a_u64ThreadTime = (UInt32)stat.st_ino;
      }
      return OsStatus.OsSts.Success;
    }

    /// <summary>
    /// Reports whether the process, and the thread when one is given, still exist with the same
    /// /proc stamps. Bad arguments count as not running, and the calling thread of this process
    /// counts as running without checks. A child that has exited is reaped by waitpid; after that,
    /// each /proc entry must exist with the recorded inode number.
    /// </summary>
    private Boolean IsPidThreadRunning(UInt64 a_pidt, UInt64 a_timetPid, UInt64 a_pthreadt, UInt64 a_timetThread)
    {
      if ((a_pidt == 0) || (a_timetPid == 0))
      {
        Log.WriteMessage("sync>>> bad pid arguments...");
        return false;
      }
      // Thread id and thread stamp must be both zero or both nonzero. && binds tighter than ||, so
      // this tests for exactly one of them being zero.
      if ((a_pthreadt == 0) && (a_timetThread != 0) || ((a_timetThread == 0) && (a_pthreadt != 0)))
      {
        Log.WriteMessage("sync>>> bad thread arguments...");
        return false;
      }

      // The current process and thread are alive, which also spares the /proc lookups for this
      // instance's own slot.
      if ((a_pidt == (UInt64)OsThread.GetProcessId()) && ((a_pthreadt == 0) || (a_pthreadt == (UInt64)OsThread.GetThreadId())))
      {
        return true;
      }

      {
        Int32 iStatus;
        Int32 iWaitStatus;

        iStatus = 0;
        // WNOHANG makes waitpid return at once: 0 for a running child, the pid for one that exited
        // (which is then reaped), and -1 with ECHILD for a pid that is not a child, which goes on
        // to the /proc checks.
        iWaitStatus = waitpid((Int32)a_pidt, ref iStatus, WaitOptions.WNOHANG);
        if (iWaitStatus == -1)
        {
          if (Marshal.GetLastWin32Error() != (Int32)errno.ECHILD)
          {
            Log.WriteMessage("sync>>> waitpid failed..." + a_pthreadt);
            return false;
          }
        }
        else if (iWaitStatus == (Int32)a_pidt)
        {
          Log.WriteMessage("process has exited..." + a_pthreadt);
          return false;
        }
      }

      {
        String szFile;

        szFile = OsFile.PathSet("/proc/" + a_pidt);
 
        Stat stat;
        Int32 i32Status;

        i32Status = Mono_Posix_Syscall_stat(szFile, out stat);
        if (i32Status != 0)
        {
          return false;
        }
        // A different inode at /proc/<pid> is taken to mean a different process now holds the pid.
        if (stat.st_ino != a_timetPid)
        {
          return false;
        }
        if (a_pthreadt == 0)
        {
          return true;
        }
      }

      {
        String szFile;

        szFile = OsFile.PathSet("/proc/" + a_pidt + "/task/" + a_pthreadt);

        Stat stat;
        Int32 i32Status;

        i32Status = Mono_Posix_Syscall_stat(szFile, out stat);
        if (i32Status != 0)
        {
          return false;
        }
        if (stat.st_ino != a_timetThread)
        {
          return false;
        }
      }
      return true;
    }

    /**
    * Constructs an OsSync object.
    *
    */
    public OsSync()
    {
      ZeroOsSync();
    }
    
    /**
    * Destructs an OsSync object.
    *
    */
    ~OsSync()
    {
    }

    /**
    * Closes an OSSync event.
    * 
    * @Return void
    */
    public void EventClose()
    {
      // An instance never created or opened, or already closed, has type Undefined and nothing to
      // release.
      if (m_ossynctype == OsSyncType.Undefined)
      {
        return;
      }
      if (m_ossynctype != OsSyncType.Event)
      {
        Log.WriteMessage("sync>>> not an event..." + m_ossynctype);
        return;
      }
      Close();
    }

    /**
    * Creates (or recreates) an OSSync event.
    * 
    * @param String a_szName                      The primary name of the OSSync event.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts EventCreate(String a_szName)
    {
      return EventCreate(a_szName, "");
    }

    /**
    * Creates (or recreates) an OSSync event.
    * 
    * @param String a_szName                      The primary name of the OSSync event.
    *
    * @param String a_szGroupName                 The name of the group of which this event is a member of.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts EventCreate(String a_szName, String a_szGroupName)
    {
 			// Creating again needs a closed instance, since Close resets the type to Undefined.
 			if (m_ossynctype != OsSyncType.Undefined)
      {
        return OsStatus.OsSts.Fail;
      }
      return Create(OsSyncType.Event, a_szName, a_szGroupName);
    }

    /**
    * Opens an OSSync event.
    *
    * @param String a_szName                      The primary name of the event.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts EventOpen(String a_szName)
    {
      return Open(OsSyncType.Event, a_szName);
    }

    /**
    * Includes a process id.
    *
    * Causes EventWait to return when the process exits.
    *
    * @param UInt32 a_u32ProcessId                The process id.
    *
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts EventIncludeProcessId(UInt32 a_u32ProcessId)
    {
      if (m_ossynctype != OsSyncType.Event)
      {
        Log.WriteMessage("sync>>> not an event..." + m_ossynctype);
        return OsStatus.OsSts.Fail;
      }
      return IncludeProcessId(a_u32ProcessId);
    }

    /**
    * Triggers the event or sets the event to the signaled state.
    * 
    * If the event is a manual reset event, all the threads that are waiting on this event are released.
    * If the event is an auto reset event, only one of the waiting threads is released and the event is automatically reset to the non-signaled state.
    * 
    * @param void
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts EventSet()
    {
      if (OsCfg.IsWindows())
      {
        if (m_ewhEvent == null)
        {
          Log.WriteMessage("Must create/open event first...");
          return OsStatus.OsSts.Fail;
        }
        if (!m_ewhEvent.Set())
        {
          Log.WriteMessage("SetEvent failed");
          return OsStatus.OsSts.Fail;
        }
        return OsStatus.OsSts.Success;
      }
      else
      {
        if (m_osmem == null)
        {
          Log.WriteMessage("Must create/open event first...");
          return OsStatus.OsSts.Fail;
        }

        {
          OsStatus.OsSts osst;

          osst = Lock();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("Lock failed...");
            return OsStatus.OsSts.Fail;
          }
          // Sets this slot's flag. For an opener that is the creator's flag, which is how an
          // opener signals the creator.
          m_ossyncpublic.aossyncflag[m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex].vi64Condition = 1;
          Unlock();
        }

        {
          Int32 i32Status;
      
          // Broadcast after Unlock wakes every waiter on the shared condition in all processes;
          // each reloads the table and checks the flags it watches.
          i32Status = pthread_cond_broadcast(m_intptrPthreadcondt);
          if (i32Status != 0)
          {
            Log.WriteMessage("pthread_cond_broadcast failed...");
            return OsStatus.OsSts.Fail;
          }
        }
      }
      return OsStatus.OsSts.Success;
    }

    /**
    * Resets the specified event to the non-signaled state.
    * 
    * @param void
    * 
    * @Return void
    */
    public void EventReset()
    {
      if (OsCfg.IsWindows())
      {
        if (m_ewhEvent == null)
        {
          Log.WriteMessage("Must create/open event first...");
          return;
        }
        if (!m_ewhEvent.Reset())
        {
          Log.WriteMessage("ResetEvent failed");
        }
        return;
      }
      else
      {
        if (m_osmem == null)
        {
          Log.WriteMessage("Must create/open event first...");
          return;
        }

        {
          OsStatus.OsSts osst;

          osst = Lock();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("Lock failed...");
            return;
          }
          // Clears the same flag EventSet sets, discarding a signal not yet consumed.
          m_ossyncpublic.aossyncflag[m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex].vi64Condition = 0;
          Unlock();
        }
      }
    }


    /**
    * Waits for the event to be set by calling EventSet().
    * 
    * @param Int32 a_iTimeout                     The amount of time to wait for the event to be set. -1 to wait infinitely.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    *                                             Timeout               API returned with Timeout status
    */
    public OsStatus.OsSts EventWait(Int32 a_i32Timeout)
    {
      String sz;
      
      sz = null;
      return EventWait(a_i32Timeout, out sz);
    }

    /**
    * Waits for the event to be set by calling EventSet().
    * 
    * @param Int32 a_iTimeout                     The amount of time to wait for the event to be set. -1 to wait infinitely.
    * @param out String a_szName                  The name of the event.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    *                                             Timeout               API returned with Timeout status
    */
    public OsStatus.OsSts EventWait(Int32 a_iTimeout, out String a_szName)
    {
      // Starting from an empty string rather than null makes WaitGnu fill in the flag name.
      a_szName = "";

      if (OsCfg.IsWindows())
      {
        Boolean blResult;

        if (m_ewhEvent == null)
        {
          Log.WriteMessage("Must create event first...");
          return OsStatus.OsSts.Fail;
        }
        // Without a watched process, only the event is waited on.
        if (m_process == null)
        {
          try
          {
            blResult = m_ewhEvent.WaitOne(a_iTimeout, false);
          }
          catch (AbandonedMutexException e)
          {
            Log.WriteDebugMessage("WaitOne exception - WAIT_ABANDONED: " + e.Message);
            return OsStatus.OsSts.Success;
          }
          // note we need to catch other exceptions (WAIT_FAILED)
          catch (Exception ex)
          {
            Log.WriteMessage("Failed to wait on single event: " + ex.Message);
            return OsStatus.OsSts.Fail;
          } 
          if (blResult)
          {
           	a_szName = m_szName;
            return OsStatus.OsSts.Success;
          }
          return OsStatus.OsSts.Timeout;
        }

        // we want to wait on process and event...
        WaitHandle[] waitHandles = new WaitHandle[2];
        // Index 0 is the event and index 1 the process-exit event, matching the cases below.
        waitHandles[0] = m_ewhEvent;
        waitHandles[1] = m_ewhProcessEvent;
        Int32 iIndexSignalled;
        try
        {
          iIndexSignalled = WaitHandle.WaitAny(waitHandles, a_iTimeout, false);
        }
        catch (AbandonedMutexException e)
        {
          Log.WriteDebugMessage("WaitAny exception - WAIT_ABANDONED: " + e.Message);
          return OsStatus.OsSts.Success;
        }
        // note we need to catch other exceptions (WAIT_FAILED)
        catch (Exception ex)
        {
          Log.WriteMessage("Failed to wait on multiple events " + ex.Message);
          return OsStatus.OsSts.Fail;
        } 
        switch (iIndexSignalled)
        {
          case 0:
          {
            Log.WriteDebugMessage("Done Waiting on Event 0");
            a_szName = m_szName;
            return OsStatus.OsSts.Success;
          }
          case 1:
          {
            Log.WriteMessage("Process Exiting...");
            return OsStatus.OsSts.ProcessExited;
          }
          // 258 is WaitHandle.WaitTimeout, the value WaitAny returns when the timeout elapses.
          case 258:
          {
            Log.WriteMessage("Wait Times Out!!");
            return OsStatus.OsSts.Timeout;
          }
          default:
          {
            Log.WriteMessage("Unrecognized return from WaitAny " + iIndexSignalled);
            return OsStatus.OsSts.Fail;
          }
        }
      }
      else
      {
        if (m_intptrOssyncpublic == IntPtr.Zero)
        {
          Log.WriteMessage("must call open or create first...");
          return OsStatus.OsSts.Fail;
        }

       	OsStatus.OsSts osst;

        osst = WaitGnu(a_iTimeout, ref a_szName);
        return osst;
      }
    }


    /**
    * Closes an OSSync mutex.
    * 
    * @Return void
    */
    public void MutexClose()
    {
      if (m_ossynctype == OsSyncType.Undefined)
      {
        return;
      }
      if (m_ossynctype != OsSyncType.Mutex)
      {
        Log.WriteMessage("sync>>> not an event..." + m_ossynctype);
        return;
      }
      Close();
    }


    /**
    * Creates an OSSync mutex.
    * 
    * @param String a_szName                      The primary name of the OSSync mutex.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts MutexCreate(String a_szName)
    {
      return MutexCreate(a_szName, "");
    }

    /**
    * Creates an OSSync mutex.
    * 
    * @param String a_szName                      The primary name of the OSSync mutex.
    * 
    * @param String a_szGroupName                 The name of the group of which this mutex is a member of.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts MutexCreate(String a_szName, String a_szGroupName)
    {
    	// Same rule as EventCreate: the instance must be closed first.
    	if (m_ossynctype != OsSyncType.Undefined)
      {
        return OsStatus.OsSts.Fail;
      }
      return Create(OsSyncType.Mutex, a_szName, a_szGroupName);
    }

    /**
    * Opens an OSSync mutex.
    * 
    * @param String a_szName                      The name of the mutex.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts MutexOpen(String a_szName)
    {
      return Open(OsSyncType.Mutex, a_szName);
    }

    /**
    * Includes a process id.
    *
    * Causes MutexClaim to return when the process exits.
    *
    * @param UInt32 a_u32ProcessId                The process id.
    *
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    */
    public OsStatus.OsSts MutexIncludeProcessId(UInt32 a_u32ProcessId)
    {
      if (m_ossynctype != OsSyncType.Mutex)
      {
        Log.WriteMessage("sync>>> not a mutex..." + m_ossynctype);
        return OsStatus.OsSts.Fail;
      }
      return IncludeProcessId(a_u32ProcessId);
    }

    /**
    * Waits for ownership of the specified mutex object.
    * 
    * The function returns when the calling thread is granted ownership or the specified interval has elapsed.
    * 
    * @param Int32 a_i32Timeout                   Timeout in milliseconds. INFINITE to wait forever.
    * @param String a_szName                      Primary name.
    * 
    * @Return Success                             API returned with Success status
    *                                             Fail                  API returned with Fail status
    *                                             ProcessExited         API returned with ProcessExited status
    *                                             Timeout               API returned with Timeout status
    */
    public OsStatus.OsSts MutexClaim(Int32 a_iTimeout, out String a_szName)
    {
      a_szName = "";

      if (OsCfg.IsWindows())
      {
        Log.WriteMessage("MutexClaim not implemented...");
        return OsStatus.OsSts.Fail;
      }
 
 	    {
        if (m_intptrOssyncpublic == IntPtr.Zero)
        {
          Log.WriteMessage("must call open or create first...");
          return OsStatus.OsSts.Fail;
        }

       	OsStatus.OsSts osst;

        // The same wait as for events: a mutex flag is taken through LockManager, and
        // ProcessExited comes from a pid set by MutexIncludeProcessId.
        osst = WaitGnu(a_iTimeout, ref a_szName);
        return osst;
      }
    }

    /**
    * Releases ownership of the specified mutex object.
    * 
    * @param String a_szName                      The name of the mutex.
    *
    * @Return void
    */
    public void MutexRelease(String a_szName)
    {
      if (OsCfg.IsWindows())
      {
        Log.WriteMessage("MutexRelease not implemented...");
        return;
      }

      {
        if (m_osmem == null)
        {
          Log.WriteMessage("Must create/open event first...");
          return;
        }

        if (a_szName == null || a_szName == "")
        {
          Log.WriteMessage("sync>>> a_szName is null...");
          return;
        }

        // Only named and group objects can carry a mutex flag, since Create refuses an unnamed
        // mutex.
        if (m_ossyncstruct != OsSyncStruct.Named && m_ossyncstruct != OsSyncStruct.Group)
        {
          Log.WriteMessage("sync>>> must be a named or in a group...");
          return;
        }

        {
          OsStatus.OsSts osst;

          osst = Lock();
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("Lock failed...");
            return;
          }

          // Clears ownership only if this instance holds the flag's mutex; otherwise LockManager
          // succeeds without a change.
          osst = LockManager(OsSyncLockManager.MutexUnlock, m_iObject, (Int32)m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex);
          if (osst != OsStatus.OsSts.Success)
          {
            Log.WriteMessage("sync>>> LockManager unlock failed...");
          }
          // Signalling the flag and broadcasting lets waiting claimants retry at once instead of
          // at their next one-second poll.
          m_ossyncpublic.aossyncflag[m_ossyncpublic.aossyncobject[m_iObject].u64FlagIndex].vi64Condition = 1;
          Unlock();
        }

        {
          Int32 i32Status;
      
          i32Status = pthread_cond_broadcast(m_intptrPthreadcondt);
          if (i32Status != 0)
          {
            Log.WriteMessage("pthread_cond_broadcast failed...");
            return;
          }
        }
      }
    }





    /**
    * Gets the OSSync object type.
    * 
    * @param void
    * 
    * @Return OsSyncType                          The object type, event or mutex.
    */
    public OsSyncType GetType()
    {
      // This declaration hides object.GetType for expressions typed OsSync, returning the sync
      // type instead of a System.Type.
      return m_ossynctype;
    }

    /**
    * Gets the name associated with this object.
    * 
    * @param void
    * 
    * @Return String                              The object's name.
    */
    public String GetName()
    {
      return m_szName;
    }

    /**
    * Gets the group name associated with this object.
    * 
    * @param void
    * 
    * @Return String                              The object's group name.
    */
    public String GetGroup()
    {
      return m_szGroup;
    }




    /// <summary>
    /// Busy-waits on a word passed by reference. The compare-exchange from 0 to 1 succeeds for one
    /// caller, which then re-reads the word; other callers sleep 10 ms and retry with no time
    /// limit.
    /// </summary>
    public static void SpinLock(ref IntPtr a_intptrLock)
    {
      for ( ; ; )
      {
        if ((Interlocked.CompareExchange(ref a_intptrLock, (IntPtr)1, (IntPtr)0) == (IntPtr)0) && (a_intptrLock == (IntPtr)1))
        {
          break;
        }
        Thread.Sleep(10);
      }
    }

    /// <summary>
    /// One attempt of the same compare-exchange; returns Busy when the word was not 0.
    /// </summary>
    public static OsStatus.OsSts SpinLockNoWait(ref IntPtr a_intptrLock)
    {
      if ((Interlocked.CompareExchange(ref a_intptrLock, (IntPtr)1, (IntPtr)0) == (IntPtr)0) && (a_intptrLock == (IntPtr)1))
      {
        return OsStatus.OsSts.Success;
      }
      return OsStatus.OsSts.Busy;
    }

    /// <summary>
    /// A plain store of 0 that overwrites any holder's value, so callers release only a lock they
    /// took.
    /// </summary>
    public static void SpinUnlock(ref IntPtr a_intptrLock)
    {
      a_intptrLock = (IntPtr)0;
    }


    /// <summary>
    /// Writes a text snapshot of the shared table and the raw pthread bytes to ossyncNNN.txt or
    /// ossyncNNN_&lt;name&gt;.txt in the log directory, with NNN taken from the static counter. It
    /// reads the mapping directly and replaces m_ossyncpublic with what it read.
    /// </summary>
    public void DumpShare(String a_szName)
    {
      if (OsCfg.IsWindows())
      {
        return;
      }

      String szFile;

      szFile = OsFile.PathAppend(OsCfg.GetLogDirectory(), "ossync");
      if ((a_szName == null) || (a_szName == ""))
      {
        szFile = szFile + (++s_iDumpShareCount).ToString("000") + ".txt";
      }
      else
      {
        szFile = szFile + (++s_iDumpShareCount).ToString("000") + "_" + a_szName + ".txt";
      }

      StreamWriter sw;

      try
      {
        sw = new StreamWriter(szFile);
      }
      catch
      {
        Log.WriteMessage("unable to dump ossync.txt file...");
        return;
      }

      m_ossyncpublic = (OsSyncPublic)OsMem.StructureRead(typeof(OsSyncPublic), m_intptrOssyncpublic, 0);

      OsSyncPrivate ossyncprivate;

      ossyncprivate = new OsSyncPrivate();
      ossyncprivate = (OsSyncPrivate)OsMem.StructureRead(typeof(OsSyncPrivate), m_intptrOssyncprivate, 0);

      sw.WriteLine("OsSyncPublic(" + m_szFileGroup + ")");
      sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
      sw.WriteLine("u64Size................" + m_ossyncpublic.u64Size);
      sw.WriteLine("u64OsSyncStruct........" + (OsSyncStruct)m_ossyncpublic.u64OsSyncStruct);
      sw.WriteLine("");

      sw.WriteLine("OsSyncObject");
      sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
      for (Int32 iObject = 0; iObject < OS_MAX_OBJECTS; iObject += 1)
      {
        // Slots and flags that are entirely zero are left out of the dump.
        if (m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64Pid != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64Tid != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64PidTime != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64TidTime != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64Object != 0 ||
            m_ossyncpublic.aossyncobject[iObject].u64FlagIndex != 0)
        {
          sw.WriteLine(iObject.ToString("00") + " u64OsSyncMode......." + (OsSyncMode)m_ossyncpublic.aossyncobject[iObject].u64OsSyncMode);
          sw.WriteLine(iObject.ToString("00") + " u64Pid.............." + (UInt64)m_ossyncpublic.aossyncobject[iObject].u64Pid);
          sw.WriteLine(iObject.ToString("00") + " u64Tid.............." + (UInt64)m_ossyncpublic.aossyncobject[iObject].u64Tid);
          sw.WriteLine(iObject.ToString("00") + " u64PidTime.........." + m_ossyncpublic.aossyncobject[iObject].u64PidTime);
          sw.WriteLine(iObject.ToString("00") + " u64TidTime.........." + m_ossyncpublic.aossyncobject[iObject].u64TidTime);
          sw.WriteLine(iObject.ToString("00") + " u64Object..........." + m_ossyncpublic.aossyncobject[iObject].u64Object);
          sw.WriteLine(iObject.ToString("00") + " u64FlagIndex........" + m_ossyncpublic.aossyncobject[iObject].u64FlagIndex);
          sw.WriteLine("");
        }
      }

      sw.WriteLine("OsSyncFlag");
      sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
      for (Int32 iFlagIndex = 0; iFlagIndex < OS_MAX_FLAGS; iFlagIndex += 1)
      {
        if (m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType != 0 ||
            m_ossyncpublic.aossyncflag[iFlagIndex].szName != "" ||
            m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount != 0 ||
            m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition != 0 ||
            m_ossyncpublic.aossyncflag[iFlagIndex].vi64ManualReset != 0 ||
            m_ossyncpublic.aossyncflag[iFlagIndex].vu64Mutex != 0)
        {
          sw.WriteLine(iFlagIndex.ToString("00") + " u64OsSyncType......." + (OsSyncType)m_ossyncpublic.aossyncflag[iFlagIndex].u64OsSyncType);
          sw.WriteLine(iFlagIndex.ToString("00") + " szName.............." + m_ossyncpublic.aossyncflag[iFlagIndex].szName);
          sw.WriteLine(iFlagIndex.ToString("00") + " u64ReferenceCount..." + m_ossyncpublic.aossyncflag[iFlagIndex].u64ReferenceCount);
          sw.WriteLine(iFlagIndex.ToString("00") + " vi64Condition......." + m_ossyncpublic.aossyncflag[iFlagIndex].vi64Condition);
          sw.WriteLine(iFlagIndex.ToString("00") + " vi64ManualReset....." + m_ossyncpublic.aossyncflag[iFlagIndex].vi64ManualReset);
          sw.WriteLine(iFlagIndex.ToString("00") + " vu64Mutex..........." + m_ossyncpublic.aossyncflag[iFlagIndex].vu64Mutex);
          sw.WriteLine("");
        }
      }

      sw.WriteLine("OsSyncPrivate");
      sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
      // Bytes are written as two hex digits each, for example 10 as 0a.
      sw.Write("pthreadmutext..........");
      for (int i = 0; i < SIZEOF_PTHREAD_MUTEX_T_LINUX; i += 1)
      {
        sw.Write("{0:x2} ", ossyncprivate.pthreadmutext[i]);
      }
      sw.WriteLine("");
      sw.Write("pthreadcondt...........");
      for (int i = 0; i < SIZEOF_PTHREAD_COND_T_LINUX; i += 1)
      {
        sw.Write("{0:x2} ", ossyncprivate.pthreadcondt[i]);
      }
      sw.WriteLine("");

      sw.Close();
    }
      

    /// <summary>
    /// Writes a layout report of the shared structures to ossync.txt in the log directory, giving
    /// each field's offset and size as the marshaller sees them. By the FieldOffset values above,
    /// OsSyncObject is 56 bytes, OsSyncFlag 552, OsSyncPublic 5328, OsSyncPrivate 256 and
    /// OsSyncGroup 5584.
    /// </summary>
    public static void Dump()
    {
      if (OsCfg.IsWindows())
      {
        return;
      }

      {
        OsSyncGroup osyncgroup;

        String szFile;

        szFile = OsFile.PathAppend(OsCfg.GetLogDirectory(), "ossync.txt");

        StreamWriter sw;

        try
        {
          sw = new StreamWriter(szFile);
        }
        catch
        {
          Log.WriteMessage("unable to dump ossync.txt file...");
          return;
        }

        szFile              = OsFile.PathAppend(OsCfg.GetLogDirectory(), "ossync.map");

        OsMem osmem;
      
        osmem = new OsMem();
        // A 65536-byte temporary mapping, larger than one OsSyncGroup, is read back only to obtain
        // a struct with populated arrays. A default-constructed OsSyncGroup has null array fields,
        // which the indexing below cannot use. The mapping and its file are removed right after.
        IntPtr intptr = osmem.SharedAlloc(OsMem.OsSharedAlloc.CreateTemp, szFile, 65536, 0, 65536, OsMem.OsSharedLock.Never);


        osyncgroup          = (OsSyncGroup)OsMem.StructureRead(typeof(OsSyncGroup), intptr, 0);

        osmem.Free();

        File.Delete(szFile);
        
        sw.WriteLine("OsSyncObject(" + Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0]) + ")");
        sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        sw.WriteLine("u64OsSyncMode........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64OsSyncMode"),       Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64OsSyncMode));
        sw.WriteLine("u64Pid...............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64Pid"),            Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64Pid));
        sw.WriteLine("u64Tid...............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64Tid"),            Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64Tid));
        sw.WriteLine("u64PidTime...........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64PidTime"),        Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64PidTime));
        sw.WriteLine("u64TidTime...........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64TidTime"),        Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64TidTime));
        sw.WriteLine("u64Object............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64Object"),         Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64Object));
        sw.WriteLine("u64FlagIndex.........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncobject[0].GetType(), "u64FlagIndex"),      Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0].u64FlagIndex));
        sw.WriteLine("");

        sw.WriteLine("OsSyncFlag(" + Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0]) + ")");
        sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        sw.WriteLine("u64OsSyncType........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "u64OsSyncType"),      Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0].u64OsSyncType));
        // szName is a string field, so its width is reported as OS_MAX_PATH rather than measured.
        sw.WriteLine("szName...............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "szName"),             OS_MAX_PATH);
        sw.WriteLine("u64ReferenceCount....{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "u64ReferenceCount"), Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0].u64ReferenceCount));
        sw.WriteLine("vi64Condition........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "vi64Condition"),      Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0].vi64Condition));
        sw.WriteLine("vi64ManualReset......{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "vi64ManualReset"),    Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0].vi64ManualReset));
        sw.WriteLine("vu64Mutex............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.aossyncflag[0].GetType(), "vu64Mutex"),          Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0].vu64Mutex));
        sw.WriteLine("");

        sw.WriteLine("OsSyncPublic(" + Marshal.SizeOf(osyncgroup.ossyncpublic) + ")");
        sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        sw.WriteLine("u64Size..............{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.GetType(), "u64Size"),          Marshal.SizeOf(osyncgroup.ossyncpublic.u64Size));
        sw.WriteLine("u64OsSyncStruct......{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncpublic.GetType(), "u64OsSyncStruct"),  Marshal.SizeOf(osyncgroup.ossyncpublic.u64OsSyncStruct));
        // Arrays are reported as total bytes followed by [count][element size]; for example, the
        // object table gives 896 [16][56].
        sw.WriteLine("aossyncobject........{0,5:d} {1,5:d} [{2:d}][{3:d}]", Marshal.OffsetOf(osyncgroup.ossyncpublic.GetType(), "aossyncobject"), osyncgroup.ossyncpublic.aossyncobject.GetLength(0) * Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0]), osyncgroup.ossyncpublic.aossyncobject.GetLength(0), Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncobject[0]));
        sw.WriteLine("aossyncflag..........{0,5:d} {1,5:d} [{2:d}][{3:d}]", Marshal.OffsetOf(osyncgroup.ossyncpublic.GetType(), "aossyncflag"),  osyncgroup.ossyncpublic.aossyncflag.GetLength(0) * Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0]), osyncgroup.ossyncpublic.aossyncflag.GetLength(0), Marshal.SizeOf(osyncgroup.ossyncpublic.aossyncflag[0]));
        sw.WriteLine("");

        sw.WriteLine("OsSyncPrivate(" + Marshal.SizeOf(osyncgroup.ossyncprivate) + ")");
        sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        sw.WriteLine("pthreadmutext........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncprivate.GetType(), "pthreadmutext"), osyncgroup.ossyncprivate.pthreadmutext.GetLength(0) * Marshal.SizeOf(osyncgroup.ossyncprivate.pthreadmutext[0]));
        sw.WriteLine("pthreadcondt.........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.ossyncprivate.GetType(), "pthreadcondt"), osyncgroup.ossyncprivate.pthreadcondt.GetLength(0) * Marshal.SizeOf(osyncgroup.ossyncprivate.pthreadcondt[0]));
        sw.WriteLine("");

        sw.WriteLine("OsSyncGroup(" + Marshal.SizeOf(osyncgroup) + ")");
        sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        sw.WriteLine("ossyncpublic.........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.GetType(), "ossyncpublic"), Marshal.SizeOf(osyncgroup.ossyncpublic));
        sw.WriteLine("ossyncprivate........{0,5:d} {1,5:d}", Marshal.OffsetOf(osyncgroup.GetType(), "ossyncprivate"), Marshal.SizeOf(osyncgroup.ossyncprivate));
        sw.Close();
        sw = null;
      }
    }
  }
}
