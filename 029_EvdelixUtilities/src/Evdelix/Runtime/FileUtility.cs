/*
 * Groups Windows file and folder helpers: regular-expression name and path checks, slash
 * appending, copying of files and whole folders, and deletion. When a deletion fails, it falls
 * back to scheduling removal at the next reboot through the Win32 MoveFileEx call. ValidatePath
 * chains the path regex, a per-segment long-name regex and a root check through DirectoryInfo.
 * CopyDirectory hands off to CopyDirRecurse, which carries the top-level destination down every
 * level so it can skip that folder when it lies inside the source. The permission helper clears
 * read-only flags through FileSystemHelper before granting the built-in Users group write access.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Evdelix.Utilities;

namespace Evdelix.Runtime
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public sealed class FileUtility
    {
        // -- Legal characters (as determined by MSDN) ----
        // Any character, except for: \ ? | > < : / * " + , ; = [ ] . (and SPACE is illegal at the end)
        private const string LegalShortFilenameCharacters = "[^\\\\\\?|><:/\\*\"\\+,;=\\[\\]\\. ]";
        // Just exclude \ / : * ? < > | " .
        private const string LegalLongFilenameCharacters = "[^\\\\\\?|><:/\\*\"\\.]";

        #region Regular expressions for filenames and pathnames
        /// <summary> 
        /// Check if name begins with at least
        /// 6 characters and ~ and a number (^ - begins with, {6} -
        /// excatly 6, \d - digit, any character (.))
        /// </summary> 
        private static readonly Regex AmbiguousFilename =
            new Regex("^.{6}\\~\\d", RegexOptions.Compiled);

        /// <summary> 
        /// Check if name contains only legal identifier characters
        /// first char can't be numeric
        /// </summary> 
        private static readonly Regex LegalIdentifierCharacters =
             new Regex("^[_A-Za-z][0-9A-Za-z_]$", RegexOptions.Compiled);

        /// <summary> 
        /// Check if name contains only legal 8.3 characters and is 8.3 format 
        /// ? - one or none. [^...] Any character other than those in brackets 
        /// </summary> 
        private static readonly Regex LegalShortFilename =
             new Regex("^" + LegalShortFilenameCharacters + "{1,8}" + 
                              "(\\." + LegalShortFilenameCharacters + "{0,3})?$",
                        RegexOptions.Compiled);

        /// <summary> 
        /// Check if name contains only legal long file characters. 
        /// ? - one or none. [^...] Any character other than those in brackets 
        /// </summary> 
        private static readonly Regex LegalLongFilename =
             new Regex("^" + LegalLongFilenameCharacters + "{1,259}" +
                              "(\\." + LegalLongFilenameCharacters + "{1,259})?$",
                        RegexOptions.Compiled);

        /// <summary>
        /// Needs a drive letter and colon followed only by backslash-led segments running to the
        /// end of the string. Each segment holds up to 259 characters and may not contain ? | &gt;
        /// &lt; : / * or the double quote. "C:\Temp\logs" matches, while "\\server\share" has no
        /// drive colon and fails.
        /// </summary>
        private static readonly Regex
        LegalFilePath = new Regex(@"([A-Za-z]:)(\\[^\?|><:/\*""]{0,259})*$",
            RegexOptions.Compiled);
        #endregion


        /// <summary>
        /// 移动一个文件
        /// </summary>
        /// <param name="lpExistingFileName"></param>
        /// <param name="lpNewFileName"></param>
        /// <param name="dwFlags"></param>
        /// <returns></returns>
        [DllImport("KERNEL32.DLL")]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);


        /// <summary> 
        /// Validate that this is a valid, writable folder path.
        /// </summary> 
        /// <param name="folderName">folder to validate</param> 
        /// <returns>True or False</returns> 
        public static bool ValidatePath(string folderName)
        {
            // The checks run cheapest first: empty or too-long input, then characters the platform
            // rejects in paths, then the drive-letter pattern, and only then the individual
            // segments.
            if (string.IsNullOrEmpty(folderName) || folderName.Length > 259)
            {
                return false;
            }
            if (folderName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }
            string path = folderName;
            if (!LegalFilePath.IsMatch(path))
            {
                return false;
            }

            // Example: "C:\Temp\logs.\" loses its trailing backslash and splits into "C:", "Temp"
            // and "logs.". The loop starts at 1, so the drive part is never tested against the
            // file-name pattern.
            string[] parts = path.TrimEnd(new[] { '\\' }).Split(new[] { '\\' });
            for (int index = 1; index < parts.Length; index++)
            {
                // Trailing dots are dropped before matching, so "logs." is checked as "logs". The
                // long-name character class excludes dots, so a segment may hold at most one inner
                // dot and "a.b.c" is rejected.
                parts[index] = parts[index].TrimEnd(new[] { '.' });
                if (!LegalLongFilename.IsMatch(parts[index]))
                {
                    return false;
                }
            }
            // Rebuilds the path from the trimmed segments with a backslash after each, so the
            // example becomes "C:\Temp\logs\".
            StringBuilder sb = new StringBuilder();
            foreach (var part in parts)
            {
                sb.AppendFormat("{0}\\", part);
            }
            path = sb.ToString();
            try
            {
                DirectoryInfo pathInfo = new DirectoryInfo(path);
                // Only the root drive must exist and lack the read-only attribute. The folder
                // itself need not exist, so a valid but not yet created folder still returns true.
                if (pathInfo.Root.Exists && 
                    (pathInfo.Root.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    folderName = pathInfo.FullName;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception from building or probing the DirectoryInfo, such as an unreachable
                // drive, is reported as false rather than thrown.
                return false;
            }
        }


        /// <summary>
        /// 检测路径是否是Unc
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>True or False</returns>
        public static bool IsUncPath(string path)
        {
            Uri myUri = new Uri(path);

            if (myUri.IsUnc)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 如果路径是Url或者Unc，添加根目录分隔符。否则采用默认操作
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>处理后的路径</returns>
        public static string AppendSlashUrlOrUnc(string path)
        {
            // UNC paths get a backslash; every other input, including local drive paths, gets a
            // forward slash.
            if (IsUncPath(path))
            {
                return AppendTerminalBackslash(path);
            }
            else
            {
                return AppendTerminalForwardSlash(path);
            }
        }

        /// <summary>
        /// 如果路径不是以根目录分隔符结束。给路径添加Backslash
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>处理后的路径</returns>
        public static string AppendTerminalBackslash(string path)
        {
            // The start index is the last position, so only the final character is tested. "C:\a"
            // becomes "C:\a\" and "C:\a\" is returned unchanged; an empty string makes IndexOf
            // throw because the start index would be -1.
            if (path.IndexOf(Path.DirectorySeparatorChar, path.Length - 1) == -1)
            {
                return path + Path.DirectorySeparatorChar;
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// 如果路径不是以ForwardSlash结束。给路径添加ForwardSlash
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>处理后的路径</returns>
        public static string AppendTerminalForwardSlash(string path)
        {
            if (path.IndexOf(Path.AltDirectorySeparatorChar, path.Length - 1) == -1)
            {
                return path + Path.AltDirectorySeparatorChar;
            }
            else
            {
                return path;
            }
        }

        public static string CreateTemporaryFolder()
        {
            // Path.GetTempFileName creates an empty file in the temp folder, and its name without
            // extension is reused as a folder name under the same temp folder. Only the path is
            // returned; the folder itself is not created here.
            return Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetTempFileName()));
        }

        #region 文件或者文件夹操作

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourceFile">源路径</param>
        /// <param name="destinationFile">目标路径</param>
        public static void CopyFile(string sourceFile, string destinationFile)
        {
            // Defaults to overwriting an existing destination.
            CopyFile(sourceFile, destinationFile, true);
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourceFile">源路径</param>
        /// <param name="destinationFile">目标路径</param>
        /// <param name="overwrite">是否覆盖</param>
        public static void CopyFile(string sourceFile, string destinationFile, bool overwrite)
        {
            FileInfo fsrc = new FileInfo(sourceFile);
            FileInfo fdes = new FileInfo(destinationFile);

            // A missing source is silently ignored rather than reported.
            if (!fsrc.Exists)
            {
                return;
            }
            // Creates the destination's parent folder when the destination file is absent; if the
            // destination exists, its folder already does too.
            if (!fdes.Exists)
            {
                fdes.Directory.Create();
            }

            // With overwrite false, an existing destination makes File.Copy throw instead of being
            // replaced.
            File.Copy(sourceFile, destinationFile, overwrite);
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourcePath">源路径</param>
        /// <param name="destinationPath">目标路径</param>
        public static void CopyDirectory(string sourcePath, string destinationPath)
        {
            // Defaults to overwriting existing files.
            CopyDirectory(sourcePath, destinationPath, true);
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourcePath">源路径</param>
        /// <param name="destinationPath">目标路径</param>
        /// <param name="overwrite">是否覆盖</param>
        public static void CopyDirectory(string sourcePath, string destinationPath, bool overwrite)
        {
            // The destination is passed twice: once as the folder being filled, and once as the
            // fixed top-level target that the recursion must not descend into.
            CopyDirRecurse(sourcePath, destinationPath, destinationPath, overwrite);
        }

        public static bool MoveFile(string existingFileName, string newFileName, MoveFileFlag flags)
        {
            // A null or empty source returns false without calling the system. newFileName may be
            // null, which MoveFileEx with the delay-until-reboot flag treats as a request to
            // delete the source at the next restart.
            if (string.IsNullOrEmpty(existingFileName))
            {
                return false;
            }
            // The flags enum is cast to int to match the native signature, and the native return
            // value is passed straight back.
            return MoveFileEx(existingFileName, newFileName, (int)flags);
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="folderPath">文件夹路径</param>
        public static void DestroyFolder(string folderPath)
        {
            try
            {
                if (Directory.Exists(folderPath))
                {
                    // Passing true removes all contents along with the folder.
                    Directory.Delete(folderPath, true);
                }
            }
            catch (Exception)
            {
                // If the recursive delete failed part way, for instance on a locked file, and the
                // folder still exists, its removal is scheduled for the next reboot; the result of
                // that call is ignored.
                if (Directory.Exists(folderPath))
                {
                    MoveFile(folderPath, null, MoveFileFlag.DelayUntilReboot);
                }
            }

        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void DestroyFile(string filePath)
        {
            try
            {
                // Follows the same pattern for a single file: a plain delete, and on any failure a
                // reboot-time deletion if the file is still there.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch
            {
                if (File.Exists(filePath))
                {
                    MoveFile(filePath, null, MoveFileFlag.DelayUntilReboot);
                }
            }
        }

        private static bool DestroyObjAfterReboot(string objectPath, int objType)
        {
            //objType==0 文件夹; objType==1 文件
            const int MOVEFILE_DELAY_UNTIL_REBOOT = 4;
            // Any objType other than 0 or 1, or a path that does not exist as the requested kind,
            // returns false without scheduling anything.
            if (objType == 0)
            {
                if (Directory.Exists(objectPath))
                {
                    // A null new name with the delay-until-reboot flag registers the path for
                    // deletion when the system restarts.
                    return MoveFileEx(objectPath, null, MOVEFILE_DELAY_UNTIL_REBOOT);
                }
            }
            else if (objType == 1)
            {
                if (File.Exists(objectPath))
                {
                    return MoveFileEx(objectPath, null, MOVEFILE_DELAY_UNTIL_REBOOT);
                }
            }

            return false;
        }

        /// <summary>
        /// 在重启后删除指定文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static bool DestroyFileAfterReboot(string filePath)
        {
            // Passes 1, so only an existing file is scheduled.
            return DestroyObjAfterReboot(filePath, 1);
        }

        /// <summary>
        /// 在重启后删除指定文件夹
        /// </summary>
        /// <param name="folderPath">文件夹路径</param>
        public static void DestroyFolderAfterReboot(string folderPath)
        {
            // Throws if the folder does not exist, because GetDirectories and GetFiles need it.
            DirectoryInfo d = new DirectoryInfo(folderPath);
            DirectoryInfo[] subDir = d.GetDirectories();
            FileInfo[] file = d.GetFiles();

            // Works depth first, so every subfolder and file is registered before the folder that
            // contains it; the individual results are discarded.
            foreach (DirectoryInfo tempsub in subDir)
            {
                DestroyFolderAfterReboot(tempsub.FullName);
            }

            foreach (FileInfo tempFile in file)
            {
                DestroyFileAfterReboot(tempFile.FullName);
            }

            // The folder is registered last, after everything inside it.
            DestroyObjAfterReboot(folderPath, 0);
        }
        #endregion

        #region File/Directary Permission concern
        /// <summary>
        /// 创建文件夹并赋予用户组写权限
        /// </summary>
        /// <param name="dirPath">文件夹路径</param>
        public static void CreateDirectoryWithUserPermission(string dirPath, bool bCreate)
        {
            // Returns without doing anything when the OS major version is below 5.
            if (Environment.OSVersion.Version.Major < 5)
            {
                return;
            }

            try
            {
                if (bCreate)
                {
                    Directory.CreateDirectory(dirPath);
                }
                // Read-only flags are cleared on the folder and everything below it, even when the
                // folder was not just created.
                FileSystemHelper.SetAllFilesUnReadOnly(dirPath);

                // The built-in Users group is found by its well-known SID and translated to an
                // account name, which keeps the lookup independent of the system's display
                // language.
                SecurityIdentifier id = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

                if (id.IsValidTargetType(typeof(NTAccount)))
                {
                    NTAccount account = id.Translate(typeof(NTAccount)) as NTAccount;

                    if (account != null)
                    {
                        string userName = account.Value;
                        // Strips the domain part, so "BUILTIN\Users" becomes "Users"; with no
                        // backslash, IndexOf gives -1 and the whole name is kept.
                        userName = userName.Substring(userName.IndexOf('\\') + 1);

                        // Adds an Allow rule for write rights to that group on the folder.
                        SecurityHelper.AddDirectorySecurity(
                        dirPath,
                        userName,
                        FileSystemRights.Write,
                        AccessControlType.Allow);
                    }
                }
            }
            catch (Exception)
            {
                // ingore exception
            }
        }
        #endregion

        #region Private method
        private static void CopyDirRecurse(string sourcePath, string destinationPath, string originalDestination, bool overwrite)
        {
            // Both paths get a trailing backslash, so joining destinationPath and an entry name by
            // plain concatenation, as the recursive call below does, yields a child path.
            sourcePath = AppendTerminalBackslash(sourcePath);
            destinationPath = AppendTerminalBackslash(destinationPath);

            // The destination is created before the source is checked, so a missing source still
            // leaves an empty destination folder behind.
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            if (!Directory.Exists(sourcePath))
            {
                return;
            }

            DirectoryInfo src = new DirectoryInfo(sourcePath);
            string fullDestinationPath = null;

            // Entries are listed once, up front; when the destination lies inside the source and
            // was just created above, it appears in this list.
            FileSystemInfo[] srcEntries = src.GetFileSystemInfos();

            foreach (FileSystemInfo srcEntry in srcEntries)
            {
                if (srcEntry is FileInfo)
                {
                    fullDestinationPath = Path.Combine(destinationPath, srcEntry.Name);

                    // An existing destination file is replaced only when overwrite is set and is
                    // otherwise left untouched; a new file is always copied.
                    if (File.Exists(fullDestinationPath))
                    {
                        if (overwrite)
                        {
                            File.Copy(srcEntry.FullName, fullDestinationPath, true);
                        }
                    }
                    else
                    {
                        File.Copy(srcEntry.FullName, fullDestinationPath);
                    }
                }
                else  // Directory
                {
                    // Example: copying C:\a to C:\a\backup lists C:\a\backup among C:\a's entries.
                    // Comparing both sides with trailing backslashes, ignoring case and with the
                    // destination made absolute, skips it, so the copy does not recurse into its
                    // own output.
                    if (!string.Equals(AppendTerminalBackslash(srcEntry.FullName),
                            AppendTerminalBackslash(Path.GetFullPath(originalDestination)),
                            StringComparison.OrdinalIgnoreCase))
                    {
                        // originalDestination is passed down unchanged so the same skip works at
                        // every depth.
                        CopyDirRecurse(srcEntry.FullName, destinationPath + srcEntry.Name, originalDestination, overwrite);
                    }
                }
            }
        }

        #endregion
    }
}
