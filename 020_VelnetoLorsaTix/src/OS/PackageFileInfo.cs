/*
 * Describes one package entry: the action to apply (copy, delete, delete folder or run), the
 * file's size, version, name, install and local paths, and three timestamps.
 */
namespace Velneto.LorsaTix.OS
{
    using System;

    public struct PackageFileInfo
    {
        public enum Action
        {
            Copy = 0,
            Delete = 1,
            DeleteFolder = 2,
            Run = 3,
        }

        public long lSize;

        public Action actionType;

        public string strVersion;

        public string strFilename;

        public string strInstallDir;

        public string strLocalPath;

        public long lCreationTime;

        public long lLastWriteTime;

        public long lLastAccessTime;
    }
}
