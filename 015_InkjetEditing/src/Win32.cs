namespace Inkjet.Editing
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Windows calls the editing code makes: block copies between locked bitmaps, the font
    /// script check of the font chooser and the caret blink time of the text boxes.
    /// </summary>
    public static class Win32
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr memcpy(IntPtr dest, IntPtr src, int count);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int GetFontLanguageInfo(IntPtr hdc);

        [DllImport("user32.dll")]
        public static extern uint GetCaretBlinkTime();
    }
}
