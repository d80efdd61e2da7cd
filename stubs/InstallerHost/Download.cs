// Installer engine stand-in, download part: fetches the files of a list through DownloadManager
// into %TEMP%\[DownloadTempFolder], printing the progress, then checks them against their MD5
// values with DownloadChecker. List file, one file a line: <source URL>|<file name>|<md5>
using System;
using System.IO;
using System.Threading;
using Evdelix.Download;
using Evdelix.Runtime;

static partial class Program
{
    static partial void RunDownload(string listFile)
    {
        string cache = Path.Combine(Path.GetTempPath(), InstallData.Default.Properties["DownloadTempFolder"].ToString());
        Directory.CreateDirectory(cache);
        DownloadJob job = new DownloadJob(cache, cache);
        job.JobName = Path.GetFileNameWithoutExtension(listFile);
        TortazaJob check = new TortazaJob();
        check.ComponentName = job.JobName;
        check.JobFileCollection = new TortazaJobFileCollection();
        foreach (string line in System.IO.File.ReadAllLines(listFile))
        {
            string[] f = line.Split('|');
            if (f.Length != 3) continue;
            job.Items.Add(new DownloadItem(Path.Combine(cache, f[1]), f[0]));
            TortazaJobFile file = new TortazaJobFile();
            file.Name = f[1];
            file.Path = f[1];
            file.MD5Value = f[2];
            check.JobFileCollection.Add(file);
        }

        ManualResetEvent ended = new ManualResetEvent(false);
        DownloadManager manager = new DownloadManager();
        manager.DownloadStarted += (s, e) => Console.WriteLine("== Download started: " + e.Job.JobName);
        manager.DownloadProgress += (s, e) => Console.WriteLine("   {0}/{1} files, {2}/{3} bytes", e.DownloadedFiles, e.TotalFiles, e.DownloadedSize, e.TotalSize);
        manager.DownloadFinished += (s, e) => { Console.WriteLine("== Download finished"); ended.Set(); };
        manager.DownloadError += (s, e) => { Console.WriteLine("== Download error: {0} {1}", e.Reason, e.Exception.Message); ended.Set(); };
        manager.BeginDownload(job);
        ended.WaitOne(TimeSpan.FromMinutes(5));

        Console.WriteLine("MD5 check: " + (DownloadChecker.ValidateFileMD5Value(check) ? "passed" : "failed"));
    }
}
