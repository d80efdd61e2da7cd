using System;

namespace Evdelix.Utilities
{
	/// <summary>
	/// Container for information to be logged.
	/// </summary>
	public class LogInfo
	{
		/// <summary>
		/// Same layout as the one Logger writes directly, so entries from both paths line up in the
		/// file.
		/// </summary>
		public const string DescriptionTemplateWithData = "[{0}]\t[{1}]\t[{2}] \"{3}\" with \"{4}\"";
        public const string DescriptionTemplate = "[{0}]\t[{1}]\t[{2}] \"{3}\"";
		
		private LogLevel level;
		private object sender;
		private string message;
		private object data = null;
		

		/// <summary>
		/// Readonly.
		/// </summary>
		public LogLevel Level { get { return level; } }

		/// <summary>
		/// Readonly.
		/// </summary>
		public object Sender { get { return sender; } }

		/// <summary>
		/// Readonly.
		/// </summary>
		public DateTime Time { get { return time; } }

		/// <summary>
		/// Readonly.
		/// </summary>
		public string Message { get { return message; } }

		/// <summary>
		/// Readonly.
		/// </summary>
		public object Data { get { return data; } }

		/// <summary>
		/// Constructor.
		/// <seealso cref="LogInfo(LogLevel, object, DateTime, string, object)"/>
		/// </summary>
		public LogInfo(LogLevel level, object sender, DateTime time, string message) : this(level, sender, time, message, null)
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="level">the defining log level</param>
		/// <param name="sender">the sending object</param>
		/// <param name="time">the log time</param>
		/// <param name="message">the log message</param>
		/// <param name="data">the log data member</param>
		public LogInfo(LogLevel level, object sender, DateTime time, string message, object data)
		{
			this.level = level;
            // A null sender becomes an empty string, so ToString can call Sender.ToString()
            // without a null check.
            if (sender == null)
                this.sender = String.Empty;
            else
                this.sender = sender;
			this.time = time;
			this.message = message;
			this.data = data;
		}

		/// <summary>
		/// Pretty prints this log information. If Data is null, then
		/// <see cref="DescriptionTemplate"/> is used to format the output. Otherwise, if
		/// Data is not null, then <see cref="DescriptionTemplateWithData"/> is used.
		/// </summary>
		/// <returns>the log information pretty printed</returns>
		public override string ToString()
		{
			string priorFormat = null;

			// The choice of template depends only on whether Data is null. An empty or default
			// Data value still uses the with-data form.
			if (data != null)
			{
				priorFormat = string.Format(DescriptionTemplateWithData, 
					Level, Time, Sender.ToString(), Message, Data);
			}
			else
			{
				priorFormat = string.Format(DescriptionTemplate,
					Level, Time, Sender.ToString(), Message);
			}
			
			return priorFormat;
		}

		/// <summary>
		/// Initialised to the creation time, but every constructor overwrites it with the caller's
		/// time.
		/// </summary>
		private DateTime time = DateTime.Now;
	}

}
