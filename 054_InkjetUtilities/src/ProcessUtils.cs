namespace Inkjet.Utilities
{
  using System;
  using System.Diagnostics;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Security;
  using System.Security.Principal;
  using System.Text;
  using Inkjet.Configuration;
  using Inkjet.Diagnostics.Logging;
  using Microsoft.Win32;

  /// <summary>
  /// Contains methods to launch a process as the current logged in user.
  /// </summary>
  public class ProcessUtils
  {
    /// <summary>
    /// Raw Win32 access rights passed to the imports below.
    /// </summary>
    public const int TOKEN_DUPLICATE = 2;
    public const int TOKEN_QUERY = 8;
    public const int TOKEN_IMPERSONATE = 4;
    public const int KEY_QUERY_VALUE = 1;
    /// <summary>
    /// Selects the 32-bit view of the registry. GetHomeCenterIpcIdFromService opens its key with
    /// this view.
    /// </summary>
    public const int KEY_WOW64_32KEY = 512;
    public const int KEY_WOW64_64KEY = 256;

    /// <summary>
    /// The enum defining the flags that are used by CreateProcessAsUser method
    /// </summary>
    [Flags]
    private enum CREATION_FLAG : uint
    {
      /// <summary>
      /// The debug_process
      /// </summary>
      DEBUG_PROCESS = 0x00000001,
      /// <summary>
      /// The debug_only_this_process
      /// </summary>
      DEBUG_ONLY_THIS_PROCESS = 0x00000002,
      /// <summary>
      /// The create_suspended
      /// </summary>
      CREATE_SUSPENDED = 0x00000004,
      /// <summary>
      /// The detached_process
      /// </summary>
      DETACHED_PROCESS = 0x00000008,
      /// <summary>
      /// The create_new_console
      /// </summary>
      CREATE_NEW_CONSOLE = 0x00000010,
      /// <summary>
      /// The normal_priority_class
      /// </summary>
      NORMAL_PRIORITY_CLASS = 0x00000020,
      /// <summary>
      /// The idle_priority_class
      /// </summary>
      IDLE_PRIORITY_CLASS = 0x00000040,
      /// <summary>
      /// The high_priority_class
      /// </summary>
      HIGH_PRIORITY_CLASS = 0x00000080,
      /// <summary>
      /// The realtime_priority_class
      /// </summary>
      REALTIME_PRIORITY_CLASS = 0x00000100,
      /// <summary>
      /// The create_new_process_group
      /// </summary>
      CREATE_NEW_PROCESS_GROUP = 0x00000200,
      /// <summary>
      /// The create_unicode_environment
      /// </summary>
      CREATE_UNICODE_ENVIRONMENT = 0x00000400,
      /// <summary>
      /// The create_separate_wow_vdm
      /// </summary>
      CREATE_SEPARATE_WOW_VDM = 0x00000800,
      /// <summary>
      /// The create_shared_wow_vdm
      /// </summary>
      CREATE_SHARED_WOW_VDM = 0x00001000,
      /// <summary>
      /// The create_forcedos
      /// </summary>
      CREATE_FORCEDOS = 0x00002000,
      /// <summary>
      /// The below_normal_priority_class
      /// </summary>
      BELOW_NORMAL_PRIORITY_CLASS = 0x00004000,
      /// <summary>
      /// The above_normal_priority_class
      /// </summary>
      ABOVE_NORMAL_PRIORITY_CLASS = 0x00008000,
      /// <summary>
      /// The stack_size_param_is_a_reservation
      /// </summary>
      STACK_SIZE_PARAM_IS_A_RESERVATION = 0x00010000,
      /// <summary>
      /// The create_breakaway_from_job
      /// </summary>
      CREATE_BREAKAWAY_FROM_JOB = 0x01000000,
      /// <summary>
      /// The create_preserve_code_authz_level
      /// </summary>
      CREATE_PRESERVE_CODE_AUTHZ_LEVEL = 0x02000000,
      /// <summary>
      /// The create_default_error_mode
      /// </summary>
      CREATE_DEFAULT_ERROR_MODE = 0x04000000,
      /// <summary>
      /// The create_no_window
      /// </summary>
      CREATE_NO_WINDOW = 0x08000000,
      /// <summary>
      /// The profile_user
      /// </summary>
      PROFILE_USER = 0x10000000,
      /// <summary>
      /// The profile_kernel
      /// </summary>
      PROFILE_KERNEL = 0x20000000,
      /// <summary>
      /// The profile_server
      /// </summary>
      PROFILE_SERVER = 0x40000000
    }

    /// <summary>
    /// Describes how a window should be shown during process initialization.
    /// </summary>
    public enum SHOW_WINDOW : short
    {
      /// <summary>
      /// The show on monitor containing the mouse pointer.
      /// </summary>
      Show = 5
    }

    /// <summary>
    /// The enum defining the flags that are passed in the CreateProcessAsUser method
    /// </summary>
    [Flags]
    private enum ACCESS_TYPE : uint
    {
      /// <summary>
      /// The generic_all
      /// </summary>
      GENERIC_ALL = 0x10000000U,
      /// <summary>
      /// The maximum_allowed
      /// </summary>
      MAXIMUM_ALLOWED = 0x02000000U
    }

    /// <summary>
    /// The enum defining the flags that are passed to the CreateProcessAsUser method
    /// </summary>
    [Flags]
    private enum TOKEN_FLAG : uint
    {
      /// <summary>
      /// These values match the Win32 token access rights bit for bit.
      /// </summary>
      TOKEN_ASSIGN_PRIMARY = 0x1,
      TOKEN_DUPLICATE = 0x2,
      TOKEN_IMPERSONATE = 0x4,
      TOKEN_QUERY = 0x8,
      TOKEN_QUERY_SOURCE = 0x10,
      TOKEN_ADJUST_PRIVILEGES = 0x20,
      TOKEN_ADJUST_GROUPS = 0x40,
      TOKEN_ADJUST_DEFAULT = 0x80,
      TOKEN_ADJUST_SESSIONID = 0x100
    }

    /// <summary>
    /// For duplicating Token
    /// </summary>
    private enum SECURITY_IMPERSONATION_LEVEL
    {
      /// <summary>
      /// The order matters. Win32 expects these levels as 0 to 3 in this sequence.
      /// </summary>
      SecurityAnonymous,
      SecurityIdentification,
      SecurityImpersonation,
      SecurityDelegation
    }

    /// <summary>
    /// For duplicating Token
    /// </summary>
    private enum TOKEN_TYPE
    {
      /// <summary>
      /// Win32 numbers these as primary 1 and impersonation 2.
      /// </summary>
      TokenPrimary = 1,
      TokenImpersonation
    }

    /// <summary>
    /// For CreateProcess
    /// </summary>
    private struct PROCESS_INFORMATION
    {
      /// <summary>
      /// Process
      /// </summary>
      public IntPtr hProcess;

      /// <summary>
      /// Thread
      /// </summary>
      public IntPtr hThread;

      /// <summary>
      /// ProcessId
      /// </summary>
      public uint dwProcessId;

      /// <summary>
      /// ThreadId
      /// </summary>
      public uint dwThreadId;
    }

    /// <summary>
    /// Profile information
    /// </summary>
    private struct PROFILEINFO
    {
      /// <summary>
      /// Size
      /// </summary>
      public int dwSize;

      /// <summary>
      /// Flags
      /// </summary>
      public int dwFlags;

      /// <summary>
      /// UserName
      /// </summary>
      public string lpUserName;

      /// <summary>
      /// UserProfile
      /// </summary>
      public string lpProfilePath;

      /// <summary>
      /// DefaultPath
      /// </summary>
      public string lpDefaultPath;

      /// <summary>
      /// ServerName
      /// </summary>
      public string lpServerName;

      /// <summary>
      /// PolicyPath;
      /// </summary>
      public string lpPolicyPath;

      /// <summary>
      /// Token
      /// </summary>
      public IntPtr hProfile;
    };

    /// <summary>
    /// Security attributes to pass to Create Process
    /// </summary>
    private struct SECURITY_ATTRIBUTES
    {
      /// <summary>
      /// Length
      /// </summary>
      public int Length;

      /// <summary>
      /// Security descriptor
      /// </summary>
      public IntPtr lpSecurityDescriptor;

      /// <summary>
      /// Inherit handle flags
      /// </summary>
      public bool bInheritHandle;
    }

    /// <summary>
    /// Windows service Startup info, sent toCreateProcessAsUser
    /// </summary>
    private struct STARTUPINFO
    {
      /// <summary>
      /// cb
      /// </summary>
      public int cb;

      /// <summary>
      /// Reserved
      /// </summary>
      public string lpReserved;

      /// <summary>
      /// Desktop
      /// </summary>
      public string lpDesktop;

      /// <summary>
      /// Title
      /// </summary>
      public string lpTitle;

      /// <summary>
      /// X
      /// </summary>
      public uint dwX;

      /// <summary>
      /// Y
      /// </summary>
      public uint dwY;

      /// <summary>
      /// XSize
      /// </summary>
      public uint dwXSize;

      /// <summary>
      /// YSize
      /// </summary>
      public uint dwYSize;

      /// <summary>
      /// XCountChars
      /// </summary>
      public uint dwXCountChars;

      /// <summary>
      /// YCountChars
      /// </summary>
      public uint dwYCountChars;

      /// <summary>
      /// FillAttribute
      /// </summary>
      public uint dwFillAttribute;

      /// <summary>
      /// Flags
      /// </summary>
      public uint dwFlags;

      /// <summary>
      /// ShowWindow
      /// </summary>
      public short wShowWindow;

      /// <summary>
      /// cbReserved2
      /// </summary>
      public short cbReserved2;

      /// <summary>
      /// lpReserved2
      /// </summary>
      public IntPtr lpReserved2;

      /// <summary>
      /// hStdInput
      /// </summary>
      public IntPtr hStdInput;

      /// <summary>
      /// hStdOutput
      /// </summary>
      public IntPtr hStdOutput;

      /// <summary>
      /// hSTdError
      /// </summary>
      public IntPtr hStdError;
    }

    /// <summary>
    /// Closes the handle within the pointers provided
    /// </summary>
    /// <param name="handle">object to be closed</param>
    /// <returns>Returns true, if the handle successfully closed. False otherwise.</returns>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern bool CloseHandle(IntPtr handle);

    /// <summary>
    /// Creates process as a user
    /// </summary>
    /// <param name="hToken">Token to launch the process</param>
    /// <param name="lpApplicationName">Application name</param>
    /// <param name="lpCommandLine">Command line to launch the process</param>
    /// <param name="lpProcessAttributes">Process attributes</param>
    /// <param name="lpThreadAttributes">Thread attributes</param>
    /// <param name="bInheritHandle">Flag used for inheriting handle</param>
    /// <param name="dwCreationFlags">Flag used for creation</param>
    /// <param name="lpEnvironment">Environment where process is to be launched</param>
    /// <param name="lpCurrentDirectory">Working directory</param>
    /// <param name="lpStartupInfo">Startup information</param>
    /// <param name="lpProcessInformation">Process information</param>
    /// <returns> Process launch status</returns>
    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern bool CreateProcessAsUserW(IntPtr hToken, string lpApplicationName, StringBuilder lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandle, int dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

    /// <summary>
    /// Creates process as a user
    /// </summary>
    /// <param name="hToken">Token to launch the process</param>
    /// <param name="lpApplicationName">Application name</param>
    /// <param name="lpCommandLine">Command line to launch the process</param>
    /// <param name="lpProcessAttributes">Process attributes</param>
    /// <param name="lpThreadAttributes">Thread attributes</param>
    /// <param name="bInheritHandle">Flag used for inheriting handle</param>
    /// <param name="dwCreationFlags">Flag used for creation</param>
    /// <param name="lpEnvironment">Environment where process is to be launched</param>
    /// <param name="lpCurrentDirectory">Working directory</param>
    /// <param name="lpStartupInfo">Startup information</param>
    /// <param name="lpProcessInformation">Process information</param>
    /// <returns> Process launch status</returns>
    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, StringBuilder lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandle, int dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

    /// <summary>
    /// Creates process as a user
    /// </summary>
    /// <param name="hToken">Token to launch the process</param>
    /// <param name="lpApplicationName">Application name</param>
    /// <param name="lpCommandLine">Command line to launch the process</param>
    /// <param name="lpProcessAttributes">Process attributes</param>
    /// <param name="lpThreadAttributes">Thread attributes</param>
    /// <param name="bInheritHandle">Flag used for inheriting handle</param>
    /// <param name="dwCreationFlags">Flag used for creation</param>
    /// <param name="lpEnvironment">Environment where process is to be launched</param>
    /// <param name="lpCurrentDirectory">Working directory</param>
    /// <param name="lpStartupInfo">Startup information</param>
    /// <param name="lpProcessInformation">Process information</param>
    /// <returns> Process launch status</returns>
    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, StringBuilder lpCommandLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandle, int dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

    /// <summary>
    /// Duplicates token for the logged in user
    /// </summary>
    /// <param name="ExistingTokenHandle">Handle to the existing token from which duplicate needs to be created</param>
    /// <param name="dwDesiredAccess">Access flags for the duplicate token</param>
    /// <param name="lpThreadAttributes">Thread attributes</param>
    /// <param name="TokenType">Type of the token</param>
    /// <param name="ImpersonationLevel">Level of impersonation</param>
    /// <param name="DuplicateTokenHandle">Handle for the duplicate token</param>
    /// <returns> status of duplication</returns>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool DuplicateTokenEx(IntPtr ExistingTokenHandle, uint dwDesiredAccess, ref SECURITY_ATTRIBUTES lpThreadAttributes, int TokenType, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle);

    /// <summary>
    /// Duplicates token for the logged in user
    /// </summary>
    /// <param name="ExistingTokenHandle">Handle to the existing token from which duplicate needs to be created</param>
    /// <param name="dwDesiredAccess">Access flags for the duplicate token</param>
    /// <param name="lpThreadAttributes">Thread attributes</param>
    /// <param name="TokenType">Type of the token</param>
    /// <param name="ImpersonationLevel">Level of impersonation</param>
    /// <param name="DuplicateTokenHandle">Handle for the duplicate token</param>
    /// <returns> status of duplication</returns>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool DuplicateTokenEx(IntPtr ExistingTokenHandle, uint dwDesiredAccess, IntPtr lpThreadAttributes, int TokenType, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle);

    /// <summary>
    /// Imports a token for a logged in user, to the caller thread's token
    /// </summary>
    /// <param name="hToken">Handle for the token to import</param>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

    /// <summary>
    /// Loads profile for the logged in user
    /// </summary>
    /// <param name="hToken">Token for load operation</param>
    /// <param name="lpProfileInfo">Profile information</param>
    /// <returns> Load status</returns>
    [DllImport("userenv.dll", SetLastError = true)]
    private static extern bool LoadUserProfile(IntPtr hToken, ref PROFILEINFO lpProfileInfo);

    /// <summary>
    /// Unloads the prodile
    /// </summary>
    /// <param name="hToken">Token to be unloaded</param>
    /// <param name="hProfile">Profile to be unloaded</param>
    /// <returns> Status of unloading</returns>
    [DllImport("userenv.dll", SetLastError = true)]
    private static extern bool UnloadUserProfile(IntPtr hToken, IntPtr hProfile);

    /// <summary>
    /// Creates envrionment block
    /// </summary>
    /// <param name="lpEnvironment">Environment variable created</param>
    /// <param name="hToken">Token used</param>
    /// <param name="bInherit">FLag used for inheriting</param>
    /// <returns> Creation status</returns>
    [DllImport("userenv.dll", SetLastError = true)]
    private static extern bool CreateEnvironmentBlock(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

    /// <summary>
    /// Destroys envrionment block
    /// </summary>
    /// <param name="lpEnvironment">Environment variable created</param>
    /// <returns> Creation status</returns>
    [DllImport("userenv.dll", SetLastError = true)]
    private static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

    /// <summary>
    /// Reverts thread context back to self
    /// </summary>
    /// <returns> Revert status</returns>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool RevertToSelf();

    /// <summary>
    /// To get user Profile
    /// </summary>
    /// <param name="hToken">token</param>
    /// <param name="lpProfileDir">User profile path</param>
    /// <param name="lpcchSize">Size of path</param>
    /// <returns> Execution status</returns>
    [DllImport("userenv.dll", SetLastError = true)]
    private static extern bool GetUserProfileDirectory(IntPtr hToken, StringBuilder lpProfileDir, [MarshalAs(UnmanagedType.U4)] ref int lpcchSize);


    /// <summary>
    /// The hive is taken as a raw handle value. This lets a loaded profile handle be passed by
    /// casting it to RegistryHive. The Win32 error comes back as the return value, not through the
    /// last error.
    /// </summary>
    [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
    internal static extern int RegOpenKeyEx(
        RegistryHive hKey,
        string subKey,
        uint options,
        int sam,
        out IntPtr phkResul);

    /// <summary>
    /// Gives the Terminal Services session of a process id. It is used to pick the explorer process
    /// in the active session.
    /// </summary>
    [DllImport("Kernel32.dll")]
    public static extern bool ProcessIdToSessionId(
        uint dwProcessId,
        out uint pSessionId);

    /// <summary>
    /// Opens the access token of a process handle. The handle must carry rights to query the
    /// process.
    /// </summary>
    [DllImport("advapi32", SetLastError = true), SuppressUnmanagedCodeSecurity]
    public static extern bool OpenProcessToken(
        IntPtr ProcessHandle, // handle to process
        int DesiredAccess,    // desired access to process
        ref IntPtr TokenHandle // handle to open access token
        );

    /// <summary>
    /// Wraps a raw HKEY in the framework's internal SafeRegistryHandle through reflection, because
    /// that type has no public constructor. The true argument makes the wrapper own the key and
    /// close it when released. This relies on the non-public constructor of the .NET Framework
    /// type.
    /// </summary>
    private static SafeHandle CreateRegistrySafeHandle(IntPtr inHandle)
    {
      var coreLib = typeof(SafeHandle).Assembly;
      var safeHandleType = coreLib.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
      var safeHandle = (SafeHandle)Activator.CreateInstance(safeHandleType,
                                                           BindingFlags.Instance | BindingFlags.NonPublic,
                                                           null, new object[] { inHandle, true }, null);

      return safeHandle;
    }

    /// <summary>
    /// Launches a process as the current user.
    /// </summary>
    /// <param name="path">The path to the executable.</param>
    /// <param name="arguments">The arguments to pass to the executable.</param>
    public static void LaunchProcessAsCurrentUser(string path, string arguments)
    {
      // Meant to be called from a service. It takes the token of the user at the physical console,
      // or failing that an explorer token from the first active session. It then starts the
      // program on that user's desktop with that user's environment. Each failed step throws
      // ApplicationException with the Win32 error as eight hex digits.
      var hUserTokenDup = new IntPtr(0);
      var hPToken = new IntPtr(0);

      // Invoke API calls to get the Logged-in user credentials to launch

      // the process in the proper session.
      bool result = true;

      SECURITY_ATTRIBUTES processAttributes;
      processAttributes = new SECURITY_ATTRIBUTES();

      string commandLine;
      // The path is always quoted so that spaces in it are not split into arguments. For example,
      // path C:\Program Files\a.exe with arguments "-x" gives "\"C:\Program Files\a.exe\" -x".
      // Null arguments give the quoted path alone.
      if (arguments == null)
      {
        commandLine = string.Format("\"{0}\"", path);
      }
      else
      {
        commandLine = string.Format("\"{0}\" {1}", path, arguments);
      }

      processAttributes.Length = Marshal.SizeOf(processAttributes);

      // The session attached to the physical console. WTSQueryUserToken fails when nobody is
      // signed in there or when the caller lacks the privilege a service account holds.
      int _sessionId = TerminalServices.WTSGetActiveConsoleSessionId();

      result = TerminalServices.WTSQueryUserToken(_sessionId, out hPToken);


      // The explorer-based fallback is tried only when the console query failed.
      if (!result && !GetCurrentUserToken(out hPToken))
      {
        throw new ApplicationException("GetCurrentUserToken failed");
      }

      // Invoke DuplicateTokenEx API to create a primary token for creating the new process
      result = DuplicateTokenEx(
                                hPToken,
                                (uint)ACCESS_TYPE.GENERIC_ALL,
                                ref processAttributes,
                                (int)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification,
                                (int)TOKEN_TYPE.TokenPrimary,
                                ref hUserTokenDup);

      // Check if the duplicate token operation failed and Close the token handle if it opened

      if (!result)
      {
        throw new ApplicationException("DuplicateTokenEx failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      // The original token is no longer needed once it has been duplicated. It is zeroed afterward
      // so it is not used again.
      result = CloseHandle(hPToken);

      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      hPToken = IntPtr.Zero;

      // Invoke API to get the environment variables required for the newly created process
      IntPtr pEnv;
      pEnv = new IntPtr(0);
      // The block is built from the user's token, so the child sees that user's profile variables
      // rather than the service's.
      result = CreateEnvironmentBlock(ref pEnv, hUserTokenDup, true);

      // Check if API to retrieve environment variable failed and return failure if the operation failed
      if (!result)
      {
        throw new ApplicationException("CreateEnvironmentBlock failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }


      // Set the startup information of the newly created process to the interactive desktop of the console
      STARTUPINFO startupInfo;
      startupInfo = new STARTUPINFO();
      // cb must hold the structure size, or the API rejects the structure.
      startupInfo.cb = Marshal.SizeOf(startupInfo);
      startupInfo.lpDesktop = "";
      startupInfo.wShowWindow = (short)SHOW_WINDOW.Show;

      // This structure will be populated by the create process API
      PROCESS_INFORMATION processInformation;
      // CREATE_UNICODE_ENVIRONMENT is required because CreateEnvironmentBlock returns a Unicode
      // block. The command line goes in a StringBuilder because CreateProcessAsUser may write into
      // that buffer, and the buffer has room for 512 characters.
      processInformation = new PROCESS_INFORMATION();

      // Invoke CreateProcessAsUser API for creating new process using the specified token


      result = CreateProcessAsUser(
                                   hUserTokenDup,
                                   null,
                                   new StringBuilder(commandLine, 512),
                                   IntPtr.Zero,
                                   IntPtr.Zero,
                                   false,
                                   (int)(CREATION_FLAG.DETACHED_PROCESS | CREATION_FLAG.CREATE_UNICODE_ENVIRONMENT),
                                   pEnv,
                                   null,
                                   ref startupInfo,
                                   out processInformation);

      // Check if the creation of the new process failed and bail out if it failed
      if (!result)
      {
        throw new ApplicationException("CreateProcessAsUser failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      // The returned process and thread handles belong to the caller and must be closed. Closing
      // them does not stop the child.
      CloseHandle(processInformation.hProcess);
      CloseHandle(processInformation.hThread);

      // The block can be freed once the process has started, because the child keeps its own copy
      // of the environment.
      if (pEnv != IntPtr.Zero)
      {
        result = DestroyEnvironmentBlock(pEnv);

        if (!result)
        {
          throw new ApplicationException("DestroyEnvironmentBlock failed with " + Marshal.GetLastWin32Error().ToString("X8"));
        }
      }

      // The duplicated token is closed last, after everything that needed it has run.
      result = CloseHandle(hUserTokenDup);

      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }
    }

    public static string GetCurrentUserName()
    {
      var currentUser = string.Empty;
      var hUserToken = new IntPtr(0);
      var hUserTokenDup = new IntPtr(0);

      // Invoke API to get the Current User Token
      bool result = true;

      SECURITY_ATTRIBUTES processAttributes;
      processAttributes = new SECURITY_ATTRIBUTES();
      processAttributes.Length = Marshal.SizeOf(processAttributes);

      int _sessionId = TerminalServices.WTSGetActiveConsoleSessionId();
      result = TerminalServices.WTSQueryUserToken(_sessionId, out hUserToken);

      if (!result && !GetCurrentUserToken(out hUserToken))
      {
        throw new ApplicationException("GetCurrentUserToken failed");
      }

      // Invoke DuplicateTokenEx API to create a primary token for creating the new process
      result = DuplicateTokenEx(
                                hUserToken,
                                (uint)ACCESS_TYPE.GENERIC_ALL,
                                ref processAttributes,
                                (int)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification,
                                (int)TOKEN_TYPE.TokenPrimary,
                                ref hUserTokenDup);


      // Check if the duplicate token operation failed and Close the token handle if it opened
      if (!result)
      {
        throw new ApplicationException("DuplicateTokenEx failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      result = CloseHandle(hUserToken);
      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      hUserToken = IntPtr.Zero;

      // WindowsIdentity keeps its own copy of the token, so Name can still be read after the
      // duplicate is closed below.
      var identityPrim = new WindowsIdentity(hUserTokenDup);

      currentUser = identityPrim.Name;

      result = CloseHandle(hUserTokenDup);
      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }
      // Invariant lower case, so comparisons of the result do not depend on the culture of the
      // service account.
      return currentUser.ToLowerInvariant();

    }

    /// <summary>
    /// Loads the console user's profile and reads the HomeCenterIpcId value from the configured key
    /// in that user's hive. The value is returned as decimal text, and "0" is returned when the
    /// value is absent. Failures of the token or profile steps throw ApplicationException.
    /// </summary>
    public static string GetHomeCenterIpcIdFromService()
    {
      var homeCenterIpcId = string.Empty;
      var hUserToken = new IntPtr(0);
      var hUserTokenDup = new IntPtr(0);

      // Invoke API to get the Current User Token
      bool result = true;

      SECURITY_ATTRIBUTES processAttributes;
      processAttributes = new SECURITY_ATTRIBUTES();
      processAttributes.Length = Marshal.SizeOf(processAttributes);

      int _sessionId = TerminalServices.WTSGetActiveConsoleSessionId();
      result = TerminalServices.WTSQueryUserToken(_sessionId, out hUserToken);

      if (!result && !GetCurrentUserToken(out hUserToken))
      {
        throw new ApplicationException("GetCurrentUserToken failed");
      }

      // Invoke DuplicateTokenEx API to create a primary token for creating the new process
      result = DuplicateTokenEx(
                                hUserToken,
                                (uint)ACCESS_TYPE.GENERIC_ALL,
                                ref processAttributes,
                                (int)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification,
                                (int)TOKEN_TYPE.TokenPrimary,
                                ref hUserTokenDup);


      // Check if the duplicate token operation failed and Close the token handle if it opened
      if (!result)
      {
        throw new ApplicationException("DuplicateTokenEx failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      result = CloseHandle(hUserToken);
      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      hUserToken = IntPtr.Zero;

      var identityPrim = new WindowsIdentity(hUserTokenDup);

      var profileInfo = new PROFILEINFO();
      // dwSize must hold the structure size, or LoadUserProfile rejects the structure.
      profileInfo.dwSize = Marshal.SizeOf(profileInfo);
      profileInfo.lpUserName = identityPrim.Name;
      // LoadUserProfile needs the backup and restore privileges that a service account holds. On
      // success, hProfile holds the handle of the user's HKEY_CURRENT_USER hive.
      result = LoadUserProfile(hUserTokenDup, ref profileInfo);
      // Check if the Load profile failed and return if the operation failed
      if (!result)
      {
        throw new ApplicationException("LoadUserProfile failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }


      IntPtr key = new IntPtr();
      // The loaded hive handle is passed as the root key by casting it to RegistryHive.
      RegistryHive Root = (RegistryHive)(int)profileInfo.hProfile;
      String subKey = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);

      // Opens with query rights only, in the 32-bit registry view.
      RegOpenKeyEx(
          Root,
          subKey,
          0,
          KEY_QUERY_VALUE | KEY_WOW64_32KEY,
          out key);

      var regHandle = CreateRegistrySafeHandle(key);
      // Builds a managed RegistryKey over the handle through its non-public constructor. The
      // second argument marks the key as writable.
      var registryKey = (RegistryKey)Activator.CreateInstance(typeof(RegistryKey),
                                             BindingFlags.NonPublic | BindingFlags.Instance,
                                             null, new object[] { regHandle, true }, null);
      int temp = 0;
      if (registryKey.GetValue(@"HomeCenterIpcId") != null)
      {
        // The cast succeeds only for a REG_DWORD value; any other type throws
        // InvalidCastException.
        temp = (int)(registryKey.GetValue(@"HomeCenterIpcId"));
      }

      // For example, a DWORD of 42 gives "42", and a missing value gives "0".
      homeCenterIpcId = temp.ToString();
      // The profile is unloaded only after the read, because the hive must stay loaded while the
      // key is in use.
      result = UnloadUserProfile(hUserTokenDup, profileInfo.hProfile);
      if (!result)
      {
        throw new ApplicationException("UnloadUserProfile failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }


      result = CloseHandle(hUserTokenDup);
      if (!result)
      {
        throw new ApplicationException("CloseHandle failed with " + Marshal.GetLastWin32Error().ToString("X8"));
      }

      return homeCenterIpcId;

    }
    /// <summary>
    /// Gets the current user token associated with the current active session
    /// </summary>
    /// <param name="token">Token of the current user</param>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    public static bool GetCurrentUserToken(out IntPtr token)
    {
      // Finds the first session in the WTSActive state, then opens the token of an explorer
      // process running in that session. Any failure is logged and reported as false, with the
      // token set to zero.
      token = IntPtr.Zero;
      int sessionId = 0;

      // Invoke APIs to get the session Id for current active session
      bool result = true;

      try
      {
        IntPtr sessionInfo = IntPtr.Zero;
        int sessionCount = 0;
        IntPtr s = IntPtr.Zero;

        // Server handle zero means the local server. Reserved must be 0 and version must be 1.
        result = TerminalServices.WTSEnumerateSessions(s, 0, 1, ref sessionInfo, ref sessionCount);

        int dataSize = Marshal.SizeOf(typeof(TerminalServices.WTS_SESSION_INFO));
        // Entries are read one structure size apart, starting at the returned array.
        long current = sessionInfo.ToInt64();

        if (result)
        {
          for (int i = 0; i < sessionCount; i++)
          {
            var si = (TerminalServices.WTS_SESSION_INFO)Marshal.PtrToStructure((IntPtr)current, typeof(TerminalServices.WTS_SESSION_INFO));
            // A state of 0 is WTSActive. If no session is active, sessionId stays 0.
            if (si.State == 0) //WTSActive
            {
              sessionId = (int)si.SessionId;
              break;
            }
            else if (i == sessionCount)
            {
              throw new ApplicationException("Marshal.PtrToStructure failed with " + Marshal.GetLastWin32Error().ToString("X8"));
            }

            current += dataSize;
          }

          // The session array is allocated by the API and must be freed with WTSFreeMemory.
          TerminalServices.WTSFreeMemory(sessionInfo);
        }
        else
        {
          throw new ApplicationException("WTSEnumerateSessions failed with " + Marshal.GetLastWin32Error().ToString("X8"));
        }

        IntPtr hUserToken = IntPtr.Zero;
        // Only processes named explorer are considered. With several users signed in, the one in
        // the chosen session wins.
        Process[] expArray = Process.GetProcessesByName("explorer");
        foreach (Process proc in expArray)
        {
          uint expsid = 0;
          result = ProcessUtils.ProcessIdToSessionId((uint)proc.Id, out expsid);
          if (!result)
          {
            throw new ApplicationException("ProcessIdToSessionId failed with " + Marshal.GetLastWin32Error().ToString("X8"));
          }

          if (expsid == sessionId)
          {
            // The explorer's process handle is what the token is opened from. If no explorer
            // matched, the handle stays zero and OpenProcessToken fails below.
            hUserToken = proc.Handle;
            break;
          }
        }

        // Invoke API to get current user token
        result = ProcessUtils.OpenProcessToken(hUserToken, TOKEN_QUERY | TOKEN_IMPERSONATE | TOKEN_DUPLICATE, ref token);


        // The requested rights are 8, 4 and 2, that is query, impersonate and duplicate, as named
        // by the constants at the top of the class.
        if (!result)
        {
          throw new ApplicationException("OpenProcessToken failed with " + Marshal.GetLastWin32Error().ToString("X8"));
        }
      }
      catch (Exception ex)
      {
        // Every failure ends here, so callers only ever see false and never an exception.
        result = false;
        token = IntPtr.Zero;
        Logger.Log(typeof(ProcessUtils), ex);
      }

      return result;
    }

    /// <summary>
    /// Impersonates the current user to allow launching of process
    /// </summary>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    /// <summary>
    /// Whether the user logged on to the active session is an administrator.
    /// </summary>
    public static bool IsLoggedOnUserAdmin()
    {
      IntPtr token;
      if (!GetCurrentUserToken(out token))
      {
        return false;
      }

      try
      {
        return new WindowsPrincipal(new WindowsIdentity(token))
          .IsInRole(WindowsBuiltInRole.Administrator);
      }
      catch (Exception ex)
      {
        Logger.Log(typeof(ProcessUtils), ex);
        return false;
      }
      finally
      {
        CloseHandle(token);
      }
    }

    public static bool EnterCurrentUserContext()
    {
      // Impersonates the console user on the calling thread until QuitCurrentUserContext runs on
      // the same thread. The token handle is closed in finally whether or not impersonation
      // succeeded.
      var hToken = new IntPtr(0);
      try
      {
        if (!GetCurrentUserToken(out hToken))
        {
          return false;
        }

        if (!ImpersonateLoggedOnUser(hToken))
        {
          return false;
        }

        return true;
      }
      finally
      {
        if (hToken != IntPtr.Zero)
        {
          CloseHandle(hToken);
        }
      }
    }

    /// <summary>
    /// Reverts to the process default token
    /// </summary>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    public static bool QuitCurrentUserContext()
    {
      // Ends any impersonation on the calling thread and returns it to the service's own token.
      return RevertToSelf();
    }
  }
}
