using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Inkjet.VideoPrinting.Controls
{
    public static class WinFormUtil
    {
        /// <summary>
        /// Passed to SetWindowPos as the insert-after handle so the window goes to the top of the
        /// z-order.
        /// </summary>
        private const int HWND_TOPMOST = -1;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOACTIVATE = 0x0010;
        private const int SWP_SHOWWINDOW = 0x0040;
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);

        private static void ShowWindowTopMost(IntPtr handle)
        {
            // With NOSIZE and NOMOVE the position and size arguments are ignored, and NOACTIVATE
            // leaves keyboard focus where it was.
            SetWindowPos(handle, new IntPtr(HWND_TOPMOST), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_SHOWWINDOW);
        }

        public static void SetVisibleNoActivate(Control control, bool visible)
        {
            if (visible)
            {
                // Raising the window before Visible is set makes it appear above other windows
                // without being activated.
                ShowWindowTopMost(control.Handle);
            }
            control.Visible = visible;
        }

        /// <summary>
        /// Gets an image resource embedded in an assembly
        /// </summary>
        /// <param name="name">The fully qualified resource name</param>
        /// <returns>An image or null on error</returns>
        public static Bitmap GetEmbeddedImageResource(string name)
        {
            // Get the current assemby
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Get the requested resource
            Stream resourceStream = assembly.GetManifestResourceStream(name);
            // GetManifestResourceStream returns null for an unknown name, which maps to a null
            // return here.
            if (resourceStream != null)
            {
                // Create an image object from the stream
                return new Bitmap(resourceStream);
            }

            return null;
        }
    }
}
