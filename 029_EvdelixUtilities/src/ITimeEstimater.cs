/*
 * Declares a pausable timer that reports remaining and total time, either from a supplied finished
 * percentage or without one, plus a validity flag.
 */
using System;


namespace Evdelix.Utilities
{
    public interface ITimeEstimater
    {
        void Start();
        void Start(float BaseTime);
        void Stop();

        void Pause();
        void Resume();
        TimeSpan GetRemainingTime(float CurrentFinishedPercentage);
        TimeSpan GetRemainingTime();
        TimeSpan GetTotalTime(float CurrentFinishedPercentage);
        TimeSpan GetTotalTime();
        bool IsEstimateResultValid { get; }
    }
}
