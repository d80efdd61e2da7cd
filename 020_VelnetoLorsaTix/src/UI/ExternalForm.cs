using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Velneto.LorsaTix.OS;
using System.Security.Permissions ;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.UI
{
  /// <summary>
  /// This is a helper static class to start an application in our selected position
  /// </summary>
  class ExternalForm
  {
    /// <summary>
    /// The three fields together cache one wrapper per main window handle.
    /// </summary>
    static Process ms_process = null;
    static ExternalWindow ms_externalwindow = null;
    static IntPtr ms_intptr = IntPtr.Zero;
        /// <summary>
        /// IWin32Window for parenting a form
        /// </summary>
        private class ExternalWindow : IWin32Window

        {
            private IntPtr _hwnd;
            public ExternalWindow(IntPtr handle)
            {
                _hwnd = handle;
            }
            public IntPtr Handle
            {
                get
                {
                    return _hwnd;
                }
            }
        }

    
    /// <summary>
    /// Set the process id of the application we are calling
    /// </summary>
    /// <param name="a_iProcessId"></param>
    public static void ProcessId(int a_iProcessId)
    {
      try
      {
        ms_process = Process.GetProcessById(a_iProcessId);
      }
      catch (Exception e)
      {
        Log.WriteDebugMessage("Unable to get process id: " + e.Message);
      }
    }

    /// <summary>
    /// A DllImport to get the window rect of the application
    /// </summary>
    /// <param name="hWnd">parent window handle</param>
    /// <param name="lpRect">RECT tag</param>
    /// <returns>returns true if the function suceeds</returns>
    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

    /// <summary>
    /// The rectangle of a window in screen coordinates
    /// </summary>
    [Serializable]
    public struct RECT
    {
      public int Left;        // x position of upper-left corner
      public int Top;         // y position of upper-left corner
      public int Right;       // x position of lower-right corner
      public int Bottom;      // y position of lower-right corner
    }

    private const int GWL_HWNDPARENT = -8;

    /// <summary>
    /// With GWL_HWNDPARENT, SetWindowLong changes the window's owner and returns the previous one.
    /// </summary>
    [DllImport("user32.dll")] private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    /// <summary>
    /// Returns the previous owner wrapped, or null when not on Windows or when either argument is
    /// null.
    /// </summary>
    public static IWin32Window SetParent(IWin32Window a_iwin32window, IWin32Window a_iwin32windowParent)
    {
      if (!Environment.OSVersion.ToString().Contains("Microsoft Windows")) 
      {
        return null;
      }

      if (a_iwin32window == null || a_iwin32windowParent == null)
      {
        return null;
      }

      IntPtr iPrevParentHandle = (IntPtr)
        SetWindowLong(a_iwin32window.Handle, GWL_HWNDPARENT, (int)a_iwin32windowParent.Handle);
      return new ExternalWindow(iPrevParentHandle);

    }

    /// <summary>
    /// A window wrapper around the main window of the calling application
    /// </summary>
    public static IWin32Window IWin32Window
    {
      get
      {
        if (ms_process == null)
        {
          return null;
        }

        // The wrapper is rebuilt whenever the main window handle changes. It may wrap IntPtr.Zero
        // when the process has no main window.
        if (ms_externalwindow == null
         || ms_intptr != ms_process.MainWindowHandle) 
        {
          if (ms_externalwindow != null) 
          {
            ms_externalwindow = null;
          }

          ms_intptr = ms_process.MainWindowHandle;
          ms_externalwindow = new ExternalWindow(ms_intptr);
        }

        return ms_externalwindow;
      }
    }

    /// <summary>
    /// A point to the parent windows location on the screen
    /// </summary>
    public static Point Location
    {
      get
      {
        if ((ms_process == null) || 
            (ms_process.MainWindowHandle == IntPtr.Zero))
        {
          // With no process or no main window, the working area stands in for the parent.
          return SystemInformation.WorkingArea.Location;
        }

        if (!Environment.OSVersion.ToString().Contains("Microsoft Windows")) 
        {
          return SystemInformation.WorkingArea.Location;
        }

        try
        {
          RECT stRect = new RECT();
          // The return value of GetWindowRect is not checked. Only an exception falls back to the
          // working area.
          GetWindowRect(ms_process.MainWindowHandle, out stRect);
          return new Point(stRect.Left, stRect.Top);
        }
        catch
        {
          return SystemInformation.WorkingArea.Location;
        }
      }
    }

    /// <summary>
    /// A size object with the actual size of the parent window
    /// </summary>
    public static Size Size
    {
      get
      {
        if ((ms_process == null) || 
            (ms_process.MainWindowHandle == IntPtr.Zero))
        {
          return SystemInformation.WorkingArea.Size;
        }

        if (!Environment.OSVersion.ToString().Contains("Microsoft Windows")) 
        {
          return SystemInformation.WorkingArea.Size;
        }

        try
        {
          RECT stRect = new RECT();
          GetWindowRect(ms_process.MainWindowHandle, out stRect);
          // Adds 1 to each span. For example, Left 100 and Right 499 give a width of 400.
          return new Size(stRect.Right-stRect.Left+1, stRect.Bottom-stRect.Top+1);
        }
        catch
        {
          return SystemInformation.WorkingArea.Size;
        }
      }
    }
  }
}
