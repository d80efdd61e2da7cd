/*
 * Runs a repeating timer on the single shared instance. On each tick, if statistics collection is
 * enabled and no recent printer data file exists, it launches the statistics uploader as the
 * current user, and it then asks the device to remind about statistics settings on every tick. The
 * enabled flag and both intervals come from the registry-backed configuration manager. A separate
 * check uses stored times and the user's nation to decide whether a reminder is due, and
 * UpdateLastRemindingTime records when one was shown.
 */
using System;
using System.IO;
using System.Timers;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Inkjet.Statistics;
using Inkjet.DeviceSettings;

namespace Inkjet.Automation.Statistics
{
	class Statistics
	{
		#region const
		private const string RegKeyLastRemindTime = "LastStatisticsRemindingTime";
		private const string InstallTime = "InstallTime";

        /// <summary>
        /// This is the uploader executable beside the running application; its file name comes from
        /// configuration.
        /// </summary>
        private static readonly string m_ApplicationPath = Path.Combine(System.Windows.Forms.Application.StartupPath, ProductConfigService.Instance.GetStringValue("StatisticsFilename", string.Empty));
		#endregion 

		#region Singleton
		// Singleton
		private static Statistics m_Instance;
		public static Statistics Instance
		{
			get { return m_Instance ?? (m_Instance = new Statistics()); }
		}

        private Timer m_StatisticTimer;
	    private readonly IStatisticsConfigManager m_ConfigManager = new StatisticsRegistryConfigManager();
	    private Statistics()
		{

		}
		#endregion 

		#region Logs, for internal testing 
		private static void Log(Exception ex)
		{
			Logger.Log(typeof(Statistics), ex);
		}

		private static void Log(string message)
		{
			Logger.Log(typeof(Statistics), message);
		}

		private static void Log(string message, int succ)
		{
			Logger.Log(typeof(Statistics), message, succ);
		}
		#endregion

		#region Start/Stop
		/// <summary>
		/// The interval is set in minutes, so 30 becomes 30 * 60 * 1000 = 1,800,000 ms. Calling
		/// Start again while a timer exists does nothing. Elapsed fires on thread-pool threads.
		/// </summary>
		public void Start()
		{
			if (m_StatisticTimer != null) return;

	        Logger.Log("ServiceCheckingInterval = " + m_ConfigManager.ServiceCheckingInterval + " min(s)");
			int msInterval = m_ConfigManager.ServiceCheckingInterval * 60 * 1000;

			m_StatisticTimer = new Timer(msInterval);
			m_StatisticTimer.Elapsed += TimerTick;
			m_StatisticTimer.AutoReset = true;
			m_StatisticTimer.Enabled = true;
		}

		/// <summary>
		/// Dropping the timer lets a later Start build a new one with the current interval.
		/// </summary>
		public void Stop()
		{
			if (m_StatisticTimer == null) return;

			m_StatisticTimer.Enabled = false;
			m_StatisticTimer.Elapsed -= TimerTick;
			m_StatisticTimer = null;
		}
		#endregion

		#region timer
		private void TimerTick(object sender, ElapsedEventArgs args)
		{
		    bool enabled = m_ConfigManager.StatisticsCollectionEnabled;

		    // The uploader is launched only when DateCheck finds no recent data file.
		    if (enabled && !DateCheck())
				{
					Log("Application Path = " + m_ApplicationPath);
					try
					{
                        ProcessUtils.LaunchProcessAsCurrentUser(m_ApplicationPath, " -s");
					}
                    catch (Exception exc)
					{
				        Logger.Log(exc, "Error occurs when launching Statistics Uploading application.");
					}
				}

			Device device = new Device();
			device.RemindStatisticsSettings();
		}

		/// <summary>
		/// Returns true when any matching file was written less than DataAggregatingInterval
		/// minutes ago. A failing folder lookup, a missing folder or no matching files all give
		/// false, which lets the uploader launch.
		/// </summary>
		private bool DateCheck()
		{
			String folder;
			try
			{
				folder = GetOutputFolder();
			}
			catch (Exception)
			{
				return false;
			}
			Log("Output folder is " + folder);
			DirectoryInfo dir = new DirectoryInfo(folder);
			if (!dir.Exists)
			{
				Log("Output folder does not exist.");
				return false;
			}

			string pattern = "PrinterDataFile*.xml*";
			FileInfo[] files = dir.GetFiles(pattern, SearchOption.TopDirectoryOnly);
			Log("PrinterDataFile found = " + (files.Length != 0));
			bool needRecollect = false;
			foreach (FileInfo file in files)
			{
				Log("Data file path = " + file.FullName);
				DateTime lastWriteTime = file.LastWriteTime;
				Log("LastWriteTime = " + lastWriteTime);

				// local time
				TimeSpan ts = DateTime.Now - lastWriteTime;
				// Minutes are rounded to the nearest whole number. With an interval of 60, a file
				// from 59.6 minutes ago rounds to 60 and no longer counts as recent.
				int timeDifference = (int)Math.Round(ts.TotalMinutes);

				Log("Time difference = " + timeDifference + " min");
				if (timeDifference < m_ConfigManager.DataAggregatingInterval)
				{
					needRecollect = true;
					break;
				}
			}

			// The logged value is the negation, that is, whether a new collection is due.
			Log("NeedRecollect = " + !needRecollect);
			return needRecollect;
		}

		private static String GetOutputFolder()
		{
			string commonAppDataFolder =
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
		    string softwareAppDataSubfolder = ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty);
		    string diagnosticsSubfolder = Path.Combine(softwareAppDataSubfolder, "Diagnostics");
		    string dataFolder = Path.Combine(commonAppDataFolder, diagnosticsSubfolder);
			return dataFolder;
		}
		#endregion

		#region Reminding
		public bool NeedStatisticsReminding()
		{
			Log("NeedStatisticsReminding In");
		    GeographyUtility.GEOID geoId = GeographyUtility.GetUserGeoID(GeographyUtility.GEOCLASS.NATION);
			Log("Current GEOID = " + geoId);
			if (geoId == GeographyUtility.GEOID.US)
			{
				Log("No need to do the reminding in US.");
				return false;
			}
			
			DateTime lastDateTime;
			// The last reminder time is used first, then the install time. When neither is stored,
			// the current UTC time is saved as the install time and no reminder is given.
			bool success = OperationTimeUtility.GetOperateTime(RegKeyLastRemindTime, out lastDateTime);

			if (!success)
			{
				success = OperationTimeUtility.GetOperateTime(InstallTime, out lastDateTime);
				if (!success)
				{
					lastDateTime = DateTime.Now;
					Log("Install time is not available. Skip time checking");
					OperationTimeUtility.SetOperateTime(InstallTime, lastDateTime.ToUniversalTime());
					return false;
				}
			}

			Log("LastRemindTime = " + lastDateTime);

			DateTime currTime = DateTime.Now.ToUniversalTime();
			Log("CurrentTime = " + currTime);

			// For example, if the last reminder was on day 10 of month 3 in year Y, month 3 day 12
			// of year Y+1 gives true, while any time in year Y gives false.
			bool needReminding = ((currTime.Month == lastDateTime.Month) && (currTime.Day >= lastDateTime.Day) || (currTime.Month > lastDateTime.Month));
			needReminding = (currTime.Year > lastDateTime.Year) && needReminding;

			Log("NeedReminding = " + needReminding);
			Log("NeedStatisticsReminding Out");
			return needReminding;
		}

		public void UpdateLastRemindingTime()
		{
			OperationTimeUtility.SetOperateTime(RegKeyLastRemindTime, DateTime.Now.ToUniversalTime());
		}
		#endregion
	}
}
