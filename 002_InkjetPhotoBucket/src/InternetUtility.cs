/*
 * Blocks until an internet connection is detected. Each time the check fails, it asks the user on
 * the main form's UI thread whether to retry, and returns false as soon as the user picks anything
 * other than Retry.
 */
namespace Inkjet.PhotoBucket
{
    #region using directives
    using System.Windows.Forms;
    using CommonControls;
    using CommonControls.Forms;
    using Inkjet.Core;
    using Inkjet.Localization;
    using Inkjet.Utilities;

    #endregion

    internal static class InternetUtility
    {
        public static bool EnsureInternetStatus()
        {
            // detect connection
            while (!InternetStatus.IsConnectedToInternetRequest())
            {
                // The main form is looked up again on every pass of the loop, so each new check
                // uses whatever form is registered at that moment.
                Control mainForm = ServiceLocator.Current.GetService<Control>("MainForm");
                if (mainForm != null)
                {
                    DialogResult result = DialogResult.None;
                    MethodInvoker mi = delegate
                    {
                        result = MessageForm.Show(
                            ProductResourceService.Instance.GetString("InternetConnectionUnavailable"),
                            "<<ProductName>>", MessageBoxButtons.RetryCancel, MessageFormDefaultButton.Button1);
                    };

                    // Invoke runs the delegate on the main form's thread and waits for it to
                    // finish, so the message box has set result before it is tested below.
                    mainForm.Invoke(mi);
                    if (result != DialogResult.Retry)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
