using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Evdelix.Utilities;

namespace Evdelix.Download
{
    /// <summary>
    /// a Download Job Class represent an download job. 
    /// </summary>
    public class DownloadJob : IJob
    {
        private IList<IJobItem> _items;

        public DownloadJob()
            : this(null, null, null)
        {
        }


        public DownloadJob(string target, string location)
            : this(target, location, null)
        {
        }

        private string _target = String.Empty;

        private string _location = String.Empty;

        private object _token = null;

        private string _jobName = String.Empty;
        
        /// <summary>
        /// the DownloadJob construct not contain any DownloadItems, user need to directly append those 
        /// download items into Items collection after create this download job.
        /// <remarks>user assign target and location can save the clients work to specify for each item .</remarks> 
        ///
        /// </summary>
        /// <param name="target">the clients computer local target folder path</param>
        /// <param name="location">the remote server target path</param>
        public DownloadJob(string target, string location, object token)
        {
            _target = target;
            _location = location;

            _items = new List<IJobItem>(100  /* size optimized for up to 100 download items per download job */   );

            _token = token;
        }

        #region IJob Members
        public string Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        public IList<IJobItem> Items
        {
            get
            {
                return _items;
            }
        }

        public object Token
        {
            get { return _token; }
            set { _token = value; }
        }

        public string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        #endregion
    }

    /// <summary>
    /// Represent an Item of the
    /// DownloadJob's download job
    /// </summary>
    public class DownloadItem : IJobItem
    {
        private string sourceName;
        private string targetName;

        public DownloadItem(string target, string source)
        {
            this.targetName = target;
            this.sourceName = source;
        }

        #region IJobItem Members

        public string SourceName
        {
            get { return sourceName; }
        }

        public string TargetName
        {
            get { return targetName; }
        }

        #endregion
    }


    public class DownloadChecker
    {
        /// <summary>
        /// Cache folder under the temp path, named by the "DownloadTempFolder" install property; it
        /// must match the folder BitsDownloadObject writes downloadInformation.xml to, because
        /// ClearDownloadCache deletes this whole tree.
        /// </summary>
        private static string downloadCachePath = Path.Combine
            (
                Path.GetTempPath(),
                Evdelix.Runtime.InstallData.Default.Properties["DownloadTempFolder"].ToString()
            );

        /// <summary>
        /// variable to storage singleton class content
        /// </summary>
        public static BitsDownloadObject bitsDownloadObject = BitsDownloadObject.CreateInstance();

        /// <summary>
        /// Kill Previous Job according to JobName and TargetFile
        /// </summary>
        /// <param name="job"></param>
        public static void KillPreviousJob(IJob job)
        {
            try
            {
                IBackgroundCopyManager bcm = new BackgroundCopyManager() as IBackgroundCopyManager;

                IEnumBackgroundCopyJobs enumJobs;

                // Flag 0 limits the enumeration to the current user's jobs.
                bcm.EnumJobs(0, out enumJobs);

                IBackgroundCopyJob jobNeedToCancel = null;

                uint jobCount;

                enumJobs.GetCount(out jobCount);

                uint fetched = 0;

                for (int jobIndex = 0; jobIndex < jobCount; jobIndex++)
                {
                    IBackgroundCopyJob currJob;

                    // Fetches one job at a time; fetched stays 0 when the enumerator has nothing
                    // more, so the body is skipped.
                    enumJobs.Next(1, out currJob, out fetched);

                    // whether there is job with this name
                    if (fetched > 0)
                    {
                        string currName;

                        currJob.GetDescription(out currName);

                        // Ordinal-style exact match on the description; a job whose description
                        // differs only in case is left alone.
                        if (currName.CompareTo(job.JobName) == 0)
                        {
                            bool CreateSourcePathAndFile = false;
                            // check if the OutputFilePath , with this job is the same as targetpath 
                            IEnumBackgroundCopyFiles enumFiles;

                            currJob.EnumFiles(out enumFiles);

                            uint filesCount;

                            enumFiles.GetCount(out filesCount);

                            // A named job with no files is cancelled as well, since it cannot be
                            // resumed into anything useful.
                            if (filesCount == 0)
                                CreateSourcePathAndFile = true;
                            for (int fileIndex = 0; fileIndex < filesCount; fileIndex++)
                            {
                                IBackgroundCopyFile file;

                                enumFiles.Next(1, out file, out fetched);

                                if (fetched > 0)
                                {
                                    string targetFilePath;
                                    file.GetLocalName(out targetFilePath);

                                    // Files are matched by position, so the order of job.Items has
                                    // to follow the order the files were added to the BITS job.
                                    if (fileIndex < job.Items.Count && targetFilePath.CompareTo(job.Items[fileIndex].TargetName) == 0)
                                        CreateSourcePathAndFile = true;
                                }
                            }

                            if (CreateSourcePathAndFile)
                            {
                                jobNeedToCancel = currJob;
                                // Cancelling removes the job and its partial files from BITS;
                                // cancelling continues through the remaining jobs instead of
                                // stopping at the first match.
                                currJob.Cancel();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("DownloadChecker", ex.Message);
            }            
        }

        /// <summary>
        /// check if the cached download information matches the given version and language;
        /// otherwise clear the cache and start new download information
        /// </summary>
        /// <param name="version"></param>
        /// <param name="lancode"></param>
        /// <returns></returns>
        public static bool ValidateProductVersion(string version, string lancode)
        {
            if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(lancode))
            {
                return false;
            }

            if (bitsDownloadObject != null)
            {
                // Version comparison, not string comparison, so "1.0.0" and "1.0" differ but
                // "01.2" and "1.2" are equal. new Version throws on a malformed string.
                if ((bitsDownloadObject.Version.CompareTo(new Version(version)) == 0) &&
                    bitsDownloadObject.Language == lancode)
                {
                    return true;
                }
            }
            // The folder has to be deleted before SaveToXml, which recreates it; the other order
            // would delete the new XML file too.
            ClearDownloadCache();

            bitsDownloadObject = new BitsDownloadObject();

            bitsDownloadObject.Version = new Version(version);

            bitsDownloadObject.Language = lancode;

            BitsDownloadObject.SaveToXml(bitsDownloadObject);
            return false;        
        }

        /// <summary>
        /// Get A Download Task by ModuleName,for Client display.
        /// </summary>
        /// <param name="componentName">The ComponentName,e.g. STS,PSMDBS,SQLEXP</param>
        /// <returns>A Download Task</returns>
        public static TortazaJob GetAJobByName(string componentName)
        {
            return bitsDownloadObject.JobCollection.GetJobByComponentName(componentName);
        }

        /// <summary>
        /// to check the Status of a download task.to decide whether it is restore to download or resume the download 
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        public static ComponentDonwloadStatus CheckComponentDonwloadStatus(string componentName)
        {
            TortazaJob job = bitsDownloadObject.JobCollection.GetJobByComponentName(componentName);
            
            if (job != null)
            {
                if (job.Status == "Completed")
                {
                    Logger.WriteInfo("CheckComponentDonwloadStatus", string.Format("Download for {0} is completed.", componentName));
                    return ComponentDonwloadStatus.Completed;
                }

                if (job.Status == "InCompleted")
                {
                    Logger.WriteInfo("CheckComponentDonwloadStatus", string.Format("Download for {0} is incomplete.", componentName));
                    return ComponentDonwloadStatus.InCompleted;
                }
            }

            Logger.WriteInfo("CheckComponentDonwloadStatus", string.Format("Download for {0} is never done.", componentName));
            return ComponentDonwloadStatus.NeverDownload;
        }

        /// <summary>
        /// According to JobName to remove a job from XMLJobCollection and save to downloadinformation xml file
        /// </summary>
        /// <param name="componentName"></param>
        public static void RemoveComponentDonwloadStatus(string componentName)
        {
            bitsDownloadObject.JobCollection.RemoveJobByComponentName(componentName);
            BitsDownloadObject.SaveToXml(bitsDownloadObject);
        }

        /// <summary>
        /// when the versionlan code changed ,the downloadchecker should delete all the files in Tempdownloadfolder 
        /// </summary>
        private static void ClearDownloadCache()
        {
            DirectoryInfo dic = new DirectoryInfo(downloadCachePath);

            if (dic.Exists)
            {
                dic.Attributes = FileAttributes.Normal;

                dic.Delete(true);
            }
        }

        /// <summary>
        /// To check the jobs' filed MD5Value
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public static bool ValidateFileMD5Value(TortazaJob job)
        {
            if (job != null && job.JobFileCollection.Count > 0)
            {
                foreach (TortazaJobFile file in job.JobFileCollection)
                {
                    string filePath = Path.Combine(downloadCachePath, file.Path);

                    Logger.WriteInfo("ValidateFileMD5Value", "Validate file path " + filePath);

                    if (File.Exists(filePath))
                    {
                        string valueMd5 = string.Empty;
                        valueMd5 = MD5Calculator(filePath);

                        // Plain string compare, so the stored value must be lowercase hex like the
                        // one MD5Calculator produces. A read failure yields null, which never
                        // equals a stored value.
                        if (valueMd5 != file.MD5Value)
                        {
                            Logger.WriteInfo("ValidateFileMD5Value", "MD5 is not correct for file " + filePath);
                            return false;
                        }
                    }
                    else
                    {
                        Logger.WriteInfo("ValidateFileMD5Value", string.Format("File {0} not found", filePath));
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// GetMD5Value
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5Value(string filePath)
        {
            if (File.Exists(filePath))
            {
                string md5 = MD5Calculator(filePath);

                return md5;
            }
            return string.Empty;
        }

        /// <summary>
        /// Md5 Calculator the path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string MD5Calculator(string path)
        {
            string fileMd5 = null;
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    MD5CryptoServiceProvider md5CryptoService = new MD5CryptoServiceProvider();
                    byte[] tempCode = md5CryptoService.ComputeHash(fileStream);
                    fileStream.Close();
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < tempCode.Length; i++)
                    {
                        // "x2" pads each byte to two digits, so 0x0A becomes "0a" rather than "a".
                        sb.Append(tempCode[i].ToString("x2"));
                    }
                    fileMd5 = sb.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInfo("MD5Calculator", ex.Message);
                Logger.WriteInfo("XmlMD5Validaty", "MD5 Transform ERROR");
            }
            return fileMd5;
        }
    }
}
