/*
 * Provides recursive attribute and deletion helpers for files and folders. SetAllFilesUnReadOnly
 * walks a tree clearing read-only flags, and Erase and Duplicate clear that flag before deleting
 * so read-only items can still be removed. Erase logs failures through Logger instead of throwing,
 * while the other methods let exceptions propagate.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Evdelix.Runtime;

namespace Evdelix.Utilities
{
    public class FileSystemHelper
    {
        /// <summary>
        /// 设置路径下所有文件夹属性与文件属性
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="attribute">属性</param>
        public static void SetFileSystemAttribute(string directory, FileAttributes attribute)
        {
            DirectoryInfo di = new DirectoryInfo(directory);

            FileSystemInfo[] files = di.GetFileSystemInfos();

            foreach (FileSystemInfo file in files)
            {
                // Recurses into a subfolder before changing that subfolder's own attributes, so
                // the directory test uses its original attributes.
                if ((file.Attributes & FileAttributes.Directory) != 0)
                {
                    SetFileSystemAttribute(file.FullName, attribute);
                }

                // Assigns the value rather than combining it, so every earlier attribute of each
                // entry is replaced; the starting folder itself is left unchanged.
                file.Attributes = attribute;
            }
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="source">源文件</param>
        /// <param name="duplication">目标文件</param>
        public static void Duplicate(string source, string duplication)
        {
            if (File.Exists(duplication))
            {
                FileInfo fi = new FileInfo(duplication);

                // File.Delete fails on a read-only file, so the flag is cleared first.
                fi.Attributes &= ~FileAttributes.ReadOnly;

                File.Delete(duplication);
            }

            // With any old file already deleted, the copy creates the target afresh.
            File.Copy(source, duplication, true);
        }

        /// <summary>
        /// 设置路径下所有文件为非只读
        /// </summary>
        /// <param name="path">路径</param>
        public static void SetAllFilesUnReadOnly(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            DirectoryInfo fileRoot = new DirectoryInfo(path);

            // Clears the folder itself as well as everything below it.
            fileRoot.Attributes &= ~FileAttributes.ReadOnly;

            if ((fileRoot.Attributes & FileAttributes.Directory) != 0)
            {
                DirectoryInfo[] dirs = fileRoot.GetDirectories();
                FileInfo[] files = fileRoot.GetFiles();

                foreach (FileInfo file in files)
                {
                    file.Attributes &= ~FileAttributes.ReadOnly;
                }

                // Files at this level are handled before descending into the subfolders.
                foreach (DirectoryInfo dir in dirs)
                {
                    SetAllFilesUnReadOnly(dir.FullName);
                }
            }
        }

        /// <summary>
        /// 设置指定文件为非只读
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void SetFileAttributeUnReadOnly(string filePath)
        {
            // A missing file is ignored.
            if (!File.Exists(filePath))
            {
                return;
            }

            FileInfo tempFile = new FileInfo(filePath);
            tempFile.Attributes &= ~FileAttributes.ReadOnly;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="source">文件全名</param>
        public static void Erase(string source)
        {
            try
            {
                // Accepts either a file or a folder path; if neither exists there is nothing to
                // do.
                if (!File.Exists(source))
                {
                    if (!Directory.Exists(source))
                    {
                        return;
                    }
                }

                FileAttributes tempAttributes = File.GetAttributes(source);

                if ((tempAttributes & FileAttributes.Directory) != 0)
                {
                    // Directory.Delete with true fails on read-only files inside the folder, so
                    // the whole tree is cleared first.
                    SetAllFilesUnReadOnly(source);
                    Directory.Delete(source, true);
                }
                else
                {
                    FileInfo fi = new FileInfo(source);

                    fi.Attributes &= ~FileAttributes.ReadOnly;

                    File.Delete(source);
                }
            }
            catch (Exception e)
            {
                // Failures are logged as a warning with the exception message and not rethrown, so
                // the caller gets no signal either way.
                Logger.WriteWarning("FileSystemHelper.Erase()", e.Message);
            }
        }


    }
}
