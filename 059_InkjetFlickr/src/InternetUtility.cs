/*
 * Blocks until the machine is online or the user gives up, returning true only when connected.
 * Each failed check asks the main form, via Invoke so the dialog runs on its UI thread, to show a
 * Retry/Cancel message; anything but Retry ends with false. When no main form is registered, the
 * loop keeps rechecking without prompting.
 */
namespace Inkjet.Flickr
{
    internal static class InternetUtility
    {
        public static bool EnsureInternetStatus()
        {
            while (!Utilities.InternetStatus.IsConnectedToInternetRequest())
            {
                var mainForm = Core.ServiceLocator.Current.GetService<System.Windows.Forms.Control>("MainForm");
                if (mainForm != null)
                {
                    var result = System.Windows.Forms.DialogResult.None;
                    System.Windows.Forms.MethodInvoker method = delegate
                    {
                        result = CommonControls.Forms.MessageForm.Show(Localization.ProductResourceService.Instance.GetString("InternetConnectionUnavailable"),
                                                                                                     "<<ProductName>>",
                                                                                                     System.Windows.Forms.MessageBoxButtons.RetryCancel,
                                                                                                     CommonControls.Forms.MessageFormDefaultButton.Button2);
                    };
                    mainForm.Invoke(method);
                    // Any result other than Retry, including the dialog being closed, stops the
                    // retries.
                    if (result != System.Windows.Forms.DialogResult.Retry)
                        return false;
                }
            }
            return true;
        }
    }
}
