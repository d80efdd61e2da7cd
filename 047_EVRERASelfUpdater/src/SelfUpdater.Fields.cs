/*
 * Holds SelfUpdater's shared static state: settings behind its properties, the per-run backup
 * folder and rollback stack of copied names, the product file list, the form and the success flag.
 */
namespace EVRERASelfUpdater
{
    using System.Collections.Generic;

    public partial class SelfUpdater
    {
        private static string _installerVersion;
        private static string _productName;
        private static string _destFolder;
        private static string _sourceFolder;
        private static bool _removeSource;
        private static string _regExePath;

        private static readonly string RandNumber;

        private static readonly string BackupFolder;
        private static readonly Stack<string> Backup;
        private static readonly List<string> ProductFiles;

        private static readonly Form1 form;
        private static bool updateSucceeded;
    }
}
