namespace Evdelix.Runtime.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// Buttons of the installer's message box.
    /// </summary>
    public enum DialogButtons
    {
        OK,
        RetryIgnoreAbort
    }

    /// <summary>
    /// The installer's message box. The answer is the button pressed.
    /// </summary>
    public static class MessageDlg
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, DialogButtons buttons)
        {
            // Every value but RetryIgnoreAbort shows only OK; the answer is then Abort, Retry or
            // Ignore.
            MessageBoxButtons boxButtons = buttons == DialogButtons.RetryIgnoreAbort ? MessageBoxButtons.AbortRetryIgnore : MessageBoxButtons.OK;
            return MessageBox.Show(owner, text, caption, boxButtons);
        }

        public static DialogResult Show(string text, DialogButtons buttons)
        {
            return Show(null, text, GlobalizationCaption(), buttons);
        }

        private static string GlobalizationCaption()
        {
            object productName = InstallData.Default.Properties[InstallContext.ProductName];
            // An unset ProductName gives an empty caption rather than throwing.
            return productName == null ? string.Empty : productName.ToString();
        }
    }
}
