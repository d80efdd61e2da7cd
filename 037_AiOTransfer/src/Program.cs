/*
 * Starts a native helper with an OS version and a path from the command line, then keeps the
 * process alive by polling its own top-level windows. The main loop and the enumeration callback
 * share m_TransferWindowHandle: the callback sets it, and each round the loop reads and clears it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using Inkjet.Diagnostics.Logging;

namespace AiOTransfer
{
    static class Program
    {
        [DllImport("user32.dll")]
        static extern int EnumWindows(EnumWindowsCallBackDelegate callback, int lParam);
        private delegate bool EnumWindowsCallBackDelegate(IntPtr hwnd, int lParam);

        [DllImport("StartWiaMgr.dll")]
        static extern int StartWiaMgr(int osVersion, string strPath);

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        /// <summary>
        /// Holds the first window owned by this process, as set by EnumWindowsCallBack; zero means
        /// the latest enumeration found none.
        /// </summary>
        static IntPtr m_TransferWindowHandle = IntPtr.Zero;

        [STAThread]
        static void Main(string[] args)
        {
            // Exactly two arguments are required; any other count exits at once.
            if (2 != args.Length)
                return;
            Logger.Log(args[0] + "  " + args[1]);
            int osVersion = Int32.Parse(args[0]);
            StartWiaMgr(osVersion, args[1]);
            int processID = Process.GetCurrentProcess().Id;
            Logger.Log("AiOTransfer PID = " + processID);
            IntPtr handle;
            // Polls every 100 ms until a window appears, then every 5 s while it persists, and
            // exits after the first 5 s round that finds none.
            do
            {
                handle = m_TransferWindowHandle;
                m_TransferWindowHandle = IntPtr.Zero;

                if (handle != IntPtr.Zero)
                {
                    Logger.Log("AiOTransfer Main Window Handle = " + handle);
                }

                //tool may receive tool_exit message before the Transfer KS service is opened, so sleep 5s and test again, othrewise sleep 100ms
                int nSleepTime = (handle != IntPtr.Zero ? 5000 : 100);
                Thread.Sleep(nSleepTime);

                EnumWindows(new EnumWindowsCallBackDelegate(EnumWindowsCallBack), processID);

            } while ((handle == IntPtr.Zero) || (m_TransferWindowHandle != IntPtr.Zero)); 
        }

        private static bool EnumWindowsCallBack(IntPtr hwnd, int lParam)
        {
            int pid;
            GetWindowThreadProcessId(hwnd, out pid);

            if (lParam == pid)
            {
                //this will be the tool main window handle
                m_TransferWindowHandle = hwnd;
                // Returning false stops the enumeration at the first matching window.
                return false;
            }
            return true;
        }
    }
}
