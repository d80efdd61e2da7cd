namespace Inkjet.Utilities
{
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using Inkjet.Diagnostics.Logging;

  /// <summary>
  /// Starts a program from a full command line (quoted path, then arguments) for the automation
  /// timers: in the signed-in user's session, or elevated for the installer. There is a single
  /// session here, so both start the program directly and report its process id.
  /// </summary>
  public static class ApplicationLoader
  {
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESS_INFORMATION
    {
      public IntPtr hProcess;
      public IntPtr hThread;
      public uint dwProcessId;
      public uint dwThreadId;
    }

    public static bool StartProcessAsCurrentUser(string commandLine, out PROCESS_INFORMATION procInfo)
    {
      return Start(commandLine, out procInfo);
    }

    public static bool StartProcessAndBypassUAC(string commandLine, out PROCESS_INFORMATION procInfo)
    {
      return Start(commandLine, out procInfo);
    }

    private static bool Start(string commandLine, out PROCESS_INFORMATION procInfo)
    {
      procInfo = new PROCESS_INFORMATION();
      string line = commandLine.Trim();
      string path;
      string arguments;
      if (line.StartsWith("\""))
      {
        int end = line.IndexOf('"', 1);
        path = line.Substring(1, end - 1);
        arguments = line.Substring(end + 1).Trim();
      }
      else
      {
        int space = line.IndexOf(' ');
        path = space < 0 ? line : line.Substring(0, space);
        arguments = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
      }
      try
      {
        Process process = Process.Start(path, arguments);
        procInfo.dwProcessId = (uint)process.Id;
        return true;
      }
      catch (Exception ex)
      {
        LoggerManager.Write(ex, LogLevel.Error, typeof(ApplicationLoader));
        return false;
      }
    }
  }
}
