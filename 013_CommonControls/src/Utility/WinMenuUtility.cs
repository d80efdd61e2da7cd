/*
 * Turns a form's Close command on or off through the Win32 system menu, using GetSystemMenu, then
 * EnableMenuItem on SC_CLOSE. When the form is a CustomBorderForm, the same setting is copied into
 * its EnableClose flag.
 */
namespace CommonControls.Utility
{
    using Lantevel.Windows.Forms;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class WinMenuUtility
    {

        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);
        [DllImport("User32.dll", EntryPoint = "EnableMenuItem")]
        private static extern bool EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

        private const int SC_CLOSE = 0xF060;
        private const int MF_ENABLED = 0x00000000;
        private const int MF_GRAYED = 0x00000001;
        private const int MF_DISABLED = 0x00000002;

        public static void EnableCloseMenuButton(Form form)
        {
            // Passing bRevert 0 returns the form's current system menu for changing. Reading
            // form.Handle creates the window handle if it does not exist yet.
            EnableMenuItem(WinMenuUtility.GetSystemMenu(form.Handle, 0), SC_CLOSE, MF_ENABLED);

            // Keeps the form's own EnableClose flag in step with the system-menu state.
            if (form is CustomBorderForm)
            {
                ((CustomBorderForm)form).EnableClose = true;
            }
        }

        public static void DisableCloseMenuButton(Form form)
        {
            // Combining MF_DISABLED with MF_GRAYED makes the Close item both unselectable and
            // shown greyed.
            EnableMenuItem(WinMenuUtility.GetSystemMenu(form.Handle, 0), SC_CLOSE, MF_DISABLED | MF_GRAYED);
            if (form is CustomBorderForm)
            {
                ((CustomBorderForm)form).EnableClose = false;
            }
        }
    }
}
