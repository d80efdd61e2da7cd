/*
 * Estimates the total and remaining duration of a download from the percentage the caller reports
 * and a stopwatch started by Start. Each GetRemainingTime or GetTotalTime call first runs
 * EstimeteLMS. EstimeteLMS projects a total from elapsed time and percentage, feeds it through a
 * 30-tap adaptive filter and smooths the filter output into aprioriEstimeteTime, the value both
 * getters read. Pause, Resume and Stop only move the stopwatch and EstimateStatus, and estimation
 * runs only while the status is Estimating.
 */
using System;
using System.Diagnostics;

namespace Evdelix.Utilities
{
    #region DownloadTimeEstimator
    public class DownloadTimeEstimator : ITimeEstimater
    {
        /// <summary>
        /// Every estimate rests on this reading, and TotalExecuteTime truncates it to whole
        /// seconds.
        /// </summary>
        private Stopwatch _timeStopwatch = new Stopwatch();
        private object _object = new object();
        private object _Estimateobject = new object();

        private EsStatus _status = EsStatus.Stop;
        /// <summary>
        /// Set by EstimeteLMS when the filter output is ahead of elapsed time, and cleared when it
        /// falls behind or the estimate hits its cap.
        /// </summary>
        private bool _estimateResultValid = false;
        /// <summary>
        /// Forces EstimeteLMS to recompute the projected total even when the percentage has not
        /// changed; Start sets it, and so does each getter whose estimate has run out.
        /// </summary>
        private bool _estimateRequired = false;

        #region Members for Sequence Method

        /// <summary>
        /// Percentage of the last recomputation; the parameterless getters pass it back in.
        /// </summary>
        private float _oldFinishedPercentage = -1;

        #endregion

        #region Members for Adaptive Model1

        /// <summary>
        /// Weights of the 30-tap adaptive filter; Start sets only the first to 1, so on a new
        /// instance the filter first passes its newest input through unchanged.
        /// </summary>
        private float[] FilterCoef = new float[30];
        /// <summary>
        /// History of projected totals, newest at index 0.
        /// </summary>
        private float[] InputSignal = new float[30];

        #endregion

        /// <summary>
        /// Smoothed total duration in seconds that the getters report; oldaprioriEstimeteTime keeps
        /// the previous raw filter output for the blend.
        /// </summary>
        private float aprioriEstimeteTime;
        private float oldaprioriEstimeteTime;

        private float _oldExactInstallTime;
        private int FilterLength;

        private DownloadTimeEstimator _estimator;

        #region 属性
        public long TotalExecuteTime
        {
            get { return (long)_timeStopwatch.Elapsed.TotalSeconds; }
        }

        public bool IsEstimateResultValid
        {
            get { return _estimateResultValid; }
        }

        #endregion

        #region 方法
        public EsStatus EstimateStatus
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Returns null instead of throwing when construction fails.
        /// </summary>
        public static DownloadTimeEstimator CreateDownloadTimeEstimator()
        {
            try
            {
                DownloadTimeEstimator estimator = new DownloadTimeEstimator();
                return estimator;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a second instance on first access and keeps it in this instance's field, so each
        /// instance has its own Default.
        /// </summary>
        public DownloadTimeEstimator Default
        {
            get
            {
                if (_estimator != null)
                {
                    return _estimator;
                }
                else
                {
                    _estimator = CreateDownloadTimeEstimator();
                    return _estimator;
                }
            }
        }

 


        public DownloadTimeEstimator()
        {

        }

        // baseTime(s)


        public void Start(float BaseTime)
        {
            // The argument is ignored; this overload behaves exactly like Start().
            Start();
        }

        /// <summary>
        /// Only the first filter weight is reset; the other weights, the input history and the
        /// previous estimates carry over from any earlier run.
        /// </summary>
        public void Start()
        {
            _estimateResultValid = false;
            _estimateRequired = true;

            FilterCoef[0] = (float)1.0;//第一个系数为1.

            _timeStopwatch.Reset();
            _timeStopwatch.Start();

            EstimateStatus = EsStatus.Estimating;

        }

        public void Stop()
        {

            _timeStopwatch.Stop();

            EstimateStatus = EsStatus.Stop;
        }

        public void Pause()
        {
            if (EstimateStatus == EsStatus.Estimating)
            {
                _timeStopwatch.Stop();
                EstimateStatus = EsStatus.Pause;
            }
        }

        /// <summary>
        /// Unlike Pause, this has no status check: it restarts the stopwatch and sets Estimating
        /// from any status, including Stop.
        /// </summary>
        public void Resume()
        {
            _timeStopwatch.Start();
            EstimateStatus = EsStatus.Estimating;
        }



        /// <summary>
        /// Returns estimated total minus elapsed seconds, e.g. 120 - 90 = 30 s; when that is 0 or
        /// less it returns 1 s and flags a recomputation.
        /// </summary>
        public TimeSpan GetRemainingTime(float CurrentFinishedPercentage)
        {
            EstimeteLMS(CurrentFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);

            if (ret <= 0)
            {
                _estimateRequired = true;
                ret = 1;
            }

            return TimeSpan.FromSeconds(ret);

        }

        /// <summary>
        /// With no recomputation flagged, the filter steps again on the previous projected total.
        /// </summary>
        public TimeSpan GetRemainingTime()
        {

            EstimeteLMS(_oldFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {
                _estimateRequired = true;
                ret = 1;
            }
            return TimeSpan.FromSeconds(ret);
        }

        /// <summary>
        /// Returns the whole-second total; an estimate that has run out only flags a recomputation.
        /// </summary>
        public TimeSpan GetTotalTime(float CurrentFinishedPercentage)
        {
            EstimeteLMS(CurrentFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {

                _estimateRequired = true;
            }

            return TimeSpan.FromSeconds((long)aprioriEstimeteTime);
        }

        public TimeSpan GetTotalTime()
        {
            EstimeteLMS(_oldFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {

                _estimateRequired = true;
            }
            return TimeSpan.FromSeconds((long)aprioriEstimeteTime);
        }


        #region 基于FXLMS的自适应估计方法
        private void EstimeteLMS(float CurrentFinishedPercentage)
        {
            if (EstimateStatus != EsStatus.Estimating)
            {
                return;
            }

            // Below 1 percent no estimate is made; from 0.1 up to 1 the lock is taken only to
            // clear the valid flag.
            if (CurrentFinishedPercentage < 0.1)
            {
                return;
            }
            try
            {
                float exactInstallTime;
                long totalExecuteTime;
                float error;
                float filterInput;


                float stepSize;
                lock (_Estimateobject)
                {
                    if (CurrentFinishedPercentage < 1)
                    {
                        _estimateResultValid = false;
                        return;
                    }

                    exactInstallTime = _oldExactInstallTime;

                    if (CurrentFinishedPercentage != _oldFinishedPercentage || _estimateRequired)
                    {
                        totalExecuteTime = TotalExecuteTime;

                        // Linear extrapolation, with the +1 avoiding division by zero: 30 s
                        // elapsed at 29 percent gives 30 / 30 * 100 = 100 s.
                        exactInstallTime = (totalExecuteTime / (CurrentFinishedPercentage + 1)) * 100;

                        if (exactInstallTime > 50000)
                        {
                            exactInstallTime = 50000;
                        }

                        _oldExactInstallTime = exactInstallTime;

                        _oldFinishedPercentage = CurrentFinishedPercentage;
                        _estimateRequired = false;
                    }

                    // Drops the oldest sample so the new one can enter at index 0 before the
                    // output is computed.
                    for (int i = InputSignal.Length - 2; i >= 0; i--)
                    {
                        InputSignal[i + 1] = InputSignal[i];
                    }

                    InputSignal[0] = exactInstallTime;

                    filterInput = 0;
                    for (int i = 0; i < InputSignal.Length; i++)
                    {
                        filterInput += InputSignal[i] * FilterCoef[i];
                    }

                    error = exactInstallTime - filterInput;

                    // Step grows with the squared error and saturates at 2e-10; an error of 0
                    // gives no update, an error of 1 s gives about 2e-10 * 0.55.
                    stepSize = (float)(2.0e-10f * (1 - Math.Exp(-0.8 * error * error)));

                    for (int i = 0; i < InputSignal.Length; i++)
                    {
                        FilterCoef[i] += stepSize * InputSignal[i] * error;
                    }

                    totalExecuteTime = TotalExecuteTime;

                    // Accepted only with more than 5 s of margin; the published total is 70
                    // percent of the previous raw output plus 30 percent of this one, so 100 then
                    // 110 gives 103.
                    if (filterInput > totalExecuteTime + 5)
                    {
                        _estimateResultValid = true;

                        aprioriEstimeteTime = oldaprioriEstimeteTime * 0.7f + filterInput * 0.3f;

                        oldaprioriEstimeteTime = filterInput;
                    }
                    else
                    {
                        _estimateResultValid = false;
                        _estimateRequired = true;
                    }

                    if (aprioriEstimeteTime > 50000)
                    {
                        aprioriEstimeteTime = 50000;
                        _estimateResultValid = false;
                        _estimateRequired = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion



        /// <summary>
        /// Calls are compiled only when DEBUG is defined, and the body is empty.
        /// </summary>
        [Conditional("DEBUG")]
        private static void WriteDebug(object sender, string message)
        {
        }


        #endregion
    }

    #endregion
}
