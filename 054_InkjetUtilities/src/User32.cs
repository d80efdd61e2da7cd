/*
 * Declares the native DestroyIcon call that frees shell icon handles.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Utilities
{
    public class User32
    {
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int DestroyIcon(IntPtr hIcon);
    }
}
