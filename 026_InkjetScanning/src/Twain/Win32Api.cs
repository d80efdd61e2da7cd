using System;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    /// <summary>
    /// The Win32 calls the TWAIN code needs: global memory for containers and the message
    /// position and time for DSEvent.
    /// </summary>
    internal static class Win32Api
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalAlloc(GlobalMemoryFlags flags, int size);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalFree(IntPtr handle);

        [DllImport("user32.dll")]
        public static extern int GetMessagePos();

        [DllImport("user32.dll")]
        public static extern int GetMessageTime();
    }

    /// <summary>
    /// The Win32 MSG structure handed to the source in TW_EVENT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowsMessage
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        public int x;
        public int y;
    }
}
