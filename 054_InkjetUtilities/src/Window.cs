using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Shows forms and brings windows to the front.
    /// </summary>
    public static class Window
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsIconic(IntPtr hWnd);

        private const int SW_RESTORE = 9;

        /// <summary>
        /// Shows the form modally, activated once it is shown.
        /// </summary>
        public static DialogResult ShowDialog(Form form)
        {
            return ShowDialog(form, null);
        }

        /// <summary>
        /// Shows the form modally over the owner (none when owner is null), activated once it is
        /// shown.
        /// </summary>
        public static DialogResult ShowDialog(Form form, IWin32Window owner)
        {
            EventHandler activate = delegate { SetActive(form.Handle); };
            form.Shown += activate;
            try
            {
                return (owner == null) ? form.ShowDialog() : form.ShowDialog(owner);
            }
            finally
            {
                form.Shown -= activate;
            }
        }

        /// <summary>
        /// Restores the window if minimized and brings it to the foreground; a window of this
        /// process is activated through its Form.
        /// </summary>
        public static void SetActive(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }
            Form form = Control.FromHandle(handle) as Form;
            if (form != null)
            {
                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }
                form.Activate();
                return;
            }
            if (IsIconic(handle))
            {
                ShowWindow(handle, SW_RESTORE);
            }
            SetForegroundWindow(handle);
        }
    }
}
