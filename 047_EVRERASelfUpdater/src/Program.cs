namespace EVRERASelfUpdater
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// EVRERASelfUpdater.exe NAME=value ...: InstallerVersion, ProductName, DestFolder,
    /// SourceFolder, Files (names separated by ';'), WaitTimeout (ms), RemoveSource,
    /// LaunchHomeCenter, LaunchCheckForUpdate, LaunchWebInstaller, CheckServerRoot.
    /// A name not given keeps SelfUpdater's default.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                // The text is split at the first '=' only, so "Files=a=b" gives "a=b". An argument
                // without '=' is skipped.
                string[] pair = arg.Split(new[] { '=' }, 2);
                if (pair.Length != 2) continue;
                string value = pair[1];
                // Names are case-insensitive; unknown names are ignored.
                switch (pair[0].ToLowerInvariant())
                {
                    case "installerversion": SelfUpdater.InstallerVersion = value; break;
                    case "productname": SelfUpdater.ProductName = value; break;
                    case "destfolder": SelfUpdater.DestFolder = value; break;
                    case "sourcefolder": SelfUpdater.SourceFolder = value; break;
                    // Empty entries are dropped, e.g. "a.dll;;b.exe;" gives two names.
                    case "files": SelfUpdater.Files = new List<string>(value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)); break;
                    // The Parse calls throw on bad text such as "yes", ending Main before Execute
                    // runs. bool.Parse accepts "true" in any case.
                    case "waittimeout": SelfUpdater.WaitTimeout = int.Parse(value); break;
                    case "removesource": SelfUpdater.RemoveSource = bool.Parse(value); break;
                    case "launchhomecenter": SelfUpdater.LaunchHomeCenter = bool.Parse(value); break;
                    case "launchcheckforupdate": SelfUpdater.LaunchCheckForUpdate = bool.Parse(value); break;
                    case "launchwebinstaller": SelfUpdater.LaunchWebInstaller = bool.Parse(value); break;
                    case "checkserverroot": SelfUpdater.CheckServerRoot = value; break;
                }
            }

            // Execute receives every argument again, parsed or not.
            SelfUpdater.Execute(args);
        }
    }
}
