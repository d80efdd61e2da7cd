/*
 * Describes one downloaded file: its name, its location in the download cache, and its expected
 * MD5 hash, plus a list type that finds a file by name.
 */
using System.Collections.Generic;

namespace Evdelix.Download
{
    public class TortazaJobFile
    {
        private string name;

        /// <summary>
        /// DownloadChecker combines this with the download cache folder to locate the file.
        /// </summary>
        private string path;

        /// <summary>
        /// Compared with the lowercase hex string that MD5Calculator produces, using exact string
        /// inequality, so an uppercase stored value never matches.
        /// </summary>
        private string md5value;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// saves the location in the bits cache.
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }


        /// <summary>
        /// to check
        /// </summary>
        public string MD5Value
        {
            get { return md5value; }
            set { md5value = value; }
        }
       
    }

    public class TortazaJobFileCollection : List<TortazaJobFile>
    {
        /// <summary>
        /// Returns the first file whose Name matches exactly, or null if none does.
        /// </summary>
        public TortazaJobFile GetJobFileByName(string fileName)
        {
            if (this != null && this.Count > 0)
            {
                foreach (TortazaJobFile file in this)
                {
                    if (file.Name == fileName)
                    {
                        return file;
                    }
                }
            }
            return null;
        }
    }
}
