using System;
using System.IO;
using System.Threading;
using System.Text;
using System.Diagnostics;

using Evdelix.Runtime;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Evdelix.Utilities
{
	/// <summary>
	/// Summary description for Logger.
	/// This class supports both global and local logging via the GlobalInstance.
	/// </summary>
	public class Logger : IDisposable
	{
		private const string relativePath = "Quavilor Inkjet\\Inkjet Logging";

		public static readonly string DefaultLogFilename = "Installer Log.log";		
        public static readonly string DefaultLogFilenameEVRERA = "Software Updater Log.log";		

        private static bool isEVRERAMode = false;

        public static readonly string DefaultLogPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Quavilor Inkjet\\Inkjet Logging");		

		// 1024 * 1024 * 2 = 2 MB.
		public static readonly int MaxLogFileSize = 2 * 1024 * 1024;
		private static readonly string DefaultLogBackFileExt = ".bak";

        //Registry relative path
        private static readonly string AiOLoggingPath = @".DEFAULT\SOFTWARE\Quavilor Inkjet\Quavilor AiO Software";            


	    private static readonly string LoggingKey = "Logging";
        private static readonly string InstallerKey = "Installer";

        private static readonly string EVRERAKey = "Software Updater";

        /// <summary>
        /// The user name is part of the name, so processes under the same account share one lock,
        /// while other accounts get separate locks. The Global prefix makes the lock visible across
        /// sessions.
        /// </summary>
        private static readonly string MutexName = string.Format(@"Global\TortazaLoggerWriter-{0}-Mutex{{0EB889A0-116E-4063-BF34-A8226BEACE2C}}", System.Environment.UserName);

        /// <summary>
        /// Get or Set EVRERAMode
        /// </summary>
        public static bool IsEVRERAMode
        {
            get { return Logger.isEVRERAMode; }
            set { Logger.isEVRERAMode = value; }
        }

		/// <summary>
		///  0 = disable logging, non-zero = enable logging
		/// </summary>
		/// <returns></returns>
        public int EnableLog
		{
			get
			{
                return this.enableLog;
			}
			set
			{
                // Property setters take the cross-process mutex. Because a Windows mutex is
                // re-entrant for its owning thread, the setters are safe to call from code that
                // already holds it.
                ObtainMutex();
                this.enableLog = value;
                ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets or sets whether logging has started.
		/// </summary>
		/// <returns></returns>
        public bool IsStarted
		{
			get
			{
				return isStarted;
			}
			set
			{
				ObtainMutex();

				this.isStarted = value;
				ReleaseMutex();
			}
		}
		
        
        /// <summary>
		/// Creates a new Logger instance that logs to the default log path, file name
		/// and with Warning as the minimum log level.
		/// </summary>
		private Logger () : this (LogLevel.Warning)
		{
			//default log path (and append)
		}

		/// <summary>
		/// Creates a new Logger instance that logs to the default log file with the
		/// specified minimum <see cref="LogLevel"/>. New entries are appended to any
		/// pre-existing file contents.
		/// </summary>
		/// <param name="minLevel">minimum log level</param>
		private Logger (LogLevel minLevel) : this(minLevel, DefaultLogPath, true)
		{
			//default file
		}

		private string LogFileName = string.Empty;
		private bool isStarted = false;
		/// <summary>
		/// Creates a log writer that discriminates lower log levels and that writes only to
		/// the file specified by the path/filename combination (i.e. if the file already
		/// exists, its contents are overwritten/appended by the writer).
		/// </summary>
		/// <param name="minLevel">the minimum <see cref="LogLevel"/> to discriminate</param>
		/// <param name="logPath">the logging path of file connector</param>
		/// <param name="appending">append to an existing log file or delete old file</param>
		private Logger (LogLevel minLevel, string logPath, bool appending)
		{
            // Every failure during construction is swallowed. A logger that failed to open is
            // disabled, so later writes are skipped.
            try
            {
                //Create Mutex.
                CreateMutex();

                //Set properties
                this.MinLevel = minLevel;
                this.LogPath = logPath;
                // Enabled before the registry is read, so this value becomes the default written
                // to a newly created "Enabled" registry value.
                this.EnableLog = 1;

                this.LogFileName = isEVRERAMode == true ? DefaultLogFilenameEVRERA : DefaultLogFilename;
                // This must run before OpenWriter, because the registry can replace LogPath and
                // EnableLog. A registry value of 0 makes OpenWriter skip opening the file.
                this.GetLoggingDataFromRegistry();
                //open file handle
                this.OpenWriter(appending);
            }
            catch { this.enableLog = 0; }
		}

        /// <summary>
		/// Tells or sets the current <see cref="Logger"/> that is used by default.
		/// </summary>
		public static Logger GlobalInstance
		{
			get
			{
				// Lazy creation without a lock, so two threads that arrive first may each build an
				// instance. The last assignment wins.
				if( _globalInstance == null)
				{
                    _globalInstance = new Logger();
				}
				return _globalInstance;
			}
			set
			{
				//set the global logger instance
				_globalInstance= value;
			}

		}

		// Global instance.
        public static Logger _globalInstance;

		/// <summary>
		/// Gets or sets this logger's log level.
		/// </summary>
		public LogLevel MinLevel
		{
			get
			{
				return minLevel;
			}
			set
			{
				ObtainMutex();

				this.minLevel = value;

				ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets or sets the LogPath
		/// </summary>
		public string LogPath
		{
			get
			{
				return logPath;
			}
			set
			{
				ObtainMutex();

				this.logPath = value;

				ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="FileStream"/>.
		/// </summary>
		private FileStream LogStream
		{
			get
			{
				return logStream;
			}	
			set
			{
                logStream = value;
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="StreamWriter"/>.
		/// </summary>
		private StreamWriter LogWriter
		{
			get
			{
				return logWriter;
			}
			set
			{
				logWriter = value;
			}
		}


		/// <summary>
		/// Write the log header.
		/// </summary>
		/// <param name="appName">Application for log</param>
		public void StartLogging(string appName)
		{
            if (this.enableLog != 1)
                return;

            ObtainMutex();
			try
			{
				// The flush and the seek to end are needed because another process may have
				// appended to the shared file since this stream last wrote. Without them, entries
				// would overwrite each other.
				FlushWriter();

				LogStream.Seek(0, SeekOrigin.End);

                LogWriter.WriteLine();
				LogWriter.WriteLine("****************************************************************");
				LogWriter.WriteLine("Launch {0} : {1}", appName, DateTime.Now);
                LogWriter.WriteLine("Component Name : Quavilor Printer Installer");
				LogWriter.WriteLine("Component Version : {0}", Application.ProductVersion);
				LogWriter.WriteLine("Component Running Path : {0}", Application.StartupPath);
				LogWriter.WriteLine("****************************************************************");
				LogWriter.WriteLine();
				FlushWriter();
				isStarted = true;
			}
			finally
			{
				ReleaseMutex();
			}
		}

		/// <summary>
		/// Write the log footer of each log.
        /// </summary>
        /// <param name="appName">Application for log</param>		
        public void StopLogging(string appName)
		{
            if (this.enableLog != 1)
                return;

            ObtainMutex();
			try
			{
				FlushWriter();

				LogStream.Seek(0, SeekOrigin.End);

                LogWriter.WriteLine();
                LogWriter.WriteLine("****************************************************************");
                LogWriter.WriteLine("Quit {0} : {1}", appName, DateTime.Now);
				LogWriter.WriteLine("****************************************************************");
                LogWriter.WriteLine();
				FlushWriter();
			}
			finally
			{
				ReleaseMutex();
			}
		}

        /// <summary>
        /// Write the evrera header info in log.
        /// </summary>
        public void WriteEVRERAHeaderInfo()
        {
            if (this.enableLog != 1)
                return;

            ObtainMutex();
            try
            {
                FlushWriter();

                LogStream.Seek(0, SeekOrigin.End);

                LogWriter.WriteLine();
                LogWriter.WriteLine("****************************************************************");
                LogWriter.WriteLine("Launch : {0}", DateTime.Now);
                LogWriter.WriteLine("Component Name : Quavilor Software Updater");
                LogWriter.WriteLine("Component Version : {0}", Application.ProductVersion);
                LogWriter.WriteLine("Component Running Path : {0}", Application.StartupPath);
                LogWriter.WriteLine("****************************************************************");
                LogWriter.WriteLine();
                FlushWriter();
                isStarted = true;
            }
            finally
            {
                ReleaseMutex();
            }
        }

		/// <summary>
		/// Thread-safe logging of a <see cref="LogInfo"/> instance.
		/// </summary>
		/// <param name="logInfo">Instance </param>
		public void Log(LogInfo logInfo)
		{
            if (this.enableLog != 1)
                return;
			// Entries are dropped until StartLogging or WriteEVRERAHeaderInfo has written a header.
			if (!isStarted) { return; }
			// A lower enum value means higher severity here, so a level above MinLevel is too
			// verbose and is dropped.
			if (logInfo.Level > MinLevel) { return; }

			ObtainMutex();
			try
			{
				FlushWriter();
				
				LogStream.Seek(0, SeekOrigin.End);
				LogWriter.WriteLine(logInfo.ToString());

				FlushWriter();
			}
			finally
			{
				ReleaseMutex();
			}
		}

		/// <summary>  
		/// Same as Log(LogInfo) without a Data member.
		/// </summary>
		/// <param name="level">the log level</param>
		/// <param name="sender">the sending object</param>
		/// <param name="time">the log time</param>
		/// <param name="message">the log message</param>
        public void Log(LogLevel level, object sender, DateTime time, string message)
        {
            try
            {
                Log(level, sender, time, message, null);
            }
            catch { }
        }

        /// <summary>
		/// Same as Log(LogInfo) using a Data member as well.
		/// </summary>
		/// <param name="level">the log level</param>
		/// <param name="sender">the sending object</param>
		/// <param name="time">the log time</param>
		/// <param name="message">the log message</param>
		/// <param name="data">the log data member</param>
		public void Log(LogLevel level, object sender, DateTime time, string message, object data)
		{
			if (this.enableLog != 1)
				return;
			if (!isStarted) { return; }
			if (level > MinLevel) { return; }
			if (sender == null) { sender = string.Empty; }

			// The monitor serialises threads in this process, and the mutex serialises this
			// process against other processes.
			lock (this)
			{
				ObtainMutex();
				try
				{
					FlushWriter();

					LogStream.Seek(0, SeekOrigin.End);
					if (data != null)
						LogWriter.WriteLine("[{0}]\t[{1}]\t[{2}] \"{3}\" with \"{4}\"", level, time, sender.ToString(), message, data);
					else
						LogWriter.WriteLine("[{0}]\t[{1}]\t[{2}] \"{3}\"", level, time, sender.ToString(), message);

					FlushWriter();
				}
				finally
				{
					ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Thread-safe open/re-open of  logStream.
		/// </summary>
		private void OpenWriter(bool appending)
		{
			// When logging is disabled, no file is opened. Write calls then return early on the
			// same flag, so the null writer is never touched.
			if (this.enableLog != 1)
				return;

            ObtainMutex();
			try
			{
				//silently close any opened writer
				if (LogWriter != null) { LogWriter.Close();}
				

				//-- create the Log folder if default log folder in Registry is missing....
				if (!Directory.Exists(LogPath))
				{
					//-- if not,create Log in predefined path or user defined path
					try
					{
						//-- Create Log Folder in Given Inkjet Log Folder
						FileUtility.CreateDirectoryWithUserPermission(LogPath, true);
					}
					catch (IOException)
					{
						//-- Fall back to the default log path.
						LogPath = DefaultLogPath;

						//-- if Default log path exists?
						if (!Directory.Exists(LogPath))
							FileUtility.CreateDirectoryWithUserPermission(LogPath, true);
						else
						{
							// The false argument appears in both branches where the folder already
							// exists, and true where it is newly created.
							FileUtility.CreateDirectoryWithUserPermission(LogPath, false);
						}

						//-- Store the default log path as logging path in registry.
						SetDefaultLoggingPath();
					}
				}
				else
                    FileUtility.CreateDirectoryWithUserPermission(LogPath, false);
				
				//delete log file if it is becoming too big in size
				string loggingFilePath = Path.Combine(LogPath, LogFileName);

				if (File.Exists(loggingFilePath))
				{
					FileInfo info = new FileInfo(loggingFilePath);
					// Rotation happens only at open time, so a single run can grow the file past 2
					// MB (2,097,152 bytes). Only one backup is kept, and the previous .bak is
					// replaced.
					if (info.Length > MaxLogFileSize)
					{
						try
						{
							File.Delete(loggingFilePath + DefaultLogBackFileExt);
							File.Copy(loggingFilePath, loggingFilePath + DefaultLogBackFileExt);
							info.Delete();
						}
						catch { }
					}
				}
								
				// FileShare.ReadWrite lets other processes hold the same file open at the same
				// time; the mutex orders their writes.
				LogStream = (appending == true ?
					new FileStream(loggingFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite) :
					new FileStream(loggingFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
				// Writes as UTF-16 (Encoding.Unicode), so each process adds its byte-order mark at
				// the start of its stream.
				LogWriter = new StreamWriter(logStream, Encoding.Unicode);
			}
			catch(DirectoryNotFoundException)
			{
				// A missing directory disables logging for this instance instead of failing.
				EnableLog = 0;
			}
			finally
			{
				ReleaseMutex();
			}

            
		}

		/// <summary>
		/// Thread-safe closing of the <see cref="logWriter"/>.
		/// </summary>
		private void CloseWriter()
		{
			if (LogWriter == null) { return; }

            ObtainMutex();
            try
            {
                LogWriter.Close();
            }
            catch { }
            finally
			{
				LogWriter = null;

                ReleaseMutex();
            }
		}

		/// <summary>
		/// This method takes the mutex again even when the caller already holds it. Each acquire is
		/// matched by a release, so the ownership count stays balanced.
		/// </summary>
		private void FlushWriter()
		{
			ObtainMutex();
			LogWriter.Flush();
			LogStream.Flush();
			ReleaseMutex();
		}

		private void CreateMutex()
		{
			lock (this)
			{
				if (writerMutex != null)
				{
					return;
				}

				try
				{
					// An existing mutex is reused when it can be opened. A mutex that exists but
					// cannot be opened leaves the field null, and logging then runs without
					// cross-process locking.
					writerMutex = Mutex.OpenExisting(MutexName);
				}
                catch (UnauthorizedAccessException)
                {
                    writerMutex = null;
                }
				catch (Exception)
				{
					try
					{
						// User may not have permissions on an existing mutex.  Create our own
						MutexSecurity ms = new MutexSecurity();

						// Everyone has full access to mutex

						MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
						ms.AddAccessRule(rule);

						bool newMutex;
						// Everyone gets full control, so processes under other accounts can still
						// open this mutex.
						writerMutex = new Mutex(false, MutexName, out newMutex, ms);
					}
					catch (Exception)
					{
						writerMutex = null;
					}
				}
			}
		}

		private void CloseMutex()
		{
			if (writerMutex != null)
			{
				try
				{
					ReleaseMutex();
				}
				catch { }
				finally
				{
					try
					{
						writerMutex.Close();
					}
					catch { }
					finally
					{
						writerMutex = null;
					}
				}
			}
		}

		private void ObtainMutex()
		{
			if (writerMutex == null)
			{
				CreateMutex();
				// Without a mutex, writes go ahead unsynchronised instead of blocking.
				if (writerMutex == null)
				{
					return;
				}
			}

			try
			{
				writerMutex.WaitOne();
			}
			catch (AbandonedMutexException)
			{
				// On AbandonedMutexException the wait has already granted ownership, and the
				// existing handle is kept, so the extra count from the second WaitOne is released
				// again.
				CreateMutex();
				writerMutex.WaitOne();
				writerMutex.ReleaseMutex();
			}
		}

		private void ReleaseMutex()
		{
			if (writerMutex != null)
			{
				writerMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Convient procedure to write a log start bar.
		/// </summary>
        /// <param name="appName">Application for log</param>			
        public static void WriteStartLogging(string appName)
		{
            GlobalInstance.StartLogging(appName);
		}

        /// <summary>
		/// Convient procedure to write a log end bar.
        /// </summary>
        /// <param name="appName">Application for log</param>			
        public static void WriteStopLogging(string appName)
		{
            GlobalInstance.StopLogging(appName);
		}

		/// <summary>
		/// Convenient procedure to write a log.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		public static void Write(LogLevel level, object sender, string message)
		{
			GlobalInstance.Log(level, sender, DateTime.Now, message);
		}

		/// <summary>
		/// Convenient wrapper to log an <see cref="LogLevel.Error"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		public static void WriteError(object sender, string message)
		{
			Logger.Write(LogLevel.Error, sender, message);
		}

		/// <summary>
		/// Convenient wrapper to log an <see cref="LogLevel.Info"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		public static void WriteInfo(object sender, string message)
		{
			Logger.Write(LogLevel.Info, sender, message);
		}

		/// <summary>
		/// Convenient wrapper to log an <see cref="LogLevel.Debug"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		[Conditional("DEBUG")]
		public static void WriteDebug(object sender, string message)
		{
			Logger.Write(LogLevel.Debug, sender, message);
		}

		/// <summary>
		/// Convenient wrapper to log an <see cref="LogLevel.Audit"/>.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		public static void WriteAudit(object sender, string message)
		{
			Logger.Write(LogLevel.Audit, sender, message);
		}

		/// <summary>
		/// Convenient wrapper to log an <see cref="LogLevel.Warning"/>.
		/// </summary>
		/// <param name="sender" type="object">Sender of info.</param>
		/// <param name="message"></param>
		public static void WriteWarning(object sender, string message)
		{
			Logger.Write(LogLevel.Warning, sender, message);
		}

		/// <summary>
		/// To write to a specific log file.
		/// </summary>
		/// <param name="fileName">log file name</param>
		/// <param name="appending">true indicates to append the previous log, false to write to a new log file</param>
		public static void SetLogFile(string fileName,bool appending)
		{
			if (String.IsNullOrEmpty (fileName))
				throw new ArgumentNullException("fileName", "FileName invalid!");

			//set the global logger instance
            Logger logger = new Logger(LogLevel.None, DefaultLogPath, true);
            logger.LogFileName = fileName;
            try
            {
                logger.OpenWriter(appending);
            }
            catch { logger.enableLog = 0; }
            GlobalInstance = logger;
		}

		/// <summary>
		/// To reset the log file. The default constructor for the Logger is called if the initializer configures
		/// the global object to be a specific log file.
		/// </summary>
		public static void ResetLogger()
		{
			//set the global logger instance
			GlobalInstance = new Logger();
		}
        
		/// <summary>
		/// Gets the logging data from registry.
        /// </summary>
		private void GetLoggingDataFromRegistry()
		{
            RegistryKey key = null;
			RegistryKey loggingKey = null;
			RegistryKey subKey = null;

            // Installer and updater keep separate Enabled and Level values under the same Logging
            // key, while the path is shared.
            string typeKey = isEVRERAMode == true ? EVRERAKey : InstallerKey;
			
			try
			{
				key = Registry.Users.CreateSubKey(AiOLoggingPath);

				if (key == null)
                    return;

				loggingKey = key.OpenSubKey(LoggingKey, true);				

                //-- if key is null, create and insert the default values.
				if (loggingKey == null)
				{
					loggingKey = key.CreateSubKey(LoggingKey);
					// First run seeds the registry with defaults: level 1, which maps to Warning.
					loggingKey.SetValue("Logging Path", DefaultLogPath, RegistryValueKind.String);

					subKey = loggingKey.CreateSubKey(typeKey);
					subKey.SetValue("Enabled", enableLog, RegistryValueKind.DWord);
					subKey.SetValue("Level", 1, RegistryValueKind.DWord);
				}
				else
				{
					LogPath = (string)loggingKey.GetValue("Logging Path", DefaultLogPath);
					subKey = loggingKey.OpenSubKey(typeKey, true);

					if (subKey == null)
					{
						subKey = loggingKey.CreateSubKey(typeKey);
						subKey.SetValue("Enabled", enableLog, RegistryValueKind.DWord);
						subKey.SetValue("Level", 1, RegistryValueKind.DWord);

					}
					else
					{
						// The cast assumes a DWORD. Any other type throws, and the catch below
						// swallows it, leaving the remaining defaults in place.
						EnableLog = (int)subKey.GetValue("Enabled", enableLog);

						// Levels 2 and 3 both mean All, and any unknown value falls back to
						// Warning.
						switch ((int)subKey.GetValue("Level", 1))
						{
							case 1:
								MinLevel = LogLevel.Warning;
								break;
							case 2:
								MinLevel = LogLevel.All;
								break;
							case 3:
								MinLevel = LogLevel.All;
								break;
							default:
								MinLevel = LogLevel.Warning;
								break;
						}
					}
				}			
			}
			catch (Exception)
			{
				;
			}
			finally
			{
				if (subKey != null) subKey.Close();
				if (loggingKey != null) loggingKey.Close();
				if (key != null) key.Close();
			}


        }

		/// <summary>
		/// Sets the default logging path.
        /// </summary>
		private void SetDefaultLoggingPath()
		{
			SetLoggingPath(DefaultLogPath);
		}

		/// <summary>
		/// Sets the logging path.
        /// </summary>
        /// <param name="loggingPath">The logging path.</param>
		private void SetLoggingPath(string loggingPath)
		{
			RegistryKey key = null;
			RegistryKey loggingKey = null;
			
				key = Registry.Users.OpenSubKey(AiOLoggingPath, true);

				if (key != null)
				{
					loggingKey = key.OpenSubKey(LoggingKey, true);
                    // Assumes the Logging subkey exists, which GetLoggingDataFromRegistry creates
                    // during construction.
                    loggingKey.SetValue("Logging Path", loggingPath, RegistryValueKind.String);
					loggingKey.Close();
					key.Close();
				}
        }

		#region IDisposable Members

		public void Dispose()
		{			
			//close file stream
			CloseWriter();
			CloseMutex();
		}

		#endregion

		// Private members.
		private string logPath;
		private LogLevel minLevel;
		
		/// <summary>
		/// 0 = false, non-zero = true
		/// </summary>
		private int enableLog;

		private FileStream logStream;
		private StreamWriter logWriter;

		private Mutex writerMutex;

		/// <summary>
		/// Finalize()
		/// </summary>
		~Logger ()
		{
			//close file stream
			CloseWriter();
			CloseMutex();
			// This call runs inside the finalizer itself.
			GC.SuppressFinalize(this);			
		}
	}


}
