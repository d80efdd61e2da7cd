using System;
using System.Runtime.InteropServices;

namespace CommonControls.ListView
{
    /// <summary>
    /// user32/gdi32 declarations used by the list view to read its native scroll bars and to
    /// paint its header.
    /// </summary>
    public static class Win32
    {
        #region Messages

        public const int WM_PAINT = 0x000F;
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// LVM_FIRST (0x1000) + 31 returns the handle of the list view's header control.
        /// </summary>
        public const int LVM_GETHEADER = 0x1000 + 31;
        /// <summary>
        /// LVM_SCROLL scrolls by wParam pixels horizontally and lParam pixels vertically.
        /// </summary>
        public const int LVM_SCROLL = 0x1000 + 20;
        /// <summary>
        /// HDM_FIRST (0x1200) + 7 fills a RECT for the header item indexed by wParam. Send it
        /// through the ref RECT overload.
        /// </summary>
        public const int HDM_GETITEMRECT = 0x1200 + 7;
        /// <summary>
        /// Mask bit that makes the fmt field of HDITEM valid.
        /// </summary>
        public const int HDI_FORMAT = 0x0004;

        #endregion

        #region Enums

        /// <summary>
        /// These are the bar arguments (nBar, fnBar) of GetScrollPos and GetScrollInfo.
        /// </summary>
        public enum ScrollBarDirection
        {
            SB_HORZ = 0,
            SB_VERT = 1,
            SB_CTL = 2,
            SB_BOTH = 3
        }

        public enum Orientation
        {
            HORIZONTAL = 0,
            VERTICAL = 1
        }

        public enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// SRCCOPY copies source pixels unchanged.
            /// </summary>
            SRCCOPY = 0x00CC0020
        }

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// cbSize must be set to Marshal.SizeOf(typeof(SCROLLINFO)), and fMask must name the wanted
        /// fields. Otherwise GetScrollInfo fails or leaves fields unfilled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO
        {
            public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLBARINFO
        {
            /// <summary>
            /// cbSize must hold Marshal.SizeOf of this struct before GetScrollBarInfo is called.
            /// </summary>
            public int cbSize;
            public RECT rcScrollBar;
            public int dxyLineButton;
            public int xyThumbTop;
            public int xyThumbBottom;
            public int reserved;
            /// <summary>
            /// Six state entries, as the native struct declares: the bar itself and its parts.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] rgstate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            public RECT rcPaint;
            public int fRestore;
            public int fIncUpdate;
            /// <summary>
            /// 32 reserved bytes keep the managed size equal to the native PAINTSTRUCT.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            /// <summary>
            /// idFrom is pointer-sized in the native header, so IntPtr keeps the layout right in
            /// 64-bit processes.
            /// </summary>
            public IntPtr idFrom;
            public int code;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHEADER
        {
            public NMHDR nhdr;
            public int iItem;
            public int iButton;
            public IntPtr pHDITEM;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMCUSTOMDRAW
        {
            public NMHDR hdr;
            public int dwDrawStage;
            public IntPtr hdc;
            public RECT rc;
            public int dwItemSpec;
            public int uItemState;
            public IntPtr lItemlParam;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMLVCUSTOMDRAW
        {
            public NMCUSTOMDRAW nmcd;
            public int clrText;
            public int clrTextBk;
            public int iSubItem;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMLVSCROLL
        {
            public NMHDR hdr;
            public int dx;
            public int dy;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct HDITEM
        {
            public int mask;
            public int cxy;
            /// <summary>
            /// pszText is a raw pointer, so the caller owns and sizes the text buffer (see
            /// cchTextMax).
            /// </summary>
            public IntPtr pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public IntPtr lParam;
            public int iImage;
            public int iOrder;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LVCOLUMN
        {
            public const int LVCFMT_LEFT = 0x0000;
            public const int LVCFMT_RIGHT = 0x0001;
            public const int LVCFMT_CENTER = 0x0002;

            public int mask;
            public int fmt;
            public int cx;
            /// <summary>
            /// Marshalled as a Unicode string only on the way in through the ref LVCOLUMN overload.
            /// </summary>
            public string text;
            public int cchTextMax;
            public int subItem;
            public int iImage;
            public int iOrder;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Each SendMessage overload marshals lParam as the structure its message expects. Pick the
        /// overload that matches the message.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref LVCOLUMN lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref HDITEM lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref RECT lParam);

        [DllImport("user32.dll")]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);

        [DllImport("user32.dll")]
        public static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi);

        /// <summary>
        /// idObject takes an object id, not a ScrollBarDirection value.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetScrollBarInfo(IntPtr hWnd, uint idObject, ref SCROLLBARINFO psbi);

        /// <summary>
        /// Every BeginPaint must be matched by EndPaint with the same PAINTSTRUCT.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32.dll")]
        public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight,
            IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// A DC from CreateCompatibleDC is released with DeleteDC. A bitmap from
        /// CreateCompatibleBitmap is released with DeleteObject, once it is no longer selected into
        /// a DC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        /// <summary>
        /// Returns the previously selected object. Select it back before deleting the DC or the new
        /// object.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        #endregion
    }
}
