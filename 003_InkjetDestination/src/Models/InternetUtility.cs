/*
 * Static network helpers for the destination models. EnsureInternetStatus keeps showing a retry
 * dialog until an internet check passes or the user gives up. IsLocalPath judges a path by the
 * length of its root, and ConnectRemotePath asks mpr.dll to connect to a remote resource. The
 * P/Invoke declaration, the NETRESOURCE layout and the ANSI string marshaling must agree, because
 * the native call reads the struct directly.
 */
using System.Text;
using System.Runtime.InteropServices;
using Inkjet.Localization;
using Inkjet.Utilities;
using CommonControls;
using System.Windows.Forms;

namespace Inkjet.Destination.Models
{
    internal static class InternetUtility
    {
        /// <summary>
        /// This binds the ANSI variant of the function, which is why every string field in
        /// NETRESOURCE is marshaled as LPStr.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2A")]
        private static extern int WNetAddConnection2A(NETRESOURCE[] lpNetResource, string lpPassword, string lpUserName, int dwFlags);

        public static bool EnsureInternetStatus()
        {
            // Returns true at once if the check passes. Otherwise, Retry checks again and any
            // other dialog result returns false.
            while (!InternetStatus.IsConnectedToInternetRequest())
            {
                DialogResult result = DestinationViewModel.GetUserChoice(ProductResourceService.Instance.GetString("InternetConnectionUnavailable"), "<<ProductName>>", MessageBoxButtons.RetryCancel);
                if (result != DialogResult.Retry)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether the given path is local one.
        /// </summary>
        /// <param name="path">The path string.</param>
        /// <returns>Whether the path is local path.</returns>
        public static bool IsLocalPath(string path)
        {
            //System.IO.Path.GetPathRoot can get drive name.
            return System.IO.Path.GetPathRoot(path).Length <= 3;
        }

        public static int ConnectRemotePath(string remotePath)
        {
            // A one-element array is marshaled as a pointer to that element. lpLocalName stays
            // null, so no local device name is assigned.
            NETRESOURCE[] str = new NETRESOURCE[1];
            str[0].dwScope = 0x00000002;
            str[0].dwType = 0x00000001;
            str[0].dwDisplayType = 0x00000003;
            str[0].dwUsage = 0x00000001;
            str[0].lpRemoteName = remotePath;

            // Returns the native result unchanged, where NO_ERROR (0) means success. No password
            // or user name is passed.
            return (WNetAddConnection2A(str, null, null, 0x00000008 | 0x00000001));
        }

        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpProvider;
        }

        public const int NO_ERROR = 0;
    }
}
