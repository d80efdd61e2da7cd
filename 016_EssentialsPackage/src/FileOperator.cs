using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Essentials.Package
{
    /// <summary>
    /// The file manager, contains static independent Functions
    /// </summary>
    public class FileOperator
    {
        // Maximum length of a full path allowed in C#
        private const uint MaxFullPathLength = 260u - 1u;

        /// <summary>
        /// Validates the save file path and name.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="name">The name.</param>
        /// <param name="extLen">The ext len.</param>
        /// <returns></returns>
        public static bool ValidateSaveFilePathAndName(string path, string name, int extLen)
        {
            // Verify a valid path
            if (!Directory.Exists(path))
            {
                // Checks run in this order and throw on the first failure, so callers get only the
                // first problem, and folder problems are reported before name problems.
                throw new ExceptionInvalidFolderPath();
            }
            // The folder's access rules are read only after the folder is known to exist.
            if (IsDirReadOnly(path))
            {
                throw new ExceptionFolderIsReadonly();
            }
            if (!HasWriteAccess(WindowsIdentity.GetCurrent(), new DirectoryInfo(path)))
            {
                throw new ExceptionNoWritePermission();
            }

            // Verify a valid basename
            if (!IsValidFileName(name))
            {
                throw new ExceptionInvalidFileName();
            }

            // Verify lengths of everything, full path is max path + '\' + filepath + '.', + ext
            var nameLen = name.Length + 1 + extLen; // include period
            // The limit is 259 because MAX_PATH (260) counts the terminating null. For example,
            // "C:\Scans" (8) + '\' (1) + "doc" (3) + '.' (1) + "pdf" (3) = 16, which is within
            // 259.
            if ((path.Length + 1 + nameLen) > MaxFullPathLength)
            {
                throw new ExceptionFullPathTooLong();
            }

            // The method never returns false; every failure is reported by an exception.
            return true;
        }

        #region Verification

        /// <summary>
        /// Determines whether [has write access] [the specified user].
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="directory">The directory.</param>
        /// <returns></returns>
        private static bool HasWriteAccess(WindowsIdentity user, DirectoryInfo directory)
        {
            // Rules are read as SIDs so they can be compared directly with the current user's SID.
            AuthorizationRuleCollection authRules;
            try
            {
                authRules = directory.GetAccessControl().GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
            }
            catch (PlatformNotSupportedException)
            {
                // No access-control list on this platform (Mono), so no Deny rule either.
                return true;
            }
            bool allow = true;
            bool deny = false;
            for (int i = 0; i < authRules.Count; i++)
            {
                FileSystemAccessRule rule = (FileSystemAccessRule)authRules[i];
                // Only rules whose identity is this exact user SID are considered; rules granted
                // through groups are not matched here.
                if (user.User.Equals(rule.IdentityReference))
                {
                    // A Deny rule that covers all Write bits wins over any Allow rule, whatever
                    // the order of the rules.
                    if (rule.AccessControlType.Equals(AccessControlType.Deny))
                    {
                        if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                        {
                            deny = true;
                        }
                    }
                    else if (rule.AccessControlType.Equals(AccessControlType.Allow))
                    {
                        // A rule counts only if it holds every bit of FileSystemRights.Write, not
                        // just part of it.
                        if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                        {
                            allow = true;
                        }
                    }
                }
            }
            // The result is true unless a matching Deny rule was found.
            return allow && !deny;
        }
        #endregion

        /// <summary>
        /// Determines whether [is dir read only] [the specified path].
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        ///   <c>true</c> if [is dir read only] [the specified path]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDirReadOnly(string path)
        {
            try
            {
                var dir = new DirectoryInfo(path);
                var dirAcl = dir.GetAccessControl();
                var dirAr = dirAcl.GetAccessRules(
                    true, true, typeof(System.Security.Principal.SecurityIdentifier));

                // Any identity with WriteData is enough to treat the folder as writable; the
                // rule's type (Allow or Deny) is not checked.
                foreach (AuthorizationRule ar in dirAr)
                {
                    var ace = ar as FileSystemAccessRule;
                    if (ace != null && (ace.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
                    {
                        return false;
                    }
                }
                // A folder with no WriteData rule at all is treated as read-only.
                return true;
            }
            catch (IOException)
            {
                // we are trying to write to the 'root' of CF mobile emulator directory
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                // No access-control list on this platform (Mono): its read-only attribute tells.
                return (new DirectoryInfo(path).Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            }
        }

        /// <summary>
        /// Determines whether [is valid file name] [the specified file name].
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>
        ///   <c>true</c> if [is valid file name] [the specified file name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidFileName(String fileName)
        {
            // Names made only of whitespace are rejected as well as empty ones.
            if (fileName.Trim().Length == 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            //Full list of available invalid file name characters.
            char[] chars = Path.GetInvalidFileNameChars();
            // One invalid character anywhere in the name rejects it.
            foreach (char ch in chars)
            {
                if (fileName.Contains(new string(ch, 1)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether [is same file path] [the specified file path1].
        /// </summary>
        /// <param name="filePath1">The file path1.</param>
        /// <param name="filePath2">The file path2.</param>
        /// <returns>
        ///   <c>true</c> if [is same file path] [the specified file path1]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSameFilePath(string filePath1, string filePath2)
        {
            // FullName resolves relative paths against the current directory before the two paths
            // are compared.
            var fiLast = new FileInfo(filePath1);
            var fiCurrent = new FileInfo(filePath2);
            // The comparison ignores case, matching how Windows compares paths.
            return (fiLast.FullName.Equals(fiCurrent.FullName, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
