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
            // Outside Windows the desktop's opener (xdg-open) is the program registered for URLs.
            ProcessStartInfo info = Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + url + "\"")
                : new ProcessStartInfo(url);
            info.UseShellExecute = info.FileName == url;
            Process.Start(info);
        }
    }
}
