using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Evdelix.Download
{
    /// <summary>
    /// Proxy kinds of KDownload_SetUserProxy.
    /// </summary>
    public enum KDownloadProxyType
    {
        K_PROXY_HTTP = 1
    }

    /// <summary>
    /// State of one KDownload job, as the engine reports it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KDownloadJobInformation
    {
        /// <summary>
        /// The field order and widths follow the engine's struct: two 64-bit sizes, then a 32-bit
        /// state.
        /// </summary>
        public ulong TotalSize;
        public ulong ReceivedSize;
        public uint State;
    }

    /// <summary>
    /// Collects the KDownload jobs of one batch and their byte counts from the engine's callbacks.
    /// </summary>
    internal class AiODownloadObserver
    {
        private class JobState
        {
            public ulong Total;
            public ulong Received;
            public bool Completed;
        }

        /// <summary>
        /// Every read and write goes through m_lock, so callbacks and readers on different threads
        /// see whole updates.
        /// </summary>
        private readonly Dictionary<Guid, JobState> m_jobs = new Dictionary<Guid, JobState>();
        private readonly object m_lock = new object();

        public bool DownloadStarted { get; set; }

        public void OnJobAdd(Guid jobId)
        {
            // A repeated id resets its entry to zero bytes and not completed.
            lock (m_lock) { m_jobs[jobId] = new JobState(); }
        }

        public void OnJobStart(Guid jobId, KDownloadJobInformation info)
        {
            // Get creates missing entries, so a start, progress or completion that arrives before
            // OnJobAdd still counts.
            lock (m_lock) { Get(jobId).Total = info.TotalSize; }
        }

        public void OnJobProgress(Guid jobId, ulong total, ulong received)
        {
            lock (m_lock)
            {
                JobState state = Get(jobId);
                state.Total = total;
                state.Received = received;
            }
        }

        public void OnJobCompleted(Guid jobId, KDownloadJobInformation info)
        {
            lock (m_lock)
            {
                JobState state = Get(jobId);
                state.Total = info.TotalSize;
                state.Received = info.ReceivedSize;
                state.Completed = true;
            }
        }

        /// <summary>
        /// Errors are not recorded, so a failed job stays incomplete and Done stays false.
        /// </summary>
        public void OnJobError(Guid jobId, uint errorCode)
        {
        }

        /// <summary>
        /// True when every job of the batch has completed.
        /// </summary>
        public bool Done()
        {
            lock (m_lock)
            {
                foreach (JobState state in m_jobs.Values)
                {
                    if (!state.Completed) return false;
                }
                // An empty batch is never done.
                return m_jobs.Count > 0;
            }
        }

        public int TotalCount()
        {
            lock (m_lock) { return m_jobs.Count; }
        }

        public int ReceivedCount()
        {
            lock (m_lock)
            {
                int count = 0;
                foreach (JobState state in m_jobs.Values) { if (state.Completed) count++; }
                return count;
            }
        }

        public ulong TotalSize()
        {
            lock (m_lock)
            {
                ulong size = 0;
                // Sums are unchecked and wrap on overflow, e.g. jobs of 100 and 250 bytes give
                // 350.
                foreach (JobState state in m_jobs.Values) { size += state.Total; }
                return size;
            }
        }

        public ulong ReceivedSize()
        {
            lock (m_lock)
            {
                ulong size = 0;
                foreach (JobState state in m_jobs.Values) { size += state.Received; }
                return size;
            }
        }

        /// <summary>
        /// The caller must hold m_lock.
        /// </summary>
        private JobState Get(Guid jobId)
        {
            JobState state;
            if (!m_jobs.TryGetValue(jobId, out state))
            {
                state = new JobState();
                m_jobs[jobId] = state;
            }
            return state;
        }
    }
}
