/*
 * Data holder for one component's download record, matching a Job element in
 * downloadInformation.xml, plus a list type that finds or removes jobs by component name. Both
 * lookups do a linear scan and act only on the first job whose name matches.
 */
using System;
using System.Collections.Generic;

namespace Evdelix.Download
{
    public class TortazaJob
    {
        private Guid id;

        /// <summary>
        /// maps each JobCollection item with job Index
        /// </summary>
        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        private string componentName;
        /// <summary>
        /// component name ,like PSMDBS,STS etc 
        /// </summary>
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        /// <summary>
        /// DownloadChecker treats only "Completed" and "InCompleted" as known states; any other
        /// value, including null, is reported as never downloaded.
        /// </summary>
        private string status;
        /// <summary>
        /// current status of the downloadjob
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Stays null until assigned; BitsDownloadObject sets a fresh collection for every job it
        /// reads from the XML.
        /// </summary>
        private TortazaJobFileCollection jobFileCollection;

        public TortazaJobFileCollection JobFileCollection
        {
            get { return jobFileCollection; }
            set { jobFileCollection = value; }
        }        
    }


    public class TortazaJobCollection : List<TortazaJob>
    {
        /// <summary>
        /// Uses ordinal, case-sensitive string equality and returns the first match, or null. For
        /// example, with two jobs named "STS", only the earlier one is ever returned.
        /// </summary>
        public TortazaJob GetJobByComponentName(string jobcomponentName)
        {
            if (this != null && this.Count > 0)
            {
                foreach (TortazaJob job in this)
                {
                    if (job.ComponentName == jobcomponentName)
                    {
                        return job;
                    }
                }
            }

            return null;
        }

        public void RemoveJobByComponentName(string jobcomponentName)
        {
            if (this != null && this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].ComponentName == jobcomponentName)
                    {
                        // The break makes only the first matching job be removed, so it also
                        // avoids skipping the element that shifts into index i after RemoveAt.
                        this.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }
}
