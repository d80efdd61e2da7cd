/*
 * Dialog hosting a web browser that can close itself when navigation reaches a given finish URL,
 * compared case-insensitively as a whole string; with no finish URL it stays open. An empty or
 * null start URL throws ArgumentException.
 */
namespace Inkjet.Flickr
{
    public sealed partial class WebBrowserForm : System.Windows.Forms.Form
    {
        private string m_FinishUrl;

        public WebBrowserForm()
        {
            InitializeComponent();
        }

        public void NavigateTo(string url)
        {
            NavigateTo(url, null);
        }

        public void NavigateTo(string url, string finishUrl)
        {
            if (string.IsNullOrEmpty(url))
                throw new System.ArgumentException("url is null or empty.", "url");

            m_FinishUrl = finishUrl;
            m_WebBrowser.Navigate(url);
        }

        private void m_WebBrowser_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            // If we haven't set the FinishUrl, then just return immediately.
            if (m_FinishUrl == null)
                return;

            if (string.Compare(m_FinishUrl, e.Url.ToString(), true) == 0)
                Close();
        }
    }
}
