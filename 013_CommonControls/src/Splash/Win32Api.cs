using System;
using System.Runtime.InteropServices;

namespace CommonControls.Splash
{
    /// <summary>
    /// user32/gdi32 declarations for the per-pixel-alpha (layered) splash windows.
    /// </summary>
    internal static class Win32Api
    {
        /// <summary>
        /// When returned from WM_NCHITTEST, this lets the window be dragged by its client area like
        /// a title bar.
        /// </summary>
        public const int HTCAPTION = 0x02;
        public const byte AC_SRC_OVER = 0x00;
        /// <summary>
        /// Together with ULW_ALPHA, this makes UpdateLayeredWindow use the source bitmap's
        /// per-pixel alpha. It expects the colours to be premultiplied by that alpha.
        /// </summary>
        public const byte AC_SRC_ALPHA = 0x01;
        public const int ULW_ALPHA = 0x02;

        [StructLayout(LayoutKind.Sequential)]
        public struct Point
        {
            public int x;
            public int y;

            public Point(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Size
        {
            public int cx;
            public int cy;

            public Size(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
        }

        /// <summary>
        /// Four single bytes with no padding, matching the native BLENDFUNCTION that is passed by
        /// reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize,
            IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        /// <summary>
        /// A DC from GetDC goes back through ReleaseDC. One from CreateCompatibleDC is freed with
        /// DeleteDC instead.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Returns the object that was selected before, which should be selected back before the DC
        /// is deleted.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
