using System;
using System.Security.Principal;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Role checks of the current Windows user.
    /// </summary>
    public static class WindowsSecurity
    {
        /// <summary>
        /// True when the process runs with administrator rights (elevated on Vista and later).
        /// </summary>
        public static bool IsAdmin
        {
            get { return IsInRole(WindowsBuiltInRole.Administrator); }
        }

        public static bool IsGuest
        {
            get { return IsInRole(WindowsBuiltInRole.Guest); }
        }

        public static bool IsPowerUser
        {
            get { return IsInRole(WindowsBuiltInRole.PowerUser); }
        }

        private static bool IsInRole(WindowsBuiltInRole role)
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(role);
            }
        }
    }
}
