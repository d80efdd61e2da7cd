using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Localization;
using Inkjet.Utilities;
using CommonControls.Forms;

namespace Inkjet.Picasa
{
    /// <summary>
    /// Helpers for checking the internet connection.
    /// </summary>
    internal static class InternetUtility
    {
        /// <summary>
        /// Ensures the internet status.
        /// </summary>
        /// <returns><c>true</c> if internet is available; <c>false</c> otherwise.</returns>
        public static bool EnsureInternetStatus()
        {
            // This loops until a connection is found, or until the user picks anything other than
            // Retry. If no main form is registered, it keeps re-checking with no prompt and no
            // delay.
            while (!InternetStatus.IsConnectedToInternetRequest())
            {
                // Get main form.
                Control mainForm = ServiceLocator.Current.GetService<Control>("MainForm");

                // Verify.
                if (mainForm != null)
                {
                    // Ask user.
                    DialogResult result = DialogResult.None;
                    MethodInvoker dialogShower = delegate
                    {
                        result = MessageForm.Show(ProductResourceService.Instance.GetString("InternetConnectionUnavailable"), "<<ProductName>>", MessageBoxButtons.RetryCancel, MessageFormDefaultButton.Cancel);
                    };
                    // Invoke is synchronous and runs the dialog on the form's UI thread, so result
                    // is already set when it is tested below.
                    mainForm.Invoke(dialogShower);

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
