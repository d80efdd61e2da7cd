using System.IO;
using System.Security.AccessControl;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Access rules on files and folders.
    /// </summary>
    public static class SecurityHelper
    {
        /// <summary>
        /// Grants (or denies) <paramref name="rights"/> on a folder to an account; the rule is
        /// inherited by the folder's files and subfolders.
        /// </summary>
        public static void AddDirectorySecurity(string path, string account, FileSystemRights rights, AccessControlType controlType)
        {
            DirectoryInfo directory = new DirectoryInfo(path);
            DirectorySecurity security = directory.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(account, rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
            directory.SetAccessControl(security);
        }
    }
}
