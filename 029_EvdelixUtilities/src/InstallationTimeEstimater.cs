/*
 * Estimates how long an installation takes from the percentages the caller reports, a stopwatch,
 * and the process's recent CPU and I/O activity. Start(float) seeds a base time scaled by an
 * operating-system coefficient and 1.2, while Start() fits a three-weight CPU/IO model to the
 * current base time through initialAdaptiveCoef. The public getters call EstimeteLMS_Model3, which
 * projects a total from percentage, base time and elapsed time, passes it through a 30-tap
 * adaptive filter and smooths the result into aprioriEstimeteTime. The other estimation methods
 * work on the same fields under the same lock. Separate static helpers parse a '/'-separated
 * name=value string of per-component times and share one cached parse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;

using System.Globalization;


namespace Evdelix.Utilities
{

    #region InstallationTimeEstimater
    public class InstallationTimeEstimater : ITimeEstimater
    {
        /// <summary>
        /// Step size for the three-weight model in EstimeteLMS, EstimeteLMS_Model2 and Estimete;
        /// the first two scale it by an error-dependent factor.
        /// </summary>
        private const float _updateStep = 0.005f;
        /// <summary>
        /// Estimete skips a repeated percentage only while _cycle is below ten times this value.
        /// </summary>
        private const int _cycleMaximum = 1;

        /// <summary>
        /// Counter 0 is set up for processor time and counter 1 for I/O bytes per second of this
        /// process; RefreshIoAverageBytes reads counter 1, and CPU use is computed from
        /// Process.TotalProcessorTime instead.
        /// </summary>
        private static readonly string[] _categroyName = { "Process", "Process" };
        private static readonly string[] _counterName = { "% Processor Time", "IO Data Bytes/sec" };

        private readonly string _processName = Process.GetCurrentProcess().ProcessName;
        /// <summary>
        /// A slot becomes null when its counter cannot be configured; RefreshIoAverageBytes checks
        /// for that.
        /// </summary>
        private readonly PerformanceCounter[] _processCounter = { new PerformanceCounter(), new PerformanceCounter() };
        private Stopwatch _timeStopwatch = new Stopwatch();
        private object _object = new object();
        private object _Estimateobject = new object();

        private EsStatus _status = EsStatus.Stop;
        private bool _estimateResultValid = false;
        private bool _estimateRequired = false;
        /// <summary>
        /// Base time in seconds; Start() uses it as it stands, and Start(float) replaces it when
        /// given a positive value.
        /// </summary>
        private float _baseTime = 180.0f;
        /// <summary>
        /// Multiplier per operating-system key, applied to the base time in Start(float).
        /// </summary>
        private IDictionary<string, float> _basedCoeff = new Dictionary<string, float>();

        #region Members for Sequence Method
        /// <summary>
        /// Weights of the model CpuTime * w0 + HardTime * w1 + 10 * w2, adapted by the LMS methods
        /// and refitted by initialAdaptiveCoef.
        /// </summary>
        private readonly float[] _params = { 0.1f, 0.1f, 0.8f };
        private float _oldFinishedPercentage = 0;
        /// <summary>
        /// Blend weights rewritten from the percentage by each estimation method; Estimete keeps
        /// the last values once the percentage reaches 10.
        /// </summary>
        private readonly float[] _lowPassFilterCoef = { 0.3f, 0.7f };

        #endregion

        #region Members for Adaptive Model1
        /// <summary>
        /// 30-tap adaptive filter for EstimeteLMS_Model3, newest projected total at InputSignal[0].
        /// </summary>
        private float[] FilterCoef = new float[30];
        private float[] InputSignal = new float[30];

        #endregion

        #region Members for Adaptive Model2
        /// <summary>
        /// Last four CPU samples, oldest first; the weights sum to 1, so the newest sample counts
        /// 40 percent.
        /// </summary>
        private readonly float[] _CpuValueSequsnce = new float[4];
        private readonly float[] _CpuValueCoef = { 0.1f, 0.2f, 0.3f, 0.4f };
        /// <summary>
        /// I/O sample window; only its newest entry feeds _IoAverageBytes.
        /// </summary>
        private readonly float[] _IoValueSequsnce = new float[4];
        private readonly float[] _IoValueCoef = { 0.1f, 0.2f, 0.3f, 0.4f };

        #endregion

        /// <summary>
        /// Total estimate in seconds that the getters report; oldaprioriEstimeteTime holds the
        /// value it is smoothed against.
        /// </summary>
        private float aprioriEstimeteTime;
        private float oldaprioriEstimeteTime;

        /// <summary>
        /// Counts early passes of Estimate; the getters reset it when the estimate runs out.
        /// </summary>
        private int _cycle = 0;

        private float _oldExactInstallTime;
        private int FilterLength;

        private float _cpuAverageRate;

        private float _IoAverageBytes;
        /// <summary>
        /// Processor time and whole-second elapsed time at the last CPU sample, the baseline for
        /// CaculCpuUsageRate.
        /// </summary>
        private TimeSpan _oldProcessTime;
        private long _oldExecuteTime;

        #region 属性
        public long TotalExecuteTime
        {
            get { return (long) _timeStopwatch.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Maps the weighted CPU average to 0..10, so 0 percent gives 10 and 100 percent gives 0;
        /// reads under _object, the lock RefreshCpuAverageProcessRate writes under.
        /// </summary>
        public float CpuTime
        {
            get 
            {
                lock (_object)
                {
                    return (100 - _cpuAverageRate) / 10;
                }
            }
        }

        /// <summary>
        /// Same mapping for the I/O average, whose samples RefreshIoAverageBytes clamps to 100.
        /// </summary>
        public float HardTime
        {
            get
            {
                lock (_object)
                {
                    return (100 - _IoAverageBytes) / 10;
                }
            }
        }

        public bool IsEstimateResultValid
        {
            get { return _estimateResultValid;}
        }

        #endregion

        #region 方法
        public EsStatus EstimateStatus
        {
            get { return _status;}
            set { _status = value; }
        }

        /// <summary>
        /// Returns null instead of throwing; Default keeps no null, so its next access tries again.
        /// </summary>
        public static InstallationTimeEstimater  CreateInstllationTimeEstimater()
        {
            try
            {
                InstallationTimeEstimater estimator = new InstallationTimeEstimater();
                return estimator;
            }
            catch
            {
                return null;
            }
        }

        private static InstallationTimeEstimater _estimator;
        public static InstallationTimeEstimater Default
        {
            get 
            {
                if (_estimator != null)
                {
                    return _estimator;
                }
                else
                {
                    _estimator = CreateInstllationTimeEstimater();
                    return _estimator;
                }
            }
        }

        /// <summary>
        /// Configures both counters for the current process name, catching failures per slot,
        /// records the baseline for CPU sampling and fills the coefficient table; any other
        /// exception is passed to Logger.WriteError and construction still completes.
        /// </summary>
        public InstallationTimeEstimater()
        {
            try
            {
                for (int i = 0; i < _categroyName.Length; i++)
                {
                    try
                    {
                        _processCounter[i].CategoryName = _categroyName[i];
                        _processCounter[i].CounterName = _counterName[i];
                        _processCounter[i].InstanceName = _processName;
                    }
                    catch
                    {

                        _processCounter[i] = null;
                    }
                }

                _oldProcessTime = Process.GetCurrentProcess().TotalProcessorTime;

                // The stopwatch has not been started, so this baseline is 0.
                _oldExecuteTime = TotalExecuteTime;

                _basedCoeff.Add("Windows_XP_X32", 1.0f);
                _basedCoeff.Add("Windows_XP_X64", 1.0f);
                _basedCoeff.Add("Windows_Vista_X32", 1.5f);
                _basedCoeff.Add("Windows_Vista_X64", 1.2f);
                _basedCoeff.Add("UNKNOWN_X32", 1.0f);
                _basedCoeff.Add("UNKNOWN_X64", 1.0f);
                _basedCoeff.Add("Windows_7_X32", 1.0f);
                _basedCoeff.Add("Windows_7_X64", 1.0f);


            }
            catch (Exception e)
            {
                Logger.WriteError(this, e.Message);
            }
        }
        #region 获取组件安装进度相关函数

        /// <summary>
        /// Names of the components to install; both time helpers sum only these names.
        /// </summary>
        public static List<string> InstallComponent
        {
            get { return _toInstallComponentArray; }
            set { _toInstallComponentArray = value; }
        }



        /// <summary>
        /// Raw string whose parse sits in _languageItems; both helpers parse again only when given
        /// a different string.
        /// </summary>
        private static string _timeString;

        private static IDictionary<string, string>  _languageItems = new  Dictionary<string,string>(20);
        private static List<string> _toInstallComponentArray;
        /// <summary>
        /// 计算各组件安装所占的时间比例，该函数用于判定安装进度条的生成进度
        /// </summary>
        /// <param name="OriginalTimeString">读取敬老配置文件时/EstimateTime=C++=23 Test=13格式的时间序列</param>
        /// <param name="ComponentName">组件名</param>
        /// <returns></returns>
        public static float GetComponentPercentage(string  OriginalTimeString, string ComponentName)
        {
            // Returns the component's share, in percent, of the summed time of all
            // InstallComponent names: for "/A=30/B=10" with components A and B, A gives 30 / 40 *
            // 100 = 75. It returns 0 for null input, no pairs, no component list or a zero total.
            if (OriginalTimeString == null || ComponentName == null)
            {
                return 0;
            }

            if (string.IsNullOrEmpty(_timeString) || _timeString.CompareTo(OriginalTimeString)!=0)
            {
                _timeString = OriginalTimeString;
                // Pieces without exactly one '=' are skipped, including the empty piece before a
                // leading '/'; for a repeated name the first value wins.
                string[] OriginalTimeArray = OriginalTimeString.Split('/');
                if (OriginalTimeArray.Length == 0)
                {
                    return 0;
                }


                _languageItems.Clear();
                foreach (string os in OriginalTimeArray)
                {
                    string[] kvPairs = os.Split('=');
                    if (kvPairs.Length != 2)
                    {
                        continue;
                    }

                    if (_languageItems.ContainsKey(kvPairs[0]) == false)
                    {
                        _languageItems.Add(kvPairs[0], kvPairs[1]);
                    }
                }
            }

            if (_languageItems.Count > 0)
            {
                if (_toInstallComponentArray == null)
                {
                    return 0;
                }
                // LCID 0x409 is en-US, so values parse with '.' as the decimal separator whatever
                // the machine's culture.
                CultureInfo ci = new CultureInfo(0x409);
                float totalTimeEstimate = 0;
                foreach (string s in _toInstallComponentArray)
                {
                    try
                    {
                        // A name missing from the string or with an unparsable value throws and
                        // adds nothing.
                        totalTimeEstimate += Single.Parse(_languageItems[s], ci);
                    }
                    catch
                    {

                    }
                }

                float ComponentTimeEstimate;

                // A component absent from the string counts as 0 percent.
                try
                {
                    ComponentTimeEstimate = Single.Parse(_languageItems[ComponentName], ci);
                }
                catch
                {
                    ComponentTimeEstimate = 0;
                }

                if (totalTimeEstimate > 0)
                {
                    return ComponentTimeEstimate / totalTimeEstimate * 100;
                }
            }
            
            return 0;
        }

        /// <summary>
        /// 获取敬老工具初始总体安装时间
        /// </summary>
        /// <param name="OriginalTimeString">读取敬老配置文件时/EstimateTime=C++=23 Test=13格式的时间序列</param>
        /// <returns>返回总时间，这些组件将在初始状态全选中组件</returns>
        public static float GetOriTotalTime(string OriginalTimeString)
        {
            // Same parsing and cache as GetComponentPercentage; returns the summed time of all
            // InstallComponent names, e.g. 40 for "/A=30/B=10" with A and B.
            if (OriginalTimeString == null)
            {
                return 0;
            }


            if (string.IsNullOrEmpty(_timeString) || _timeString.CompareTo(OriginalTimeString) != 0)
            {
                _timeString = OriginalTimeString;
                string[] OriginalTimeArray = OriginalTimeString.Split('/');
                if (OriginalTimeArray.Length == 0)
                {
                    return 0;
                }


                _languageItems.Clear();
                foreach (string os in OriginalTimeArray)
                {
                    string[] kvPairs = os.Split('=');
                    if (kvPairs.Length != 2)
                    {
                        continue;
                    }

                    if (_languageItems.ContainsKey(kvPairs[0]) == false)
                    {
                        _languageItems.Add(kvPairs[0], kvPairs[1]);
                    }
                }
                
            }

            if (_languageItems.Count > 0)
            {
                if (_toInstallComponentArray == null)
                {
                    return 0;
                }
                float totalTimeEstimate = 0;
                CultureInfo ci = new CultureInfo(0x409);
                foreach (string s in _toInstallComponentArray)
                {
                    try
                    {
                        totalTimeEstimate += Single.Parse(_languageItems[s], ci);
                    }
                    catch
                    {

                    }
                }

                return totalTimeEstimate;
            }
            return 0;
        }

        #endregion

        // baseTime(s)


        public void Start(float BaseTime)
        {
            _estimateResultValid = false;
            _estimateRequired = true;
            _cycle = 0;

            // A positive BaseTime is scaled by the coefficient for the reported operating system,
            // e.g. 100 on Windows_Vista_X32 gives 150; a key not in the table throws and falls
            // back to the raw value.
            if (BaseTime > 0)
            {
                _baseTime = BaseTime;

                try
                {
                    _baseTime *= _basedCoeff[new SystemInfo().GetOperationSystemInName()];
                }
                catch
                {
                    _baseTime = BaseTime;
                }
                
            }


            // Applied even when BaseTime is not positive, in which case the existing base time is
            // multiplied again; 150 becomes 180.
            _baseTime *= 1.2f;

            // On a fresh instance the filter's first output equals this base time, and every
            // smoothed value starts from it.
            FilterCoef[0] = 1;
            InputSignal[0] = _baseTime;

            oldaprioriEstimeteTime = _baseTime;
            aprioriEstimeteTime = _baseTime;
            _oldExactInstallTime = _baseTime;

            _timeStopwatch.Reset();
            _timeStopwatch.Start();

            EstimateStatus = EsStatus.Estimating;

        }

        /// <summary>
        /// Fits the three-weight model to the current base time before the stopwatch restarts;
        /// aprioriEstimeteTime keeps the fitted value, while the smoothing history is set back to
        /// the base time afterwards.
        /// </summary>
        public void Start()
        {
            _estimateResultValid = false;
            _estimateRequired = true;
            _cycle = 0;

            FilterCoef[0] = (float)1.0;//第一个系数为1.
            InputSignal[0] = _baseTime;

            initialAdaptiveCoef(_baseTime, 100);

            _oldExactInstallTime = _baseTime;
            oldaprioriEstimeteTime = _baseTime;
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
            if (EstimateStatus != EsStatus.Estimating)
            {
                return;
            }
            _timeStopwatch.Stop();
            EstimateStatus = EsStatus.Pause;
        }

        /// <summary>
        /// Ignored while already estimating; otherwise restarts the stopwatch, also after Stop.
        /// </summary>
        public void Resume()
        {
            if (EstimateStatus == EsStatus.Estimating)
            {
                return;
            }

            _timeStopwatch.Start();
            EstimateStatus = EsStatus.Estimating;
        }

       

        /// <summary>
        /// Refreshes through EstimeteLMS_Model3 and returns total minus elapsed seconds; when that
        /// is 0 or less it returns 1 s, resets _cycle and flags a recomputation.
        /// </summary>
        public TimeSpan GetRemainingTime(float CurrentFinishedPercentage)
        {
            EstimeteLMS_Model3(CurrentFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);

            if (ret <= 0)
            {
                _cycle = 0;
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

            EstimeteLMS_Model3(_oldFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {
                _cycle = 0;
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

            EstimeteLMS_Model3(CurrentFinishedPercentage);

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {
                
                _cycle = 0;
                _estimateRequired = true;
            }
            
            return TimeSpan.FromSeconds((long)aprioriEstimeteTime);
        }

        /// <summary>
        /// Unlike the other getters, this runs no estimation step and returns the current value.
        /// </summary>
        public TimeSpan GetTotalTime()
        {

            long ret = (long)(aprioriEstimeteTime - TotalExecuteTime);
            if (ret <= 0)
            {
                _cycle = 0;
                _estimateRequired = true;
            }
            return TimeSpan.FromSeconds((long)aprioriEstimeteTime);
        }


        #region 自适应估计方法
        /// <summary>
        /// Fits the three weights so the model output approaches initialTime, sampling CPU and I/O
        /// each round, for at most cycleNum rounds or until lossFunc is within 5 s of the target.
        /// With CpuTime and HardTime both 10 and weights 0.1, 0.1, 0.8, the output is 10; for a
        /// target of 180 the error of 170 gives a step near 0.005, which raises the weights to 8.6,
        /// 8.6 and 9.3 and the output to 265.
        /// </summary>
        private void initialAdaptiveCoef(float initialTime, int cycleNum)
        {
            const float updateStep = 0.005f;

            int cycle = 0;//计算初值的次数可以控制

            float lossFunc = 0;

            while (Math.Abs(lossFunc - initialTime) > 5.0 && cycle < cycleNum)
            {
                // Rounds within the same whole second add a CPU sample of 0, because
                // CaculCpuUsageRate returns 0 then.
                RefreshCpuAverageProcessRate();
                RefreshIoAverageBytes();
                aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];//现在实现的只是一个最简单的1项的自适应

                float error = initialTime - aprioriEstimeteTime;

                float calcuteUpdateStep = (float)(updateStep * (1 - Math.Exp(-1.0 * error * error)));

                _params[0] += calcuteUpdateStep * CpuTime * error;
                _params[1] += calcuteUpdateStep * HardTime * error;
                _params[2] += calcuteUpdateStep * 10 * error;

                aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                // Each round halves the old average and adds half the new output's magnitude.
                lossFunc = lossFunc * 0.5f + Math.Abs(aprioriEstimeteTime * 0.5f);

                cycle++;
            }

            // The final average seeds the smoothing history and the result is marked valid.
            oldaprioriEstimeteTime = lossFunc;

            _estimateResultValid = true;
        }

        #region 用了af_lms方法
        /// <summary>
        /// Drives the three-weight model rather than the filter. The target total is remaining base
        /// time plus elapsed, blended 60/40 with the previous target and kept above elapsed time:
        /// base 180 at 25 percent after 60 s gives 135 + 60 = 195, and with a previous target of
        /// 180 the result is 108 + 78 = 186.
        /// </summary>
        private void EstimeteLMS(float CurrentFinishedPercentage)
        {
            if (EstimateStatus != EsStatus.Estimating)
            {
                return;
            }

            try
            {
                float exactInstallTime;
                long totalExecuteTime;
                float exactUpdateStep;
                float error;

                lock (_Estimateobject)
                {
                    exactInstallTime = _oldExactInstallTime;

                    if (CurrentFinishedPercentage != _oldFinishedPercentage || _estimateRequired)
                    {
                        _lowPassFilterCoef[0] = 1 - CurrentFinishedPercentage / 100.0f;
                        _lowPassFilterCoef[1] = 1 - _lowPassFilterCoef[0];

                        totalExecuteTime = TotalExecuteTime;

                        exactInstallTime = _baseTime * _lowPassFilterCoef[0] + totalExecuteTime;
                        exactInstallTime = _oldExactInstallTime * 0.6f + exactInstallTime * 0.4f;

                        if (exactInstallTime < totalExecuteTime)
                        {
                            exactInstallTime = totalExecuteTime + 1;
                        }

                        _oldExactInstallTime = exactInstallTime;

                        _oldFinishedPercentage = CurrentFinishedPercentage;
                        _estimateRequired = false;
                    }

                    // Flags a recomputation when the plain remaining-base projection exceeds the
                    // smoothed target by more than 15 s.
                    if ((_baseTime * (1.0f - CurrentFinishedPercentage / 100) + TotalExecuteTime - exactInstallTime) > 15.0f)
                    {
                        _estimateRequired = true;
                    }

                    // One LMS step on fresh CPU and I/O samples; the step factor is near 0 for
                    // errors well under 1 s and reaches 0.005 for large errors.
                    RefreshCpuAverageProcessRate();
                    RefreshIoAverageBytes();
                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                    error = exactInstallTime - aprioriEstimeteTime;

                    exactUpdateStep = (float)(_updateStep * (1 - Math.Exp(-0.8 * error * error)));

                    _params[0] += exactUpdateStep * CpuTime * error;
                    _params[1] += exactUpdateStep * HardTime * error;
                    _params[2] += exactUpdateStep * 10 * error;

                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                    // An estimate still ahead of elapsed time is smoothed 70/30 with the previous
                    // one. Otherwise the target is rebuilt and initialAdaptiveCoef refits the
                    // weights, which also marks the result valid again and replaces both estimate
                    // fields.
                    if (aprioriEstimeteTime > TotalExecuteTime)
                    {

                        aprioriEstimeteTime = oldaprioriEstimeteTime * 0.7f + aprioriEstimeteTime * 0.3f;
                        oldaprioriEstimeteTime = aprioriEstimeteTime;
                    }
                    else
                    {
                        _estimateResultValid = false;
                        _estimateRequired = true;
                        totalExecuteTime = TotalExecuteTime;

                        exactInstallTime = _baseTime * (1 - CurrentFinishedPercentage / 100.0f) + totalExecuteTime;

                        exactInstallTime = _oldExactInstallTime * 0.6f + exactInstallTime * 0.4f;
                        if (exactInstallTime < totalExecuteTime)
                        {
                            exactInstallTime = totalExecuteTime + 1;
                        }
                        _oldExactInstallTime = exactInstallTime;

                        initialAdaptiveCoef(exactInstallTime, 100);
                    }

                    // Caps the estimate at 36000 s, ten hours, and marks it invalid.
                    if (aprioriEstimeteTime > 36000)
                    {
                        aprioriEstimeteTime = aprioriEstimeteTime = 36000;
                        _estimateResultValid = false;
                    }
                }
            }
            catch(Exception)
            {
            }
        }
        #endregion

        #region 借鉴了LMS
        /// <summary>
        /// Like EstimeteLMS, but the target is corrected for how far elapsed time is from its
        /// expected share. Base 180 at 50 percent after 120 s gives 90 + 120 = 210, with expected
        /// elapsed 105 and a deviation of -15; the factor (3 - 0.5) / (1 + 0.5) ≈ 1.67 lifts the
        /// target to 235 before the 60/40 blend.
        /// </summary>
        private void EstimeteLMS_Model2(float CurrentFinishedPercentage)
        {
            if (EstimateStatus != EsStatus.Estimating)
            {
                return;
            }
            try
            {
                float exactInstallTime;
                long totalExecuteTime;
                float exactUpdateStep;
                float error;
                float elapsedDeviation;
                float ratio;

                lock (_Estimateobject)
                {

                    exactInstallTime = _oldExactInstallTime;


                    if (CurrentFinishedPercentage != _oldFinishedPercentage || _estimateRequired)
                    {
                        _lowPassFilterCoef[0] = 1 - CurrentFinishedPercentage / 100.0f;
                        _lowPassFilterCoef[1] = 1 - _lowPassFilterCoef[0];

                        totalExecuteTime = TotalExecuteTime;

                        exactInstallTime = _baseTime * _lowPassFilterCoef[0] + totalExecuteTime;

                        ratio = CurrentFinishedPercentage / 100.0f;
                        elapsedDeviation = exactInstallTime * CurrentFinishedPercentage / 100.0f - totalExecuteTime;
                        exactInstallTime = exactInstallTime - elapsedDeviation * (3 - ratio) / (1 + ratio);


                        exactInstallTime = _oldExactInstallTime * 0.6f + exactInstallTime * 0.4f;

                        if (exactInstallTime < totalExecuteTime)
                        {
                            exactInstallTime = totalExecuteTime + 1;
                        }

                        _oldExactInstallTime = exactInstallTime;

                        _oldFinishedPercentage = CurrentFinishedPercentage;
                        _estimateRequired = false;
                    }

                    RefreshCpuAverageProcessRate();
                    RefreshIoAverageBytes();
                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                    error = exactInstallTime - aprioriEstimeteTime;

                    exactUpdateStep = (float)(_updateStep * (1 - Math.Exp(-0.8 * error * error)));

                    _params[0] += exactUpdateStep * CpuTime * error;
                    _params[1] += exactUpdateStep * HardTime * error;
                    _params[2] += exactUpdateStep * 10 * error;

                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                    totalExecuteTime = TotalExecuteTime;

                    // Accepted only with more than 5 s left and smoothed 50/50; otherwise the
                    // deviation is added once, unscaled, and the weights are refitted.
                    if (aprioriEstimeteTime > totalExecuteTime + 5)
                    {
                        _estimateResultValid = true;

                        aprioriEstimeteTime = oldaprioriEstimeteTime * (1 - 0.5f) + aprioriEstimeteTime * 0.5f;
                        oldaprioriEstimeteTime = aprioriEstimeteTime;
                    }
                    else
                    {
                        _estimateResultValid = false;
                        _estimateRequired = true;
                        totalExecuteTime = TotalExecuteTime;

                        exactInstallTime = _baseTime * (1 - CurrentFinishedPercentage / 100.0f) + totalExecuteTime;

                        elapsedDeviation = exactInstallTime * CurrentFinishedPercentage / 100.0f - totalExecuteTime;


                        exactInstallTime = exactInstallTime + elapsedDeviation;


                        exactInstallTime = _oldExactInstallTime * 0.6f + exactInstallTime * 0.4f;
                        if (exactInstallTime < totalExecuteTime)
                        {
                            exactInstallTime = totalExecuteTime + 1;
                        }
                        _oldExactInstallTime = exactInstallTime;

                        initialAdaptiveCoef(exactInstallTime, 100);
                    }

                    if (aprioriEstimeteTime > 36000)
                    {
                        aprioriEstimeteTime = 36000;
                        _estimateResultValid = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 基于FXLMS的自适应估计方法
        /// <summary>
        /// Estimation step used by the public getters. It returns early below 0.1 percent or when
        /// not estimating. On a new percentage or a flagged recomputation it builds a fresh target
        /// total, and the 30-tap filter steps on every call that gets past those checks.
        /// </summary>
        private void EstimeteLMS_Model3(float CurrentFinishedPercentage)
        {
            if (EstimateStatus != EsStatus.Estimating)
            {
                return;
            }

            if (CurrentFinishedPercentage < 0.1)
            {
                return ;
            }
            try
            {
                float exactInstallTime;
                long totalExecuteTime;
                float error;
                float filterInput;
                float ratio;


                float stepSize;
                lock (_Estimateobject)
                {

                    exactInstallTime = _oldExactInstallTime;

                    if (CurrentFinishedPercentage != _oldFinishedPercentage || _estimateRequired)
                    {
                        _lowPassFilterCoef[0] = 1 - CurrentFinishedPercentage / 100.0f;
                        _lowPassFilterCoef[1] = 1 - _lowPassFilterCoef[0];

                        totalExecuteTime = TotalExecuteTime;

                        // Above 1 percent, with p the fraction done, the target is (base * (1 -
                        // p²) + elapsed * p) * (1 - p) + elapsed: base 180 at 50 percent after 60
                        // s gives (135 + 30) * 0.5 + 60 = 142.5.
                        if (CurrentFinishedPercentage > 1.0)
                        {
                            exactInstallTime = _baseTime * (1 - _lowPassFilterCoef[1] * _lowPassFilterCoef[1]) + totalExecuteTime * _lowPassFilterCoef[1];

                            exactInstallTime = exactInstallTime * _lowPassFilterCoef[0] + totalExecuteTime;
                        }
                        else
                        {
                            exactInstallTime = _baseTime * _lowPassFilterCoef[0] + totalExecuteTime;
                        }

                        // Deviation correction as in EstimeteLMS_Model2: expected elapsed 71.25
                        // exceeds 60 by 11.25, and times 2.5 / 1.5 that is 18.75, so the target
                        // drops to 123.75; filterInput holds this deviation until it is reused for
                        // the filter output.
                        ratio = CurrentFinishedPercentage / 100.0f;
                        filterInput = exactInstallTime * CurrentFinishedPercentage / 100.0f - totalExecuteTime;
                        exactInstallTime = exactInstallTime - filterInput * (3 - ratio) / (1 + ratio);

                        // Kept between elapsed + 5 s and 5000 s.
                        if (exactInstallTime < totalExecuteTime + 5)
                        {
                            exactInstallTime = totalExecuteTime + 5;
                        }


                        if (exactInstallTime > 5000)
                        {
                            exactInstallTime = 5000;
                        }

                        // When the percentage has not changed and only a flagged recomputation got
                        // here, the target may grow at most 20 percent over the previous one.
                        if (CurrentFinishedPercentage == _oldFinishedPercentage)
                        {
                            exactInstallTime = exactInstallTime > _oldExactInstallTime * 1.2 ? (float)(_oldExactInstallTime * 1.2) : exactInstallTime;
                        }


                        _oldExactInstallTime = exactInstallTime;

                        _oldFinishedPercentage = CurrentFinishedPercentage;
                        _estimateRequired = false;
                    }

                    // Output is computed before the new target enters the history, so it predicts
                    // the target from earlier ones and the error measures that prediction.
                    filterInput = 0;
                    for (int i = 0; i < InputSignal.Length; i++)
                    {
                        filterInput += InputSignal[i] * FilterCoef[i];
                    }

                    for (int i = InputSignal.Length - 2; i >= 0; i--)
                    {
                        InputSignal[i + 1] = InputSignal[i];
                    }

                    InputSignal[0] = exactInstallTime;
                    error = exactInstallTime - filterInput;

                    // Step grows with the squared error and saturates at 2e-8.
                    stepSize = (float)(2.0e-8f * (1 - Math.Exp(-0.8 * error * error)));

                    for (int i = 0; i < InputSignal.Length; i++)
                    {
                        FilterCoef[i] += stepSize * InputSignal[i] * error;
                    }

                    totalExecuteTime = TotalExecuteTime;

                    // Accepted only with more than 5 s of margin; the published total is 70
                    // percent of the previous raw output plus 30 percent of this one.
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

                    if (aprioriEstimeteTime > 36000)
                    {
                        aprioriEstimeteTime = 36000;
                        _estimateResultValid = false;
                        _estimateRequired = true;
                    }
                    // Compiled only in DEBUG builds.
                    WriteDebug(this, "" + filterInput + "\t\t\t\t" + exactInstallTime + "\t\t" + FilterCoef[0] + " " + FilterCoef[1] + " " + FilterCoef[2] + " " + FilterCoef[3]);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region 借鉴了半仿真法
        /// <summary>
        /// Blends the previous target with a linear extrapolation of run time, then adapts the
        /// three-weight model. A repeated percentage is skipped unless a recomputation is flagged
        /// or _cycle has reached ten times _cycleMaximum.
        /// </summary>
        private void  Estimete(int CurrentFinishedPercentage)
        {
            try
            {


                if (CurrentFinishedPercentage == _oldFinishedPercentage && !_estimateRequired && _cycle < _cycleMaximum * 10)
                {
                    _oldFinishedPercentage = CurrentFinishedPercentage;
                    return ;
                }

                float exactInstallTime;
                float error;

                lock (_Estimateobject)
                {
                    _oldFinishedPercentage = CurrentFinishedPercentage;


                    RefreshCpuAverageProcessRate();
                    RefreshIoAverageBytes();
                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];

                    if (CurrentFinishedPercentage < 10)
                    {

                        // Below 10 percent the old-target weight falls from 0.9 by 0.06 per
                        // percent, to 0.36 at 9: at 5 percent after 30 s with an old target of
                        // 180, 0.6 * 180 + 0.4 * 30 * 100 / 6 = 308.
                        _lowPassFilterCoef[0] = 0.9f - 0.06f * CurrentFinishedPercentage;
                        _lowPassFilterCoef[1] = 1 - _lowPassFilterCoef[0];
                    }

                    exactInstallTime = _oldExactInstallTime * _lowPassFilterCoef[0] + _lowPassFilterCoef[1] * TotalExecuteTime * (100.0f / (CurrentFinishedPercentage + 1));

                    _oldExactInstallTime = exactInstallTime;

                    error = exactInstallTime - aprioriEstimeteTime;

                    // Fixed step, without the error-dependent factor the other methods use.
                    _params[0] += _updateStep * CpuTime * error;
                    _params[1] += _updateStep * HardTime * error;
                    _params[2] += _updateStep * 10 * error;

                    aprioriEstimeteTime = CpuTime * _params[0] + HardTime * _params[1] + 10 * _params[2];
                    // Changes under 5 s are dropped unless a recomputation is flagged; the result
                    // is then blended 20/80 with the previous estimate.
                    if (Math.Abs(oldaprioriEstimeteTime - aprioriEstimeteTime) < 5.0 && !_estimateRequired)
                    {
                        aprioriEstimeteTime = oldaprioriEstimeteTime;
                    }
                    aprioriEstimeteTime = oldaprioriEstimeteTime * 0.2f + aprioriEstimeteTime * 0.8f;
                    oldaprioriEstimeteTime = aprioriEstimeteTime;

                    // Valid from the third pass on, since _cycle stops counting at 2.
                    if (_cycle > 1)
                    {
                        _estimateResultValid = true;
                        _estimateRequired = false;
                    }
                    else
                    {
                        _cycle++;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion


        [Conditional("DEBUG")]
        private static void WriteDebug(object sender, string message)
        {
        }

        /// <summary>
        /// Shifts the four-sample window and appends a new CPU reading clamped to 100, then
        /// recomputes the weighted average under _object so CpuTime never reads a partial sum.
        /// </summary>
        private void RefreshCpuAverageProcessRate()
        {
            for (int i = 0; i < _CpuValueSequsnce.Length - 1; i++)
            {
                _CpuValueSequsnce[i] = _CpuValueSequsnce[i + 1];
            }

            _CpuValueSequsnce[_CpuValueSequsnce.Length - 1] = CaculCpuUsageRate();

            if (_CpuValueSequsnce[_CpuValueSequsnce.Length - 1] > 100)
            {
                _CpuValueSequsnce[_CpuValueSequsnce.Length - 1] = 100;
            }

            lock (_object)
            {
                _cpuAverageRate = 0;

                for (int i = 0; i < _CpuValueSequsnce.Length; i++)
                {
                    _cpuAverageRate += _CpuValueSequsnce[i] * _CpuValueCoef[i];
                }
            }
        }

        /// <summary>
        /// Milliseconds of processor time per whole elapsed second, times 100: 5 ms over 2 s gives
        /// 250, which the caller clamps to 100. Returns 0 without moving the baseline while the
        /// whole-second reading is unchanged.
        /// </summary>
        private float CaculCpuUsageRate()
        {
            TimeSpan currentProcessTime = Process.GetCurrentProcess().TotalProcessorTime;
            long currentExecuteTime = TotalExecuteTime;

            if (currentExecuteTime == _oldExecuteTime)
            {
                return 0;
            }

            float ret = (float)((currentProcessTime - _oldProcessTime).TotalMilliseconds / (currentExecuteTime - _oldExecuteTime) * 100);


            _oldProcessTime = currentProcessTime;
            _oldExecuteTime = currentExecuteTime;

            return ret;

        }

        private void RefreshIoAverageBytes()
        {
            // Skipped when the I/O counter could not be configured.
            if (_processCounter[1] == null)
            {
                return;
            }

            for (int i = 0; i < _IoValueSequsnce.Length - 1; i++)
            {
                _IoValueSequsnce[i] = _IoValueSequsnce[i + 1];
            }

            // Bytes per second divided by 1024 and by 10, so 1000 KB/s or more reaches the clamp
            // of 100; the first NextValue call on a rate counter returns 0.
            _IoValueSequsnce[_IoValueSequsnce.Length - 1] = _processCounter[1].NextValue() / 1024.0f / 10;

            if (_IoValueSequsnce[_IoValueSequsnce.Length - 1] > 100)
            {
                _IoValueSequsnce[_IoValueSequsnce.Length - 1] = 100;
            }

            lock (_object)
            {
                // Exponential average that moves 20 percent toward each new sample.
                _IoAverageBytes = _IoAverageBytes * 0.8f + 0.2f*_IoValueSequsnce[_IoValueSequsnce.Length - 1];
            }
        }

#endregion
        #endregion
    }

    #endregion
}
