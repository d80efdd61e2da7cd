using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inkjet.Utilities
{
    /// <summary>
    /// High performance time.
    /// </summary>
    public class HiPerfTimer
    {
        /// <summary>
        /// m_lStartTime
        /// </summary>
        private long m_lStartTime;

        /// <summary>
        /// m_lStopTime
        /// </summary>
        private long m_lStopTime;

        /// <summary>
        /// m_lFreq
        /// </summary>
        private long m_lFreq;

        /// <summary>
        /// m_IsStarted
        /// </summary>
        private bool m_IsStarted;

        /// <summary>
        /// QueryPerformanceCounter
        /// </summary>
        /// <param name="lpPerformanceCount"></param>
        /// <returns></returns>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        /// <summary>
        /// QueryPerformanceFrequency
        /// </summary>
        /// <param name="lpFrequency"></param>
        /// <returns></returns>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Initializes a new instance of the <see cref="HiPerfTimer"/> class.
        /// </summary>
        /// <exception cref="Exception">Failed to init QueryPerformanceFrequency</exception>
        public HiPerfTimer()
        {
            m_lStartTime = 0;
            m_lStopTime = 0;
            if (QueryPerformanceFrequency(out m_lFreq) == false)
            {
                throw new Exception("Failed to init QueryPerformanceFrequency");
            }
        }

        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
            QueryPerformanceCounter(out m_lStartTime);
            m_IsStarted = true;
        }

        /// <summary>
        /// Stop
        /// </summary>
        public void Stop()
        {
            if (m_IsStarted == false)
            {
                return;
            }

            QueryPerformanceCounter(out m_lStopTime);
            m_IsStarted = false;
        }


        /// <summary>
        /// Peek
        /// </summary>
        /// <returns></returns>
        public double Peek()
        {
            if (m_lStartTime == 0)
            {
                return 0;
            }

            long time = 0;
            QueryPerformanceCounter(out time);
            return (time - m_lStartTime) / (double)m_lFreq;
        }


        /// <summary>
        /// Duration
        /// </summary>
        public double Duration
        {
            get
            {
                return (m_lStopTime - m_lStartTime) / (double)m_lFreq;
            }
        }

        /// <summary>
        /// IsStarted
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return m_IsStarted;
            }
        }


    }
}
