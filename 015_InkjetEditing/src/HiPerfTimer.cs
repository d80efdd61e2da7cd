/*
 * Measures elapsed time with the Windows performance counter: Start and Stop each record a counter
 * reading, and Duration divides their difference by the frequency read once in the constructor.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;

namespace Inkjet.Editing
{
    public class HiPerfTimer
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        private long startTime = 0;
        private long stopTime = 0;

        private long freq = 0;

        public HiPerfTimer()
        {
            startTime = 0;
            stopTime = 0;

            // A failed frequency query throws, so an instance exists only after the frequency was
            // read.
            if (!QueryPerformanceFrequency(out freq))
            {
                throw new Win32Exception();
            }
        }

        // Start the timer
        public void Start()
        {
            // lets do the waiting threads there work
            Thread.Sleep(0);

            QueryPerformanceCounter(out startTime);
        }

        // Stop the timer
        public void Stop()
        {
            QueryPerformanceCounter(out stopTime);
        }

        // Returns the duration of the timer (in seconds)
        public double Duration
        {
            get
            {
                // Counts divided by counts per second give seconds; for example, a difference of
                // 2,500,000 at a frequency of 10,000,000 gives 0.25. Read this only after calling
                // Start and then Stop.
                return (double)(stopTime - startTime) / (double)freq;
            }
        }
    }
}
