using System;
using System.Threading;

namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// Base of the log writers. Writers of the same file, in this process or another, take
	/// turns through a mutex named after the file's path.
	/// </summary>
	public abstract class AbstractLogWriter : IDisposable
	{
		private const int MutexTimeout = 5000;

		protected readonly object m_ObjectLock = new object();
		private Mutex m_Mutex;

		protected AbstractLogWriter(string logFilePath)
		{
			string name = "InkjetLog-" + (logFilePath ?? string.Empty).Trim().ToLowerInvariant().GetHashCode().ToString("X8");
			m_Mutex = new Mutex(false, name);
		}

		public abstract void WriteLog(LogEntry logEntry);

		protected bool ObtainMutex()
		{
			Mutex mutex = m_Mutex;
			if (mutex == null)
				return false;
			try
			{
				return mutex.WaitOne(MutexTimeout);
			}
			catch (AbandonedMutexException)
			{
				// The other holder ended without releasing; this thread owns it now.
				return true;
			}
			catch (ObjectDisposedException)
			{
				return false;
			}
		}

		protected void ReleaseMutex()
		{
			Mutex mutex = m_Mutex;
			if (mutex == null)
				return;
			try
			{
				mutex.ReleaseMutex();
			}
			catch (ApplicationException)
			{
				// Not owned by this thread.
			}
			catch (ObjectDisposedException)
			{
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~AbstractLogWriter()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			Mutex mutex = m_Mutex;
			m_Mutex = null;
			if (disposing && mutex != null)
			{
				mutex.Close();
			}
		}
	}
}
