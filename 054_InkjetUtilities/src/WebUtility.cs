using System;
using System.Diagnostics;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Opens web pages in the user's default browser.
    /// </summary>
    public static class WebUtility
    {
        /// <summary>
        /// Opens the URL with the program registered for it; an empty URL is ignored.
        /// </summary>
        public static void OpenURL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            ProcessStartInfo info = new ProcessStartInfo(url);
            info.UseShellExecute = true;
            Process.Start(info);
        }
    }
}
